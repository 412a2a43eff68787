/*
 * Describes how one warehouse document type behaves: the constructor fills UI and scanning
 * defaults (editable sections, allowed scan kinds, button captions, line detail fields), and
 * virtual methods check and store document lines (Eanp) built from an edit session (EditData).
 * VerifyAll chains the checks in a fixed order and adds no further results once r.Error() reports
 * a failure. AddEanp or UpdateEanp then writes the line, and GS1Save stores the scanned GS1
 * entries under the UNIK of a Weryfikacja. Most checks and both save methods read
 * NaglowekDokumentu, so it must be set before they run.
 */
namespace EvviRio.AppCode
{
    using Controls.Code;
    using EvviRio.AppCode.Common;
    using Models;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvviRio.AppCode.Controls;

    public class DokumentComplex
    {
        /// <summary>
        /// Four labelled columns (KTM, NAZ, KODK, IL) for the pallet line detail; unlike
        /// DetailEann, DetailEanp and DetailPaleta, which stay null unless assigned, this one is
        /// always built in the constructor.
        /// </summary>
        public FieldDef DetailPaletaPoz;

        /// <summary>
        /// It decides the inbound/outbound split in CzyPrzychodowyRozchodowy and whether a zero
        /// quantity passes VerifyIlosc.
        /// </summary>
        public TypDokumentu TypDokuemntu { get; set; }

        public DokumentComplex()
        {
            this.DetailPaletaPoz = new FieldDef
            {
                fields = new List<FieldDetail>
                {
                    new FieldDetail(){ColName = "KTM",  Label = "Kod: "},
                    new FieldDetail(){ColName = "NAZ",  Label = "Nazwa: "},
                    new FieldDetail(){ColName = "KODK",  Label = "EAN: "},
                    new FieldDetail(){ColName = "IL",  Label = "Ilość: "}
                }
            };
            // These defaults are permissive. Every edit section, the extra tab, all four scan
            // kinds and all buttons start enabled. Location hints, source/target locations, the
            // ARR grid column and the pop-up options start off.
            this.CzyOknoWyboruKhZlec = true;
            this.CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny = true;
            this.CzyMoznaEdytowac_ZamowieniaKontrahenta = true;
            this.CzyMoznaEdytowac_Zlecenia = true;
            this.CzyMoznaEdytowac_Palete = true;
            this.PodpowiadanieLokalizacji = TrybPodpowiadaniaLokalizacji.NiePodpowiadaj;
            this.TextWhenKhZlecEditDisable = string.Empty;
            this.DisplayDocName = string.Empty;
            this.LokalizacjaZrodlawaIDocelowa = false;
            this.DodawanieNaglowkaIkontrolaPoStronieMerit = false;
            this.UmozliwicPokazanieZakladkiDodatkowe = true;
            this.PodpowiadanieLokalizacjiDlaWydanPaletowych = false;
            this.Skanowanie = new AllowScan
            {
                Identyfikator = true,
                Lokalizacja = true,
                Material = true,
                Palety = true
            };
            this.WyswietlacKolumne_ARR_GridPozycje = false;
            this.WyswietlacOpcjePopUp_ukryjZrealizowanePozycje = false;
            this.WyswietlacOpcjePopUp_ZerowanieIlosci = false;
            this.ZmieniajStylGridDokumentNaWewnetrzny = true;
            this.CzyMozliwaEdycjaTerminuWaznosci = MozliwaEdycjaTerminuWaznosci.Wynikajaca_z_procedury;
            this.Przyciski = new EditButtons
            {
                Naglowek = new Buttons
                {
                    Edytuj = new ButtonsDesc { Enabled = true, Text = "Popraw" },
                    Nowy = new ButtonsDesc() { Enabled = true, Text = "Dołącz" },
                    Usun = new ButtonsDesc() { Enabled = true, Text = "Usuń" },
                },
                Pozycje = new Buttons
                {
                    Edytuj = new ButtonsDesc { Enabled = true, Text = "Popraw" },
                    Nowy = new ButtonsDesc() { Enabled = true, Text = "Dołącz" },
                    Usun = new ButtonsDesc() { Enabled = true, Text = "Usuń" },
                    Lokalizacje = new ButtonsDesc { Enabled = true, Text = "Odłóż" }
                }
            };
        }

