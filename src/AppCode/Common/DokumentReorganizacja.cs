/*
 * Defines the reorganization warehouse document: it configures how the header and positions are
 * displayed, which buttons and scans are allowed, and how scanned quantities become position rows
 * (Eanp). A scan normally passes VerifyAll, which adds the stock check VeryfyStanMag once the base
 * checks report no error. RealizacjaPozycji then either updates a matching row in
 * NaglowekDokumentu.Pozycje or creates one through AddEanp, and UpdateEanp handles rows opened for
 * editing. The typReorganizacji field, set once in SetReo, changes button labels, allowed scans
 * and how IL and ILS follow ILP. GetArr, SetPozHelper, SetPozLabelInfo and SetShow then derive
 * display text and visibility from IL, ILP and ILS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRio.Models;
using EvviRio.AppCode.Controls;
using EvviRio.AppCode.Controls.Code;
using System.Collections;
using EvviRio.Data.DataLayer;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// Specialises DokumentComplex for reorganization. It overrides the base's verification,
    /// row-saving and display hooks, and every override reads or writes rows of
    /// NaglowekDokumentu.Pozycje.
    /// </summary>
    public class DokumentReorganizacja : DokumentComplex
    {        
        /// <summary>
        /// Starts as Zwykla, but both constructors overwrite it through SetReo. Later code reads it
        /// to choose row quantity rules (Rozpakowanie, LokalizacjaInwentaryzacyjna) and, in SetReo,
        /// button and scan settings.
        /// </summary>
        public TypReorganizacji typReorganizacji = TypReorganizacji.Zwykla;

        /// <summary>
        /// Builds an ordinary (Zwykla) reorganization; czyPaletowe decides whether the document
        /// works on pallets.
        /// </summary>
        public DokumentReorganizacja(bool czyPaletowe)
        {
            this.SetReo(czyPaletowe, TypReorganizacji.Zwykla);
        }

        /// <summary>
        /// Same as the one-argument constructor, but takes the reorganization kind explicitly.
        /// </summary>
        public DokumentReorganizacja(bool czyPaletowe, TypReorganizacji typReorganizacji)
        {
            this.SetReo(czyPaletowe, typReorganizacji);
        }

        /// <summary>
        /// Sets every document-level flag, field layout, button and scan rule in one place. Because
        /// typReorganizacji is assigned here before Przyciski and Skanowanie are built, those
        /// objects reflect the kind chosen by the constructor.
        /// </summary>
        private void SetReo(bool czyPaletowe, TypReorganizacji typReorganizacji)
        {
            this.TypDokuemntu = TypDokumentu.Reorganizacja;
            this.RodzajDokumentu = RodzajDokumentu.Wewnetrzny;
            this.TypZamowienia = TypZamowienia.Brak;
            // This must be set before Skanowanie is built at the end of this method, because its
            // Palety flag copies this value.
            this.CzyDokumentJestPaletowy = czyPaletowe;

            this.symbolString = "REO";
            this.CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny = false;
            this.CzyMoznaEdytowac_ZamowieniaKontrahenta = false;
            this.CzyMoznaEdytowac_Zlecenia = false;
            this.DisplayDocName = "Reorganizacja";
            this.LokalizacjaZrodlawaIDocelowa = true;
            this.typReorganizacji = typReorganizacji;
            this.CzyOknoWyboruKhZlec = true;
            this.DodawanieNaglowkaIkontrolaPoStronieMerit = true;
            this.WyswietlacKolumne_ARR_GridPozycje = true;
            this.WyswietlacOpcjePopUp_ukryjZrealizowanePozycje = true;
            this.CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.DodatkowaWeryfikacjaDostawy;

            // Translator for the "paletowe" header column: the boolean's string form "True" or
            // "False" is shown as "Tak" or "Nie".
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("True", "Tak");
            dict.Add("False", "Nie");

            this.TextWhenKhZlecEditDisable = "Czy rozpocząć reorganizację? \nUwaga. Jeżeli reorganizacja jest paletowa należy zaznaczyć pole 'Paletowe'";
            // Header detail layout: symbol, server date and the pallet flag passed through the
            // translator above.
            this.DetailEann = new FieldDef()
            {                
                fields = new List<FieldDetail>()
            {
                new FieldDetail { ColName = "SYM", Label = "Symbol: "},
                new FieldDetail { ColName = "DATA_SRV", Label = "Data: "},
                new FieldDetail { ColName = "paletowe", Label = "Palety: ", Translator = dict},
            }
            };

            // Position detail layout. Helper_1 and Helper_2 are not stored columns; SetPozHelper
            // fills them for each row. Fields marked DisplayEmpty = false are presumably hidden
            // when empty.
            this.DetailEanp = new FieldDef()
            {                
                fields = new List<FieldDetail>()
            {
                new FieldDetail { ColName = "T", Label = "Kod: ", DisplayEmpty = false},
                new FieldDetail { ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty = false},
                new FieldDetail { ColName = "Helper_1" , Label = "Ilość:"},
                new FieldDetail { ColName = "Helper_2" , Label = "Operacje:"},
                new FieldDetail { ColName = "TW" , Label = "Termin: ", DisplayEmpty = false},
                new FieldDetail { ColName = "LOKZ" , Label = "Lok z: ", DisplayEmpty = false},
                new FieldDetail { ColName = "LOKDO" , Label = "Lok do: ", DisplayEmpty = false},
                new FieldDetail { ColName = "SCEAN" , Label = "Identyfikator: ", DisplayEmpty = false}
            }
            };            
                        
            this.DetailPaleta = new FieldDef()
            {                
                fields = new List<FieldDetail>()
            {
                new FieldDetail { ColName = "TPAL", Label = "Rodzaj: "},                
                new FieldDetail { ColName = "KODK", Label = "Ean: "}
            }
            };

            // Header and position editing is disabled ("Popraw" off). For positions, the add
            // button reads "Pobierz" only for Zwykla and "Dołącz" for other kinds. The "Odłóż"
            // location button is enabled only for Zwykla.
            this.Przyciski = new EditButtons()
            {
                Naglowek = new Buttons()
                {
                    Edytuj = new ButtonsDesc() { Enabled = false, Text = "Popraw" },
                    Nowy = new ButtonsDesc() { Enabled = true, Text = "Dołącz" },
                    Usun = new ButtonsDesc() { Enabled = true, Text = "Usuń" }
                },
                Pozycje = new Buttons()
                {
                    Edytuj = new ButtonsDesc() { Enabled = false, Text = "Popraw" },
                    Nowy = new ButtonsDesc() { Enabled = true, Text = typReorganizacji == TypReorganizacji.Zwykla ? "Pobierz" : "Dołącz" },
                    Usun = new ButtonsDesc() { Enabled = true, Text = "Usuń" },
                    Lokalizacje =  new ButtonsDesc() { Enabled = (typReorganizacji == TypReorganizacji.Zwykla) , Text = "Odłóż"},
                }
            };

            // Identifier and material scans are always allowed. Location scans are allowed only
            // for Zwykla or Rozpakowanie. Pallet scans follow the pallet flag set earlier in this
            // method.
            this.Skanowanie = new AllowScan()
            {
                Identyfikator = true,
                Lokalizacja = typReorganizacji == TypReorganizacji.Zwykla || typReorganizacji == TypReorganizacji.Rozpakowanie,
                Material = true,
                Palety = this.CzyDokumentJestPaletowy
            };

        }

        /// <summary>
        /// Always returns Ok with an empty message and ignores kodk. Being virtual, it lets a
        /// subclass add a real check for a scanned identifier.
        /// </summary>
        public virtual Weryfikacja spr_mat_IDMOB(Kodk kodk)
        {
            Weryfikacja weryfikacja = new Weryfikacja { Ok = true, Message = "" };            

            return weryfikacja;
        }

        /// <summary>
        /// Checks that the quantity being scanned does not exceed stock for the scanned identifier
        /// at the chosen location. It covers only the two non-pallet identifier document types;
        /// every other type returns Ok. Quantities come from decimal.Parse of Ilosc_biez times
        /// Ilosc_paczka, so non-numeric text makes decimal.Parse throw.
        /// </summary>
        private Weryfikacja VeryfyStanMag(EditData editData)
        {
            Weryfikacja weryfikacja = new Weryfikacja { Ok = true, Message = string.Empty };
                        
            // A null result prints as an empty string, so the "_Iden_" test below fails and no
            // identifier is demanded. BezIden types also fail it because "_BezIden_" has "z", not
            // "_", before "Iden".
            PelnyTypDokumentu? typDokumentu = editData.GetFullTypes(NaglowekDokumentu);

            // Identifier-based types cannot be checked without a scanned KodK; the method returns
            // early, so the switch never dereferences a null KodK.
            if (typDokumentu.ToString().Contains("_Iden_") && editData.KodK == null)
            {
                weryfikacja.Ok = false;
                weryfikacja.Message = "Dla tego indeksu materiałowego wymagane jest zeskanowanie identyfikatora!";
                return weryfikacja;
            }

            IEnumerable<IGrouping<int, Stan>> iLD;
            IEnumerable<SumaStanu<decimal>> ldl;
            IEnumerable<IGrouping<string, Eanp>> iLS;
            IEnumerable<SumaIlosci<decimal, decimal>> lsl;
            IEnumerable<Stan> iLD2;
            switch (typDokumentu)
            {
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                    // Stock rows for the identifier are kept only at the chosen location. When
                    // Tw_biez is "0000/00/00", rows with any term pass; otherwise only rows whose
                    // TW equals it pass. GroupBy(p => 1) folds every remaining row into a single
                    // group, so ldl holds one summed ILD or nothing at all.
                    iLD = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann).Where(x => x.ID_LOK == editData.Lokalizacja.IDADD && (editData.Tw_biez == "0000/00/00" || x.TW == editData.Tw_biez)).GroupBy(p => 1);
                    ldl = iLD.Select(g => new SumaStanu<decimal>(g.Sum(x => x.ILD)));
                    // Existing document rows for the same identifier and source location. They all
                    // share SCEAN, so there is at most one group, summing IL into SumIl and ILS
                    // into SumIls.
                    iLS = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD).GroupBy(p => p.SCEAN);
                    lsl = iLS.Select(g => new SumaIlosci<decimal, decimal>(g.Sum(x => x.IL), g.Sum(x=> x.ILS)));
                                        
                    if (ldl.Any())
                    {
                        if (lsl.Any())
                        {
                            // Allowed total is stock plus IL already on rows; requested total is
                            // ILS already on rows plus the new quantity. Example: ILD 20, SumIl 5,
                            // SumIls 8, Ilosc_biez "2", Ilosc_paczka "10": 20 + 5 = 25 < 8 + 20 =
                            // 28. The check fails and the message reports 25, 20 and 8.
                            if (ldl.First().ILD + lsl.First().SumIl < (lsl.First().SumIls + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))))
                            {
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + (ldl.First().ILD + lsl.First().SumIl).ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString() +
                                    "\nzrealizowano: " + (lsl.First().SumIls).ToString();
                                weryfikacja.Ok = false;
                            }
                        }
                        else
                        {
                            // With no existing rows, the new quantity is compared with stock
                            // alone. For example, stock 15 and a quantity of 3 × 6 = 18 is
                            // rejected.
                            if (ldl.First().ILD < decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + ldl.First().ILD.ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString();
                                weryfikacja.Ok = false;
                            }
                        }

                    }
                    else
                    {
                        // No matching stock rows at all, including no row with the required term,
                        // rejects the scan.
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Brak stanu magazynowego!";
                    }                                                            
                    break;

                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    // Unlike the case above, there is no term filter and no summing. Only the ILD
                    // of the first matching stock row is used in the comparisons below.
                    iLD2 = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann).Where(x => x.ID_LOK == editData.Lokalizacja.IDADD);
                    iLS = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD).GroupBy(p => p.SCEAN);
                    lsl = iLS.Select(g => new SumaIlosci<decimal, decimal>(g.Sum(x => x.IL), g.Sum(x => x.ILS)));

                    if (iLD2.Any())
                    {
                        if (lsl.Any())
                        {
                            // Same rule as the located case: stock plus existing IL must cover
                            // existing ILS plus the new quantity.
                            if (iLD2.First().ILD + lsl.First().SumIl < (lsl.First().SumIls + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))))
                            {
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + (iLD2.First().ILD + lsl.First().SumIl).ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString() +
                                    "\nzrealizowano: " + (lsl.First().SumIls).ToString();
                                weryfikacja.Ok = false;
                            }
                        }
                        else
                        {
                            if (iLD2.First().ILD < decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " + iLD2.First().ILD.ToString() + "\nw realizacji: " + (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)).ToString();
                                weryfikacja.Ok = false;
                            }
                        }
                    }
                    else
                    {
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Brak stanu magazynowego!";
                    }

                    break;
            }

            return weryfikacja;
        }

        override
        internal Weryfikacja VerifyLokalizacja(EditData editData)
        {
            // Takes the base result. If that already failed, it is returned untouched; if it
            // passed, the pallet check below decides the result.
            Weryfikacja weryfikacja = base.VerifyLokalizacja(editData);

            if (weryfikacja.Ok)
            {
                // A pallet document only accepts locations flagged Paletowe. In every other
                // combination the result is reset to Ok with "Lokalizacja OK", which replaces the
                // base message.
                if (this.NaglowekDokumentu.paletowe && !editData.Lokalizacja.Paletowe)
                {
                    weryfikacja.Ok = false;
                    weryfikacja.Message = "Lokalizacja nie jest dostępna dla magazynów paletowych.";
                }
                else
                {
                    weryfikacja.Ok = true;
                    weryfikacja.Message = "Lokalizacja OK";
                }
            }

            return weryfikacja;
        }

        /// <summary>
        /// Saves the scanned quantity as a position row and returns the verification from
        /// Save().Weryfikuj(). The method branches on the full document type and on whether a row
        /// is being edited. Pallet types overwrite ILP of a matching row with the new quantity.
        /// Non-pallet types add the new quantity to ILP. Type values not listed keep the base
        /// result. GS1Save runs for every outcome.
        /// </summary>
        override
        internal Weryfikacja RealizacjaPozycji(EditData editData)
        {
            Weryfikacja weryfikacja = base.RealizacjaPozycji(editData);
            
            PelnyTypDokumentu? typDokumentu = editData.GetFullTypes(NaglowekDokumentu);

            // The device-level GS1 setting is read once and passed, with the GS1 hash, to the
            // First extension that picks among matching rows.
            bool ObslugaGS1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;

            switch (typDokumentu)
            {
                // Pallet types first look for a row on the same source location, term, order
                // (ZLEAN) and pallet. The pallet matches when PAL or PALEAN equals the scanned
                // pallet's KODK. The row's GS1 must equal the current hash or be empty.
                case PelnyTypDokumentu.Pal_Iden_Lokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        // Sorting by ILS ascending puts the rows with the least ILS first when
                        // several match.
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie 
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s=>s.ILS);                        
                        
                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Pallet rows take the new quantity as their ILP rather than adding to
                            // it. Example: Ilosc_biez "3" and Ilosc_paczka "12" give ILP 36,
                            // whatever ILP was before.
                            dok.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            
                            // IL follows ILP except for Rozpakowanie, where IL keeps its earlier
                            // value.
                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }
                                                        
                            // Keeps ILS within ILP. Example: ILS 50 with the new ILP 36 becomes
                            // 36; ILS 20 stays 20.
                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            // The row takes the current GS1 hash, so a row that matched with an
                            // empty GS1 is bound to this scan's hash from now on.
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            // No existing row matches, so a new row is created with AddEanp's
                            // quantity rules.
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        // When a position is being edited, UpdateEanp rewrites a row from the
                        // editor values instead of merging by key.
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Same matching and replace-ILP rule as Pal_Iden_Lokal.
                case PelnyTypDokumentu.Pal_Iden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie 
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {                            
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Same matching and replace-ILP rule as the other pallet types.
                case PelnyTypDokumentu.Pal_BezIden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie 
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }                    

                    break;
                // Non-pallet identifier rows are matched on the scanned EAN (SCEAN) instead of the
                // pallet.
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Non-pallet types accumulate: the new quantity is added to the row's
                            // existing ILP. Example: ILP 10 plus 3 × 12 gives 46.
                            dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            // As a fallback, a row for the same material (T equals KTM) that has
                            // no identifier yet is reused if the other keys match.
                            var list2 = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD 
                                && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                            if (list2.Any())
                            {
                                Models.Eanp dok = list2.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                // The reused row takes the scanned identifier's EAN, so later
                                // scans of the same identifier find it through the first query.
                                dok.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                                if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                                {
                                    dok.IL = dok.ILP;
                                }

                                dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                                dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                weryfikacja = dok.Save().Weryfikuj();
                            }
                            else
                            {
                                weryfikacja = AddEanp(editData).Weryfikuj();
                            }
                        }
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    
                    break;
                // Same matching and replace-ILP rule as the other pallet types.
                case PelnyTypDokumentu.Pal_BezIden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie 
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    

                    break;
                // Non-pallet rows without an identifier are matched on material (T equals KTM),
                // and quantities accumulate into ILP.
                case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }                        
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Same accumulating rule as NiePal_BezIden_Lokal.
                case PelnyTypDokumentu.NiePal_BezIden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }                        
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Same identifier-then-material matching and accumulating rule as
                // NiePal_Iden_Lokal.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var list = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                            && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                        if (list.Any())
                        {
                            Models.Eanp dok = list.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                            if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                            {
                                dok.IL = dok.ILP;
                            }

                            dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                            dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = dok.Save().Weryfikuj();
                        }
                        else
                        {
                            // Fallback to a same-material row that has no identifier yet, as in
                            // NiePal_Iden_Lokal.
                            var list2 = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                && (x.GS1 == global::Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).OrderBy(s => s.ILS);

                            if (list2.Any())
                            {
                                Models.Eanp dok = list2.First(ObslugaGS1, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                dok.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                dok.ILP = dok.ILP + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);

                                if (!(typReorganizacji == TypReorganizacji.Rozpakowanie))
                                {
                                    dok.IL = dok.ILP;
                                }

                                dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;
                                dok.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                                weryfikacja = dok.Save().Weryfikuj();
                            }
                            else
                            {
                                weryfikacja = AddEanp(editData).Weryfikuj();
                            }
                        }                        
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                    

                    break;                
            }

            // Called after every branch, with whatever verification resulted, including the
            // unchanged base result for unlisted types.
            this.GS1Save(editData, weryfikacja);

            return weryfikacja;
        }

        /// <summary>
        /// Rewrites one row from the editor values. The row chosen is the one with the smallest ILS
        /// in the whole list passed in, and ties keep list order. Material, pallet, source
        /// location, term, identifier, order and pallet flag are all overwritten, and ILP is
        /// replaced by the new quantity. Returns null when the list is empty.
        /// </summary>
        override
        internal Ret UpdateEanp(List<Eanp> pozs, EditData editData)
        {
            Ret ret = null;

            if (pozs.Any())
            {
                Eanp dok = pozs.OrderBy(s=>s.ILS).First();

                dok.SetMat(editData.Material);
                dok.SetPal(editData, NaglowekDokumentu.paletowe);
                dok.SetLokz(editData.Lokalizacja);
                dok.TW = editData.Tw_biez;
                dok.TYMCZAS = editData.Material == null ? string.Empty : editData.Material.KODK;
                dok.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
                dok.ZLEAN = editData.Zlecenie;
                dok.ZPALET = this.NaglowekDokumentu.paletowe ? 1 : 0;
                dok.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);                
                
                // For LokalizacjaInwentaryzacyjna, ILS and IL both equal the new ILP, so the row
                // counts as complete. For other kinds, IL is left as it was.
                if (typReorganizacji == TypReorganizacji.LokalizacjaInwentaryzacyjna)
                {
                    dok.ILS = dok.ILP;
                    dok.IL = dok.ILP;
                }

                // Limits ILS to ILP. Example: ILS 12 with the new ILP 8 becomes 8.
                dok.ILS = dok.ILS > dok.ILP ? dok.ILP : dok.ILS;

                ret = dok.Save();
            }

            return ret;
        }

        /// <summary>
        /// Creates and saves a new position row from the editor values. IL and ILP get the scanned
        /// quantity, IL2 gets Ilosc_biez2 times the same Ilosc_paczka, and ILS starts at 0.
        /// </summary>
        override
        internal Ret AddEanp(EditData editData)
        {                        
            Eanp eanp = new Eanp();

            // Init runs first, so the assignments below take precedence over anything it sets.
            eanp.Init(NaglowekDokumentu);

            eanp.AKT = "T";
            eanp.BEZOZN = string.Empty;
            eanp.CZY_D = "T";
            eanp.SetMat(editData.Material);
            eanp.SetPal(editData, NaglowekDokumentu.paletowe);
            eanp.SetLokz(editData.Lokalizacja);
            eanp.NRC = this.NaglowekDokumentu.NRC;
            eanp.TW = editData.Tw_biez;
            eanp.TYMCZAS = editData.Material == null ? string.Empty : editData.Material.KODK;
            eanp.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
            eanp.UNIK = "";
            eanp.ZLEAN = editData.Zlecenie;
            eanp.ZPALET = this.NaglowekDokumentu.paletowe ? 1 : 0;                   
            eanp.IL = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
            // The package multiplier applies to both quantities. Example: Ilosc_biez2 "4" with
            // Ilosc_paczka "6" gives IL2 24.
            eanp.IL2 = decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
            eanp.ILP = eanp.IL;            
            eanp.ILS = 0;
            
            // For LokalizacjaInwentaryzacyjna and Rozpakowanie, the new row starts with ILS equal
            // to ILP. Zwykla rows start at ILS 0.
            if (typReorganizacji == TypReorganizacji.LokalizacjaInwentaryzacyjna || typReorganizacji == TypReorganizacji.Rozpakowanie)
            {
                eanp.ILS = eanp.ILP;
                eanp.IL = eanp.ILP;
            }

            return eanp.Save();
        }

        /// <summary>
        /// Runs the base checks and appends the stock check only if none of them reports an error.
        /// This keeps VeryfyStanMag from running on input the base rejected.
        /// </summary>
        override
        internal List<Weryfikacja> VerifyAll(EditData editData)
        {
            List<Weryfikacja> list = base.VerifyAll(editData);
            
            if (!list.Error()) list.Add(VeryfyStanMag(editData));

            return list;
        }
                
        /// <summary>
        /// Builds the ARR column marker from ILP and ILS. Unicode arrows are used when the device
        /// allows them; otherwise "+" and "-" are used.
        /// </summary>
        override
        internal string GetArr(Eanp d)
        {
            string arrUp = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "↥" : "+";
            string arrDown = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "↧" : "-";
            string arr = "-";
            // Example: ILP 10, ILS 4 gives the up marker, and ILP 10, ILS 10 gives up plus down
            // ("↥↧" or "+-"). ILP of 0 or below, or ILS above ILP, leaves "-".
            if (d.ILP > 0 && d.ILS < d.ILP)
            {
                arr = arrUp;
            }
            else if (d.ILP > 0 && d.ILP == d.ILS)
            {
                arr = arrUp + arrDown;
            }
            return arr;
        }

        /// <summary>
        /// Overwrites ARR on every row in the list using GetArr.
        /// </summary>
        override
        internal void FillARR(List<Eanp> r)
        {            
            r.ForEach(d => d.ARR = GetArr(d));                        
        }

        /// <summary>
        /// Fills the two display helpers used by the DetailEanp layout. Helper_1 shows IL with its
        /// unit, or is empty when IL is 0 or less. Helper_2 always shows ILP after "pob:" and ILS
        /// after "odł:".
        /// </summary>
        override
        internal void SetPozHelper(Eanp r)
        {          
            r.Helper_1 = r.IL > 0 ? string.Format("{0} [{1}]", r.IL, r.JM) : string.Empty;

            // When WS2 is positive, the second quantity and its unit are appended. Example: IL 5,
            // JM "kg", IL2 2, J2 "op" gives "5 kg (2 op)".
            if (r.WS2 > 0)
            {
                r.Helper_1 = r.IL > 0 ? string.Format("{0} {1} ({2} {3})", r.IL, r.JM, r.IL2, r.J2) : string.Empty;
                r.Helper_2 = string.Format("pob: {0}, odł: {1}", r.ILP, r.ILS);
            }
            else
            {
                r.Helper_2 = string.Format("pob: {0}, odł: {1}", r.ILP, r.ILS);
            }
        }

        /// <summary>
        /// Empty override, so no per-row button changes are applied for this document.
        /// </summary>
        override
        internal void SetPozBtn(Eanp r, ImageButtonText[] b)
        {
        }

        /// <summary>
        /// Produces the summary label for the current material at the current location. It returns
        /// an empty string unless there are rows and both Material and Lokalizacja are set.
        /// </summary>
        override
        internal string SetPozLabelInfo(List<Eanp> poz, EditData edt)
        {
            string result = string.Empty;

            if (poz != null && poz.Any() && edt.Material != null && edt.Lokalizacja != null)
            {
                List<Eanp> list = new List<Eanp>();

                // With a scanned identifier, rows are matched by its EAN. Without one, rows are
                // matched by material id, always within the chosen source location.
                if (edt.KodK != null)
                    list = poz.Where(d => d.SCEAN == edt.KodK.EAN && d.IDLOKZ == edt.Lokalizacja.IDADD).ToList();
                else
                    list = poz.Where(d => d.IDMAT == edt.Material.IDADD && d.IDLOKZ == edt.Lokalizacja.IDADD).ToList();


                if (list.Any())
                {
                    // The label reads total IL over total ILP. Example: rows with IL 4 and 6 and
                    // ILP 5 and 10 give "Na pozycjach: 10/15[JM]".
                    decimal sumZl = list.Sum(d => d.ILP);
                    decimal sumZr = list.Sum(d => d.IL);

                    result = string.Format("Na pozycjach: {0}/{1}[{2}]", sumZr, sumZl, edt.Material.JM);
                }
            }

            return result;
        }

        /// <summary>
        /// Sets SHOW on each row. With showCompleted false every row is shown. With it true, only
        /// rows whose ILP exceeds ILS are shown. Example: ILP 10, ILS 10 is hidden when it is true.
        /// </summary>
        override
        internal void SetShow(List<Eanp> d, bool showCompleted)
        {
            foreach (Eanp eanp in d)
            {
                bool iLS = eanp.ILP > eanp.ILS;
                eanp.SHOW = (iLS || !showCompleted);
            }
        }
        
    }
}
