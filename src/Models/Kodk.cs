namespace EvviRio.Models {
  using System;
  using System.Collections.Generic;
  using AppCode.Common;
  using AppCode.Proc;
  using AppCode.TransportLayer;
  using Mod;

  public class Kodk {
    /// <summary> TYP_EAN </summary>
    public string TYP_EAN { get; set; }
    /// <summary> KOD </summary>
    public string KOD { get; set; }
    /// <summary> IDMAT </summary>
    public string IDMAT { get; set; }
    /// <summary> IDADD </summary>
    public string IDADD { get; set; }
    /// <summary> EAN </summary>
    public string EAN { get; set; }
    /// <summary> IL </summary>
    public int IL { get; set; }
    /// <summary> JM </summary>
    public string JM { get; set; }
    /// <summary> OPI </summary>
    public string OPI { get; set; }
    /// <summary> AKT </summary>
    public string AKT { get; set; }
    /// <summary> OPIS </summary>
    public string OPIS { get; set; }
    /// <summary> Helper_1 </summary>
    public string Helper_1 { get; set; }

    public TypEank TypIdentyfikacji { get; set; }
    /// <summary> Czy błąd walidacji sumy kontrolnej kodu GS1? </summary>
    public bool Error { get; set; }
    /// <summary> Czy odpowiedź, czy to identyfikator 'B','D','A','P','Z' </summary>
    public bool CzyIdentyfikator { get; set; }

    public int CZY_ETW { get; set; }
    /// <summary> TW </summary>
    public string TW { get; set; }

    public EdycjaTW EdycjaTerminuWaznosci { get; set; }

    public bool CzyPodayTW { get; set; }

    public DateTime TerminWaznosci { get; set; }
    /// <summary> Alternatywna jednostka miary </summary>
    public string J2 { get; set; }
    /// <summary> Wartość alternatywnej jednostki miary </summary>
    public decimal WS2 { get; set; }

    /// <summary>
    /// Same lookup with an empty location id.
    /// </summary>
    internal static List<Kodk> getDataWs(string kodKreskowy) {
      return getDataWs(kodKreskowy, String.Empty);
    }

    internal static List<Kodk> getDataWs(string kodKreskowy, string idAddLokalizacji) {
      List<Kodk> data = new List<Kodk>();
      WebRest rest = new WebRest();
      Rq rq = rest.GetResponseRq(rest.CallPrcQuery(Procedure.GetKodk(kodKreskowy)));
      if (rq.q1.satus == 1)
        Logger.Log(rq.q1.message);
      // Status 1 means the query failed. The message is logged and null is returned, so callers
      // must check for null.
      data = rq.q1.satus == 1 ? null : RestQuery.DesToListKodk(rq.q1.data.ToString());

      if (data != null)
        data.ForEach(d => {
          d.TypIdentyfikacji = EnumExt.KodToTypEank(TypEank.Find, d.TYP_EAN);
          d.Error = d.EAN == "ERR";
          d.CzyIdentyfikator = !string.IsNullOrEmpty(d.TYP_EAN) && "BDAPZ".Contains(d.TYP_EAN);
          // An EAN of "ERR" marks a failed check and is never an identifier, whatever TYP_EAN
          // says.
          d.CzyIdentyfikator = d.EAN != "ERR" ? d.CzyIdentyfikator : false;
          d.EdycjaTerminuWaznosci = EnumExt.KodToEdycjaTW(EdycjaTW.Find, d.CZY_ETW);
          // Null, empty or "0000/00/00" all mean no expiry date was given.
          d.CzyPodayTW = d.TW != null && d.TW != string.Empty && d.TW != "0000/00/00";
          // Without a date, TerminWaznosci keeps the value it already holds.
          d.TerminWaznosci = d.CzyPodayTW ? Extents.ToDate(d.TW) : d.TerminWaznosci;
        });

      return data;
    }
  }

  namespace Mod {
    /// <summary>
    /// Adds nothing. Inside EvviRio.Models the bare name Kodk binds to the outer class.
    /// </summary>
    public class Kodk : EvviRio.Models.Kodk {
    }
  }
}
