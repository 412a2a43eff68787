/*
 * Lists one document type's headers from the server in a grid and runs their operations through
 * modal editors. The type's strategy gives the title and the new-header button. The selected
 * header's own strategy and state decide the other buttons. Every operation ends with Wczytaj,
 * which saves the selected IDADD, rebinds the list and restores the selection. An optional timer
 * repeats that reload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;
using EvviRio.Properties;

namespace EvviRio.Forms
{
    /// <summary>
    /// The documents of one type: the headers in a grid, the selected one in a detail panel, and
    /// the header operations (new, edit, delete, start and open the lines, finish). Build it after
    /// login: the document rules read the session's settings.
    /// </summary>
    public class DokumentyForm : MyForm
    {
        /// <summary>
        /// The type whose headers the list reads; it is fixed for the form's life.
        /// </summary>
        private readonly TypDokumentu typDokumentu;

        /// <summary>
        /// The rules of the type: title, the new-header button and the strategy of a new header.
        /// </summary>
        private readonly DokumentComplex dokument;

        private DataGrid dataGrid1;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn colSym;
        private DataGridTextBoxColumn colData;
        private DataGridTextBoxColumn colKh;
        private DataGridTextBoxColumn colStan;
        private DetailPanel detailPanel1;
        private ImageButtonText bNowy;
        private ImageButtonText bEdytuj;
        private ImageButtonText bUsun;
        private ImageButtonText bOtworz;
        private ImageButtonText bGotowe;
        private ImageButtonText bZamknij;
        private Timer timer1;
        private System.ComponentModel.IContainer components = null;

        public DokumentyForm(TypDokumentu typDokumentu)
        {
            // InitializeComponent must run first, because the lines below set properties of the
            // controls it creates.
            InitializeComponent();
            this.typDokumentu = typDokumentu;
            dokument = Strategia(typDokumentu);
            Text = dokument.DisplayDocName;
            UstawPrzycisk(bNowy, dokument.Przyciski.Naglowek.Nowy, true);
            dataGrid1.SetColumColor(Eann.GetColDef());

            // REFRESHDOKFORM is in seconds, so 30 gives an interval of 30000 ms. Zero or less
            // leaves the timer off, and the list then changes only after an operation.
            int sekundy = MainForm.myConfig.MySession.MyMeritDeviceConfig.REFRESHDOKFORM.ToInt();
            if (sekundy > 0)
            {
                timer1.Interval = sekundy * 1000;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// The rules of a new header of the type. Unlike Eann.GetTypComplex, which gives them the
        /// kind (RODZ) of an existing header, they keep the type's own internal or external kind.
        /// </summary>
        private static DokumentComplex Strategia(TypDokumentu typDokumentu)
        {
            // Kompletacja, and any other value, fall to the default branch.
            switch (typDokumentu)
            {
                case TypDokumentu.Przyjecie:
                    return new DokumentPZ(false);
                case TypDokumentu.Wydanie:
                    return new DokumentWydanie(false);
                case TypDokumentu.Reorganizacja:
                    return new DokumentReorganizacja(false);
                case TypDokumentu.Rozpakowanie:
                    return new DokumentRozpakowanie();
                case TypDokumentu.SpisLokalizacji:
                    return new DokumentReorganizacjaSpisLokalizacji();
                case TypDokumentu.Inwentaryzacja:
                    return new DokumentInwentaryzacja(false);
                default:
                    return new DokumentKompletacja(false);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Wczytaj();
        }

        /// <summary>
        /// Reads the headers with their lines again (AllowEdit looks at the lines) and keeps the
        /// selected one.
        /// </summary>
        internal void Wczytaj()
        {
            // Records the selected header's IDADD for the RestoreCursor in Pokaz, so the rebound
            // list lands on the same header even when rows moved.
            dataGrid1.SaveCursor<Eann>("IDADD");
            Pokaz();
        }

        /// <summary>
        /// Binds the list and selects the header whose IDADD is in the grid's Tag (else the first).
        /// </summary>
        private void Pokaz()
        {
            dataGrid1.UnSelectAll();
            dataGrid1.DataSource = Eann.getDataWs(typDokumentu, true);
            // Percentages in column order Symbol, Data, Kontrahent, Stan; they add up to 100.
            dataGrid1.SetPercentageColumnWidth<Eann>(new[] { 30, 22, 33, 15 }, string.Empty);
            // The first row is the fallback: RestoreCursor moves off it only when the saved IDADD
            // is still in the list.
            dataGrid1.SelectFirstRow();
            dataGrid1.RestoreCursor<Eann>("IDADD");
            PokazNaglowek();
        }

        /// <summary>
        /// The selected header in the detail panel; the buttons by its strategy and state.
        /// </summary>
        private void PokazNaglowek()
        {
            // With no rows the current header is null. The panel then uses the type's strategy,
            // and Popraw, Usuń, Gotowe and the open button are disabled.
            Eann naglowek = dataGrid1.GetCurrent<Eann>();
            // The header's own strategy comes from its kind, so an existing header's buttons
            // follow that kind rather than the list's type.
            DokumentComplex d = naglowek == null ? dokument : naglowek.GetTypComplex();
            detailPanel1.SetLabels<Eann>(d.DetailEann, naglowek);
            UstawPrzycisk(bEdytuj, d.Przyciski.Naglowek.Edytuj, naglowek != null && naglowek.AllowEdit());
            UstawPrzycisk(bUsun, d.Przyciski.Naglowek.Usun, naglowek != null && naglowek.AllowDelete());
            bGotowe.Enabled = naglowek != null && naglowek.AllowReady();
            bOtworz.Enabled = naglowek != null && naglowek.AllowEditPoz();
            // State R shows Otwórz and any other state shows Rozpocznij; Otworz starts only a
            // header in state O.
            bOtworz.Text = naglowek != null && naglowek.STAN == "R" ? "Otwórz" : "Rozpocznij";
            bOtworz.Invalidate();
        }

        private static void UstawPrzycisk(ImageButtonText b, ButtonsDesc opis, bool dozwolone)
        {
            b.Text = opis.Text;
            // A button is enabled only when the strategy allows the operation and the header's
            // state allows it too.
            b.Enabled = opis.Enabled && dozwolone;
            b.Invalidate();
        }

        /// <summary>
        /// A new header of this type in the header editor; once saved it is selected.
        /// </summary>
        internal void Nowy()
        {
            Eann naglowek = new Eann(dokument);
            using (NaglowekForm f = new NaglowekForm(naglowek, dokument))
            {
                if (f.Pokaz() == DialogResult.OK)
                {
                    // Tag takes the new IDADD and Pokaz runs directly, skipping Wczytaj, whose
                    // SaveCursor would put the old selection back in its place.
                    dataGrid1.Tag = naglowek.IDADD;
                    Pokaz();
                    return;
                }
            }
            Wczytaj();
        }

        /// <summary>
        /// The selected header in the header editor.
        /// </summary>
        internal void Edytuj()
        {
            // Edytuj, Usun, Otworz and Gotowe use the current header without a null check. They
            // rely on their buttons being enabled only when a header is selected.
            Eann naglowek = dataGrid1.GetCurrent<Eann>();
            using (NaglowekForm f = new NaglowekForm(naglowek, naglowek.GetTypComplex()))
            {
                // The editor's result is not checked; the reload runs either way and shows what
                // the server now holds.
                f.Pokaz();
            }
            Wczytaj();
        }

        /// <summary>
        /// Deletes the selected header after Eann.Delete's question; the server's answer is shown.
        /// </summary>
        internal void Usun()
        {
            Eann naglowek = dataGrid1.GetCurrent<Eann>();
            Ret ret = naglowek.Delete(true);
            ret.ShowInfo();
            // A declined question gives an empty Ret (no KOD).
            if (ret.KOD != null && !ret.IsError())
                Logger.Log(TypLog.OperacjaNaglowek, string.Format("Usunięto dokument {0} ({1})", naglowek.SYM, naglowek.IDADD));
            Wczytaj();
        }

        /// <summary>
        /// Opens the lines of the selected header; an open one (STAN O) is started first.
        /// </summary>
        internal void Otworz()
        {
            Eann naglowek = dataGrid1.GetCurrent<Eann>();
            if (naglowek.STAN == "O")
            {
                // A refused or failed start reloads the list and opens no lines, and nothing is
                // logged.
                if (!naglowek.Rozpocznij(true))
                {
                    Wczytaj();
                    return;
                }
                Logger.Log(TypLog.OperacjaNaglowek, string.Format("Rozpoczęto dokument {0} ({1})", naglowek.SYM, naglowek.IDADD));
            }
            using (PozycjeForm f = new PozycjeForm(naglowek))
            {
                f.ShowDialog();
            }
            Wczytaj();
        }

        /// <summary>
        /// Finishes the selected header (Eann.Gotowe asks for remarks when the terminal says so).
        /// </summary>
        internal void Gotowe()
        {
            Eann naglowek = dataGrid1.GetCurrent<Eann>();
            if (naglowek.Gotowe(true))
                Logger.Log(TypLog.OperacjaNaglowek, string.Format("Zakończono dokument {0} ({1})", naglowek.SYM, naglowek.IDADD));
            Wczytaj();
        }

        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            PokazNaglowek();
        }

        private void dataGrid1_DoubleClick(object sender, EventArgs e)
        {
            // A double click opens only what the button would, so a header whose state does not
            // allow it stays closed.
            if (bOtworz.Enabled)
                Otworz();
        }

        private void bNowy_Click(object sender, EventArgs e)
        {
            Nowy();
        }

        private void bEdytuj_Click(object sender, EventArgs e)
        {
            Edytuj();
        }

        private void bUsun_Click(object sender, EventArgs e)
        {
            Usun();
        }

        private void bOtworz_Click(object sender, EventArgs e)
        {
            Otworz();
        }

        private void bGotowe_Click(object sender, EventArgs e)
        {
            Gotowe();
        }

        private void bZamknij_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Wczytaj();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The timer sits in components, so disposing the form also stops and releases it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table style maps to the list type's name, which makes it apply when the grid is
        /// bound to a List&lt;Eann&gt;. Each column's MappingName is an Eann property.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGrid1 = new DataGrid();
            this.dataGridTableStyle1 = new DataGridTableStyle();
            this.colSym = new DataGridTextBoxColumn();
            this.colData = new DataGridTextBoxColumn();
            this.colKh = new DataGridTextBoxColumn();
            this.colStan = new DataGridTextBoxColumn();
            this.detailPanel1 = new DetailPanel();
            this.bNowy = new ImageButtonText();
            this.bEdytuj = new ImageButtonText();
            this.bUsun = new ImageButtonText();
            this.bOtworz = new ImageButtonText();
            this.bGotowe = new ImageButtonText();
            this.bZamknij = new ImageButtonText();
            this.timer1 = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGrid1.BackgroundColor = Color.White;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.Font = new Font("Tahoma", 10F);
            this.dataGrid1.Location = new Point(3, 3);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.Size = new Size(632, 200);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.TableStyles.Add(this.dataGridTableStyle1);
            this.dataGrid1.CurrentCellChanged += new EventHandler(this.dataGrid1_CurrentCellChanged);
            this.dataGrid1.DoubleClick += new EventHandler(this.dataGrid1_DoubleClick);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colSym);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colData);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colKh);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colStan);
            this.dataGridTableStyle1.MappingName = typeof(List<Eann>).Name;
            this.dataGridTableStyle1.ReadOnly = true;
            this.dataGridTableStyle1.RowHeadersVisible = false;
            // 
            // colSym
            // 
            this.colSym.HeaderText = "Symbol";
            this.colSym.MappingName = "SYM";
            this.colSym.NullText = string.Empty;
            // 
            // colData
            // 
            this.colData.HeaderText = "Data";
            this.colData.MappingName = "DATA_SRV";
            this.colData.NullText = string.Empty;
            // 
            // colKh
            // 
            this.colKh.HeaderText = "Kontrahent";
            this.colKh.MappingName = "KH";
            this.colKh.NullText = string.Empty;
            // 
            // colStan
            // 
            this.colStan.HeaderText = "Stan";
            this.colStan.MappingName = "STAN";
            this.colStan.NullText = string.Empty;
            // 
            // detailPanel1
            // 
            this.detailPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.detailPanel1.Location = new Point(3, 206);
            this.detailPanel1.Name = "detailPanel1";
            this.detailPanel1.Size = new Size(632, 131);
            this.detailPanel1.TabIndex = 1;
            // 
            // bNowy
            // 
            this.bNowy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bNowy.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bNowy.Image = Resources.min_plus_square_o;
            this.bNowy.Location = new Point(3, 342);
            this.bNowy.Name = "bNowy";
            this.bNowy.Size = new Size(150, 53);
            this.bNowy.TabIndex = 2;
            this.bNowy.Text = "Dołącz";
            this.bNowy.Click += new EventHandler(this.bNowy_Click);
            // 
            // bEdytuj
            // 
            this.bEdytuj.Anchor = AnchorStyles.Bottom;
            this.bEdytuj.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bEdytuj.Image = Resources.min_pencil_square_o;
            this.bEdytuj.Location = new Point(244, 342);
            this.bEdytuj.Name = "bEdytuj";
            this.bEdytuj.Size = new Size(150, 53);
            this.bEdytuj.TabIndex = 3;
            this.bEdytuj.Text = "Popraw";
            this.bEdytuj.Click += new EventHandler(this.bEdytuj_Click);
            // 
            // bUsun
            // 
            this.bUsun.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bUsun.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bUsun.Image = Resources.min_trash_o;
            this.bUsun.Location = new Point(485, 342);
            this.bUsun.Name = "bUsun";
            this.bUsun.Size = new Size(150, 53);
            this.bUsun.TabIndex = 4;
            this.bUsun.Text = "Usuń";
            this.bUsun.Click += new EventHandler(this.bUsun_Click);
            // 
            // bOtworz
            // 
            this.bOtworz.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bOtworz.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bOtworz.Image = Resources.min_share_square_o;
            this.bOtworz.Location = new Point(3, 399);
            this.bOtworz.Name = "bOtworz";
            this.bOtworz.Size = new Size(150, 53);
            this.bOtworz.TabIndex = 5;
            this.bOtworz.Text = "Rozpocznij";
            this.bOtworz.Click += new EventHandler(this.bOtworz_Click);
            // 
            // bGotowe
            // 
            this.bGotowe.Anchor = AnchorStyles.Bottom;
            this.bGotowe.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bGotowe.Image = Resources.min_check_circle_o;
            this.bGotowe.Location = new Point(244, 399);
            this.bGotowe.Name = "bGotowe";
            this.bGotowe.Size = new Size(150, 53);
            this.bGotowe.TabIndex = 6;
            this.bGotowe.Text = "Gotowe";
            this.bGotowe.Click += new EventHandler(this.bGotowe_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bZamknij.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bZamknij.Image = Resources.back;
            this.bZamknij.Location = new Point(485, 399);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new Size(150, 53);
            this.bZamknij.TabIndex = 7;
            this.bZamknij.Text = "Zamknij";
            this.bZamknij.Click += new EventHandler(this.bZamknij_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // DokumentyForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.detailPanel1);
            this.Controls.Add(this.bNowy);
            this.Controls.Add(this.bEdytuj);
            this.Controls.Add(this.bUsun);
            this.Controls.Add(this.bOtworz);
            this.Controls.Add(this.bGotowe);
            this.Controls.Add(this.bZamknij);
            this.Name = "DokumentyForm";
            this.Text = "Dokumenty";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
