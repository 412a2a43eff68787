/*
 * Builds the text of each server procedure call as {call name@mobil_run('a','b',...)}. Call quotes
 * every value after Tools.ToJson and joins the values in the order given, which is the order of
 * the procedure's parameters. Terminal and Uzytkownik read the session each time they are used, so
 * the methods that pass them belong after login. GetUser and the device calls use only the device
 * and can run before it.
 */
using System.Globalization;
using System.Linq;
using EvviRio.AppCode.Common;
using EvviRio.Models;

namespace EvviRio.AppCode.Proc
{
    /// <summary>
    /// SQL text of every server call: {call name@mobil_run('value',...)}, each value through
    /// Tools.ToJson. The terminal (IDADD of the terminal's settings) and the logged-in user go
    /// with the calls that read or write the user's work.
    /// </summary>
    public static class Procedure
    {
        /// <summary>
        /// Turns each value into a quoted argument. A decimal goes through the invariant culture,
        /// so 2.5m gives "2.5" under any regional setting. Other values use ToString, so an enum
        /// such as TypCUD or TypLog gives its name, and null stays null for Tools.ToJson. With no
        /// values the parentheses stay empty, as in {call get_user@mobil_run()}. The doubled braces
        /// in the format give the literal ones.
        /// </summary>
        private static string Call(string name, params object[] values)
        {
            var args = values.Select(v => string.Format("'{0}'", Tools.ToJson(v is decimal ? ((decimal)v).ToString(CultureInfo.InvariantCulture) : v?.ToString())));
            return string.Format("{{call {0}@mobil_run({1})}}", name, string.Join(",", args.ToArray()));
        }

        private static string Terminal { get { return MainForm.myConfig.MySession.MyMeritDeviceConfig.IDADD; } }

        private static string Uzytkownik { get { return MainForm.myConfig.MySession.MyUser.IDADD; } }

        internal static string GetUser() { return Call("get_user"); }

        internal static string GetPrivilage(string idUser) { return Call("get_privilage", idUser); }

        internal static string GetDeviceConfig() { return Call("get_device_config", MainForm.myConfig.MyDevice.DeviceId); }

        internal static string GetDeviceGS1Config() { return Call("get_device_gs1", MainForm.myConfig.MyDevice.DeviceId); }

        internal static string GetOper() { return Call("get_oper", Terminal, Uzytkownik); }

        internal static string GetEann(TypDokumentu typDokumentu) { return Call("get_eann", typDokumentu.ToPrcValue(), Terminal, Uzytkownik); }

        /// <summary>
        /// RODZ goes as its first letter (W or Z) followed by "P" for a pallet document.
        /// </summary>
        internal static string CudEann(Eann e, TypCUD typCUD)
        {
            // A null or empty RODZ goes as "W"; a RODZ starting with Z on a pallet document gives
            // "ZP".
            string rodz = string.IsNullOrEmpty(e.RODZ) ? "W" : e.RODZ.Substring(0, 1);
            return Call("cud_eann", typCUD, e.IDADD, e.TypDokumentu.ToPrcValue(), rodz + (e.paletowe ? "P" : string.Empty),
                e.STAN, e.AKT, e.IDEANC, e.IDKH, e.IDZAM, e.REF_ZAM, e.ZLEAN, e.PALEAN, e.LOK_INW, e.TXT1, e.IDMG, Uzytkownik);
        }

        internal static string GetEanp(string eannIdAdd) { return Call("get_eanp", eannIdAdd); }

        internal static string CudEanp(Eanp p, TypCUD typCUD)
        {
            return Call("cud_eanp", typCUD, p.IDADD, p.IDEANN, p.IDMAT, p.T, p.EAN, p.SCEAN, p.TW, p.IL, p.ILS, p.ILP, p.IL2, p.ILS2, p.WS2,
                p.IDLOKZ, p.IDLOKDO, p.IDPAL, p.PALEAN, p.PALDOEAN, p.IDPALDO, p.ZLEAN, p.ZPALET, p.TYMCZAS, p.AKT, p.BEZOZN, p.CZY_D, p.NRC, p.GS1, Uzytkownik);
        }

        internal static string GetKodk(string kodKreskowy) { return Call("get_kodk", kodKreskowy); }

        internal static string GetMat(string idAdd_or_Eann) { return Call("get_mat", idAdd_or_Eann); }

        internal static string GetLok(string idAdd_or_Eann, string idAddMagazynu, string typOperacji) { return Call("get_lok", idAdd_or_Eann, idAddMagazynu, typOperacji); }

        internal static string GetPal(string wyszukaj) { return Call("get_pal", wyszukaj); }

        internal static string GetPalp(string idNagPal) { return Call("get_palp", idNagPal); }

        internal static string GetKh(string wyszukaj) { return Call("get_kh", wyszukaj); }

        internal static string GetZam(TypZamowienia typZamowienia, string idAddKh) { return Call("get_zam", typZamowienia.ToPrcValue(), idAddKh); }

        internal static string GetStan(string kodKreskowy, string idAddEann) { return Call("get_stan", kodKreskowy, idAddEann); }

        /// <summary>
        /// refPoz goes first, ahead of the GS1 fields.
        /// </summary>
        internal static string SaveGS1(Magazyn.AppCode.GS1 gs1, string refPoz) { return Call("save_gs1", refPoz, gs1.AI, gs1.Value, gs1.Obj, gs1.IdAdd); }

        internal static string GetGS1(string eanpIdAdd) { return Call("get_gs1", eanpIdAdd); }

        internal static string DeleteGS1(string eanpIdAdd) { return Call("delete_gs1", eanpIdAdd); }

        /// <summary>
        /// The log entry carries the terminal and the user, so it needs a session whose terminal
        /// settings are loaded.
        /// </summary>
        internal static string GetLog(TypLog typLog, string comment) { return Call("log", typLog, Terminal, Uzytkownik, comment); }
    }
}
