/*
 * Stock codes reach one lookup, Szukaj, by two paths: Enter in the text box, or keys that the form
 * sees first (KeyPreview) and hands to the Scanner while the text box is not focused, which raises
 * ScannedFired with the whole code. Szukaj binds the rows to the read-only grid, selects the first
 * row and shows it in the DetailPanel. Every later change of grid row refreshes the panel. After a
 * lookup and after a tap on the grid, focus goes back to the text box, so the next code replaces
 * the selected old one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.AppCode.Controls.Code;
using EvviRio.Models;
using EvviRio.Properties;

namespace EvviRio.Forms
{
    /// <summary>
    /// Stock lookup: a code (material, identifier, location or pallet) typed and confirmed with
    /// Enter, or read by a keyboard-wedge scanner, gives its stock rows (Stan.getDataWs); the
    /// selected row is shown in the DetailPanel. Build it after login (it reads the session's
    /// field definitions).
    /// </summary>
    public class StanyForm : MyForm
    {
        private Label label1;
        private TextBox textBox1;
        private Label label2;
        private Label label3;
        private DataGrid dataGrid1;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn colLOK;
        private DataGridTextBoxColumn colKTM;
        private DataGridTextBoxColumn colSCEAN;
        private DataGridTextBoxColumn colPAL;
        private DataGridTextBoxColumn colILD;
        private DetailPanel detailPanel1;
        private ImageButtonText button1;

        /// <summary>
        /// Fed keys only by StanyForm_KeyDown; its ScannedFired handler receives the finished code
        /// as sender.
        /// </summary>
        private readonly Scanner scanner = new Scanner();

        /// <summary>
        /// The row fields: the session's STANY definitions when it has them, else Stan's own.
        /// </summary>
        private readonly FieldDef detailStan;

        public StanyForm()
        {
            InitializeComponent();
            scanner.ScannedFired += new KeyEventHandler(this.scanner_ScannedFired);
            scanner.ScannedFiredRaw += new KeyEventHandler(this.scanner_ScannedFiredRaw);

            // The field list is chosen once, here, and then used for every row shown in the panel.
            if (MainForm.myConfig.MySession.DefInfo.IsDefStan())
            {
                detailStan = new FieldDef() { fields = MainForm.myConfig.MySession.DefInfo.GetFieldsStan() };
            }
            else
            {
                detailStan = new FieldDef()
                {
                    fields = new List<FieldDetail>
                    {
                        new FieldDetail() { ColName = "KTM", Label = "Materiał: "},
                        new FieldDetail() { ColName = "NAZ", Label = "Nazwa: "},
                        new FieldDetail() { ColName = "SCEAN", Label = "Identyfikator: ", DisplayEmpty = false},
                        new FieldDetail() { ColName = "TW", Label = "Termin: ", DisplayEmpty = false},
                        new FieldDetail() { ColName = "LOK", Label = "Lokalizacja: "},
                        new FieldDetail() { ColName = "MAG", Label = "Magazyn: "},
                        new FieldDetail() { ColName = "PAL", Label = "Paleta: ", DisplayEmpty = false},
                        new FieldDetail() { ColName = "ILD", Label = "Ilość: "},
                        new FieldDetail() { ColName = "JM", Label = "JM: "},
                    }
                };
            }
        }

        /// <summary>
        /// Looks the code up and shows its rows, the kind of code the server found and the first
        /// row; no rows (an unknown code, or one without stock) are answered with a message and
        /// an empty screen.
        /// </summary>
        internal void Szukaj(string kod)
        {
            // The second argument is always empty from this form.
            List<Stan> stany = Stan.getDataWs(kod, string.Empty);
            if (stany == null || stany.Count == 0)
            {
                // An empty list rather than null is bound, so the grid empties and GetCurrent
                // finds no row, which clears the panel.
                stany = new List<Stan>();
                label3.Text = string.Empty;
                Dialogs.ShowInfo(string.Format("Brak stanu dla kodu {0}.", kod), "Stany");
            }
            else
            {
                // Only the first row's TYP sets the type label.
                label3.Text = NazwaTypu(Tools.ConvertToTypStan(stany[0].TYP));
            }

            // The old list's selection is cleared before the new source is bound.
            dataGrid1.UnSelectAll();
            dataGrid1.DataSource = stany;
            // One percentage per column in table-style order: LOK 22, KTM 18, SCEAN 22, PAL 20,
            // ILD 18, together 100.
            dataGrid1.SetPercentageColumnWidth<Stan>(new int[] { 22, 18, 22, 20, 18 }, string.Empty);
            dataGrid1.SelectFirstRow();
            // This runs after SelectFirstRow, so the panel shows the first row, or nothing on an
            // empty list.
            PokazWiersz();
            // The next scan goes to the text box again (the grid's cell editor would eat Enter).
            textBox1.Focus();
            textBox1.SelectAll();
        }

        /// <summary>
        /// Shows the selected row in the DetailPanel (cleared when there is none).
        /// </summary>
        internal void PokazWiersz()
        {
            detailPanel1.SetLabels<Stan>(detailStan, dataGrid1.GetCurrent<Stan>());
        }

        /// <summary>
        /// Any type without a case here, including ones added later, shows as "Brak".
        /// </summary>
        private static string NazwaTypu(TypStan typ)
        {
            switch (typ)
            {
                case TypStan.Material: return "Materiał";
                case TypStan.Lokalizacja: return "Lokalizacja";
                case TypStan.Dostawa: return "Dostawa";
                case TypStan.Paleta: return "Paleta";
                default: return "Brak";
            }
        }

        /// <summary>
        /// With KeyPreview on, this runs before the focused control gets the key.
        /// </summary>
        private void StanyForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed into the text box are its own (Enter confirms it); the others go to the
            // scanner.
            if (!textBox1.Focused)
                scanner.SetString(e);
        }

        private void scanner_ScannedFired(object sender, KeyEventArgs e)
        {
            // Scanner passes the assembled code in sender rather than in the event arguments.
            string kod = (string)sender;
            // The code is copied into the text box, so Enter there repeats the same lookup.
            textBox1.Text = kod;
            Szukaj(kod);
        }

        private void scanner_ScannedFiredRaw(object sender, KeyEventArgs e)
        {
            // Scanner raises both events; the raw key codes are not used here.
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a lookup; other keys just edit the text.
            if (e.KeyCode == Keys.Enter)
                Szukaj(textBox1.Text);
        }

        /// <summary>
        /// Raised when the row changes by keys or by a tap, so the panel follows the grid.
        /// </summary>
        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            PokazWiersz();
        }

        private void dataGrid1_MouseUp(object sender, MouseEventArgs e)
        {
            // A tapped row opens the grid's cell editor; the reader's keys go to the text box.
            textBox1.Focus();
            textBox1.SelectAll();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closes only this form.
            Close();
        }

        /// <summary>
        /// The table style's MappingName is the name of List&lt;Stan&gt;, the type Szukaj binds, so
        /// the five column styles apply to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.dataGrid1 = new DataGrid();
            this.dataGridTableStyle1 = new DataGridTableStyle();
            this.colLOK = new DataGridTextBoxColumn();
            this.colKTM = new DataGridTextBoxColumn();
            this.colSCEAN = new DataGridTextBoxColumn();
            this.colPAL = new DataGridTextBoxColumn();
            this.colILD = new DataGridTextBoxColumn();
            this.detailPanel1 = new DetailPanel();
            this.button1 = new ImageButtonText();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label1.Location = new Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 25);
            this.label1.Text = "Kod:";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox1.Font = new Font("Tahoma", 12F);
            this.textBox1.Location = new Point(66, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(569, 30);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
            // 
            // label2
            // 
            this.label2.ForeColor = Color.Gray;
            this.label2.Location = new Point(3, 40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 20);
            this.label2.Text = "Typ:";
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label3.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.label3.ForeColor = Color.FromArgb(255, MacroColors.STANYMAG.ToColor());
            this.label3.Location = new Point(66, 38);
            this.label3.Name = "label3";
            this.label3.Size = new Size(569, 22);
            // 
            // colLOK
            // 
            this.colLOK.HeaderText = "Lokalizacja";
            this.colLOK.MappingName = "LOK";
            // 
            // colKTM
            // 
            this.colKTM.HeaderText = "Materiał";
            this.colKTM.MappingName = "KTM";
            // 
            // colSCEAN
            // 
            this.colSCEAN.HeaderText = "Identyfikator";
            this.colSCEAN.MappingName = "SCEAN";
            // 
            // colPAL
            // 
            this.colPAL.HeaderText = "Paleta";
            this.colPAL.MappingName = "PAL";
            // 
            // colILD
            // 
            this.colILD.HeaderText = "Ilość";
            this.colILD.MappingName = "ILD";
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colLOK);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colKTM);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colSCEAN);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colPAL);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.colILD);
            this.dataGridTableStyle1.MappingName = typeof(List<Stan>).Name;
            this.dataGridTableStyle1.RowHeadersVisible = false;
            // 
            // dataGrid1
            // 
            this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGrid1.BackgroundColor = Color.White;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.Font = new Font("Tahoma", 9F);
            this.dataGrid1.Location = new Point(3, 64);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.Size = new Size(632, 170);
            this.dataGrid1.TabIndex = 1;
            this.dataGrid1.TableStyles.Add(this.dataGridTableStyle1);
            this.dataGrid1.CurrentCellChanged += new EventHandler(this.dataGrid1_CurrentCellChanged);
            this.dataGrid1.MouseUp += new MouseEventHandler(this.dataGrid1_MouseUp);
            // 
            // detailPanel1
            // 
            this.detailPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.detailPanel1.Location = new Point(3, 238);
            this.detailPanel1.Name = "detailPanel1";
            this.detailPanel1.Size = new Size(632, 157);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button1.BackColor = Color.FromArgb(255, MacroColors.CANCEL.ToColor());
            this.button1.Image = Resources.back;
            this.button1.Location = new Point(485, 399);
            this.button1.Name = "button1";
            this.button1.Size = new Size(150, 53);
            this.button1.TabIndex = 2;
            this.button1.Text = "Powrót";
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // StanyForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(638, 455);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.detailPanel1);
            this.Controls.Add(this.button1);
            this.KeyPreview = true;
            this.Name = "StanyForm";
            this.Text = "Stany";
            this.KeyDown += new KeyEventHandler(this.StanyForm_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
