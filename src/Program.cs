/*
 * Starts the application. It exits quietly unless both Tools checks pass, then sets the mock date
 * and runs MainForm.
 */
using System;
using System.Windows.Forms;
using EvviRio.AppCode.UIFactory;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Controls;
using EvviRio.AppCode.Proc;

namespace EvviRio
{
    static class Program
    {


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            if (!Tools.CheckRegional() || !Tools.CheckIsAlone()) return;
            Tools.SetMockDate();

            try
            {
                // Run blocks until MainForm closes, and only then are the logout logged, full
                // screen turned off and Tools closed. An exception skips these steps; it is logged
                // with its stack trace and shown in a message box.
                System.Windows.Forms.Application.Run(new MainForm());

                FullScreenEngine f = new FullScreenEngine();
                Logger.Log(TypLog.LogOut, "Wylogowano");
                f.SetFullScreen(false);
                Tools.Close();
            }
            catch (Exception ex)
            {
                Logger.Log(TypLog.Error, String.Format("{0}->{1}", ex.Message, ex.StackTrace));
                MessageBox.Show(ex.Message);
            }
        }

    }
}
