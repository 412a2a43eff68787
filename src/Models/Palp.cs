/*
 * Holds one row of data as string, decimal and int properties, each backed by a private field with
 * no checks. A static method loads a list of such rows from the web service for a given IdNagPal.
 */
using System.Collections.Generic;

namespace EvviRio.Models
{
    public class Palp
    {
        public string IDMAT {
            get { return idMat; }
            set { idMat = value; }
        }
        private string idMat;
        public decimal IL {
            get { return il; }
            set { il = value; }
        }
        private decimal il;
        public string KODK {
            get { return kodK; }
            set { kodK = value; }
        }
        private string kodK;
        public string KTM {
            get { return ktm; }
            set { ktm = value; }
        }
        private string ktm;
        public string NAZ {
            get { return naz; }
            set { naz = value; }
        }
        private string naz;
        public string IDPAL {
            get { return idPal; }
            set { idPal = value; }
        }
        private string idPal;
        public int _ {
            get { return underscoreValue; }
            set { underscoreValue = value; }
        }
        private int underscoreValue;
        /// <summary>
        /// Runs the GetPalp query through WebRest. A satus of 1 counts as failure: the message is
        /// logged and null is returned, so callers must check for null before using the list. Any
        /// other satus deserialises q1.data as text into the list.
        /// </summary>
        internal static List<Palp> getDataWs(string IdNagPal)
        {
            AppCode.TransportLayer.WebRest webRest = new AppCode.TransportLayer.WebRest();
            AppCode.TransportLayer.Rq rq = webRest.GetResponseRq(webRest.CallPrcQuery(AppCode.Proc.Procedure.GetPalp(IdNagPal)));

            if (rq.q1.satus == 1)
            {
                AppCode.Common.Logger.Log(rq.q1.message);
            }
            return rq.q1.satus == 1 ? null : AppCode.TransportLayer.RestQuery.DesToListPalp(rq.q1.data.ToString());
        }
    }
}
