/*
 * Loads a handheld device's settings from the server as a flat list of code/value pairs and maps
 * them onto typed properties; it also reads, saves and deletes GS1 records for an item. GetConfig
 * runs a stored-procedure query through WebRest and passes the returned data to RestQuery for
 * deserialization. It keeps the raw list, then fills each known property from it through the
 * ExtLMD lookup helpers. A second query, for GS1 parameters, runs only after the first has set the
 * GS1 flag, so the two calls must stay in that order. The GS1 class in the second namespace
 * follows the same pattern of request, logging on status 1, then deserialization, for per-item
 * data.
 */
using System.Collections.Generic;
using Proc = EvviRio.AppCode.Proc;
using System.Linq;
using EvviRio.AppCode;
using EvviRio.AppCode.TransportLayer;
using EvviRio.AppCode.Common;

namespace EvviRio.AppCode.Common
{
    public class MeritDeviceConfig
    {
        public string ErrorDesc { get; set; }
        public bool Status { get; set; }
        public string NR { get; set; }
        public string OPIS { get; set; }
        public string IDADD { get; set; }
        public string IDTERM { get; set; }
        public string ODDZ { get; set; }
        public string REFRESHDOKFORM { get; set; }
        public bool PelnyEkran { get; set; }
        public string DomyslnyKodKontrahenta { get; set; }
        public bool WyborZamowien { get; set; }
        public bool WyborZlecen { get; set; }
        public bool WyswietlanieUwag { get; set; }
        public bool WyswietlaniePrzyciskuZamknij { get; set; }
        public bool MozliwoscWydaniaPonadStan { get; set; }
        public bool MozliwoscWydaniaPonadZamowionaIlosc { get; set; }
        public bool GenerujPozycjeOperacjiPrzyjeciaZamowienia { get; set; }
        public bool GenerujPozycjeOperacjiWydaniaZamowienia { get; set; }
        public TrybPodpowiadaniaLokalizacji PodpowiadanieLokalizacjiNaPrzyWydInw { get; set; }
        public string System { get; set; }

        public int SystemVer { get; set; }
        public int NumberLenght { get; set; }
        public bool ObslugaGS1 { get; set; }
        /// <summary>
        /// Starts as an empty list; GetConfig replaces it only when ObslugaGS1 is set, otherwise it
        /// keeps its previous contents.
        /// </summary>
        public List<GS1Par> GS1Par = new List<GS1Par>();

        public bool PodpowiadanieLokalizacjiDlaWydanPaletowych { get; set; }
        public bool ObslugaDrugiejJednostki { get; set; }
        public ERP SystemERP { get; set; }
        /// <summary>
        /// Holds the full list from the last parse, so codes without a dedicated property can still
        /// be read from it through the ExtLMD helpers.
        /// </summary>
        public List<MeritDeviceConfigPar> RawPar { get; set; }

