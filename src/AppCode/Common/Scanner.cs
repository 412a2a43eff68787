/*
 * Builds scanned codes from key-down events that arrive through SetString. Each key is turned into
 * a character and added to znaki, and its raw key value goes into znakiRaw. Enter raises both
 * events and then clears the buffers. If more than timeSpan_ms passes between keys, the partial
 * code is thrown away before the next key is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvviRio.AppCode.Common
{
    public class Scanner
    {
        #region fields
        public List<string> znaki;
        public List<int> znakiRaw;

        public event KeyEventHandler ScannedFired;
        public event KeyEventHandler ScannedFiredRaw;

        /// <summary>
        /// This is the largest gap between keys, in milliseconds, that still counts as one scan. It
        /// is static, so it applies to every Scanner.
        /// </summary>
        public static int timeSpan_ms = 1000;

        private DateTime startCode;
        private DateTime lastStringRead;

        private List<Keys> exc;

        Dictionary<string, string> trs;

        /// <summary>
        /// Set by ShiftKey and cleared by the next key that is kept, so Shift then A gives "A".
        /// </summary>
        private bool nextShift = false;
        #endregion

        private static Dictionary<string, string> TranslatTable()
        {
            var rtv = new Dictionary<string, string>();

            // Casting some punctuation key codes to char gives these symbols, so they are replaced
            // with the intended characters. The key mapped to an empty string adds nothing to the
            // code.
            rtv.Add("¼", ",");
            rtv.Add("¾", ".");
            rtv.Add("¿", "/");
            rtv.Add("»", "+");
            rtv.Add("Ü", "\\");
            rtv.Add("ì", "");
            rtv.Add("½", "-");

            return rtv;
        }

        public Scanner()
        {

            znaki = new List<string>();
            znakiRaw = new List<int>();

            exc = new List<Keys>() { Keys.Shift, Keys.ShiftKey, Keys.Tab };

            trs = TranslatTable();

            try
            {
                startCode = DateTime.Now;
                lastStringRead = DateTime.Now;
            }
            catch
            {
                Tools.SetMockDate();
                startCode = DateTime.Now;
                lastStringRead = DateTime.Now;
            }
        }

        internal void SetString(KeyEventArgs e)
        {
            // The timeout is checked before Enter too. An Enter that comes more than a second
            // after the last key fires an empty code.
            CheckReset();

            if (e.KeyCode == Keys.Enter) // jezeli enter to finalize i evet scan fired
            {
                Fire();
                Reset();
            }
            else
            {
                if (e.KeyCode == Keys.ShiftKey) nextShift = true;

                lastStringRead = DateTime.Now;
                // Letter key codes cast to capital letters, so with no shift Keys.A gives "a".
                // Digit keys are unchanged by ToUpper and ToLower.
                string c = (e.Shift || nextShift) ? ((char)e.KeyCode).ToString().ToUpper() : ((char)e.KeyCode).ToString().ToLower();

                // Shift and Tab are skipped but still update lastStringRead, so they keep a scan
                // alive.
                bool skipped = exc.Any(d => d == e.KeyCode);
                if (!skipped)
                {

                    var trslat = trs.Where(d => d.Key == c);
                    if (trslat.Any())
                    {
                        c = trslat.First().Value;
                    }

                    znaki.Add(c);
                    znakiRaw.Add(e.KeyValue);
                    nextShift = false;
                }

            }

        }

        private void Fire()
        {
            // The assembled string is passed as sender. The raw key list is passed as sender of
            // the second event.
            ScannedFired(this.Kod(), null);
            ScannedFiredRaw(this.znakiRaw, null);
        }

        public string Kod()
        {
            if (!znaki.Any()) return string.Empty;
            return znaki.Aggregate((a, b) => a + b);
        }

        private void CheckReset()
        {
            if ((DateTime.Now - lastStringRead).TotalMilliseconds > timeSpan_ms)
            {
                this.Reset();
            }
        }

        private void Reset()
        {
            znaki = new List<string>();
            znakiRaw = new List<int>();

            startCode = DateTime.Now;
            lastStringRead = DateTime.Now;
        }

    }
}
