/*
 * Posts a JSON request body with a Basic authorization header to a device URL and parses the reply
 * into an Rq. The shorter overloads fill in a 20-second timeout and the error-dialog flag, then
 * pass on to GetResponseRqTimeOut. That method takes the URL and credentials from
 * MainForm.myConfig; a separate overload takes them from a Cfg instead. Failures inside the
 * request are not thrown but recorded in r.q1's satus and message. CallPrcQuery builds the body
 * that wraps a SQL text for these calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.IO;

namespace EvviRio.AppCode.TransportLayer
{
    public class WebRest
    {
        public int satus { get; set; }
        public int size { get; set; }
        public object data { get; set; }
        public string message { get; set; }

        /// <summary>
        /// Writes the body to debug output before sending, and shows the connection-error dialog on
        /// failure.
        /// </summary>
        internal Rq GetResponseRq(string json)
        {
            GC.Collect(); System.Diagnostics.Debug.WriteLine(json);
            return GetResponseRqTimeOut(json, 20000);
        }

        internal Rq GetResponseRq(string json, int timeOut, bool dispError)
        {

            return GetResponseRqTimeOut(json, 20000, dispError);

        }


        internal Rq GetResponseRqTimeOut(string json, int timeOut)
        {
            return GetResponseRqTimeOut(json, timeOut, true);
        }

        internal Rq GetResponseRqTimeOut(string json, int timeOut, bool messageDisp)
        {
            Rq r = new Rq();
            // Preset so that a failure before the reply is parsed leaves data as an empty string.
            r.q1.data = string.Empty;
            try
            {
                WebRequest myReq = WebRequest.Create(MainForm.myConfig.MyDevice.Url());
                SetBasicAuthHeader(myReq, MainForm.myConfig.MyDevice.HttpUser, MainForm.myConfig.MyDevice.HttpPass);
                myReq.Timeout = timeOut;
                r.q1.satus = -99;
                myReq.Method = "POST";
                myReq.ContentType = "application/json;charset=utf-8";
                if (myReq is HttpWebRequest) ((HttpWebRequest)myReq).AllowWriteStreamBuffering = true;
                using (StreamWriter writer = new StreamWriter(myReq.GetRequestStream()))
                {
                    writer.Write(json);
                    writer.Flush();
                    // The request stream is closed before GetResponse sends the request and waits
                    // for the reply.
                    writer.Close();
                    using (HttpWebResponse myResp = (HttpWebResponse)myReq.GetResponse())
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream()))
                    {

                        string result = sr.ReadToEnd();
                        // This replaces r, so the -99 set above does not survive a successful
                        // parse. An empty body parses to null and is thrown, leaving r as it was.
                        r = RestQuery.DesToRq(result) ?? throw new WebException("Pusta odpowiedź serwera.");

                        // Any message in the parsed reply forces satus to 1; with no message, the
                        // parsed satus is kept.
                        r.q1.satus = r.q1.message != null ? 1 : r.q1.satus;
                    }
                }

                myReq = null;
            }
            catch (System.Exception e)
            {

                r.q1.message = e.Message;
                // Only this exact transport read error text gives satus 2 and, when messageDisp is
                // set, a dialog; every other exception gives 1.
                if (e.Message == "Unable to read data from the transport connection.")
                {
                    r.q1.satus = 2;
                    if (messageDisp) MessageBox.Show("Błąd połączenia z serwerem! Poczekaj na połączenie i powtórz operację.", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    r.q1.satus = 1;
                }

            }
            Tools.Collect();
            return r;
        }
        internal Rq GetResponseRqTimeOut(string json, int timeOut, Common.Cfg cfg)
        {
            // These calls sit outside the try, so a failure to create the request or set its
            // header reaches the caller.
            WebRequest myReq = WebRequest.Create(cfg.MyDevice.Url());
            SetBasicAuthHeader(myReq, cfg.MyDevice.HttpUser, cfg.MyDevice.HttpPass);
            myReq.Timeout = timeOut;
            Rq r = new Rq();
            r.q1.data = string.Empty;
            try
            {
                r.q1.satus = -99;
                myReq.Method = "POST";
                myReq.ContentType = "application/json;charset=utf-8";

                if (myReq is HttpWebRequest) ((HttpWebRequest)myReq).AllowWriteStreamBuffering = true;
                using (StreamWriter writer = new StreamWriter(myReq.GetRequestStream()))
                {
                    writer.Write(json);
                    writer.Flush();
                    writer.Close();
                    using (HttpWebResponse myResp = (HttpWebResponse)myReq.GetResponse())
                    using (StreamReader sr = new StreamReader(myResp.GetResponseStream()))
                    {

                        string result = sr.ReadToEnd();
                        r = RestQuery.DesToRq(result) ?? throw new WebException("Pusta odpowiedź serwera.");

                    }
                }
            }
            catch (System.Exception e)
            {
                r.q1.satus = 1;
                r.q1.message = e.Message;
            }
            // Runs after success and failure alike, so callers see "{}" rather than null data.
            r.q1.data = r.q1.data == null ? "{}" : r.q1.data;
            return r;
        }

        public void SetBasicAuthHeader(WebRequest request, String userName, String userPassword)
        {
            // "user:pass" is Base64-encoded from bytes in the system's default code page, so "a:b"
            // becomes "YTpi".
            string authInfo = userName + ":" + userPassword;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            request.Headers["Authorization"] = "Basic " + authInfo;
        }

        internal string CallPrcQuery(string prc)
        {
            // Only double quotes are escaped: a"b is sent as a\"b, and all other characters pass
            // unchanged into the single q1 entry.
            prc = prc.Replace("\"", "\\\"");
            string r = string.Concat("{\"exec\":[{\"@id\":\"q1\",\"sql\":\"" + prc + "\"}]}");
            return r;
        }
    }
}