        internal void GetConfig(Cfg cfg )
        {
            WebRest objWebRest = new WebRest();
            Rq rq = null;
            // A null cfg uses the plain request; otherwise the request carries a 5000 timeout and
            // the given cfg.
            if(cfg== null)
              rq = objWebRest.GetResponseRq(objWebRest.CallPrcQuery(Proc.Procedure.GetDeviceConfig()));
            else
            {
                rq = objWebRest.GetResponseRqTimeOut(objWebRest.CallPrcQuery(Proc.Procedure.GetDeviceConfig()), 5000, cfg);
            }
            // Status 1 is treated as an error and its message is logged, unless it contains the
            // marker text; the message is upper-cased before the check, so any casing of the
            // marker is skipped.
            if (rq.q1.satus == 1)
            {
                if (!rq.q1.message.ToUpper().Contains("DEF_INFO@MOBIL_RUN"))
                {
                    Logger.Log(rq.q1.message);
                }
            }
            // With empty data nothing is parsed, so RawPar and every mapped property keep whatever
            // they held before.
            if (rq.q1.data.ToString() != string.Empty)
            {
                var pars = RestQuery.DesToMeritDeviceConfigPar(rq.q1.data.ToString());
                RawPar = pars;
               SetPars(pars);
            }
            // ObslugaGS1 is filled from code 600912 in SetPars, so this check only reflects the
            // current server settings after the parse above.
            if (this.ObslugaGS1)
            {
                rq = cfg == null ? objWebRest.GetResponseRq(objWebRest.CallPrcQuery(Proc.Procedure.GetDeviceGS1Config())) : objWebRest.GetResponseRqTimeOut(objWebRest.CallPrcQuery(Proc.Procedure.GetDeviceGS1Config()), 5000, cfg);
                var pars = RestQuery.DesToGS1Par(rq.q1.data.ToString());
                this.GS1Par = pars;
            }
            
        }
        /// <summary>
        /// Each property is looked up by its code; a code absent from the list falls back to the
        /// second argument, and duplicate codes resolve to the first entry.
        /// </summary>
        private void SetPars(List<MeritDeviceConfigPar> pars)
        {
            this.ErrorDesc = pars.GetValueStr("ERR", string.Empty);
            // Status is true exactly when ERR is missing or its text is empty.
            this.Status = this.ErrorDesc == string.Empty ? true : false;
            this.NR = pars.GetValueStr("NR", string.Empty);
            this.OPIS = pars.GetValueStr("OPIS", string.Empty);
            this.IDADD = pars.GetValueStr("IDADD", string.Empty);
            this.IDTERM = pars.GetValueStr("IDTERM", string.Empty);
            this.ODDZ = pars.GetValueStr("ODDZ", string.Empty);
            // INTERVAL is stored as raw text; no number parsing happens here.
            this.REFRESHDOKFORM = pars.GetValueStr("INTERVAL", string.Empty);

            this.PelnyEkran = pars.GetValueBool("600901", false);
            this.DomyslnyKodKontrahenta = pars.GetValueStr("600902", string.Empty);
            this.WyborZamowien = pars.GetValueBool("600903", false);
            this.WyswietlanieUwag = pars.GetValueBool("600904", false);
            this.WyswietlaniePrzyciskuZamknij = pars.GetValueBool("600905", false);
            this.MozliwoscWydaniaPonadStan = pars.GetValueBool("600907", false);
            this.MozliwoscWydaniaPonadZamowionaIlosc = pars.GetValueBool("600908", false);
            this.GenerujPozycjeOperacjiWydaniaZamowienia = pars.GetValueBool("600909", false);
            this.PodpowiadanieLokalizacjiNaPrzyWydInw = pars.GetValueTrybPodpowiadaniaLokalizacji("600910", TrybPodpowiadaniaLokalizacji.NiePodpowiadaj);
            this.WyborZlecen = pars.GetValueBool("600911", false);
            // A missing or non-numeric 600950 leaves NumberLenght at 6.
            this.NumberLenght = pars.GetValueInt("600950", 6);
            this.System = pars.GetValueStr("SYSTEM", "Windows CE");
            // A missing VERSYS and the text "0" both give 7, while "6" gives 6; any other text
            // goes through ToInt.
            this.SystemVer = pars.GetValueStr("VERSYS", "0") == "0" ? 7 : pars.GetValueStr("VERSYS", "0").ToInt();
            this.ObslugaGS1 = pars.GetValueBool("600912", false);
            this.PodpowiadanieLokalizacjiDlaWydanPaletowych = pars.GetValueBool("600913", false);
            this.ObslugaDrugiejJednostki = pars.GetValueBool("600914", false);
            // Only the exact text "Merit" selects Merit; a missing code or any other text gives
            // Xpertis.
            this.SystemERP = pars.GetValueStr("ERP", "Xpertis") == "Merit" ? ERP.Merit : ERP.Xpertis;

        }
        /// <summary>
        /// True only for SystemVer 6 on a system other than Windows Mobile; the name check ignores
        /// case, so version 6 with "windows mobile" gives false, while version 6 with "Windows CE"
        /// gives true.
        /// </summary>
        internal bool ShowUtfArrow()
        {
            if(this.SystemVer == 6  && this.System.ToUpper() != "WINDOWS MOBILE")
              return true;
            return false;

        }
        /// <summary>
        /// Repeats the rule in ShowUtfArrow, so a change to one does not carry over to the other.
        /// </summary>
        internal bool ShowImg()
        {
            if (this.SystemVer == 6 && this.System.ToUpper() != "WINDOWS MOBILE")
                return true;
            return false;
        }
    }
    /// <summary>
    /// One row of device configuration: KOD is the key ExtLMD matches on and OPIS carries the
    /// value; NAZ is not read here.
    /// </summary>
    public class MeritDeviceConfigPar
    {
        public string KOD { get; set; }
        public string NAZ { get; set; }
        public string OPIS { get; set; }
    }
    public class GS1Par
    {
        public string KOD { get; set; }
        public string IDADD { get; set; }
        public string FORMAT { get; set; }
        public string RODZ { get; set; }
        public string FNC1 { get; set; }
        public string AKT { get; set; }
        public string TYP { get; set; }
        public string OENG { get; set; }
        public string OPIS { get; set; }
    }
    /// <summary>
    /// Lookup helpers over the raw parameter list; each one matches KOD by exact, case-sensitive
    /// equality and uses only the first match.
    /// </summary>
    public static class ExtLMD
    {
        public static string GetValueStr(this List<MeritDeviceConfigPar> l, string par_name, string defaultValue)
        {
            string retVal = defaultValue;
            var pars = l.Where(x => x.KOD == par_name);
            if (pars.Any())
            {
                retVal = pars.First().OPIS;
            }
            return retVal;
        }
        /// <summary>
        /// Parse failures are swallowed, so "abc" or an empty OPIS keeps defaultValue, while "8"
        /// yields 8.
        /// </summary>
        public static int GetValueInt(this List<MeritDeviceConfigPar> l, string par_name, int defaultValue)
        {
            int retVal = defaultValue;
            var pars = l.Where(x => x.KOD == par_name);
            if (pars.Any())
            {
                try
                {
                    retVal = int.Parse(pars.First().OPIS);
                }
                catch { }
            }
            return retVal;
        }
        /// <summary>
        /// Only the exact text "T" gives true; "t", "N" or an empty value give false, and
        /// defaultValue applies only when the code is missing.
        /// </summary>
        public static bool GetValueBool(this List<MeritDeviceConfigPar> l, string par_name, bool defaultValue)
        {
            bool retVal = defaultValue;
            var pars = l.Where(x => x.KOD == par_name);
            if (pars.Any())
            {
                retVal = pars.First().OPIS == "T" ? true : false;
            }
            return retVal;
        }
        /// <summary>
        /// "T" maps to PodpowiadajWramachOperacji and "A" maps to PodpowiadajZawszeIwszędzie; any
        /// other value keeps defaultValue. Both checks test the same OPIS, so at most one of them
        /// can change the result.
        /// </summary>
        public static TrybPodpowiadaniaLokalizacji GetValueTrybPodpowiadaniaLokalizacji(this List<MeritDeviceConfigPar> l, string par_name, TrybPodpowiadaniaLokalizacji defaultValue)
        {
            TrybPodpowiadaniaLokalizacji retVal = defaultValue;
            var pars = l.Where(x => x.KOD == par_name);
            if (pars.Any())
            {
                retVal = pars.First().OPIS == "T" ? TrybPodpowiadaniaLokalizacji.PodpowiadajWramachOperacji : retVal;
                retVal = pars.First().OPIS == "A" ? TrybPodpowiadaniaLokalizacji.PodpowiadajZawszeIwszędzie : retVal;
            }

            return retVal;
        }

    }
}

