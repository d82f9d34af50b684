/*
 * Minimal synchronous HTTP client on HttpWebRequest: the caller sets endpoint, verb, body and
 * content type, then MakeRequest writes the body for PUT and POST, reads the whole response as
 * text and returns it. Failures are logged and turned into a null return rather than thrown.
 */
using System;
using System.Net;
using System.IO;
using FentaTo.Log;

namespace FentaTo.Measurement
{
    enum httpVerb
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    class RestClient
    {
        public string endPoint { get; set; }
        public httpVerb httpMethod { get; set; }
        public string postConent { get; set; }
        public string conentType { get; set; }

        public RestClient()
        {
            endPoint = string.Empty;
            // GET by default, so a body is only written if the caller switches to PUT or POST.
            httpMethod = httpVerb.GET;
        }

        public string MakeRequest()
        {
            string strResponseValue = string.Empty;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPoint);
            request.Method = httpMethod.ToString();

            // "application/text" unless conentType is non-null; an empty string still replaces it.
            request.ContentType = "application/text";
            if (conentType != null)
            {
                request.ContentType = conentType;
            }


            if (request.Method == "PUT" || request.Method == "POST")
            {
                try
                {
                    // An empty or null body writes nothing, leaving the request without a body.
                    if (!string.IsNullOrEmpty(postConent))
                    {
                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                            streamWriter.Write(postConent);
                            streamWriter.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    Logs.Log(100, Logs.LogLevel.FatalError, e.ToString());
                    if (e.InnerException != null) Logs.Log(100, Logs.LogLevel.FatalError, e.InnerException.ToString());
                    // A failure while writing the body returns null before any response is
                    // requested.
                    return null;
                }
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.GetResponse();

                // A non-OK status that GetResponse did not throw for is only logged; the body is
                // still read and returned.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logs.Log(100, Logs.LogLevel.FatalError, "Response status code != HttpStatusCode.OK, =" + response.StatusCode.ToString());
                }

                using (Stream responseStream = response.GetResponseStream())
                {
                    // With no response stream the result stays the empty string, not null.
                    if (responseStream != null)
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        strResponseValue = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Logs.Log(100, Logs.LogLevel.FatalError, e.ToString());
                if (e.InnerException != null) Logs.Log(100, Logs.LogLevel.FatalError, e.InnerException.ToString());
                WebException webException = e as WebException;
                // The error response carried by a WebException is disposed here, since the finally
                // block only disposes a response that GetResponse returned.
                if (webException != null && webException.Response != null) webException.Response.Dispose();
                return null;
            }
            finally
            {
                if (response != null)
                {
                    ((IDisposable)response).Dispose();
                }
            }
            
            return strResponseValue;
        }
    }
}
