/*
 * Implements the receiving (PZ) document on top of DokumentComplex. The constructor fixes the
 * document's type, texts and session-driven settings, and builds the field lists for the header
 * (DetailEann), lines (DetailEanp) and pallet (DetailPaleta); lists defined in the session replace
 * the built-in ones. The Verify overrides start from the base class's result and add receipt rules
 * for material identification type, identifier, location and pallet. RealizacjaPozycji picks a
 * branch from editData.GetFullTypes and either adds the scanned quantity to a matching line,
 * creates one through AddEanp, or passes an edit to UpdateEanp, then always calls GS1Save.
 * SetPozLabelInfo sums what was already received for the current material and location.
 */
namespace EvviRio.AppCode.Common
{
  using Magazyn.AppCode;
  using EvviRio.AppCode.Controls.Code;
  using EvviRio.Models;
  using Models;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Dokument typu PZ (przyjęcie)
  /// </summary>
  public class DokumentPZ : DokumentComplex
  {

    /// <summary>
    /// Tryb standardowy.
    /// </summary>
    /// <param name="czyPaletowe">Paletowy czy nie</param>
    public DokumentPZ(bool czyPaletowe)
    {
      // TypDokuemntu must be set before the DefInfo lookups further down, which pass it as the key
      // for the session-defined field lists.
      TypDokuemntu = TypDokumentu.Przyjecie;
      RodzajDokumentu = RodzajDokumentu.Zewnetrzny;
      TypZamowienia = TypZamowienia.Dostaw;
      // The verification methods below read NaglowekDokumentu.paletowe from the header rather than
      // this constructor flag.
      CzyDokumentJestPaletowy = czyPaletowe;

      DisplayDocName = "Przyjęcia";
      TextWhenKhZlecEditDisable = "Wybierz odpowiednie parametry dla tego przyjęcia";
      // Read through MainForm.myConfig.MySession.MyMeritDeviceConfig at construction, so the
      // session and device config must already exist when a DokumentPZ is created, or this line
      // throws.
      PodpowiadanieLokalizacji = MainForm.myConfig.MySession.MyMeritDeviceConfig.PodpowiadanieLokalizacjiNaPrzyWydInw;
      ZmieniajStylGridDokumentNaWewnetrzny = false;
      CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.ZawszeMozna;


      //Set detail definitions;
      var d = new Dictionary<string, string>();
      // Translator for the "paletowe" header field: its values' string forms "True" and "False"
      // are shown as "Tak" and "Nie"; keys are case-sensitive.
      d.Add("True", "Tak");
      d.Add("False", "Nie");

      // Built-in header field list in display order, used unless the session defines one for
      // TypDokuemntu (see below).
      DetailEann = new FieldDef()
      {
        fields = new List<FieldDetail>
        {
          new FieldDetail() { ColName = "KODKH", Label = "Kod: "},
          new FieldDetail() { ColName = "KH", Label = "Nazwa: "},
          new FieldDetail() { ColName = "SYM", Label = "Symbol: "},
          new FieldDetail() { ColName = "DATA_SRV", Label = "Data: "},
          new FieldDetail() { ColName = "SYMZAM", Label = "Zam: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "SYMZL", Label = "Zlec: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "paletowe", Label = "Palety: ", Translator = d},
        }
      };
      // Built-in line field list; Helper_1 and Helper_2 are shown under the labels "Do przyjęcia"
      // and "Ilość".
      DetailEanp = new FieldDef()
      {
        fields = new List<FieldDetail>
        {
          new FieldDetail() { ColName = "T", Label = "Kod: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty=false},
         new FieldDetail() { ColName = "Helper_1", Label = "Do przyjęcia: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "Helper_2", Label = "Ilość: "},
          new FieldDetail() { ColName = "TW", Label = "Termin: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "LOKZ", Label = "Lokalizacja: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "EAN", Label = "EAN: ", DisplayEmpty = false},
          new FieldDetail() { ColName = "PALEAN", Label = "Paleta: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "SCEAN", Label = "Identyfikator: ", DisplayEmpty=false},
          new FieldDetail() { ColName = "ZLEAN", Label = "Kod zlecenia: ", DisplayEmpty=false},
        }
      };

      // A session definition replaces the whole default list rather than merging with it; the
      // defaults above are still built first and then discarded.
      if (MainForm.myConfig.MySession.DefInfo.IsEanpDef(TypDokuemntu))
      {
        DetailEanp = new FieldDef()
        {
          fields = MainForm.myConfig.MySession.DefInfo.GetFieldsEanp(TypDokuemntu),
        };
      }

      // Same replacement rule as for DetailEanp, applied to the header list.
      if (MainForm.myConfig.MySession.DefInfo.IsEannDef(TypDokuemntu))
      {
        DetailEann = new FieldDef()
        {
          fields =MainForm.myConfig.MySession.DefInfo.GetFieldsEann(TypDokuemntu),
        };
      }

      // DetailPaleta has no session override and always uses these two fields.
      DetailPaleta = new FieldDef()
      {
        fields = new List<FieldDetail>
        {
          new FieldDetail() { ColName = "TPAL", Label = "Rodzaj: "},
          new FieldDetail() { ColName = "KODK", Label = "Ean: "},
        }
      };
    }

    /// <summary>
    /// Checks run in a fixed order and each runs only while result.Error() is still false, so the
    /// first failure ends the chain. Example: base passes and VerifyMaterial fails, so VerifyTW and
    /// VerifyPaletaPozycje are never called and the list ends with the material failure.
    /// </summary>
    internal override List<Weryfikacja> VerifyAll(EditData editData)
    {
      List<Weryfikacja> result = base.VerifyAll(editData);

      // VerifyMaterial is skipped entirely when the header is paletowe.
      if (!result.Error() && !NaglowekDokumentu.paletowe)
      {
        result.Add(VerifyMaterial(editData));
      }
      if (!result.Error())
      {
        result.Add(VerifyTW(editData));
      }
      if (!result.Error())
      {
        result.Add(VerifyPaletaPozycje(editData));
      }

      return result;
    }

    /// <summary>
    /// Can only turn the base result into a failure, never into a pass. A base failure's message is
    /// overwritten when the condition below also holds.
    /// </summary>
    internal override Weryfikacja VerifyPaletaPozycje(EditData editData)
    {
      var result = base.VerifyPaletaPozycje(editData);

      // On a header that is not paletowe, a location marked Paletowe still needs a pallet in
      // editData.Paleta. A null Lokalizacja skips the rule.
      if ((!NaglowekDokumentu.paletowe) && editData.Lokalizacja != null && editData.Lokalizacja.Paletowe && editData.Paleta == null)
      {
        result.Ok = false;
        result.Message = "Wymagane podanie nowej palety.";
      }

      return result;
    }

    /// <summary>
    /// Builds a fresh result without calling the base. editData.Lokalizacja and editData.Material
    /// are read first, so both must be non-null. Both checks apply only when the location is
    /// LokalizacjaZidentyfikatorami, the material has CzyWymaganyIdentyfikator set, KodK is present
    /// and its TypIdentyfikacji is not TypEank.Nowy; in every other case the result is OK.
    /// </summary>
    internal override Weryfikacja VerifyIdentyfikator(EditData editData)
    {
      var result = new Weryfikacja();
      // The first check compares the identifier's KOD with the material's KTM; the type check
      // below is reached only when those codes match.
      if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.KodK != null
           && editData.Material.KTM != editData.KodK.KOD && editData.KodK.TypIdentyfikacji != TypEank.Nowy)
      {
        result.Ok = false;
        // The message shows the material's KTM, not the scanned identifier's code.
        result.Message = $"Nieprawidłowy identyfikator {editData.Material.KTM}";
      }
      else if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.KodK != null
          && editData.Material.TypIdentyfikacji != editData.KodK.TypIdentyfikacji && editData.KodK.TypIdentyfikacji != TypEank.Nowy)
      {
        result.Ok = false;
        result.Message = "Typ identyfikacji na materiale jest niezgodny z identyfikatorem";
      }
      else
      {
        result.Ok = true;
        result.Message = "Identyfikator OK";
      }

      return result;
    }

    /// <summary>
    /// Decides by the identification type on the material alone, with the same location and
    /// CzyWymaganyIdentyfikator preconditions as VerifyIdentyfikator. The returned value is
    /// weryfik, built here.
    /// </summary>
    private Weryfikacja VerifyMaterial(EditData editData)
    {
      var result = base.VerifyAll(editData);
      var weryfik = new Weryfikacja();
      // Reads the header's rodzajDokumentu, not the RodzajDokumentu set in the constructor, so
      // both branches can be reached.
      if (this.NaglowekDokumentu.rodzajDokumentu == RodzajDokumentu.Zewnetrzny)
      {
        // Zewnetrzny headers allow two types. Example: a material typed
        // Identyfiakcja_wg_zlecenia_produkcyjnego at an identifier location fails here but passes
        // in the else branch, which allows four types.
        if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator &&
        (editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy))
        {
          weryfik.Ok = false;
          weryfik.Message = "Zeskanowany materiał nie może zostać dodany na tym typie przyjęcia.";
        }
        else
        {
          weryfik.Ok = true;
          weryfik.Message = "Materiał (Typ ID) OK";
        }
      }
      else // rodzaj dokumentu inny niż zewnetrzny
      {
        if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator &&
        (editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_atrybutow && editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_dostawy &&
        editData.Material.TypIdentyfikacji != TypEank.Identyfiakcja_wg_zlecenia_produkcyjnego && editData.Material.TypIdentyfikacji != TypEank.Identyfikacja_wg_partii_produkcyjnej))
        {
          weryfik.Ok = false;
          weryfik.Message = "Zeskanowany materiał nie może zostać dodany na tym typie przyjęcia.";
        }
        else
        {
          weryfik.Ok = true;
          weryfik.Message = "Materiał (Typ ID) OK";
        }
      }

