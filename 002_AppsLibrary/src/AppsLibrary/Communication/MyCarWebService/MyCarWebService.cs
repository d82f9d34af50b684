/*
 * Wraps a JSON-over-HTTP web API and a live web socket feed behind one lazily created shared
 * instance. Every API call builds a request object and goes through SendAsync, which posts it to
 * the API URL plus a function name, turns HTTP and network failures into InternalError, and on
 * NoSessionOrExpired logs in again with the stored credentials and repeats the call. Authenticate
 * stores the session token and puts its SessionId in a default header sent with later requests;
 * Logout clears that state and closes the socket. ConnectToWebSocket first makes sure a session
 * exists, then opens a socket keyed by the SessionId and starts a background loop that caches
 * tacho statuses per vehicle and raises NewStatus. Once a call reports ExternalClient, SendAsync
 * answers every later call with ExternalClient without contacting the server.
 */
using AppsLibrary.Communication.MyCarWebService.RequestObjects;
using MyCarWebAPIsrv.API;
using MyCarWebAPIsrv.MyCar;
using MyCarWebApi.Application.Shared.Authentication;
using MyCarWebApi.Application.Shared.UserPermissions;
using MyCarWebApi.Presentation.Http.Authentication;
using MyCarWebApi.Presentation.Http.Shared;
using MyCarWebApi.Presentation.Http.UserPermissions;
using MyCarWebApi.Presentation.Http.UserSession;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using FentaTo;

namespace AppsLibrary.Communication.MyCarWebService
{
    public class MyCarWebService : IMyCarWebService
    {
        private const string DefaultApiUrl = "https://api-mobile.example/api/";

        /// <summary>
        /// Function names are appended by plain string concatenation, so a custom URL needs a
        /// trailing slash: "…/api/" + "KeepSession" gives "…/api/KeepSession", while "…/api" would
        /// give "…/apiKeepSession".
        /// </summary>
        private string APIurl = DefaultApiUrl;
        /// <summary>
        /// The web socket follows the web API address: same host and port, path "ws"; https gives
        /// wss and http gives ws.
        /// </summary>
        private string WebSocketURL
        {
            get
            {
                UriBuilder ub = new UriBuilder(APIurl);
                ub.Scheme = ub.Scheme == Uri.UriSchemeHttps ? "wss" : "ws";
                ub.Path = "ws";
                ub.Query = "SessionId=";
                return ub.Uri.AbsoluteUri;
            }
        }

        private HttpClient _Client;
        /// <summary>
        /// One token source is shared by the connect call, every receive in the read loop and the
        /// close call.
        /// </summary>
        private readonly CancellationTokenSource _WebSocketCancellationToken = new CancellationTokenSource();

        private TokenDto _UserToken;
        private MyCarUserPermissionsDto _UserPermissions;

        private string _SelectedClient;
        private string _Login;
        /// <summary>
        /// Holds the value returned by PsswdSupport.Encrypt; it is decrypted only when SendAsync or
        /// ConnectToWebSocket has to log in again.
        /// </summary>
        private string _Password;

        public bool ExternalClient { get; private set; } = false;

        /// <summary>
        /// Only reflects whether a token is stored locally; the server may already have expired
        /// that session.
        /// </summary>
        public bool IsLoggedIn => _UserToken != null;

        private static IMyCarWebService _Instance;
        /// <summary>
        /// The constructor is private, so this property is the only way to get an instance, and all
        /// callers share it after the first access.
        /// </summary>
        public static IMyCarWebService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MyCarWebService();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Keyed by IdVehicle, so a newer status for a vehicle replaces the older one; it is
        /// written from the read loop's thread.
        /// </summary>
        public Dictionary<int, WSTachoStatus> CachedTachoStatuses { get; private set; } = new Dictionary<int, WSTachoStatus>();

        private ClientWebSocket _WebSocketClient;

        private MyCarWebService()
        {
            var handler = new HttpClientHandler();

            _Client = new HttpClient(handler);
            // A request that runs past 5 seconds throws a cancellation exception, which
            // SendAsync's general catch turns into InternalError.
            _Client.Timeout = TimeSpan.FromSeconds(5);
        }

        public void SetWebApiUrl(string webApiUrl)
        {
            APIurl = webApiUrl;
        }

        public void SetDefaultWebApiUrl()
        {
            APIurl = DefaultApiUrl;
        }

