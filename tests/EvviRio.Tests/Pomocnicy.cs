using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EvviRio;
using EvviRio.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvviRio.Tests
{
    /// <summary>
    /// The ERP stand-in (stubs/erp) on a free loopback port with a fresh database, this
    /// terminal registered; the program's settings file points at it and is read as at start.
    /// </summary>
    public sealed class Erp : IDisposable
    {
        public const string Uzytkownik = "evvirio";
        public const string Haslo = "stub-haslo";
        public readonly string Url;
        private readonly Process serwer;
        private readonly string baza = Path.GetTempFileName();

        public Erp() : this(MainForm.myConfig.MyDevice.DeviceId) { }

        public Erp(string terminal)
        {
            int port = WolnyPort();
            Url = "http://127.0.0.1:" + port;
            serwer = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --db \"{2}\" --user {3} --password {4} --terminal {5}",
                Path.Combine(KatalogRepo(), "stubs", "erp", "server.py"), port, baza, Uzytkownik, Haslo, terminal)) { UseShellExecute = false });
            for (int i = 0; i < 100 && !Slucha(port); i++) System.Threading.Thread.Sleep(100);
            Ustaw(MainForm.myConfig.MyDevice, Url, Haslo);
            MainForm.myConfig.MyDevice.Save();
            MainForm.myConfig.MyDevice.Read();
        }

        public static void Ustaw(AppCode.Common.Device d, string url, string haslo)
        {
            d.BaseUrl = url;
            d.HttpUser = Uzytkownik;
            d.HttpPass = haslo;
            d.ServiceType = 1;
        }

        /// <summary>
        /// Logs in through LoginForm's own code (on the given login window, else a new one).
        /// </summary>
        public static LoginForm Zaloguj(string kod, string haslo, LoginForm f = null)
        {
            f = f ?? new LoginForm(true);
            var combo = Pole<ComboBox>(f, "comboBox1");
            combo.SelectedItem = ((List<User>)combo.DataSource).First(u => u.KOD == kod);
            Pole<TextBox>(f, "textBox1").Text = haslo;
            f.Zaloguj();
            return f;
        }

        public static T Pole<T>(object o, string nazwa)
        {
            return (T)o.GetType().GetField(nazwa, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Klik(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// A mouse click on the first cell of a grid's row, as DataGrid takes it.
        /// </summary>
        public static void KlikWiersz(DataGrid g, int wiersz)
        {
            var r = g.GetCellBounds(wiersz, 0);
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + 2, 0);
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(DataGrid).GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { e });
        }

        public static string KatalogRepo()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "stubs", "erp", "server.py"))) d = d.Parent;
            return d.FullName;
        }

        internal static int WolnyPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static bool Slucha(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            if (!serwer.HasExited) serwer.Kill();
            serwer.WaitForExit();
            File.Delete(baza);
        }
    }

    /// <summary>
    /// A server on a free loopback port that answers every request with an empty body.
    /// </summary>
    public sealed class PustySerwer : IDisposable
    {
        public readonly string Url = "http://127.0.0.1:" + Erp.WolnyPort();
        private readonly HttpListener http = new HttpListener();

        public PustySerwer()
        {
            http.Prefixes.Add(Url + "/");
            http.Start();
            new System.Threading.Thread(() =>
            {
                try { while (true) http.GetContext().Response.Close(); }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            http.Close();
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs while a test runs: each open EvviRio.MessageBox is
    /// recorded and answered with the button whose text is next in Odpowiedzi (else "Tak"/"OK");
    /// any other modal form goes once to Inne, run from the form's message loop (a message box it
    /// opens is then answered too: the timer does not tick inside its own handler).
    /// </summary>
    public sealed class Dialogi : IDisposable
    {
        public readonly List<string> Komunikaty = new List<string>();
        public readonly Queue<string> Odpowiedzi = new Queue<string>();
        public Action<Form> Inne;
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> obsluzone = new HashSet<Form>();

        public Dialogi(params string[] odpowiedzi)
        {
            foreach (var o in odpowiedzi) Odpowiedzi.Enqueue(o);
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (f is MessageBox)
                    {
                        Komunikaty.Add(Erp.Pole<Label>(f, "label1").Text);
                        var przyciski = f.Controls.OfType<ImageButtonText>().Where(b => b.Visible).ToList();
                        string tekst = Odpowiedzi.Count > 0 ? Odpowiedzi.Dequeue() : null;
                        Erp.Klik(przyciski.FirstOrDefault(b => b.Text == tekst) ?? przyciski.First(b => b.Text == "Tak" || b.Text == "OK"));
                    }
                    else if (Inne != null && obsluzone.Add(f))
                    {
                        f.BeginInvoke(new Action(() => Inne(f)));
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
