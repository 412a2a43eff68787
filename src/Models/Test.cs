/*
 * Checks that the server answers a query, either with the default configuration or with a given
 * Cfg.
 */
using EvviRio.AppCode.Common;
using EvviRio.AppCode.TransportLayer;

namespace EvviRio.Models
{
    public class Test
    {
        public bool SerwerOk = false;

        public string Message = string.Empty;

        internal static Test TestServer()
        {
            var webRest = new WebRest();
            // The condition 1=2 matches no rows, so the query only checks that the call succeeds.
            const string prc = "select * from FIRMA where 1=2";
            var rq = webRest.GetResponseRqTimeOut(webRest.CallPrcQuery(prc), 5000);

            // SerwerOk is true only when satus is 0; the server's message is copied either way.
            var test = new Test
                           {
                               SerwerOk = rq.q1.satus == 0,
                               Message = rq.q1.message
                           };

            return test;
        }

        /// <summary>
        /// Same check, but cfg is passed to the timed request in place of the default
        /// configuration.
        /// </summary>
        internal static Test TestServer(Cfg cfg)
        {
            var webRest = new WebRest();
            const string prc = "select * from FIRMA where 1=2";
            var rq = webRest.GetResponseRqTimeOut(webRest.CallPrcQuery(prc), 5000, cfg);  
            
            var test = new Test
                           {
                               SerwerOk = rq.q1.satus == 0,
                               Message = rq.q1.message
                           };

            return test;
        }
    }
}
