/*
 * Represents a user loaded from the web service, with the privilege list and default location
 * fetched afterwards. getDataWs returns the user list, or null when the reply status is 1.
 * getPrivilages works on an instance whose IDADD is set: it replaces MyPrivilage and then resolves
 * DomyslnaLokalizacjaDlaUsera through SetDefaultLok.
 */
using EvviRio.AppCode.Common;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRio.Models
{
  public class User
  {
    /// <summary>
    ///   <para>kod</para>
    /// </summary>
    public String KOD { get; set; }

    public String IDUSER { get; set; }

    public String IDADD { get; set; }

    public string PASS { get; set; }

    public string DANE { get; set; }

    public List<Privilage> MyPrivilage = new List<Privilage>();

    public Lok DomyslnaLokalizacjaDlaUsera = null;

    #region Metody
    internal static List<User> getDataWs()
    {
      WebRest webRest = new WebRest();
      Rq rqUsers = webRest.GetResponseRq(
          webRest.CallPrcQuery(Procedure.GetUser()));
      if (rqUsers.q1.satus == 1)
        Logger.Log(rqUsers.q1.message);
      return rqUsers.q1.satus != 1 ? RestQuery.DesToListUser(rqUsers.q1.data.ToString()) : null;
    }

    internal void getPrivilages()
    {
      WebRest webRest = new WebRest();
      Rq rqPrivilages = webRest.GetResponseRq(
          webRest.CallPrcQuery(Procedure.GetPrivilage(IDADD)));
      if (rqPrivilages.q1.satus == 1)
        Logger.Log(rqPrivilages.q1.message);
      // The list is replaced only when the reply data text is non-empty. Otherwise MyPrivilage
      // keeps its previous contents (initially an empty list) and no default location is looked
      // up.
      if (rqPrivilages.q1.data.ToString() != string.Empty)
      {
        MyPrivilage = RestQuery.DesToMyPrivilage(rqPrivilages.q1.data.ToString());
        SetDefaultLok();
      }
    }

    /// <summary>
    ///   <para>
    /// Metoda pobierająca domyślną lokalizację dla uzytkownika</para>
    /// </summary>
    private void SetDefaultLok()
    {
      string lokKodkDetail = ExtPrivilage.GetDUL(MyPrivilage);
      if (lokKodkDetail != string.Empty)
      {
        try
        {
          // First throws when no location comes back. The empty catch swallows any exception here,
          // leaving DomyslnaLokalizacjaDlaUsera at its previous value, which starts as null.
          DomyslnaLokalizacjaDlaUsera = Lok.getDataWs(lokKodkDetail).First();
        }
        catch { }
      }
    }

    #endregion
  }
}
