using System.Windows.Forms;

namespace EvviRio.AppCode.UIFactory
{
    /// <summary>
    /// Full screen for the program's windows (setting 600901 PelnyEkran): no frame, maximized.
    /// </summary>
    public class FullScreenEngine
    {
        public void SetFullScreen(bool on)
        {
            foreach (Form f in Application.OpenForms)
            {
                f.FormBorderStyle = on ? FormBorderStyle.None : FormBorderStyle.Sizable;
                f.WindowState = on ? FormWindowState.Maximized : FormWindowState.Normal;
            }
        }
    }
}
