/*
 * Looks up privilege entries in a list by code. GetValue returns the OPIS of the first entry whose
 * KOD equals the enum member's name, or the given default. IsAdmin and GetDUL are built on
 * GetValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.AppCode.Common
{
    public class Privilage
    {

        public string KOD { get; set; }

        public string OPIS { get; set; }
    }
    public static class ExtPrivilage
    {
        public static string GetValue(this List<Privilage> l, PrivilageType par_name, string defaultValue)
        {
            string r = defaultValue;

            var f = l.Where(x => x.KOD == par_name.ToString());
            if (f.Any())
            {
                r = f.First().OPIS;
            }

            return r;
        }

        public static Boolean IsAdmin(this List<Privilage> l)
        {
            // Any ADM entry counts, even one whose OPIS is null, unless its OPIS is exactly
            // "none", because "none" is also the default here.
            var s = l.GetValue(PrivilageType.ADM, "none");
            return s != "none";
        }

        public static string GetDUL(this List<Privilage> l)
        {
            return l.GetValue(PrivilageType.DUL, String.Empty);
        }

    }
}
