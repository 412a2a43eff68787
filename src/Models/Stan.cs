using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using System.Collections.Generic;

namespace EvviRio.Models
{
    /// <summary>
    /// One stock row for a scanned code: TYP is the kind of code the server found (M material, L
    /// location, D identifier, P pallet), ILD the quantity on location ID_LOK (LOK) of warehouse
    /// MAG.
    /// </summary>
    public class Stan
    {
        public string TYP { get; set; }
        public string IDMAT { get; set; }
        public string KTM { get; set; }
        public string NAZ { get; set; }
        public string SCEAN { get; set; }
        public string TW { get; set; }
        public string ID_LOK { get; set; }
        public string LOK { get; set; }
        public string MAG { get; set; }
        public string PAL { get; set; }
        public decimal ILD { get; set; }
        public string JM { get; set; }

        /// <summary>
        /// Returns null when the server reports status 1, after logging its message.
        /// </summary>
        internal static List<Stan> getDataWs(string kodKreskowy, string idAddEann)
        {
            WebRest webRest = new WebRest();
            Rq rq = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetStan(kodKreskowy, idAddEann)));
            if (rq.q1.satus == 1)
                Logger.Log(rq.q1.message);
            return rq.q1.satus == 1 ? null : RestQuery.DesToListStan(rq.q1.data.ToString());
        }
    }
}
