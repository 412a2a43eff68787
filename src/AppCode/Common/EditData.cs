using EvviRio.Forms;
using System;
using System.Collections.Generic;

namespace EvviRio.AppCode.Common
{
    /// <summary>
    /// Data collected from a scanned barcode for the position being edited. It drives the choice of
    /// document type.
    /// </summary>
    public class EditData
    {
        /// <summary>
        /// Dekoder pobrany lub wygenerowany na podstawie zawartosci ean
        /// </summary>
        public EvviRio.Models.Kodk KodK { get; set; }

        /// <summary>
        /// Material, na podstawie ktorego wygenerowano ean
        /// </summary>
        public EvviRio.Models.Mat Material { get; set; }

        /// <summary>
        /// Lokalizacja zrodlowa, na podstawie ktorej wygenerowano ean
        /// </summary>
        public EvviRio.Models.Lok Lokalizacja { get; set; }

        /// <summary>
        /// Lokalizacja docelowa, na podstawie ktorej wygenerowano ean
        /// </summary>
        public EvviRio.Models.Lok LokalizacjaDocelowa { get; set; }

        /// <summary>
        /// Gdy wprowadzono kod dodatkowy, na podstawie ktorego wygenerowano ean
        /// </summary>
        public EvviRio.Models.Kodk KodDodatkowy { get; set; }

        /// <summary>
        /// Przelicznik z eank ktory zostanie uzyty niezaleznie do edycji rcznej ilosci
        /// </summary>
        public EvviRio.Models.Kodk KodPrzelicznikowy { get; set; }

        /// <summary>
        /// Jezeli wprowadzono paleta przy tworzeniu eana
        /// </summary>
        public EvviRio.Models.Paln Paleta { get; set; }

        /// <summary>
        /// Termin waznosci biezacy
        /// </summary>
        public string Tw_biez { get; set; }

        // Ilość bsiejący
        public string Ilosc_biez { get; set; }
        public string Ilosc_biez2 { get; set; }


        /// <summary>
        /// Ilość przelicznikowa biezaca - moze ulec zmianie po edycji
        /// </summary>
        public decimal przelicznik { get; set; }

        /// <summary>
        /// Ilość w paczce biezaca
        /// </summary>
        public string Ilosc_paczka { get; set; }

        public string Zlecenie { get; set; }

        /// <summary>
        /// Tryb edycji pozycji - settery jeszcze troche potrwaja
        /// </summary>
        public TrybEdycjiPozycji trybEdycjiPoz { get; set; }

        public string IdAddEann { get; set; }

        // Sledzenie w jakim trubie edytowanie, na podstawie ilosci z poczatku edycji
        public decimal Ilosc_przed_edycja { get; set; }

        public string MagazynNaglowka { get; set; }

        //GS1
        public List<Magazyn.AppCode.GS1> GS1List { get; set; }

        /// <summary>
        /// Najważniejsza metoda do wyberania strategii na nowe funkcjonalnosci, przypisuje unikalne petle wykonuow do pelnej definicji dokumentu biazcego(TYP_TYPOAPK)
        /// W systemie wszelkie typy bedą bazowały na tej metodzie w tworzeniu opcji wykonania
        /// </summary>
        internal PelnyTypDokumentu? GetFullTypes(EvviRio.Models.Eann eann)
        {
            // ERROR is returned when material or pallet is missing, when the source location is
            // missing, or when the built name does not parse.
            PelnyTypDokumentu? result = PelnyTypDokumentu.ERROR;
            try
            {
                // A pallet can stand in for a material, but the source location is always
                // required.
                if ((Material != null || Paleta != null) && Lokalizacja != null)
                {
                    // Three flags build the name: pallet eann, material without identifier,
                    // location with identifiers gives "Pal_BezIden_Lokal". With only a pallet, the
                    // middle part is always "BezIden".
                    string typDok = string.Format("{0}_{1}_{2}",
                            eann.paletowe ? "Pal" : "NiePal",
                            Material != null && Material.CzyWymaganyIdentyfikator ? "Iden" : "BezIden",
                            Lokalizacja.LokalizacjaZidentyfikatorami ? "Lokal" : "BezLokal");

                    // Case-insensitive parse, so the built name must match a PelnyTypDokumentu
                    // member. Any exception, including a null eann, is swallowed and ERROR is
                    // returned.
                    result = (PelnyTypDokumentu)Enum.Parse(typeof(PelnyTypDokumentu), typDok, true);
                }
            }
            catch
            { }

            return result;
        }