        public TypZamowienia TypZamowienia { get; set; }

        public RodzajDokumentu RodzajDokumentu { get; set; }

        public bool CzyDokumentJestPaletowy { get; set; }

        public Kh Kontrahent { get; set; }

        public bool CzyOknoWyboruKhZlec;

        public bool CzyMoznaEdytowac_Wewnetrzny_Zewnetrzny;

        public bool CzyMoznaEdytowac_ZamowieniaKontrahenta;

        public bool CzyMoznaEdytowac_Zlecenia;

        public bool CzyMoznaEdytowac_Palete;

        public TrybPodpowiadaniaLokalizacji PodpowiadanieLokalizacji;

        public string TextWhenKhZlecEditDisable;

        /// <summary>
        /// The six listed types count as Rozchodowy, and every other value falls through to the
        /// Przychodowy default. Example: Wydanie gives Rozchodowy, and a type not in the list gives
        /// Przychodowy.
        /// </summary>
        internal virtual PrzychodowyRozchodowy CzyPrzychodowyRozchodowy()
        {
            var p = PrzychodowyRozchodowy.Przychodowy;

            if (this.TypDokuemntu == TypDokumentu.Kompletacja
                || this.TypDokuemntu == TypDokumentu.Reorganizacja
                || this.TypDokuemntu == TypDokumentu.Rozpakowanie
                || this.TypDokuemntu == TypDokumentu.SpisLokalizacji
                || this.TypDokuemntu == TypDokumentu.Wydanie
                || this.TypDokuemntu == TypDokumentu.Inwentaryzacja
                )
                p = PrzychodowyRozchodowy.Rozchodowy;

            return p;
        }

        public string symbolString { get; set; }

        public string DisplayDocName;

        public bool LokalizacjaZrodlawaIDocelowa;

        public bool DodawanieNaglowkaIkontrolaPoStronieMerit;

        public bool UmozliwicPokazanieZakladkiDodatkowe;

        public bool PodpowiadanieLokalizacjiDlaWydanPaletowych;

        public AllowScan Skanowanie;

        public FieldDef DetailEann { get; set; }

        public FieldDef DetailEanp { get; set; }

        public FieldDef DetailPaleta { get; set; }

        public bool WyswietlacKolumne_ARR_GridPozycje;

        public bool WyswietlacOpcjePopUp_ukryjZrealizowanePozycje;

        public bool WyswietlacOpcjePopUp_ZerowanieIlosci;

        public bool ZmieniajStylGridDokumentNaWewnetrzny;

        public MozliwaEdycjaTerminuWaznosci CzyMozliwaEdycjaTerminuWaznosci;

        public EditButtons Przyciski;

        public Eann NaglowekDokumentu { get; set; }

        /// <summary>
        /// Overwrites ARR on every line in place using GetArr; an empty list changes nothing.
        /// </summary>
        internal virtual void FillARR(List<Eanp> r)
        {
            r.ForEach(d => d.ARR = this.GetArr(d));
        }

        /// <summary>
        /// ILS 5 of IL 5 gives the full mark, and so does any positive ILS when IL is 0. ILS 2 of
        /// IL 5 gives "*". ILS 0, or ILS 7 above IL 5, keeps "-".
        /// </summary>
        internal virtual string GetArr(Eanp d)
        {
            var arr = "-";
            // The device setting picks a check-mark glyph or the plain text "ok" for the full
            // mark.
            var utfOk = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "✔" : "ok";
            var utfCzesc = MainForm.myConfig.MySession.MyMeritDeviceConfig.ShowUtfArrow() ? "*" : "*";
            if ((d.ILS > 0 && d.ILS == d.IL) || (d.IL == 0 && d.ILS > 0))
                arr = utfOk;
            else if (d.ILS > 0 && d.ILS < d.IL)
                arr = utfCzesc;

            return arr;
        }

        /// <summary>
        /// Hook for hiding or showing lines; the base leaves every line as it is and ignores
        /// showCompleted.
        /// </summary>
        internal virtual void SetShow(List<Eanp> lines, bool showCompleted)
        {
        }

