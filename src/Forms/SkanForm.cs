using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;

namespace EvviRio.Forms
{
    /// <summary>
    /// Placeholder of the screen for recording and editing a line (issue: Scan screen), filled in by that issue.
    /// </summary>
    public class SkanForm : MyForm
    {
        public SkanForm(DokumentComplex strategia, Eanp pozycja)
        {
        }
    }
}
