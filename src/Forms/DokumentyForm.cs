using EvviRio.AppCode;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.Models;

namespace EvviRio.Forms
{
    /// <summary>
    /// Placeholder of the screen for the documents of one type (issue: documents screen), filled in by that issue.
    /// </summary>
    public class DokumentyForm : MyForm
    {
        public DokumentyForm(TypDokumentu typDokumentu)
        {
        }
    }
}