        /// <summary>
        /// The quantity and location checks always run, and each later check is added only while
        /// r.Error() stays false. That guard keeps VerifyIdentyfikator and VerifyLokalizacjaMagazyn
        /// from reading a null Lokalizacja or Material, so the order matters. Pallet documents
        /// check the pallet instead of material and identifier. VerifyTW is not part of this chain.
        /// </summary>
        internal virtual System.Collections.Generic.List<Weryfikacja> VerifyAll(EditData editData)
        {
            var r = new List<Weryfikacja>();

            r.Add(this.VerifyIlosc(editData));

            if (!this.NaglowekDokumentu.paletowe)
            {
                r.Add(this.VerifyLokalizacja(editData));
                if (!r.Error()) r.Add(this.VerifyMaterial(editData));
                if (!r.Error()) r.Add(this.VerifyIdentyfikator(editData));
                if (!r.Error()) r.Add(this.VerifyKontrolaIdenPoz(editData));
            }
            else
            {
                r.Add(this.VerifyLokalizacja(editData));
                if (!r.Error()) r.Add(this.VerifyPaleta(editData));
            }

            if (!r.Error()) r.Add(this.VerifyPaletaPozycje(editData));
            if (!r.Error()) r.Add(this.VerifyLokalizacjaMagazyn(editData));
            return r;
        }

        /// <summary>
        /// The check is skipped when the header warehouse is blank or whitespace. Otherwise the
        /// location's MG must equal it exactly, untrimmed. Example: header "01" with a location in
        /// "02" fails with a message naming "01".
        /// </summary>
        internal virtual Weryfikacja VerifyLokalizacjaMagazyn(EditData editData)
        {
            var result = new Weryfikacja { Message = "Magazyn OK", Ok = true };

            if (editData.MagazynNaglowka.Trim() != string.Empty && editData.MagazynNaglowka != editData.Lokalizacja.MG)
            {
                result.Ok = false;
                result.Message = string.Format("Należy podać lokalizację z magazynu {0}", editData.MagazynNaglowka);
            }

            return result;
        }

        /// <summary>
        /// Fails when either quantity string is longer than NumberLenght, or when the package
        /// quantity is not above zero. The length counts every character, so "1234.5" is 6. The
        /// current quantity must also be above zero, except that Kompletacja alone accepts exactly
        /// 0.
        /// </summary>
        private Weryfikacja VerifyIlosc(EditData editData)
        {
            var r = new Weryfikacja();

            if (editData.Ilosc_biez.ToString().Length > MainForm.myConfig.MySession.MyMeritDeviceConfig.NumberLenght
                || editData.Ilosc_paczka.ToString().Length > MainForm.myConfig.MySession.MyMeritDeviceConfig.NumberLenght
                || (editData.Ilosc_biez.ToDecimal() <= 0 && this.TypDokuemntu != TypDokumentu.Kompletacja)
                || (editData.Ilosc_biez.ToDecimal() < 0 && this.TypDokuemntu == TypDokumentu.Kompletacja)
                || editData.Ilosc_paczka.ToDecimal() <= 0)
            {
                r.Ok = false;
                r.Message = "Wprowadziłeś nieprawidłową ilość.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Ilość OK";
            }

            return r;
        }

        /// <summary>
        /// A date is required only when the material demands expiry control. Null or "0000/00/00",
        /// which Tools_data.string_DateTime returns for an unchecked date, counts as missing. A
        /// null Material passes.
        /// </summary>
        internal virtual Weryfikacja VerifyTW(EditData editData)
        {
            var r = new Weryfikacja();

            if (editData.Material != null && editData.Material.CzyWymaganaKontrolaTerminuWaznosci && (editData.Tw_biez == null || editData.Tw_biez == "0000/00/00"))
            {
                r.Ok = false;
                r.Message = "Wymagane jest podanie terminu ważności.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Termin OK";
            }

            return r;
        }

        /// <summary>
        /// A pallet counts as already used when some line has it in PAL or PALEAN with ILS equal to
        /// 1. That rejects a repeat only on pallet documents in the PozycjaNieedytowana mode, so
        /// other edit modes can keep the same pallet. The deferred query first runs at doc.Any().
        /// </summary>
        private Weryfikacja VerifyPaleta(EditData editData)
        {
            var r = new Weryfikacja();

            var doc = editData.Paleta != null ? NaglowekDokumentu.Pozycje.Where(x => (x.PAL == editData.Paleta.KODK || x.PALEAN == editData.Paleta.KODK) && x.ILS == 1) : null;
            if (editData.Paleta == null)
            {
                r.Ok = false;
                r.Message = "Zeskanuj paletę.";
            }
            else if (NaglowekDokumentu.paletowe && doc != null && doc.Any() && editData.trybEdycjiPoz == TrybEdycjiPozycji.PozycjaNieedytowana)
            {
                r.Ok = false;
                r.Message = "Zeskanowana paleta jest już na pozycji dokumentu.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Paleta OK";
            }

            return r;
        }

