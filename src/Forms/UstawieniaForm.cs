/*
 * Edits the terminal's connection settings, which are held in MainForm.myConfig.MyDevice. The
 * constructor copies the Device fields into the controls, and Wpisz copies them back. Testuj and
 * Zapisz both go through Wpisz: Testuj writes into a throwaway Cfg, so untested values never reach
 * the shared config, while Zapisz writes into the shared Device before saving. The form closes
 * with OK only after a save and with Cancel otherwise, so the caller can tell whether anything
 * changed. The update button works apart from these fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;
using EvviRio.Properties;

namespace EvviRio.Forms
{
    /// <summary>
    /// The terminal's settings: server address, credentials, API kind, hiding completed lines.
    /// Test checks the values as typed, Zapisz writes them to the settings file in use.
    /// </summary>
    public class UstawieniaForm : MyForm
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox tbBaseUrl;
        private TextBox tbHttpUser;
        private TextBox tbHttpPass;
        private ComboBox cbServiceType;
        private CheckBox chHideCompetedLines;
        private TextBox tbDeviceId;
        private Label lWynik;
        private ImageButtonText bTest;
        private ImageButtonText bZapisz;
        private ImageButtonText bAktualizuj;
        private ImageButtonText bAnuluj;

        public UstawieniaForm()
        {
            InitializeComponent();
            Device d = MainForm.myConfig.MyDevice;
            tbBaseUrl.Text = d.BaseUrl;
            tbHttpUser.Text = d.HttpUser;
            tbHttpPass.Text = d.HttpPass;
            // The list holds the kind-1 entry first, so ServiceType 1 selects index 0 and any
            // other value selects index 1. Wpisz reverses this mapping, so a stored 2, for
            // example, would be written back as 0.
            cbServiceType.SelectedIndex = d.ServiceType == 1 ? 0 : 1;
            chHideCompetedLines.Checked = d.HideCompetedLines;
            // DeviceId is shown read-only, and Wpisz never copies it back.
            tbDeviceId.Text = d.DeviceId;
            label6.Text = string.Format("Wersja: {0}", d.AssenblyVersion);
        }

        private void Wpisz(Device d)
        {
            // Only the address is trimmed; the user name and password are kept exactly as typed,
            // spaces included.
            d.BaseUrl = tbBaseUrl.Text.Trim();
            d.HttpUser = tbHttpUser.Text;
            d.HttpPass = tbHttpPass.Text;
            d.ServiceType = cbServiceType.SelectedIndex == 0 ? 1 : 0;
            d.HideCompetedLines = chHideCompetedLines.Checked;
        }

        /// <summary>
        /// Tests the values as typed, through a Cfg of its own: the server and the credentials,
        /// then the terminal's registration.
        /// </summary>
        internal string Testuj()
        {
            // A fresh Cfg keeps the test apart from MainForm.myConfig, so values being tried have
            // no effect until Zapisz stores them.
            Cfg cfg = new Cfg();
            Wpisz(cfg.MyDevice);
            string wynik;
            try
            {
                Test test = Test.TestServer(cfg);
                // The terminal registration is queried only once the server answers; otherwise the
                // server's own message is reported.
                if (!test.SerwerOk)
                {
                    wynik = string.Format("Brak połączenia z serwerem: {0}", test.Message);
                }
                else
                {
                    MeritDeviceConfig terminal = cfg.MySession.MyMeritDeviceConfig;
                    terminal.GetConfig(cfg);
                    // A reachable server with an unknown terminal still yields text starting with
                    // "Połączenie OK", followed by ErrorDesc.
                    wynik = terminal.Status ? string.Format("Połączenie OK. Terminal: {0} {1}", terminal.NR, terminal.OPIS) : string.Format("Połączenie OK. {0}", terminal.ErrorDesc);
                }
            }
            catch (Exception ex)
            {
                // Any exception from either step becomes text here, so the caller always gets a
                // message to show.
                wynik = string.Format("Błąd: {0}", ex.Message);
            }
            lWynik.Text = wynik;
            return wynik;
        }

        /// <summary>
        /// Writes the values to the settings file in use and reads them back.
        /// </summary>
        internal void Zapisz()
        {
            Device d = MainForm.myConfig.MyDevice;
            Wpisz(d);
            d.Save();
            // Reading straight after saving reloads the Device from the file, so the values in
            // memory match what was stored.
            d.Read();
            // This is set before Close so that the code which opened the form sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bTest_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Dialogs.ShowInfo(Testuj(), "Test");
            Cursor.Current = Cursors.Default;
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            Zapisz();
        }

        private void bAktualizuj_Click(object sender, EventArgs e)
        {
            // There are three outcomes: no connection, an up-to-date version, or a newer server
            // version, which is installed only after the user answers Yes.
            Versioning v = Tools.SprawdzAktualnaWersje();
            if (!v.isConnection)
                Dialogs.ShowError("Brak połączenia z serwerem.", "Aktualizacja");
            else if (v.isOk)
                Dialogs.ShowInfo(string.Format("Wersja {0} jest aktualna.", v.curVer), "Aktualizacja");
            else if (Dialogs.Ask(string.Format("Dostępna jest wersja {0} (zainstalowana {1}). Czy zainstalować?", v.serVer, v.curVer), "Aktualizacja") == Dialogs.DialogResult.Yes)
                Tools.getInstall();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private Label Etykieta(string text, int y)
        {
            // The label sits 3 pixels below y so that its text lines up with the 26-pixel field at
            // the same y; for example, y 40 places it at 43.
            return new Label() { Font = new Font("Tahoma", 9F, FontStyle.Bold), Location = new Point(3, y + 3), Size = new Size(160, 22), Text = text };
        }

        private void InitializeComponent()
        {
            this.label1 = Etykieta("Adres serwera:", 5);
            this.label2 = Etykieta("Użytkownik:", 40);
            this.label3 = Etykieta("Hasło:", 75);
            this.label4 = Etykieta("Rodzaj usługi:", 110);
            this.label5 = Etykieta("Id terminala:", 180);
            this.label6 = new Label();
            this.tbBaseUrl = new TextBox();
            this.tbHttpUser = new TextBox();
            this.tbHttpPass = new TextBox();
            this.cbServiceType = new ComboBox();
            this.chHideCompetedLines = new CheckBox();
            this.tbDeviceId = new TextBox();
            this.lWynik = new Label();
            this.bTest = new ImageButtonText();
            this.bZapisz = new ImageButtonText();
            this.bAktualizuj = new ImageButtonText();
            this.bAnuluj = new ImageButtonText();
            this.SuspendLayout();
            // 
            // tbBaseUrl
            // 
            this.tbBaseUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbBaseUrl.Location = new Point(165, 5);
            this.tbBaseUrl.Name = "tbBaseUrl";
            this.tbBaseUrl.Size = new Size(470, 26);
            // 
            // tbHttpUser
            // 
            this.tbHttpUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbHttpUser.Location = new Point(165, 40);
            this.tbHttpUser.Name = "tbHttpUser";
            this.tbHttpUser.Size = new Size(470, 26);
            // 
            // tbHttpPass
            // 
            this.tbHttpPass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbHttpPass.Location = new Point(165, 75);
            this.tbHttpPass.Name = "tbHttpPass";
            this.tbHttpPass.PasswordChar = '*';
            this.tbHttpPass.Size = new Size(470, 26);
            // 
            // cbServiceType
            // 
            this.cbServiceType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbServiceType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbServiceType.Items.AddRange(new object[] { "1 - macrowebapi", "0 - macroservice" });
            this.cbServiceType.Location = new Point(165, 110);
            this.cbServiceType.Name = "cbServiceType";
            this.cbServiceType.Size = new Size(470, 26);
            // 
            // chHideCompetedLines
            // 
            this.chHideCompetedLines.Location = new Point(165, 145);
            this.chHideCompetedLines.Name = "chHideCompetedLines";
            this.chHideCompetedLines.Size = new Size(470, 26);
            this.chHideCompetedLines.Text = "Ukrywaj zrealizowane pozycje";
            // 
            // tbDeviceId
            // 
            this.tbDeviceId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbDeviceId.Location = new Point(165, 180);
            this.tbDeviceId.Name = "tbDeviceId";
            this.tbDeviceId.ReadOnly = true;
            this.tbDeviceId.Size = new Size(470, 26);
            // 
            // label6
            // 
            this.label6.ForeColor = Color.Gray;
            this.label6.Location = new Point(165, 212);
            this.label6.Name = "label6";
            this.label6.Size = new Size(300, 20);
            // 
            // lWynik
            // 
            this.lWynik.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lWynik.Location = new Point(3, 240);
            this.lWynik.Name = "lWynik";
            this.lWynik.Size = new Size(632, 150);
            // 
            // bTest
            // 
            this.bTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bTest.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bTest.Image = Resources.tachometer;
            this.bTest.Location = new Point(3, 399);
            this.bTest.Name = "bTest";
            this.bTest.Size = new Size(150, 53);
            this.bTest.Text = "Test";
            this.bTest.Click += new EventHandler(this.bTest_Click);
            // 
            // bZapisz
            // 
            this.bZapisz.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bZapisz.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bZapisz.Image = Resources.save;
            this.bZapisz.Location = new Point(163, 399);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new Size(150, 53);
            this.bZapisz.Text = "Zapisz";
            this.bZapisz.Click += new EventHandler(this.bZapisz_Click);
            // 
            // bAktualizuj
            // 
            this.bAktualizuj.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bAktualizuj.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.bAktualizuj.Image = Resources.upload;
            this.bAktualizuj.Location = new Point(323, 399);
            this.bAktualizuj.Name = "bAktualizuj";
            this.bAktualizuj.Size = new Size(150, 53);
            this.bAktualizuj.Text = "Aktualizuj";
            this.bAktualizuj.Click += new EventHandler(this.bAktualizuj_Click);
            // 
            // bAnuluj
            // 
            this.bAnuluj.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bAnuluj.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bAnuluj.Image = Resources.times;
            this.bAnuluj.Location = new Point(485, 399);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new Size(150, 53);
            this.bAnuluj.Text = "Anuluj";
            this.bAnuluj.Click += new EventHandler(this.bAnuluj_Click);
            // 
            // UstawieniaForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.AddRange(new Control[] { this.label1, this.tbBaseUrl, this.label2, this.tbHttpUser, this.label3, this.tbHttpPass, this.label4,
                this.cbServiceType, this.chHideCompetedLines, this.label5, this.tbDeviceId, this.label6, this.lWynik, this.bTest, this.bZapisz, this.bAktualizuj, this.bAnuluj });
            this.Name = "UstawieniaForm";
            this.Text = "Ustawienia";
            this.ResumeLayout(false);
        }
    }
}
