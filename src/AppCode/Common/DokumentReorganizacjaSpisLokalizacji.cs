/*
 * Drives a location stock-take document ("Spis") built on the reorganisation document base. The
 * constructor sets its type, a few UI flags and the fields shown for a line. RealizacjaPozycji
 * finds or creates a line in NaglowekDokumentu.Pozycje for each confirmed scan, chosen by the full
 * document type, saves it and then always passes the result to GS1Save. VerifyAll swaps the base
 * stock messages for VeryfyStanMag, which checks the requested quantity against stock fetched
 * through Stan.getDataWs, but only for non-pallet types with an identifier. Each requested
 * quantity is Ilosc_biez times Ilosc_paczka, and both are parsed from text with decimal.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRio.Models;
using EvviRio.AppCode.Controls.Code;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// Stock-take variant of DokumentReorganizacja. It overrides the line label, verification and
    /// line realisation, and relies on the inherited AddEanp, UpdateEanp, GS1Save,
    /// NaglowekDokumentu and typReorganizacji.
    /// </summary>
    public class DokumentReorganizacjaSpisLokalizacji : DokumentReorganizacja
    {
        /// <summary>
        /// The base constructor gets false and TypReorganizacji.LokalizacjaInwentaryzacyjna. The
        /// body then only assigns members not declared in this class, so it runs after the base has
        /// set up.
        /// </summary>
        public DokumentReorganizacjaSpisLokalizacji()
            : base(false, TypReorganizacji.LokalizacjaInwentaryzacyjna)
        {
            this.TypDokuemntu = TypDokumentu.SpisLokalizacji;
            this.DisplayDocName = "Spis";

            CzyOknoWyboruKhZlec = true;

            CzyMoznaEdytowac_Palete = false;

            WyswietlacOpcjePopUp_ukryjZrealizowanePozycje = false;
            // Each FieldDetail ties a column of a line (ColName) to a label. All of them except
            // Helper_1 set DisplayEmpty to false, so the quantity row is the only one left at the
            // FieldDetail default.
            DetailEanp = new FieldDef
                 {
                     fields = new List<FieldDetail>()
                     {
                        new FieldDetail{
                          ColName = "T",
                          Label = "Kod: ",
                          DisplayEmpty = false                          
                        },
                         new FieldDetail{
                          ColName = "TNAZ",
                          Label = "Nazwa: ",
                          DisplayEmpty = false                          
                        },
                        new FieldDetail{
                          ColName = "Helper_1",
                          Label = "Ilość:",
                        },
                        new FieldDetail{
                          ColName = "TW",
                          Label = "Termin: ",
                          DisplayEmpty = false                                                                  
                        },
                        new FieldDetail{
                          ColName = "LOKZ",
                          Label = "Lok z: ",
                          DisplayEmpty = false                          
                        },
                        new FieldDetail{
                          ColName = "LOKDO",
                          Label = "Lok do: ",
                          DisplayEmpty = false                          
                        },
                        new FieldDetail{
                          ColName = "SCEAN",
                          Label = "Identyfikator: ",
                          DisplayEmpty = false
                        }
                     }
                 };

            this.Przyciski.Pozycje.Edytuj = new ButtonsDesc { Enabled = true, Text = "Popraw" };
        }
        /// <summary>
        /// Returns an empty string whatever the lines and edit data are, so no summary label is
        /// built for this document.
        /// </summary>
        internal override string SetPozLabelInfo(List<Eanp> poz, EditData edt)
        {
            return string.Empty;
        }
        internal override List<Weryfikacja> VerifyAll(EditData editData)
        {
            // Starts from the full base verification list, which is then filtered below.
            List<Weryfikacja> lw = base.VerifyAll(editData);

            // Removes every base result whose upper-cased message contains "STAN". The match is on
            // text alone, so any message with that substring is dropped, not only stock messages.
            // The filtered copy is a new list, so the base list itself is untouched.
            var ret = lw.Where(c => c.Message.ToUpper().Contains("STAN") == false).ToList();
            // The stock check runs only when Error() on the filtered list reports no error. Its
            // result is appended even when it is Ok, so a passing check adds an entry with an
            // empty message.
            if (!ret.Error()) ret.Add(VeryfyStanMag(editData));

            return ret;
        }
        /// <summary>
        /// Checks the scanned quantity against the stock of the scanned identifier. The current
        /// stock is taken as ILD of the first Stan entry plus the IL already on matching lines, and
        /// the demand as their ILS plus the new quantity. Both handled cases run the same code,
        /// including the location filter.
        /// </summary>
        Weryfikacja VeryfyStanMag(EditData editData)
        {
            // Starts as success with an empty message. A type not handled by the switch, such as
            // any pallet type, returns this unchanged and passes.
            Weryfikacja w = new Weryfikacja { Ok = true, Message = string.Empty };
            switch (editData.GetFullTypes(NaglowekDokumentu).Value)
            {
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                    {
                        // Only the first returned entry's ILD is used below, even if several
                        // entries come back.
                        List<Stan> stan = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann);
                        // Lines are matched on SCEAN and on their location id IDLOKZ.
                        // Every matched line has the same SCEAN, so grouping gives at most one
                        // group, and First() is the total for the identifier.
                        var ilpx = from r in NaglowekDokumentu.Pozycje.Where(x => { return x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD; }) group r by r.SCEAN into g select new { SumIl = g.Sum(x => x.IL), SumIls = g.Sum(x => x.ILS) };

                        // An empty stock list fails the check whatever the quantity is.
                        if (stan.Any())
                        {
                            if (ilpx.Any())
                            {
                                // Example: ILD 10, matching lines summing IL 4 and ILS 4, and a
                                // scan of 3 x 4 = 12. Then 10 + 4 = 14 is less than 4 + 12 = 16,
                                // so the check fails. A non-numeric Ilosc_biez or Ilosc_paczka
                                // makes decimal.Parse throw instead of failing the check.
                                if (stan.First().ILD + ilpx.First().SumIl < ilpx.First().SumIls + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)))
                                {
                                    w.Ok = false;
                                    // The stock figure in the message is ILD plus SumIl, the same
                                    // left side as the test. "w realizacji" is the new quantity
                                    // and "zrealizowano" is SumIls.
                                    w.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + (stan.First().ILD + ilpx.First().SumIl).ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString() + "\nzrealizowano: " + ilpx.First().SumIls.ToString();
                                }
                            }
                            else
                            {
                                // With no matching lines yet, the new quantity alone is compared
                                // with ILD. For example, ILD 5 with a scan of 2 x 3 = 6 fails
                                // because 5 < 6.
                                if (stan.First().ILD < (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)))
                                {
                                    w.Ok = false;
                                    w.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + stan.First().ILD.ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString();
                                }
                            }

                        }
                        else
                        {
                            w.Ok = false;
                            w.Message = "Brak stanu magazynowego!";
                        }
                        break;
                    }
                // Same computation and messages as NiePal_Iden_Lokal, including the filter on
                // IDLOKZ equal to Lokalizacja.IDADD.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    {
                        List<Stan> stan = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann);
                        // The same grouping as above: at most one group, holding the IL and ILS
                        // totals for the identifier at this location.
                        var ilpx = from r in NaglowekDokumentu.Pozycje.Where(x => { return x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD; }) group r by r.SCEAN into g select new { SumIl = g.Sum(x => x.IL), SumIls = g.Sum(x => x.ILS) };

                        if (stan.Any())
                        {
                            if (ilpx.Any())
                            {
                                if (stan.First().ILD + ilpx.First().SumIl < ilpx.First().SumIls + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)))
                                {
                                    w.Ok = false;
                                    w.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + (stan.First().ILD + ilpx.First().SumIl).ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString() + "\nzrealizowano: " + ilpx.First().SumIls.ToString();
                                }
                            }
                            else
                            {
                                if (stan.First().ILD < (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)))
                                {
                                    w.Ok = false;
                                    w.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + stan.First().ILD.ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString();
                                }
                            }
                        }
                        else
                        {
                            w.Ok = false;
                            w.Message = "Brak stanu magazynowego!";
                        }
                        break;

                    }

            }

            return w;

        }
        /// <summary>
        /// Records one scan on the document. For a fresh scan it looks for an existing line that
        /// matches on location, term TW and order ZLEAN, plus pallet, identifier or material
        /// depending on the full type. A match is updated and saved, otherwise AddEanp adds a new
        /// line. An edited line goes to UpdateEanp. The result of the save, add or update becomes
        /// the returned verification.
        /// </summary>
        internal override Weryfikacja RealizacjaPozycji(EditData editData)
        {
            // Unlike VeryfyStanMag, no message is set here. A type with no case below returns this
            // Ok result with nothing saved.
            Weryfikacja w = new Weryfikacja { Ok = true };
            Eanp p;
            PelnyTypDokumentu typ = editData.GetFullTypes(NaglowekDokumentu).Value;
            // Read once and handed, with the GS1 hash, to the First overload that picks among the
            // candidate lines.
            bool ObslugaGs1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;

            IOrderedEnumerable<Eanp> pozenumerable;
            switch (typ)
            {
                // Pallet cases match the scanned pallet against either PAL or PALEAN of a line,
                // with no identifier or material filter.
                case PelnyTypDokumentu.Pal_Iden_Lokal:
                    // Only an unedited scan searches for a line. Any other edit mode updates
                    // through UpdateEanp.
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        // Ascending ILS puts the lines with the smallest realised quantity first
                        // in the candidates.
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                                x.ZLEAN == editData.Zlecenie
                        ) orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            // This First takes the GS1 flag and hash, so it is an overload and not
                            // the plain LINQ First.
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Pallet types replace ILP with the scanned quantity instead of adding
                            // to it. A line at ILP 10 scanned again as 4 x 1 ends at 4.
                            p.ILP = (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            // Except for Rozpakowanie, ILS and IL are set to ILP, so the line
                            // counts as fully realised at the scanned quantity.
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            // Caps ILS at ILP. After the branch above this changes nothing, so it
                            // only matters for Rozpakowanie. There, an ILS of 8 with a new ILP of
                            // 5 becomes 5.
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;

                            // The hash of the scanned GS1 list is stored on the line before Save,
                            // so it is saved with the quantities.
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            // With no line matching all the filters, the base AddEanp builds a new
                            // line from editData.
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        // The edit path passes the whole line list and editData to UpdateEanp and
                        // does no search here.
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Same search and update as Pal_Iden_Lokal, still filtered on Lokalizacja.IDADD
                // despite the type name.
                case PelnyTypDokumentu.Pal_Iden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                                x.ZLEAN == editData.Zlecenie
                            )
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            p.ILP = (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Same as the other pallet cases: the scanned pallet, location, term and order
                // decide the line.
                case PelnyTypDokumentu.Pal_BezIden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                                x.ZLEAN == editData.Zlecenie
                            )
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            p.ILP = (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;

                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Non-pallet identifier case: a scan first looks for a line already holding this
                // identifier in SCEAN.
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.SCEAN == editData.KodK.EAN &&
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                x.ZLEAN == editData.Zlecenie)
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Non-pallet types add the scan to ILP. ILP 6 plus a scan of 2 x 5
                            // gives 16, and outside Rozpakowanie ILS and IL become 16 too.
                            p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            // Fallback: a line for the same material KTM whose SCEAN is still
                            // empty can take this identifier.
                            pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.T == editData.Material.KTM &&
                                 x.SCEAN == String.Empty &&
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                x.ZLEAN == editData.Zlecenie)
                                             orderby x.ILS select x);
                            if (pozenumerable.Any())
                            {
                                p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                // Writes the scanned identifier onto the line, or an empty string
                                // when KodK is null. Later scans of the same identifier then find
                                // the line in the first search.
                                p.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                                if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                                {
                                    p.ILS = p.ILP;
                                    p.IL = p.ILP;
                                }
                                p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                                p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                w = p.Save().Weryfikuj();
                            } else
                            {
                                // No line for the identifier and no empty line for the material,
                                // so a new line is added.
                                w = AddEanp(editData).Weryfikuj();
                            }
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Same pallet matching as the other pallet types; a new line is added when nothing
                // matches.
                case PelnyTypDokumentu.Pal_BezIden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                                x.ZLEAN == editData.Zlecenie)
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            p.ILP = (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Without an identifier, lines are matched by material T against Material.KTM and
                // quantities are added to ILP.
                case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.T == editData.Material.KTM &&
                            x.IDLOKZ == editData.Lokalizacja.IDADD &&
                            x.TW == editData.Tw_biez &&
                            x.ZLEAN == editData.Zlecenie
                        )
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Accumulates like the identifier case, so repeated scans of the same
                            // material at one location and term add up on one line.
                            p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Same material-based accumulation as NiePal_BezIden_Lokal, also filtered on
                // Lokalizacja.IDADD.
                case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.T == editData.Material.KTM &&
                            x.IDLOKZ == editData.Lokalizacja.IDADD &&
                            x.TW == editData.Tw_biez &&
                            x.ZLEAN == editData.Zlecenie
                        )
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            w = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
                // Same two-step search as NiePal_Iden_Lokal: first by identifier, then an
                // empty-SCEAN line of the same material.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.SCEAN == editData.KodK.EAN &&
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                 x.ZLEAN == editData.Zlecenie
                                  )
                                         orderby x.ILS select x);
                        if (pozenumerable.Any())
                        {
                            p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                            if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                            {
                                p.ILS = p.ILP;
                                p.IL = p.ILP;
                            }
                            p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                            p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            w = p.Save().Weryfikuj();
                        } else
                        {
                            // Only lines with an empty SCEAN qualify, so a line already given
                            // another identifier is never taken over.
                            pozenumerable = (from x in NaglowekDokumentu.Pozycje.Where(x =>
                                x.T == editData.Material.KTM &&
                                x.SCEAN == String.Empty &&
                                x.IDLOKZ == editData.Lokalizacja.IDADD &&
                                x.TW == editData.Tw_biez &&
                                x.ZLEAN == editData.Zlecenie)
                                             orderby x.ILS select x);
                            if (pozenumerable.Any())
                            {
                                p = pozenumerable.First(ObslugaGs1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                p.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                p.ILP = (p.ILP + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)));
                                if (typReorganizacji != TypReorganizacji.Rozpakowanie)
                                {
                                    p.ILS = p.ILP;
                                    p.IL = p.ILP;
                                }
                                p.ILS = (p.ILS > p.ILP) ? p.ILP : p.ILS;
                                p.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                w = p.Save().Weryfikuj();
                            } else
                            {
                                w = AddEanp(editData).Weryfikuj();
                            }
                        }
                    }
                    else
                    {
                        w = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    break;
            }
            // Runs after every branch, including failed saves and types with no case, and receives
            // the result w.
            GS1Save(editData, w);
            return w;
        }
    }
}
