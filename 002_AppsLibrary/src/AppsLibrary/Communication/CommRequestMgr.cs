using System;
using System.IO;
using System.Net;

using Galtavan.Requests;

using FentaTo.Log;

namespace AppsLibrary.Communication
{
    /// <summary>Communication request manager.</summary> 
    public static class CommRequestMgr
    {
        /// <summary>Timeout of web request - 30s.</summary>
        private static readonly int DefaultReqTimeout = 30;

        /// <summary>Dispatcher URL.</summary>
        private static string DispatcherUrl = "";
        /// <summary>Client ID.</summary>
        private static string ClientID = "";
        /// <summary>API server URL.</summary>
        private static string APIUrl = "";
        /// <summary>Last login (UTF8).</summary>
        private static string LastLogin = "";
        /// <summary>Last password (UTF8).</summary>
        private static string LastPass = "";
        /// <summary>Actual session ID (0 = not logged in).</summary>
        private static Int64 SessionID = 0;
        /// <summary>Actual API client version.</summary>
        private static int ApiActualClientVer = -1;

        /// <summary>Sets dispatcher URL.</summary>
        public static void SetDispatcherUrl(string dUrl)
        {
            DispatcherUrl = dUrl;
        }

        /// <summary>Sets clientID, resets all connections if clientID is new.</summary>
        private static void SetClientID(string clientID)
        {
            if (ClientID != clientID)
            {
                ClientID = clientID;
                APIUrl = "";
                LastLogin = "";
                LastPass = "";
            }
        }

        /// <summary>
        /// Request SYNC communication to server. SUPPORT RECOVERY FROM LOST CONNECTION.
        /// For SYNC send request there is CommRequest.Result attribute, for WaitForResult 
        /// (don't va confued with response from server), you can read CommRequest.Reply.
        /// </summary> 
        public static CommRequest SendRequest(GaltavanRequest aRequest, int timeoutSec)
        {
            CommRequest re = SendRequestAsyncP(aRequest, null, timeoutSec);
            re.WaitForResult(timeoutSec);
            return re;
        }

        /// <summary>
        /// Request SYNC communication to server. SUPPORT RECOVERY FROM LOST CONNECTION.
        /// For SYNC send request there is CommRequest.Result attribute, for WaitForResult 
        /// (don't va confued with response from server), you can read CommRequest.Reply.
        /// </summary> 
        public static CommRequest SendRequest(GaltavanRequest aRequest)
        {
            return SendRequest(aRequest, DefaultReqTimeout);
        }

        /// <summary>
        /// Request ASYNC communication to server. 
        /// SUPPORT RECOVERY FROM LOST CONNECTION.
        /// ResultFN function will called after response reception from server 
        /// or when ARequest.TimeoutSec will be elapsed.
        /// </summary>
        public static void SendRequestAsync(GaltavanRequest aRequest, Request.DResultFn resultFN, int timeoutSec)
        {
            SendRequestAsyncP(aRequest, resultFN, timeoutSec);
        }

        /// <summary>
        /// Request ASYNC communication to server. 
        /// SUPPORT RECOVERY FROM LOST CONNECTION.
        /// ResultFN function will called after response reception from server 
        /// or when ARequest.TimeoutSec will be elapsed.
        /// </summary>
        public static void SendRequestAsync(GaltavanRequest aRequest, Request.DResultFn resultFN)
        {
            SendRequestAsync(aRequest, resultFN, DefaultReqTimeout);
        }

        /// <summary>
        /// Request SYNC communication to server. 
        /// SUPPORT RECOVERY FROM LOST CONNECTION.
        /// For SYNC send request there is CommRequest.Result
        /// attribute, for WaitForResult (don't va confued with
        /// response from server), you can read CommRequest.Reply.
        /// </summary>
        public static CommRequest SendRequestAsync(GaltavanRequest aRequest, int timeoutSec)
        {
            return SendRequestAsyncP(aRequest, null, timeoutSec);
        }

        /// <summary>
        /// Request SYNC communication to server. 
        /// SUPPORT RECOVERY FROM LOST CONNECTION.
        /// For SYNC send request there is CommRequest.Result
        /// attribute, for WaitForResult (don't va confued with
        /// response from server), you can read CommRequest.Reply.
        /// </summary>
        public static CommRequest SendRequestAsync(GaltavanRequest aRequest)
        {
            return SendRequestAsync(aRequest, DefaultReqTimeout);
        }

        /// <summary>
        /// Request ASYNC communication to server. SUPPORT RECOVERY FROM LOST CONNECTION.
        /// ResultFN function will called after response reception from server or when ARequest.TimeoutSec will be elapsed.
        /// </summary>
        private static CommRequest SendRequestAsyncP(GaltavanRequest aRequest, Request.DResultFn resultFN, int timeoutSec)
        {
            CommRequest re = new CommRequest(aRequest, resultFN, timeoutSec);
            System.Threading.Thread thr = new System.Threading.Thread(ThreadFn);
            thr.Start(re);
            return re;
        }