        /// <summary>
        /// Funkcja wywolywana w F9, uzupelnia zawartosc root noda w drzewie
        /// </summary>		
		internal System.Collections.Generic.List<System.Windows.Forms.TreeNode> GetDescTreeView()
		{
            // Always returns seven root nodes in this fixed order. A node stays empty when its
            // source object is null, except "Pozostałe", which is always filled.
            System.Collections.Generic.List<System.Windows.Forms.TreeNode> result = new System.Collections.Generic.List<System.Windows.Forms.TreeNode>();
            System.Windows.Forms.TreeNode tnmat = new System.Windows.Forms.TreeNode("Materiał");
            if (Material != null)
            {
                tnmat.Nodes.Add(string.Format("wym. kontr. ident.:{0}", Material.CzyWymaganaKontrolaIdentyfikatora));
                tnmat.Nodes.Add(string.Format("wym. identyfikator:{0}", Material.CzyWymaganyIdentyfikator));
                tnmat.Nodes.Add(string.Format("typ. identyfikacji:{0}", Material.TypIdentyfikacji.ToString()));
            }

            System.Windows.Forms.TreeNode tnlok = new System.Windows.Forms.TreeNode("Lokalizacja");
            if (Lokalizacja != null)
            {
                tnlok.Nodes.Add(string.Format("z identyfiktorem:{0}", Lokalizacja.LokalizacjaZidentyfikatorami));
                tnlok.Nodes.Add(string.Format("paletowa:{0}", Lokalizacja.Paletowe));
            }

            System.Windows.Forms.TreeNode tnkode = new System.Windows.Forms.TreeNode("Kod kreskowy");
            if (KodK != null)
            {
                tnkode.Nodes.Add(string.Format("czy identyfikator:{0}", KodK.CzyIdentyfikator));
                tnkode.Nodes.Add(string.Format("typ identyfikacji:{0}", KodK.TypIdentyfikacji));
                tnkode.Nodes.Add(string.Format("edycja tw:{0}", KodK.EdycjaTerminuWaznosci));
                tnkode.Nodes.Add(string.Format("przekazany tw:{0}", KodK.TerminWaznosci));
            }
            System.Windows.Forms.TreeNode tnkodd = new System.Windows.Forms.TreeNode("Kod dodatkowy");
            if (KodDodatkowy != null)
            {
                tnkodd.Nodes.Add(string.Format("kod:{0}", KodDodatkowy.KOD));
                tnkodd.Nodes.Add(string.Format("opi:{0}", KodDodatkowy.OPI));
                tnkodd.Nodes.Add(string.Format("opis:{0}", KodDodatkowy.OPIS));
            }
            System.Windows.Forms.TreeNode tnkodp = new System.Windows.Forms.TreeNode("Kod przelicznikowy");
            if (KodPrzelicznikowy != null)
            {
                tnkodp.Nodes.Add(string.Format("ilość:{0}", KodPrzelicznikowy.IL));
                tnkodp.Nodes.Add(string.Format("jednostka:{0}", KodPrzelicznikowy.JM));
            }
            System.Windows.Forms.TreeNode tnpale = new System.Windows.Forms.TreeNode("Paleta");
            if (Paleta != null)
            {
                tnpale.Nodes.Add(string.Format("kod ean:{0}", Paleta.KODK));
                tnpale.Nodes.Add(string.Format("stan:{0}", Paleta.STAN));
            }
            System.Windows.Forms.TreeNode tnpoz = new System.Windows.Forms.TreeNode("Pozostałe");
            tnpoz.Nodes.Add(string.Format("tw_biez:{0}", Tw_biez));
            tnpoz.Nodes.Add(string.Format("ilosc_biez:{0}", Ilosc_biez));
            tnpoz.Nodes.Add(string.Format("ilosc_paczka:{0}", Ilosc_paczka));

            result.Add(tnmat);
            result.Add(tnlok);
            result.Add(tnkode);
            result.Add(tnkodd);
            result.Add(tnkodp);
            result.Add(tnpale);
            result.Add(tnpoz);
            return result;
		}

        /// <summary>
        /// Jakie wybory identyfikacji mozna zastosowac mając zestaw danych z eana
        /// </summary>
        internal bool WyborIdentyfikacji()
        {
            // True only when the material requires an identifier and the location holds
            // identifiers. Either one being null gives false.
            bool ok = false;
            if (Material != null && Lokalizacja != null && Material.CzyWymaganyIdentyfikator && Lokalizacja.LokalizacjaZidentyfikatorami)
            {
                ok = true;
            }
            return ok;
        }

    }
}