      return weryfik;
    }

    /// <summary>
    /// Refines only a passing base result; a base failure is returned unchanged.
    /// </summary>
    internal override Weryfikacja VerifyLokalizacja(EditData editData)
    {
      var result = base.VerifyLokalizacja(editData);
      if (result.Ok)
      {
        // DOK equal to "N" marks a location closed to receipts; any other value, including null,
        // passes this test.
        if (editData.Lokalizacja != null && editData.Lokalizacja.DOK == "N")
        {
          result.Ok = false;
          result.Message = "Lokalizacja nie jest dostępna dla przyjęć.";
        }
        else if (NaglowekDokumentu.paletowe && !editData.Lokalizacja.Paletowe)
        {
          result.Ok = false;
          result.Message = "Lokalizacja nie jest dostępna dla magazynów paletowych.";
        }
        else
        {
          result.Ok = true;
          result.Message = "Lokalizacja OK";
        }
      }
      return result;
    }

    /// <summary>
    /// For a new scan (PozycjaNieedytowana), each branch looks for an existing line with the same
    /// key fields and adds the quantity to it; otherwise it creates a line with AddEanp. In edit
    /// mode every branch hands the document's lines to UpdateEanp instead. The base result is kept
    /// only when no branch replaces it.
    /// </summary>
    internal override Weryfikacja RealizacjaPozycji(EditData editData)
    {
      Weryfikacja result = base.RealizacjaPozycji(editData);
      PelnyTypDokumentu fullType = editData.GetFullTypes(NaglowekDokumentu).Value;
      // Passed with the current GS1 hash to the two-argument First extension, which picks the line
      // to merge into among the matches.
      bool obslugaGs1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;
      switch (fullType)
      {
        case PelnyTypDokumentu.Pal_Iden_Lokal:
        
          // The existing-line queries only run for a fresh scan; any other edit mode goes straight
          // to UpdateEanp.
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            // A line matches when it is of the scanned material (IDMAT: on a pallet document T and
            // EAN hold the pallet's code) and has the scanned identifier's EAN, or an empty SCEAN
            // when no identifier was scanned. A line with an empty GS1 matches any scanned GS1 hash.
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == (editData.KodK != null ? editData.KodK.EAN : string.Empty) 
                                                            && x.IDMAT == editData.Material.IDADD
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            // Whenever Pozycje has lines, the filter reads editData.Paleta.KODK, so in this branch
            // Paleta must be set.
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              // The added amount is units times package size. Example: Ilosc_biez "3" and
              // Ilosc_paczka "12" add 36 to ILS. decimal.Parse uses the current culture and throws
              // FormatException on text that is not a number.
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              // A line with an empty GS1 matched any hash; after this assignment it carries the
              // current hash, so a later scan with a different hash no longer merges into it.
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              // Fallback only when no identifier was scanned: it matches on T equal to the
              // material's KTM instead of IDMAT, and requires an empty SCEAN. With an identifier
              // scanned and no match above, a new line is always created.
              if (editData.KodK == null)
              {
                pozycja = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                if (pozycja.Any())
                {
                  var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
                  poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                  poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                  poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
                  result = poz.Save().Weryfikuj();
                }
                else
                {
                  result = AddEanp(editData).Weryfikuj();
                }
              }
              else
              {
                result = AddEanp(editData).Weryfikuj();
              }
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // Same matching and fallback as Pal_Iden_Lokal, including the IDLOKZ filter, so
        // editData.Lokalizacja must be set in this case too.
        case PelnyTypDokumentu.Pal_Iden_BezLokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == (editData.KodK != null ? editData.KodK.EAN : string.Empty)
                                                            && x.IDMAT == editData.Material.IDADD
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              if (editData.KodK == null)
              {
                pozycja = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                if (pozycja.Any())
                {
                  var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
                  poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                  poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                  poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
                  result = poz.Save().Weryfikuj();
                }
                else
                {
                  result = AddEanp(editData).Weryfikuj();
                }
              }
              else
              {
                result = AddEanp(editData).Weryfikuj();
              }
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // Matching ignores material and SCEAN. Any line with the same IDLOKZ, TW, pallet code,
        // ZLEAN and a compatible GS1 receives the quantity, and there is no fallback query.
        case PelnyTypDokumentu.Pal_BezIden_Lokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                           && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                           && x.ZLEAN == editData.Zlecenie
                                                           && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              result = AddEanp(editData).Weryfikuj();
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // No pallet filter here. ToList runs the query once against the current Pozycje, so the
        // later Any and First do not filter again.
        case PelnyTypDokumentu.NiePal_Iden_Lokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == (editData.KodK != null ? editData.KodK.EAN : string.Empty)
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).ToList();
            // Unlike the Pal_ cases, a merge on the first query needs a scanned identifier.
            // Example: with KodK null, a line with empty SCEAN at the same location but a
            // different material matches the first query; it is not used, and the KTM fallback
            // below excludes it.
            if (editData.KodK != null && pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              if (editData.KodK == null)
              {
                pozycja = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")).ToList();
                if (pozycja.Any())
                {
                  var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
                  poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                  poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                  poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
                  result = poz.Save().Weryfikuj();
                }
                else
                {
                  result = AddEanp(editData).Weryfikuj();
                }
              }
              else
              {
                result = AddEanp(editData).Weryfikuj();
              }
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // Same key fields and merge rule as Pal_BezIden_Lokal: material is not compared and there
        // is no fallback.
        case PelnyTypDokumentu.Pal_BezIden_BezLokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK)
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              result = AddEanp(editData).Weryfikuj();
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // Lines are matched on their EAN equal to the material's KODK. Setting GS1 before the
        // quantities has the same effect as the other branches' order.
        case PelnyTypDokumentu.NiePal_BezIden_Lokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.EAN == editData.Material.KODK
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              result = AddEanp(editData).Weryfikuj();
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // This is the only case where editData.Paleta may be null: then the pallet is ignored;
        // otherwise the line's PALEAN must equal Paleta.KODK, and PAL is not checked.
        case PelnyTypDokumentu.NiePal_BezIden_BezLokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == "")
                                                             && x.T == editData.Material.KTM && x.IDLOKZ == editData.Lokalizacja.IDADD
                                                            && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && ((editData.Paleta != null && x.PALEAN == editData.Paleta.KODK) || editData.Paleta == null));
            if (pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              result = AddEanp(editData).Weryfikuj();
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;


        // Same as NiePal_Iden_Lokal without ToList: pozycja stays a lazy query, so Any and First
        // each run the filter over Pozycje.
        case PelnyTypDokumentu.NiePal_Iden_BezLokal:
          if (editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
          {
            var pozycja = NaglowekDokumentu.Pozycje.Where(x => x.SCEAN == (editData.KodK != null ? editData.KodK.EAN : string.Empty) 
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
            // As in NiePal_Iden_Lokal, lines are merged on this first query only when an identifier
            // was scanned.
            if (editData.KodK != null && pozycja != null && pozycja.Any()) //if poistion with given filters already exist in document then exchange values
            {
              var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
              poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
              poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
              poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
              result = poz.Save().Weryfikuj();
            }
            else  //null or 0 position exist with given filer create new one.
            {
              if (editData.KodK == null)
              {
                pozycja = NaglowekDokumentu.Pozycje.Where(x => x.T == editData.Material.KTM && x.SCEAN == string.Empty
                                                            && x.IDLOKZ == editData.Lokalizacja.IDADD && x.TW == editData.Tw_biez
                                                            && x.ZLEAN == editData.Zlecenie
                                                            && (x.GS1 == GS1Scanner.GetHash(editData.GS1List) || x.GS1 == ""));
                if (pozycja.Any())
                {
                  var poz = pozycja.First(obslugaGs1, GS1Scanner.GetHash(editData.GS1List));
                  poz.ILS += decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                  poz.ILS2 += decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                  poz.GS1 = GS1Scanner.GetHash(editData.GS1List);
                  result = poz.Save().Weryfikuj();
                }
                else
                {
                  result = AddEanp(editData).Weryfikuj();
                }
              }
              else
              {
                result = AddEanp(editData).Weryfikuj();
              }
            }
          }
          else
          {
            result = UpdateEanp(NaglowekDokumentu.Pozycje, editData).Weryfikuj();
          }
          break;
        // No line is added or changed; the base result goes on to GS1Save as is.
        case PelnyTypDokumentu.ERROR:
          break;
      }
      // Runs after every branch, including ERROR and failed saves, with whatever result the branch
      // produced.
      GS1Save(editData, result);
      return result;
    }

    /// <summary>
    /// Returns an empty string when poz is null or empty, when Material or Lokalizacja is unset, or
    /// when no line matches. Only material and location are compared; pallet, TW and GS1 are not,
    /// and ILS2 is not summed. Example: two lines with ILS 5 and 7 and JM "szt" give "Przyjęto już:
    /// 12szt", with no space before the unit.
    /// </summary>
    internal override string SetPozLabelInfo(List<Eanp> poz, EditData edt)
    {
      var result = string.Empty;
      if (poz != null && poz.Any() && edt.Material != null && edt.Lokalizacja != null)
      {
        var posPrzyj = poz.Where(d => d.IDMAT == edt.Material.IDADD && d.IDLOKZ == edt.Lokalizacja.IDADD);
        if (posPrzyj.Any())
        {
          var ilosc = posPrzyj.Sum(d => d.ILS);
          result = string.Format("Przyjęto już: {0}{1}", ilosc, edt.Material.JM);
        }
      }
      return result;
    }
  }
}
