/*
 * Drives the document-list form and its header editor end to end for several document types. It
 * checks which headers get created, what state and fields they end up with, which buttons are
 * enabled, which messages are shown and what the server logs. Each test logs in on a fresh Erp,
 * opens a DokumentyForm and scripts every window through a Dialogi. The Inne handler answers the
 * forms the list opens, mostly the header editor, which it saves, while Komunikaty keeps the shown
 * message texts in order. Rows are read and chosen through the grid dataGrid1, and server state is
 * read back with a raw query through WebRest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvviRio.AppCode.Common;
using EvviRio.AppCode.TransportLayer;
using EvviRio.Forms;
using EvviRio.Models;
using Xunit;

namespace EvviRio.Tests
{
    public class DokumentyTests
    {
        [Fact]
        public void NaglowekZEdytoraJestRozpoczynanyKonczonyIUsuwany()
        {
            // Both the Erp and the Dialogi outlive the form's own using block, so the messages and
            // the server log can still be checked after the form is disposed.
            using (Zaloguj())
            using (var d = new Dialogi())
            {
                using (var f = new DokumentyForm(TypDokumentu.Przyjecie))
                {
                    f.Show();
                    Assert.Equal("Przyjęcia", f.Text);
                    // The handler saves the header editor as filled in and closes anything else so
                    // no modal window blocks the test. The notes form gets a text with a
                    // backslash, so the notes must reach TXT1 unchanged.
                    d.Inne = o =>
                    {
                        if (o is NaglowekForm n)
                            n.Zapisz();
                        else if (o is UwagiForm u)
                        {
                            u.textBox1.Text = "Uwagi\\do dostawy";
                            Erp.Klik(u.Controls.OfType<ImageButtonText>().Single(b => b.Text == "Zapisz"));
                        }
                        else
                            o.Close();
                    };

                    // Nowy opens the header editor, and its save adds the next receipt symbol
                    // after PZ/0003. The new row becomes current with state O and contractor K001.
                    f.Nowy();
                    Eann nowy = Wybrany(f);
                    Assert.Equal(new[] { "PZ/0004", "O", "K001" }, new[] { nowy.SYM, nowy.STAN, nowy.KODKH });
                    // Otworz asks whether to start editing; once the question is accepted the
                    // state moves from O to R.
                    f.Otworz();
                    Assert.Equal("R", Wybrany(f).STAN);
                    // With notes display on, Gotowe opens the notes form before finishing, which
                    // is how the notes reach TXT1 together with state Z.
                    MainForm.myConfig.MySession.MyMeritDeviceConfig.WyswietlanieUwag = true;
                    f.Gotowe();
                    Assert.Equal(("Z", "Uwagi\\do dostawy"), (Wybrany(f).STAN, Wybrany(f).TXT1));
                    Assert.False(Przycisk(f, "bUsun").Enabled);

                    // A second new header, PZ/0005, is deleted at once; the grid's list must drop
                    // it and keep PZ/0004.
                    f.Nowy();
                    f.Usun();
                    Assert.DoesNotContain(Lista(f), e => e.SYM == "PZ/0005");
                    Assert.Contains(Lista(f), e => e.SYM == "PZ/0004");
                }
                // These are all messages of the scenario in order: save, start and finish
                // questions for PZ/0004, then save, delete question and delete notice for PZ/0005.
                // The state changes show that the questions were accepted.
                Assert.Equal(new[]
                {
                    "Dokument PZ/0004 został zapisany.", "Czy rozpocząć edycję dokumentu PZ/0004?",
                    "Czy zakończyć edycję dokumentu PZ/0004?", "Dokument PZ/0005 został zapisany.",
                    "Dokument PZ/0005 zostanie bezpowrotnie usunięty, czy kontynuować ?", "Dokument PZ/0005 został usunięty.",
                }, d.Komunikaty);
                // Sql returns the query's data as one string, so each expected log entry is
                // checked as a substring of it.
                string dziennik = Sql("select OPIS from LOG where TYP = 'OperacjaNaglowek' order by ID");
                foreach (var wpis in new[] { "Zapisano nagłówek 1011", "Rozpoczęto dokument PZ/0004", "Zakończono dokument PZ/0004", "Usunięto dokument PZ/0005" })
                    Assert.Contains(wpis, dziennik);
            }
        }

        [Fact]
        public void KafelekOtwieraDokumentyIOdswiezaLicznik()
        {
            // Showing the main form opens the login form first, and this first Inne handler logs
            // in as ADMIN through it.
            using (new Erp())
            using (var d = new Dialogi { Inne = o => Erp.Zaloguj("ADMIN", "admin", (LoginForm)o) })
            using (var main = new MainForm())
            {
                main.Show();
                var przyjecie = main.Controls.OfType<ImageButtonText>().Single(b => b.Text == "Przyjęcie");
                Assert.Equal("[1/3]", przyjecie.Tag);
                d.Inne = o =>
                {
                    if (o is NaglowekForm n)
                        n.Zapisz();
                    else
                    {
                        ((DokumentyForm)o).Nowy();
                        o.Close();
                    }
                };
                // Clicking the tile opens the list, where the handler adds one header through the
                // saved editor and closes the list. The tile's counter is refreshed on return, 3
                // becoming 4, and the click is logged as a menu action.
                Erp.Klik(przyjecie);
                Assert.Equal("[1/4]", przyjecie.Tag);
                Assert.Contains("Przyjęcie", Sql("select OPIS from LOG where TYP = 'AkcjaMenu'"));
            }
        }

        [Fact]
        public void WewnetrznyIZewnetrznyKontrahentZamowienieZlecenie()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            {
                using (var f = new DokumentyForm(TypDokumentu.Wydanie))
                {
                    f.Show();
                    // The contractor is found by typing part of its name and searching, then the
                    // second entry of each order list is picked. The saved header gets K003,
                    // ZS/0002, ZP/0001 and kind Z, which the strategy reports as external.
                    d.Inne = o =>
                    {
                        Erp.Pole<TextBox>(o, "tbKh").Text = "społem";
                        ((NaglowekForm)o).SzukajKh();
                        Erp.Pole<ComboBox>(o, "cbZam").SelectedIndex = 1;
                        Erp.Pole<ComboBox>(o, "cbZlec").SelectedIndex = 1;
                        ((NaglowekForm)o).Zapisz();
                    };
                    f.Nowy();
                    Eann z = Wybrany(f);
                    Assert.Equal(new[] { "K003", "ZS/0002", "ZP/0001", "Z" }, new[] { z.KODKH, z.SYMZAM, z.SYMZL, z.RODZ });
                    Assert.Equal(RodzajDokumentu.Zewnetrzny, z.GetTypComplex().RodzajDokumentu);

                    // Choosing internal clears the contractor and order ids, puts the fixed name
                    // Wewnętrzny in KH and sets kind W.
                    d.Inne = o =>
                    {
                        Erp.Pole<RadioButton>(o, "rbWewnetrzny").Checked = true;
                        ((NaglowekForm)o).Zapisz();
                    };
                    f.Nowy();
                    Eann w = Wybrany(f);
                    Assert.Equal(new[] { "Wewnętrzny", "", "", "W" }, new[] { w.KH, w.IDKH, w.IDZAM, w.RODZ });
                    Assert.Equal(RodzajDokumentu.Wewnetrzny, w.GetTypComplex().RodzajDokumentu);
                }

                // This is declared outside the handler so the enabled states read inside the
                // editor are still there after it closes.
                bool[] dostepne = null;
                using (var f = new DokumentyForm(TypDokumentu.Inwentaryzacja))
                {
                    f.Show();
                    // An inventory header offers neither the external option nor a contractor or
                    // production order, but allows the pallet box. It is saved as internal, W.
                    d.Inne = o =>
                    {
                        dostepne = new[] { "rbZewnetrzny", "cbKh", "cbZlec", "cbPaletowe" }.Select(c => Erp.Pole<Control>(o, c).Enabled).ToArray();
                        ((NaglowekForm)o).Zapisz();
                    };
                    f.Nowy();
                    Assert.Equal(new[] { false, false, false, true }, dostepne);
                    Assert.Equal("W", Wybrany(f).RODZ);
                }

                // No contractor or order to choose: the strategy's question before the editor.
                var s = new DokumentInwentaryzacja(false) { CzyOknoWyboruKhZlec = false };
                // The queued Nie declines the start question, so the first Pokaz does not end with
                // OK; the second gets the question accepted and returns OK.
                d.Odpowiedzi.Enqueue("Nie");
                using (var n = new NaglowekForm(new Eann(s), s))
                    Assert.NotEqual(DialogResult.OK, n.Pokaz());
                using (var n = new NaglowekForm(new Eann(s), s))
                    Assert.Equal(DialogResult.OK, n.Pokaz());
                // There are three start questions: one from the Nowy on the inventory list above
                // and one from each Pokaz.
                Assert.Equal(3, d.Komunikaty.Count(k => k.StartsWith("Czy rozpocząć inwentaryzację?")));
                Assert.Equal(3, Eann.getDataWs(TypDokumentu.Inwentaryzacja, false).Count);
            }
        }

        [Fact]
        public void PaletoweIPolaRozpakowaniaISpisu()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            {
                bool poczatkowo = false;
                using (var f = new DokumentyForm(TypDokumentu.Przyjecie))
                {
                    f.Show();
                    // Checking the pallet box on a receipt yields kind ZP in warehouse MG02 and a
                    // strategy that reports the document as a pallet one.
                    d.Inne = o =>
                    {
                        Erp.Pole<CheckBox>(o, "cbPaletowe").Checked = true;
                        ((NaglowekForm)o).Zapisz();
                    };
                    f.Nowy();
                    Eann p = Wybrany(f);
                    Assert.True(p.paletowe);
                    Assert.Equal(new[] { "ZP", "MG02" }, new[] { p.RODZ, p.MAG });
                    Assert.True(p.GetTypComplex().CzyDokumentJestPaletowy);

                    // The editor of PZ/0002 must open with the pallet box already checked.
                    Wybierz(f, "PZ/0002");
                    d.Inne = o =>
                    {
                        poczatkowo = Erp.Pole<CheckBox>(o, "cbPaletowe").Checked;
                        o.Close();
                    };
                    f.Edytuj();
                    Assert.True(poczatkowo);
                }

                // For unpacking and then location count, this collects whether the pallet field,
                // inventory location and pallet box are visible and enabled. The six expected
                // flags say unpacking offers pallet and location, location count only the
                // location, and neither offers the pallet box.
                var widoczne = new List<bool>();
                foreach (var typ in new[] { TypDokumentu.Rozpakowanie, TypDokumentu.SpisLokalizacji })
                    using (var f = new DokumentyForm(typ))
                    {
                        f.Show();
                        d.Inne = o =>
                        {
                            widoczne.AddRange(new[] { "tbPalean", "tbLokInw", "cbPaletowe" }.Select(c => Erp.Pole<Control>(o, c).Visible && Erp.Pole<Control>(o, c).Enabled));
                            // The pallet is filled only where its field is shown, so only the
                            // unpacking header stores PAL00005. Both keep P-01-03 and neither is a
                            // pallet document.
                            Erp.Pole<TextBox>(o, "tbPalean").Text = Erp.Pole<TextBox>(o, "tbPalean").Visible ? "PAL00005" : string.Empty;
                            Erp.Pole<TextBox>(o, "tbLokInw").Text = "P-01-03";
                            ((NaglowekForm)o).Zapisz();
                        };
                        f.Nowy();
                        Assert.Equal(typ == TypDokumentu.Rozpakowanie ? "PAL00005" : "", Wybrany(f).PALEAN);
                        Assert.Equal("P-01-03", Wybrany(f).LOK_INW);
                        Assert.False(Wybrany(f).paletowe);
                    }
                Assert.Equal(new[] { true, true, false, false, true, false }, widoczne);
            }
        }

        [Fact]
        public void TrzyRodzajeReorganizacji()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            {
                // Two headers are saved directly, one with only an inventory location and one with
                // only a pallet. Together with the existing first row and a new plain header from
                // the editor, the list shows the reorganisation type derived from these two
                // fields.
                var reo = new DokumentReorganizacja(false);
                new Eann(reo) { LOK_INW = "INW-01", PALEAN = "" }.Save(false);
                new Eann(reo) { LOK_INW = "", PALEAN = "PAL00005" }.Save(false);
                using (var f = new DokumentyForm(TypDokumentu.Reorganizacja))
                {
                    f.Show();
                    d.Inne = o => ((NaglowekForm)o).Zapisz();
                    f.Nowy();
                    Assert.Equal(
                        new[] { TypReorganizacji.Zwykla, TypReorganizacji.LokalizacjaInwentaryzacyjna, TypReorganizacji.Rozpakowanie, TypReorganizacji.Zwykla },
                        Lista(f).Select(e => ((DokumentReorganizacja)e.GetTypComplex()).typReorganizacji).ToArray());
                }
            }
        }

        [Fact]
        public void EdycjaIUsuwanieWedlugStanuZamowieniaIPozycji()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            {
                using (var f = new DokumentyForm(TypDokumentu.Przyjecie))
                {
                    f.Show();
                    // This records the enabled state of edit, delete, open and finish for each
                    // seeded receipt. PZ/0001 cannot be edited, PZ/0002 allows all four, and the
                    // finished PZ/0003 allows none.
                    var stan = new Dictionary<string, bool[]>();
                    foreach (var sym in new[] { "PZ/0001", "PZ/0002", "PZ/0003" })
                    {
                        Wybierz(f, sym);
                        stan[sym] = new[] { "bEdytuj", "bUsun", "bOtworz", "bGotowe" }.Select(b => Przycisk(f, b).Enabled).ToArray();
                    }
                    Assert.Equal(new[] { false, true, true, true }, stan["PZ/0001"]);
                    Assert.Equal(new[] { true, true, true, true }, stan["PZ/0002"]);
                    Assert.Equal(new[] { false, false, false, false }, stan["PZ/0003"]);

                    // Delete is enabled on PZ/0001, but the delete itself refuses a header that
                    // has lines and reports their count, 2. The row stays on the list.
                    Wybierz(f, "PZ/0001");
                    f.Usun();
                    Assert.Equal("Dokument PZ/0001 ma pozycje (2) i nie może zostać usunięty.", d.Komunikaty.Last());
                    Assert.Contains(Lista(f), e => e.SYM == "PZ/0001");
                }
                using (var f = new DokumentyForm(TypDokumentu.Kompletacja))
                {
                    f.Show();
                    // On the picking list, new, edit and delete are disabled and only open is
                    // enabled.
                    Assert.Equal(new[] { false, false, false, true }, new[] { "bNowy", "bEdytuj", "bUsun", "bOtworz" }.Select(b => Przycisk(f, b).Enabled));
                }
            }
        }

        [Fact]
        public void SiatkaPoUsunieciuWybranegoOstatniegoWierszaPrzyjmujeKlikniecie()
        {
            using (Zaloguj())
            using (var d = new Dialogi { Inne = o => ((NaglowekForm)o).Zapisz() })
            using (var f = new DokumentyForm(TypDokumentu.Wydanie))
            {
                f.Show();
                // The new issue header is the last and current row when it is deleted; a click on
                // row 0 must still make WZ/0001 current.
                f.Nowy();
                f.Usun();
                Erp.KlikWiersz(Grid(f), 0);
                Assert.Equal("WZ/0001", Wybrany(f).SYM);
            }
        }

        [Fact]
        public void PoprawionyNaglowekPaletowyPozostajePaletowy()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            using (var f = new DokumentyForm(TypDokumentu.Inwentaryzacja))
            {
                f.Show();
                d.Inne = o =>
                {
                    Erp.Pole<CheckBox>(o, "cbPaletowe").Checked = true;
                    ((NaglowekForm)o).Zapisz();
                };
                // The header is first saved as a pallet inventory, kind WP. Saving it again
                // without touching the box must keep WP.
                f.Nowy();
                d.Inne = o => ((NaglowekForm)o).Zapisz();
                f.Edytuj();
                Assert.Equal("WP", Wybrany(f).RODZ);
            }
        }

        [Fact]
        public void BladSerweraPrzyZapisieRozpoczeciuIUsuwaniuNaglowkaJestPokazany()
        {
            using (Zaloguj())
            using (var d = new Dialogi())
            using (var f = new DokumentyForm(TypDokumentu.Przyjecie))
            {
                f.Show();
                var pz = new DokumentPZ(false);
                using (var n = new NaglowekForm(new Eann(pz), pz))
                {
                    // A bad password makes the server answer 401. The header save shows that
                    // message and the editor does not end with OK.
                    MainForm.myConfig.MyDevice.HttpPass = "zle";
                    n.Zapisz();
                    MainForm.myConfig.MyDevice.HttpPass = Erp.Haslo;
                    Assert.NotEqual(DialogResult.OK, n.DialogResult);
                }
                // Open and delete each run on PZ/0002 with the bad password after their question
                // is accepted. The password is restored before Wczytaj so the reload shows what
                // the server really holds.
                foreach (Action akcja in new Action[] { f.Otworz, f.Usun })
                {
                    Wybierz(f, "PZ/0002");
                    MainForm.myConfig.MyDevice.HttpPass = "zle";
                    akcja();
                    MainForm.myConfig.MyDevice.HttpPass = Erp.Haslo;
                    f.Wczytaj();
                }
                // Messages containing (401) are folded to 401 for comparison. Afterwards no state
                // has changed and PZ/0002 is still on the list, open.
                Assert.Equal(new[]
                {
                    "401", "Czy rozpocząć edycję dokumentu PZ/0002?", "401",
                    "Dokument PZ/0002 zostanie bezpowrotnie usunięty, czy kontynuować ?", "401",
                }, d.Komunikaty.Select(k => k.Contains("(401)") ? "401" : k));
                Assert.Equal(new[] { "PZ/0001 O", "PZ/0002 O", "PZ/0003 Z" }, Lista(f).Select(e => e.SYM + " " + e.STAN));
            }
        }

        /// <summary>
        /// A fresh stand-in with ADMIN logged in.
        /// </summary>
        private static Erp Zaloguj()
        {
            var erp = new Erp();
            Erp.Zaloguj("ADMIN", "admin");
            return erp;
        }

        /// <summary>
        /// Erp.Pole reaches a member of the given object by name; the list's grid is dataGrid1.
        /// </summary>
        private static DataGrid Grid(DokumentyForm f) => Erp.Pole<DataGrid>(f, "dataGrid1");

        /// <summary>
        /// The cast expects the grid's DataSource to be a List&lt;Eann&gt;.
        /// </summary>
        private static List<Eann> Lista(DokumentyForm f) => (List<Eann>)Grid(f).DataSource;

        private static Eann Wybrany(DokumentyForm f) => Grid(f).GetCurrent<Eann>();

        /// <summary>
        /// FindIndex gives -1 for a symbol that is not on the list.
        /// </summary>
        private static void Wybierz(DokumentyForm f, string sym) => Grid(f).CurrentRowIndex = Lista(f).FindIndex(e => e.SYM == sym);

        private static ImageButtonText Przycisk(DokumentyForm f, string nazwa) => Erp.Pole<ImageButtonText>(f, nazwa);

        private static string Sql(string sql)
        {
            // This runs raw SQL through the REST procedure call and returns the data of its
            // response as text.
            var w = new WebRest();
            return w.GetResponseRq(w.CallPrcQuery(sql)).q1.data.ToString();
        }
    }
}
