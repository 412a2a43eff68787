/*
 * Zam is a flat record of string fields and an int property named _. getDataWs loads these records
 * from the web service for a given order type and idAddKH value. The query is built by
 * Procedure.GetZam, sent and read back through WebRest, then turned into a list by
 * RestQuery.DesToListZam. Like the Kh loader, it uses the default GetResponseRq call.
 */
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using System.Collections.Generic;

namespace EvviRio.Models
{
    public class Zam
    {
        string kod;
        string idAdd;
        string wyd;
        string sym;
        string naz;
        string idZlec;
        string ean;
        string rodz;
        /// <summary>
        /// DATA stays a string; no date parsing happens in this class.
        /// </summary>
        string data;
        string idKh;
        string pal;
        string skr;
        int underscoreValue;

        public string KOD { get => kod; set => kod = value; }
        public string IDADD { get => idAdd; set => idAdd = value; }
        public string WYD { get => wyd; set => wyd = value; }
        public string SYM { get => sym; set => sym = value; }
        public string NAZ { get => naz; set => naz = value; }
        public string IDZLEC { get => idZlec; set => idZlec = value; }
        public string EAN { get => ean; set => ean = value; }
        public string RODZ { get => rodz; set => rodz = value; }
        public string DATA { get => data; set => data = value; }
        public string IDKH { get => idKh; set => idKh = value; }
        public string PAL { get => pal; set => pal = value; }
        public string SKR { get => skr; set => skr = value; }
        /// <summary>
        /// The property named _ is backed by the underscoreValue field.
        /// </summary>
        public int _ { get => underscoreValue; set => underscoreValue = value; }

        /// <summary>
        /// Pobranie danych z Webservice
        /// </summary>
        /// <param name="typZamowienia"></param>
        /// <param name="idAddKH"></param>
        internal static List<EvviRio.Models.Zam> getDataWs(TypZamowienia typZamowienia, string idAddKH)
        {
            WebRest wrt = new WebRest();
            Rq rqq = wrt.GetResponseRq(wrt.CallPrcQuery(Procedure.GetZam(typZamowienia, idAddKH)));
            // Callers must handle a null return, because a satus of 1 logs q1.message and returns
            // null.
            if (rqq.q1.satus == 1)
                Logger.Log(rqq.q1.message);

            // Every status other than 1 takes this branch, not only 0, and calls
            // q1.data.ToString(), so data must be non-null here.
            if (rqq.q1.satus != 1)
            {
                return RestQuery.DesToListZam(rqq.q1.data.ToString());

            }
            else
                return null;
        }
    }//class    
}//namespace
