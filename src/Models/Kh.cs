/*
 * Kh is a record of string fields plus an int property named _, filled from web service results.
 * getDataWs builds a procedure query from the search text with Procedure.GetKh, sends it through
 * WebRest, and reads the response back as an Rq.
 */
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using System.Collections.Generic;

namespace EvviRio.Models
{
    public class Kh
    {
        string kod;
        string idAdd;
        string nip;
        string snip;
        string naz;
        string skr;
        int underscoreValue;

        public string KOD { get => kod; set => kod = value; }
        public string IDADD { get => idAdd; set => idAdd = value; }
        public string NIP { get => nip; set => nip = value; }
        public string SNIP { get => snip; set => snip = value; }
        public string NAZ { get => naz; set => naz = value; }
        public string SKR { get => skr; set => skr = value; }
        public int _ { get => underscoreValue; set => underscoreValue = value; }

        /// <summary>
        /// Pobranie danych z Webservice
        /// </summary>
        /// <param name="wyszukaj"></param>
        internal static List<EvviRio.Models.Kh> getDataWs(string wyszukaj)
        {
            WebRest wrt = new WebRest();
            Rq rqq = wrt.GetResponseRq(wrt.CallPrcQuery(Procedure.GetKh(wyszukaj)));
            // When q1.satus is 1, the message is logged and the method returns null instead of a
            // list. Any other status deserializes q1.data through RestQuery.DesToListKh.
            if (rqq.q1.satus == 1)
            {
                Logger.Log(rqq.q1.message);
            }
            if (rqq.q1.satus != 1)
            {
                return RestQuery.DesToListKh(rqq.q1.data.ToString());
            }
            else
                return null;
        }

    }
}
