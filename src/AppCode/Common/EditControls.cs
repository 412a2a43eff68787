/*
 * Carries five independent boolean flags as plain settable properties; each starts false and
 * nothing here validates them.
 */
namespace EvviRio.AppCode.Common
{
    public class EditControls
    {
        public bool Material { get; set; }
        public bool Identyfkator { get; set; }  
        public bool Lokalizacja { get; set; }
        public bool Ilosc { get; set; }
        public bool Tw { get; set; }
    }
}