        /// <summary>
        /// The scanned pallet must match some line's EAN, not PAL or PALEAN as in VerifyPaleta.
        /// With no pallet scanned, or on a non-pallet document, the check passes.
        /// </summary>
        internal virtual Weryfikacja VerifyPaletaNaPoz(EditData editData)
        {
            var r = new Weryfikacja();

            var doc = editData.Paleta != null ? NaglowekDokumentu.Pozycje.Where(x => x.EAN == editData.Paleta.KODK) : null;
            if (NaglowekDokumentu.paletowe && doc != null && !doc.Any())
            {
                r.Ok = false;
                r.Message = "Zeskanowanej palety nie ma na pozycji dokumentu.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Paleta OK";
            }

            return r;
        }

        /// <summary>
        /// The three checks apply only when the location holds identifiers and the material
        /// requires one, and they run in order. The first rejects a missing or non-identifier KodK,
        /// which keeps the other two from reading a null KodK. Then KodK.KOD must equal the
        /// material's KTM, and the identification types must match.
        /// </summary>
        internal virtual Weryfikacja VerifyIdentyfikator(EditData editData)
        {
            var r = new Weryfikacja();

            if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && (editData.KodK == null || !editData.KodK.CzyIdentyfikator))
            {
                r.Ok = false;
                r.Message = "Zeskanuj kod kreskowy identyfikatora.";
            }
            else if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.Material.KTM != editData.KodK.KOD)
            {
                r.Ok = false;
                r.Message = string.Format("Nieprawidłowy identyfikator {0}", editData.Material.KTM);
            }
            else if (editData.Lokalizacja.LokalizacjaZidentyfikatorami && editData.Material.CzyWymaganyIdentyfikator && editData.Material.TypIdentyfikacji != editData.KodK.TypIdentyfikacji)
            {
                r.Ok = false;
                r.Message = "Typ identyfikacji na materiale jest niezgodny z identyfikatorem";
            }
            else
            {
                r.Ok = true;
                r.Message = "Identyfikator OK";
            }

