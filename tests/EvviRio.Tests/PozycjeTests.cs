/*
 * Exercises the lines screen of a document: which lines the grid shows, with completed ones hidden
 * or shown, the status markers, deleting a line, and putting lines away by location in three
 * modes. Otworz logs in and sets the hide-completed option, and only then builds the form from the
 * header found by symbol, so the option applies at load. Lines are read back both from the form's
 * naglowek field and from the server through Eanp.getDataWs, which shows what was really saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.Forms;
using EvviRio.Models;
using Xunit;

namespace EvviRio.Tests
{
    public class PozycjeTests
    {
        [Fact]
        public void PozycjeDokumentuUsuniecieIOdlozenie()
        {
            using (new Erp())
            using (var f = Otworz(TypDokumentu.Reorganizacja, "REO/0001", false))
            using (var d = new Dialogi())
            {
                // Hiding is off, so all three lines show, and the first line's panel shows 20
                // taken and 20 put away.
                Assert.Equal(new[] { "M001", "M002", "M004" }, Widoczne(f).Select(p => p.T));
                Assert.Contains(Erp.Pole<Control>(f, "dpPozycja").Controls.Cast<Control>(), c => c.Text == "pob: 20, odł: 20");

                // Usun works on the current line, which is the first one after opening, and asks
                // before deleting.
                f.Usun();
                Assert.Equal("Czy usunąć pozycję dokumentu?", d.Komunikaty[0]);
                Assert.Equal(new[] { "M002", "M004" }, Widoczne(f).Select(p => p.T));

                Wybierz(f, "M004");
                // LA0102 resolves to A-01-02. With TylkoBiezaca only M004 gets it, and the server
                // then holds 12 as its put-away quantity.
                f.Odloz("LA0102", TrybUpdateLok.TylkoBiezaca);
                Eanp p4 = Eanp.getDataWs(Naglowek(f).IDADD).Single(p => p.T == "M004");
                Assert.Equal("A-01-02", p4.LOKDO);
                Assert.Equal(12m, p4.ILS);
                Assert.Equal(2, d.Komunikaty.Count);
            }
        }

        [Fact]
        public void UkrywanieZrealizowanychIOznaczeniaReorganizacjiIKompletacji()
        {
            using (new Erp())
            {
                using (var f = Otworz(TypDokumentu.Reorganizacja, "REO/0001", true))
                {
                    // With hiding on, M001, which is already fully put away, is left out; the
                    // markers still cover all three lines.
                    Assert.Equal(new[] { "M002", "M004" }, Widoczne(f).Select(p => p.T));
                    Assert.Equal(new[] { "+-", "+", "+" }, Naglowek(f).Pozycje.Select(p => p.ARR));
                    f.PrzelaczUkrywanie();
                    Assert.Equal(new[] { "M001", "M002", "M004" }, Widoczne(f).Select(p => p.T));
                }

                // KOM/0001: M001 picked in full, M002 in part, M004 not at all.
                var kom = Eann.getDataWs(TypDokumentu.Kompletacja, false).Single(h => h.SYM == "KOM/0001");
                var linie = Eanp.getDataWs(kom.IDADD);
                // The picked quantities are set directly: the first line in full with 10, the
                // second partly with 2, the third untouched. The markers then read ok, * and -,
                // and hiding drops only the first line.
                linie[0].ILS = 10; linie[0].Save();
                linie[1].ILS = 2; linie[1].Save();
                using (var f = Otworz(TypDokumentu.Kompletacja, "KOM/0001", false))
                {
                    Assert.Equal(new[] { "M001", "M002", "M004" }, Widoczne(f).Select(p => p.T));
                    Assert.Equal(new[] { "ok", "*", "-" }, Naglowek(f).Pozycje.Select(p => p.ARR));
                    f.PrzelaczUkrywanie();
                    Assert.Equal(new[] { "M002", "M004" }, Widoczne(f).Select(p => p.T));
                }
            }
        }

        [Fact]
        public void OdkladanieWedlugTrybu()
        {
            using (new Erp())
            using (var f = Otworz(TypDokumentu.Reorganizacja, "REO/0001", false))
            using (var d = new Dialogi())
            {
                // Seeded: M001 on A-01-02 (put away), M002 on B-01-02 (4 of 10), M004 without a target.
                Wybierz(f, "M002");
                // TylkoBiezaca changes only the selected M002: its target becomes B-01-01 and its
                // put-away quantity is filled up from 4 to 10.
                f.Odloz("LB0101", TrybUpdateLok.TylkoBiezaca);
                Assert.Equal(new[] { "A-01-02", "B-01-01", "" }, Naglowek(f).Pozycje.Select(p => p.LOKDO));
                Assert.Equal(new[] { 20m, 10m, 0m }, Naglowek(f).Pozycje.Select(p => p.ILS));

                // WszystkieBezPrzypisanej touches only lines without a target, here M004, which
                // gets A-01-01 and 12.
                f.Odloz("LA0101", TrybUpdateLok.WszystkieBezPrzypisanej);
                Assert.Equal(new[] { "A-01-02", "B-01-01", "A-01-01" }, Naglowek(f).Pozycje.Select(p => p.LOKDO));
                Assert.Equal(12m, Naglowek(f).Pozycje[2].ILS);

                // Wszystkie overwrites the target of every line, including those already put away.
                f.Odloz("LINW01", TrybUpdateLok.Wszystkie);
                Assert.All(Naglowek(f).Pozycje, p => Assert.Equal("INW-01", p.LOKDO));

                // An unknown location and a blocked one each show a message and leave every line
                // on the server at INW-01.
                f.Odloz("BRAK-LOK", TrybUpdateLok.Wszystkie);
                f.Odloz("LC0101", TrybUpdateLok.Wszystkie);
                Assert.Equal(new[] { "Nie znaleziono lokalizacji BRAK-LOK.", "Lokalizacja jest zablokowana. " }, d.Komunikaty);
                Assert.All(Eanp.getDataWs(Naglowek(f).IDADD), p => Assert.Equal("INW-01", p.LOKDO));
            }
        }

        [Fact]
        public void SiatkaOtwartaBezPozycjiWybieraKliknietyWiersz()
        {
            using (new Erp())
            using (var f = Otworz(TypDokumentu.Wydanie, "WZ/0002", false))
            using (var d = new Dialogi())
            {
                // Two lines are saved straight to the server and loaded with WczytajPozycje. A
                // click on the second row must make it current.
                foreach (decimal ilosc in new[] { 1m, 2m })
                    new Eanp { IDEANN = Naglowek(f).IDADD, IDMAT = "201", T = "M001", IDLOKZ = "101", ILS = ilosc }.Save();
                f.WczytajPozycje();
                Erp.KlikWiersz(Erp.Pole<DataGrid>(f, "dataGrid1"), 1);
                Assert.Equal(2m, Erp.Pole<DataGrid>(f, "dataGrid1").GetCurrent<Eanp>().ILS);
            }
        }

        [Fact]
        public void SkanNaPozycjachOtwieraSkanowanieIRejestrujeKompletacje()
        {
            using (new Erp())
            using (var f = Otworz(TypDokumentu.Kompletacja, "KOM/0001", false))
            using (var d = new Dialogi())
            {
                // Enter after the location keys opens the scan form, where the handler enters a
                // material code and quantity 4 and saves.
                d.Inne = o =>
                {
                    var s = (SkanForm)o;
                    Erp.Pole<TextBox>(s, "tbKod").Text = "5901234123457";
                    s.WpisanyKod();
                    Erp.Pole<TextBox>(s, "tbIlosc").Text = "4";
                    s.Zapisz();
                    s.Close();
                };
                foreach (char c in "LA0101")
                    f.Klawisz(new KeyEventArgs((Keys)c | (char.IsUpper(c) ? Keys.Shift : Keys.None)));
                f.Klawisz(new KeyEventArgs(Keys.Enter));
                Assert.Empty(d.Komunikaty);
                Assert.Equal(new[] { 4m, 0m, 0m }, Naglowek(f).Pozycje.Select(p => p.ILS));
            }
        }

        private static PozycjeForm Otworz(TypDokumentu typ, string sym, bool ukryj)
        {
            Erp.Zaloguj("ADMIN", "admin");
            // This is set before the form is built so that loading the lines already applies it.
            MainForm.myConfig.MyDevice.HideCompetedLines = ukryj;
            var f = new PozycjeForm(Eann.getDataWs(typ, false).Single(h => h.SYM == sym));
            f.Show();
            return f;
        }

        private static List<Eanp> Widoczne(PozycjeForm f)
        {
            return (List<Eanp>)Erp.Pole<DataGrid>(f, "dataGrid1").DataSource;
        }

        private static void Wybierz(PozycjeForm f, string kod)
        {
            Erp.Pole<DataGrid>(f, "dataGrid1").CurrentRowIndex = Widoczne(f).FindIndex(p => p.T == kod);
        }

        private static Eann Naglowek(PozycjeForm f)
        {
            return Erp.Pole<Eann>(f, "naglowek");
        }
    }
}
