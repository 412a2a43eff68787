/*
 * Reads and sets the device clock through native coredll.dll time calls that exchange the
 * SYSTEMTIME struct. GetDT formats the current local time, SetDT writes the Dta field into the
 * local clock, and SetMockDate writes a fixed time only when reading DateTime.Now throws.
 */
using System;

namespace EvviRio
{
    class RetTime
    {
        /// <summary>
        /// Sequential layout keeps the eight 16-bit fields in the order the native struct expects.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private extern static UInt32 SetSystemTime(ref SYSTEMTIME lpSystemTime);


         [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private extern static void SetLocalTime(ref SYSTEMTIME lpSystemTime);


        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private extern static void GetLocalTime(ref SYSTEMTIME lpSystemTime);
        

        public string GetDT()
        {
            SYSTEMTIME _lp;
            _lp = new SYSTEMTIME();
            GetLocalTime(ref _lp);
            // Parts are not zero-padded, so a single-digit month, day or time part prints as one
            // digit.
            return string.Format("{0}-{1}-{2} {3}:{4}:{5}",_lp.wYear,_lp.wMonth,_lp.wDay,_lp.wHour,_lp.wMinute,_lp.wSecond);
        }

        /// <summary>
        /// When DateTime.Now can be read, this does nothing.
        /// </summary>
        internal static void SetMockDate()
        {
          
            try
            {
                var x = System.DateTime.Now;
            }
            catch (Exception)
            {
                SYSTEMTIME _lp;
                _lp = new SYSTEMTIME();
                _lp.wDay = 31;
                _lp.wDayOfWeek =3;
                _lp.wHour = 10;
                _lp.wMilliseconds = 10;
                _lp.wMinute=10;
                _lp.wMonth =01;
                _lp.wSecond =10;
                _lp.wYear = 2018;
                SetLocalTime(ref _lp);
            }

        }

        /// <summary>
        /// Dta must be assigned first, since its default is DateTime.MaxValue. Any failure sets
        /// isError, and the confirmation appears only when _s is true.
        /// </summary>
        public void SetDT(bool _s)
        {

            try
            {


                DateTime _x = Dta;

                SYSTEMTIME _lp;
                _lp = new SYSTEMTIME();
                _lp.wDay = (ushort)_x.Day;
                // DayOfWeek counts from Sunday as 0, as the SYSTEMTIME field does.
                _lp.wDayOfWeek = (ushort)_x.DayOfWeek;
                _lp.wHour = (ushort)_x.Hour;
                _lp.wMilliseconds = (ushort)_x.Millisecond;
                _lp.wMinute = (ushort)_x.Minute;
                _lp.wMonth = (ushort)_x.Month;
                _lp.wSecond = (ushort)_x.Second;
                // Each part is cast to ushort, and years up to 9999 fit.
                _lp.wYear = (ushort)_x.Year;

                SetLocalTime(ref _lp);


                // Drops cached culture and time zone data, so DateTime.Now in the confirmation
                // uses fresh data.
                System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();

                if ( _s)
                    MessageBox.Show(string.Format("Ustawiono datę i czas {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), "Info");
            }
            catch { isError = true; }
        }
        /// <summary>
        /// Set on any failure in SetDT and never cleared here, so it stays true for later calls.
        /// </summary>
        public bool isError = false;
        public DateTime Dta = DateTime.MaxValue;
       
    }
}