            return r;
        }

        /// <summary>
        /// Only presence is checked here; identifier and expiry rules sit in VerifyIdentyfikator
        /// and VerifyTW.
        /// </summary>
        internal virtual Weryfikacja VerifyMaterial(EditData editData)
        {
            var r = new Weryfikacja();

            if (editData.Material == null)
            {
                r.Ok = false;
                r.Message = "Zeskanuj kod kreskowy materiału.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Materiał OK";
            }

            return r;
        }

        /// <summary>
        /// A location whose BLOK equals "T" is rejected as blocked; any other BLOK value passes.
        /// </summary>
        internal virtual Weryfikacja VerifyLokalizacja(EditData editData)
        {
            var r = new Weryfikacja();

            if (editData.Lokalizacja == null)
            {
                r.Ok = false;
                r.Message = "Zeskanuj kod kreskowy lokalizacji.";
            }
            else if (editData.Lokalizacja.BLOK == "T")
            {
                r.Ok = false;
                r.Message = "Lokalizacja jest zablokowana.";
            }
            else
            {
                r.Ok = true;
                r.Message = "Lokalizacja OK";
            }

            return r;
        }

        /// <summary>
        /// The base always passes; it is the last non-pallet step of VerifyAll and can be replaced
        /// in a derived type.
        /// </summary>
        internal virtual Weryfikacja VerifyKontrolaIdenPoz(EditData editData)
        {
            return new Weryfikacja
            {
                Ok = true,
                Message = "Kontrola identyfikatora OK"
            };
        }

        internal virtual Weryfikacja RealizacjaPozycji(EditData editData)
        {
            Weryfikacja result = new Weryfikacja();

            result.Ok = true;
            result.Message = "";

            return result;
        }

        /// <summary>
        /// The base always passes, so the warehouse check after it in VerifyAll still runs.
        /// </summary>
        internal virtual Weryfikacja VerifyPaletaPozycje(EditData editData)
        {
            Weryfikacja r = new Weryfikacja();

            r.Ok = true;
            r.Message = "";

            return r;
        }

        /// <summary>
        /// Writes only the first line in pozs and returns null for an empty list. Quantities are
        /// multiplied by the package size: Ilosc_biez "3" and Ilosc_paczka "12" give ILS 36.
        /// decimal.Parse throws FormatException on an empty or non-numeric string.
        /// </summary>
        internal virtual Ret UpdateEanp(List<Eanp> pozs, EditData editData)
        {
            Ret ret = null;

            if (pozs.Any())
            {
                var p = pozs.First();

                p.SetMat(editData.Material);
                p.SetPal(editData, this.NaglowekDokumentu.paletowe);
                p.SetLok(editData.Lokalizacja, null);
                p.TW = editData.Tw_biez;
                p.TYMCZAS = editData.Material == null ? string.Empty : editData.Material.KODK;
                p.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
                p.ZLEAN = editData.Zlecenie;
                p.ZPALET = this.NaglowekDokumentu.paletowe ? 1 : 0;
                p.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                p.ILS2 = decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);

                ret = p.Save();
            }

            return ret;
        }

        /// <summary>
        /// Builds a new line from the header via Init and fills the same fields as UpdateEanp. It
        /// also sets NRC, a blank UNIK, the GS1 hash of the scanned list and przelicznik as WS2,
        /// then returns what Save returns.
        /// </summary>
        internal virtual Ret AddEanp(EditData editData)
        {
            var r = new Eanp();

            r.Init(this.NaglowekDokumentu);

            r.AKT = "T";
            r.BEZOZN = string.Empty;
            r.CZY_D = "T";
            r.SetMat(editData.Material);
            r.SetPal(editData, this.NaglowekDokumentu.paletowe);
            r.SetLok(editData.Lokalizacja, null);
            r.NRC = this.NaglowekDokumentu.NRC;
            r.TW = editData.Tw_biez;
            r.TYMCZAS = editData.Material == null ? string.Empty : editData.Material.KODK;
            r.SCEAN = editData.KodK == null ? string.Empty : editData.KodK.EAN;
            r.UNIK = "";
            r.ZLEAN = editData.Zlecenie;
            r.ZPALET = this.NaglowekDokumentu.paletowe ? 1 : 0;
            r.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
            r.ILS = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
            r.ILS2 = decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
            r.WS2 = editData.przelicznik;

            return r.Save();
        }

        /// <summary>
        /// The base supplies no label text.
        /// </summary>
        internal virtual string SetPozLabelInfo(List<Eanp> poz, EditData edt)
        {
            return string.Empty;
        }

        /// <summary>
        /// Helper_1 is blank unless IL is positive; IL 12 with JM "szt" gives "12 [szt]". Helper_2
        /// adds the second unit only when WS2 is positive; ILS 24, ILS2 2 and J2 "kar" give "24 szt
        /// (2 kar)".
        /// </summary>
        internal virtual void SetPozHelper(Eanp r)
        {
            r.Helper_1 = r.IL > 0 ? string.Format("{0} [{1}]", r.IL, r.JM) : string.Empty;
            if (r.WS2 > 0m)
                r.Helper_2 = string.Format("{0} {1} ({2} {3})", r.ILS, r.JM, r.ILS2, r.J2);
            else
                r.Helper_2 = string.Format("{0} {1}", r.ILS, r.JM);
        }

        /// <summary>
        /// The base leaves the buttons untouched.
        /// </summary>
        internal virtual void SetPozBtn(Eanp r, ImageButtonText[] b)
        {
        }

        /// <summary>
        /// Runs only for a passed verification with a GS1 list. All entries stored under w.UNIK are
        /// deleted first, so the saved set replaces the old one, and an empty list just clears
        /// them. Always returns null.
        /// </summary>
        internal virtual Ret GS1Save(EditData editData, Weryfikacja w)
        {
            if (w.Ok && editData.GS1List != null)
            {
                Magazyn.AppCode.GS1.DeleteAll(w.UNIK);

                foreach (var item in editData.GS1List)
                {
                    item.Save(w.UNIK);
                }
            }

            return null;
        }
    }
}
