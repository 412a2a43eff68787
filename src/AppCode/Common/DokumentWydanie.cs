/*
 * Handles the WZ issue document on top of DokumentComplex. The constructor fixes the document
 * kind, the pallet flag, the location hints from the device config and the field layouts for
 * header, position and pallet details. A scan passes through VerifyMaterial, VerifyLokalizacja and
 * VerifyAll; VerifyAll calls VerifyStanMag, which weighs the requested quantity against stock from
 * Stan.getDataWs and against what NaglowekDokumentu.Pozycje already holds. RealizacjaPozycji then
 * merges the quantity into a matching Eanp line, or adds or updates one, and ends with GS1Save.
 * Most methods read the shared header NaglowekDokumentu and the per-scan EditData, and
 * VerifyLokalizacja can replace editData.Paleta before it is used for realization.
 */
using EvviRio.AppCode.Controls.Code;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvviRio.Models;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// The constructor argument sets only CzyDokumentJestPaletowy. The verification and realization
    /// overrides read the pallet mode from NaglowekDokumentu.paletowe and from GetFullTypes
    /// instead.
    /// </summary>
    public class DokumentWydanie : DokumentComplex
    {
        /// <summary>
        /// Holds per-group totals of the IL and ILS columns of document positions, built by
        /// VerifyStanMag so stock can be compared with what the document already carries.
        /// </summary>
        private class SumaIlosci
        {
            public decimal SumIl { get; set; }
            public decimal SumIls { get; set; }
        }

        /// <summary>
        /// Sets the kind of document (issue, external, sales order), its symbol and display name,
        /// and the detail layouts. Properties assigned here are not declared in this class, so they
        /// come from DokumentComplex.
        /// </summary>
        public DokumentWydanie(bool czyPaletowe)
        {
            TypDokuemntu = TypDokumentu.Wydanie;
            RodzajDokumentu = RodzajDokumentu.Zewnetrzny;
            TypZamowienia = TypZamowienia.Sprzedazy;

            CzyDokumentJestPaletowy = czyPaletowe;
            symbolString = "WZ";
            DisplayDocName = "Wydania";
            ZmieniajStylGridDokumentNaWewnetrzny = false;
            // Turns the text of a boolean column into the word shown to the user. Only the
            // paletowe field in DetailEann uses it.
            var translator = new Dictionary<string, string> {{"True", "Tak"}, {"False", "Nie"}};

            // Both location-hint settings are read from the session's device config once, when the
            // document object is built.
            PodpowiadanieLokalizacji = MainForm.myConfig.MySession.MyMeritDeviceConfig.PodpowiadanieLokalizacjiNaPrzyWydInw;
            UmozliwicPokazanieZakladkiDodatkowe = false;
            // Expiry-date editing is allowed only under the DodatkowaWeryfikacjaDostawy mode for
            // this document.
            CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.DodatkowaWeryfikacjaDostawy;
            PodpowiadanieLokalizacjiDlaWydanPaletowych = MainForm.myConfig.MySession.MyMeritDeviceConfig.PodpowiadanieLokalizacjiDlaWydanPaletowych;

            // Header detail layout: each ColName must match a column of the header data, and Label
            // is the caption shown before its value.
            DetailEann = new FieldDef
            {
                fields = new List<FieldDetail>
                {
                    new FieldDetail { ColName = "SYM", Label = "Symbol: " },
                    new FieldDetail { ColName = "DATA_SRV", Label = "Data: " },
                    new FieldDetail { ColName = "KODKH", Label = "Kod: " },
                    new FieldDetail { ColName = "KH", Label = "Klient: " },
                    new FieldDetail { ColName = "SYMZAM", Label = "Zam.: " , DisplayEmpty = false},
                    new FieldDetail { ColName = "SYMZL", Label = "Zlec.: " , DisplayEmpty = false},
                    new FieldDetail { ColName = "paletowe", Label = "Palety: ", Translator = translator }
                }
            };

            // Position detail layout; the Helper_2 column is shown under the "Pobrano" caption.
            DetailEanp = new FieldDef
            {
                fields = new List<FieldDetail>
                {
                    new FieldDetail { ColName= "T", Label = "Kod: " , DisplayEmpty = false},
                    new FieldDetail {ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty = false},
                    new FieldDetail {ColName = "Helper_2", Label = "Pobrano: "},
                    new FieldDetail {ColName = "TW",  Label = "Termin: " , DisplayEmpty = false},
                    new FieldDetail {ColName = "LOKZ", Label = "Lokalizacja: " , DisplayEmpty = false},
                    new FieldDetail {ColName = "SCEAN", Label = "Identyfikator: " , DisplayEmpty = false}
                }
            };

            // Pallet detail layout with the pallet kind and its code.
            DetailPaleta = new FieldDef
            {
                fields = new List<FieldDetail>
                {
                    new FieldDetail { ColName= "TPAL", Label = "Rodzaj: " },
                    new FieldDetail { ColName = "KODK", Label = "Ean: "}
                }
            };
        }


        /// <summary>
        /// Checks that the scanned quantity fits the stock at the chosen location. The requested
        /// amount is Ilosc_biez × Ilosc_paczka, both parsed with decimal.Parse, so non-numeric text
        /// throws instead of failing the check. Only the first stock row and the first group of
        /// positions are used.
        /// </summary>
        Weryfikacja VerifyStanMag(EditData editData)
        {
            Weryfikacja weryfikacja;
            IEnumerable<Stan> stEnum;
            IEnumerable<SumaIlosci> eanpSum;
            // Starts as a pass with an empty message, so any case that doesn't set it, or any type
            // without a case, returns a pass.
            weryfikacja = new Weryfikacja { Message = "", Ok = true };
            // Only non-pallet full types have checks here; pallet types match no case and fall
            // through with the pass set above.
            switch (editData.GetFullTypes(this.NaglowekDokumentu).Value)
            {
                case PelnyTypDokumentu.NiePal_Iden_Lokal:
                    // Stock rows for the scanned EAN, kept only where the stock location equals
                    // the chosen location.
                    stEnum = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann).Where(x => x.ID_LOK == editData.Lokalizacja.IDADD);
                    // Sums IL and ILS over the lines already on the document for the same EAN and
                    // location. Grouping by that same EAN gives at most one group.
                    eanpSum = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD)
                    .GroupBy(p => p.SCEAN).Select(g =>
                        new SumaIlosci { SumIl = g.Sum(x => x.IL), SumIls = g.Sum(x => x.ILS) });
                    if (stEnum.Any())
                    {
                        if (eanpSum.Any())
                        {
                            // Quantity on the lines is added to the stock, and quantity already
                            // realized is added to the request. Example: ILD 10, SumIl 4, SumIls
                            // 3, request "2" × "5" = 10 gives 14 < 13, false, so it passes; with
                            // SumIls 5 it fails with 14 < 15.
                            if (stEnum.First().ILD + eanpSum.First().SumIl < eanpSum.First().SumIls +
                                decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    (stEnum.First().ILD + eanpSum.First().SumIl) +
                                    "\nw realizacji: " +
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)) +
                                    "\nzrealizowano: " +
                                    eanpSum.First().SumIls;
                            }
                        }
                        else
                        {
                            // With no lines yet for this EAN, the request alone is compared with
                            // ILD. Example: ILD 8 and request 2 × 5 = 10 fails.
                            if (stEnum.First().ILD <
                                decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    stEnum.First().ILD 
                                    + "\nw realizacji: " + 
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            }
                        }
                    }
                    else
                    {
                        // Having no stock row at this location fails the check outright.
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Brak stanu magazynowego!";
                    }
                    break;
                // Material without an identifier at a location-managed site gets no stock check.
                case PelnyTypDokumentu.NiePal_BezIden_Lokal:

                    break;
                case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
                    // Stock is looked up by the material's KODK and also filtered by the current
                    // expiry date Tw_biez.
                    stEnum = Stan.getDataWs(editData.Material.KODK, editData.IdAddEann).Where(x => x.ID_LOK == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez);
                    // Lines are matched by material, location and expiry but grouped by SCEAN, so
                    // several groups can exist; only the first group's sums enter the comparison.
                    eanpSum = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez)
                    .GroupBy(p => p.SCEAN).Select(g =>
                        new SumaIlosci { SumIl = g.Sum(x => x.IL), SumIls = g.Sum(x => x.ILS) });
                    if (stEnum.Any())
                    {
                        if (eanpSum.Any())
                        {
                            if (stEnum.First().ILD + eanpSum.First().SumIl < eanpSum.First().SumIls +
                                decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    (stEnum.First().ILD + eanpSum.First().SumIl)
                                    + "\nw realizacji: " +
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)) +
                                    "\nzrealizowano: " +
                                    eanpSum.First().SumIls; ;
                            }
                        }
                        else
                        {
                            if (stEnum.First().ILD < decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    stEnum.First().ILD
                                    + "\nw realizacji: " +
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            }
                        }

                    }
               
                    else
                    {
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Brak stanu magazynowego!";
                    }
                    break;
                // Uses the same EAN and location filters as NiePal_Iden_Lokal, so the outcome
                // matches that case.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    stEnum = Stan.getDataWs(editData.KodK.EAN, editData.IdAddEann).Where(x => x.ID_LOK == editData.Lokalizacja.IDADD);
                    eanpSum = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN && x.IDLOKZ == editData.Lokalizacja.IDADD)
                    .GroupBy(p => p.SCEAN).Select(g =>
                        new SumaIlosci { SumIl = g.Sum(x => x.IL), SumIls = g.Sum(x => x.ILS) });
                    if (stEnum.Any())
                    {
                        if (eanpSum.Any())
                        {
                            if (stEnum.First().ILD + eanpSum.First().SumIl < eanpSum.First().SumIls +
                                decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    (stEnum.First().ILD + eanpSum.First().SumIl)
                                    + "\nw realizacji: " +
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka)) +
                                    "\nzrealizowano: " +
                                    eanpSum.First().SumIls; ;
                            }
                        }
                        else
                        {
                            if (stEnum.First().ILD < decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka))
                            {
                                weryfikacja.Ok = false;
                                weryfikacja.Message = "Zbyt duża ilość.\nStan magazynowy dla wybranego identyfikatora: " +
                                    stEnum.First().ILD
                                    + "\nw realizacji: " +
                                    (decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka));
                            }
                        }
                    }
                    else
                    {
                        weryfikacja.Ok = false;
                        weryfikacja.Message = "Brak stanu magazynowego!";
                    }
                    break;
                // An unresolved document type leaves the initial pass in place.
                case PelnyTypDokumentu.ERROR:
                    break;

            }

            return weryfikacja;
        }

        /// <summary>
        /// Decides whether the scanned material may go on this document. It depends on whether the
        /// location keeps identifiers and on the material's identification type.
        /// </summary>
        internal override Weryfikacja VerifyMaterial(EditData editData)
        {
            // The base result object is reused, but both branches below overwrite its Ok and
            // Message, so the base outcome does not survive.
            var wer = base.VerifyMaterial(editData);

            // External and other document kinds apply the same rule, once as an if and once as a
            // guarded switch.
            if (this.NaglowekDokumentu.rodzajDokumentu == RodzajDokumentu.Zewnetrzny)
            {
                // Rejects when the location keeps identifiers and the material requires one,
                // unless its TypIdentifikacji is one of the four listed types. Example: an
                // identifier-required material of another type at such a location fails; the same
                // material at a location without identifiers passes.
                if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej)
                {
                    wer.Ok = false;
                    wer.Message = "Zeskanowany materiał nie może zostać dodany na tym typie przyjęcia.";
                }
                else
                {
                    wer.Ok = true;
                    wer.Message = "Materiał (Typ ID) OK";
                }
            }
            else
            {
                switch (editData.Lokalizacja.LokalizacjaZidentyfikatorami)
                {
                    // The when guard repeats the rule of the external branch for a location with
                    // identifiers; a location without identifiers always goes to default.
                    case true when editData.Material.CzyWymaganyIdentyfikator && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej:
                        wer.Ok = false;
                        wer.Message = "Zeskanowany materiał nie może zostać dodany na tym typie przyjęcia.";
                        break;
                    default:
                        wer.Ok = true;
                        wer.Message = "Materiał (Typ ID) OK";
                        break;
                }
            }

            return wer;
        }

        /// <summary>
        /// Returns the base checks, extended by the stock check from VerifyStanMag.
        /// </summary>
        internal override List<Weryfikacja> VerifyAll(EditData editData)
        {
            var verList = base.VerifyAll(editData);

            // VerifyStanMag reads KodK, Material and Lokalizacja of the scan, so it runs only when
            // the base list holds no error. Its result is appended to the same list.
            if (!verList.Error())
                verList.Add(VerifyStanMag(editData));

            var wer = new Weryfikacja();

            if (!NaglowekDokumentu.paletowe)
            {
                if (!verList.Error())
                {
                    if (this.NaglowekDokumentu.rodzajDokumentu == RodzajDokumentu.Zewnetrzny)
                    {
                        if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej)
                        {
                            wer.Ok = false;
                            wer.Message = "Zeskanowany materiał nie może zostać dodany na tym typie wydania.";
                        }
                        else
                        {
                            wer.Ok = true;
                            wer.Message = "Zeskanowany materiał OK.";
                        }
                    }
                    else
                    {

                        switch (editData.Lokalizacja.LokalizacjaZidentyfikatorami)
                        {
                            case true when editData.Material.CzyWymaganyIdentyfikator && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej:
                                wer.Ok = false;
                                wer.Message = "Zeskanowany materiał nie może zostać dodany na tym typie wydania.";
                                break;
                            default:
                                wer.Ok = true;
                                wer.Message = "Zeskanowany materiał OK.";
                                break;
                        }
                    }
                }
            }
          
            // The returned list holds the base results plus, when those had no error, one
            // stock-check entry.
            return verList;

        }


        /// <summary>
        /// Refines the base location check for issues: it rejects locations not open for documents,
        /// mismatched pallet modes, and pallets sitting in another warehouse.
        /// </summary>
        internal override Weryfikacja VerifyLokalizacja(EditData editData)
        {
            var wer = base.VerifyLokalizacja(editData);
            // A failed base check is returned unchanged. Only a passing one is narrowed further.
            if (wer.Ok)
            {
                // A location with DOK set to "N" cannot be used for any issue.
                if (editData.Lokalizacja != null && editData.Lokalizacja.DOK == "N")
                {
                    wer.Ok = false;
                    wer.Message = "Lokalizacja nie jest dostępna dla wydań.";
                }
                else if (NaglowekDokumentu.paletowe && !editData.Lokalizacja.Paletowe)
                {
                    wer.Ok = false;
                    wer.Message = "Lokalizacja nie jest dostępna dla magazynów paletowych.";
                }
                else if (!NaglowekDokumentu.paletowe && editData.Lokalizacja.Paletowe)
                {
                    wer.Ok = false;
                    wer.Message = "Lokalizacja paletowa nie jest dostępna dla dokumentów niepaletowych.";
                }
                else if (NaglowekDokumentu.paletowe && editData.Lokalizacja.Paletowe)
                {


                    // The pallet's own location must be known before its warehouse can be
                    // compared.
                    if (editData.Paleta.Lokalizacja == null)
                    {
                        wer.Ok = false;
                        wer.Message = "Brak przypisanej lokalizacji do palety.";
                        return wer;
                    }

                    // Reloads the pallet by its code and keeps the old object when nothing comes
                    // back. The replacement is stored on editData, so later steps such as
                    // RealizacjaPozycji work with the reloaded pallet.
                    var t = Paln.getDataWs(editData.Paleta.KODK, false);
                    editData.Paleta = t.Any() ? t.First() : editData.Paleta;

                    // The scanned location must lie in the same warehouse (MG) as the pallet.
                    // Otherwise the message names the pallet's warehouse so the user can scan a
                    // location there.
                    if (editData.Lokalizacja.MG != editData.Paleta.Lokalizacja.MG)
                    {
                        wer.Ok = false;
                        wer.Message = "Paleta znajduje się na magazynie: " + editData.Paleta.Lokalizacja.MG + " Zeskanuj inną lokalizację.";
                    }
                }
                else
                {
                    wer.Ok = true;
                    wer.Message = "Lokalizacja OK";
                }
            }

            return wer;
        }

        /// <summary>
        /// Writes the scanned quantity into the document. For a new scan it updates a matching Eanp
        /// line or adds one through AddEanp; for an edited position it goes through UpdateEanp.
        /// Quantities are Ilosc_biez × Ilosc_paczka for ILS and Ilosc_biez2 × Ilosc_paczka for
        /// ILS2, parsed with decimal.Parse.
        /// </summary>
        internal override Weryfikacja RealizacjaPozycji(EditData editData)
        {
            // The base result is what is returned when no case below replaces it, as with ERROR.
            Weryfikacja weryfikacja = base.RealizacjaPozycji(editData);
            var fullTyp = editData.GetFullTypes(NaglowekDokumentu).Value;

            // The device's GS1 setting is passed to the First overload that picks one of several
            // matching lines.
            var obslugaGs = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;

            switch (fullTyp)
            {
                // For pallet cases, a line matches on location, expiry Tw_biez, pallet code in PAL
                // or PALEAN, and order ZLEAN. Its GS1 must equal the hash of the scanned GS1 list
                // or be blank.
                case PelnyTypDokumentu.Pal_Iden_Lokal:

                    // Only a position not opened for editing is merged or added; an edited one is
                    // rewritten through UpdateEanp.
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        // A blank GS1 also matches, so a line saved before any GS1 scan can take
                        // the first hashed scan.
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD 
                        && x.TW == editData.Tw_biez && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && 
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            // Picks one of the matches using the GS1 setting and the current hash.
                            var eanp = eanpEnum.First(obslugaGs,Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // For pallets, ILS is replaced by the new amount, while ILS2 below is
                            // added to. Example: ILS 7 and a scan of 2 × 3 leave ILS 6, but ILS2 4
                            // plus 1 × 3 gives 7.
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            // Stamping the hash on the line lets later scans with the same GS1
                            // data find it.
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            // The line is saved at once, and the outcome of the save becomes the
                            // result.
                            weryfikacja = eanp.Save().Weryfikuj();

                        }
                        else
                        {
                            // With no matching line, a new position is built from the scan.
                            weryfikacja = AddEanp(editData).Weryfikuj();
                        }
                    }
                    else
                    {
                        // An edited position is updated in place against the document's position
                        // list.
                        weryfikacja = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
                    }

                    break;
                // Matches and updates the line the same way as Pal_Iden_Lokal.
                case PelnyTypDokumentu.Pal_Iden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                        && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Matches and updates the line the same way as Pal_Iden_Lokal.
                case PelnyTypDokumentu.Pal_BezIden_Lokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD
                        && x.TW == editData.Tw_biez && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Non-pallet identified material matches on the scanned EAN in SCEAN, plus
                // location, expiry, order and GS1.
                case PelnyTypDokumentu.NiePal_Iden_Lokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN 
                        && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && 
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            // Here ILS accumulates. Example: ILS 7 plus a scan of 2 × 3 gives 13.
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
                        }
                        else
                        {
                            // With no EAN match, a line for the same material with an empty SCEAN
                            // is looked for, so a line created without an identifier takes the
                            // first identified scan.
                            var eanpEnumMat = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM 
                            && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez && 
                            x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (eanpEnumMat.Any())
                            {
                                var eanp = eanpEnumMat.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                // The found line takes the scanned EAN, or an empty string when no
                                // KodK was scanned, so later scans of that EAN match it directly.
                                eanp.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);

                                eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Matches and updates the line the same way as Pal_Iden_Lokal.
                case PelnyTypDokumentu.Pal_BezIden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                        && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) &&
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Without identifiers, a line matches by material KTM instead of EAN, and ILS
                // accumulates.
                case PelnyTypDokumentu.NiePal_BezIden_Lokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD
                        && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Uses the same material-based matching and accumulation as NiePal_BezIden_Lokal.
                case PelnyTypDokumentu.NiePal_BezIden_BezLokal:

                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD
                          && x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // Uses the same EAN match and empty-SCEAN fallback as NiePal_Iden_Lokal.
                case PelnyTypDokumentu.NiePal_Iden_BezLokal:
                    if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
                    {
                        var eanpEnum = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == editData.KodK.EAN 
                        && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez &&
                        x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                        if (eanpEnum.Any())
                        {
                            var eanp = eanpEnum.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                            eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                            eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                            weryfikacja = eanp.Save().Weryfikuj();
                        }
                        else
                        {
                            var eanpEnumMat = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM 
                            && x.SCEAN == string.Empty && x.IDLOKZ == editData.Lokalizacja.IDADD && 
                            x.TW == editData.Tw_biez && x.ZLEAN == editData.Zlecenie && (x.GS1 == Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                            if (eanpEnumMat.Any())
                            {
                                var eanp = eanpEnumMat.First(obslugaGs, Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                                eanp.SCEAN = editData.KodK == null ? "" : editData.KodK.EAN;
                                eanp.ILS = eanp.ILS + decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.ILS2 = eanp.ILS2 + decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                                eanp.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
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

                    break;
                // An unresolved type keeps the base result.
                case PelnyTypDokumentu.ERROR:
                    break;
            }
            // GS1Save runs after every case with the final result, including ERROR and failed
            // saves.
            this.GS1Save(editData, weryfikacja);
            return weryfikacja;
        }

        /// <summary>
        /// Builds the label text showing how much of the current material is already on positions
        /// at the current location. It returns an empty string when the list is null or empty, or
        /// when no material or location is set.
        /// </summary>
        internal override string SetPozLabelInfo(List<Eanp> poz, EditData edt)
        {
            var sumString = string.Empty;

            if (poz != null && poz.Any() && edt.Material != null && edt.Lokalizacja != null)
            {
                // Lines are matched by material id and source location only, so expiry dates,
                // pallets and orders are all summed together.
                var enumIl = poz.Where(d => d.IDMAT == edt.Material.IDADD && d.IDLOKZ == edt.Lokalizacja.IDADD);
                if (enumIl.Any())
                {
                    var sumIls = enumIl.Sum(d => d.ILS);
                    var sumIl = enumIl.Sum(d => d.IL);
                    // The format string uses only index {1}, so the label shows the ILS total.
                    // Example: two lines with ILS 2 and 3 give "Na pozycjach: 5"; IL and the unit
                    // are passed but not printed.
                    sumString = string.Format("Na pozycjach: {1}", sumIl, sumIls, edt.Material.JM);
                }
            }

            return sumString;
        }
    }
}
