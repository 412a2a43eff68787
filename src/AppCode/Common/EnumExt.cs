/*
 * Converts between single-letter codes and the application's enum values through extension methods
 * on strings, ints and enums. Document types round-trip through StrToTypDokumentu and ToPrcValue,
 * which use the same seven letters. Order types only convert outward to a letter, and scan code
 * types only convert inward from one. The string-keyed lookups fall back to a fixed value instead
 * of throwing on unrecognised input, so a caller cannot tell a real match from that fallback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvviRio.AppCode.Common
{
    public static class EnumExt
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so any other string, including null or lowercase
        /// "p", keeps the initial SpisLokalizacji, which is the same result as "L". For example,
        /// "Z" gives Kompletacja, and ToPrcValue turns that back into "Z".
        /// </summary>
        public static TypDokumentu StrToTypDokumentu(this string o)
        {
            TypDokumentu t = TypDokumentu.SpisLokalizacji;
            switch (o)
            {
               
                case "P":
                    t = TypDokumentu.Przyjecie;
                    break;
                case "W":
                    t = TypDokumentu.Wydanie;
                    break;
                case "R":
                    t = TypDokumentu.Reorganizacja;
                    break;
                case "I":
                    t = TypDokumentu.Inwentaryzacja;
                    break;
                case "Z":
                    t = TypDokumentu.Kompletacja;
                    break;
                case "L":
                    t = TypDokumentu.SpisLokalizacji;
                    break;
                case "O":
                    t = TypDokumentu.Rozpakowanie;
                    break;

            }
            return t;
        }
        /// <summary>
        /// The integer is cast straight to the enum, so any number comes back as that numeric value
        /// even when no named member has it.
        /// </summary>
        public static EdycjaTW KodToEdycjaTW(this EdycjaTW o, int kod)
        {
            EdycjaTW t = EdycjaTW.Find;
            try
            {
                t = (EdycjaTW)kod;
            }
            catch { }
            return t;
        }
        /// <summary>
        /// Looks up kod in a table that is rebuilt on every call, with exact, case-sensitive
        /// matching. An unknown code, null or an empty string yields Nowy, the same as "B"; so "X"
        /// gives Paleta but "x" gives Nowy.
        /// </summary>
        public static TypEank KodToTypEank(this TypEank o, string kod )
        {
            TypEank t =    TypEank.Nowy;

            Dictionary<string, TypEank> it = new Dictionary<string, TypEank>();
            it.Add("N", TypEank.Material);
            it.Add("D", TypEank.Identyfiakcja_dostawy);
            it.Add("A", TypEank.Identyfikacja_wg_atrybutow);
            it.Add("P", TypEank.Identyfikacja_wg_partii_produkcyjnej);
            it.Add("Z", TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego);
            it.Add("R", TypEank.Ilosc_przelicznikowa);
            it.Add("O", TypEank.Kod_dodatkowy_np_odbiorcy_dostawcy);
            it.Add("L", TypEank.Lokalizacja);
            it.Add("B", TypEank.Nowy);
            it.Add("X", TypEank.Paleta);
            var rs = it.Where(dx => dx.Key == kod);
            if (rs.Any())
            {
                t =  rs.First().Value;
            }
            return t;
        }
        /// <summary>
        /// Maps the four order types to their letters; any other value, including an undefined
        /// number cast to the enum, gives an empty string.
        /// </summary>
        public static string ToPrcValue(this TypZamowienia o)
        {
            string s = string.Empty;
            switch (o)
            {
                case TypZamowienia.Dostaw:
                    s = "D";
                    break;
                case TypZamowienia.Wewnetrzne:
                    s = "W";
                    break;
                case TypZamowienia.Sprzedazy:
                    s = "S";
                    break;
                case TypZamowienia.Zlecenia:
                    s = "Z";
                    break;
                default:
                    s = string.Empty;
                    break;
            }
            return s;
        }
        /// <summary>
        /// Inverse of StrToTypDokumentu for the seven named document types, using the same letters;
        /// an undefined value gives an empty string rather than a letter.
        /// </summary>
        public static string ToPrcValue(this TypDokumentu o)
        {
            string s = string.Empty;
            switch (o) 
            {
                case TypDokumentu.Przyjecie:
                    s = "P";
                    break;
                case TypDokumentu.Wydanie:
                    s = "W";
                    break;
                case TypDokumentu.Reorganizacja:
                    s = "R";
                    break;
                case TypDokumentu.Inwentaryzacja:
                    s = "I";
                    break;
                case TypDokumentu.Kompletacja:
                    s = "Z";
                    break;
                case TypDokumentu.SpisLokalizacji:
                    s = "L";
                    break;
                case TypDokumentu.Rozpakowanie:
                    s = "O";
                    break;
                default:
                    s = string.Empty;
                    break;
            }

            return s;
        }
    }
}
