/*
 * Runs a scan-and-record screen for one document line. Each code, read or typed, is looked up as a
 * Kodk and then either stored as a GS1 list or assigned by its kind to the shared EditData, after
 * which Pokaz refreshes the labels and the expiry picker. Zapisz copies the boxes into the same
 * EditData, has the strategy verify and record it, and reloads the header's lines. For a new line
 * Nowa starts a fresh EditData after each successful save so scanning can continue; in edit mode
 * the form closes with OK. Focus goes back to bZapisz after each step so reader keys reach Klawisz
 * and not a text box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;
using EvviRio.Properties;
using Magazyn.AppCode;

namespace EvviRio.Forms
{
    /// <summary>
    /// Scan screen: records a new line of the strategy's document (pozycja null) or edits the given
    /// line. Codes come from a keyboard-wedge reader (the form's keys into a Scanner) or are typed
    /// and confirmed with Enter; they are routed into EditData, which the strategy's VerifyAll and
    /// RealizacjaPozycji read on Zapisz.
    /// </summary>
    public class SkanForm : MyForm
    {
        /// <summary>
        /// Supplies the header, the scanning rules, the suggestion modes, verification and
        /// recording.
        /// </summary>
        private readonly DokumentComplex strategia;
        private readonly Eann naglowek;
        /// <summary>
        /// Null for a new line; otherwise the edited line, which switches the title, Nowa and
        /// Zapisz into edit mode.
        /// </summary>
        private readonly Eanp pozycja;
        private readonly Scanner scanner = new Scanner();
        /// <summary>
        /// Replaced by Nowa at start and after each saved new line; every scan writes into the
        /// current instance.
        /// </summary>
        private EditData editData;
        /// <summary>
        /// The last scanned code (F9 shows its description).
        /// </summary>
        private Kodk kodk;
        /// <summary>
        /// Written by the first scanner event and read by the second; it is not cleared afterwards.
        /// </summary>
        private string kodZeSkanera;

        private Label lTytul;
        private Label lKod;
        private TextBox tbKod;
        private Label lDane;
        private Label lIlosc;
        private TextBox tbIlosc;
        private Label lPaczka;
        private TextBox tbPaczka;
        private Label lIlosc2;
        private TextBox tbIlosc2;
        private Label lTermin;
        private DateTimePicker dtpTermin;
        private Label lInfo;
        private Label lKomunikat;
        private TreeView tvInfo;
        private ImageButtonText bZapisz;
        private ImageButtonText bZamknij;

        /// <summary>
        /// strategia.NaglowekDokumentu holds the header with its lines; in edit mode it is left
        /// with the edited line alone, as the strategies expect.
        /// </summary>
        public SkanForm(DokumentComplex strategia, Eanp pozycja)
        {
            InitializeComponent();
            this.strategia = strategia;
            this.pozycja = pozycja;
            naglowek = strategia.NaglowekDokumentu;
            // Lines are replaced before anything reads them, so SetPozLabelInfo sees only the
            // edited line in edit mode.
            if (pozycja != null)
                naglowek.Pozycje = new List<Eanp> { pozycja };
            // Example: DisplayDocName "PZ" and SYM "A1" give "PZ A1 - nowa pozycja" for a new
            // line.
            lTytul.Text = string.Format("{0} {1} - {2}", strategia.DisplayDocName, naglowek.SYM, pozycja == null ? "nowa pozycja" : "edycja pozycji");
            // Setting 600914; with it off the second quantity is hidden and Zapisz sends "0"
            // whatever the box holds.
            lIlosc2.Visible = tbIlosc2.Visible = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaDrugiejJednostki;
            // Fire raises both events: the code first, then the raw key codes GS1 needs.
            scanner.ScannedFired += (s, e) => kodZeSkanera = (string)s;
            scanner.ScannedFiredRaw += (s, e) => Skanuj(kodZeSkanera, (List<int>)s);
            // Must follow InitializeComponent and the field assignments, because Nowa fills the
            // controls and reads pozycja and naglowek.
            Nowa();
        }

        /// <summary>
        /// A fresh EditData for the next scan: from the header, and in edit mode from the line; a
        /// new line gets the suggested location.
        /// </summary>
        private void Nowa()
        {
            // A new line starts with 0 as both the earlier quantity and the conversion factor; in
            // edit mode they come from the line's ILS and WS2.
            editData = new EditData
            {
                trybEdycjiPoz = pozycja == null ? TrybEdycjiPozycji.PozycjaNieedytowana : TrybEdycjiPozycji.PozycjaEdytowana,
                IdAddEann = naglowek.IDADD,
                MagazynNaglowka = naglowek.MAG,
                Zlecenie = pozycja == null ? naglowek.ZLEAN : pozycja.ZLEAN,
                Ilosc_przed_edycja = pozycja == null ? 0 : pozycja.ILS,
                przelicznik = pozycja == null ? 0 : pozycja.WS2
            };
            // Drops the previous scan, so F9 shows only the gathered data until the next code.
            kodk = null;
            tbIlosc.Text = pozycja == null ? string.Empty : pozycja.ILS.ToString();
            // The pack multiplier starts at 1; a conversion code overwrites it with its IL.
            tbPaczka.Text = "1";
            tbIlosc2.Text = pozycja == null ? "0" : pozycja.ILS2.ToString();
            // With no date (always so for a new line) the picker keeps its current value and is
            // only unchecked.
            DateTime tw = pozycja == null ? DateTime.MinValue : pozycja.TW.ToDate();
            if (tw != DateTime.MinValue)
                dtpTermin.Value = tw;
            dtpTermin.Checked = tw != DateTime.MinValue;
            if (pozycja != null)
            {
                // The line's stored keys are looked up again so that EditData holds the same
                // objects a scan would; an empty SCEAN means no identifier.
                editData.Lokalizacja = Lok.getDataWs(pozycja.IDLOKZ).FirstOrDefault();
                editData.Material = Mat.getDataWs(pozycja.IDMAT).FirstOrDefault();
                editData.KodK = pozycja.SCEAN == string.Empty ? null : Kodk.getDataWs(pozycja.SCEAN).First();
                editData.Paleta = Paln.getDataWs(pozycja.PALEAN, true).FirstOrDefault();
            }
            else
            {
                editData.Lokalizacja = Podpowiedz();
            }
            Pokaz();
        }

        /// <summary>
        /// The location of a new line: the header's LOK_INW where locations are not scanned (Spis
        /// lokalizacji, inventory-location reorganisation); else the suggested one: on pallet
        /// documents only when PodpowiadanieLokalizacjiDlaWydanPaletowych (pallet issues), else per
        /// PodpowiadanieLokalizacji; within the operation the document's last location, else the
        /// user's default one.
        /// </summary>
        private Lok Podpowiedz()
        {
            // Example: a document that does not scan locations but has LOK_INW set always gets
            // that location, whatever the suggestion settings say.
            if (!strategia.Skanowanie.Lokalizacja && !string.IsNullOrEmpty(naglowek.LOK_INW))
                return Lok.getDataWs(naglowek.LOK_INW).FirstOrDefault();
            // On pallet documents the mode is still read below, choosing between the last location
            // and the user's default once the pallet flag allows suggesting.
            bool podpowiadaj = naglowek.paletowe ? strategia.PodpowiadanieLokalizacjiDlaWydanPaletowych
                : strategia.PodpowiadanieLokalizacji != TrybPodpowiadaniaLokalizacji.NiePodpowiadaj;
            if (!podpowiadaj)
                return null;
            // The last line in list order that has a location; lines without one are skipped.
            Eanp ostatnia = naglowek.Pozycje.LastOrDefault(p => !string.IsNullOrEmpty(p.IDLOKZ));
            if (strategia.PodpowiadanieLokalizacji == TrybPodpowiadaniaLokalizacji.PodpowiadajWramachOperacji && ostatnia != null)
                return Lok.getDataWs(ostatnia.IDLOKZ).First();
            // Reached in mode PodpowiadajZawszeIwszędzie, within the operation before any line has
            // a location, and on pallet documents whose mode is NiePodpowiadaj.
            return MainForm.myConfig.MySession.MyUser.DomyslnaLokalizacjaDlaUsera;
        }

        /// <summary>
        /// A key of the form (KeyPreview): F9 shows the description; other keys go to the reader's
        /// Scanner unless the user is typing in a field.
        /// </summary>
        internal void Klawisz(KeyEventArgs e)
        {
            // F9 works from any control, but keys pressed in a text box or the date picker stay
            // there, so typing in tbKod does not feed the Scanner.
            if (e.KeyCode == Keys.F9)
                PokazInfo();
            else if (!(ActiveControl is TextBox || ActiveControl is DateTimePicker))
                scanner.SetString(e);
        }

        /// <summary>
        /// The code typed in the code box, confirmed with Enter (no raw key codes).
        /// </summary>
        internal void WpisanyKod()
        {
            // The box is emptied before scanning, so it is empty whether or not the code is
            // accepted.
            string kod = tbKod.Text;
            tbKod.Text = string.Empty;
            // A typed code has no raw key codes, so Parse receives only its text.
            Skanuj(kod, new List<int>());
        }

        internal void Skanuj(string kod, List<int> znakiRaw)
        {
            // An empty code, such as Enter on an empty box, changes nothing on the screen.
            if (kod == string.Empty)
                return;
            // kodk stays set for F9 even when the code is rejected just below.
            kodk = Kodk.getDataWs(kod).First();
            if (kodk.Error)
            {
                Dialogs.ShowError(string.Format("Błąd sumy kontrolnej kodu {0}.", kod), "Błąd");
                bZapisz.Focus();
                return;
            }
            // With setting 600912 off no code is ever treated as GS1, whatever its content.
            List<GS1> gs1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1
                ? GS1Scanner.GetList(GS1Scanner.Parse(kod, false, znakiRaw)) : new List<GS1>();
            bool jakoGs1 = gs1.Any();
            // A code unknown to the system (Nowy) that parses as GS1 is taken as GS1 without
            // asking.
            if (jakoGs1 && kodk.TypIdentyfikacji != TypEank.Nowy)
            {
                // Also a code of the system: the user says which it is.
                using (var w = new WyborKoduForm(kod, kodk))
                {
                    w.ShowDialog();
                    if (!w.OKwybrane)
                    {
                        bZapisz.Focus();
                        return;
                    }
                    jakoGs1 = w.Gs1orSystem == GS1System.GS1;
                }
            }
            // A GS1 code replaces the whole GS1List and leaves location, material and identifier
            // as they were.
            if (jakoGs1)
                editData.GS1List = gs1;
            else
                Przypisz(kod);
            Pokaz();
        }

        /// <summary>
        /// Puts the scanned code into EditData by its kind; an unknown code is what the user says
        /// it is (material or pallet looked up by the code itself, or a new identifier).
        /// </summary>
        private void Przypisz(string kod)
        {
            TypEank typ = kodk.TypIdentyfikacji;
            // For an unknown code the user's choice replaces the kind; cancelling leaves EditData
            // untouched and Skanuj only refreshes.
            if (typ == TypEank.Nowy)
            {
                using (var w = new WyborKoduForm(kod, editData, naglowek.paletowe))
                {
                    w.ShowDialog();
                    if (!w.OKwybrane)
                        return;
                    typ = w.MatIden;
                }
            }
            // Checked on the kind after the user's choice, so a new code called a location is
            // still refused where locations are not scanned.
            if (!Dozwolony(typ))
            {
                Dialogs.ShowError(string.Format("Kodu {0} nie można skanować na tym dokumencie ({1}).", kod, strategia.DisplayDocName), "Błąd");
                return;
            }
            switch (typ)
            {
                case TypEank.Lokalizacja:
                    // Location, material and pallet are looked up by the code's EAN; conversion
                    // and extra codes reach their material through IDMAT.
                    editData.Lokalizacja = Lok.getDataWs(kodk.EAN).First();
                    break;
                case TypEank.Material:
                    UstawMaterial(Mat.getDataWs(kodk.EAN).FirstOrDefault(), kod);
                    break;
                case TypEank.Paleta:
                    Paln paleta = Paln.getDataWs(kodk.EAN, true).FirstOrDefault();
                    if (paleta == null)
                        Dialogs.ShowError(string.Format("Nie znaleziono palety {0}.", kod), "Błąd");
                    else
                        editData.Paleta = paleta;
                    break;
                case TypEank.Ilosc_przelicznikowa:
                    // Set before UstawMaterial, which drops it again with the pack size if the
                    // material's IDADD differs from its IDMAT.
                    editData.KodPrzelicznikowy = kodk;
                    // Example: IL 12 puts 12 in the pack box in place of the default 1.
                    tbPaczka.Text = kodk.IL.ToString();
                    UstawMaterial(Mat.getDataWs(kodk.IDMAT).First(), kod);
                    break;
                case TypEank.Kod_dodatkowy_np_odbiorcy_dostawcy:
                    editData.KodDodatkowy = kodk;
                    UstawMaterial(Mat.getDataWs(kodk.IDMAT).First(), kod);
                    break;
                default:
                    // An identifier of the system, or a new one (TypIdentyfikacji Nowy).
                    editData.KodK = kodk;
                    // A new identifier carries no material, so the material already chosen stays.
                    if (kodk.TypIdentyfikacji != TypEank.Nowy)
                        UstawMaterial(Mat.getDataWs(kodk.IDMAT).First(), kod);
                    if (kodk.CzyPodayTW)
                    {
                        // Overrides any date typed before this scan.
                        dtpTermin.Value = kodk.TerminWaznosci;
                        dtpTermin.Checked = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// The kinds the strategy's Skanowanie names; conversion and extra codes are always taken.
        /// </summary>
        private bool Dozwolony(TypEank typ)
        {
            switch (typ)
            {
                case TypEank.Lokalizacja: return strategia.Skanowanie.Lokalizacja;
                case TypEank.Material: return strategia.Skanowanie.Material;
                case TypEank.Paleta: return strategia.Skanowanie.Palety;
                case TypEank.Ilosc_przelicznikowa:
                case TypEank.Kod_dodatkowy_np_odbiorcy_dostawcy: return true;
                default: return strategia.Skanowanie.Identyfikator;
            }
        }

        /// <summary>
        /// The material of the line; an identifier of the system of another material is dropped,
        /// with the date it brought, and a conversion code of another material with its pack size.
        /// </summary>
        private void UstawMaterial(Mat material, string kod)
        {
            if (material == null)
            {
                Dialogs.ShowError(string.Format("Nie znaleziono materiału {0}.", kod), "Błąd");
                return;
            }
            // Example: an identifier of material A, then material B scanned: the identifier is
            // removed and, if it had brought the date, the picker is unchecked; a date set by the
            // user for a date-free identifier stays.
            if (editData.KodK != null && editData.KodK.TypIdentyfikacji != TypEank.Nowy && editData.KodK.IDMAT != material.IDADD)
            {
                dtpTermin.Checked = dtpTermin.Checked && !editData.KodK.CzyPodayTW;
                editData.KodK = null;
            }
            if (editData.KodPrzelicznikowy != null && editData.KodPrzelicznikowy.IDMAT != material.IDADD)
            {
                editData.KodPrzelicznikowy = null;
                tbPaczka.Text = "1";
            }
            editData.Material = material;
            // The conversion factor follows the current material, replacing the WS2 taken from the
            // line in edit mode.
            editData.przelicznik = material.WS2;
        }

        /// <summary>
        /// The expiry date may be edited as the strategy's CzyMozliwaEdycjaTerminuWaznosci and the
        /// scanned identifier's EdycjaTerminuWaznosci say: always, unless the identifier fixes it;
        /// with delivery verification, only for materials under expiry control; by the procedure,
        /// only when the identifier allows it.
        /// </summary>
        private bool EdycjaTerminu()
        {
            MozliwaEdycjaTerminuWaznosci tryb = strategia.CzyMozliwaEdycjaTerminuWaznosci;
            // Example: mode DodatkowaWeryfikacjaDostawy, no identifier, and a material without
            // expiry control gives false; the same material under expiry control gives true.
            bool wgKodu = editData.KodK == null ? tryb != MozliwaEdycjaTerminuWaznosci.Wynikajaca_z_procedury
                : editData.KodK.EdycjaTerminuWaznosci == EdycjaTW.DoEdycji;
            return wgKodu && (tryb != MozliwaEdycjaTerminuWaznosci.DodatkowaWeryfikacjaDostawy
                || (editData.Material != null && editData.Material.CzyWymaganaKontrolaTerminuWaznosci));
        }

        private void Pokaz()
        {
            // Each missing part leaves its row empty after the colon; the material shows KTM and N
            // separated by a space.
            lDane.Text = string.Format("Lokalizacja: {0}\nMateriał: {1}\nIdentyfikator: {2}\nPaleta: {3}",
                editData.Lokalizacja == null ? string.Empty : editData.Lokalizacja.KOD,
                editData.Material == null ? string.Empty : editData.Material.KTM + " " + editData.Material.N,
                editData.KodK == null ? string.Empty : editData.KodK.EAN,
                editData.Paleta == null ? string.Empty : editData.Paleta.KODK);
            dtpTermin.Enabled = EdycjaTerminu();
            // Built by the strategy from all the header's lines together with the current
            // EditData.
            lInfo.Text = strategia.SetPozLabelInfo(naglowek.Pozycje, editData);
            // The next code may come from the reader again.
            bZapisz.Focus();
        }

        /// <summary>
        /// Checks the gathered data with the strategy's VerifyAll and records it with
        /// RealizacjaPozycji; then the lines are reloaded (the strategy never adds new lines to
        /// them) and the screen waits for the next scan, or closes after an edit.
        /// </summary>
        internal void Zapisz()
        {
            // Quantities go over as typed text; the form itself parses none of them.
            editData.Ilosc_biez = tbIlosc.Text;
            editData.Ilosc_paczka = tbPaczka.Text;
            editData.Ilosc_biez2 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaDrugiejJednostki ? tbIlosc2.Text : "0";
            // The picker's checked state goes along with its value, so an unchecked date is passed
            // as such.
            editData.Tw_biez = Tools_data.string_DateTime(dtpTermin.Checked, dtpTermin.Value);
            List<Weryfikacja> weryfikacja = strategia.VerifyAll(editData);
            // Any error stops the save and keeps EditData, so the user can correct the fields and
            // press Zapisz again.
            if (weryfikacja.Error())
            {
                weryfikacja.DisplayError();
                bZapisz.Focus();
                return;
            }
            Weryfikacja wynik = strategia.RealizacjaPozycji(editData);
            // Logged whether or not the recording succeeded.
            Logger.Log(TypLog.OperacjaPozycje, string.Format("{0} {1}: {2}", naglowek.SYM, pozycja == null ? "nowa pozycja" : "edycja pozycji", wynik.Message));
            if (!wynik.Ok)
            {
                new List<Weryfikacja> { wynik }.DisplayError();
                bZapisz.Focus();
                return;
            }
            // Reloaded for the header's IDADD; in edit mode this replaces the one-line list with
            // all lines before the form closes.
            naglowek.Pozycje = Eanp.getDataWs(naglowek.IDADD);
            if (pozycja != null)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            Nowa();
            // Set after Nowa so the message stays visible while the next line is scanned; a later
            // failed save does not clear it.
            lKomunikat.Text = wynik.Message;
        }

        /// <summary>
        /// F9: shows or hides the description of the scanned code and of the gathered data.
        /// </summary>
        internal void PokazInfo()
        {
            // A second F9 hides the tree without rebuilding it.
            bool pokaz = !tvInfo.Visible;
            tvInfo.Visible = pokaz;
            if (!pokaz)
                return;
            tvInfo.Nodes.Clear();
            // The code's own tree comes first, then the EditData nodes; kodk is null before any
            // scan and after each Nowa.
            if (kodk != null)
                kodk.BuildTree(tvInfo);
            tvInfo.Nodes.AddRange(editData.GetDescTreeView().ToArray());
            // Keeps the tree above the fields it overlaps.
            tvInfo.BringToFront();
        }

        /// <summary>
        /// Gets every key first because KeyPreview is set.
        /// </summary>
        private void SkanForm_KeyDown(object sender, KeyEventArgs e)
        {
            Klawisz(e);
        }

        private void tbKod_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter confirms; other keys are typed normally, and Klawisz leaves them alone
            // while the box has focus.
            if (e.KeyCode == Keys.Enter)
                WpisanyKod();
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            Zapisz();
        }

        private void bZamknij_Click(object sender, EventArgs e)
        {
            // Closes without saving the current data; lines recorded by earlier Zapisz calls stay
            // recorded.
            Close();
        }

        /// <summary>
        /// bZapisz has TabIndex 0, so it holds focus at start and reader keys reach Klawisz;
        /// tvInfo, hidden at first, covers the fields when shown; WindowState Maximized lets
        /// MyForm's OnShown stretch the client area to the screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.lTytul = new Label();
            this.lKod = new Label();
            this.tbKod = new TextBox();
            this.lDane = new Label();
            this.lIlosc = new Label();
            this.tbIlosc = new TextBox();
            this.lPaczka = new Label();
            this.tbPaczka = new TextBox();
            this.lIlosc2 = new Label();
            this.tbIlosc2 = new TextBox();
            this.lTermin = new Label();
            this.dtpTermin = new DateTimePicker();
            this.lInfo = new Label();
            this.lKomunikat = new Label();
            this.tvInfo = new TreeView();
            this.bZapisz = new ImageButtonText();
            this.bZamknij = new ImageButtonText();
            this.SuspendLayout();
            // 
            // lTytul
            // 
            this.lTytul.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lTytul.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lTytul.Location = new Point(3, 3);
            this.lTytul.Name = "lTytul";
            this.lTytul.Size = new Size(632, 22);
            // 
            // lKod
            // 
            this.lKod.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lKod.Location = new Point(3, 34);
            this.lKod.Name = "lKod";
            this.lKod.Size = new Size(100, 24);
            this.lKod.Text = "Kod:";
            // 
            // tbKod
            // 
            this.tbKod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbKod.Font = new Font("Tahoma", 12F);
            this.tbKod.Location = new Point(110, 30);
            this.tbKod.Name = "tbKod";
            this.tbKod.Size = new Size(525, 28);
            this.tbKod.TabIndex = 1;
            this.tbKod.KeyDown += new KeyEventHandler(this.tbKod_KeyDown);
            // 
            // lDane
            // 
            this.lDane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lDane.Font = new Font("Tahoma", 10F);
            this.lDane.Location = new Point(3, 66);
            this.lDane.Name = "lDane";
            this.lDane.Size = new Size(632, 92);
            // 
            // lIlosc
            // 
            this.lIlosc.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lIlosc.Location = new Point(3, 168);
            this.lIlosc.Name = "lIlosc";
            this.lIlosc.Size = new Size(100, 24);
            this.lIlosc.Text = "Ilość:";
            // 
            // tbIlosc
            // 
            this.tbIlosc.Font = new Font("Tahoma", 12F);
            this.tbIlosc.Location = new Point(110, 164);
            this.tbIlosc.Name = "tbIlosc";
            this.tbIlosc.Size = new Size(120, 28);
            this.tbIlosc.TabIndex = 2;
            // 
            // lPaczka
            // 
            this.lPaczka.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lPaczka.Location = new Point(240, 168);
            this.lPaczka.Name = "lPaczka";
            this.lPaczka.Size = new Size(80, 24);
            this.lPaczka.Text = "x opak.:";
            // 
            // tbPaczka
            // 
            this.tbPaczka.Font = new Font("Tahoma", 12F);
            this.tbPaczka.Location = new Point(325, 164);
            this.tbPaczka.Name = "tbPaczka";
            this.tbPaczka.Size = new Size(80, 28);
            this.tbPaczka.TabIndex = 3;
            // 
            // lIlosc2
            // 
            this.lIlosc2.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lIlosc2.Location = new Point(415, 168);
            this.lIlosc2.Name = "lIlosc2";
            this.lIlosc2.Size = new Size(90, 24);
            this.lIlosc2.Text = "Ilość 2:";
            // 
            // tbIlosc2
            // 
            this.tbIlosc2.Font = new Font("Tahoma", 12F);
            this.tbIlosc2.Location = new Point(510, 164);
            this.tbIlosc2.Name = "tbIlosc2";
            this.tbIlosc2.Size = new Size(125, 28);
            this.tbIlosc2.TabIndex = 4;
            // 
            // lTermin
            // 
            this.lTermin.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lTermin.Location = new Point(3, 204);
            this.lTermin.Name = "lTermin";
            this.lTermin.Size = new Size(100, 24);
            this.lTermin.Text = "Termin:";
            // 
            // dtpTermin
            // 
            this.dtpTermin.CustomFormat = "yyyy/MM/dd";
            this.dtpTermin.Font = new Font("Tahoma", 12F);
            this.dtpTermin.Format = DateTimePickerFormat.Custom;
            this.dtpTermin.Location = new Point(110, 200);
            this.dtpTermin.Name = "dtpTermin";
            this.dtpTermin.ShowCheckBox = true;
            this.dtpTermin.Size = new Size(200, 28);
            this.dtpTermin.TabIndex = 5;
            // 
            // lInfo
            // 
            this.lInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lInfo.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lInfo.ForeColor = Color.DarkBlue;
            this.lInfo.Location = new Point(3, 240);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new Size(632, 22);
            // 
            // lKomunikat
            // 
            this.lKomunikat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lKomunikat.Font = new Font("Tahoma", 10F);
            this.lKomunikat.ForeColor = Color.Green;
            this.lKomunikat.Location = new Point(3, 266);
            this.lKomunikat.Name = "lKomunikat";
            this.lKomunikat.Size = new Size(632, 44);
            // 
            // tvInfo
            // 
            this.tvInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tvInfo.Font = new Font("Tahoma", 10F);
            this.tvInfo.Location = new Point(3, 30);
            this.tvInfo.Name = "tvInfo";
            this.tvInfo.Size = new Size(632, 363);
            this.tvInfo.Visible = false;
            // 
            // bZapisz
            // 
            this.bZapisz.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bZapisz.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bZapisz.Image = Resources.save;
            this.bZapisz.Location = new Point(3, 399);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new Size(150, 53);
            this.bZapisz.TabIndex = 0;
            this.bZapisz.Text = "Zapisz";
            this.bZapisz.Click += new EventHandler(this.bZapisz_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bZamknij.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bZamknij.Image = Resources.back;
            this.bZamknij.Location = new Point(485, 399);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new Size(150, 53);
            this.bZamknij.TabIndex = 6;
            this.bZamknij.Text = "Zamknij";
            this.bZamknij.Click += new EventHandler(this.bZamknij_Click);
            // 
            // SkanForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.tvInfo);
            this.Controls.Add(this.lTytul);
            this.Controls.Add(this.lKod);
            this.Controls.Add(this.tbKod);
            this.Controls.Add(this.lDane);
            this.Controls.Add(this.lIlosc);
            this.Controls.Add(this.tbIlosc);
            this.Controls.Add(this.lPaczka);
            this.Controls.Add(this.tbPaczka);
            this.Controls.Add(this.lIlosc2);
            this.Controls.Add(this.tbIlosc2);
            this.Controls.Add(this.lTermin);
            this.Controls.Add(this.dtpTermin);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.lKomunikat);
            this.Controls.Add(this.bZapisz);
            this.Controls.Add(this.bZamknij);
            this.KeyPreview = true;
            this.Name = "SkanForm";
            this.Text = "Skanowanie";
            this.WindowState = FormWindowState.Maximized;
            this.KeyDown += new KeyEventHandler(this.SkanForm_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
