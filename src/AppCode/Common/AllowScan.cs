/*
 * Carries four independent boolean flags as plain settable properties, with no logic and each
 * starting false.
 */
namespace EvviRio.AppCode.Common
{
    public class AllowScan
    {

        public bool Lokalizacja { get; set; }
        public bool Palety { get; set; }
        public bool Identyfikator { get; set; }
        public bool Material { get; set; }

        
    }

}
