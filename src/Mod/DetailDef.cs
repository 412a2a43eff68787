/*
 * Loads field definitions from the server and answers which fields to show for each table and
 * document type. GetDef calls a stored procedure named by GetDefPrc, deserializes the rows, sets
 * each row's typDokumentu from its TYP text and replaces MyDetailDefinition. The Is* and
 * GetFields* methods then filter that cached list by TABELA and, for EANP and EANN, by document
 * type. GetDef must run before these queries, because until then the list is empty and every check
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls.Code;
using EvviRio.AppCode.TransportLayer;

namespace EvviRio.Mod
{
    public class DetailDef
    {
        /// <summary>
        /// Starts empty, so queries made before a successful GetDef return false or empty lists.
        /// </summary>
        public List<FldLabelDef> MyDetailDefinition = new List<FldLabelDef>();

        public void GetDef()
        {           
            // Any exception is swallowed; MyDetailDefinition keeps whatever it held before.
            try
            {
                var webRest = new WebRest();
                var rq = webRest.GetResponseRq(webRest.CallPrcQuery(GetDefPrc()));
                if (rq.q1.satus == 1)
                {
                    Logger.Log(rq.q1.message);
                }

                var detailDefinitionTemp = rq.q1.satus == 1 ? null : RestQuery.DesToFldLabelDef(rq.q1.data.ToString());

                if (detailDefinitionTemp != null && detailDefinitionTemp.Any())
                {
                    // The enum is derived once here, so the filters on typDokumentu compare enum
                    // values rather than TYP strings.
                    detailDefinitionTemp.ForEach(d => { d.typDokumentu = d.TYP.StrToTypDokumentu(); });

                }
                MyDetailDefinition = detailDefinitionTemp != null ? detailDefinitionTemp : MyDetailDefinition;
            }
            catch
            {

            }
        }

        /// <summary>
        /// With device IDADD "7" and user IDADD "3" this gives {call def_info@mobil_run('7','3')};
        /// the doubled braces in the format string produce the single braces.
        /// </summary>
        internal static string GetDefPrc()
        {
            return
                string.Format("{{call def_info@mobil_run('{0}','{1}')}}", MainForm.myConfig.MySession.MyMeritDeviceConfig.IDADD,
                    MainForm.myConfig.MySession.MyUser.IDADD);
        }

        internal bool IsEanpDef(TypDokumentu typDokumentu)
        {
            return MyDetailDefinition.Where(x => x.typDokumentu == typDokumentu && x.TABELA == "EANP").Any();
        }

        internal bool IsEannDef(TypDokumentu typDokumentu)
        {
            return MyDetailDefinition.Where(x => x.typDokumentu == typDokumentu && x.TABELA == "EANN").Any();
        }

        internal bool IsDefStan()
        {
            return MyDetailDefinition.Where(x => x.TABELA == "STANY").Any();
        }



        /// <summary>
        /// Each label is trimmed and gets one trailing space, so "  Qty " becomes "Qty ".
        /// </summary>
        internal List<FieldDetail> GetFieldsStan()
        {
            var result = new List<FieldDetail>();
            foreach (var x in MyDetailDefinition.Where(x => x.TABELA == "STANY"))
            {
                result.Add(new FieldDetail { ColName = x.POLE, Label = string.Format("{0} ", x.LABEL.Trim()), DisplayEmpty = false });
            }
            return result;
        }
        internal List<FieldDetail> GetFieldsEanp(TypDokumentu typDokumentu)
        {
            var result = new List<FieldDetail>();
            foreach (var x in MyDetailDefinition.Where(x => x.typDokumentu == typDokumentu && x.TABELA == "EANP"))
            {
                result.Add(new FieldDetail { ColName = x.POLE, Label = string.Format("{0} ", x.LABEL.Trim()), DisplayEmpty = false });
            }
            return result;
        }

        internal List<FieldDetail> GetFieldsEann(TypDokumentu typDokumentu)
        {
            var result = new List<FieldDetail>();
            foreach (var x in MyDetailDefinition.Where(x => x.typDokumentu == typDokumentu && x.TABELA == "EANN"))
            {
                result.Add(new FieldDetail { ColName = x.POLE, Label = string.Format("{0} ", x.LABEL.Trim()), DisplayEmpty = false });
            }
            return result;
        }
    }
}
