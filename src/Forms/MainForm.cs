/*
 * Main menu window that owns the program-wide configuration in myConfig. On load it reads the
 * device settings file and shows the login dialog. After login it sets full screen, shows the user
 * and terminal, and enables one tile per document type by the user's privileges; each tile opens
 * the documents form. Logging out shows the login again in the same window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.AppCode.UIFactory;
using EvviRio.Forms;
using EvviRio.Models;
using EvviRio.Properties;

namespace EvviRio
{
    /// <summary>
    /// The start window: reads the settings, shows the login, then the menu of the logged-in
    /// user. Closing it ends the program (Program.Main).
    /// </summary>
    public class MainForm : MyForm
    {
        /// <summary>
        /// The terminal's settings and the session of the logged-in user.
        /// </summary>
        public static Cfg myConfig = new Cfg();

        /// <summary>
        /// The menu tile of each document type and the privilege that enables it.
        /// </summary>
        private readonly Dictionary<TypDokumentu, ImageButtonText> kafelki = new Dictionary<TypDokumentu, ImageButtonText>();
        /// <summary>
        /// Every key of kafelki needs an entry here: UstawMenu looks it up with the indexer, which
        /// throws for a missing key.
        /// </summary>
        private readonly Dictionary<TypDokumentu, PrivilageType> uprawnienia = new Dictionary<TypDokumentu, PrivilageType>
        {
            { TypDokumentu.Przyjecie, PrivilageType.PRZ }, { TypDokumentu.Wydanie, PrivilageType.WYD },
            { TypDokumentu.Kompletacja, PrivilageType.KOM }, { TypDokumentu.Inwentaryzacja, PrivilageType.INW },
            { TypDokumentu.Reorganizacja, PrivilageType.LOK }, { TypDokumentu.SpisLokalizacji, PrivilageType.LOI },
            { TypDokumentu.Rozpakowanie, PrivilageType.LOR }
        };

        private Label label1;
        private Label label2;
        private ImageButtonText bStany;
        private ImageButtonText bWyloguj;
        private ImageButtonText bUstawienia;
        private ImageButtonText autoCls;

        public MainForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The file location is set before Read, and both finish before the login, whose
            // terminal-settings call sends MyDevice.DeviceId.
            myConfig.MyDevice.SetFileCfg();
            myConfig.MyDevice.Read();
            Zaloguj();
        }

        /// <summary>
        /// Shows the login; a cancelled login closes the program.
        /// </summary>
        private void Zaloguj()
        {
            // Also runs on logout: a successful login replaces the session, so the labels,
            // Ustawienia and the menu are rebuilt for the new user.
            using (LoginForm f = new LoginForm(true))
            {
                if (f.ShowDialog() != DialogResult.OK)
                {
                    Close();
                    return;
                }
            }

            MeritDeviceConfig terminal = myConfig.MySession.MyMeritDeviceConfig;
            new FullScreenEngine().SetFullScreen(terminal.PelnyEkran);
            label1.Text = string.Format("Użytkownik: {0}", myConfig.MySession.MyUser.KOD);
            label2.Text = string.Format("Terminal: {0} {1}", terminal.NR, terminal.OPIS);
            bUstawienia.Visible = myConfig.MySession.MyUser.MyPrivilage.IsAdmin();
            UstawMenu();
            autoCls.Visible = true;
            if (!terminal.WyswietlaniePrzyciskuZamknij)
                Tools.disableClose(this);
        }

        /// <summary>
        /// Each tile is enabled by its privilege (present and not "none") and shows its
        /// documents' counter, finished/all.
        /// </summary>
        private void UstawMenu()
        {
            List<Privilage> p = myConfig.MySession.MyUser.MyPrivilage;
            List<Oper> oper = Oper.getDataWs();
            foreach (KeyValuePair<TypDokumentu, ImageButtonText> k in kafelki)
            {
                // A missing privilege gets the "none" default, so its tile is disabled.
                k.Value.Enabled = p.GetValue(uprawnienia[k.Key], "none") != "none";
                // Without an answer from the server the list is null and the tiles show no
                // counter.
                k.Value.Tag = oper == null ? null : string.Format("[{0}]", oper.GetCountByType(k.Key));
                k.Value.Invalidate();
            }
            bStany.Enabled = p.GetValue(PrivilageType.STN, "none") != "none";
        }

        internal void OtworzDokumenty(TypDokumentu typDokumentu)
        {
            Logger.Log(TypLog.AkcjaMenu, kafelki[typDokumentu].Text);
            using (DokumentyForm f = new DokumentyForm(typDokumentu))
            {
                f.ShowDialog();
            }
            // The menu is rebuilt after the documents form closes, so the counters include what
            // was done there.
            UstawMenu();
        }

        internal void OtworzStany()
        {
            Logger.Log(TypLog.AkcjaMenu, bStany.Text);
            using (StanyForm f = new StanyForm())
            {
                f.ShowDialog();
            }
        }

        private void kafelek_Click(object sender, EventArgs e)
        {
            // The sender is matched by reference against each tile to find its document type.
            foreach (KeyValuePair<TypDokumentu, ImageButtonText> k in kafelki)
                if (k.Value == sender)
                    OtworzDokumenty(k.Key);
        }

        private void bStany_Click(object sender, EventArgs e)
        {
            OtworzStany();
        }

        private ImageButtonText Kafelek(string text, Image image, string kolor, int nr)
        {
            ImageButtonText b = new ImageButtonText();
            b.BackColor = Color.FromArgb(255, kolor.ToColor());
            b.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            b.Image = image;
            // Two columns and four rows: x is 3 or 321 by nr's parity, and y grows 86 per pair.
            // For example, nr 5 gives (321, 222) and Stany, nr 7, gives (321, 308). The 314 by 80
            // tiles leave 4 pixels between columns and 6 between rows.
            b.Location = new Point(3 + (nr % 2) * 318, 50 + (nr / 2) * 86);
            b.Name = "kafelek" + nr;
            b.Size = new Size(314, 80);
            b.Text = text;
            this.Controls.Add(b);
            return b;
        }

        private void bWyloguj_Click(object sender, EventArgs e)
        {
            // Logged before Zaloguj, so the entry still carries the outgoing user and terminal.
            Logger.Log(TypLog.LogOut, "Wylogowano");
            Zaloguj();
        }

        private void bUstawienia_Click(object sender, EventArgs e)
        {
            using (UstawieniaForm f = new UstawieniaForm())
            {
                f.ShowDialog();
            }
        }

        private void autoCls_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The tiles are made and wired here, before the other controls; Kafelek adds each one to
        /// Controls itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.bWyloguj = new ImageButtonText();
            this.bUstawienia = new ImageButtonText();
            this.autoCls = new ImageButtonText();
            this.SuspendLayout();
            // 
            // kafelki
            // 
            this.kafelki.Add(TypDokumentu.Przyjecie, Kafelek("Przyjęcie", Resources.reply, MacroColors.PRZYJĘCIE, 0));
            this.kafelki.Add(TypDokumentu.Wydanie, Kafelek("Wydanie", Resources.upload, MacroColors.WYDANIE, 1));
            this.kafelki.Add(TypDokumentu.Kompletacja, Kafelek("Kompletacja", Resources.check_square_o, MacroColors.KOMPLETACJA, 2));
            this.kafelki.Add(TypDokumentu.Inwentaryzacja, Kafelek("Inwentaryzacja", Resources.clipboard, MacroColors.INWENTURA, 3));
            this.kafelki.Add(TypDokumentu.Reorganizacja, Kafelek("Reorganizacja", Resources.retweet, MacroColors.REORGANIZACJA, 4));
            this.kafelki.Add(TypDokumentu.SpisLokalizacji, Kafelek("Spis lokalizacji", Resources.sort_amount_asc, MacroColors.REORGANIZACJA, 5));
            this.kafelki.Add(TypDokumentu.Rozpakowanie, Kafelek("Rozpakowanie", Resources.package_system, MacroColors.REORGANIZACJA, 6));
            foreach (ImageButtonText b in this.kafelki.Values)
                b.Click += new EventHandler(this.kafelek_Click);
            this.bStany = Kafelek("Stany", Resources.bar_chart_o, MacroColors.STANYMAG, 7);
            this.bStany.Click += new EventHandler(this.bStany_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label1.Location = new Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(632, 22);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.ForeColor = Color.Gray;
            this.label2.Location = new Point(3, 25);
            this.label2.Name = "label2";
            this.label2.Size = new Size(632, 20);
            // 
            // bWyloguj
            // 
            this.bWyloguj.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bWyloguj.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bWyloguj.Image = Resources.sign_out;
            this.bWyloguj.Location = new Point(3, 399);
            this.bWyloguj.Name = "bWyloguj";
            this.bWyloguj.Size = new Size(150, 53);
            this.bWyloguj.Text = "Wyloguj";
            this.bWyloguj.Click += new EventHandler(this.bWyloguj_Click);
            // 
            // bUstawienia
            // 
            this.bUstawienia.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bUstawienia.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.bUstawienia.Image = Resources.cogs;
            this.bUstawienia.Location = new Point(163, 399);
            this.bUstawienia.Name = "bUstawienia";
            this.bUstawienia.Size = new Size(150, 53);
            this.bUstawienia.Text = "Ustawienia";
            this.bUstawienia.Click += new EventHandler(this.bUstawienia_Click);
            // 
            // autoCls
            // 
            this.autoCls.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.autoCls.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.autoCls.Image = Resources.mpower_off;
            this.autoCls.Location = new Point(485, 399);
            this.autoCls.Name = "autoCls";
            this.autoCls.Size = new Size(150, 53);
            this.autoCls.Text = "Zamknij";
            this.autoCls.Click += new EventHandler(this.autoCls_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bWyloguj);
            this.Controls.Add(this.bUstawienia);
            this.Controls.Add(this.autoCls);
            this.Name = "MainForm";
            this.Text = "EvviRio";
            this.ResumeLayout(false);
        }
    }
}
