namespace EvviRio.AppCode.Common
{
    public enum ERP
    {
        Merit,
        Xpertis,
    }

    public enum GS1System
    {
        GS1,
        System
    }

    /// <summary>
    /// Values are explicit so int casts keep Nie as 0 and Tak as 1.
    /// </summary>
    public enum TN : int
    {
        Nie = 0,
        Tak = 1
    }

    public enum ColumnWidthType { Percentage, Pixels }

    public enum PrivilageType
    {
        ADM,
        INW,
        KOM,
        LOK,
        LOI,
        LOR,
        PRZ,
        STN,
        WYD,
        DUL
    }

    /// <summary>
    /// Material to Kod_dodatkowy run 0 to 6, then Lokalizacja is 8, Find 7, Nowy 9 and Paleta 10.
    /// Since 7 and 8 are out of line order, moving members changes their values.
    /// </summary>
    public enum TypEank {
        Material,
        Identyfiakcja_dostawy,
        Identyfikacja_wg_atrybutow,
        Identyfikacja_wg_partii_produkcyjnej,
        Identyfiakcja_wg_zlecenia_produkcyjnego,
        Ilosc_przelicznikowa, Kod_dodatkowy_np_odbiorcy_dostawcy,
        Lokalizacja = 8,
        Find = 7,
        Nowy = 9,
        Paleta
    }
    public enum TypStan {
        Material,
        Lokalizacja,
        Dostawa,
        Paleta,
        Brak
    }
    //Przyjecie
    public enum TypDokumentu {
        Przyjecie,
        Wydanie,
        Reorganizacja,
        Inwentaryzacja,
        Kompletacja,
        SpisLokalizacji,
        Rozpakowanie
    }
    //Rodzaj dokumentu zewnętrznego
    public enum TypZamowienia {
        Dostaw,
        Wewnetrzne,
        Sprzedazy,
        Zlecenia,
        Brak
    }

    public enum TypReorganizacji {
        Zwykla,
        LokalizacjaInwentaryzacyjna,
        Rozpakowanie
    }

    public enum PrzychodowyRozchodowy
    {
        Przychodowy,
        Rozchodowy
    }

    public enum RodzajDokumentu
    {
        Wewnetrzny,
        Zewnetrzny
    }

    public enum TypLokalizacji
    {
        Brak,
        Zrodlowa,
        Docelowa
    }

    public enum TrybEdycjiPozycji
    {
        PozycjaEdytowana,
        PozycjaNieedytowana
    }

    //Tryb podpowiadania lokalizacji w widoku PozycjaDokMobVers - domyslny PodpowiadajWramachOperacji
    public enum TrybPodpowiadaniaLokalizacji
    {
        PodpowiadajWramachOperacji,
        PodpowiadajZawszeIwszędzie,
        NiePodpowiadaj
    }

    //Tryb zbierania/odkładania w obszarze swiatłowodowym Im
    public enum TrybDlaReorganizacji
    {
        Zbieranie,
        Odkładanie
    }

    public enum TrybUpdateLok
    {
        TylkoBiezaca,
        WszystkieBezPrzypisanej,
        Wszystkie
    }

    public enum TypCUD
    {
        Zapis,
        Kasowanie
    }

    public enum TypLog
    {
        LogIn,
        LogOut,
        OperacjaNaglowek,
        OperacjaPozycje,
        AkcjaMenu,
        Error,
        Info
    }

    public enum EdycjaTW
    {
        DoEdycji,       // Pole edycyjne termin wazności
        BezEdycji,      // Bez edycji dopiero po skanie sprzedawcy moze zostac ustawiony, chociaz bez mozliwosci edycji sprzedawcy
        NiePokazuj,     // Pole wyswietlan tylko dla informacji np w WYDANIU pomocniczym
        /// <summary>
        /// Find is -1, outside the 0 to 2 range of the other members.
        /// </summary>
        Find = -1
    }

    public enum MozliwaEdycjaTerminuWaznosci
    {
        Wynikajaca_z_procedury,     // Sprawdzana jest wartość podana w LogowanieOpcja
        DodatkowaWeryfikacjaDostawy,// W ogóle nie sprawdzana jest wartość podana w LogowanieOpcja, spradazna jest tylko funkcja materialu TERMIN_WAZNOSCI_W_DOSTAWA, 
        ZawszeMozna                 // W ogóle nie sprawdzana jest wartość podana w LogowanieOpcja, sprawdzane są inne warunki: np po skanie sprzedawcy nie mozna
    }
    
    /// <summary>
    /// Member names must equal the string built in EditData.GetFullTypes. ERROR, value 8, is its
    /// fallback result.
    /// </summary>
    public enum PelnyTypDokumentu
    { 
    //    Pal Iden   Lokal 
        Pal_Iden_Lokal,

        //    Pal Iden  BezLokal 
        Pal_Iden_BezLokal,

        //    Pal BezIden   Lokal 
        Pal_BezIden_Lokal,

        //    NiePal    Iden    Lokal
        NiePal_Iden_Lokal,

        //    Pal BezIden   BezLokal 
        Pal_BezIden_BezLokal,

        //    NiePal  BezIden   Lokal
        NiePal_BezIden_Lokal,

        //    NiePal BezIden BezLokal
        NiePal_BezIden_BezLokal,

        //    NiePal Iden BezLokal
        NiePal_Iden_BezLokal,
        ERROR
    }
}
