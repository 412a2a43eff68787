/*
 * Provides a modal dialog that stands in for the standard message box, with static Show overloads
 * shaped like it. The widest Show builds a form, sets the title and text, and picks a button
 * layout and an icon. It then sizes the form to the screen width and the text height, shows it
 * modally, disposes it and returns Result. Result is written only by the button click handlers,
 * which also close the form. There are two button layouts: a Tak/Nie pair and a single OK button.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EvviRio
{
    public partial class MessageBox : Form
    {

        /// <summary>
        /// The click handlers set this to Yes, No or OK. It stays at DialogResult.None, the default
        /// value, if the form closes without a button click.
        /// </summary>
        public DialogResult Result;

        public MessageBox()
        {
            InitializeComponent();
        }
             /// <summary>
             /// Result is a plain field, so reading it after Dispose still returns what the click
             /// handler stored.
             /// </summary>
             static internal DialogResult Show(string message, string header, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            MessageBox mb = new MessageBox();
            mb.Text = header;
            mb.label1.Text = message;
            mb.setBtn(messageBoxButtons);
            mb.setIco(messageBoxIcon);
            mb.Center();
            mb.ShowDialog();
            mb.Dispose();
            return mb.Result;
        }

        /// <summary>
        /// Line breaks become spaces so the text is measured as a single line. The form spans the
        /// screen width less 10 px on each side, and the label height is the number of wrapped
        /// lines times the line height.
        /// </summary>
        void Center()
        {
            this.label1.Text = this.label1.Text.Replace("\n", " ");
            //Obliczenie wysokości
            Rectangle r = Screen.PrimaryScreen.Bounds;
            this.Width = r.Width-20;
            this.Location = new Point(10, 50);

            // The 1x1 bitmap only supplies a Graphics object for measuring the string; both are
            // disposed right after.
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(bitmap);
           
            SizeF size = graphics.MeasureString(this.label1.Text, this.label1.Font);
            graphics.Dispose(); bitmap.Dispose();

            // The label is anchored left and right, so its width has already grown with the form.
            // Lines = ceiling(text width / label width), each 2 px taller than measured. Example:
            // text 700 px wide and 16 px high on a 300 px label gives 3 lines of 18 px, or 54 px,
            // so the label gets 64 and the form 164.
            double height = System.Math.Ceiling(size.Width / this.label1.Width) * (size.Height + 2);
            // Convert.ToInt16 throws OverflowException if the computed height exceeds 32767.
            this.label1.Height = System.Convert.ToInt16(height + 10);
            // The extra 100 px leaves room for the button row under the label. The label is
            // anchored to the bottom, so its height is set again after the form's.
            this.Height = this.label1.Height + 100;
            this.label1.Height = System.Convert.ToInt16(height + 10);
        }

        /// <summary>
        /// Maps the icon to a bundled image. MessageBoxIcon aliases with the same values (Hand,
        /// Stop, Exclamation, Asterisk) take the same branches, and an undefined value keeps the
        /// designer's image.
        /// </summary>
        void setIco(MessageBoxIcon messageBoxIcon)
        {
            switch (messageBoxIcon)
            {
                case MessageBoxIcon.Question:
                    pictureBox1.Image = Properties.Resources.question_circle;
                    break;
                case MessageBoxIcon.Error:
                    pictureBox1.Image = Properties.Resources.meh_o;
                    break;
                case MessageBoxIcon.Warning:
                    pictureBox1.Image = Properties.Resources.exclamation_triangle;
                    break;
                case MessageBoxIcon.Information:
                    pictureBox1.Image = Properties.Resources.asterisk;
                    break;
                case MessageBoxIcon.None:
                    pictureBox1.Image = null;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// AbortRetryIgnore, OK, OKCancel and RetryCancel all show the single OK button, which
        /// returns DialogResult.OK. YesNo and YesNoCancel show Tak and Nie, which return Yes and
        /// No. Any other value leaves the designer's visibility.
        /// </summary>
        void setBtn(MessageBoxButtons messageBoxButtons)
        {
            switch (messageBoxButtons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    bCancel.Visible = false;
                    bOK.Visible = false;
                    imageButtonText1.Visible = true;
                    break;
                case MessageBoxButtons.OK:
                    bCancel.Visible = false;
                    bOK.Visible = false;
                    imageButtonText1.Visible = true;
                    break;
                case MessageBoxButtons.OKCancel:
                    bCancel.Visible = false;
                    bOK.Visible = false;
                    imageButtonText1.Visible = true;
                    break;
                case MessageBoxButtons.RetryCancel:
                    bCancel.Visible = false;
                    bOK.Visible = false;
                    imageButtonText1.Visible = true;
                    break;
                case MessageBoxButtons.YesNo:
                    bCancel.Visible = true;
                    bOK.Visible = true;
                    imageButtonText1.Visible = false;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    bCancel.Visible = true;
                    bOK.Visible = true;
                    imageButtonText1.Visible = false;
                    break;
                default:
                    break;
            }
        }
        #region Buttons
        /// <summary>
        /// Result is set before Close, so ShowDialog in Show returns with the value already stored.
        /// </summary>
        void bCancel_Click(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.No;
            this.Close();
        }
        void bOK_Click(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.Yes;
            this.Close();
        }
        #endregion

        private void imageButtonText1_Click(object sender, System.EventArgs e)
        {
            this.Result = DialogResult.OK;
            this.Close();
        }


        static internal DialogResult Show(string message, string header, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon)
        {
            return Show(message, header, messageBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Uses the OK button and the warning icon, and discards the result.
        /// </summary>
        static internal void Show(string message, string header)
        {
            Show(message, header, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Same as the two-argument form, but with an empty title.
        /// </summary>
        static internal void Show(string message)
        {
            Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
    }
}
