/*
 * Covers login and terminal setup: a full login through the main form, a wrong password, an
 * unknown terminal and an empty server reply. It also covers the mapping of terminal parameters
 * onto MeritDeviceConfig and the single-instance check. The login tests use a fresh Erp and record
 * shown messages through Dialogi, while the parameter test calls the private SetPars by reflection
 * on its own objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using Xunit;

namespace EvviRio.Tests
{
    public class LogowanieTests
    {
        [Fact]
        public void UzytkownikZHaslemDochodziDoOknaGlownego()
        {
            using (new Erp())
            using (var d = new Dialogi())
            using (var main = new MainForm())
            {
                // This is set before Show, because showing the main form opens the login form
                // first. The handler logs in as a user that has a password.
                d.Inne = f => Erp.Zaloguj("JKOWALSKI", "1234", (LoginForm)f);
                main.Show();

                Assert.Equal("Użytkownik: JKOWALSKI", Erp.Pole<Label>(main, "label1").Text);
                // After login the session holds the terminal number, the user's privileges and
                // default location, and no message was shown.
                var sesja = MainForm.myConfig.MySession;
                Assert.Equal("T01", sesja.MyMeritDeviceConfig.NR);
                Assert.Contains(sesja.MyUser.MyPrivilage, p => p.KOD == "PRZ");
                Assert.Equal("PRZ-01", sesja.MyUser.DomyslnaLokalizacjaDlaUsera.KOD);
                Assert.Empty(d.Komunikaty);

                // Tiles are the buttons whose names start with kafelek, keyed by caption, so
                // captions must be unique for ToDictionary. Only four of them are enabled for this
                // user.
                var kafelki = main.Controls.OfType<ImageButtonText>().Where(b => b.Name.StartsWith("kafelek")).ToDictionary(b => b.Text);
                Assert.Equal(new[] { "Przyjęcie", "Wydanie", "Kompletacja", "Stany" }, kafelki.Values.Where(b => b.Enabled).Select(b => b.Text));
                Assert.Equal("[1/3]", kafelki["Przyjęcie"].Tag);

                // A tile's paint releases the bitmap it drew offscreen.
                kafelki["Przyjęcie"].Refresh();
                // A disposed GDI+ Bitmap throws ArgumentException when its Width is read, so the
                // throw shows the offscreen bitmap was released after painting.
                Assert.Throws<System.ArgumentException>(() => Erp.Pole<System.Drawing.Bitmap>(kafelki["Przyjęcie"], "m_bmpOffscreen").Width);
            }
        }

        [Fact]
        public void BledneHasloJestOdrzucone()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                // The new Session is set first, so the null user code afterwards comes from this
                // failed login and not from an earlier one.
                MainForm.myConfig.MySession = new Session();
                var f = Erp.Zaloguj("JKOWALSKI", "zle");
                Assert.Equal(new[] { "Nieprawidłowe hasło." }, d.Komunikaty);
                Assert.NotEqual(DialogResult.OK, f.DialogResult);
                Assert.Null(MainForm.myConfig.MySession.MyUser.KOD);
            }
        }

        [Fact]
        public void NieznanyTerminalJestOdrzucony()
        {
            // Erp gets a terminal name that is not registered. Login is refused with a single
            // message and the terminal status stays false.
            using (new Erp("INNY-TERMINAL"))
            using (var d = new Dialogi())
            {
                var f = Erp.Zaloguj("JKOWALSKI", "1234");
                Assert.Contains("nie jest zarejestrowany", d.Komunikaty.Single());
                Assert.NotEqual(DialogResult.OK, f.DialogResult);
                Assert.False(MainForm.myConfig.MySession.MyMeritDeviceConfig.Status);
            }
        }

        [Fact]
        public void PustaOdpowiedzSerweraNaOknieLogowania()
        {
            using (var pusty = new PustySerwer())
            using (var d = new Dialogi())
            {
                // The device is pointed at PustySerwer's address; LoginForm(true) then leaves its
                // combo box unbound and shows one no-connection message.
                Erp.Ustaw(MainForm.myConfig.MyDevice, pusty.Url + "/", Erp.Haslo);
                using (var f = new LoginForm(true))
                    Assert.Null(Erp.Pole<ComboBox>(f, "comboBox1").DataSource);
                Assert.Equal(new[] { "Brak połączenia z serwerem. Sprawdź ustawienia." }, d.Komunikaty);
            }
        }

        [Fact]
        public void UstawieniaTerminalaZKodowIDomyslne()
        {
            var pars = new List<MeritDeviceConfigPar>
            {
                new MeritDeviceConfigPar { KOD = "NR", OPIS = "T09" },
                new MeritDeviceConfigPar { KOD = "600901", OPIS = "T" },
                new MeritDeviceConfigPar { KOD = "600903", OPIS = "t" },
                new MeritDeviceConfigPar { KOD = "600907", OPIS = "T" },
                new MeritDeviceConfigPar { KOD = "600910", OPIS = "A" },
                new MeritDeviceConfigPar { KOD = "600950", OPIS = "abc" },
                new MeritDeviceConfigPar { KOD = "VERSYS", OPIS = "6" },
                new MeritDeviceConfigPar { KOD = "ERP", OPIS = "Merit" },
            };
            // SetPars takes the parameters by code: NR gives the number, VERSYS the system version
            // and ERP the system. The numeric codes set the flags and modes asserted below.
            var c = new MeritDeviceConfig();
            SetPars(c, pars);
            Assert.True(c.Status);
            Assert.Equal("T09", c.NR);
            Assert.True(c.PelnyEkran);
            Assert.False(c.WyborZamowien);
            Assert.True(c.MozliwoscWydaniaPonadStan);
            Assert.Equal(TrybPodpowiadaniaLokalizacji.PodpowiadajZawszeIwszędzie, c.PodpowiadanieLokalizacjiNaPrzyWydInw);
            Assert.Equal(6, c.NumberLenght);
            Assert.Equal(6, c.SystemVer);
            Assert.True(c.ShowUtfArrow());
            Assert.Equal(ERP.Merit, c.SystemERP);

            // A list holding only ERR leaves the terminal unregistered with the defaults: empty
            // number, Windows CE, version 7, Xpertis and no location hints.
            var d = new MeritDeviceConfig();
            SetPars(d, new List<MeritDeviceConfigPar> { new MeritDeviceConfigPar { KOD = "ERR", OPIS = "Brak terminala" } });
            Assert.False(d.Status);
            Assert.Equal(string.Empty, d.NR);
            Assert.Equal("Windows CE", d.System);
            Assert.Equal(7, d.SystemVer);
            Assert.Equal(ERP.Xpertis, d.SystemERP);
            Assert.Equal(TrybPodpowiadaniaLokalizacji.NiePodpowiadaj, d.PodpowiadanieLokalizacjiNaPrzyWydInw);
            Assert.False(d.ShowUtfArrow());
        }

        [Fact]
        public void SprawdzeniePojedynczegoUruchomieniaPrzyKonczacychSieProcesach()
        {
            // Short processes start and end while the start's single-instance check lists them.
            var petle = Enumerable.Range(0, 3).Select(i => System.Diagnostics.Process.Start("sh", "-c \"while :; do /bin/true; done\"")).ToList();
            try
            {
                // Three seconds of repeated checks raise the chance that a process ends while it
                // is being listed. The test passes when no call throws.
                var koniec = System.DateTime.Now.AddSeconds(3);
                while (System.DateTime.Now < koniec)
                    Tools.CheckIsAlone();
            }
            finally
            {
                // The loops are killed in finally so they never outlive the test, even when a
                // check throws.
                petle.ForEach(p => p.Kill());
            }
        }

        private static void SetPars(MeritDeviceConfig c, List<MeritDeviceConfigPar> pars)
        {
            // GetMethod returns null if no private instance SetPars exists, and Invoke then throws
            // NullReferenceException. An exception inside SetPars comes out wrapped in
            // TargetInvocationException.
            typeof(MeritDeviceConfig).GetMethod("SetPars", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { pars });
        }
    }
}