        public void SetLoginInfo(string client, string login, string password)
        {
            this._SelectedClient = client;
            this._Login = login;
            // Stores credentials for later reauthentication without contacting the server.
            this._Password = PsswdSupport.Encrypt(password);
        }

        public async Task<ResultCode> Authenticate(string client, string login, string password)
        {
            var req = new AuthenticateUserRequest(client, login, password);
            var response = await SendAsync<AuthenticateUserResponse>(req, "AuthenticateUser");
            // On ExternalClient the token and credentials are left untouched; only the flag
            // changes.
            if (response.ErrorCode == ResultCode.ExternalClient)
            {
                ExternalClient = true;
            }
            else
            {
                if (response.ErrorCode == ResultCode.Ok)
                {
                    _UserToken = response.Result.Token;
                    _SelectedClient = client;
                    _Login = login;
                    _Password = PsswdSupport.Encrypt(password);
                    // Clearing first keeps an earlier SessionId from remaining next to the new
                    // one, since Add would add a second value; it also removes any other default
                    // headers.
                    _Client.DefaultRequestHeaders.Clear();
                    _Client.DefaultRequestHeaders.Add("SessionId", _UserToken.SessionId);
                }

                ExternalClient = false;
            }

            return response.ErrorCode;
        }

        /// <summary>
        /// The stored permissions are what IsPermitted checks; a failed call leaves earlier
        /// permissions in place.
        /// </summary>
        public async Task<ResultCode> GetUserPermissions(string client, string login, string password)
        {
            var req = new GetUserPermissionsRequest(client, login, password);
            var response = await SendAsync<GetUserPermissionsResponse>(req, "GetUserPermissions");
            if (response.ErrorCode == ResultCode.ExternalClient)
            {
                ExternalClient = true;
            }
            else
            {
                if (response.ErrorCode == ResultCode.Ok)
                {
                    _UserPermissions = response.Result.Permissions;
                }

                ExternalClient = false;
            }

            return response.ErrorCode;
        }

        public async Task<ResultCode> KeepSession()
        {
            // If the session has expired, SendAsync logs in again and retries, so Ok here can also
            // mean a new session was created.
            var response = await SendAsync<KeepSessionResponse>(new DefaultRequest(), "KeepSession");
            return response.ErrorCode;
        }

        public async Task<ResultCode> Logout()
        {
            // Permissions are dropped even when there is no session to close.
            _UserPermissions = null;

            if (_UserToken == null || string.IsNullOrEmpty(_UserToken.SessionId)) // nothing to logout
            {
                return ResultCode.Ok;
            }

            var req = new CloseUserSessionRequest
            {
                SessionId = _UserToken.SessionId
            };

            var response = await SendAsync<CloseUserSessionResponse>(req, "CloseUserSession");

            // Local session state is cleared whatever the server answered, so the client is logged
            // out locally even when CloseUserSession fails.
            _UserToken = null;
            _SelectedClient = null;
            _Login = null;
            _Password = null;
            _Client.DefaultRequestHeaders.Clear();

            // A failure while closing the socket is only logged, so the server's result code is
            // still returned.
            try
            {
                await CloseAndDisposeWebSocket();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }

            return response.ErrorCode;
        }

        public async Task<ResultCode> RegisterNotificationToken(string token, NotificationDeviceType deviceType)
        {
            var req = new RegisterNotificationTokenRequest()
            {
                ApplicationId = NotificationApplicationId.MyCarBusiness,
                DeviceType = deviceType,
                Token = token
            };

            var response = await SendAsync<AbstractResponse>(req, "RegisterNotificationToken");
            return response.ErrorCode;
        }

        public async Task<ResultCode> UnregisterNotificationToken(string token)
        {
            var req = new UnregisterNotificationTokenRequest
            {
                Token = token
            };

            var response = await SendAsync<AbstractResponse>(req, "UnregisterNotificationToken");
            return response.ErrorCode;
        }

