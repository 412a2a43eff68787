namespace EvviRio.Models {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using AppCode.Common;
  using AppCode.Proc;
  using AppCode.TransportLayer;
  using Mod;

  public class Mat {
    /// <summary> IDADD </summary>
    public string IDADD { get; set; }
    /// <summary> JM </summary>
    public string JM { get; set; }
    /// <summary> KTM </summary>
    public string KTM { get; set; }
    /// <summary> PREC </summary>
    public int PREC { get; set; }
    /// <summary> KODK </summary>
    public string KODK { get; set; }
    /// <summary> AKT </summary>
    public string AKT { get; set; }
    /// <summary> N </summary>
    public string N { get; set; }
    /// <summary> CZY_TW </summary>
    public string CZY_TW { get; set; }
    /// <summary> IDMOB </summary>
    public string IDMOB { get; set; }
    /// <summary> GOMOB </summary>
    public string GOMOB { get; set; }
    /// <summary> Helper_1 </summary>
    public string Helper_1 { get; set; }
    public bool CzyWymaganyIdentyfikator { get; set; }
    public bool CzyWymaganaKontrolaIdentyfikatora { get; set; }
    public bool CzyWymaganaKontrolaTerminuWaznosci { get; set; }
    public TypEank TypIdentyfikacji { get; set; }
    /// <summary> Wynik w postaci alternatywnej jednostki miary </summary>
    public string J2 { get; set; }
    /// <summary> Wynik w postaci wartości alternatywnej jednostki miary </summary>
    public decimal WS2 { get; set; }

    /// <summary>
    /// Returns null when the server reports status 1. An empty list is returned as is, with no
    /// flags set.
    /// </summary>
    internal static List<Mat> getDataWs(string idAdd_or_Eann) {
      WebRest rest = new WebRest();
      Rq rq = rest.GetResponseRq(rest.CallPrcQuery(Procedure.GetMat(idAdd_or_Eann)));
      // Status 1 marks a failed query; only its message is logged.
      if (rq.q1.satus == 1)
        Logger.Log(rq.q1.message);


      List<Mat> data = rq.q1.satus == 1 ? null : RestQuery.DesToListMat(rq.q1.data.ToString());

      if (data != null && data.Any())
        data.ForEach(d => {
          // True when IDMOB is a non-empty substring of "DAPZ", so the single codes D, A, P or Z
          // qualify. B does not count here, unlike in Kodk.
          d.CzyWymaganyIdentyfikator = !string.IsNullOrEmpty(d.IDMOB) && "DAPZ".Contains(d.IDMOB);
          d.CzyWymaganaKontrolaIdentyfikatora = d.GOMOB == "T";
          d.CzyWymaganaKontrolaTerminuWaznosci = d.CZY_TW == "T";
          d.TypIdentyfikacji = EnumExt.KodToTypEank(TypEank.Find, d.IDMOB);
          d.Helper_1 = string.Empty;
        });

      return data;
    }
  }

  namespace Mod {
    /// <summary>
    /// Adds nothing. Inside EvviRio.Models the bare name Mat still binds to the outer class, not
    /// to this one.
    /// </summary>
    public class Mat : EvviRio.Models.Mat {
    }
  }
}
