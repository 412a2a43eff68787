using System.Windows.Forms;

namespace EvviRio.AppCode.Controls
{
    /// <summary>
    /// Base of the program's screens and dialogs.
    /// </summary>
    public class MyForm : Form
    {
    }
}
