using System;
using System.Windows.Forms;

namespace EvviRio.AppCode.Controls
{
    /// <summary>
    /// Base of the program's screens and dialogs. A screen shown maximized covers its screen with
    /// its client area, as on the terminal, also where no window manager maximizes it (Xvfb).
    /// </summary>
    public class MyForm : Form
    {
        protected override void OnShown(EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                Location = Screen.FromControl(this).Bounds.Location;
                ClientSize = Screen.FromControl(this).Bounds.Size;
            }
            base.OnShown(e);
        }
    }
}
