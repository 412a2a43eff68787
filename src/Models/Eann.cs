/*
 * Eann is the header of a warehouse document. Its data comes from, and goes back to, a server
 * through procedure calls sent over WebRest. getDataWs loads the headers, derives the palette flag
 * and the document kind from RODZ, and can fetch each header's Eanp lines. Save writes the header
 * first and then the lines under the UNIK the server returns. Rozpocznij and Gotowe move STAN to
 * "R" and "Z", and each saves only the header.
 */
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using EvviRio.AppCode;
using EvviRio.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.Models
{
    public class Eann
    {
        public string IDEANL { get; set; }
        public string TXT1 { get; set; }
        public int ILP { get; set; }
        public string LOK_INW { get; set; }
        public string STATUS { get; set; }
        public int IL_OP { get; set; }
        public string IDMG { get; set; }
        public string ZLEAN { get; set; }
        public string IDKH { get; set; }
        public string ADR_DST { get; set; }
        public string IDEANC { get; set; }
        public string UNIK { get; set; }
        public string IDUSR { get; set; }
        public string KH { get; set; }
        public string DATA_SRV { get; set; }
        public int _ { get; set; }
        public string IDADD { get; set; }
        public string SYM { get; set; }
        public string STAN { get; set; }
        public string REF_REAL { get; set; }
        public string AKT { get; set; }
        public string TYP { get; set; }
        public string TIME_END { get; set; }
        public string MAG { get; set; }
        public string RODZ { get; set; }
        public string DATA { get; set; }
        public string IDODB { get; set; }
        public string CZAS { get; set; }
        public decimal ILODCZYT { get; set; }
        public string KODKH { get; set; }
        public string EANL { get; set; }
        public string ZN_REO { get; set; }
        public int NRC { get; set; }
        public string REF_ZAM { get; set; }
        public string IDZAM { get; set; }
        public string SYMZAM { get; set; }
        public string SYMZL { get; set; }
        public string PALEAN { get; set; }
        public string HLP_1 { get; set; }
        public string HLP_2 { get; set; }
        public string HLP_3 { get; set; }
        public string HLP_4 { get; set; }
        public string HLP_5 { get; set; }
        public string helper_1 { get; set; }
        public string helper_2 { get; set; }
        public string helper_3 { get; set; }


        /// <summary>
        /// None of these four carry data of their own. getDataWs or the DokumentComplex constructor
        /// sets them: the type from the caller, the palette flag and the kind from RODZ.
        /// </summary>
        public TypDokumentu TypDokumentu { get; set; }
        public List<Eanp> Pozycje { get; set; }
        public bool paletowe { get; set; }
        public RodzajDokumentu rodzajDokumentu { get; set; }


        /// <summary>
        /// Returns null when the server reports satus 1, after logging its message. If
        /// pobierajPozycje is set, it makes one further request per header to load its lines.
        /// </summary>
        internal static List<Eann> getDataWs(TypDokumentu typDokumentu, bool pobierajPozycje)
        {
            var Eanns = new List<Eann>();
            var wr = new WebRest();
            var dr = wr.GetResponseRq(wr.CallPrcQuery(Procedure.GetEann(typDokumentu)));
            if (dr.q1.satus == 1) Logger.Log(dr.q1.message);
            Eanns = dr.q1.satus == 1 ? null : RestQuery.DesToListEann(dr.q1.data.ToString());
            Eanns?.ForEach(x =>
            {
                x.TypDokumentu = typDokumentu;
                // RODZ codes the kind in its first character and the palette flag in its second.
                // For example, "ZP" gives an external palette document and "W" gives an internal
                // non-palette one. The length checks keep short values from failing in Substring.
                x.paletowe = (x.RODZ.Length> 1 && x.RODZ.Substring(1, 1) == "P");
                x.rodzajDokumentu = (x.RODZ.Length > 0 && x.RODZ.Substring(0, 1) == "Z") ? RodzajDokumentu.Zewnetrzny : RodzajDokumentu.Wewnetrzny;
                // IDZAM is normalised to empty because AllowEdit compares it with string.Empty.
                x.IDZAM = x.IDZAM == null ? string.Empty : x.IDZAM;
                x.Pozycje = new List<Eanp>();
                // Internal documents show this fixed label in place of a contractor name.
                x.KH = (x.rodzajDokumentu == RodzajDokumentu.Wewnetrzny) ? "Wewnętrzny" : x.KH;
            });

            if (Eanns != null && pobierajPozycje)
                Eanns.ForEach(x => x.Pozycje = Eanp.getDataWs(x.IDADD));

            return Eanns;
        }

        public Eann() { }

        /// <summary>
        /// Builds a new unsaved header in state "O". RODZ gets only the kind letter, so no palette
        /// character is written. IDEANC comes from the device configuration of the current session.
        /// </summary>
        public Eann(DokumentComplex t)
        {
            Pozycje = new List<Eanp>();
            TypDokumentu = t.TypDokuemntu;
            STAN = "O";
            RODZ = (t.RodzajDokumentu == RodzajDokumentu.Wewnetrzny) ? "W" : "Z";
            AKT = "T";
            IDEANC = MainForm.myConfig.MySession.MyMeritDeviceConfig.IDADD;
        }


        /// <summary>
        /// With pytanie false it deletes without asking. Returns an empty Ret if the user declines
        /// and an "ERR" Ret with the server's message on a server error.
        /// </summary>
        public Ret Delete(bool pytanie)
        {
            // When pytanie is false, save starts as true and no dialog is shown.
            var save = !pytanie;
            var ret = new Ret();

            if (pytanie)
                if (Dialogs.Ask($"Dokument {SYM} zostanie bezpowrotnie usunięty, czy kontynuować ?", "Uwaga") == Dialogs.DialogResult.Yes)
                    save = true;
                else
                {
                    save = false;
                }

            if (save)
            {
                Logger.Log(TypLog.Info, $"Próba skasowania eann: '{this.IDADD}' ({this.SYM})");
                var wd = new WebRest();
                var dr = wd.GetResponseRq(wd.CallPrcQuery(Procedure.CudEann(this, TypCUD.Kasowanie)));
                if (dr.q1.satus == 1) Logger.Log(dr.q1.message);
                // On success, the Ret is deserialized from the server's data.
                ret = dr.q1.satus == 1 ? new Ret { KOD = "ERR", OPIS = dr.q1.message } : RestQuery.DesToRet(dr.q1.data.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Returns an "ERR" Ret with the server's message on a server error; line saves are then
        /// skipped.
        /// </summary>
        public Ret Save(bool zapisz_pozycje)
        {
            var ret = new Ret();
            var wd = new WebRest();
            var dr = wd.GetResponseRq(wd.CallPrcQuery(Procedure.CudEann(this, TypCUD.Zapis)));
            if (dr.q1.satus == 1) Logger.Log(dr.q1.message);
            ret = dr.q1.satus == 1 ? new Ret { KOD = "ERR", OPIS = dr.q1.message } : RestQuery.DesToRet(dr.q1.data.ToString());


            // Lines are saved only after the header save succeeds. Each line is linked to the
            // header through the UNIK just returned, and every line's Ret is collected in
            // ret.Rets.
            if (zapisz_pozycje && dr.q1.satus != 1 && ret != null)
            {
                ret.Rets = new List<Ret>();
                foreach (var p in Pozycje)
                {
                    p.EANN = ret.UNIK;
                    p.IDEANN = ret.UNIK;
                    ret.Rets.Add(p.Save());
                }
            }

            // Only an unset IDADD or UNIK takes the server's UNIK. This way the first save of a
            // new document records its id, and later saves keep the existing one.
            IDADD = IDADD == null ? ret.UNIK : IDADD;
            UNIK = UNIK == null ? ret.UNIK : UNIK;

            return ret;
        }

        internal void SetKh(Kh kh)
        {
            if(kh == null)
            {
                IDKH = string.Empty;
                KH = string.Empty;
                KODKH = string.Empty;
            }
            else
            {
                IDKH = kh.IDADD;
                KH = kh.NAZ;
                KODKH = kh.KOD;
            }
        }

        /// <summary>
        /// Deleting is allowed only while the document is open ("O") or in progress ("R").
        /// </summary>
        internal bool AllowDelete()
        {
            return (this.STAN == "O" || this.STAN == "R");
        }

        internal bool AllowReady()
        {
            return (this.STAN == "O" || this.STAN == "R");
        }

        internal bool AllowEdit()
        {
            // A Reorganizacja document in state O or R is always editable. Other types are
            // editable when no order is linked, or when an order is linked but no lines exist yet.
            // For example, IDZAM "12" with two lines gives false. Pozycje must not be null, and
            // getDataWs and the constructor both ensure that.
            return (this.STAN == "O" || this.STAN == "R") &&(TypDokumentu == TypDokumentu.Reorganizacja || (this.IDZAM != string.Empty && !this.Pozycje.Any() || this.IDZAM==string.Empty));
        }

        /// <summary>
        /// IDZAM and REF_ZAM both take the order's IDADD. A null order clears all three fields.
        /// </summary>
        internal void SetZam(Zam zam)
        {
            if (zam == null)
            {
                IDZAM = string.Empty;
                SYMZAM = string.Empty;
                REF_ZAM = string.Empty;
            }
            else
            {
                IDZAM = zam.IDADD;
                REF_ZAM = zam.IDADD;
                SYMZAM = zam.SYM;
            }
        }

        /// <summary>
        /// Colours the STAN column of a grid: "O" light blue, "R" light green, "Z" green, and any
        /// other value white.
        /// </summary>
        internal static List<ColorColumn> GetColDef()
        {
            var ret = new List<ColorColumn>();

            var list = new List<ValueColorColumn>
            {
                new ValueColorColumn {Value = "O", Color = System.Drawing.Color.LightBlue},
                new ValueColorColumn {Value = "R", Color = System.Drawing.Color.LightGreen},
                new ValueColorColumn {Value = "Z", Color = System.Drawing.Color.Green},
            };
            ret.Add(new ColorColumn { Name = "STAN", DefaultColor = System.Drawing.Color.White, Value = list });

            return ret;
        }

        internal bool Gotowe(bool komunikaty)
        {
            // When the device config enables notes, the notes dialog is shown first. TXT1 changes
            // only if the user accepts, and the header save in SetStan then stores it.
            if (MainForm.myConfig.MySession.MyMeritDeviceConfig.WyswietlanieUwag)
            {
                using (var f = new UwagiForm(TXT1))
                {
                    f.ShowDialog();
                    TXT1 = f.accepted ? f.textBox1.Text : TXT1;
                }
            }
            // The "{0}" placeholder is filled with SYM inside SetStan.
            return SetStan(komunikaty, "Z", "Czy zakończyć edycję dokumentu {0}?");
        }

        internal bool Rozpocznij(bool komunikaty)
        {
            return SetStan(komunikaty, "R", "Czy rozpocząć edycję dokumentu {0}?");
        }

        /// <summary>
        /// Returns true only when the header was saved without error. If komunikaty is set and the
        /// user declines, nothing changes and the result is false. STAN is set before Save(false),
        /// so only the header is written, and any error is shown through ShowInfo.
        /// </summary>
        private bool SetStan(bool komunikaty, string stan, string opis)
        {
            var save = !komunikaty;
            var ret = false;

            if (komunikaty)
                save = Dialogs.Ask(string.Format(opis, SYM), "Uwaga") == Dialogs.DialogResult.Yes;

            if (save)
            {
                STAN = stan;
                var r = Save(false);
                ret = !r.IsError();
                if (!ret) r.ShowInfo();
            }

            return ret;
        }

        internal bool AllowEditPoz()
        {
            return (this.STAN == "O" || this.STAN == "R");
        }

        /// <summary>
        /// Maps TypDokumentu to its DokumentComplex and passes on the palette flag and the kind.
        /// Any type not listed gives null.
        /// </summary>
        internal DokumentComplex GetTypComplex()
        {
            switch (TypDokumentu)
            {
                case TypDokumentu.Przyjecie:
                    return new DokumentPZ(paletowe) {RodzajDokumentu = rodzajDokumentu } ;
                case TypDokumentu.Wydanie:
                    return new DokumentWydanie(paletowe) {RodzajDokumentu = rodzajDokumentu } ;
                case TypDokumentu.Reorganizacja:
                    // Only Reorganizacja needs a subtype, which GetTypReo derives from the
                    // header's fields.
                    return new DokumentReorganizacja(paletowe, GetTypReo()) { RodzajDokumentu = rodzajDokumentu };
                case TypDokumentu.Rozpakowanie:
                    return new DokumentRozpakowanie() { RodzajDokumentu = rodzajDokumentu };
                case TypDokumentu.SpisLokalizacji:
                    return new DokumentReorganizacjaSpisLokalizacji() { RodzajDokumentu = rodzajDokumentu };
                case TypDokumentu.Inwentaryzacja:
                    return new DokumentInwentaryzacja(paletowe) { RodzajDokumentu = rodzajDokumentu };
                case TypDokumentu.Kompletacja:
                    return new DokumentKompletacja(paletowe) { RodzajDokumentu = rodzajDokumentu };

                default:
                    return null;
            }
        }

        /// <summary>
        /// A non-empty PALEAN gives Rozpakowanie, whatever LOK_INW holds. LOK_INW set with PALEAN
        /// empty gives LokalizacjaInwentaryzacyjna. Both empty gives Zwykla. For example, LOK_INW
        /// "A1" with PALEAN "" gives LokalizacjaInwentaryzacyjna.
        /// </summary>
        private TypReorganizacji GetTypReo()
        {
            var ret = TypReorganizacji.Zwykla;

            if (this.LOK_INW != string.Empty && this.PALEAN == string.Empty)
                ret = TypReorganizacji.LokalizacjaInwentaryzacyjna;
            else if ((this.LOK_INW != string.Empty && this.PALEAN != string.Empty) || this.PALEAN != string.Empty)
                ret = TypReorganizacji.Rozpakowanie;

            return ret;
        }

        /// <summary>
        /// ZLEAN stores the EAN of the given order, or empty when there is none.
        /// </summary>
        internal void SetZlec(Zam zam)
        {
            if (zam == null)
            {
                ZLEAN = string.Empty;
            }
            else
            {
                ZLEAN = zam.EAN;
            }
        }
    }
}
