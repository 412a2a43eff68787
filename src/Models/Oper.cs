/*
 * Oper holds a type code with two counts, ILOPER and ILEND, and getDataWs loads all of them in one
 * call. OperExt.GetCountByType reads these lists to format the counts.
 */
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using EvviRio.Models;
using EvviRio.Models.Mod;
using System.Collections.Generic;

namespace EvviRio.Models
{
    public class Oper

    {
        string idAdd;
        string typ;
        int ilOper;
        int ilEnd;



        public string IDADD { get => idAdd; set => idAdd = value; }
        public string TYP { get => typ; set => typ = value; }
        public int ILOPER { get => ilOper; set => ilOper = value; }
        public int ILEND { get => ilEnd; set => ilEnd = value; }


        /// <summary>
        /// Pobranie danych z Webservice
        /// </summary>
        internal static List<EvviRio.Models.Oper> getDataWs()
        {
            WebRest wrt = new WebRest();
            // Unlike the Kh and Zam loaders, this call passes 5000 and false to GetResponseRq. On
            // satus 1 the message is logged and null is returned; otherwise q1.data is
            // deserialized by DesToListOper.
            Rq rqq = wrt.GetResponseRq(wrt.CallPrcQuery(Procedure.GetOper()), 5000, false);
            if (rqq.q1.satus == 1)

            {
                Logger.Log(rqq.q1.message);

            }
            if (rqq.q1.satus != 1)
            {
                return RestQuery.DesToListOper(rqq.q1.data.ToString());
            }
            else
                return null;
        }
    }

}
