using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;

namespace EvviRio.Forms
{
    /// <summary>
    /// Placeholder of the screen for stock lookup (issue: Stany), filled in by that issue.
    /// </summary>
    public class StanyForm : MyForm
    {
        public StanyForm()
        {
        }
    }
}
