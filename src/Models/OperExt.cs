/*
 * Extension for formatting Oper counts per document type.
 */
using EvviRio.AppCode.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.Models
{
    public static class OperExt
    {


        /// <summary>
        /// Compares TYP with typDokumentu.ToPrcValue() and uses only the first match. With ILEND 3
        /// and ILOPER 10 it returns "3/10", and no match gives "0/0".
        /// </summary>
        public static string GetCountByType(this List<Models.Oper> o, AppCode.Common.TypDokumentu typDokumentu)
        {
            string retSt = "0/0";
            var typ = o.Where(x => x.TYP == typDokumentu.ToPrcValue());
            if (typ.Any())
            {
                retSt = String.Format("{0}/{1}", typ.First().ILEND, typ.First().ILOPER);
            }
            return retSt;
        }
    }
}
