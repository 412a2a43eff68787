/*
 * Holds one item row exchanged with a web service: identifiers, pallet and location codes (from
 * and to), quantities, and helper fields for display. The static getDataWs loads the rows for one
 * parent id. Save and Delete send this row through Procedure.CudEanp. Each call treats a q1 status
 * of 1 as failure and logs its message. The Set* methods copy codes and ids from pallet, location
 * and material objects; SetMat and SetPal with CzyPal both write EAN and T, so whichever runs
 * later decides them. GetColDef supplies the grid colour rules for the ARR column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;

namespace EvviRio.Models
{
  public class Eanp
  {
    #region Propertis Standard

    public string TW { get; set; }
    public int LP { get; set; }
    public string IDEANN { get; set; }
    public int ZPALET { get; set; }
    public string PALDOEAN { get; set; }
    public string LOKZ { get; set; }
    public decimal ILS { get; set; }
    public decimal ILP { get; set; }
    public string SCEAN { get; set; }
    public string T { get; set; }
    public string TNAZ { get; set; }
    public string TYMCZAS { get; set; }
    public string ZLEAN { get; set; }
    public string UNIK { get; set; }
    public string CZY_D { get; set; }
    public int _ { get; set; }
    public string IDMAT { get; set; }
    public string IDADD { get; set; }
    public decimal IL { get; set; }
    public string IDPAL { get; set; }
    public string LOKDO { get; set; }
    public string AKT { get; set; }
    public string PALEAN { get; set; }
    public string EAN { get; set; }
    public string PAL { get; set; }
    public string BEZOZN { get; set; }
    public string IDLOKDO { get; set; }
    public string EANN { get; set; }
    public string IDPALDO { get; set; }
    public string IDLOKZ { get; set; }
    public int NRC { get; set; }
    public string JM { get; set; }
    public string LOKEANZ { get; set; }
    public string LOKEANDO { get; set; }
    public decimal ILS2 { get; set; }
    public decimal IL2 { get; set; }
    public decimal WS2 { get; set; }
    public string J2 { get; set; }
    public string ARR { get; set; }
    public string GS1 { get; set; }
    #endregion

    #region Tymczasowe
    /// <summary>
    /// zmienna określająca czy wyświetlać dane 
    /// </summary>
    public bool SHOW { get; set; }

    public string HLP_1 { get; set; }

    public string HLP_2 { get; set; }

    public string HLP_3 { get; set; }

    public string HLP_4 { get; set; }

    public string HLP_5 { get; set; }

    public string Helper_1 { get; set; }

    public string Helper_2 { get; set; }

    public string Helper_3 { get; set; }

    public string Helper_4 { get; set; }
    #endregion

    /// <summary>
    ///   <para>Metoda pobirająca dane</para>
    /// </summary>
    /// <param name="eannIdAdd"></param>
    /// <returns></returns>
    internal static List<Eanp> getDataWs(string eannIdAdd)
    {
      // The request is built from eannIdAdd and run as a procedure query. Its reply is parsed into
      // an Rq whose q1 carries the status, the message and the data.
      WebRest webRest = new WebRest();
      Rq rqEanp = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetEanp(eannIdAdd)));
      if (rqEanp.q1.satus == 1)
        Logger.Log(rqEanp.q1.message);
      // A status of 1 yields null rather than an empty list, so callers must test for null.
      List<Eanp> lsEanp = rqEanp.q1.satus != 1 ? RestQuery.DesToListEanp(rqEanp.q1.data.ToString()) : null;
      if (lsEanp != null)
        lsEanp.ForEach(d => { d.SHOW = true; d.GS1 = d.GS1 == null ? string.Empty : d.GS1; });
      return lsEanp;
    }


    /// <summary>
    /// Helper_1 to Helper_3 start as empty strings, while Helper_4 and the HLP_ fields stay null.
    /// </summary>
    public Eanp()
    {
      Helper_1 = String.Empty;
      Helper_2 = String.Empty;
      Helper_3 = String.Empty;
    }

    /// <summary>
    ///   <para>Metoda inizializa dane</para>
    /// </summary>
    /// <param name="eann"></param>
    public void Init(Eann eann)
    {
      // Both EANN and IDEANN take the parent's IDADD. Only IL and ILS are reset, so ILP, IL2 and
      // ILS2 keep their current values.
      EANN = eann.IDADD;
      IDEANN = eann.IDADD;
      IL = 0;
      ILS = 0;
    }

    /// <summary>
    ///   <para>Metoda zapisująca dane w bazie danych</para>
    /// </summary>
    /// <returns></returns>
    public Ret Save()
    {
      Ret ret = new Ret();
      WebRest webRest = new WebRest();
      // Returns an "ERR" Ret with the message when the status is 1, with the message logged.
      // Otherwise it returns the deserialized Ret. Either is tagged with TYP "P".
      Rq rqEanp = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.CudEanp(this, TypCUD.Zapis)));
      if (rqEanp.q1.satus == 1)
        Logger.Log(rqEanp.q1.message);
      if (rqEanp.q1.satus == 1)
      {
        ret = new Ret { KOD = "ERR", OPIS = rqEanp.q1.message };
      }
      else
      {
        // The null check below covers a deserialized result that is null, which is returned
        // untagged.
        ret = RestQuery.DesToRet(rqEanp.q1.data.ToString());
      }
      if (ret != null)
      {
        ret.TYP = "P";
      }
      return ret;
    }

    /// <summary>
    ///   <para>
    /// Metoda usuwająca dane w bazie danych</para>
    /// </summary>
    /// <param name="displayAsk">czy wyświetlić pytanie</param>
    /// <returns></returns>
    public Ret Delete(bool displayAsk)
    {
      Ret ret = new Ret();
      // The question is shown only when displayAsk is true. Declining leaves ret as the empty Ret
      // created above, which differs from the null returned on a status of 1.
      if ((displayAsk && Dialogs.Ask("Czy usunąć pozycję dokumentu?", "Uwaga") == Dialogs.DialogResult.Yes) || !displayAsk)
      {
        WebRest webRest = new WebRest();
        Rq rqEanp = webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.CudEanp(this, TypCUD.Kasowanie)));
        if (rqEanp.q1.satus == 1)
          Logger.Log(rqEanp.q1.message);
        // A status of 1 gives null, and otherwise the result is tagged with TYP "P".
        if (rqEanp.q1.satus == 1)
        {
          ret = null;
        }
        else
        {
          ret = RestQuery.DesToRet(rqEanp.q1.data.ToString());
        }
        if (ret != null)
        {
          ret.TYP = "P";
        }
      }
      return ret;
    }

    /// <summary>
    /// Metoda ustawiająca zmientne z palety
    /// </summary>
    /// <param name="editData"></param>
    /// <param name="CzyPal"></param>
    internal void SetPal(EditData editData, bool CzyPal)
    {
      // With a pallet present, PAL, PALEAN and IDPAL take its code and id. With none they are
      // cleared, while EAN and T are left as they were.
      if (editData.Paleta != null)
      {
        // CzyPal makes the pallet code also serve as the item's EAN and T, overwriting anything
        // SetMat wrote earlier.
        if (CzyPal)
        {
          EAN = editData.Paleta.KODK;
          T = editData.Paleta.KODK;
        }
        PAL = editData.Paleta.KODK;
        PALEAN = editData.Paleta.KODK;
        IDPAL = editData.Paleta.IDADD;
      }
      else
      {
        PAL = string.Empty;
        PALEAN = string.Empty;
        IDPAL = string.Empty;
      }
    }

    /// <summary>
    /// Metoda ustawiająca zmiennej b lok z obiektu lok
    /// </summary>
    /// <param name="lokz"></param>
    /// <param name="lokdo"></param>
    internal void SetLok(Lok lokz, Lok lokdo)
    {
      // Same effect as SetLokz(lokz) followed by SetLokdo(lokdo). A null location sets its code,
      // barcode and id to empty strings rather than null.
      if (lokz != null)
      {
        LOKZ = lokz.KOD;
        LOKEANZ = lokz.KODK;
        IDLOKZ = lokz.IDADD;
      }
      else
      {
        LOKZ = string.Empty;
        IDLOKZ = string.Empty;
        LOKEANZ = string.Empty;

      }
      if (lokdo != null)
      {
        LOKDO = lokdo.KOD;
        LOKEANDO = lokdo.KODK;
        IDLOKDO = lokdo.IDADD;
      }
      else
      {
        LOKDO = string.Empty;
        LOKEANDO = string.Empty;
        IDLOKDO = string.Empty;
      }
    }


    /// <summary>
    /// Metoda ustawiająca zmiennej lok z obiektu lok
    /// </summary>
    /// <param name="lokdo"></param>
    internal void SetLokdo(Lok lokdo)
    {
      // Only the destination code, barcode and id change; the source fields are untouched.
      if (lokdo != null)
      {
        LOKDO = lokdo.KOD;
        LOKEANDO = lokdo.KODK;
        IDLOKDO = lokdo.IDADD;
      }
      else
      {
        LOKDO = string.Empty;
        LOKEANDO = string.Empty;
        IDLOKDO = string.Empty;
      }
    }

    /// <summary>
    /// Metoda ustawiająca zmiennej lok z obiektu lok
    /// </summary>
    /// <param name="lokz"></param>
    internal void SetLokz(Lok lokz)
    {
      // Only the source code, barcode and id change; the destination fields are untouched.
      if (lokz != null)
      {
        LOKZ = lokz.KOD;
        LOKEANZ = lokz.KODK;
        IDLOKZ = lokz.IDADD;
      }
      else
      {
        LOKZ = string.Empty;
        IDLOKZ = string.Empty;
        LOKEANZ = string.Empty;

      }
    }

    /// <summary>
    /// Metoda ustawiająca zmienne mat z obiektu mat
    /// </summary>
    /// <param name="mat"></param>
    internal void SetMat(Mat mat)
    {
      // KTM goes to T, KODK to EAN and N to TNAZ. A null material sets all four to empty strings.
      if (mat != null)
      {
        T = mat.KTM;
        EAN = mat.KODK;
        TNAZ = mat.N;
        IDMAT = mat.IDADD;
      }
      else
      {
        T = string.Empty;
        EAN = string.Empty;
        TNAZ = string.Empty;
        IDMAT = string.Empty;
      }
    }

    /// <summary>
    ///   <para>
    /// Metoda tworząca kolorowanie w datagrid</para>
    /// </summary>
    /// <returns></returns>
    internal static List<ColorColumn> GetColDef()
    {
      // With UTF arrows enabled the markers are ↑, ↓ and ✔; otherwise they are +, - and ok. The
      // fourth marker is * either way.
      string valarrR = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "↑" : "+";
      string valarrD = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "↓" : "-";
      string valarrDR = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "✔" : "ok";
      string valarrRD = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "*" : "*";

      List<ColorColumn> ls = new List<ColorColumn>();

      // The pair marker is the two markers joined, for example ↑↓ with arrows on or +- with them
      // off, coloured light green. With arrows off the down marker is also "-", the same value as
      // the first, light coral entry.
      List<ValueColorColumn> lsvalCol = new List<ValueColorColumn> {new ValueColorColumn {Value = "-", Color = Color.LightCoral},
        new ValueColorColumn {Value = valarrR, Color = Color.LightBlue},
        new ValueColorColumn {Value =valarrR + valarrD , Color = Color.LightGreen},
        new ValueColorColumn {Value = valarrDR, Color = Color.LightGreen},
        new ValueColorColumn {Value = valarrRD, Color = Color.Yellow}
      };

      // Only the ARR column gets rules, with white as its DefaultColor.
      ls.Add(new ColorColumn { Name = "ARR", DefaultColor = Color.White, Value = lsvalCol });
      return ls;
    }
  }
}
