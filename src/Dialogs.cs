/*
 * Wraps MessageBox in three calls: a Yes/No question whose answer is translated into the nested
 * DialogResult enum, and information and error notices with a single OK button.
 */
using System.Windows.Forms;

namespace EvviRio
{
    public static class Dialogs
    {

        public enum DialogResult
        {
            Yes,
            No,
            Cancel,
            Abort,
            Retry,
            Ignore,
            None
        }

        /// <summary>
        /// The result starts as No and only a Yes click changes it, so Cancel, Abort, Retry, Ignore
        /// and None are never returned here.
        /// </summary>
        public static DialogResult Ask(string message, string title)
        {
            DialogResult result = DialogResult.No;
            switch (MessageBox.Show(message, title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
            {
                case System.Windows.Forms.DialogResult.Yes:
                    result = DialogResult.Yes;
                    break;
                case System.Windows.Forms.DialogResult.No:
                    result = DialogResult.No;
                    break;
            }
            return result;

        }
        public static void ShowInfo(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
        public static void ShowError(string message, string title) 
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
