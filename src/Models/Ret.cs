/*
 * Holds a result code with its text and child results. It finds errors in the result and its
 * children, and shows them as an error dialog or as info.
 */
using EvviRio.AppCode.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.Models
{
    public class Ret
    {
        public string KOD { get; set; }
        public string UNIK { get; set; }
        public string OPIS { get; set; }
        public string TYP { get; set; }

        public List<Ret> Rets { get; set; }

        internal bool IsError()
        {
            bool r = false;
            try
            {
                // A result is an error if it or any direct child has KOD "ERR". Deeper levels are
                // not checked.
                r = KOD == "ERR" || (Rets != null && Rets.Where(d => d.KOD == "ERR").Any());
            }
            catch
            { 
            
            }

            return r;
        
        }

        public Weryfikacja Weryfikuj()
        {
            // Only this result's own KOD sets Ok; child errors are ignored.
            Weryfikacja w = new Weryfikacja()
            {
                Message = this.OPIS,
                Ok = KOD != "ERR",
                UNIK = UNIK
            };
            return w;
        }

        internal void ShowInfo(bool showInfoAlways)
        {
            if (showInfoAlways || this.IsError())
            {
                this.ShowInfoEx();
            }
        }

        internal void ShowInfo()
        {
            this.ShowInfoEx();
        }
        internal void ShowInfoEx()
        {
            string title = this.IsError() ? "Błąd" : "Info";
            string inf = string.Empty;
            try
            {
                inf = this.OPIS;

                // If Rets is null the exception is swallowed. inf already holds OPIS, so the
                // parent's text alone is shown.
                Rets.ForEach(t => inf += "\n" + t.OPIS);
            }
            catch { }
            // A null or empty text shows no dialog, even when the result is an error.
            if ((inf != null) && (inf != String.Empty))
            {

                if (!this.IsError())
                {
                    Dialogs.ShowInfo(inf, title);
                }
                else
                {
                    Dialogs.ShowError(inf, title);
                }
            }
        }
    }
}
