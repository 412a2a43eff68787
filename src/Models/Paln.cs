/*
 * Fetches pallet headers from the server by a search string and can attach their location and
 * position lists. getDataWs runs the procedure built by Procedure.GetPal, deserializes the rows,
 * then makes one extra request per pallet for its location and, when asked, one more per pallet
 * for its positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;

namespace EvviRio.Models
{
    public class Paln
    {
        public string TPAL { get; set; }
        public string IDADD { get; set; }
        public string KODK { get; set; }
        public string STAN { get; set; }
        public string AKT { get; set; }
        public string IDEANL { get; set; }
        public int _ { get; set; }
        public List<Palp> Pozycje { get; set; }
        public Lok Lokalizacja { get; set; }

        /// <summary>
        /// Returns null when the server reports satus 1; Pozycje stays null unless pobierajPozycje
        /// is true.
        /// </summary>
        internal static List<Paln> getDataWs(string wyszukaj, bool pobierajPozycje)
        {
            var webRest = new WebRest();
            var rq = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetPal(wyszukaj)));
            if (rq.q1.satus == 1)
            {
                Logger.Log(rq.q1.message);
            }

            var paln = rq.q1.satus == 1 ? null : RestQuery.DesToListPaln(rq.q1.data.ToString());

            if (paln != null)
            {
                paln.ForEach(d =>
                                 {
                                     // A blank or whitespace-only IDEANL, such as "  ", leaves
                                     // Lokalizacja null; otherwise the first location returned is
                                     // used, and First() throws if none comes back.
                                     d.Lokalizacja = !String.IsNullOrEmpty(d.IDEANL) && d.IDEANL.Trim() != string.Empty
                                                         ? Lok.getDataWs(d.IDEANL).First()
                                                         : null;
                                 });
            }

            if (paln != null && pobierajPozycje)
            {
                paln.ForEach(d =>
                                 {
                                     d.Pozycje = Palp.getDataWs(d.IDADD);
                                 });
            }

            return paln;
        }
    }
}
