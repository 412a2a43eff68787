/*
 * Shows a maximised form without a control box where the user picks a configuration by clicking an
 * image button; the chosen button's Tag text is left in fn once the form closes.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace EvviRio.Forms
{
    public class CfgSelect : AppCode.Controls.MyForm
    {
        private IContainer components = null;
        /// <summary>
        /// Stays empty if the form closes without a button click.
        /// </summary>
        public string fn = "";

        public CfgSelect()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            fn = (sender as ImageButtonText).Tag.ToString();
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
            this.SuspendLayout();
            // 
            // CfgSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.ControlBox = false;
            this.Name = "CfgSelect";
            this.Text = "Wybierz konfigurację";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must run after the buttons are added, because only ImageButtonText controls sitting
        /// directly in Controls at that moment get the click handler; controls nested inside
        /// containers are not reached.
        /// </summary>
        internal void init()
        {
            foreach (var o in this.Controls)
            {
                if (o is ImageButtonText)
                {
                    (o as ImageButtonText).Click += new EventHandler(this.button1_Click);
                }
            }
        }
    }
}
