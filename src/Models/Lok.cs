/*
 * Holds one storage location returned by the server and loads such locations through a
 * stored-procedure call. Both loaders send the request and, when the status is 1, log the server's
 * message and return null. Otherwise they deserialize the data into Lok objects and then set the
 * two boolean flags from their T-coded text fields.
 */
namespace EvviRio.Models
{
    using EvviRio.AppCode.Common;
    using EvviRio.AppCode.Proc;
    using EvviRio.AppCode.TransportLayer;

    using System.Collections.Generic;
    public class Lok
    {
        private string _IDADD;
        private string _KOD;
        private string _OP;
        private string _DOK;
        private string _KODK;
        private string _BLOK;
        private string _AKT;
        private string _IDMOB;
        private string _CZY_PAL;
        private string _IDMAG;
        private string _MG;

        private bool _LokalizacjaZidentyfikatorami;
        private bool _Paletowe;

        private string _Helper_1;
        private string _Helper_2;



        public string IDADD
        {
            get { return _IDADD; }
            set { _IDADD = value; }
        }
        public string KOD
        {
            get { return _KOD; }
            set { _KOD = value; }
        }
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        public string DOK
        {
            get { return _DOK; }
            set { _DOK = value; }
        }
        public string KODK
        {
            get { return _KODK; }
            set { _KODK = value; }
        }
        public string BLOK
        {
            get { return _BLOK; }
            set { _BLOK = value; }
        }
        public string AKT
        {
            get { return _AKT; }
            set { _AKT = value; }
        }
        public string IDMOB
        {
            get { return _IDMOB; }
            set { _IDMOB = value; }
        }
        public string CZY_PAL
        {
            get { return _CZY_PAL; }
            set { _CZY_PAL = value; }
        }
        public string IDMAG
        {
            get { return _IDMAG; }
            set { _IDMAG = value; }
        }
        public string MG
        {
            get { return _MG; }
            set { _MG = value; }
        }
        /// <summary>
        /// The loaders set this from IDMOB after deserializing, true only for an exact T; null or a
        /// lowercase t gives false.
        /// </summary>
        public bool LokalizacjaZidentyfikatorami
        {
            get { return _LokalizacjaZidentyfikatorami; }
            set { _LokalizacjaZidentyfikatorami = value; }
        }
        /// <summary>
        /// Set the same way from CZY_PAL, so a CZY_PAL of N gives false.
        /// </summary>
        public bool Paletowe
        {
            get { return _Paletowe; }
            set { _Paletowe = value; }
        }
        public string Helper_1
        {
            get { return _Helper_1; }
            set { _Helper_1 = value; }
        }
        public string Helper_2
        {
            get { return _Helper_2; }
            set { _Helper_2 = value; }
        }


        /// <summary>
        /// Sends the location id or barcode with empty warehouse and operation arguments, unlike
        /// CheckLok.
        /// </summary>
        internal static List<Lok> getDataWs(string idAdd_or_Eann_Lokalizacji)
        {
            WebRest webRest = new WebRest();
            var responseRq = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetLok(idAdd_or_Eann_Lokalizacji, string.Empty, string.Empty)));
            if (responseRq.q1.satus==1)
            {
                // Logger.Log records the message as an error through a second server call unless
                // the message contains DEF_INFO@.
                Logger.Log(responseRq.q1.message);
            }


            // Status 1 gives null. Any other status parses data, and the parser either returns a
            // list or throws, so null here only ever means status 1.
            var lr = responseRq.q1.satus == 1 ? null : RestQuery.DesToListLok(responseRq.q1.data.ToString());
            if (lr != null)
            {
                // For example, IDMOB T and CZY_PAL N give LokalizacjaZidentyfikatorami true and
                // Paletowe false.
                lr.ForEach(s => { s.LokalizacjaZidentyfikatorami = s.IDMOB == "T"; s.Paletowe= s.CZY_PAL == "T"; }); 
            }
            return lr;
        }




        /// <summary>
        /// Works like getDataWs but also sends the warehouse id and operation type to GetLok;
        /// callers must handle a null result.
        /// </summary>
        internal static List<Lok> CheckLok(string idAdd_or_Eann_Lokalizacji, string idAdd_magazynu, string typOperacji)
        {
            WebRest webRest = new WebRest();
            var responseRq = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetLok(idAdd_or_Eann_Lokalizacji, idAdd_magazynu, typOperacji)));       
            if (responseRq.q1.satus == 1)
            {
                Logger.Log(responseRq.q1.message);
            }

            var lr = responseRq.q1.satus == 1 ? null : RestQuery.DesToListLok(responseRq.q1.data.ToString());
            if (lr != null)
            {
                lr.ForEach(s => { s.LokalizacjaZidentyfikatorami = s.IDMOB == "T"; s.Paletowe = s.CZY_PAL == "T"; });
            }
            return lr;
        }
    }
}
