using System;
using System.Drawing;
namespace EvviRio
{
    public static class Extents
    {
        /// <summary>
        /// Returns 0 for null or unparsable input; no exception escapes.
        /// </summary>
        public static decimal ToDecimal(this object o)
        {
            decimal rtv = 0;
            try
            {
                // Commas become dots and the dot is read as the separator in any culture, so
                // "12,50" reads as 12.50.
                rtv = Decimal.Parse(o.ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {

            }
            return rtv;
        }
        public static int ToInt(this object o)
        {
            int rtv = 0;
            try
            {
                rtv = int.Parse(o.ToString());
            }
            catch { }
            return rtv;
        }
        public static DateTime ToDate(this object o)
        {
            DateTime rtv = DateTime.MinValue;
            try
            {
                rtv = DateTime.Parse(o.ToString());
            }
            catch { }
            return rtv;
        }

        public static Color ToColor(this string s)
        {
            Color result = Color.White;
            try
            {
                // Six hex digits give an opaque colour. On failure the colour stays white.
                int r = Int32.Parse(s.Replace("#", ""), System.Globalization.NumberStyles.HexNumber);
                result = Color.FromArgb(255, Color.FromArgb(r));
            }
            catch { }
            return result;
        }
    }
}