        /// <summary>
        /// All failures come back as a response object with an ErrorCode, never as an exception to
        /// the caller.
        /// </summary>
        private async Task<MyCarWebResponse<T>> SendAsync<T>(object req, string funcName, HttpMethod method = HttpMethod.POST) where T : AbstractResponse
        {
            if (ExternalClient)
            {
                return new MyCarWebResponse<T>()
                {
                    ErrorCode = ResultCode.ExternalClient
                };
            }

            MyCarWebResponse<T> restResponse;

            try
            {
                var address = new Uri(APIurl + funcName);

                StringContent content = null;
                // A null request sends a POST with no body.
                if (req != null)
                {
                    content = new StringContent(JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json");
                }

                Logger.LogRequestHeaders(_Client.DefaultRequestHeaders);
                // For the two request types that carry a password, only the function name is
                // logged instead of the request object.
                Logger.LogRequest(address.ToString(), req is AuthenticateUserRequest || req is GetUserPermissionsRequest ? (object)funcName : req);

                HttpResponseMessage response;
                if (method == HttpMethod.POST)
                {
                    response = await _Client.PostAsync(address, content);
                }
                else
                {
                    response = await _Client.GetAsync(address);
                }

                if (response.IsSuccessStatusCode)
                {
                    restResponse = JsonConvert.DeserializeObject<MyCarWebResponse<T>>(await response.Content.ReadAsStringAsync());
                    Logger.LogResponse($"{funcName} HttpStatus={restResponse?.Status}, ErrorCode={restResponse?.ErrorCode}");
                    // Authentication responses are excluded so that Authenticate's own call never
                    // triggers another login; if the new login fails, the original
                    // NoSessionOrExpired response is returned.
                    if (restResponse.ErrorCode == ResultCode.NoSessionOrExpired && typeof(T) != typeof(AuthenticateUserResponse))
                    {
                        var authenticationResult = await Authenticate(_SelectedClient, _Login, PsswdSupport.Decrypt(_Password));
                        if (authenticationResult == ResultCode.Ok)
                        {
                            restResponse = await SendAsync<T>(req, funcName);
                        }
                    }
                }
                else
                {
                    // The HTTP code is kept in Status, e.g. 404 becomes Status 404 with ErrorCode
                    // InternalError, and no body is read.
                    restResponse = new MyCarWebResponse<T>
                    {
                        ErrorCode = ResultCode.InternalError,
                        Status = (HttpStatus)response.StatusCode
                    };
                }
            }
            catch (HttpRequestException e)
            {
                Logger.LogRestException(e);
                restResponse = new MyCarWebResponse<T> { ErrorCode = ResultCode.InternalError };
            }
            catch (Exception e)
            {
                Logger.LogRestException(e);
                restResponse = new MyCarWebResponse<T> { ErrorCode = ResultCode.InternalError };
            }

            return restResponse;
        }

        public bool IsPermitted(EMyCarPermission permission)
        {
            // An external client is granted every permission; otherwise the enum member's name
            // must appear in the loaded module list, and with no permissions loaded nothing is
            // allowed.
            return ExternalClient || (_UserPermissions != null && _UserPermissions.Modules.Contains(permission.ToString()));
        }

        /// <summary>
        /// Invoked on the read loop's thread, not on the thread that connected.
        /// </summary>
        public Action<WSTachoStatus> NewStatus { get; set; }

        public bool IsConnected => _WebSocketClient != null && _WebSocketClient.State == WebSocketState.Open;

        public async Task<bool> ConnectToWebSocket()
        {
            // Without a token, the stored credentials are used to log in; with one, a failed
            // KeepSession is only logged and the connection attempt continues.
            if (!IsLoggedIn)
            {
                var authenticationResult = await Authenticate(_SelectedClient, _Login, PsswdSupport.Decrypt(_Password));
                if (authenticationResult != ResultCode.Ok)
                {
                    Logger.LogDebug($"ConnectToWebSocket failed authenticationresult={authenticationResult} for login={_Login}");
                    return false;
                };
            }
            else
            {
                var keepSessionResultCode = await KeepSession();
                if (keepSessionResultCode != ResultCode.Ok)
                {
                    Logger.LogDebug($"ConnectToWebSocket keepSessionResultCode={keepSessionResultCode}");
                }
            }

            // An open socket is reused, so the session is refreshed but no second read loop is
            // started.
            if (IsConnected)
            {
                return true;
            }

            // A ClientWebSocket can connect only once, so a socket that is closed or aborted is
            // disposed and replaced.
            DisposeWebSocket();
            _WebSocketClient = new ClientWebSocket();

            Logger.LogDebug("Connecting to WebSocket");
            try
            {
                await _WebSocketClient.ConnectAsync(new Uri(WebSocketURL + _UserToken.SessionId), _WebSocketCancellationToken.Token);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }

            if(!IsConnected)
            {
                Logger.LogDebug($"Connecting to WebSocket failed WebCocketState={_WebSocketClient.State}");
                return false;
            }

            // LongRunning gives the loop its own thread, since it blocks on each receive with
            // .Result; the task is not awaited.
            _ = Task.Factory.StartNew(ReadWebSocketData, _WebSocketCancellationToken.Token, 
                                TaskCreationOptions.LongRunning, TaskScheduler.Default);
            
            return true;
        }
        private void ReadWebSocketData()
        {
            Logger.LogDebug("WebSocket Recive loop started.");
            // A local copy keeps the loop on its own socket even if a later connect or dispose
            // replaces or nulls the field.
            var socket = _WebSocketClient;
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result;

                // Each receive fills the buffer from its start, so a message longer than 4096
                // bytes is handled chunk by chunk; a chunk that is not complete JSON ends in the
                // catch below.
                var buffer = new ArraySegment<byte>(new byte[4096]);

                do
                {
                    try
                    {
                        // The failure is logged and the socket aborted; break leaves only the
                        // inner loop, and the aborted state then ends the outer loop.
                        result = socket.ReceiveAsync(buffer, _WebSocketCancellationToken.Token).Result;
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                        socket.Abort();
                        break;
                    }

                    // After a Close frame the socket is no longer Open, so the outer loop ends
                    // too.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        Logger.LogDebug("WebSocket Closed");
                        break;
                    }

                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        // The offset is 0 for this freshly created segment, so this takes the
                        // first Count received bytes.
                        var responseMessage = buffer.Skip(buffer.Offset).Take(result.Count).ToArray();

                        var responseString = Encoding.UTF8.GetString(responseMessage);
                        try
                        {
                            var wsData = Newtonsoft.Json.JsonConvert.DeserializeObject<WebSocketData>(responseString);

                            // Messages of any other data type are parsed and ignored.
                            if (wsData.DataType == EDataType.TachoStatus)
                            {
                                System.Console.WriteLine($"TachoReceived:{responseString}");
                                var tachoData = Newtonsoft.Json.JsonConvert.DeserializeObject<WebSocketTachoStatusData>(responseString);
                                CachedTachoStatuses[tachoData.Data.IdVehicle] = tachoData.Data;
                                this.NewStatus?.Invoke(tachoData.Data);
                            }
                        }
                        catch (Exception e)
                        {
                            System.Console.WriteLine("Invalide message format. " + e.Message);
                        }
                    }

                } while (!result.EndOfMessage);
            }