namespace Magazyn.AppCode
{
    public class GS1
    {
        public string AI { get; set; }
        public string Value { get; set; }
        public string Obj { get; set; }
        public string IdAdd { get; set; }

        public string WAR { get; set; }
        public string KOD { get; set; }
        public string OPIS { get; set; }

        /// <summary>
        /// Sends this record with refPoz to the save procedure. On status 1 the message is logged
        /// and null is returned; otherwise the deserialized Ret comes back with TYP set to "P".
        /// </summary>
        public EvviRio.Models.Ret Save(string refPoz)
        {
            EvviRio.Models.Ret retVal = new EvviRio.Models.Ret();
            WebRest objWebRest = new WebRest();
            Rq rq = objWebRest.GetResponseRq(objWebRest.CallPrcQuery(Proc.Procedure.SaveGS1(this, refPoz)));
            if (rq.q1.satus == 1)
            {
                EvviRio.AppCode.Common.Logger.Log(rq.q1.message);
            }
            retVal = rq.q1.satus == 1 ? null : EvviRio.AppCode.TransportLayer.RestQuery.DesToRet(rq.q1.data.ToString());
            if (retVal != null)
                retVal.TYP = "P";
            return retVal;
        }
        /// <summary>
        /// Returns null when the call reports status 1. Otherwise each record gets AI, Value and
        /// Obj copied from KOD, WAR and OPIS, and a null OPIS becomes an empty Obj.
        /// </summary>
        internal static List<GS1> getDataWs(string eanpIdAdd)
        {
            WebRest objWebRest = new WebRest();
            Rq rq = objWebRest.GetResponseRq(objWebRest.CallPrcQuery(Proc.Procedure.GetGS1(eanpIdAdd)));
            if (rq.q1.satus == 1)
            {
                EvviRio.AppCode.Common.Logger.Log(rq.q1.message);
            }
            List<GS1> listData= rq.q1.satus == 1 ? null : EvviRio.AppCode.TransportLayer.RestQuery.DesToListGS1(rq.q1.data.ToString());
            if (listData != null)
            {
                foreach (var item in listData)
                {
                    item.AI = item.KOD;
                    item.Value = item.WAR;
                    item.Obj = item.OPIS == null ? "" : item.OPIS;
                }
            }
            return listData;
        }
        /// <summary>
        /// Runs the delete procedure for the given id and logs the server message when the status
        /// is 1; nothing is returned to the caller.
        /// </summary>
        internal static void DeleteAll(string eanpIdAdd)
        {
            WebRest objWebRest = new WebRest();
            Rq rq = objWebRest.GetResponseRq(objWebRest.CallPrcQuery(Proc.Procedure.DeleteGS1(eanpIdAdd)));
            if (rq.q1.satus == 1)
            {
                EvviRio.AppCode.Common.Logger.Log(rq.q1.message);
            }
            List<GS1> listData = rq.q1.satus == 1 ? null : EvviRio.AppCode.TransportLayer.RestQuery.DesToListGS1(rq.q1.data.ToString());
        }
    }
    
    /// <summary>
    /// Holds the length of an AI, the length of its data and its data type.
    /// </summary>
    public class DecodeGS1
    {
        public int LengthOfAi { get; set; }
        public int LengthOfData { get; set; }
        public Magazyn.AppCode.GS1Scanner.DataType DataType { get; set; }   
    }
}
