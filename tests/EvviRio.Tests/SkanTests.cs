/*
 * Runs the scan screen against seeded documents of every type. It checks what each sequence of
 * location, pallet, identifier and material codes and quantities writes to the lines, and which
 * messages stop bad input. Otworz rebuilds the setup the lines screen gives the form: the header
 * with its lines loaded, bound to its strategy, and optionally one line to edit. Wpisz types and
 * confirms codes, Skanuj sends the same as key events, and Zapisz enters a quantity and an
 * optional expiry and saves. Linie reads the lines from the form's own header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.Forms;
using EvviRio.Models;
using Xunit;

namespace EvviRio.Tests
{
    /// <summary>
    /// The scan screen on the seeded documents, opened as the positions screen opens it; codes
    /// are typed (+ Enter) or come as the reader's keys.
    /// </summary>
    public class SkanTests
    {
        private static SkanForm Otworz(TypDokumentu typ, string sym, int lp = 0)
        {
            // First takes the first header with the symbol. The strategy from GetTypComplex then
            // gets the header with its lines loaded, which is what SkanForm works from.
            Eann naglowek = Eann.getDataWs(typ, false).First(n => n.SYM == sym);
            var strategia = naglowek.GetTypComplex();
            naglowek.Pozycje = Eanp.getDataWs(naglowek.IDADD);
            strategia.NaglowekDokumentu = naglowek;
            // An lp of 0 opens the form for new scans; any other value picks that line to edit,
            // and First throws if no line has it.
            return new SkanForm(strategia, lp == 0 ? null : naglowek.Pozycje.First(p => p.LP == lp));
        }

        private static void Wpisz(SkanForm f, params string[] kody)
        {
            foreach (string kod in kody)
            {
                Erp.Pole<TextBox>(f, "tbKod").Text = kod;
                f.WpisanyKod();
            }
        }

        private static void Skanuj(SkanForm f, string kod)
        {
            foreach (char c in kod)
                f.Klawisz(new KeyEventArgs((Keys)char.ToUpper(c) | (char.IsUpper(c) ? Keys.Shift : Keys.None)));
            f.Klawisz(new KeyEventArgs(Keys.Enter));
        }

        private static void Zapisz(SkanForm f, string ilosc, DateTime? termin = null)
        {
            Erp.Pole<TextBox>(f, "tbIlosc").Text = ilosc;
            if (termin != null)
            {
                // Both the value and Checked are set, so the picker reports a chosen date.
                var t = Erp.Pole<DateTimePicker>(f, "dtpTermin");
                t.Value = termin.Value;
                t.Checked = true;
            }
            f.Zapisz();
        }

        private static List<Eanp> Linie(SkanForm f)
        {
            return Erp.Pole<Eann>(f, "naglowek").Pozycje;
        }

        private static Dialogi Wybor(string przycisk)
        {
            // Every window other than a message is answered by clicking the named button.
            return new Dialogi { Inne = w => Erp.Klik(Erp.Pole<ImageButtonText>(w, przycisk)) };
        }

        [Fact]
        public void PrzyjecieZNowymIdentyfikatorem()
        {
            using (new Erp())
            using (var d = Wybor("button2"))
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Przyjecie, "PZ/0001");
                Wpisz(f, "LB0101", "5901234123464", "D0099");
                Assert.True(Erp.Pole<DateTimePicker>(f, "dtpTermin").Enabled);
                Zapisz(f, "12", new DateTime(2027, 9, 30));
                Assert.Empty(d.Komunikaty);
                Assert.Equal("Dodano pozycję 3 dokumentu PZ/0001.", Erp.Pole<Label>(f, "lKomunikat").Text);
                var p = Linie(f).Single(x => x.SCEAN == "D0099");
                Assert.Equal(("B-01-01", "M002", "2027/09/30", 12m), (p.LOKZ, p.T, p.TW, p.ILS));
            }
        }

        [Fact]
        public void WydanieWGranicachStanu()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Wydanie, "WZ/0002");
                // The location and material are scanned and then 5 is saved within stock, giving
                // no message and one line.
                Wpisz(f, "LA0101", "5901234123471");
                Zapisz(f, "5", new DateTime(2027, 1, 20));
                Assert.Empty(d.Komunikaty);
                var p = Linie(f).Single();
                Assert.Equal(("A-01-01", "M003", "2027/01/20", 5m), (p.LOKZ, p.T, p.TW, p.ILS));
            }
        }

        [Fact]
        public void WydanieLiczyIloscJuzNaDokumencie()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Wydanie, "WZ/0002");
                // The later 80 is checked together with the 30 already on the document and
                // refused, so the single line keeps 30.
                Wpisz(f, "LA0101", "5901234123457");
                Zapisz(f, "30");
                Wpisz(f, "LA0101", "5901234123457");
                Zapisz(f, "80");
                Assert.StartsWith("Zbyt duża ilość.", d.Komunikaty.Single());
                Assert.Equal(30m, Linie(f).Single().ILS);
            }
        }

        [Fact]
        public void KompletacjaBezIdentyfikatoraIBezIlosci()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Kompletacja, "KOM/0001");
                // Picking this material without an identifier is refused with a message. The empty
                // quantity after the next material saves nothing and shows nothing, since only one
                // message is recorded and all lines stay at 0.
                Wpisz(f, "LA0101", "5901234123464");
                Zapisz(f, "1");
                Wpisz(f, "5901234123457");
                Zapisz(f, "");
                Assert.StartsWith("Wymagana jest kontrola identyfikatora.", d.Komunikaty.Single());
                Assert.Equal(new[] { 0m, 0m, 0m }, Linie(f).Select(x => x.ILS));
            }
        }

        [Fact]
        public void KompletacjaIdentyfikatoraZZamowienia()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Kompletacja, "KOM/0001");
                Skanuj(f, "LB0101");
                // An identifier taken from the order brings its own expiry, so the picker is
                // checked but disabled.
                Wpisz(f, "D0001");
                var termin = Erp.Pole<DateTimePicker>(f, "dtpTermin");
                Assert.Equal((false, true), (termin.Enabled, termin.Checked));
                Assert.Equal("Na pozycjach: 5/0[szt]", Erp.Pole<Label>(f, "lInfo").Text);
                Zapisz(f, "2");
                Assert.Empty(d.Komunikaty);
                // The 2 is booked onto the existing line with D0001, so there are still 3 lines.
                Assert.Equal(3, Linie(f).Count);
                Assert.Equal(("2027/06/30", 2m), Linie(f).Where(x => x.SCEAN == "D0001").Select(x => (x.TW, x.ILS)).Single());
            }
        }

        [Fact]
        public void InwentaryzacjaDrugiSkanNaTejSamejPozycjiIEdycjaPozycji()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Inwentaryzacja, "INW/0001");
                // The header's location is shown without being scanned.
                Assert.StartsWith("Lokalizacja: A-01-02\n", Erp.Pole<Label>(f, "lDane").Text);
                Skanuj(f, "5901234123457");
                Zapisz(f, "3");
                Skanuj(f, "5901234123457");
                Zapisz(f, "2");
                Assert.Empty(d.Komunikaty);
                Assert.Equal(2, Linie(f).Count);
                Assert.Equal(("A-01-02", "M001", 5m), Linie(f).Where(x => x.LP == 1).Select(x => (x.LOKZ, x.T, x.ILS)).Single());
                var e = Otworz(TypDokumentu.Inwentaryzacja, "INW/0001", 2);
                Assert.Single(Linie(e));
                Zapisz(e, "28");
                Assert.Equal(new[] { 5m, 28m }, Linie(e).Select(x => x.ILS));
                Assert.Equal("2027/02/15", Linie(e)[1].TW);
            }
        }

        [Fact]
        public void ReorganizacjaPobranie()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Reorganizacja, "REO/0001");
                Skanuj(f, "LA0101");
                Wpisz(f, "5901234123457");
                // Taking 5 of M001 at A-01-01 leaves IL and ILP at 25, while ILS stays at 20.
                Zapisz(f, "5");
                Assert.Empty(d.Komunikaty);
                var p = Linie(f).Single(x => x.LP == 1);
                Assert.Equal(("A-01-01", "M001", 25m, 25m, 20m), (p.LOKZ, p.T, p.IL, p.ILP, p.ILS));
            }
        }

        [Fact]
        public void SpisLokalizacjiNaLokalizacjiNaglowka()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.SpisLokalizacji, "SL/0001");
                // No location is scanned, so the line takes the header's INW-01, and IL, ILP and
                // ILS all equal the 3 counted.
                Wpisz(f, "5901234123457");
                Zapisz(f, "3");
                Assert.Empty(d.Komunikaty);
                var p = Linie(f).Single(x => x.LP == 2);
                Assert.Equal(("INW-01", "M001", 3m, 3m, 3m), (p.LOKZ, p.T, p.IL, p.ILP, p.ILS));
            }
        }

        [Fact]
        public void RozpakowanieZPalety()
        {
            using (new Erp())
            using (var d = Wybor("button2"))
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Rozpakowanie, "ROZ/0001");
                // Location, source pallet and material are scanned, and the line records the
                // pallet with 6 both in ILP and ILS.
                Wpisz(f, "LP0101", "PAL00004", "5901234123488");
                Zapisz(f, "6");
                Assert.Empty(d.Komunikaty);
                var p = Linie(f).Single(x => x.LP == 2);
                Assert.Equal(("PAL00004", "M004", 6m, 6m), (p.PALEAN, p.T, p.ILP, p.ILS));

                // The same material from the same pallet again updates the line, second unit too.
                Wpisz(f, "LP0101", "PAL00004", "5901234123488");
                // The second-unit quantity 1 goes to IL2, and the repeat replaces 6 with 5 instead
                // of adding to it.
                Erp.Pole<TextBox>(f, "tbIlosc2").Text = "1";
                Zapisz(f, "5");
                p = Linie(f).Single(x => x.LP == 2);
                Assert.Equal((5m, 5m, 1m), (p.ILP, p.ILS, p.IL2));

                // 13 cartons of 6 are more than the 72 on the pallet.
                Wpisz(f, "LP0101", "PAL00004", "15901234123485");
                Zapisz(f, "13");
                Assert.Equal("Brak towaru 5901234123488 na palecie PAL00004 lub pobrana ilość jest zbyt duża. ", d.Komunikaty.Single());
                Assert.Equal(5m, Linie(f).Single(x => x.LP == 2).ILP);
            }
        }

        [Fact]
        public void BledneDaneNieSaZapisane()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var wz = Otworz(TypDokumentu.Wydanie, "WZ/0002");
                // Each save below is one failing case. On the issue: a blocked location LC0101;
                // then on LA0101 the invalid quantities 1234567 and 0 and the too large 13; then a
                // material that needs an identifier without one. On the receipts: a missing
                // expiry, and a pallet already on a line.
                Wpisz(wz, "LC0101", "5901234123471");
                Zapisz(wz, "5", new DateTime(2027, 1, 20));
                Wpisz(wz, "LA0101");
                Zapisz(wz, "1234567");
                Zapisz(wz, "0");
                Zapisz(wz, "13");
                Wpisz(wz, "LB0101", "5901234123464");
                Zapisz(wz, "1");
                Assert.Empty(Linie(wz));
                var pz = Otworz(TypDokumentu.Przyjecie, "PZ/0001");
                Wpisz(pz, "LA0101", "5901234123471");
                Zapisz(pz, "1");
                var pal = Otworz(TypDokumentu.Przyjecie, "PZ/0002");
                Wpisz(pal, "LP0103", "PAL00005");
                Zapisz(pal, "1");
                // Messages are cut after their first full stop for comparison. One without a full
                // stop would become empty, since IndexOf gives -1.
                Assert.Equal(new[] { "Lokalizacja jest zablokowana.", "Wprowadziłeś nieprawidłową ilość.", "Wprowadziłeś nieprawidłową ilość.",
                    "Zbyt duża ilość.", "Zeskanuj kod kreskowy identyfikatora.", "Wymagane jest podanie terminu ważności.",
                    "Zeskanowana paleta jest już na pozycji dokumentu." }, d.Komunikaty.Select(k => k.Substring(0, k.IndexOf('.') + 1)));
                // None of the failures added a line to either receipt.
                Assert.Equal(new[] { 2, 1 }, new[] { Linie(pz).Count, Linie(pal).Count });
            }
        }

        [Fact]
        public void IloscZPrzecinkiemWKulturzeZPrzecinkiem()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Przyjecie, "PZ/0001");
                Wpisz(f, "LA0101", "5901234123457");
                var kultura = Thread.CurrentThread.CurrentCulture;
                // pl-PL uses a comma as the decimal separator, so 2,5 must parse as 2.5. The old
                // culture is restored in finally so later tests on this thread keep it.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                try
                {
                    Zapisz(f, "2,5");
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = kultura;
                }
                Assert.Empty(d.Komunikaty);
                Assert.Equal(2.5m, Linie(f).Single(x => x.T == "M001").ILS);
            }
        }

        [Fact]
        public void BladSerweraPrzyZapisiePozycjiJestPokazany()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Przyjecie, "PZ/0001");
                Wpisz(f, "LA0101", "5901234123457");
                // The bad password makes the save fail with 401. It is restored before the server
                // is queried again, and the server must still hold just 2 lines.
                MainForm.myConfig.MyDevice.HttpPass = "zle";
                Zapisz(f, "5");
                MainForm.myConfig.MyDevice.HttpPass = Erp.Haslo;
                Assert.Contains("(401)", d.Komunikaty.Single());
                Assert.Equal(2, Eanp.getDataWs(Erp.Pole<Eann>(f, "naglowek").IDADD).Count);
            }
        }

        [Fact]
        public void KodGS1ZapisanyZPozycja()
        {
            using (new Erp())
            using (var d = Wybor("button2"))
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Inwentaryzacja, "INW/0001");
                // GS1 (AI 15) or the system's conversion code of 10 x M001: the system's.
                Skanuj(f, "15901234123454");
                Assert.Equal("10", Erp.Pole<TextBox>(f, "tbPaczka").Text);
                // The reader ends the batch (AI 10) with a control key; its raw code is the separator.
                Skanuj(f, "0105901234123457" + "17280131" + "10LOT1\u001c" + "3712");
                Wpisz(f, "5901234123457");
                // The 2 entered comes out as 20, matching the pack of 10. The line keeps the GS1
                // text, and each AI is stored as its own record in scan order.
                Zapisz(f, "2");
                Assert.Empty(d.Komunikaty);
                var p = Linie(f).Single(x => x.LP == 1);
                Assert.Equal(20m, p.ILS);
                Assert.NotEqual(string.Empty, p.GS1);
                Assert.Equal(new[] { "01:05901234123457", "17:280131", "10:LOT1", "37:12" }, Magazyn.AppCode.GS1.getDataWs(p.IDADD).Select(g => g.AI + ":" + g.Value));
            }
        }

        [Fact]
        public void MaterialPomijaIdentyfikatorIKodPrzelicznikowyInnegoMaterialu()
        {
            using (new Erp())
            using (var d = Wybor("button2"))
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.Przyjecie, "PZ/0001");
                Wpisz(f, "LA0101", "P0001");
                // P0001 with quantity 0 gives the one message. The M001 saved next carries neither
                // that code nor an expiry: SCEAN is empty and TW is 0000/00/00.
                Zapisz(f, "0");
                Wpisz(f, "5901234123457");
                Zapisz(f, "3");
                Assert.Single(d.Komunikaty);
                var p = Linie(f).Single(x => x.T == "M001" && x.LOKZ == "A-01-01");
                Assert.Equal(("", "0000/00/00", 3m), (p.SCEAN, p.TW, p.ILS));

                // The carton of 10 x M001, then M004: one M004.
                Skanuj(f, "15901234123454");
                // After the carton code of M001 another material is entered, and its line gets 1,
                // not the carton's 10.
                Wpisz(f, "5901234123488");
                Zapisz(f, "1");
                Assert.Equal(1m, Linie(f).Single(x => x.T == "M004" && x.LOKZ == "A-01-01").ILS);
            }
        }

        [Fact]
        public void PrzyjecieMaterialuBezIdentyfikatoraNieDopisujeDoInnegoMaterialu()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                // M001, M005 (it needs an identifier; none scanned) and M001 again at the same
                // place: on a pallet document at a location with identifiers and at one without,
                // and on a plain document.
                foreach (var (sym, lok, kody) in new[] { ("PZ/0002", "P-01-02", new[] { "LP0102", "PAL00003" }),
                    ("PZ/0002", "P-01-01", new[] { "LP0101", "PAL00003" }), ("PZ/0001", "A-01-01", new[] { "LA0101" }) })
                {
                    var f = Otworz(TypDokumentu.Przyjecie, sym);
                    // Each code list is rebuilt with the location, and the pallet where there is
                    // one, in front, so every material is scanned at the same place.
                    Wpisz(f, kody.Concat(new[] { "5901234123457" }).ToArray());
                    Zapisz(f, "2");
                    Wpisz(f, kody.Concat(new[] { "5901234123495" }).ToArray());
                    Zapisz(f, "3");
                    Wpisz(f, kody.Concat(new[] { "5901234123457" }).ToArray());
                    Zapisz(f, "1");
                    // M001 (IDMAT 201) gets 2 + 1 = 3 on one line and M005 (205) keeps its own 3;
                    // the later M001 is never added to M005's line.
                    Assert.Equal(new[] { ("201", 3m), ("205", 3m) }, Linie(f).Where(x => x.LOKZ == lok).Select(x => (x.IDMAT, x.ILS)));
                }
                Assert.Empty(d.Komunikaty);
            }
        }

        [Fact]
        public void KodyBledneNiedozwoloneINieznane()
        {
            using (new Erp())
            using (var d = Wybor("button1"))
            {
                Erp.Zaloguj("ADMIN", "admin");
                var f = Otworz(TypDokumentu.SpisLokalizacji, "SL/0001");
                // A code with a bad checksum, a GS1 code with a bad checksum and a location not
                // allowed on a location count are each refused with a message. F9 then fills the
                // info tree.
                Wpisz(f, "5901234123458", "0105901234123458" + "17280131", "LA0101");
                f.Klawisz(new KeyEventArgs(Keys.F9));
                var drzewo = Erp.Pole<TreeView>(f, "tvInfo");
                Assert.Equal(8, drzewo.Nodes.Count);
                Assert.Equal("Lokalizacja A-01-01", drzewo.Nodes[0].Text);
                Assert.Equal("Lokalizacja", drzewo.Nodes[2].Text);
                // The material typed by its code is accepted. The data label shows the header's
                // INW-01 rather than the refused LA0101, and an empty identifier and pallet.
                Wpisz(f, "M001");
                Assert.Equal("Lokalizacja: INW-01\nMateriał: M001 Mąka pszenna typ 450 1 kg\nIdentyfikator: \nPaleta: ", Erp.Pole<Label>(f, "lDane").Text);
                Assert.Equal(new[] { "Błąd sumy kontrolnej kodu 5901234123458.", "Błąd sumy kontrolnej kodu 010590123412345817280131.",
                    "Kodu LA0101 nie można skanować na tym dokumencie (Spis)." }, d.Komunikaty);
            }
        }

        [Fact]
        public void NoweRozpakowanieNaPaleteNaglowka()
        {
            using (new Erp())
            using (var d = new Dialogi())
            {
                Erp.Zaloguj("ADMIN", "admin");
                var s = new DokumentRozpakowanie();
                // A new unpacking header to pallet PAL00005 at P-01-03 is saved through the editor
                // and becomes ROZ/0002 in MG02.
                using (var n = new NaglowekForm(new Eann(s), s))
                {
                    Erp.Pole<TextBox>(n, "tbPalean").Text = "PAL00005";
                    Erp.Pole<TextBox>(n, "tbLokInw").Text = "P-01-03";
                    n.Zapisz();
                }
                var f = Otworz(TypDokumentu.Rozpakowanie, "ROZ/0002");
                Assert.Equal("MG02", Erp.Pole<Eann>(f, "naglowek").MAG);
                // Material taken from PAL00001 goes onto the header's pallet, so the line has
                // PAL00001 as its source and PAL00005 as its target.
                Wpisz(f, "LP0101", "PAL00001", "5901234123457");
                Zapisz(f, "5");
                Assert.Equal(new[] { "Dokument ROZ/0002 został zapisany." }, d.Komunikaty);
                var p = Linie(f).Single();
                Assert.Equal(("PAL00001", "PAL00005", 5m), (p.PALEAN, p.PALDOEAN, p.ILS));
            }
        }
    }
}
