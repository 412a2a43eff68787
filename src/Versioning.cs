/*
 * Plain data holder for two flags and two version strings, without any logic.
 */
using EvviRio.AppCode.TransportLayer;

namespace EvviRio
{
    class Versioning
    {
        public bool isConnection { get; set; }
        public bool isOk { get; set; }
        public string curVer { get; set; }
        public string serVer { get; set; }
    }
}
