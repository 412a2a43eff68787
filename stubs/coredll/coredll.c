/* Stand-in for the Windows CE device API (coredll.dll) that EvviRio calls through DllImport.
 * Only the members the program calls: KernelIoControl, which has no HAL here and answers
 * false, and GetDeviceUniqueID, a 20-byte id of this machine (/etc/machine-id, else the host
 * name) mixed with the application data. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int KernelIoControl(int code, void *in, int inSize, unsigned char *out, int outSize, int *returned)
{
    if (returned) *returned = 0;
    return 0;
}

int GetDeviceUniqueID(const unsigned char *appData, int appSize, int version, unsigned char *out, uint32_t *outSize)
{
    char machine[256] = {0};
    FILE *f = fopen("/etc/machine-id", "r");
    if (!f || !fgets(machine, sizeof machine, f)) gethostname(machine, sizeof machine - 1);
    if (f) fclose(f);
    for (int i = 0; i < 20; i++) {
        uint32_t h = 2166136261u ^ (uint32_t)(i * 16777619u);
        for (size_t j = 0; machine[j] && machine[j] != '\n'; j++) h = (h ^ (unsigned char)machine[j]) * 16777619u;
        for (int j = 0; j < appSize; j++) h = (h ^ appData[j]) * 16777619u;
        out[i] = (unsigned char)(h ^ (h >> 8) ^ (h >> 16) ^ (h >> 24));
    }
    if (outSize) *outSize = 20;
    return 0;
}