        /* Main communication thread */
        private static void ThreadFn(object param)
        {
            CommRequest cr = (CommRequest)param;
            ResultCodes rc;

            // ---------------- InitializeRequest ------------------
            if (cr.ARequest.Type == RequestType.Initialize)
            {
                GaltavanReply reply = SendRequestToAPI_B(cr.ARequest, DispatcherUrl, out rc);

                // Request error (timeout etc.)
                if (reply == null) cr.SetReply(null, ReqResult.Fail, rc);
                else
                {
                    cr.SetReply(reply, ReqResult.Ok, reply.ResultCode);
                }

                if (cr.ResultFN != null) cr.ResultFN(cr);
                return;
            }

            // ---------------- Login ------------------
            if (cr.ARequest.Type == RequestType.Login)
            {
                LoginRequest loginReq = (LoginRequest)cr.ARequest;
                LoginReply loginReply = SendLogin(loginReq.ClientID, loginReq.Login, loginReq.Password, true, out rc);

                // Request error (timeout etc.)
                if (loginReply == null) cr.SetReply(null, ReqResult.Fail, rc);
                else
                {
                    cr.SetReply(loginReply, ReqResult.Ok, loginReply.ResultCode);
                }

                if (cr.ResultFN != null) cr.ResultFN(cr);
                return;
            }

            // ----------------- Standard request/response -----------------

            cr.ARequest.SessionID = SessionID;

            GaltavanReply replyX = SendRequestToAPI_B(cr.ARequest, APIUrl, out rc);

            // Request error (timeout etc.)
            if (replyX == null)
            {
                cr.SetReply(null, ReqResult.Fail, rc);
                if (cr.ResultFN != null) cr.ResultFN(cr);
                return;
            }

            // Session recover required
            if (replyX.ResultCode == ResultCodes.SessionNotFound)
            {
                LoginRequest loginReq = new LoginRequest();
                loginReq.ClientID = ClientID;
                loginReq.Login = LastLogin;
                loginReq.Password = LastPass;

                if (string.IsNullOrEmpty(LastLogin))
                {
                    cr.SetReply(null, ReqResult.Fail, rc); // user not login
                    if (cr.ResultFN != null) cr.ResultFN(cr);
                    return;
                }

                if (SendLogin(loginReq.ClientID, loginReq.Login, loginReq.Password, false, out rc) == null)
                {
                    cr.SetReply(null, ReqResult.Fail, rc);
                    if (cr.ResultFN != null) cr.ResultFN(cr);
                    return;
                }

                cr.ARequest.SessionID = SessionID;
                replyX = SendRequestToAPI_B(cr.ARequest, APIUrl, out rc);

                // Request error (timeout etc.)
                if (replyX == null)
                {
                    cr.SetReply(null, ReqResult.Fail, rc);
                    if (cr.ResultFN != null) cr.ResultFN(cr);
                    return;
                }
            }

            cr.SetReply(replyX, ReqResult.Ok, replyX.ResultCode);
            if (cr.ResultFN != null) cr.ResultFN(cr);
        }

        /// <summary> 
        /// REMARK! Doesn't support session recovery, don't be called directly !! Use SendRequestAsync*()
        /// Sends request to API server and returns response (null = error, 
        /// resultCode then holds the reason).
        /// </summary>
        private static GaltavanReply SendRequestToAPI_B(GaltavanRequest request, string apiUrl, out ResultCodes resultCode)
        {
            resultCode = ResultCodes.Fail;

            try
            {
                MemoryStream mStream = new MemoryStream(1024);
                BinaryWriter bWriter = new BinaryWriter(mStream, System.Text.Encoding.UTF8);

                try
                {
                    request.Serialize(bWriter);
                }
                catch
                {
                    resultCode = ResultCodes.AR_SerializeRequestFail;
                    throw;
                }

                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiUrl + "/" + request.Type);

                httpRequest.ContentType = "application/octet-stream";
                httpRequest.Method = "POST";
                httpRequest.ContentLength = mStream.Length; //copy it
                httpRequest.Timeout = 1600000;

                Stream requestStream = httpRequest.GetRequestStream();
                mStream.Seek(0, SeekOrigin.Begin); //MemoryStreams always start at zero
                mStream.WriteTo(requestStream);
                requestStream.Close();
                bWriter.Close();

                Stream responseStream = httpRequest.GetResponse().GetResponseStream();

                BinaryReader mReader = new BinaryReader(responseStream, System.Text.Encoding.UTF8);

                GaltavanReply reply = RepliesFactory.CreateReply(request.Type);

                try
                {
                    reply.Deserialize(mReader);
                }
                catch
                {
                    resultCode = ResultCodes.AR_DeserializeReplyFail;
                    throw;
                }

                responseStream.Close();

                return reply;
            }
            catch (Exception ex)
            {
                if (resultCode == ResultCodes.Fail) resultCode = ResultCodes.AR_SendingRequestFail;
                Logs.Log(Logs.LogLevel.Error, ex);
                WebException webException = ex as WebException;
                if (webException != null && webException.Response != null) webException.Response.Dispose();
                return null;
            }
        }

