/*
 * Checks the settings form and Device persistence. Values typed into the form are tested against a
 * live or deliberately broken server, saved, and read back by a new Device from the config file in
 * the application folder. Tests share MainForm.myConfig.MyDevice and momcfg.txt, so each one
 * writes the settings it needs first. Connection failures come back as result text or a false
 * flag, not as exceptions.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.Forms;
using EvviRio.Models;
using Xunit;

namespace EvviRio.Tests
{
    public class UstawieniaTests
    {
        [Fact]
        public void WartosciSaTestowaneZapisaneIOdczytane()
        {
            using (var erp = new Erp())
            using (var f = new UstawieniaForm())
            {
                // The trailing slash is kept, because Url() appends the API path straight after
                // it.
                Erp.Pole<TextBox>(f, "tbBaseUrl").Text = erp.Url + "/";
                Erp.Pole<ComboBox>(f, "cbServiceType").SelectedIndex = 1;
                Erp.Pole<CheckBox>(f, "chHideCompetedLines").Checked = true;
                Assert.Equal("Połączenie OK. Terminal: T01 Terminal magazynowy nr 1", f.Testuj());
                f.Zapisz();

                var d = new Device();
                d.Read();
                Assert.Equal(erp.Url + "/", d.BaseUrl);
                Assert.Equal(Erp.Haslo, d.HttpPass);
                // Combo index 1 is stored as ServiceType 0, so index and stored value differ.
                Assert.Equal(0, d.ServiceType);
                Assert.True(d.HideCompetedLines);
                // The password reads back intact, yet its plain text must not appear in the file.
                Assert.DoesNotContain(Erp.Haslo, File.ReadAllText(Path.Combine(d.GetPthAppl(), "momcfg.txt")));
                Assert.Equal(erp.Url + "/macroservice/api/procexec/batch-query", MainForm.myConfig.MyDevice.Url());
            }
        }

        [Fact]
        public void PierwszyStartBezPlikuUstawien()
        {
            var d = new Device();
            File.Delete(Path.Combine(d.GetPthAppl(), "momcfg.txt"));
            d.Read();
            // With no file, Read falls back to this default password.
            Assert.Equal("<password>", d.HttpPass);
        }

        [Fact]
        public void TestZlymHaslemIBezSerwera()
        {
            using (var erp = new Erp())
            using (var f = new UstawieniaForm())
            {
                Erp.Pole<TextBox>(f, "tbHttpPass").Text = "zle";
                // A wrong password must surface the HTTP 401 status in the result text.
                Assert.Contains("401", f.Testuj());
                Erp.Pole<TextBox>(f, "tbBaseUrl").Text = "http://127.0.0.1:1";
                Erp.Pole<TextBox>(f, "tbHttpPass").Text = Erp.Haslo;
                Assert.StartsWith("Brak połączenia z serwerem: ", f.Testuj());
                using (var pusty = new PustySerwer())
                {
                    Erp.Pole<TextBox>(f, "tbBaseUrl").Text = pusty.Url + "/";
                    Assert.Equal("Brak połączenia z serwerem: Pusta odpowiedź serwera.", f.Testuj());
                }
            }
        }

        [Fact]
        public void TestSerweraBezOdpowiedziKonczySiePoCzasie()
        {
            // Port 0 lets the OS choose a free port. Connections are queued but never answered, so
            // the test can only end by timing out within the 30 seconds allowed.
            var cichy = new TcpListener(IPAddress.Loopback, 0);
            cichy.Start();
            try
            {
                Erp.Ustaw(MainForm.myConfig.MyDevice, "http://127.0.0.1:" + ((IPEndPoint)cichy.LocalEndpoint).Port + "/", Erp.Haslo);
                var czas = Stopwatch.StartNew();
                Assert.False(Test.TestServer().SerwerOk);
                Assert.InRange(czas.Elapsed.TotalSeconds, 0, 30);
            }
            finally
            {
                // Stopped in finally so a failed assertion does not leave the port listening.
                cichy.Stop();
            }
        }

        [Fact]
        public void KilkaPlikowUstawienWyborPrzezCfgSelect()
        {
            var d = new Device();
            string inny = Path.Combine(d.GetPthAppl(), "momhala2.txt");
            Erp.Ustaw(d, "http://127.0.0.1:9/hala2", "h2");
            d.Save();
            // The rename leaves the hala2 settings in a second file, and the next save recreates
            // momcfg.txt with other values, so there are two files to choose from.
            File.Move(Path.Combine(d.GetPthAppl(), "momcfg.txt"), inny);
            Erp.Ustaw(MainForm.myConfig.MyDevice, "http://127.0.0.1:9/", "h1");
            MainForm.myConfig.MyDevice.Save();
            try
            {
                // SetFileCfg shows a choice form, which Inne answers by clicking HALA2; the values
                // read afterwards show which file was chosen.
                using (var dialogi = new Dialogi { Inne = f => Erp.Klik(f.Controls.OfType<ImageButtonText>().Single(b => b.Text == "HALA2")) })
                {
                    d = new Device();
                    d.SetFileCfg();
                }
                d.Read();
                Assert.Equal("http://127.0.0.1:9/hala2", d.BaseUrl);
                Assert.Equal("h2", d.HttpPass);
            }
            finally
            {
                File.Delete(inny);
            }
        }

        [Fact]
        public void TestWpisanychWartosciPrzyMartwymZapisanymAdresie()
        {
            using (var erp = new Erp())
            {
                // The saved address is dead, so the OK result shows the test used the typed URL.
                Erp.Ustaw(MainForm.myConfig.MyDevice, "http://127.0.0.1:1/", Erp.Haslo);
                MainForm.myConfig.MyDevice.Save();
                using (var f = new UstawieniaForm())
                {
                    Erp.Pole<TextBox>(f, "tbBaseUrl").Text = erp.Url + "/";
                    Assert.Equal("Połączenie OK. Terminal: T01 Terminal magazynowy nr 1", f.Testuj());
                }
            }
        }
    }
}
