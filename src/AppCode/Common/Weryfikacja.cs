/*
 * Holds pass/fail results with a message each; the extensions report whether any entry failed and
 * show the failed messages, each followed by a space, together in one error dialog.
 */
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.AppCode.Common
{
    public class Weryfikacja
    {
        public bool Ok { get; set; }
        public string Message { get; set; }
        public string UNIK { get; set; }

    }
    public static class WeryfikacjaExt
    {
        public static bool Error(this List<Common.Weryfikacja> l)
        {

            return l.Where(s => !s.Ok).Any();
        }

        public static void DisplayError(this List<Common.Weryfikacja> l)
        {
            string er = string.Empty;
            foreach (Weryfikacja item in l.Where(s => !s.Ok))
            {
                er += string.Format("{0} ", item.Message);
            }

            // The dialog appears whenever at least one entry failed, because even a null message
            // still adds a space.
            if (er != string.Empty)
            {
                Dialogs.ShowError(er, "Błąd");
            }
        }
    }
}