        /// <summary>Sends Initialize request.</summary>
        /// <returns>result</returns>
        private static InitializeReply SendInitialize()
        {
            APIUrl = "";
            LastLogin = "";
            LastPass = "";
            SessionID = 0;

            InitializeRequest req = new InitializeRequest();
            req.ClientID = ClientID;
            req.AppVersion = MyCarVersion.Version;

            ResultCodes rc;
            InitializeReply re = SendRequestToAPI_B(req, DispatcherUrl, out rc) as InitializeReply;

            // Update required - show error to user.
            if (re != null && req.AppVersion < (re.ApiClientActualVersio - 1))
            {
                re.ResultCode = ResultCodes.ApiIncorectVersion;
                return re;
            }

            if (re != null && re.ResultCode == ResultCodes.Ok)
            {
                APIUrl = re.SrvAddress;
                if (APIUrl.IndexOf("http") < 0) APIUrl = "https://" + re.SrvAddress;
            }

            return re;
        }

        /// <summary>Executes login procedure. If login failed then resultCode is not -1. If success, returns Reply.</summary>
        /// <returns>LoginReply (error if null).</returns>
        private static LoginReply SendLogin(string clientID, string login, string pass, bool forceInitialize, out ResultCodes resultCode)
        {
            resultCode = ResultCodes.Fail;

            SetClientID(clientID);

            //- First Initialize -------------------------------
            if ((APIUrl == "") | forceInitialize)
            {
                InitializeReply initReply = SendInitialize();

                // Request error (timeout etc.)
                if (initReply == null) { resultCode = ResultCodes.BI_Fail; return null; }

                if (initReply.ResultCode == ResultCodes.ClientNotFound) { resultCode = ResultCodes.BI_ClientNotFound; return null; }
                if (initReply.ResultCode == ResultCodes.LicenceExpired) { resultCode = ResultCodes.BI_LicenceExpired; return null; }
                if (initReply.ResultCode == ResultCodes.ApiNotFound) { resultCode = ResultCodes.BL_ApiNotFound; return null; }
                if (initReply.ResultCode == ResultCodes.ApiIncorectVersion) { resultCode = ResultCodes.BL_ApiIncorectVersion; return null; }

                if (initReply.ResultCode != ResultCodes.Ok || APIUrl == "") { resultCode = ResultCodes.BI_Fail; return null; }
                ApiActualClientVer = initReply.ApiClientActualVersio;
            }

            //- Second Login -------------------------------
            LastLogin = "";
            LastPass = "";

            LoginRequest loginReq = new LoginRequest { ClientID = ClientID, Login = login, Password = pass };
            loginReq.SessionID = SessionID;
            loginReq.AppVersion = MyCarVersion.Version;

            LoginReply loginReply = SendRequestToAPI_B(loginReq, APIUrl, out resultCode) as LoginReply;

            // Request error (timeout etc.)
            if (loginReply == null) { resultCode = ResultCodes.BL_Fail; return null; }
            loginReply.ApiClientActualVersio = ApiActualClientVer;

            if (loginReply.ResultCode == ResultCodes.UserNotFound) { resultCode = ResultCodes.BL_UserNotFound; return null; }
            if (loginReply.ResultCode == ResultCodes.LicenceExpired) { resultCode = ResultCodes.BL_LicenceExpired; return null; }
            if (loginReply.ResultCode == ResultCodes.AccessDenied) { resultCode = ResultCodes.BL_AccessDenied; return null; }
            if (loginReply.ResultCode == ResultCodes.LimitReached) { resultCode = ResultCodes.BL_LimitReached; return null; }
            if (loginReply.ResultCode == ResultCodes.ApiIncorectVersion) { resultCode = ResultCodes.BL_ApiIncorectVersion; return null; }

            if (loginReply.ResultCode != ResultCodes.Ok) { resultCode = ResultCodes.BL_Fail; return null; }
            LastLogin = login; // remember login for reconnections
            LastPass = pass;
            SessionID = loginReply.SessionID;

            return loginReply;
        }
    }
}
