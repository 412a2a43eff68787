/*
 * Defines the inventory-count document on top of DokumentComplex. The constructor fixes its type,
 * kind, symbol and edit permissions, and builds the field layouts for the header, a position and a
 * pallet. The three Verify overrides take the base results and add inventory rules:
 * VerifyLokalizacja and VerifyMaterial rework a single result, and VerifyAll appends one more.
 * RealizacjaPozycji books a confirmed scan into NaglowekDokumentu.Pozycje. It picks the full
 * document type, then either updates a matching position or adds a new one, and always ends with
 * GS1Save. Every override reads the shared NaglowekDokumentu header, so it has to be set before
 * any of them runs.
 */
using System.Collections.Generic;
using System.Linq;
using EvviRio.Models;
using Magazyn.AppCode;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// Inventory document whose scanned positions merge into existing rows when location, term,
    /// order and GS1 hash agree. Whether rows merge by pallet, scanned code or material depends on
    /// the full document type.
    /// </summary>
    public class DokumentInwentaryzacja : DokumentComplex
    {
        /// <summary>
        /// The czyPaletowe argument is not read. CzyDokumentJestPaletowy is always set to false
        /// here, and the pallet behaviour below comes from NaglowekDokumentu.paletowe instead.
        /// </summary>
        public DokumentInwentaryzacja(bool czyPaletowe) : base()
        {
            TypDokuemntu = TypDokumentu.Inwentaryzacja;
            RodzajDokumentu = RodzajDokumentu.Wewnetrzny;
            TypZamowienia = TypZamowienia.Brak;
            CzyDokumentJestPaletowy = false;
            symbolString = "I";
            DisplayDocName = "Inwentura";
            // All three edit switches are false, so the document's internal/external kind,
            // customer orders and orders cannot be changed. TextWhenKhZlecEditDisable is the
            // prompt text kept for that locked state.
            CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny = false;
            CzyMoznaEdytowac_ZamowieniaKontrahenta = false;
            CzyMoznaEdytowac_Zlecenia = false;
            TextWhenKhZlecEditDisable = "Czy rozpocząć inwentaryzację? \n" +
                "Uwaga. Jeżeli inwentaryzacja jest paletowa należy zaznaczyć pole 'Paletowe'";
            // Location hinting is not fixed per document. It follows the device setting shared by
            // issue and inventory documents in the current session.
            PodpowiadanieLokalizacji = MainForm.myConfig.MySession.MyMeritDeviceConfig.PodpowiadanieLokalizacjiNaPrzyWydInw;
            // Expiry term (TW) editing is always allowed. Term is one of the keys used to match
            // positions in RealizacjaPozycji, so changing it can start a new position.
            CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.ZawszeMozna;
            // Maps the boolean text of the paletowe header column to Polish yes/no for display. A
            // value of "True" shows as "Tak" next to the "Palety: " label.
            Dictionary<string, string> translator = new Dictionary<string, string>();
            translator.Add("True", "Tak");
            translator.Add("False", "Nie");
            // Header layout: symbol, server date and the pallet flag. Only the pallet flag uses
            // the translator.
            DetailEann = new Controls.Code.FieldDef()
            {
                fields = new List<Controls.Code.FieldDetail>()
                    {
                        new Controls.Code.FieldDetail(){ColName = "SYM", Label = "Symbol: "},
                        new Controls.Code.FieldDetail(){ColName = "DATA_SRV", Label = "Data: "},
                        new Controls.Code.FieldDetail(){ColName = "paletowe", Label = "Palety: ", Translator = translator}
                    }
            };

            // Position layout. Quantity is read from the Helper_2 column, and the optional fields
            // (code, name, term, location, identifier) have DisplayEmpty set to false.
            DetailEanp = new Controls.Code.FieldDef()
            {

                fields = new List<Controls.Code.FieldDetail>()
                    {
                        new Controls.Code.FieldDetail(){ColName = "T", Label = "Kod: ", DisplayEmpty = false},
                        new Controls.Code.FieldDetail(){ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty = false},
                        new Controls.Code.FieldDetail(){ColName = "Helper_2", Label = "Ilość: "},
                        new Controls.Code.FieldDetail(){ColName = "TW", Label = "Termin: ", DisplayEmpty = false},
                        new Controls.Code.FieldDetail(){ColName = "LOKZ", Label = "Lokalizacja: ", DisplayEmpty = false},
                        new Controls.Code.FieldDetail(){ColName = "SCEAN", Label = "Identyfikator: ", DisplayEmpty = false},
                    }
            };
            // Pallet layout with only the pallet kind and its EAN. KODK is also the value matched
            // against PAL or PALEAN when pallet positions are merged.
            DetailPaleta = new Controls.Code.FieldDef()
            {

                fields = new List<Controls.Code.FieldDetail>()
                    {
                        new Controls.Code.FieldDetail(){ColName = "TPAL", Label = "Rodzaj: "},
                        new Controls.Code.FieldDetail(){ColName = "KODK", Label = "Ean: "}
                    }
            };
        }

        /// <summary>
        /// Adds the pallet rule on top of the base location check. A base failure is returned
        /// unchanged, so its message is kept.
        /// </summary>
        internal override Weryfikacja VerifyLokalizacja(EditData editData)
        {
            var weryfikacja = base.VerifyLokalizacja(editData);
            if (weryfikacja.Ok == true)
            {
                // On a pallet inventory, only locations flagged Paletowe are accepted. Example:
                // header paletowe = true and location Paletowe = false gives Ok = false with the
                // pallet message.
                if (NaglowekDokumentu.paletowe)
                {
                    if (editData.Lokalizacja.Paletowe == false)
                    {
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Lokalizacja nie jest dostępna dla magazynów paletowych.";
                    }
                    else
                    {
                        // Both success branches replace the base message with "Lokalizacja OK", so
                        // any text the base put on a passing result is lost.
                        weryfikacja.Ok = true;
                        weryfikacja.Message = "Lokalizacja OK";
                    }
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
        /// Adds at most one entry to the base list. Nothing is added for pallet inventories, for
        /// external documents, or when the base list already reports an error.
        /// </summary>
        internal override List<Weryfikacja> VerifyAll(EditData editData)
        {
            var weryfikacja = base.VerifyAll(editData);
            // Created up front, but it only reaches the list inside the internal-document branch.
            Weryfikacja weryfikacjaInv = new Weryfikacja();
            if (NaglowekDokumentu.paletowe == false)
            {
                if (weryfikacja.Error() == false)
                {
                    if (NaglowekDokumentu.rodzajDokumentu == RodzajDokumentu.Wewnetrzny)
                    {

                        // A scan is rejected only when all of these hold: the location holds
                        // identifiers, the material requires an identifier, and its identification
                        // type is none of attribute, delivery, production order or production
                        // batch identification. Example: identifier location, identifier required,
                        // type outside those four gives Ok = false.
                        if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && (editData.Material.CzyWymaganyIdentyfikator && (editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow
                            && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego
                            && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej)))
                        {
                            weryfikacjaInv.Ok = false;
                            weryfikacjaInv.Message = "Zeskanowany identyfikator nie może zostać dodany na tym typie inwentaryzacji.";
                        }
                        else
                        {
                            weryfikacjaInv.Ok = true;
                            weryfikacjaInv.Message = "Identyfikator OK";
                        }
                        // Appended after the base results, so callers reading the list in order
                        // see the inventory rule last.
                        weryfikacja.Add(weryfikacjaInv);
                    }
                }
            }
            return weryfikacja;
        }

        /// <summary>
        /// Replaces the base material result with the identifier rule. The base Ok and Message are
        /// always overwritten, so a base failure does not survive this override.
        /// </summary>
        internal override Weryfikacja VerifyMaterial(EditData editData)
        {
            var weryfikacja = base.VerifyMaterial(editData);
            // Both branches use the same condition and messages as VerifyAll. The result is the
            // same whether rodzajDokumentu is external or internal; only the message wording
            // differs from VerifyAll.
            if (NaglowekDokumentu.rodzajDokumentu == RodzajDokumentu.Zewnetrzny)
            {
                if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && (editData.Material.CzyWymaganyIdentyfikator && (editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow
                    && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego
                    && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej)))
                {
                    weryfikacja.Ok = false;
                    weryfikacja.Message = "Zeskanowany materiał nie może zostać dodany na tym typie inwentaryzacji.";
                }
                else
                {
                    weryfikacja.Ok = true;
                    weryfikacja.Message = "Materiał (Typ ID) OK";
                }
            }
            else
            {
                if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && (editData.Material.CzyWymaganyIdentyfikator && (editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow
                    && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego
                    && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej)))
                {
                    weryfikacja.Ok = false;
                    weryfikacja.Message = "Zeskanowany materiał nie może zostać dodany na tym typie inwentaryzacji.";
                }
                else
                {
                    weryfikacja.Ok = true;
                    weryfikacja.Message = "Materiał (Typ ID) OK";
                }
            }
            // Returns the same object the base produced, now carrying the inventory verdict.
            return weryfikacja;
        }

        /// <summary>
        /// Books one scan. It starts from the base result and overwrites it in every handled case.
        /// The full document type comes from editData and the header, and the GS1 handling flag
        /// comes from the session's device config.
        /// </summary>
        internal override Weryfikacja RealizacjaPozycji(EditData editData)
        {
            var weryfikacja = base.RealizacjaPozycji(editData);
            // ERROR, and any type not listed, leave the base result as it is. GS1Save still runs
            // on it.
            var typ = editData.GetFullTypes(NaglowekDokumentu).Value;
            bool obslugaGS1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;
            switch (typ)
            {
                case PelnyTypDokumentu.Pal_Iden_Lokal:
                      {
                    // A fresh scan is merged into an existing position or added as new. An edited
                    // position goes through UpdateEanp.
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        // For pallet types, a matching row has the same location, term and order,
                        // a pallet column (PAL or PALEAN) equal to the scanned pallet code, and
                        // either the same GS1 hash or no GS1 at all.
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                  && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            // A match is picked through the First overload that takes the GS1 flag
                            // and the hash, not the plain LINQ First.
                            var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            // On pallet types ILS is replaced, not added to, while ILS2
                            // accumulates. Example: ILS 5, Ilosc_biez "3", Ilosc_paczka "2" gives
                            // ILS = 6. decimal.Parse throws on text that is not a number in the
                            // current culture.
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            // The row takes the hash of the current GS1 list. A row matched
                            // because its GS1 was blank is therefore tied to this scan from now
                            // on.
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            // Save is followed by Weryfikuj, and that result becomes what the
                            // method returns.
                            weryfikacja = eanp.Save().Weryfikuj();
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
                }
                    break;
                // Same pallet merge rule as the located variant. Location still takes part in the
                // match even though this type has no location.
                case PelnyTypDokumentu.Pal_Iden_BezLokal:
                    {
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                  && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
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

                }
                    break;
                // Pallet without identifiers. The matching and overwrite-ILS rule are the same as
                // the other pallet cases.
                case PelnyTypDokumentu.Pal_BezIden_Lokal:
                      {
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                  && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            Eanp eanp;
                            eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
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

                }
                    break;
                // Non-pallet identifier case with a two-step search. It first looks for a row with
                // the same scanned code (SCEAN), then for a row of the same material with no code
                // yet.
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                      {
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        // Matching is on the EAN of editData.KodK, so KodK has to be set here.
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD
                                                  && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            // Non-pallet quantities add up. Example: ILS 5, Ilosc_biez "3",
                            // Ilosc_paczka "2" gives ILS = 11, and ILS2 grows the same way.
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
                        }
                        else
                        {
                            // Fallback: a row of the same material (T equals KTM) at the same
                            // location, term, order and GS1 whose SCEAN is still empty. It gets
                            // claimed by this scan.
                            var poz2 = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                       && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                       && x.ZLEAN == editData.Zlecenie && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (poz2.Any())
                            {
                                var eanp = poz2.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                                // Stamps the scanned code on the claimed row, so the next scan of
                                // the same code matches in the first search.
                                eanp.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                                weryfikacja = eanp.Save().Weryfikuj();
                            }
                            else
                            {
                                // With no row for the code and no unclaimed row for the material,
                                // a new position is added.
                                weryfikacja = AddEanp(editData).Weryfikuj();
                            }
                        }
                    }
                    else
                    {
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }
                }
                    break;
                // Pallet, no identifiers, no location. The rule is the same as the other pallet
                // cases: ILS is overwritten and ILS2 accumulates.
                case PelnyTypDokumentu.Pal_BezIden_BezLokal:
                    {
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                        {
                            var poz = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                      && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ZLEAN == editData.Zlecenie
                                                      && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (poz.Any())
                            {
                                var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                                eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                                weryfikacja = eanp.Save().Weryfikuj();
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
                    }
                    break;
                // Non-pallet without identifiers. Rows merge by material (T equals KTM) together
                // with location, term, order and GS1, and quantities add up.
                case PelnyTypDokumentu.NiePal_BezIden_Lokal:
                      {
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD
                                                  && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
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
                }
                    break;
                // Same material-based merge as the located variant, with location still part of
                // the match.
                case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                    {
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var poz = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD
                                                  && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                                  && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (poz.Any())
                        {
                            var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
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
                }
                    break;
                // Non-pallet identifier case without location. It uses the same two-step
                // code-then-material search as NiePal_Iden_Lokal.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    {
                        if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                        {
                            var poz = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD
                                                      && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie
                                             && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (poz.Any())
                            {
                                var eanp = poz.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                                eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                                weryfikacja = eanp.Save().Weryfikuj();
                            }
                            else
                            {
                                // Claims a same-material row whose SCEAN is empty before it falls
                                // back to adding a new one.
                                var poz2 = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                           && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                           && x.ZLEAN == editData.Zlecenie
                                                           && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                                if (poz2.Any())
                                {
                                    var eanp = poz2.First(obslugaGS1, GS1Scanner.GetHash(editData.GS1List));
                                    // After this, the row is found by its code in the first search
                                    // on the next scan.
                                    eanp.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                    eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                    eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                                    eanp.GS1 = GS1Scanner.GetHash(editData.GS1List);
                                    weryfikacja = eanp.Save().Weryfikuj();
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
                    }
                    break;
                // No booking is done for an unresolved type. The base result is returned after
                // GS1Save.
                case PelnyTypDokumentu.ERROR:
                    break;
                default:
                    break;
            }
            // Runs after every case, including ERROR and default, with whichever result the switch
            // left.
            GS1Save(editData, weryfikacja);
            return weryfikacja;
        }
    }
}
