/*
 * If GS1 is set and hash is non-empty, returns the first Eanp whose GS1 is non-empty. Otherwise,
 * or if none has one, returns the source's first item.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace EvviRio.Models
{
    public static class EanpExt
    {
        public static Eanp First(this IEnumerable<Eanp> source, bool GS1, string hash)
        {
            var cand = source.Where(c => c.GS1 != "" && GS1 && hash != System.String.Empty);
            return cand.Any() ? cand.First() : source.First() ;
        }
    }

}
