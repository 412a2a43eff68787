/*
 * Edits one document header in a dialog and saves it to the server. The constructor reads the
 * strategy flags of the DokumentComplex once into wybor. From those flags it sets which controls
 * are enabled, then fills the Kh and order lists from the header's own values. Pokaz may ask one
 * question before ShowDialog. Checking external reruns UstawKontrahenta, and searching reloads the
 * Kh list and then the orders. Zapisz copies back only what could be chosen, saves, and closes on
 * success.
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
    /// Header editor for a new header (new Eann(DokumentComplex)) or an existing one. What may be
    /// chosen follows the strategy: internal or external, the contractor and its order, the
    /// production order, the pallet flag, and for Rozpakowanie and Spis lokalizacji the pallet and
    /// location texts. When contractor and orders may not be chosen, Pokaz first asks the strategy's
    /// TextWhenKhZlecEditDisable.
    /// </summary>
    public class NaglowekForm : MyForm
    {
        private readonly Eann naglowek;
        private readonly DokumentComplex dokument;
        /// <summary>
        /// Read once from the session's device config. Its DomyslnyKodKontrahenta gives the default
        /// search text, and its WyborZamowien and WyborZlecen decide whether the two order lists
        /// are offered at all.
        /// </summary>
        private readonly MeritDeviceConfig terminal = MainForm.myConfig.MySession.MyMeritDeviceConfig;

        /// <summary>
        /// False when the strategy lets neither the kind nor contractor, order or production order be
        /// chosen: then Pokaz asks before showing the form.
        /// </summary>
        private readonly bool wybor;

        /// <summary>
        /// The first entry of the order lists: no order.
        /// </summary>
        private const string Brak = "(brak)";

        private Label lRodzaj;
        private RadioButton rbWewnetrzny;
        private RadioButton rbZewnetrzny;
        private CheckBox cbPaletowe;
        private Label lSzukaj;
        private TextBox tbKh;
        private ImageButtonText bSzukaj;
        private Label lKh;
        private ComboBox cbKh;
        private Label lZam;
        private ComboBox cbZam;
        private Label lZlec;
        private ComboBox cbZlec;
        private Label lPalean;
        private TextBox tbPalean;
        private Label lLokInw;
        private TextBox tbLokInw;
        private ImageButtonText bZapisz;
        private ImageButtonText bAnuluj;

        public NaglowekForm(Eann naglowek, DokumentComplex dokument)
        {
            InitializeComponent();
            this.naglowek = naglowek;
            this.dokument = dokument;
            Text = dokument.DisplayDocName;

            bool rozpakowanie = dokument.TypDokuemntu == TypDokumentu.Rozpakowanie;
            bool lokalizacja = rozpakowanie || dokument.TypDokuemntu == TypDokumentu.SpisLokalizacji;
            // Example: CzyOknoWyboruKhZlec true but all three CzyMoznaEdytowac flags false gives
            // false here, so every choice below stays disabled and Pokaz asks first. The pallet
            // flag does not depend on this value.
            wybor = dokument.CzyOknoWyboruKhZlec
                && (dokument.CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny || dokument.CzyMoznaEdytowac_ZamowieniaKontrahenta
                    || dokument.CzyMoznaEdytowac_Zlecenia);

            // Setting Checked raises rbZewnetrzny_CheckedChanged only when the value changes, so
            // UstawKontrahenta is also called explicitly below to set the enabled state in every
            // case.
            rbZewnetrzny.Checked = dokument.RodzajDokumentu == RodzajDokumentu.Zewnetrzny;
            // Exactly one kind is checked; any RodzajDokumentu other than Zewnetrzny shows as
            // internal.
            rbWewnetrzny.Checked = !rbZewnetrzny.Checked;
            rbWewnetrzny.Enabled = rbZewnetrzny.Enabled = wybor && dokument.CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny;
            // An existing header starts from its own pallet flag (RODZ).
            cbPaletowe.Checked = string.IsNullOrEmpty(naglowek.IDADD) ? dokument.CzyDokumentJestPaletowy : naglowek.paletowe;
            // Gated by CzyMoznaEdytowac_Palete and not by wybor, so the pallet flag stays editable
            // after the question in Pokaz.
            cbPaletowe.Enabled = dokument.CzyOknoWyboruKhZlec && dokument.CzyMoznaEdytowac_Palete;
            // The pallet text is shown only for Rozpakowanie; the location text is shown for
            // Rozpakowanie and SpisLokalizacji.
            lPalean.Visible = tbPalean.Visible = rozpakowanie;
            lLokInw.Visible = tbLokInw.Visible = lokalizacja;
            tbPalean.Text = naglowek.PALEAN;
            tbLokInw.Text = naglowek.LOK_INW;
            UstawKontrahenta();

            // The search runs whenever the Kh controls could ever be used, including for an
            // internal document whose Kh controls are disabled, so switching to external already
            // finds a filled list.
            if (wybor && dokument.CzyMoznaEdytowac_ZamowieniaKontrahenta)
            {
                tbKh.Text = string.IsNullOrEmpty(naglowek.KODKH) ? terminal.DomyslnyKodKontrahenta : naglowek.KODKH;
                SzukajKh();
            }

            cbZlec.Enabled = wybor && dokument.CzyMoznaEdytowac_Zlecenia && terminal.WyborZlecen;
            if (cbZlec.Enabled)
            {
                // Index 0 is always the Brak entry. FindIndex returns -1 when ZLEAN matches
                // nothing, and Math.Max turns that into 0, so no match selects "(brak)".
                List<Zam> zlecenia = new List<Zam> { new Zam { SYM = Brak } };
                zlecenia.AddRange(Zam.getDataWs(TypZamowienia.Zlecenia, string.Empty));
                cbZlec.DataSource = zlecenia;
                cbZlec.SelectedIndex = Math.Max(0, zlecenia.FindIndex(z => z.EAN == naglowek.ZLEAN));
            }
        }

        /// <summary>
        /// The editor as a dialog; when contractor and orders may not be chosen, after the
        /// strategy's question, whose yes leads to the pallet flag and texts that remain.
        /// </summary>
        internal DialogResult Pokaz()
        {
            // Any answer other than Yes returns Cancel without showing the form.
            if (!wybor && Dialogs.Ask(dokument.TextWhenKhZlecEditDisable, dokument.DisplayDocName) != Dialogs.DialogResult.Yes)
                return DialogResult.Cancel;
            return ShowDialog();
        }

        /// <summary>
        /// Contractor and order are chosen for external documents only.
        /// </summary>
        private void UstawKontrahenta()
        {
            // All three Kh controls need wybor, the strategy's permission and the external kind;
            // an internal document never offers a Kh.
            tbKh.Enabled = bSzukaj.Enabled = cbKh.Enabled = wybor && dokument.CzyMoznaEdytowac_ZamowieniaKontrahenta && rbZewnetrzny.Checked;
            // The order list follows cbKh, so it is also closed for internal documents.
            cbZam.Enabled = cbKh.Enabled && terminal.WyborZamowien;
        }

        /// <summary>
        /// Contractors matching the search text; the header's own one is selected if found, else
        /// the first.
        /// </summary>
        internal void SzukajKh()
        {
            // Example: three results with the header's IDKH second select index 1; no match
            // selects index 0. An empty list selects -1, so SelectedItem is null and
            // WczytajZamowienia offers only "(brak)".
            List<Kh> kontrahenci = Kh.getDataWs(tbKh.Text);
            cbKh.DataSource = kontrahenci;
            cbKh.SelectedIndex = kontrahenci.Count == 0 ? -1 : Math.Max(0, kontrahenci.FindIndex(k => k.IDADD == naglowek.IDKH));
            // The orders depend on the selected Kh, so they are rebuilt after every search.
            WczytajZamowienia();
        }

        /// <summary>
        /// The chosen contractor's orders of the strategy's order type, when the terminal offers
        /// orders.
        /// </summary>
        private void WczytajZamowienia()
        {
            Kh kh = cbKh.SelectedItem as Kh;
            List<Zam> zamowienia = new List<Zam> { new Zam { SYM = Brak } };
            // The Brak entry is present even when no Kh is selected or the terminal offers no
            // orders.
            if (kh != null && terminal.WyborZamowien)
                zamowienia.AddRange(Zam.getDataWs(dokument.TypZamowienia, kh.IDADD));
            cbZam.DataSource = zamowienia;
            // The null check keeps the Brak entry, whose IDADD is left unset, from matching a
            // header whose IDZAM is null.
            cbZam.SelectedIndex = Math.Max(0, zamowienia.FindIndex(z => z.IDADD != null && z.IDADD == naglowek.IDZAM));
        }

        /// <summary>
        /// Puts the choices into the header and saves it (Eann.Save); the server's answer is
        /// shown, and the editor closes unless it is an error.
        /// </summary>
        internal void Zapisz()
        {
            naglowek.rodzajDokumentu = rbZewnetrzny.Checked ? RodzajDokumentu.Zewnetrzny : RodzajDokumentu.Wewnetrzny;
            // RODZ carries the same choice as rodzajDokumentu, as the letter "Z" or "W".
            naglowek.RODZ = rbZewnetrzny.Checked ? "Z" : "W";
            naglowek.paletowe = cbPaletowe.Checked;
            // Kh and order are written only when they could be chosen; otherwise the header keeps
            // its own values.
            if (wybor && dokument.CzyMoznaEdytowac_ZamowieniaKontrahenta)
            {
                // A disabled cbKh (internal document) passes null, which clears the header's Kh.
                naglowek.SetKh(cbKh.Enabled ? cbKh.SelectedItem as Kh : null);
                if (terminal.WyborZamowien)
                    naglowek.SetZam(cbZam.Enabled && cbZam.SelectedIndex > 0 ? (Zam)cbZam.SelectedItem : null);
            }
            // This is the same condition that filled cbZlec in the constructor, so the list is
            // populated whenever it is read.
            if (cbZlec.Enabled)
                naglowek.SetZlec(cbZlec.SelectedIndex > 0 ? (Zam)cbZlec.SelectedItem : null);
            naglowek.PALEAN = tbPalean.Text;
            naglowek.LOK_INW = tbLokInw.Text;

            Ret ret = naglowek.Save(false);
            ret.ShowInfo();
            // On an error the editor stays open for another attempt with the same choices.
            if (ret.IsError())
                return;
            Logger.Log(TypLog.OperacjaNaglowek, string.Format("Zapisano nagłówek {0} ({1})", naglowek.IDADD, dokument.DisplayDocName));
            // OK is set before Close, so the ShowDialog in Pokaz returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Raised both when the button becomes checked and when it becomes unchecked, so the Kh
        /// controls follow every change of kind.
        /// </summary>
        private void rbZewnetrzny_CheckedChanged(object sender, EventArgs e)
        {
            UstawKontrahenta();
        }

        private void bSzukaj_Click(object sender, EventArgs e)
        {
            SzukajKh();
        }

        private void tbKh_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                SzukajKh();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for a user's choice, not when DataSource or
        /// SelectedIndex are set in code. That is why SzukajKh calls WczytajZamowienia itself.
        /// </summary>
        private void cbKh_SelectionChangeCommitted(object sender, EventArgs e)
        {
            WczytajZamowienia();
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            Zapisz();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Fixed layout and event wiring. cbKh displays NAZ and both order lists display SYM, so
        /// the Brak entry's SYM is what shows as no order.
        /// </summary>
        private void InitializeComponent()
        {
            this.lRodzaj = new Label();
            this.rbWewnetrzny = new RadioButton();
            this.rbZewnetrzny = new RadioButton();
            this.cbPaletowe = new CheckBox();
            this.lSzukaj = new Label();
            this.tbKh = new TextBox();
            this.bSzukaj = new ImageButtonText();
            this.lKh = new Label();
            this.cbKh = new ComboBox();
            this.lZam = new Label();
            this.cbZam = new ComboBox();
            this.lZlec = new Label();
            this.cbZlec = new ComboBox();
            this.lPalean = new Label();
            this.tbPalean = new TextBox();
            this.lLokInw = new Label();
            this.tbLokInw = new TextBox();
            this.bZapisz = new ImageButtonText();
            this.bAnuluj = new ImageButtonText();
            this.SuspendLayout();
            // 
            // lRodzaj
            // 
            this.lRodzaj.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lRodzaj.Location = new Point(3, 14);
            this.lRodzaj.Name = "lRodzaj";
            this.lRodzaj.Size = new Size(140, 25);
            this.lRodzaj.Text = "Rodzaj:";
            // 
            // rbWewnetrzny
            // 
            this.rbWewnetrzny.Font = new Font("Tahoma", 12F);
            this.rbWewnetrzny.Location = new Point(150, 10);
            this.rbWewnetrzny.Name = "rbWewnetrzny";
            this.rbWewnetrzny.Size = new Size(150, 30);
            this.rbWewnetrzny.TabIndex = 0;
            this.rbWewnetrzny.Text = "Wewnętrzny";
            // 
            // rbZewnetrzny
            // 
            this.rbZewnetrzny.Font = new Font("Tahoma", 12F);
            this.rbZewnetrzny.Location = new Point(305, 10);
            this.rbZewnetrzny.Name = "rbZewnetrzny";
            this.rbZewnetrzny.Size = new Size(150, 30);
            this.rbZewnetrzny.TabIndex = 1;
            this.rbZewnetrzny.Text = "Zewnętrzny";
            this.rbZewnetrzny.CheckedChanged += new EventHandler(this.rbZewnetrzny_CheckedChanged);
            // 
            // cbPaletowe
            // 
            this.cbPaletowe.Font = new Font("Tahoma", 12F);
            this.cbPaletowe.Location = new Point(485, 10);
            this.cbPaletowe.Name = "cbPaletowe";
            this.cbPaletowe.Size = new Size(150, 30);
            this.cbPaletowe.TabIndex = 2;
            this.cbPaletowe.Text = "Paletowe";
            // 
            // lSzukaj
            // 
            this.lSzukaj.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lSzukaj.Location = new Point(3, 64);
            this.lSzukaj.Name = "lSzukaj";
            this.lSzukaj.Size = new Size(140, 25);
            this.lSzukaj.Text = "Szukaj:";
            // 
            // tbKh
            // 
            this.tbKh.Font = new Font("Tahoma", 12F);
            this.tbKh.Location = new Point(150, 60);
            this.tbKh.Name = "tbKh";
            this.tbKh.Size = new Size(325, 30);
            this.tbKh.TabIndex = 3;
            this.tbKh.KeyDown += new KeyEventHandler(this.tbKh_KeyDown);
            // 
            // bSzukaj
            // 
            this.bSzukaj.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bSzukaj.Image = Resources.min_th;
            this.bSzukaj.Location = new Point(485, 50);
            this.bSzukaj.Name = "bSzukaj";
            this.bSzukaj.Size = new Size(150, 45);
            this.bSzukaj.TabIndex = 4;
            this.bSzukaj.Text = "Szukaj";
            this.bSzukaj.Click += new EventHandler(this.bSzukaj_Click);
            // 
            // lKh
            // 
            this.lKh.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lKh.Location = new Point(3, 114);
            this.lKh.Name = "lKh";
            this.lKh.Size = new Size(140, 25);
            this.lKh.Text = "Kontrahent:";
            // 
            // cbKh
            // 
            this.cbKh.DisplayMember = "NAZ";
            this.cbKh.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbKh.Font = new Font("Tahoma", 12F);
            this.cbKh.Location = new Point(150, 110);
            this.cbKh.Name = "cbKh";
            this.cbKh.Size = new Size(485, 30);
            this.cbKh.TabIndex = 5;
            this.cbKh.SelectionChangeCommitted += new EventHandler(this.cbKh_SelectionChangeCommitted);
            // 
            // lZam
            // 
            this.lZam.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lZam.Location = new Point(3, 159);
            this.lZam.Name = "lZam";
            this.lZam.Size = new Size(140, 25);
            this.lZam.Text = "Zamówienie:";
            // 
            // cbZam
            // 
            this.cbZam.DisplayMember = "SYM";
            this.cbZam.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbZam.Font = new Font("Tahoma", 12F);
            this.cbZam.Location = new Point(150, 155);
            this.cbZam.Name = "cbZam";
            this.cbZam.Size = new Size(485, 30);
            this.cbZam.TabIndex = 6;
            // 
            // lZlec
            // 
            this.lZlec.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lZlec.Location = new Point(3, 204);
            this.lZlec.Name = "lZlec";
            this.lZlec.Size = new Size(140, 25);
            this.lZlec.Text = "Zlecenie:";
            // 
            // cbZlec
            // 
            this.cbZlec.DisplayMember = "SYM";
            this.cbZlec.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbZlec.Font = new Font("Tahoma", 12F);
            this.cbZlec.Location = new Point(150, 200);
            this.cbZlec.Name = "cbZlec";
            this.cbZlec.Size = new Size(485, 30);
            this.cbZlec.TabIndex = 7;
            // 
            // lPalean
            // 
            this.lPalean.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lPalean.Location = new Point(3, 249);
            this.lPalean.Name = "lPalean";
            this.lPalean.Size = new Size(140, 25);
            this.lPalean.Text = "Na paletę:";
            // 
            // tbPalean
            // 
            this.tbPalean.Font = new Font("Tahoma", 12F);
            this.tbPalean.Location = new Point(150, 245);
            this.tbPalean.Name = "tbPalean";
            this.tbPalean.Size = new Size(485, 30);
            this.tbPalean.TabIndex = 8;
            // 
            // lLokInw
            // 
            this.lLokInw.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lLokInw.Location = new Point(3, 294);
            this.lLokInw.Name = "lLokInw";
            this.lLokInw.Size = new Size(140, 25);
            this.lLokInw.Text = "Lokalizacja:";
            // 
            // tbLokInw
            // 
            this.tbLokInw.Font = new Font("Tahoma", 12F);
            this.tbLokInw.Location = new Point(150, 290);
            this.tbLokInw.Name = "tbLokInw";
            this.tbLokInw.Size = new Size(485, 30);
            this.tbLokInw.TabIndex = 9;
            // 
            // bZapisz
            // 
            this.bZapisz.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bZapisz.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bZapisz.Image = Resources.save;
            this.bZapisz.Location = new Point(3, 399);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new Size(150, 53);
            this.bZapisz.TabIndex = 10;
            this.bZapisz.Text = "Zapisz";
            this.bZapisz.Click += new EventHandler(this.bZapisz_Click);
            // 
            // bAnuluj
            // 
            this.bAnuluj.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bAnuluj.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bAnuluj.Image = Resources.min_times;
            this.bAnuluj.Location = new Point(485, 399);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new Size(150, 53);
            this.bAnuluj.TabIndex = 11;
            this.bAnuluj.Text = "Anuluj";
            this.bAnuluj.Click += new EventHandler(this.bAnuluj_Click);
            // 
            // NaglowekForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.lRodzaj);
            this.Controls.Add(this.rbWewnetrzny);
            this.Controls.Add(this.rbZewnetrzny);
            this.Controls.Add(this.cbPaletowe);
            this.Controls.Add(this.lSzukaj);
            this.Controls.Add(this.tbKh);
            this.Controls.Add(this.bSzukaj);
            this.Controls.Add(this.lKh);
            this.Controls.Add(this.cbKh);
            this.Controls.Add(this.lZam);
            this.Controls.Add(this.cbZam);
            this.Controls.Add(this.lZlec);
            this.Controls.Add(this.cbZlec);
            this.Controls.Add(this.lPalean);
            this.Controls.Add(this.tbPalean);
            this.Controls.Add(this.lLokInw);
            this.Controls.Add(this.tbLokInw);
            this.Controls.Add(this.bZapisz);
            this.Controls.Add(this.bAnuluj);
            this.Name = "NaglowekForm";
            this.Text = "Nagłówek";
            this.ResumeLayout(false);
        }
    }
}
