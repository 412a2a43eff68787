/*
 * Lets a user pick a login from the server's list and enter a password, then builds the session
 * from the user's privileges, the terminal settings and the field definitions. A failed
 * terminal-settings read throws the session away. A successful login is logged and may offer a
 * newer version before the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Forms;
using EvviRio.Models;
using EvviRio.Properties;

namespace EvviRio
{
    /// <summary>
    /// Login window. With pobierzUzytkownikow false it only builds itself, so that label6 gives the
    /// program's version (Tools.SprawdzAktualnaWersje reads it).
    /// </summary>
    public class LoginForm : MyForm
    {
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private Label label5;
        public Label label6;
        private ComboBox comboBox1;
        private TextBox textBox1;
        private ImageButtonText button1;
        private ImageButtonText button2;
        private ImageButtonText button3;

        public LoginForm(bool pobierzUzytkownikow)
        {
            InitializeComponent();
            // The version label is filled before the branch, so the version-only instance has it
            // too.
            label6.Text = MainForm.myConfig.MyDevice.AssenblyVersion;
            if (pobierzUzytkownikow)
            {
                Tools.CenterImage(this, pictureBox1);
                WczytajUzytkownikow();
            }
        }

        private void WczytajUzytkownikow()
        {
            List<User> users = User.getDataWs();
            comboBox1.DataSource = users;
            // A null list means the server gave no answer; the combo stays empty and the message
            // points to the settings.
            if (users == null)
                MessageBox.Show("Brak połączenia z serwerem. Sprawdź ustawienia.", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The chosen user's password is compared with PASS; then the session gets the user's
        /// privileges, the terminal's settings and the field definitions.
        /// </summary>
        internal void Zaloguj()
        {
            User user = comboBox1.SelectedItem as User;
            if (user == null)
            {
                MessageBox.Show("Wybierz użytkownika.", "Logowanie");
                return;
            }
            // On a wrong password the field is cleared, so the next attempt starts empty.
            if (user.PASS != textBox1.Text)
            {
                textBox1.Text = string.Empty;
                MessageBox.Show("Nieprawidłowe hasło.", "Logowanie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Session session = new Session() { MyUser = user };
            // The session goes into the shared config before the loads, so code that reads
            // MainForm.myConfig.MySession during them sees the new user.
            MainForm.myConfig.MySession = session;
            user.getPrivilages();
            session.MyMeritDeviceConfig.GetConfig(null);
            if (!session.MyMeritDeviceConfig.Status)
            {
                // An empty Session replaces the half-built one, so no user stays logged in after a
                // failed terminal read.
                MainForm.myConfig.MySession = new Session();
                MessageBox.Show(string.IsNullOrEmpty(session.MyMeritDeviceConfig.ErrorDesc) ? "Brak konfiguracji terminala." : session.MyMeritDeviceConfig.ErrorDesc, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            session.DefInfo.GetDef();
            // The log comes after the terminal settings, because the log call sends the terminal's
            // IDADD read from them.
            Logger.Log(TypLog.LogIn, string.Format("Zalogowano {0}", user.KOD));

            Versioning v = Tools.SprawdzAktualnaWersje();
            // The install is offered only when the version check reached the server and found the
            // installed version not current, and only after a Yes. The login completes whatever
            // the answer.
            if (v.isConnection && !v.isOk
                && Dialogs.Ask(string.Format("Dostępna jest wersja {0} (zainstalowana {1}). Czy zainstalować?", v.serVer, v.curVer), "Aktualizacja") == Dialogs.DialogResult.Yes)
                Tools.getInstall();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Zaloguj();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Cancel makes MainForm close the program.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The settings, before anyone is logged in; saved settings reload the users at once.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            using (UstawieniaForm f = new UstawieniaForm())
            {
                if (f.ShowDialog() == DialogResult.OK)
                    WczytajUzytkownikow();
            }
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Zaloguj();
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.comboBox1 = new ComboBox();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.button1 = new ImageButtonText();
            this.button2 = new ImageButtonText();
            this.button3 = new ImageButtonText();
            this.label5 = new Label();
            this.label6 = new Label();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.user_info;
            this.pictureBox1.Location = new Point(287, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(64, 64);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label1.Location = new Point(10, 90);
            this.label1.Name = "label1";
            this.label1.Size = new Size(150, 25);
            this.label1.Text = "Użytkownik:";
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBox1.DisplayMember = "KOD";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Font = new Font("Tahoma", 12F);
            this.comboBox1.Location = new Point(170, 86);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(458, 30);
            this.comboBox1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label2.Location = new Point(10, 140);
            this.label2.Name = "label2";
            this.label2.Size = new Size(150, 25);
            this.label2.Text = "Hasło:";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox1.Font = new Font("Tahoma", 12F);
            this.textBox1.Location = new Point(170, 136);
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new Size(458, 30);
            this.textBox1.TabIndex = 1;
            this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button1.BackColor = Color.FromArgb(255, MacroColors.OK.ToColor());
            this.button1.Image = Resources.sign_in;
            this.button1.Location = new Point(3, 370);
            this.button1.Name = "button1";
            this.button1.Size = new Size(150, 53);
            this.button1.TabIndex = 2;
            this.button1.Text = "Zaloguj";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button2.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.button2.Image = Resources.gnome_session_halt;
            this.button2.Location = new Point(485, 370);
            this.button2.Name = "button2";
            this.button2.Size = new Size(150, 53);
            this.button2.TabIndex = 4;
            this.button2.Text = "Zamknij";
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button3.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.button3.Image = Resources.cogs;
            this.button3.Location = new Point(163, 370);
            this.button3.Name = "button3";
            this.button3.Size = new Size(150, 53);
            this.button3.TabIndex = 3;
            this.button3.Text = "Ustawienia";
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label5.ForeColor = Color.Gray;
            this.label5.Location = new Point(3, 430);
            this.label5.Name = "label5";
            this.label5.Size = new Size(60, 20);
            this.label5.Text = "Wersja:";
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label6.ForeColor = Color.Gray;
            this.label6.Location = new Point(63, 430);
            this.label6.Name = "label6";
            this.label6.Size = new Size(150, 20);
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Name = "LoginForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EvviRio - logowanie";
            this.ResumeLayout(false);
        }
    }
}
