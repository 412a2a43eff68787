/*
 * Configures a sales-order document of type Kompletacja, pallet or not, and supplies its
 * verification chain and the logic that books scanned quantities into its positions. VerifyAll
 * runs the base checks first. For non-pallet documents it then adds VerifyKTM, VerifyTW and the
 * stock and position-quantity checks chosen by device-config flags; for pallet documents it adds
 * VerifyPaletaNaPoz. The stock and quantity checks switch on the full type from
 * editData.GetFullTypes and compare Ilosc_biez times Ilosc_paczka with stock rows from
 * Stan.getDataWs, or with position sums from NaglowekDokumentu.Pozycje or Eanp.getDataWs.
 * RealizacjaPozycji then raises ILS on a matching position, adds a new one, or updates the edited
 * one, and hands the outcome to GS1Save, while SetPozLabelInfo and SetShow derive label text,
 * visibility and ARR markers from the same positions.
 */
using System.Collections.Generic;
using System.Linq;
using EvviRio.Models;
using EvviRio.AppCode.Controls.Code;

namespace EvviRio.AppCode.Common {
        /// <summary>
        /// Every method below reads the current document through NaglowekDokumentu: its paletowe
        /// flag picks the verification path, its Pozycje list is the in-memory set of positions
        /// that checks and bookings search, and its IDADD keys the web-service read of positions.
        /// </summary>
        public class DokumentKompletacja : DokumentComplex {
            /// <summary>
            /// Pair of totals for one group of positions: SumIl is the sum of IL and SumIls the sum
            /// of ILS over the group. Setters are private, so a value is fixed once built; every
            /// grouping in this class builds it with GroupBy on SCEAN.
            /// </summary>
            private class SumaIlosci {
                public SumaIlosci(decimal sumIl, decimal sumIls) {
                    SumIl = sumIl;
                    SumIls = sumIls;
                }
                public decimal SumIl { get; private set; }
                public decimal SumIls { get; private set; }
            }
            /// <summary>
            /// czyPaletowe is stored in CzyDokumentJestPaletowy, but VerifyAll branches on
            /// NaglowekDokumentu.paletowe, the flag of the loaded header, not on this constructor
            /// argument.
            /// </summary>
            public DokumentKompletacja(bool czyPaletowe) {
                TypDokuemntu = TypDokumentu.Kompletacja;
                RodzajDokumentu = RodzajDokumentu.Zewnetrzny;
                TypZamowienia = TypZamowienia.Sprzedazy;
                CzyDokumentJestPaletowy = czyPaletowe;
                DisplayDocName = "Kompletacja";
                WyswietlacOpcjePopUp_ukryjZrealizowanePozycje = true;
                WyswietlacOpcjePopUp_ZerowanieIlosci = true;
                // The ARR column switched on here is the one SetShow fills with "*", "-" or the ok
                // marker for each position.
                WyswietlacKolumne_ARR_GridPozycje = true;
                CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.DodatkowaWeryfikacjaDostawy;

                // Header detail view. Each ColName names a column of the header data. Entries with
                // DisplayEmpty = false are left out when their value is empty. The Translator maps
                // the "True" or "False" text of the paletowe column to the words shown instead.
                DetailEann = new FieldDef() {
                    fields = new List<FieldDetail> {
                        new FieldDetail { ColName = "SYM", Label = "Symbol: " },
                        new FieldDetail { ColName = "DATA_SRV", Label = "Data: " },
                        new FieldDetail { ColName = "KODKH", Label = "Kod: " },
                        new FieldDetail { ColName = "KH", Label = "Klient: " },
                        new FieldDetail { ColName = "SYMZAM", Label = "Zam.: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "SYMZL", Label = "Zlec.: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "paletowe", Label = "Palety: ", Translator = new System.Collections.Generic.Dictionary<string, string> {{"True", "Tak"}, {"False", "Nie"} }}
                    }
                };
                // Position detail view. Only the two Helper columns leave DisplayEmpty at its
                // default; every other entry sets it to false, so empty values are not shown for
                // them.
                DetailEanp = new FieldDef() {
                    fields = new List<FieldDetail> {
                        new FieldDetail { ColName = "T", Label = "Kod: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "Helper_2", Label = "Pobrano:" },
                        new FieldDetail { ColName = "Helper_1", Label = " Do wydania:" },
                        new FieldDetail { ColName = "TW", Label = "Termin: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "LOKZ", Label = "Lokalizacja: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "EAN", Label = "EAN: ", DisplayEmpty = false },
                        new FieldDetail { ColName = "SCEAN", Label = "Identyfikator: ", DisplayEmpty = false }
                    }
                };
                // Pallet detail view with just the pallet kind and its code.
                DetailPaleta = new FieldDef() {
                    fields = new List<FieldDetail> {
                        new FieldDetail { ColName = "TPAL", Label = "Rodzaj: "},
                        new FieldDetail { ColName = "KODK", Label = "Ean: "},
                    }
                };
                // All six buttons, three for the header and three for positions, are created with
                // Enabled = false. Their texts are still set, so whatever renders them has labels
                // even though none can be clicked.
                Przyciski = new EditButtons {
                    Naglowek = new Buttons {
                        Edytuj = new ButtonsDesc { Enabled = false, Text = "Popraw" },
                        Nowy = new ButtonsDesc { Enabled = false, Text = "Dołącz" },
                        Usun = new ButtonsDesc { Enabled = false, Text = "Usuń" },
                    },
                    Pozycje = new Buttons {
                        Edytuj = new ButtonsDesc { Enabled = false, Text = "Popraw" },
                        Nowy = new ButtonsDesc { Enabled = false, Text = "Dołącz" },
                        Usun = new ButtonsDesc { Enabled = false, Text = "Usuń" }
                    }
                };
            }
            /// <summary>
            /// Builds the list of checks for one scan or edit. The base checks come first, and
            /// every later step is guarded by !result.Error(), so once the list reports an error no
            /// further checks are appended. Non-pallet and pallet documents take disjoint paths,
            /// chosen by NaglowekDokumentu.paletowe.
            /// </summary>
            internal override List<Weryfikacja> VerifyAll(EditData editData) {
                List<Weryfikacja> result = base.VerifyAll(editData);
                // VerifyKTM fails when the material is absent from the positions, so later
                // quantity checks never see a material the document does not carry.
                if (!result.Error() && !this.NaglowekDokumentu.paletowe) result.Add(VerifyKTM(editData));
                if (!result.Error() && !this.NaglowekDokumentu.paletowe) result.Add(VerifyTW(editData));
                // The stock check here is skipped when the device allows issuing beyond stock
                // (MozliwoscWydaniaPonadStan).
                if (!MainForm.myConfig.MySession.MyMeritDeviceConfig.MozliwoscWydaniaPonadStan
                    && !result.Error() && !this.NaglowekDokumentu.paletowe) result.Add(VerifyStanMag(editData));
                // When MozliwoscWydaniaPonadZamowionaIlosc is false, the requested quantity is
                // checked against position totals read fresh through Eanp.getDataWs.
                if (!MainForm.myConfig.MySession.MyMeritDeviceConfig.MozliwoscWydaniaPonadZamowionaIlosc
                    && !result.Error() && !this.NaglowekDokumentu.paletowe) result.Add(VerifyIlNaPoz(editData));
                if (!result.Error() && !this.NaglowekDokumentu.paletowe
                    && !MainForm.myConfig.MySession.MyMeritDeviceConfig.MozliwoscWydaniaPonadZamowionaIlosc
                    ) result.Add(VerifyIlNaPoz(editData));
                // When MozliwoscWydaniaPonadZamowionaIlosc is true, VerifyIlNaPozEx and
                // VerifyStanMag are appended together in one block. The error guard is tested only
                // once before the block, so VerifyStanMag is added even if VerifyIlNaPozEx fails,
                // and it runs here regardless of MozliwoscWydaniaPonadStan.
                if (!result.Error() && !this.NaglowekDokumentu.paletowe
                    && MainForm.myConfig.MySession.MyMeritDeviceConfig.MozliwoscWydaniaPonadZamowionaIlosc
                    ) { result.Add(VerifyIlNaPozEx(editData)); result.Add(VerifyStanMag(editData)); }
                // Pallet documents skip every material, expiry and stock check and only get the
                // base checks plus VerifyPaletaNaPoz.
                if (!result.Error() && this.NaglowekDokumentu.paletowe) result.Add(VerifyPaletaNaPoz(editData));
                return result;
            }
            /// <summary>
            /// Two-stage membership check against the in-memory positions. Stage one needs any
            /// position whose IDMAT equals Material.IDADD. Stage two applies only when the material
            /// requires identifier control; it needs one of those positions to match both the
            /// scanned identifier and the order (ZLEAN).
            /// </summary>
            private Weryfikacja VerifyKTM(EditData editData) {
                Weryfikacja result = new Weryfikacja();
                var kompletacjaPozycje = this.NaglowekDokumentu.Pozycje.Where(x => x.IDMAT == editData.Material.IDADD);
                if (!kompletacjaPozycje.Any()) {
                    result.Message = string.Format("Brak materiału {0} na zamówieniu.", editData.Material.KTM);
                    result.Ok = false;
                    return result;
                }
                // KodK?.EAN yields null when no identifier was scanned, so with KodK null only
                // positions whose SCEAN is null can match here.
                var dokumentPozycje = kompletacjaPozycje.Where(x => x.SCEAN == editData.KodK?.EAN && x.ZLEAN == editData.Zlecenie);
                // Without identifier control the scanned identifier and order are not checked here
                // at all; the material match above is enough.
                if (editData.Material.CzyWymaganaKontrolaIdentyfikatora && !dokumentPozycje.Any()) {
                    result.Message = "Brak materiału o identyfikatorze " + editData.KodK?.EAN + " na zamówieniu.";
                    result.Ok = false;
                    return result;
                }
                result.Message = "KTM OK";
                result.Ok = true;
                return result;
            }
            /// <summary>
            /// Compares the requested quantity with stock fetched from the web service. The
            /// quantity is always Ilosc_biez times Ilosc_paczka, both read as VerifyIlosc reads them
            /// (ToDecimal: empty or non-numeric text is 0). When no stock row is found the check
            /// fails with "Brak stanu magazynowego!" instead of treating stock as zero.
            /// </summary>
            private Weryfikacja VerifyStanMag(EditData editData) {
                // Each case ends in a return. The locals are declared once and reused by every
                // case.
                Weryfikacja result = new Weryfikacja();
                List<Stan> stan;
                IEnumerable<SumaIlosci> ksumilsum;
                IEnumerable<Stan> stanWymaganyLocal;
                // The switch handles only the four non-pallet types. Any other value falls through
                // to the final return, which hands back a Weryfikacja with its default field
                // values.
                switch (editData.GetFullTypes(this.NaglowekDokumentu).Value) {
                    case PelnyTypDokumentu.NiePal_Iden_Lokal:
                        // With identifier and location, stock is read by the scanned identifier.
                        // Every returned row's ILD is summed without any location filter, while
                        // the position totals below are limited to the chosen location.
                        stan = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann);
                        // The filter keeps a single SCEAN value, so grouping by SCEAN gives at
                        // most one group, and First() is that group.
                        ksumilsum = this.NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD)
                                .GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (stan.Any()) {

                            if (ksumilsum.Any()) {
                                // Available is stock plus the position total SumIl; needed is the
                                // realised SumIls plus the new quantity. Example: ILD 10, SumIl 5,
                                // SumIls 3, Ilosc_biez 4, Ilosc_paczka 3 gives 15 < 3 + 12 = 15,
                                // which is false, so it passes. With Ilosc_paczka 4 it is 15 < 19,
                                // which fails, and the message reports 15 as the stock figure.
                                if (stan.Sum(x => x.ILD) + ksumilsum.First().SumIl
                                    < ksumilsum.First().SumIls + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego identyfikatora: " + (stan.Sum(x => x.ILD) + ksumilsum.First().SumIl).ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString() + "\nzrealizowano: " + ksumilsum.First().SumIls.ToString();
                                    return result;
                                }

                            } else {
                                // With no matching positions there is nothing realised to add, so
                                // the stock sum alone must cover the new quantity.
                                if (stan.Sum(x => x.ILD) < editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego identyfikatora: " + stan.Sum(x => x.ILD).ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString();
                                    return result;
                                }
                            }
                            result.Message = "Stan magazynowy OK";
                            result.Ok = true;
                            return result;
                        } else {
                            result.Ok = false;
                            result.Message = "Brak stanu magazynowego!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                        // Without an identifier, stock is read by the material code KODK instead
                        // of by a scanned identifier.
                        stan = Stan.getDataWs(editData.Material.KODK, editData.IdAddEann);
                        // Stock rows must be at the chosen location. The expiry date must match
                        // Tw_biez only when the material requires expiry control; otherwise rows
                        // with any TW are kept.
                        stanWymaganyLocal = stan.Where(x => x.ID_LOK == editData.Lokalizacja.IDADD && (x.TW == editData.Tw_biez || !editData.Material.CzyWymaganaKontrolaTerminuWaznosci));
                        // Position totals always require TW == Tw_biez, whatever the
                        // expiry-control flag says. Grouping by SCEAN can give several groups when
                        // the material sits on positions with different identifiers; only the
                        // first group, in order of first appearance, is used below.
                        ksumilsum = this.NaglowekDokumentu.Pozycje
                            .Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez)
                            .GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (stanWymaganyLocal.Any()) {
                            if (ksumilsum.Any()) {
                                // Only the first matching stock row's ILD is compared, not a sum
                                // over rows. In this case SumIl is not added to the stock side.
                                // Example: ILD 8, SumIls 5, new 2 × 2 = 4 gives 8 < 9, so it
                                // fails.
                                if (stanWymaganyLocal.First().ILD
                                    < ksumilsum.First().SumIls + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego materiału: " + stanWymaganyLocal.First().ILD.ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString() + "\nzrealizowano: " + ksumilsum.First().SumIls.ToString();
                                    return result;
                                }
                            } else {
                                // No matching positions: the first stock row's ILD alone must
                                // cover the new quantity.
                                if (stanWymaganyLocal.First().ILD < editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego materiału: " + stanWymaganyLocal.First().ILD.ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString();
                                    return result;
                                }
                            }
                            result.Message = "Stan magazynowy OK";
                            result.Ok = true;
                            return result;
                        } else {
                            result.Ok = false;
                            result.Message = "Brak stanu magazynowego!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                        // Same stock and position selection as the located case above; the
                        // difference is in the comparison below.
                        stan = Stan.getDataWs(editData.Material.KODK, editData.IdAddEann);
                        stanWymaganyLocal = stan.Where(x => x.ID_LOK == editData.Lokalizacja.IDADD && (x.TW == editData.Tw_biez || !editData.Material.CzyWymaganaKontrolaTerminuWaznosci));
                        ksumilsum = this.NaglowekDokumentu.Pozycje
                            .Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez)
                            .GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (stanWymaganyLocal.Any()) {
                            if (ksumilsum.Any()) {
                                // Here the first row's ILD plus SumIl is compared with SumIls plus
                                // the new quantity, as in the identifier cases. Example: ILD 4,
                                // SumIl 6, SumIls 5, new 5 gives 10 < 10, which is false, so it
                                // passes.
                                if (stanWymaganyLocal.First().ILD + ksumilsum.First().SumIl
                                    < ksumilsum.First().SumIls + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego materiału: " + (stanWymaganyLocal.First().ILD + ksumilsum.First().SumIl).ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString() + "\nzrealizowano: " + ksumilsum.First().SumIls.ToString();
                                    return result;
                                };
                            } else {
                                if (stanWymaganyLocal.First().ILD < editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego materiału: " + stanWymaganyLocal.First().ILD.ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString();
                                    return result;
                                }
                            }
                            result.Message = "Stan magazynowy OK";
                            result.Ok = true;
                            return result;
                        } else {
                            result.Ok = false;
                            result.Message = "Brak stanu magazynowego!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                        // Stock is read by the scanned identifier. Unlike the located identifier
                        // case, the rows are then narrowed to the chosen location, and the first
                        // such row is used.
                        stan = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann);
                        stanWymaganyLocal = stan.Where(x => x.ID_LOK == editData.Lokalizacja.IDADD);
                        ksumilsum = this.NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD)
                                .GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (stanWymaganyLocal.Any()) {
                            if (ksumilsum.Any()) {
                                // Same formula as the located identifier case, but with the first
                                // location row's ILD in place of a sum over all rows.
                                if (stanWymaganyLocal.First().ILD + ksumilsum.First().SumIl < ksumilsum.First().SumIls + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego identyfikatora: " + (stanWymaganyLocal.First().ILD + ksumilsum.First().SumIl).ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString() + "\nzrealizowano: " + ksumilsum.First().SumIls.ToString();
                                    return result;
                                }
                            } else {
                                if (stanWymaganyLocal.First().ILD < editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = "Zbyt duża ilość." + "\nStan magazynowy dla wybranego identyfikatora: " + stanWymaganyLocal.First().ILD.ToString() + "\nw realizacji: " + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).ToString();
                                    return result;
                                }
                            }
                            result.Message = "Stan magazynowy OK";
                            result.Ok = true;
                            return result;
                        } else {
                            result.Ok = false;
                            result.Message = "Brak stanu magazynowego!";
                            return result;
                        }
                }
                // Reached only for document types the switch does not list.
                return result;
            }
            /// <summary>
            /// Checks the new quantity against how much the positions still allow. The positions
            /// are re-read through Eanp.getDataWs for the header IDADD instead of using the
            /// in-memory list. Ilosc_przed_edycja is taken off the realised total, so an edited
            /// position's earlier quantity is replaced rather than counted again. Example: SumIl
            /// 20, SumIls 12, Ilosc_przed_edycja 2, Ilosc_biez 5, Ilosc_paczka 2 gives 20 &lt; 12 −
            /// 2 + 10 = 20, which is false, so it passes. With Ilosc_biez 6 it is 20 &lt; 22, which
            /// fails with maximum 20, realised 10, remaining 10.
            /// </summary>
            private Weryfikacja VerifyIlNaPoz(EditData editData) {
                Weryfikacja result = new Weryfikacja();
                PelnyTypDokumentu fType = (PelnyTypDokumentu)editData.GetFullTypes(this.NaglowekDokumentu);
                List<Eanp> pozycjeDokumentu;
                IEnumerable<SumaIlosci> ksumilsum;
                bool czyMaterialNaPozycjach;
                pozycjeDokumentu = Eanp.getDataWs(this.NaglowekDokumentu.IDADD);
                switch (fType) {
                    case PelnyTypDokumentu.NiePal_Iden_Lokal:
                        // With identifier control, totals are taken over positions carrying the
                        // scanned identifier, and having none such fails with "Brak pozycji na
                        // dokumencie!".
                        if (editData.Material.CzyWymaganaKontrolaIdentyfikatora) { 
                            ksumilsum = pozycjeDokumentu.Where(x => x.SCEAN == editData.KodK.EAN).GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                            if (ksumilsum.Any()) {
                                if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                        ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja, ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                    return result;
                                } else {
                                    result.Message = "Ilość na pozycjach OK";
                                    result.Ok = true;
                                    return result;
                                }
                            } else {
                                result.Ok = false;
                                result.Message = "Brak pozycji na dokumencie!";
                                return result;
                            }
                        } else {
                            // Without identifier control, any re-read position of the same
                            // material (KodK.IDMAT) passes with no quantity comparison at all.
                            // KodK is dereferenced here, so this path needs a scanned identifier.
                            czyMaterialNaPozycjach = pozycjeDokumentu.Where(x => x.IDMAT == editData.KodK.IDMAT).Any();
                            if (czyMaterialNaPozycjach) {
                                    result.Ok = true;
                                    result.Message = "Inny indentyfikator ale towar jest zgodny.";
                                    return result;
                            } else {
                                result.Ok = false;
                                result.Message = "Brak pozycji na dokumencie!";
                                return result;
                            }
                        }
                        
                    case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                        // Without an identifier, positions are matched by KTM and grouped by
                        // SCEAN. When the material sits under several identifiers, only the first
                        // group in source order is compared, not the material's overall total.
                        ksumilsum = pozycjeDokumentu.Where(x => x.T == editData.Material.KTM).GroupBy(p => p.SCEAN)
                            .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (ksumilsum.Any()) {
                            if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                result.Ok = false;
                                result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                    ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja, ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                return result;
                            } else {
                                result.Message = "Ilość na pozycjach OK";
                                result.Ok = true;
                                return result;
                            }
                        } else {
                            result.Ok = false;
                            result.Message = "Brak pozycji na dokumencie!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                        // Same rule as the located case above; location plays no part in this
                        // check.
                        ksumilsum = pozycjeDokumentu.Where(x => x.T == editData.Material.KTM).GroupBy(p => p.SCEAN)
                            .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (ksumilsum.Any()) {
                            if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                result.Ok = false;
                                result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                    ksumilsum.First().SumIl, ksumilsum.First().SumIls- editData.Ilosc_przed_edycja, 
                                    ksumilsum.First().SumIl - ksumilsum.First().SumIls+editData.Ilosc_przed_edycja);
                                return result;
                            } else {
                                result.Message = "Ilość na pozycjach OK";
                                result.Ok = true;
                                return result;
                            }
                        } else {
                            result.Ok = false;
                            result.Message = "Brak pozycji na dokumencie!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                        // Without location the identifier is always matched, with no check of the
                        // identifier-control flag as in the located case.
                        ksumilsum = pozycjeDokumentu.Where(x => x.SCEAN == editData.KodK.EAN).GroupBy(p => p.SCEAN)
                            .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (ksumilsum.Any()) {
                            if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                result.Ok = false;
                                result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                    ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja, ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                return result;
                            } else {
                                result.Message = "Ilość na pozycjach OK";
                                result.Ok = true;
                                return result;
                            }
                        } else {
                            result.Ok = false;
                            result.Message = "Brak pozycji na dokumencie!";
                            return result;
                        }
                }
                // Reached only for document types the switch does not list.
                return result;
            }
            /// <summary>
            /// Variant used when quantities beyond the order are allowed. It starts from Ok = true
            /// with an empty message, so unlisted types return success. Every case except
            /// NiePal_BezIden_Lokal follows VerifyIlNaPoz; that one case checks stock instead of
            /// position totals.
            /// </summary>
            private Weryfikacja VerifyIlNaPozEx(EditData editData) {
                Weryfikacja result = new Weryfikacja()
                {
                    Ok = true,
                    Message = ""
                };
                PelnyTypDokumentu fType = (PelnyTypDokumentu)editData.GetFullTypes(this.NaglowekDokumentu);
                List<Eanp> pozycjeDokumentu;
                IEnumerable<SumaIlosci> ksumilsum;
                bool czyMaterialNaPozycjach;
                decimal qty;
                pozycjeDokumentu = Eanp.getDataWs(this.NaglowekDokumentu.IDADD);
                switch (fType) {
                    case PelnyTypDokumentu.NiePal_Iden_Lokal:
                        if (editData.Material.CzyWymaganaKontrolaIdentyfikatora) {
                            ksumilsum = pozycjeDokumentu.Where(x => x.SCEAN == editData.KodK.EAN).GroupBy(p => p.SCEAN)
                                .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                            if (ksumilsum.Any()) {
                                if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                    result.Ok = false;
                                    result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                        ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja, ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                    return result;
                                } else {
                                    result.Message = "Ilość na pozycjach OK";
                                    result.Ok = true;
                                    return result;
                                }
                            } else {
                                result.Ok = false;
                                result.Message = "Brak pozycji na dokumencie!";
                                return result;
                            }
                        } else {
                            czyMaterialNaPozycjach = pozycjeDokumentu.Where(x => x.IDMAT == editData.KodK.IDMAT).Any();
                            if (czyMaterialNaPozycjach) {
                                result.Ok = true;
                                result.Message = "Inny indentyfikator ale towar jest zgodny.";
                                return result;
                            } else {
                                result.Ok = false;
                                result.Message = "Brak pozycji na dokumencie!";
                                return result;
                            }
                        }

                   case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                    // Stock is read by the material code and summed over every row whose MAG
                    // equals the location's MG, so all stock in that warehouse counts, not only
                    // stock at the chosen location. Example: rows of 4 and 6 give qty 10; a
                    // request of 3 × 4 = 12 fails with maximum 10.
                    var stan = Stan.getDataWs(editData.Material.KODK, editData.IdAddEann);
                        qty = stan.Where(x => x.MAG == editData.Lokalizacja.MG).Sum(d => d.ILD);

                        if ( qty < editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                            result.Ok = false;
                            result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}", qty);
                        }
                        // The only case that leaves through break. On success it returns the
                        // initial Ok = true with an empty message.
                        break;
                    case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                        // Position matching here ignores location, as in VerifyIlNaPoz.
                        ksumilsum = pozycjeDokumentu.Where(x => x.T == editData.Material.KTM).GroupBy(p => p.SCEAN)
                            .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (ksumilsum.Any()) {
                            if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                result.Ok = false;
                                result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                    ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja,
                                    ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                return result;
                            } else {
                                result.Message = "Ilość na pozycjach OK";
                                result.Ok = true;
                                return result;
                            }
                        } else {
                            result.Ok = false;
                            result.Message = "Brak pozycji na dokumencie!";
                            return result;
                        }
                    case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                        // The identifier must be on a re-read position, or the check fails; no
                        // IDMAT fallback here.
                        ksumilsum = pozycjeDokumentu.Where(x => x.SCEAN == editData.KodK.EAN).GroupBy(p => p.SCEAN)
                            .Select(g => new SumaIlosci(g.Sum(d => d.IL), g.Sum(d => d.ILS)));
                        if (ksumilsum.Any()) {
                            if (ksumilsum.First().SumIl < ksumilsum.First().SumIls - editData.Ilosc_przed_edycja + editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()) {
                                result.Ok = false;
                                result.Message = string.Format("Zbyt duża ilość." + "\nMaksymalna ilość do realizacji: {0}, \nzrealizowano: {1},\npozostało: {2}",
                                    ksumilsum.First().SumIl, ksumilsum.First().SumIls - editData.Ilosc_przed_edycja,
                                    ksumilsum.First().SumIl - ksumilsum.First().SumIls + editData.Ilosc_przed_edycja);
                                return result;
                            } else {
                                result.Message = "Ilość na pozycjach OK";
                                result.Ok = true;
                                return result;
                            }
                        } else {
                            result.Ok = false;
                            result.Message = "Brak pozycji na dokumencie!";
                            return result;
                        }
                }
                return result;
            }
            /// <summary>
            /// Passes straight through to the base expiry check.
            /// </summary>
            private Weryfikacja VerifyTW(EditData editData) {
                return base.VerifyTW(editData);
            }
            /// <summary>
            /// Passes when the material needs no identifier control, or when any in-memory position
            /// carries the scanned identifier. Unlike VerifyKTM it does not look at IDMAT or at the
            /// order (ZLEAN). With KodK null, the ?. yields null and the message shows an empty
            /// identifier.
            /// </summary>
            internal override Weryfikacja VerifyKontrolaIdenPoz(EditData editData) {
                Weryfikacja result = new Weryfikacja();
                var kompletacjaPozycje = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK?.EAN);
                if (editData.Material.CzyWymaganaKontrolaIdentyfikatora && !kompletacjaPozycje.Any()) {
                    result.Ok = false;
                    result.Message = string.Format("Wymagana jest kontrola identyfikatora. Brak pozycji na kompletacji z identyfikatorem: {0}", editData.KodK?.EAN);
                } else {
                    result.Ok = true;
                    result.Message = "Kontrola identyfikatora OK";
                }
                return result;
            }
            /// <summary>
            /// The pallet check is the base one, unchanged.
            /// </summary>
            internal override Weryfikacja VerifyPaletaNaPoz(EditData editData) {
                return base.VerifyPaletaNaPoz(editData);
            }
            /// <summary>
            /// Books the scan into the document. result starts as the base outcome and is replaced
            /// by whichever save, add or update runs. PozycjaNieedytowana means a fresh scan that
            /// is merged into a matching position; any other mode updates the edited position
            /// through UpdateEanp. In every merge, candidates must have GS1 equal to the hash of
            /// the scanned GS1 list or an empty GS1, and the chosen one has its GS1 overwritten
            /// with that hash. Ilosc_biez2 goes through decimal.Parse, which throws on empty or
            /// non-numeric text, unlike the ToDecimal reading of Ilosc_biez.
            /// </summary>
            internal override Weryfikacja RealizacjaPozycji(EditData editData) {
                Weryfikacja result = base.RealizacjaPozycji(editData);
                PelnyTypDokumentu fType = (PelnyTypDokumentu)editData.GetFullTypes(this.NaglowekDokumentu);
                bool obslugaGS1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;
                IEnumerable<Eanp> existingPos;
                Eanp existingPoz;
                switch (fType) {
                    case PelnyTypDokumentu.Pal_Iden_Lokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Pallet match: same location, the pallet code KODK in EAN, and the
                            // same order.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.EAN == editData.Paleta.KODK
                                && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                // The candidate is picked through the First overload that takes
                                // the GS1 flag and hash, not plain LINQ First.
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                // For pallet types ILS is set to the new quantity rather than
                                // increased, while ILS2 is increased.
                                existingPoz.ILS = editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal();
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                                break;
                            } else {
                                // No match at this location: if the pallet exists on the document
                                // under any location, a new position is added. Otherwise nothing
                                // is booked and the base result is returned.
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                    x.EAN == editData.Paleta.KODK && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    result = this.AddEanp(editData).Weryfikuj();
                                    break;
                                }
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                            break;
                        }
                        // Reached when neither query matched, leaving the base result in place.
                        break;
                    case PelnyTypDokumentu.Pal_Iden_BezLokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Same matching and booking as the located identifier pallet case; the
                            // location still takes part in the first search.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.EAN == editData.Paleta.KODK
                                && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                                break;
                            } else {
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                    x.EAN == editData.Paleta.KODK && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    result = this.AddEanp(editData).Weryfikuj();
                                    break;
                                }
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                            break;
                        }
                        break;
                    case PelnyTypDokumentu.Pal_BezIden_Lokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Same pallet merge: location, pallet code, order and GS1 hash, with
                            // ILS replaced and ILS2 increased.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.EAN == editData.Paleta.KODK
                                && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                                break;
                            } else {
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                    x.EAN == editData.Paleta.KODK && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    result = this.AddEanp(editData).Weryfikuj();
                                    break;
                                }
                            }

                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                            break;
                        }
                        break;
                    case PelnyTypDokumentu.Pal_BezIden_BezLokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Last pallet type, same three-step booking: merge at this location,
                            // add if the pallet is elsewhere on the document, otherwise keep the
                            // base result.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.EAN == editData.Paleta.KODK && x.ZLEAN == editData.Zlecenie
                                && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                                break;
                            } else {
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.EAN == editData.Paleta.KODK && x.ZLEAN == editData.Zlecenie
                                    && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    result = this.AddEanp(editData).Weryfikuj();
                                    break;
                                }
                            }

                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                            break;
                        }
                        break;
                    // Non-pallet types add the new quantity to ILS instead of replacing it, and a
                    // scan with no matching position always ends in AddEanp.
                    case PelnyTypDokumentu.NiePal_Iden_Lokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // First choice is a position with this identifier, location, expiry
                            // date, order and a compatible GS1.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                // Example: ILS 6, Ilosc_biez 2, Ilosc_paczka 5 gives ILS 16.
                                existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                            } else {
                                // Second choice is a position of the same material with no
                                // identifier yet (SCEAN empty) at the same location, date and
                                // order. It takes the scanned identifier, so later scans of that
                                // identifier match it in the first search.
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                    x.T == editData.Material.KTM && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                   && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                    existingPoz.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
                                    existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                    existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                    existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                    result = existingPoz.Save().Weryfikuj();
                                } else {
                                    result = this.AddEanp(editData).Weryfikuj();
                                }
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                        }
                        break;
                    case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Without an identifier, positions are matched by KTM, location,
                            // expiry date, order and GS1.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                   && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                            } else {
                                result = this.AddEanp(editData).Weryfikuj();
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                        }
                        break;
                    case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Same merge-or-add rule as the located case; the location still takes
                            // part in the match.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                   && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result = existingPoz.Save().Weryfikuj();
                            } else {
                                result = this.AddEanp(editData).Weryfikuj();
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                        }
                        break;
                    case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana) {
                            // Same two-step search as the located identifier case: exact
                            // identifier first, then a same-material position whose SCEAN is
                            // empty.
                            existingPos = this.NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                   && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (existingPos.Any()) {
                                existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                result=existingPoz.Save().Weryfikuj();
                            } else {
                                existingPos = this.NaglowekDokumentu.Pozycje.Where(x =>
                                    x.T == editData.Material.KTM && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                   && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (existingPos.Any()) {
                                    existingPoz = existingPos.First(obslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                    existingPoz.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
                                    existingPoz.ILS = existingPoz.ILS + (editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal());
                                    existingPoz.ILS2 = (existingPoz.ILS2 + (decimal.Parse(editData.Ilosc_biez2) * editData.Ilosc_paczka.ToDecimal()));
                                    existingPoz.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                    result = existingPoz.Save().Weryfikuj();
                                } else {
                                    result = this.AddEanp(editData).Weryfikuj();
                                }
                            }
                        } else {
                            result = this.UpdateEanp(this.NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                        }
                        break;
                }
                // GS1Save runs after every branch, including the cases where the base result is
                // kept, and gets the final result.
                this.GS1Save(editData, result);
                return result;
            }
            /// <summary>
            /// Builds the label "Na pozycjach: IL/ILS[JM]" from the summed IL and ILS of the
            /// matching positions. Example: rows of 10/4 and 5/5 give "Na pozycjach: 15/9["
            /// followed by Material.JM and "]". It returns an empty string when the list is null or
            /// empty, when Material or Lokalizacja is null, or when no row matches.
            /// </summary>
            internal override string SetPozLabelInfo(List<Eanp> poz, EditData edt) {
                string result = string.Empty;
                if (poz != null && poz.Any() && edt.Material != null && edt.Lokalizacja != null) {
                    List<Eanp> eanp = new List<Eanp>();
                    // With a scanned identifier, rows are matched by SCEAN; otherwise they are
                    // matched by the material's IDMAT.
                    if (edt.KodK != null) {
                        eanp = poz.Where(d => d.SCEAN == edt.KodK.EAN).ToList();
                        
                    } else { eanp = poz.Where(d => d.IDMAT == edt.Material.IDADD && edt.Lokalizacja.IDADD == edt.Lokalizacja.IDADD).ToList(); }
                    if (eanp.Any()) {
                        decimal sumIls, sumIl;
                        sumIls = eanp.Sum(d => d.ILS);
                        sumIl = eanp.Sum(d => d.IL);
                        result = string.Format("Na pozycjach: {0}/{1}[{2}]", sumIl, sumIls, edt.Material.JM);
                    }
                }
                return result;
            }
            internal override void FillARR(List<Eanp> r) {

            }
            /// <summary>
            /// Sets SHOW and ARR on every position from totals over its IDMAT and SCEAN group, so
            /// all positions of one group get the same markers. A group is open while IL &gt; ILS
            /// and started once ILS &gt; 0. An open, started group gets "*", an open group with
            /// nothing realised gets "-", and a fully realised group gets the ok marker. Example:
            /// IL 10, ILS 4 gives "*"; 10 and 0 gives "-"; 10 and 10 gives the ok marker.
            /// </summary>
            internal override void SetShow(List<Eanp> d, bool showCompleted) {
                // The device setting chooses between a check-mark character and the plain text
                // "ok".
                var utfOk = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "✔" : "ok";
                // The group key is IDMAT and SCEAN joined as text; the loop below rebuilds the
                // same string from each position to find its group.
                var sumyGrup = d.GroupBy(x => new {
                    x.IDMAT,
                    x.SCEAN
                }).Select(y => new {
                    ID = y.First().IDMAT + "" + y.First().SCEAN,
                    IL = y.Sum(x => x.IL),
                    ILS = y.Sum(x => x.ILS)
                }).ToList();
                var anyOpen = false;
                var anyStarted = false;
                foreach (var p in d) {
                    // Both flags are reset for each position, since anyStarted is set only when
                    // the group is open.
                    anyStarted = false;
                    anyOpen = sumyGrup.Any(dx => dx.ID == (p.IDMAT + "" + p.SCEAN) && dx.IL > dx.ILS);
                    if (anyOpen) anyStarted = sumyGrup.Any(dx => dx.ID == (p.IDMAT + "" + p.SCEAN) && dx.ILS > 0M);
                    // When showCompleted is true, positions of fully realised groups are hidden;
                    // when it is false, every position is shown.
                    p.SHOW = anyOpen || !showCompleted;
                    p.ARR = anyOpen ? anyStarted ? "*" : "-" : utfOk;
                }
            }
        }
    
}
