using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EvviRio.AppCode.Common
{
    class libGetAdaptersInfo
    {
        private const int MAX_ADAPTER_NAME_LENGTH = 256;

        private static string m_szAdaptorName = "BRYQ!";

        [DllImport("coredll.dll")]
        extern public static int GetDeviceUniqueID([In, Out] byte[] appdata, int cbApplictionData, int dwDeviceIDVersion, [In, Out] byte[] deviceIDOuput, out uint pcbDeviceIDOutput);

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern int GetAdaptersInfo(byte[] abyAdaptor, ref int nSize);

        /// <summary>
        /// Get unique device identifier for the given application string.
        /// </summary>
        public byte[] GetDeviceID(string AppString)
        {
            // Each char is cut to its low byte, so only ASCII names map one to one. "EvviRio"
            // gives 8 bytes.
            byte[] AppData = new byte[AppString.Length];
            for (int i = 0; i < AppString.Length; i++)
                AppData[i] = (byte)AppString[i];

            int nAppDataSize = AppData.Length;
            byte[] DevData = new byte[20];
            uint nDevSize = 20;

            // Version-1 id with at most 20 bytes of output. The returned array is always 20 bytes
            // long.
            GetDeviceUniqueID(AppData, nAppDataSize, 1, DevData, out nDevSize);

            return DevData;
        }

        /// <summary>
        /// Get network DeviceName.
        /// </summary>
        public static void GetNetworkAdaptorName()
        {
            // 0: success  Other: error
            int nRetCode = 0;
            byte[] abyAdaptor = null;
            int nSize = 0;
            
            // The first call, with a null buffer, only reports the needed size in nSize. The
            // second call fills a buffer of that size.
            nRetCode = GetAdaptersInfo(abyAdaptor, ref nSize);

            abyAdaptor = new byte[nSize];
            nRetCode = GetAdaptersInfo(abyAdaptor, ref nSize);

            if (nRetCode == 0)
            {
                // All adaptors
                // Get the length of the adaptor name string,for the beginning this is a zero-terminated string. Cause first 8 bytes were reserved for Adaptor Index. The adaptor name is located in the following bytes.
                int nStart = 8;
                int nEnd = 8;
                // Stops at the zero terminator or after 256 bytes past offset 8, whichever comes
                // first.
                while (abyAdaptor[nEnd] != 0 && nEnd - nStart < MAX_ADAPTER_NAME_LENGTH)
                {
                    nEnd++;
                }
                // Convert abyAdaptor to a readable adaptor name string.
                m_szAdaptorName = System.Text.Encoding.UTF8.GetString(abyAdaptor, nStart, nEnd - nStart);
            }
            else
            {
                // Same fallback as the field's initial value.
                m_szAdaptorName = "BRYQ!";
            }
        }
    }
}
