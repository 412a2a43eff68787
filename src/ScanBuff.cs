/*
 * Gathers key presses that arrive within half a second of each other into Tekst; a key after a
 * longer pause clears Tekst and is itself dropped.
 */
using System;
using System.Windows.Forms;

namespace EvviRio
{
    public class ScanBuff
    {

        internal void SetVal(Keys txt)
        {
            
                if ((DateTime.Now - Time).TotalSeconds < 0.5)
                {
                    Time = DateTime.Now;
                    // Appends the Keys enum name, so the digit 1 key adds "D1".
                    Tekst += txt.ToString();
                }
                else
                {
                    Time = DateTime.Now;
                    Tekst = string.Empty;

                }

        }

        public DateTime Time = DateTime.Now;
        public string Tekst = string.Empty;
    }
}
