/*
 * Sends log entries to the server as a procedure call built by Procedure.GetLog and ignores the
 * response; the one-argument form logs as an error unless the text carries the DEF_INFO@ marker.
 */
using System;
using System.Linq;

namespace EvviRio.AppCode.Common
{
    using EvviRio.AppCode.Proc;
    using EvviRio.AppCode.TransportLayer ;
    using EvviRio.Models ;

    internal class Logger
    {
        internal static void Log(TypLog typLog, string comment)
        {
            WebRest webRest = new WebRest();
            webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetLog(typLog, comment)));                                              
        }

        internal static void Log(string comment)
        {
            // The check ignores case, and a null comment throws here.
            if (!comment.ToUpper().Contains("DEF_INFO@"))
            {
                WebRest webRest = new WebRest();
                webRest.GetResponseRq(webRest.CallPrcQuery(Procedure.GetLog(TypLog.Error , comment)));
            }
        }
    }
}
