/*
 * Shows and works the lines of one document header through the strategy that GetTypComplex
 * returns. Every change ends in WczytajPozycje: a line added or edited in SkanForm, a deletion, a
 * put-away or a zeroed quantity. It refetches the lines, hands the header to the strategy and
 * calls PokazListe. PokazListe marks and filters the lines, rebinds the grid, restores the
 * selected line and moves focus to a button. Keys reach the form through KeyPreview and feed
 * Scanner while the put-away panel is hidden; a finished scan opens SkanForm with the code taken.
 * The Dodatkowe tab is filled only when it is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.AppCode.Controls.Code;
using EvviRio.Models;
using EvviRio.Properties;
using GS1 = Magazyn.AppCode.GS1;

namespace EvviRio.Forms
{
    /// <summary>
    /// The lines of one document of any type, worked through the document's strategy
    /// (Eann.GetTypComplex): the lines in a grid, the selected one in a panel, the strategy's line
    /// buttons (new and edited lines through SkanForm), put-away of a plain reorganisation, and the
    /// pallet and GS1 data of the line on the "Dodatkowe" tab. The lines are reloaded after every
    /// change. A code scanned on this screen (a keyboard-wedge reader; not in the put-away panel)
    /// opens the scan screen for a new line with that code taken: the way into picking, whose
    /// line buttons are off.
    /// </summary>
    public class PozycjeForm : MyForm
    {
        private readonly Eann naglowek;
        /// <summary>
        /// Obtained once in the constructor and shared with every SkanForm opened here; its
        /// NaglowekDokumentu is reset on every reload.
        /// </summary>
        private readonly DokumentComplex strategia;

        /// <summary>
        /// Passed to the strategy's SetShow: true hides the completed lines. Starts from the
        /// device's HideCompetedLines; the pop-up option toggles it for this screen.
        /// </summary>
        private bool ukryjZrealizowane;

        /// <summary>
        /// Percentage widths passed to SetPercentageColumnWidth, one per grid column; each set sums
        /// to 100.
        /// </summary>
        private int[] szerokosci;

        private readonly Scanner scanner = new Scanner();
        /// <summary>
        /// Holds the code between ScannedFired and ScannedFiredRaw, which arrive as a pair.
        /// </summary>
        private string kodZeSkanera;

        private DetailPanel dpNaglowek;
        private TabControl tabControl1;
        private TabPage tabPozycje;
        private TabPage tabDodatkowe;
        private DataGrid dataGrid1;
        private DataGridTableStyle dataGridTableStyle1;
        private DetailPanel dpPozycja;
        private Panel pnlOdloz;
        private Label lblLokalizacja;
        private TextBox tbLokalizacja;
        private RadioButton rbBiezaca;
        private RadioButton rbBezPrzypisanej;
        private RadioButton rbWszystkie;
        private ImageButtonText bOdlozOk;
        private ImageButtonText bOdlozAnuluj;
        private DetailPanel dpPaleta;
        private Label lblPalp;
        private DataGrid dgPalp;
        private DataGridTableStyle dataGridTableStyle2;
        private Label lblGS1;
        private DataGrid dgGS1;
        private DataGridTableStyle dataGridTableStyle3;
        private ContextMenu contextMenu1;
        private MenuItem miUkryj;
        private MenuItem miZeruj;
        private ImageButtonText bNowy;
        private ImageButtonText bEdytuj;
        private ImageButtonText bUsun;
        private ImageButtonText bLokalizacje;
        private ImageButtonText bGotowe;
        private ImageButtonText bZamknij;

        public PozycjeForm(Eann naglowek)
        {
            InitializeComponent();
            this.naglowek = naglowek;
            strategia = naglowek.GetTypComplex();
            ukryjZrealizowane = MainForm.myConfig.MyDevice.HideCompetedLines;
            Text = string.Format("Pozycje {0}", naglowek.SYM);
            // Fire raises both events: the code first, then the raw key codes GS1 needs.
            scanner.ScannedFired += (s, e) => kodZeSkanera = (string)s;
            // Opens a new line with the last code and the raw key codes, which SkanForm.Skanuj
            // receives before its dialog shows.
            scanner.ScannedFiredRaw += (s, e) =>
            {
                if (kodZeSkanera != string.Empty)
                    Nowa(kodZeSkanera, (List<int>)s);
            };

            dpNaglowek.SetLabels<Eann>(strategia.DetailEann, naglowek);
            UstawPrzycisk(bNowy, strategia.Przyciski.Pozycje.Nowy, true);
            UstawPrzycisk(bEdytuj, strategia.Przyciski.Pozycje.Edytuj, true);
            UstawPrzycisk(bUsun, strategia.Przyciski.Pozycje.Usun, true);
            // Odloz casts the strategy to DokumentReorganizacja, which this condition matches.
            UstawPrzycisk(bLokalizacje, strategia.Przyciski.Pozycje.Lokalizacje,
                strategia is DokumentReorganizacja reo && reo.typReorganizacji == TypReorganizacji.Zwykla);
            // Evaluated once here; reloads of the lines do not recheck it.
            bGotowe.Enabled = naglowek.AllowReady();

            miUkryj.Visible = strategia.WyswietlacOpcjePopUp_ukryjZrealizowanePozycje;
            miZeruj.Visible = strategia.WyswietlacOpcjePopUp_ZerowanieIlosci;
            // With both pop-up options hidden the grid gets no menu at all.
            if (!strategia.WyswietlacOpcjePopUp_ukryjZrealizowanePozycje && !strategia.WyswietlacOpcjePopUp_ZerowanieIlosci)
                dataGrid1.ContextMenu = null;

            // Example: 8+18+36+12+12+14 = 100 for six columns; with ARR the seven values
            // 7+16+31+11+11+14+10 also make 100.
            szerokosci = new[] { 8, 18, 36, 12, 12, 14 };
            if (strategia.WyswietlacKolumne_ARR_GridPozycje)
            {
                // The ARR column is appended after the six designer columns, so it takes the last
                // width.
                dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "ARR", HeaderText = "", NullText = "" });
                dataGrid1.SetColumColor(Eanp.GetColDef());
                szerokosci = new[] { 7, 16, 31, 11, 11, 14, 10 };
            }

            if (strategia.UmozliwicPokazanieZakladkiDodatkowe)
            {
                // The width is split evenly with integer division. Example: a dgPalp width of 630
                // and four fields give (630-25)/4 = 151 each. Header text loses spaces and a
                // trailing colon, so "Ilość:" becomes "Ilość".
                foreach (FieldDetail fd in strategia.DetailPaletaPoz.fields)
                    dataGridTableStyle2.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = fd.ColName, HeaderText = fd.Label.Trim().TrimEnd(':'), NullText = "", Width = (dgPalp.Width - 25) / strategia.DetailPaletaPoz.fields.Count });
            }
            else
            {
                // With the tab removed, tabControl1_SelectedIndexChanged never sees tabDodatkowe.
                tabControl1.TabPages.Remove(tabDodatkowe);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            WczytajPozycje();
        }

        /// <summary>
        /// The button is hidden when the strategy gives no description. Otherwise it needs the
        /// description's Enabled, the caller's condition and the header's AllowEditPoz; SetPozBtn
        /// may still change it per line.
        /// </summary>
        private void UstawPrzycisk(ImageButtonText b, ButtonsDesc opis, bool dozwolony)
        {
            b.Visible = opis != null;
            if (opis == null)
                return;
            b.Text = opis.Text;
            b.Enabled = opis.Enabled && dozwolony && naglowek.AllowEditPoz();
        }

        /// <summary>
        /// Reads the header's lines from the server into the header and the strategy, then shows
        /// them.
        /// </summary>
        internal void WczytajPozycje()
        {
            // The selected line is remembered by IDADD before the data is replaced; PokazListe
            // restores it.
            dataGrid1.SaveCursor<Eanp>("IDADD");
            // A null answer becomes an empty list, so FillARR, SetShow and the Where below always
            // get a list.
            naglowek.Pozycje = Eanp.getDataWs(naglowek.IDADD) ?? new List<Eanp>();
            strategia.NaglowekDokumentu = naglowek;
            PokazListe();
        }

        /// <summary>
        /// Marks the lines (FillARR, SetShow) and puts the SHOW ones in the grid, keeping the
        /// selected line when it is still there.
        /// </summary>
        private void PokazListe()
        {
            // Both calls work on all lines, not only the shown ones, so hidden lines are marked
            // too and can reappear when the option is toggled.
            strategia.FillARR(naglowek.Pozycje);
            strategia.SetShow(naglowek.Pozycje, ukryjZrealizowane);
            miUkryj.Checked = ukryjZrealizowane;
            dataGrid1.UnSelectAll();
            // The grid gets a new List of the SHOW lines, while naglowek.Pozycje keeps them all.
            // That is why the Wszystkie put-away modes also reach hidden lines.
            dataGrid1.DataSource = naglowek.Pozycje.Where(p => p.SHOW).ToList();
            dataGrid1.SetPercentageColumnWidth<Eanp>(szerokosci, string.Empty);
            // The first row is the fallback when the remembered line is gone or now hidden.
            dataGrid1.SelectFirstRow();
            dataGrid1.RestoreCursor<Eanp>("IDADD");
            PokazPozycje();
            DoCzytnika();
        }

        /// <summary>
        /// The focus to a button, from which the reader's keys reach the form (KeyPreview); the
        /// grid's cell editor, opened by a selected or tapped row, would eat Enter.
        /// </summary>
        private void DoCzytnika()
        {
            bZamknij.Focus();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            DoCzytnika();
        }

        /// <summary>
        /// The selected line in the panel (after the strategy's SetPozHelper) and the strategy's
        /// SetPozBtn for it.
        /// </summary>
        internal void PokazPozycje()
        {
            // Null when the grid is empty; the panel is still given the null line.
            Eanp p = dataGrid1.GetCurrent<Eanp>();
            if (p != null)
            {
                strategia.SetPozHelper(p);
                // Runs only with a selected line, so an empty grid leaves the buttons as
                // UstawPrzycisk set them.
                strategia.SetPozBtn(p, new[] { bNowy, bEdytuj, bUsun, bLokalizacje });
            }
            dpPozycja.SetLabels<Eanp>(strategia.DetailEanp, p);
        }

        /// <summary>
        /// Toggles hiding of the completed lines (pop-up "Ukryj zrealizowane").
        /// </summary>
        internal void PrzelaczUkrywanie()
        {
            ukryjZrealizowane = !ukryjZrealizowane;
            PokazListe();
        }

        /// <summary>
        /// The scan screen for a new line; a code scanned here is taken there first.
        /// </summary>
        internal void Nowa(string kod = null, List<int> znakiRaw = null)
        {
            // A null line makes SkanForm create a new one; the using disposes it after the dialog
            // closes.
            using (var f = new SkanForm(strategia, null))
            {
                if (kod != null)
                    f.Skanuj(kod, znakiRaw);
                f.ShowDialog();
            }
            // The lines are reloaded whatever the dialog returned.
            WczytajPozycje();
        }

        /// <summary>
        /// A key of the form (KeyPreview): outside the put-away panel it goes to the reader's
        /// Scanner.
        /// </summary>
        internal void Klawisz(KeyEventArgs e)
        {
            // While the put-away panel is visible, keys go only to its text box, so a scanned
            // location does not open SkanForm.
            if (!pnlOdloz.Visible)
                scanner.SetString(e);
        }

        internal void Edytuj()
        {
            Eanp p = dataGrid1.GetCurrent<Eanp>();
            if (p == null)
                return;
            // Passing the selected line makes SkanForm edit it rather than create one.
            using (var f = new SkanForm(strategia, p))
                f.ShowDialog();
            WczytajPozycje();
        }

        internal void Usun()
        {
            Eanp p = dataGrid1.GetCurrent<Eanp>();
            if (p == null)
                return;
            Ret ret = p.Delete(true);
            // A declined question gives a Ret without TYP; a server error gives null.
            if (ret == null || ret.TYP == null)
                return;
            ret.ShowInfo();
            if (!ret.IsError())
                Logger.Log(TypLog.OperacjaPozycje, string.Format("Usunięto pozycję {0} ({1}) dokumentu {2}", p.LP, p.T, naglowek.SYM));
            // Reloaded after an error too, so the grid shows the server's state.
            WczytajPozycje();
        }

        /// <summary>
        /// Shows the put-away panel: the target location and which lines.
        /// </summary>
        internal void PokazOdkladanie()
        {
            // Cleared each time, so an earlier location is never reused.
            tbLokalizacja.Text = string.Empty;
            pnlOdloz.Visible = true;
            pnlOdloz.BringToFront();
            tbLokalizacja.Focus();
        }

        /// <summary>
        /// Puts the lines that tryb names away on the scanned or typed location: target location
        /// set and the put-away quantity ILS raised to the picked ILP. The location passes the
        /// document's rules for a scanned one first (VerifyLokalizacja, the header's warehouse).
        /// </summary>
        internal void Odloz(string kodLokalizacji, TrybUpdateLok tryb)
        {
            // When several locations match, the first one found is used.
            List<Lok> lok = Lok.getDataWs(kodLokalizacji);
            if (lok == null || !lok.Any())
            {
                Dialogs.ShowError(string.Format("Nie znaleziono lokalizacji {0}.", kodLokalizacji), "Błąd");
                DoLokalizacji();
                return;
            }
            EditData cel = new EditData { Lokalizacja = lok.First(), MagazynNaglowka = naglowek.MAG };
            // The warehouse check runs only when the first check passes, so at most the first
            // failure of the two is added.
            List<Weryfikacja> weryfikacja = new List<Weryfikacja> { ((DokumentReorganizacja)strategia).VerifyLokalizacja(cel) };
            if (!weryfikacja.Error())
                weryfikacja.Add(strategia.VerifyLokalizacjaMagazyn(cel));
            if (weryfikacja.Error())
            {
                weryfikacja.DisplayError();
                DoLokalizacji();
                return;
            }

            List<Eanp> pozycje;
            switch (tryb)
            {
                case TrybUpdateLok.TylkoBiezaca:
                    Eanp biezaca = dataGrid1.GetCurrent<Eanp>();
                    // With no selected line the list is empty: nothing is saved, the log shows 0
                    // and the panel still closes.
                    pozycje = biezaca == null ? new List<Eanp>() : new List<Eanp> { biezaca };
                    break;
                case TrybUpdateLok.WszystkieBezPrzypisanej:
                    // Lines without IDLOKDO, taken from all lines, including the hidden ones.
                    pozycje = naglowek.Pozycje.Where(p => string.IsNullOrEmpty(p.IDLOKDO)).ToList();
                    break;
                default:
                    pozycje = naglowek.Pozycje;
                    break;
            }

            foreach (Eanp p in pozycje)
            {
                // Each line is saved on its own; a failed save shows its message and the loop goes
                // on with the rest.
                p.SetLokdo(lok.First());
                p.ILS = p.ILP;
                Ret ret = p.Save();
                if (ret != null)
                    ret.ShowInfo(false);
            }
            Logger.Log(TypLog.OperacjaPozycje, string.Format("Odłożono {0} poz. dokumentu {1} na {2} ({3})", pozycje.Count, naglowek.SYM, lok.First().KOD, tryb));
            // The panel closes before the reload, so keys go to Scanner again.
            pnlOdloz.Visible = false;
            WczytajPozycje();
        }

        /// <summary>
        /// After a message the next location may come from the reader again, in place of the last.
        /// </summary>
        private void DoLokalizacji()
        {
            // SelectAll lets the next scan replace the wrong code instead of appending to it.
            tbLokalizacja.Focus();
            tbLokalizacja.SelectAll();
        }

        /// <summary>
        /// Pop-up "Zeruj ilość": the selected line's ILS to 0, saved.
        /// </summary>
        internal void ZerujIlosc()
        {
            Eanp p = dataGrid1.GetCurrent<Eanp>();
            if (p == null)
                return;
            // Set only on the local line; the reload then reads the server's value.
            p.ILS = 0;
            Ret ret = p.Save();
            if (ret != null)
                ret.ShowInfo(false);
            Logger.Log(TypLog.OperacjaPozycje, string.Format("Wyzerowano ilość pozycji {0} ({1}) dokumentu {2}", p.LP, p.T, naglowek.SYM));
            WczytajPozycje();
        }

        /// <summary>
        /// The "Dodatkowe" tab: the selected line's pallet with its contents and its GS1 data.
        /// </summary>
        internal void PokazDodatkowe()
        {
            Eanp p = dataGrid1.GetCurrent<Eanp>();
            Paln paleta = null;
            List<GS1> gs1 = null;
            if (p != null)
            {
                // PALEAN wins over PAL. With neither, no pallet is looked up, but GS1 data is
                // still fetched.
                string kod = string.IsNullOrEmpty(p.PALEAN) ? p.PAL : p.PALEAN;
                if (!string.IsNullOrEmpty(kod))
                {
                    List<Paln> palety = Paln.getDataWs(kod, true);
                    paleta = palety == null ? null : palety.FirstOrDefault();
                }
                gs1 = GS1.getDataWs(p.IDADD);
            }
            dpPaleta.SetLabels<Paln>(strategia.DetailPaleta, paleta);
            dgPalp.UnSelectAll();
            dgGS1.UnSelectAll();
            // Empty lists clear both grids when there is no line, no pallet or no data.
            dgPalp.DataSource = paleta == null || paleta.Pozycje == null ? new List<Palp>() : paleta.Pozycje;
            dgGS1.DataSource = gs1 ?? new List<GS1>();
        }

        /// <summary>
        /// Ends the document (Eann.Gotowe with its question); closes the screen when done.
        /// </summary>
        internal void Gotowe()
        {
            // Closes only when Gotowe returns true; otherwise the screen stays as it was.
            if (naglowek.Gotowe(true))
            {
                Logger.Log(TypLog.OperacjaNaglowek, string.Format("Zakończono dokument {0}", naglowek.SYM));
                Close();
            }
        }

        /// <summary>
        /// rbBiezaca starts checked, so TylkoBiezaca is the default.
        /// </summary>
        private TrybUpdateLok WybranyTryb()
        {
            if (rbWszystkie.Checked)
                return TrybUpdateLok.Wszystkie;
            if (rbBezPrzypisanej.Checked)
                return TrybUpdateLok.WszystkieBezPrzypisanej;
            return TrybUpdateLok.TylkoBiezaca;
        }

        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            // Full-row selection first, then the panel and buttons for the newly current line.
            dataGrid1.SetFullSelect();
            PokazPozycje();
        }

        /// <summary>
        /// A tap leaves focus on the grid; it is moved back so the reader's Enter reaches the form.
        /// </summary>
        private void dataGrid1_MouseUp(object sender, MouseEventArgs e)
        {
            DoCzytnika();
        }

        /// <summary>
        /// Filled only on selection, so choosing another line does not refresh the tab until it is
        /// selected again.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabDodatkowe)
                PokazDodatkowe();
        }

        private void bNowy_Click(object sender, EventArgs e)
        {
            Nowa();
        }

        private void bEdytuj_Click(object sender, EventArgs e)
        {
            Edytuj();
        }

        private void bUsun_Click(object sender, EventArgs e)
        {
            Usun();
        }

        private void bLokalizacje_Click(object sender, EventArgs e)
        {
            PokazOdkladanie();
        }

        private void bOdlozOk_Click(object sender, EventArgs e)
        {
            // The mode is read when the button is pressed, the same as for Enter in tbLokalizacja.
            Odloz(tbLokalizacja.Text, WybranyTryb());
        }

        private void PozycjeForm_KeyDown(object sender, KeyEventArgs e)
        {
            Klawisz(e);
        }

        private void tbLokalizacja_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Odloz(tbLokalizacja.Text, WybranyTryb());
        }

        private void bOdlozAnuluj_Click(object sender, EventArgs e)
        {
            // Closes without changing any line; the location text is cleared on the next
            // PokazOdkladanie.
            pnlOdloz.Visible = false;
        }

        private void bGotowe_Click(object sender, EventArgs e)
        {
            Gotowe();
        }

        private void bZamknij_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void miUkryj_Click(object sender, EventArgs e)
        {
            PrzelaczUkrywanie();
        }

        private void miZeruj_Click(object sender, EventArgs e)
        {
            ZerujIlosc();
        }

        /// <summary>
        /// The table styles map typeof(List&lt;T&gt;).Name, which matches the List that each grid
        /// is given. pnlOdloz covers dpPozycja at the same place and size, and PokazOdkladanie
        /// brings it to the front. KeyPreview sends the reader's keys to PozycjeForm_KeyDown before
        /// the focused control gets them.
        /// </summary>
        private void InitializeComponent()
        {
            this.dpNaglowek = new DetailPanel();
            this.tabControl1 = new TabControl();
            this.tabPozycje = new TabPage();
            this.tabDodatkowe = new TabPage();
            this.dataGrid1 = new DataGrid();
            this.dataGridTableStyle1 = new DataGridTableStyle();
            this.dpPozycja = new DetailPanel();
            this.pnlOdloz = new Panel();
            this.lblLokalizacja = new Label();
            this.tbLokalizacja = new TextBox();
            this.rbBiezaca = new RadioButton();
            this.rbBezPrzypisanej = new RadioButton();
            this.rbWszystkie = new RadioButton();
            this.bOdlozOk = new ImageButtonText();
            this.bOdlozAnuluj = new ImageButtonText();
            this.dpPaleta = new DetailPanel();
            this.lblPalp = new Label();
            this.dgPalp = new DataGrid();
            this.dataGridTableStyle2 = new DataGridTableStyle();
            this.lblGS1 = new Label();
            this.dgGS1 = new DataGrid();
            this.dataGridTableStyle3 = new DataGridTableStyle();
            this.contextMenu1 = new ContextMenu();
            this.miUkryj = new MenuItem();
            this.miZeruj = new MenuItem();
            this.bNowy = new ImageButtonText();
            this.bEdytuj = new ImageButtonText();
            this.bUsun = new ImageButtonText();
            this.bLokalizacje = new ImageButtonText();
            this.bGotowe = new ImageButtonText();
            this.bZamknij = new ImageButtonText();
            this.tabControl1.SuspendLayout();
            this.tabPozycje.SuspendLayout();
            this.tabDodatkowe.SuspendLayout();
            this.pnlOdloz.SuspendLayout();
            this.SuspendLayout();
            // 
            // dpNaglowek
            // 
            this.dpNaglowek.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dpNaglowek.AutoScroll = true;
            this.dpNaglowek.Location = new Point(0, 0);
            this.dpNaglowek.Name = "dpNaglowek";
            this.dpNaglowek.Size = new Size(638, 62);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPozycje);
            this.tabControl1.Controls.Add(this.tabDodatkowe);
            this.tabControl1.Font = new Font("Tahoma", 9F);
            this.tabControl1.Location = new Point(0, 64);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(638, 333);
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPozycje
            // 
            this.tabPozycje.BackColor = Color.White;
            this.tabPozycje.Controls.Add(this.pnlOdloz);
            this.tabPozycje.Controls.Add(this.dpPozycja);
            this.tabPozycje.Controls.Add(this.dataGrid1);
            this.tabPozycje.Location = new Point(4, 24);
            this.tabPozycje.Name = "tabPozycje";
            this.tabPozycje.Size = new Size(630, 305);
            this.tabPozycje.Text = "Pozycje";
            // 
            // dataGrid1
            // 
            this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGrid1.BackgroundColor = Color.White;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.ContextMenu = this.contextMenu1;
            this.dataGrid1.Font = new Font("Tahoma", 9F);
            this.dataGrid1.Location = new Point(0, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.Size = new Size(630, 170);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.TableStyles.Add(this.dataGridTableStyle1);
            this.dataGrid1.CurrentCellChanged += new EventHandler(this.dataGrid1_CurrentCellChanged);
            this.dataGrid1.MouseUp += new MouseEventHandler(this.dataGrid1_MouseUp);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.MappingName = typeof(List<Eanp>).Name;
            this.dataGridTableStyle1.RowHeadersVisible = false;
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "LP", HeaderText = "Lp", NullText = "" });
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "T", HeaderText = "Kod", NullText = "" });
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "TNAZ", HeaderText = "Nazwa", NullText = "" });
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "IL", HeaderText = "Ilość", NullText = "" });
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "ILS", HeaderText = "Zreal.", NullText = "" });
            this.dataGridTableStyle1.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "LOKZ", HeaderText = "Lokalizacja", NullText = "" });
            // 
            // dpPozycja
            // 
            this.dpPozycja.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dpPozycja.AutoScroll = true;
            this.dpPozycja.Location = new Point(0, 172);
            this.dpPozycja.Name = "dpPozycja";
            this.dpPozycja.Size = new Size(630, 133);
            // 
            // pnlOdloz
            // 
            this.pnlOdloz.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlOdloz.BackColor = Color.WhiteSmoke;
            this.pnlOdloz.Controls.Add(this.lblLokalizacja);
            this.pnlOdloz.Controls.Add(this.tbLokalizacja);
            this.pnlOdloz.Controls.Add(this.rbBiezaca);
            this.pnlOdloz.Controls.Add(this.rbBezPrzypisanej);
            this.pnlOdloz.Controls.Add(this.rbWszystkie);
            this.pnlOdloz.Controls.Add(this.bOdlozOk);
            this.pnlOdloz.Controls.Add(this.bOdlozAnuluj);
            this.pnlOdloz.Location = new Point(0, 172);
            this.pnlOdloz.Name = "pnlOdloz";
            this.pnlOdloz.Size = new Size(630, 133);
            this.pnlOdloz.Visible = false;
            // 
            // lblLokalizacja
            // 
            this.lblLokalizacja.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lblLokalizacja.Location = new Point(3, 8);
            this.lblLokalizacja.Name = "lblLokalizacja";
            this.lblLokalizacja.Size = new Size(190, 22);
            this.lblLokalizacja.Text = "Lokalizacja docelowa:";
            // 
            // tbLokalizacja
            // 
            this.tbLokalizacja.Font = new Font("Tahoma", 12F);
            this.tbLokalizacja.Location = new Point(196, 4);
            this.tbLokalizacja.Name = "tbLokalizacja";
            this.tbLokalizacja.Size = new Size(430, 28);
            this.tbLokalizacja.TabIndex = 0;
            this.tbLokalizacja.KeyDown += new KeyEventHandler(this.tbLokalizacja_KeyDown);
            // 
            // rbBiezaca
            // 
            this.rbBiezaca.Checked = true;
            this.rbBiezaca.Font = new Font("Tahoma", 9F);
            this.rbBiezaca.Location = new Point(3, 38);
            this.rbBiezaca.Name = "rbBiezaca";
            this.rbBiezaca.Size = new Size(150, 24);
            this.rbBiezaca.Text = "Tylko bieżąca";
            // 
            // rbBezPrzypisanej
            // 
            this.rbBezPrzypisanej.Font = new Font("Tahoma", 9F);
            this.rbBezPrzypisanej.Location = new Point(160, 38);
            this.rbBezPrzypisanej.Name = "rbBezPrzypisanej";
            this.rbBezPrzypisanej.Size = new Size(280, 24);
            this.rbBezPrzypisanej.Text = "Wszystkie bez lokalizacji docelowej";
            // 
            // rbWszystkie
            // 
            this.rbWszystkie.Font = new Font("Tahoma", 9F);
            this.rbWszystkie.Location = new Point(446, 38);
            this.rbWszystkie.Name = "rbWszystkie";
            this.rbWszystkie.Size = new Size(180, 24);
            this.rbWszystkie.Text = "Wszystkie";
            // 
            // bOdlozOk
            // 
            this.bOdlozOk.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bOdlozOk.Image = Resources.upload;
            this.bOdlozOk.Location = new Point(3, 70);
            this.bOdlozOk.Name = "bOdlozOk";
            this.bOdlozOk.Size = new Size(150, 53);
            this.bOdlozOk.Text = "Odłóż";
            this.bOdlozOk.Click += new EventHandler(this.bOdlozOk_Click);
            // 
            // bOdlozAnuluj
            // 
            this.bOdlozAnuluj.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bOdlozAnuluj.Image = Resources.min_times;
            this.bOdlozAnuluj.Location = new Point(476, 70);
            this.bOdlozAnuluj.Name = "bOdlozAnuluj";
            this.bOdlozAnuluj.Size = new Size(150, 53);
            this.bOdlozAnuluj.Text = "Anuluj";
            this.bOdlozAnuluj.Click += new EventHandler(this.bOdlozAnuluj_Click);
            // 
            // tabDodatkowe
            // 
            this.tabDodatkowe.BackColor = Color.White;
            this.tabDodatkowe.Controls.Add(this.dpPaleta);
            this.tabDodatkowe.Controls.Add(this.lblPalp);
            this.tabDodatkowe.Controls.Add(this.dgPalp);
            this.tabDodatkowe.Controls.Add(this.lblGS1);
            this.tabDodatkowe.Controls.Add(this.dgGS1);
            this.tabDodatkowe.Location = new Point(4, 24);
            this.tabDodatkowe.Name = "tabDodatkowe";
            this.tabDodatkowe.Size = new Size(630, 305);
            this.tabDodatkowe.Text = "Dodatkowe";
            // 
            // dpPaleta
            // 
            this.dpPaleta.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dpPaleta.Location = new Point(0, 0);
            this.dpPaleta.Name = "dpPaleta";
            this.dpPaleta.Size = new Size(630, 44);
            // 
            // lblPalp
            // 
            this.lblPalp.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.lblPalp.ForeColor = Color.Gray;
            this.lblPalp.Location = new Point(3, 47);
            this.lblPalp.Name = "lblPalp";
            this.lblPalp.Size = new Size(300, 16);
            this.lblPalp.Text = "Zawartość palety:";
            // 
            // dgPalp
            // 
            this.dgPalp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dgPalp.BackgroundColor = Color.White;
            this.dgPalp.CaptionVisible = false;
            this.dgPalp.Font = new Font("Tahoma", 9F);
            this.dgPalp.Location = new Point(0, 64);
            this.dgPalp.Name = "dgPalp";
            this.dgPalp.ReadOnly = true;
            this.dgPalp.RowHeadersVisible = false;
            this.dgPalp.Size = new Size(630, 115);
            this.dgPalp.TableStyles.Add(this.dataGridTableStyle2);
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.MappingName = typeof(List<Palp>).Name;
            this.dataGridTableStyle2.RowHeadersVisible = false;
            // 
            // lblGS1
            // 
            this.lblGS1.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.lblGS1.ForeColor = Color.Gray;
            this.lblGS1.Location = new Point(3, 182);
            this.lblGS1.Name = "lblGS1";
            this.lblGS1.Size = new Size(300, 16);
            this.lblGS1.Text = "Dane GS1:";
            // 
            // dgGS1
            // 
            this.dgGS1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgGS1.BackgroundColor = Color.White;
            this.dgGS1.CaptionVisible = false;
            this.dgGS1.Font = new Font("Tahoma", 9F);
            this.dgGS1.Location = new Point(0, 199);
            this.dgGS1.Name = "dgGS1";
            this.dgGS1.ReadOnly = true;
            this.dgGS1.RowHeadersVisible = false;
            this.dgGS1.Size = new Size(630, 106);
            this.dgGS1.TableStyles.Add(this.dataGridTableStyle3);
            // 
            // dataGridTableStyle3
            // 
            this.dataGridTableStyle3.MappingName = typeof(List<GS1>).Name;
            this.dataGridTableStyle3.RowHeadersVisible = false;
            this.dataGridTableStyle3.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "AI", HeaderText = "AI", NullText = "", Width = 60 });
            this.dataGridTableStyle3.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "Value", HeaderText = "Wartość", NullText = "", Width = 250 });
            this.dataGridTableStyle3.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "Obj", HeaderText = "Opis", NullText = "", Width = 295 });
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.miUkryj);
            this.contextMenu1.MenuItems.Add(this.miZeruj);
            // 
            // miUkryj
            // 
            this.miUkryj.Text = "Ukryj zrealizowane";
            this.miUkryj.Click += new EventHandler(this.miUkryj_Click);
            // 
            // miZeruj
            // 
            this.miZeruj.Text = "Zeruj ilość";
            this.miZeruj.Click += new EventHandler(this.miZeruj_Click);
            // 
            // bNowy
            // 
            this.bNowy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bNowy.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bNowy.Image = Resources.min_plus_square_o;
            this.bNowy.Location = new Point(3, 399);
            this.bNowy.Name = "bNowy";
            this.bNowy.Size = new Size(104, 53);
            this.bNowy.TabIndex = 1;
            this.bNowy.Click += new EventHandler(this.bNowy_Click);
            // 
            // bEdytuj
            // 
            this.bEdytuj.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bEdytuj.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bEdytuj.Image = Resources.min_pencil_square_o;
            this.bEdytuj.Location = new Point(108, 399);
            this.bEdytuj.Name = "bEdytuj";
            this.bEdytuj.Size = new Size(104, 53);
            this.bEdytuj.TabIndex = 2;
            this.bEdytuj.Click += new EventHandler(this.bEdytuj_Click);
            // 
            // bUsun
            // 
            this.bUsun.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bUsun.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bUsun.Image = Resources.min_trash_o;
            this.bUsun.Location = new Point(213, 399);
            this.bUsun.Name = "bUsun";
            this.bUsun.Size = new Size(104, 53);
            this.bUsun.TabIndex = 3;
            this.bUsun.Click += new EventHandler(this.bUsun_Click);
            // 
            // bLokalizacje
            // 
            this.bLokalizacje.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bLokalizacje.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bLokalizacje.Image = Resources.upload;
            this.bLokalizacje.Location = new Point(318, 399);
            this.bLokalizacje.Name = "bLokalizacje";
            this.bLokalizacje.Size = new Size(104, 53);
            this.bLokalizacje.TabIndex = 4;
            this.bLokalizacje.Click += new EventHandler(this.bLokalizacje_Click);
            // 
            // bGotowe
            // 
            this.bGotowe.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bGotowe.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bGotowe.Image = Resources.min_check_circle_o;
            this.bGotowe.Location = new Point(423, 399);
            this.bGotowe.Name = "bGotowe";
            this.bGotowe.Size = new Size(104, 53);
            this.bGotowe.TabIndex = 5;
            this.bGotowe.Text = "Gotowe";
            this.bGotowe.Click += new EventHandler(this.bGotowe_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bZamknij.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bZamknij.Image = Resources.back;
            this.bZamknij.Location = new Point(528, 399);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new Size(104, 53);
            this.bZamknij.TabIndex = 6;
            this.bZamknij.Text = "Zamknij";
            this.bZamknij.Click += new EventHandler(this.bZamknij_Click);
            // 
            // PozycjeForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.dpNaglowek);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.bNowy);
            this.Controls.Add(this.bEdytuj);
            this.Controls.Add(this.bUsun);
            this.Controls.Add(this.bLokalizacje);
            this.Controls.Add(this.bGotowe);
            this.Controls.Add(this.bZamknij);
            this.KeyPreview = true;
            this.Name = "PozycjeForm";
            this.Text = "Pozycje";
            this.KeyDown += new KeyEventHandler(this.PozycjeForm_KeyDown);
            this.WindowState = FormWindowState.Maximized;
            this.tabControl1.ResumeLayout(false);
            this.tabPozycje.ResumeLayout(false);
            this.tabDodatkowe.ResumeLayout(false);
            this.pnlOdloz.ResumeLayout(false);
            this.pnlOdloz.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
