/*
 * Defines the unpacking document, a reorganisation document whose lines take a material from a
 * scanned source pallet and record a target pallet. The constructor sets the screen options and
 * the two detail field lists. SetPozHelper copies quantities and pallet codes into the helper
 * columns that those lists show. The two Verify overrides check the scanned pallet and location.
 * RealizacjaPozycji records a scan by updating a matching line or adding a new one, and always
 * passes the outcome to GS1Save.
 */
using System.Collections.Generic;
using System.Linq;
using EvviRio.AppCode.Controls.Code;
using EvviRio.Models;

namespace EvviRio.AppCode.Common
{
    public class DokumentRozpakowanie : DokumentReorganizacja
    {
        public DokumentRozpakowanie()
            : base(false, TypReorganizacji.Rozpakowanie)
        {
            TypDokuemntu = TypDokumentu.Rozpakowanie;
            DisplayDocName = "Rozpakowanie";
            CzyOknoWyboruKhZlec = true;
            CzyMoznaEdytowac_Palete = false;
            // The source pallet is scanned (VerifyPaletaPozycje asks for it).
            Skanowanie.Palety = true;
            WyswietlacOpcjePopUp_ukryjZrealizowanePozycje = false;
            // The Helper columns listed here are filled by SetPozHelper: Ilość from ILS, Do rozp
            // from IL, Z Pal from the source pallet PALEAN and Na Pal from the target pallet
            // PALDOEAN.
            DetailEanp = new FieldDef()
            {
                fields = new List<FieldDetail>()
                {
                    new FieldDetail() { ColName = "T", Label = "Kod: ", DisplayEmpty = false },
                    new FieldDetail() { ColName = "TNAZ", Label = "Nazwa: ", DisplayEmpty = false },
                    new FieldDetail() { ColName = "Helper_1", Label = "Ilość:" },
                    new FieldDetail() { ColName = "Helper_4", Label = "Do rozp:" },
                    new FieldDetail() { ColName = "Helper_3", Label = "Z Pal:" },
                    new FieldDetail() { ColName = "Helper_2", Label = "Na Pal:" },
                    new FieldDetail() { ColName = "TW", Label = "Termin: ", DisplayEmpty = false },
                    new FieldDetail() { ColName = "LOKZ", Label = "Lok z: ", DisplayEmpty = false },
                    new FieldDetail() { ColName = "LOKDO", Label = "Lok do: ", DisplayEmpty = false },
                    new FieldDetail() { ColName = "SCEAN", Label = "Identyf: ", DisplayEmpty = false }
                }
            };
            DetailEann = new FieldDef()
            {
                fields = new List<FieldDetail>()
                {
                    new FieldDetail() { ColName = "SYM", Label = "Symbol: " },
                    new FieldDetail() { ColName = "DATA_SRV", Label = "Data: " },
                    new FieldDetail() { ColName = "PALEAN", Label = "Na paletę: " },
                    new FieldDetail() { ColName = "LOK_INW", Label = "Na miejsce: " }
                }
            };
            Przyciski.Naglowek.Edytuj = new ButtonsDesc() { Enabled = true, Text = "Popraw" };
            Przyciski.Pozycje.Edytuj = new ButtonsDesc() { Enabled = true, Text = "Popraw" };
        }

        /// <summary>
        /// Quantities become text in the current culture's number format, so 2.5 may appear as 2,5.
        /// </summary>
        internal override void SetPozHelper(Models.Eanp r)
        {
            r.Helper_1 = $"{r.ILS}";
            r.Helper_4 = $"{r.IL}";
            r.Helper_2 = r.PALDOEAN; //paleta docelowa
            r.Helper_3 = r.PALEAN; //paleta źródłowa
        }