            Logger.LogDebug($"WebSocket Recive loop ended.");
            // Cached statuses are dropped when the loop of the current socket ends, so none survive
            // a disconnect.
            if (_WebSocketClient == null || _WebSocketClient == socket)
            {
                CachedTachoStatuses.Clear();
            }

            // If a newer socket already owns the field, only this loop's socket is disposed,
            // leaving the newer one intact.
            if (_WebSocketClient == socket)
            {
                DisposeWebSocket();
            }
            else
            {
                socket.Dispose();
            }
        }

        /// <summary>
        /// Close is sent only when the socket is open; dispose runs in either case and also clears
        /// the field.
        /// </summary>
        public async Task CloseAndDisposeWebSocket()
        {
            await CloseWebSocket();
            DisposeWebSocket();
        }
        private async Task CloseWebSocket()
        {
            Logger.LogDebug("WebSocket closing");
            if (IsConnected)
            {
                // Waits for the close handshake using the shared token.
                await _WebSocketClient.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, _WebSocketCancellationToken.Token);
                Logger.LogDebug("WebSocket closed");
            }
            else
            {
                Logger.LogDebug("WebSocket closing - not connected");
            }
        }

        private void DisposeWebSocket()
        {
            Logger.LogDebug("WebSocket disposing");
            // Safe to call repeatedly; a null field is only logged.
            if (_WebSocketClient != null)
            {
                _WebSocketClient.Dispose();
                _WebSocketClient = null;
                Logger.LogDebug("WebSocket disposed");
            }
            else
            {
                Logger.LogDebug("WebSocket already disposed");
            }
        }

        /// <summary>
        /// This private enum hides System.Net.Http.HttpMethod inside the class and only chooses
        /// between PostAsync and GetAsync in SendAsync.
        /// </summary>
        private enum HttpMethod
        {
            GET = 0,
            POST = 1,
        }
    }
}
