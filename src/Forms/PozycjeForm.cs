using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;

namespace EvviRio.Forms
{
    /// <summary>
    /// Placeholder of the screen for the lines of a document (issue: Positions screen), filled in by that issue.
    /// </summary>
    public class PozycjeForm : MyForm
    {
        public PozycjeForm(Eann naglowek)
        {
        }
    }
}