        /// <summary>
        /// A matching line has the scanned material on the scanned source pallet. If one exists it
        /// is overwritten with the new quantity; otherwise AddEanp creates a line. Both paths take
        /// the message and the Ok flag from the save result.
        /// </summary>
        internal override Weryfikacja RealizacjaPozycji(EditData editData)
        {
            var ret = new Weryfikacja() { Ok = true, Message = string.Empty };
            bool obslugaGS1 = MainForm.myConfig.MySession.MyMeritDeviceConfig.ObslugaGS1;
            IEnumerable<Eanp> poz = NaglowekDokumentu.Pozycje.Where(x => x.IDMAT == editData.Material.IDADD && 
                 x.PALEAN == editData.Paleta.KODK);

            if (poz.Any())
            {
                // When several lines match, an overload of First that takes the GS1 flag and the
                // hash of the scanned GS1 data picks the one to update.
                Eanp r = poz.First(obslugaGS1, 
                    Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List));
                // The quantity is in base units: packs times pack size. For example, Ilosc_biez
                // "3" and Ilosc_paczka "12" give 36. decimal.Parse uses the current culture and
                // throws on empty or non-numeric text.
                r.ILP = decimal.Parse(editData.Ilosc_biez) * decimal.Parse(editData.Ilosc_paczka);
                // The second unit goes to IL2, as AddEanp records it for a new line.
                r.IL2 = decimal.Parse(editData.Ilosc_biez2) * decimal.Parse(editData.Ilosc_paczka);
                // ILS gets the same value, so the Ilość field shows the scanned quantity.
                r.ILS = r.ILP;

                r.GS1 = Magazyn.AppCode.GS1Scanner.GetHash(editData.GS1List);
                var ret2 = r.Save();
                ret.Message = ret2.OPIS;
                ret.Ok = !ret2.IsError();
            }
            else
            {
                var ret2 = AddEanp(editData);
                ret.Message = ret2.OPIS;
                ret.Ok = !ret2.IsError();
            }
            // GS1Save runs on both paths whether or not the save succeeded, and receives ret with
            // that outcome.
            GS1Save(editData, ret);
            return ret;
        }
        
        /// <summary>
        /// The base checks run first, and this override only ever turns the result into a failure.
        /// A base failure therefore stays when the pallet checks pass. Without both a material and
        /// a pallet, the check fails and asks for the source pallet.
        /// </summary>
        internal override Weryfikacja VerifyPaletaPozycje(EditData editData)
        {
            var ret = base.VerifyPaletaPozycje(editData);
            if(editData.Material != null && editData.Paleta != null)
            {
                // A pallet whose contents were not loaded fails here, before the quantity check.
                if(editData.Paleta.Pozycje == null)
                {
                    ret.Ok = false;
                    ret.Message = "Brak zawartości palety.";
                    return ret;
                }
                // The pallet must hold the quantity in base units: packs times pack size.
                var c = editData.Paleta.Pozycje != null ? 
                    editData.Paleta.Pozycje.Where(ra => ra.IDMAT == editData.Material.IDADD && 
                        ra.IL >= editData.Ilosc_biez.ToDecimal() * editData.Ilosc_paczka.ToDecimal()).Any() : true;
                // With 3 packs of 12 the requested 36 passes if some line of that material holds
                // IL 40. It fails if every such line holds less, for example 30.
                if(!c)
                {
                    ret.Ok = false;
                    ret.Message = $"Brak towaru {editData.Material.KODK} na palecie {editData.Paleta.KODK} lub pobrana ilość jest zbyt duża.";
                    return ret;
                }
            }
            else
            {
                ret.Ok = false;
                ret.Message = "Zeskanuj paletę, z której pobierasz towar.";
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Only a location that passed the base check is tested further. It must be a pallet
        /// location, and on success the base message is replaced by Lokalizacja OK. A base failure
        /// is returned unchanged.
        /// </summary>
        internal override Weryfikacja VerifyLokalizacja(EditData editData)
        {
            var ret = base.VerifyLokalizacja(editData);
            if (ret.Ok)
            {
                if (!editData.Lokalizacja.Paletowe)
                {
                    ret.Ok = false;
                    ret.Message = "Zeskanuj lokalizację paletową";
                }
                else
                {
                    ret.Ok = true;
                    ret.Message = "Lokalizacja OK";
                }
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// This document shows no extra label text for the selected lines.
        /// </summary>
        internal override string SetPozLabelInfo(List<Eanp> poz, EditData edt)
        {
            return string.Empty;
        }
    }
}
