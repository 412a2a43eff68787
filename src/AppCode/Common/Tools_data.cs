/*
 * Turns entered text into a rounded decimal, and a date into a "yyyy/MM/dd" string or a zero
 * placeholder.
 */
namespace EvviRio.AppCode.Common
{
    using System;

    public static class Tools_data
    {
        public static decimal string_decimal(string liczba, int dokl)
        {
            decimal wynik = 0;
            // Any failure, such as null input, unparsable text or dokl outside 0 to 28, makes the
            // method return 0 instead of throwing.
            try
            {
                liczba = liczba.Replace(",", ".");
                wynik = Math.Round(decimal.Parse(liczba), dokl);
            }
            catch
            {
            }
            return wynik;
        }

        public static string string_DateTime(bool Checked, DateTime tw)
        {
            string wynik = "0000/00/00";
            if (Checked)
                wynik = tw.ToString("yyyy") + "/" + tw.ToString("MM") + "/" + tw.ToString("dd");
            return wynik;
        }
    }
}
