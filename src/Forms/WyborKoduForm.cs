/*
 * Asks what a scanned code stands for and leaves the answer in public fields, which the caller
 * reads after the form closes. One constructor handles a code unknown to the system: its first
 * button means a pallet or a material, depending on paletowe, and its identifier button is enabled
 * only when EditData allows it. The other constructor handles a code that can be read either as
 * GS1 or as a system code, and it labels the second button from the Kodk identification type.
 * Either choice sets OKwybrane and closes the form.
 */
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;
using EvviRio.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvviRio.Forms
{
    public class WyborKoduForm : MyForm
    {
        private ImageButtonText button1;
        private ImageButtonText button2;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private ImageButtonText imageButtonText1;
        /// <summary>
        /// These defaults are what the caller finds when the user cancels, because Anuluj leaves
        /// them untouched.
        /// </summary>
        public TypEank MatIden = TypEank.Material;
        public GS1System Gs1orSystem = GS1System.System;
        /// <summary>
        /// Stays false unless one of the two choice buttons was pressed, so the caller must check
        /// it before using MatIden or Gs1orSystem.
        /// </summary>
        public bool OKwybrane = false;
        public bool Paletowe = false;
        private bool Gs1 = false;
        private IContainer components = null;
        public WyborKoduForm(string ean, EditData ed, bool paletowe)
        {
            InitializeComponent();
            Paletowe = paletowe;
            label2.Text = string.Format("{0}",ean);
            SetBtn(ed, paletowe);
        }
        public WyborKoduForm(string ean, Kodk kodk)
        {
            InitializeComponent();
            label1.Text = "Zeskanowałeś kod, który może pełnić w systemie różną rolę. Co zaskanowałeś?";
            label2.Text = string.Format("{0}", ean);
            SetBtnGs1(kodk);
            Gs1 = true;
        }

        private void SetBtnGs1(Kodk kodk)
        {
            button1.Text = "Kod GS1";
            button2.Text = GetDsc(kodk);

            button1.Image = Resources.sitemap;
            button2.Image = Resources.retweet;
        }

        private string GetDsc(Kodk kodk)
        {
            string text = "Błąd";
            // Every delivery, attribute, batch and production-order identification type shares the
            // caption "Identyfikator". Find and Nowy show "Brak", and any value not listed shows
            // "Kod kreskowy".
            switch (kodk.TypIdentyfikacji)
            {
                case TypEank.Material: text = "Materiał"; break;
                case TypEank.Identyfiakcja_dostawy: text = "Identyfikator"; break;
                case TypEank.Identyfikacja_wg_atrybutow: text = "Identyfikator"; break;
                case TypEank.Identyfikacja_wg_partii_produkcyjnej: text = "Identyfikator"; break;
                case TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego: text = "Identyfikator"; break;
                case TypEank.Ilosc_przelicznikowa: text = "Kod przelicznikowy"; break;
                case TypEank.Kod_dodatkowy_np_odbiorcy_dostawcy: text = "Kod dodatkowy"; break;
                case TypEank.Lokalizacja: text = "Lokalizacja"; break;
                case TypEank.Find: text = "Brak"; break;
                case TypEank.Nowy: text = "Brak"; break;
                case TypEank.Paleta: text = "Paleta"; break;
                default: text = "Kod kreskowy"; break;
            }
            return text;
        }

        private void SetBtn(EditData ed,bool paletowe)
        {
            button2.Enabled = ed.WyborIdentyfikacji();
            button1.Text = paletowe ? "PALETA" : "MATERIAŁ";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OKwybrane = true;
            // In the GS1 constructor Paletowe stays false, so this always picks Material there.
            this.MatIden = Paletowe ? TypEank.Paleta : TypEank.Material;
            this.Gs1orSystem = GS1System.GS1;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            OKwybrane = true;
            // The second button always reports Identyfiakcja_dostawy with System, whatever caption
            // GetDsc gave it.
            this.MatIden = TypEank.Identyfiakcja_dostawy;
            this.Gs1orSystem = GS1System.System;
            this.Close();
        }

        private void panel1_Resize(object sender, EventArgs e)
        {
            SetSizeBtn();
        }

        private void SetSizeBtn()
        {
            var btnall =3;
            var hSpace = 6;
            // The panel is split into three equal rows, with 6 pixels taken from each. At the
            // designed height of 350, each row is 350/3 - 6 = 110, so the buttons sit at y 2, 122
            // and 238, and the last one ends at 348.
            var height = ((panel1.Height) / btnall) -6;
            var width = panel1.Width - 6;
            button1.Size = new Size(width, height);

            button2.Size = new Size(width, height);

            imageButtonText1.Size = new Size(width, height);

            button1.Location = new Point(3, 2);
            button2.Location = new Point(3, (hSpace * 2) + height);
            imageButtonText1.Location = new Point(3, (hSpace * 3) + (height * 2));
        }

        private void imageButtonText1_Click(object sender, EventArgs e)
        {
            // Set explicitly so that cancelling reports no choice, even though the field already
            // starts false.
            OKwybrane = false;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WyborKoduForm));
            this.button1 = new ImageButtonText();
            this.button2 = new ImageButtonText();
            this.panel1 = new Panel();
            this.imageButtonText1 = new ImageButtonText();
            this.label1 = new Label();
            this.label2 = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.button1.BackColor = Color.DarkOrange;
            this.button1.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.button1.Image = ((Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new Point(3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new Size(614, 96);
            this.button1.TabIndex = 0;
            this.button1.Text = "MATERIAŁ";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.button2.BackColor = Color.DarkOrange;
            this.button2.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.button2.Image = ((Image)(resources.GetObject("button2.Image")));
            this.button2.Location = new Point(3, 105);
            this.button2.Name = "button2";
            this.button2.Size = new Size(614, 105);
            this.button2.TabIndex = 1;
            this.button2.Text = "IDENTYFIKATOR";
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panel1.Controls.Add(this.imageButtonText1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Location = new Point(3, 102);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(620, 350);
            this.panel1.Resize += new EventHandler(this.panel1_Resize);
            // 
            // imageButtonText1
            // 
            this.imageButtonText1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.imageButtonText1.BackColor = Color.DarkOrange;
            this.imageButtonText1.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.imageButtonText1.Image = ((Image)(resources.GetObject("imageButtonText1.Image")));
            this.imageButtonText1.Location = new Point(3, 216);
            this.imageButtonText1.Name = "imageButtonText1";
            this.imageButtonText1.Size = new Size(614, 105);
            this.imageButtonText1.TabIndex = 2;
            this.imageButtonText1.Text = "Anuluj";
            this.imageButtonText1.Click += new EventHandler(this.imageButtonText1_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label1.ForeColor = Color.FromArgb(64, 64, 64);
            this.label1.Location = new Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(620, 58);
            this.label1.Text = "Zeskanowałeś kod kreskowy, którego nie ma w systemie.  Co zeskanowałeś ?";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.label2.ForeColor = Color.FromArgb(64, 64, 64);
            this.label2.Location = new Point(3, 61);
            this.label2.Name = "label2";
            this.label2.Size = new Size(620, 38);
            this.label2.TextAlign = ContentAlignment.TopCenter;
            // 
            // WyborKoduForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(626, 455);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Name = "WyborKoduForm";
            this.Text = "Wybór kodu";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
