/*
 * Drives the stock lookup form inside an Erp scope, with Dialogi collecting the messages the form
 * shows. Codes arrive either as simulated key presses or through Szukaj. Each test then reads back
 * the header label, the grid's bound List<Stan> and the caption/value labels of the detail panel.
 * Which detail fields appear depends on the user logged in before the form is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviRio.AppCode.Controls;
using EvviRio.Forms;
using EvviRio.Models;
using Xunit;

namespace EvviRio.Tests
{
    public class StanyTests
    {
        [Fact]
        public void ZeskanowanyMaterialPokazujeStanNaLokalizacjach()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("JKOWALSKI", "1234");
                using (var f = new StanyForm())
                {
                    f.Show();
                    // Keys typed into the focused text box are its own; elsewhere they go to the scanner.
                    Erp.Pole<DataGrid>(f, "dataGrid1").Focus();
                    // Each digit maps to its key code by its offset from D0, so '5' gives Keys.D5;
                    // Enter then ends the code, which lands in textBox1.
                    foreach (char c in "5901234123457") Klawisz(f, Keys.D0 + (c - '0'));
                    Klawisz(f, Keys.Enter);

                    Assert.Equal("5901234123457", Erp.Pole<TextBox>(f, "textBox1").Text);
                    Assert.Equal("Materiał", Erp.Pole<Label>(f, "label3").Text);
                    Assert.Equal(new[] { "A-01-01 100", "A-01-02 40", "INW-01 5", "P-01-01 120" }, Wiersze(f));
                    // JKOWALSKI has no STANY definitions: Stan's own fields, empty ones hidden.
                    Assert.Equal(new[] { "Materiał: ", "M001", "Nazwa: ", "Mąka pszenna typ 450 1 kg", "Lokalizacja: ", "A-01-01",
                        "Magazyn: ", "MG01", "Ilość: ", "100", "JM: ", "szt" }, Szczegoly(f));
                    Assert.Empty(d.Komunikaty);
                }
            }
        }

        [Fact]
        public void StanLokalizacjiIKodNieznany()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                using (var f = new StanyForm())
                {
                    f.Show();
                    f.Szukaj("LB0101");
                    Assert.Equal("Lokalizacja", Erp.Pole<Label>(f, "label3").Text);
                    // All three rows share location B-01-01 and differ by quantity, and by
                    // identifier as the detail checks show.
                    Assert.Equal(new[] { "B-01-01 24", "B-01-01 50", "B-01-01 30" }, Wiersze(f));
                    // ADMIN's STANY definitions from def_info.
                    Assert.Equal(new[] { "Kod: ", "M002", "Nazwa: ", "Jogurt naturalny 400 g", "Identyfikator: ", "D0001",
                        "Termin: ", "2027/06/30", "Lokalizacja: ", "B-01-01", "Magazyn: ", "MG01", "Ilość: ", "24", "JM: ", "szt" }, Szczegoly(f));
                    // Captured before the row change so their disposal can be checked after the
                    // panel is rebuilt.
                    var stare = Erp.Pole<DetailPanel>(f, "detailPanel1").Controls.OfType<Label>().ToList();
                    // Selecting the second row must refill the panel with that row's identifier
                    // A0001.
                    Erp.Pole<DataGrid>(f, "dataGrid1").CurrentRowIndex = 1;
                    Assert.Contains("A0001", Szczegoly(f));
                    // The labels of the row shown before are disposed, not only taken off the panel.
                    Assert.All(stare, l => Assert.True(l.IsDisposed));

                    f.Szukaj("NIEMA-TAKIEGO");
                    // An unknown code gives exactly one message and clears the grid, the panel and
                    // the header label.
                    Assert.Equal(new[] { "Brak stanu dla kodu NIEMA-TAKIEGO." }, d.Komunikaty);
                    Assert.Empty(Wiersze(f));
                    Assert.Empty(Szczegoly(f));
                    Assert.Equal(string.Empty, Erp.Pole<Label>(f, "label3").Text);
                }
            }
        }

        private static void Klawisz(Form f, Keys k)
        {
            // Calls the protected Control.OnKeyDown by reflection, so the form handles the key
            // directly, without focus or window messages.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { new KeyEventArgs(k) });
        }

        private static string[] Wiersze(StanyForm f)
        {
            // Throws InvalidCastException if the grid is bound to anything but List<Stan>; a row
            // at A-01-01 holding 100 yields "A-01-01 100".
            return ((List<Stan>)Erp.Pole<DataGrid>(f, "dataGrid1").DataSource).Select(s => s.LOK + " " + s.ILD).ToArray();
        }

        private static string[] Szczegoly(StanyForm f)
        {
            // Labels come in panel order, so captions and values alternate as in the expected
            // arrays.
            return Erp.Pole<DetailPanel>(f, "detailPanel1").Controls.OfType<Label>().Select(l => l.Text).ToArray();
        }
    }
}
