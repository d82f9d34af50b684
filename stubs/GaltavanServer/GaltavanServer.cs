// Stand-in for the fleet server, which is not in the repository: its dispatcher, its binary API
// (the Galtavan.Requests request/reply classes POSTed as BinaryWriter bytes to <url>/<RequestType>),
// its REST web API (MyCarWebService: JSON in the MyCarWebResponse envelope, SessionId header) with
// the WebSocket that pushes tachograph statuses, and an analytics collect endpoint that logs hits.
// Answers come from the small data file it ships (galtavan-data.json), kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using DataObjects;
using Galtavan.Requests;
using MyCarWebAPIsrv.API;
using MyCarWebAPIsrv.MyCar;
using MyCarWebApi.Application.Shared.Authentication;
using MyCarWebApi.Application.Shared.UserPermissions;
using MyCarWebApi.Presentation.Http.Authentication;
using MyCarWebApi.Presentation.Http.Shared;
using MyCarWebApi.Presentation.Http.UserPermissions;
using MyCarWebApi.Presentation.Http.UserSession;
using Newtonsoft.Json;
using Torlafen.DataTypes;

namespace GaltavanServer
{
    public partial class GaltavanServer
    {
        /// <summary>The data file shipped next to the program.</summary>
        public static string DefaultDataFile { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "galtavan-data.json"); } }

        public readonly DataStore Store;
        private readonly HttpHost Dispatcher, Api, Web;
        private readonly Dictionary<RequestType, Func<byte[], GaltavanReply>> ApiHandlers = new Dictionary<RequestType, Func<byte[], GaltavanReply>>();
        private readonly Dictionary<long, Account> Sessions = new Dictionary<long, Account>();
        private readonly Dictionary<string, Account> WebSessions = new Dictionary<string, Account>();
        private readonly List<WebSocketConn> Sockets = new List<WebSocketConn>();
        private long NextSessionID = 1000;

        private readonly List<RequestType> ReceivedTypes = new List<RequestType>();
        private readonly List<string> CollectHits = new List<string>();
        private readonly List<string> NotificationTokens = new List<string>();
        private readonly List<UserRatingRequest> RatingsSent = new List<UserRatingRequest>();

        /// <summary>Request types received by the binary API so far, in order.</summary>
        public List<RequestType> Received() { lock (ReceivedTypes) return ReceivedTypes.ToList(); }
        /// <summary>Bodies of the analytics hits, URL-decoded, received on /collect so far.</summary>
        public List<string> Collected() { lock (CollectHits) return CollectHits.ToList(); }
        /// <summary>Ratings the app sent so far.</summary>
        public List<UserRatingRequest> Ratings() { lock (RatingsSent) return RatingsSent.ToList(); }
        /// <summary>Push tokens registered through the web API.</summary>
        public List<string> Tokens() { lock (NotificationTokens) return NotificationTokens.ToList(); }

        public int DispatcherPort { get { return Dispatcher.Port; } }
        public int ApiPort { get { return Api.Port; } }
        public int WebPort { get { return Web.Port; } }
        public string DispatcherUrl { get { return "http://127.0.0.1:" + DispatcherPort; } }
        /// <summary>Base of the REST web API (ends with "/", as MyCarWebService appends the function name).</summary>
        public string WebApiUrl { get { return "http://127.0.0.1:" + WebPort + "/api/"; } }
        public string WebSocketUrl { get { return "ws://127.0.0.1:" + WebPort + "/ws?SessionId="; } }
        public string CollectUrl { get { return "http://127.0.0.1:" + WebPort + "/collect"; } }
        /// <summary>The API address the dispatcher hands out; null gives the binary API's own URL.</summary>
        public string ApiAddress;

        /// <summary>Ports 0 take free ports, read back after Start.</summary>
        public GaltavanServer(ServerData data, int dispatcherPort = 0, int apiPort = 0, int webPort = 0)
        {
            Store = new DataStore(data);
            Dispatcher = new HttpHost(dispatcherPort, HandleDispatcher);
            Api = new HttpHost(apiPort, HandleApi);
            Web = new HttpHost(webPort, HandleWeb, AcceptWebSocket, WebSocketOpened);
            RegisterApi();
        }

        public void Start()
        {
            Dispatcher.Start();
            Api.Start();
            Web.Start();
        }

        public void Stop()
        {
            Dispatcher.Stop();
            Api.Stop();
            Web.Stop();
        }

        /// <summary>Forgets every binary API session, as a server restart would.</summary>
        public void DropSessions()
        {
            lock (Sessions) Sessions.Clear();
        }

        /// <summary>Pushes a tachograph status to every open WebSocket.</summary>
        public void PushTachoStatus(WSTachoStatus status)
        {
            string json = TachoJson(status);
            lock (Sockets)
            {
                Sockets.RemoveAll(s => !s.Open);
                foreach (var s in Sockets) s.SendText(json);
            }
        }

        #region Binary protocol
        private static HttpAnswer Binary(GaltavanReply reply)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms, Encoding.UTF8);
            reply.Serialize(bw);
            bw.Flush();
            return new HttpAnswer { Body = ms.ToArray() };
        }

        private static BinaryReader Reader(byte[] body)
        {
            return new BinaryReader(new MemoryStream(body), Encoding.UTF8);
        }

        /// <summary>The (empty) reply the client expects for the type, carrying only the result code.</summary>
        private static GaltavanReply Refuse(RequestType type, ResultCodes code)
        {
            GaltavanReply reply = RepliesFactory.CreateReply(type) ?? new GaltavanReply(type, code);
            reply.Type = type;
            reply.ResultCode = code;
            return reply;
        }

        private static RequestType TypeOf(byte[] body)
        {
            return body.Length >= 4 ? (RequestType)BitConverter.ToInt32(body, 0) : RequestType.Unknown;
        }

        private HttpAnswer HandleDispatcher(HttpMsg msg)
        {
            RequestType type = TypeOf(msg.Body);
            if (type != RequestType.Initialize) return Binary(Refuse(type, ResultCodes.NotImplemented));
            var req = new InitializeRequest();
            req.Deserialize(Reader(msg.Body));
            Log("dispatcher Initialize client={0} version={1}", req.ClientID, req.AppVersion);
            if (req.ClientID != Store.Data.ClientID) return Binary(Refuse(type, ResultCodes.ClientNotFound));
            var reply = new InitializeReply();
            reply.SrvAddress = ApiAddress ?? "http://127.0.0.1:" + ApiPort;
            reply.ApiClientActualVersio = MyCarVersion.Version;
            return Binary(reply);
        }

        private HttpAnswer HandleApi(HttpMsg msg)
        {
            RequestType type = TypeOf(msg.Body);
            lock (ReceivedTypes) ReceivedTypes.Add(type);
            Func<byte[], GaltavanReply> handler;
            if (!ApiHandlers.TryGetValue(type, out handler))
            {
                Log("api {0}: not served", type);
                return Binary(Refuse(type, ResultCodes.NotImplemented));
            }
            return Binary(handler(msg.Body));
        }

        /// <summary>Serves a request type that needs no session.</summary>
        private void Open<TReq>(Func<TReq, GaltavanReply> fn) where TReq : GaltavanRequest, new()
        {
            ApiHandlers[new TReq().Type] = body =>
            {
                var req = new TReq();
                req.Deserialize(Reader(body));
                return fn(req);
            };
        }

        /// <summary>Serves a request type that needs a session; the handler gets the session's account.</summary>
        private void On<TReq>(Func<TReq, Account, GaltavanReply> fn) where TReq : GaltavanRequest, new()
        {
            RequestType type = new TReq().Type;
            Open<TReq>(req =>
            {
                Account account;
                lock (Sessions) Sessions.TryGetValue(req.SessionID, out account);
                Log("api {0} session={1}{2}", type, req.SessionID, account == null ? " (no session)" : "");
                if (account == null) return Refuse(type, ResultCodes.SessionNotFound);
                return fn(req, account);
            });
        }

        private GaltavanReply Login(LoginRequest req)
        {
            Account account = Store.FindAccount(req.ClientID, req.Login, req.Password);
            Log("api Login client={0} login={1}", req.ClientID, req.Login);
            if (account == null)
                return new LoginReply(ResultCodes.UserNotFound);
            var reply = new LoginReply();
            lock (Sessions)
            {
                reply.SessionID = ++NextSessionID;
                Sessions[reply.SessionID] = account;
            }
            reply.UserData = account.User.Clone();
            reply.LastChange = Tools.ToMyCarTime(DateTime.UtcNow);
            reply.StatusInterval = Store.Data.StatusInterval;
            reply.ApiClientActualVersio = MyCarVersion.Version;
            reply.IsProVersion = false;
            return reply;
        }

        private void RegisterApi()
        {
            ServerData d = Store.Data;
            Open<LoginRequest>(Login);
            On<LogoutRequest>((r, a) =>
            {
                lock (Sessions) Sessions.Remove(r.SessionID);
                return new LogoutReply();
            });
            On<CardFileChangesRequest>((r, a) => new CardFileChangesReply { Changes = Store.ChangesAfter(r.LastChange) });

            // Lists the login's cache fill asks for: all records when IDs is empty, else those.
            On<VehicleListRequest>((r, a) => new VehicleListReply { Vehicles = Store.Select(d.Vehicles, x => x.IdMeasureObject, r.IDs) });
            On<VehicleUserListRequest>((r, a) => new VehicleUserListReply { IDs = a.Vehicles.ToList() });
            On<PersonsListRequest>((r, a) => new PersonsListReply { Persons = Store.Select(d.Persons, x => x.IdPerson, r.IDs) });
            On<PersonsUserListRequest>((r, a) => new PersonsUserListReply { IDs = a.Persons.ToList() });
            On<OrgUnitsListRequest>((r, a) => new OrgUnitsListReply { OrgUnits = Store.Select(d.OrgUnits, x => x.IdOwner, r.IDs) });
            On<UserOrgUnitsRequest>((r, a) => new UserOrgUnitsReply { IDs = a.OrgUnits.ToList() });
            On<AreasListRequest>((r, a) => new AreasListReply { Areas = Store.Select(d.Areas, x => x.IdArea, r.IDs) });
            On<DevicesListRequest>((r, a) => new DevicesListReply { Devices = Store.Select(d.Devices, x => x.IdDevice, r.IDs) });
            On<AreaTagsListRequest>((r, a) => new AreaTagsListReply { AreaTags = Store.Select(d.AreaTags, x => x.IdTag, r.IDs) });
            On<RoutesTargetsListRequest>((r, a) => new RoutesTargetsListReply { RoutesTargets = Store.Select(d.RoutesTargets, x => x.IdRoutesTarget, r.IDs) });
            On<TriggersListRequest>((r, a) => new TriggersListReply { Trigers = Store.Select(Store.Triggers, x => x.IdTrigger, r.IDs).Where(t => t.IdPerson == a.User.IdPerson).ToList() });
            On<ParametersListRequests>((r, a) => new ParametersListReply { Params = Store.Select(d.Parameters, x => x.IdParam, null) });
            On<AlarmsCountRequest>((r, a) => new AlarmsCountReply
            {
                AreaAlarms = d.Alarms.Count(x => !x.Readed && ListOf(x) == AlarmUserType.Area),
                Alarms = d.Alarms.Count(x => !x.Readed && ListOf(x) == AlarmUserType.Alerts),
                Notifications = 0,
            });
            On<StatusRequest>((r, a) =>
            {
                FullStatus s = d.Statuses.FirstOrDefault(x => x.IdVehicle == r.IdVehicle);
                return s == null ? Refuse(RequestType.Status, ResultCodes.VehicleNotFound) : new StatusReply { FullStatus = s };
            });
            On<VehiclesStatusRequest>((r, a) => new VehiclesStatusReply
            {
                Vehicles = d.Statuses.Where(s => a.Vehicles.Contains(s.IdVehicle)).Select(s => new VehicleStatusInfo
                {
                    IdVehicle = s.IdVehicle, Time = s.Time, Latitude = s.Latitude, Longitude = s.Longitude,
                    Address = s.Address, ShortAddress = s.ShortAddress, State = s.State, LastCorrectLocationTime = s.LastCorrectLocationTime,
                    Speed = (int)(s.Status.FirstOrDefault(v => v.IdParamType == (int)ParamTypes.Speed)?.Value ?? 0),
                    RFID = s.Status.FirstOrDefault(v => v.IdParamType == (int)ParamTypes.RFID)?.Value ?? 0,
                }).ToList()
            });

            // Card file writes: they change later reads and are recorded as card file changes.
            On<AddPersonRequest>((r, a) =>
            {
                int id = Store.Add(d.Persons, x => x.IdPerson, (x, n) => x.IdPerson = n, CardFiles.Persons, r.Person);
                lock (a.Persons) a.Persons.Add(id); // the adding user sees the new person
                return new AddPersonReply { PersonID = id };
            });
            On<ModPersonRequest>((r, a) => Written(RequestType.ModPerson, Store.Mod(d.Persons, x => x.IdPerson, CardFiles.Persons, r.Person)));
            On<DelPersonRequest>((r, a) => Written(RequestType.DelPerson, Store.Del(d.Persons, x => x.IdPerson, CardFiles.Persons, r.PersonID)));
            On<AddAreaRequest>((r, a) => new AddAreaReply { AreaID = Store.Add(d.Areas, x => x.IdArea, (x, id) => x.IdArea = id, CardFiles.Areas, r.Area) });
            On<ModAreaRequest>((r, a) => Written(RequestType.ModArea, Store.Mod(d.Areas, x => x.IdArea, CardFiles.Areas, r.Area)));
            On<DelAreaRequest>((r, a) => Written(RequestType.DelArea, Store.Del(d.Areas, x => x.IdArea, CardFiles.Areas, r.AreaID)));
            On<AddOrgUnitRequest>((r, a) =>
            {
                int id = Store.Add(d.OrgUnits, x => x.IdOwner, (x, n) => x.IdOwner = n, CardFiles.OrgUnits, r.OrgUnit);
                lock (a.OrgUnits) a.OrgUnits.Add(id); // the adding user sees the new org unit
                return new AddOrgUnitReply { ID = id };
            });
            On<ModOrgUnitRequest>((r, a) => Written(RequestType.ModOrgUnit, Store.Mod(d.OrgUnits, x => x.IdOwner, CardFiles.OrgUnits, r.OrgUnit)));
            On<DelOrgUnitRequest>((r, a) => Written(RequestType.DelOrgUnit, Store.Del(d.OrgUnits, x => x.IdOwner, CardFiles.OrgUnits, r.ID)));
            On<AddAreaTagRequest>((r, a) => new AddAreaTagReply { AreaTagID = Store.Add(d.AreaTags, x => x.IdTag, (x, id) => x.IdTag = id, CardFiles.AreaTags, r.AreaTag) });
            On<ModAreaTagRequest>((r, a) => Written(RequestType.ModAreaTag, Store.Mod(d.AreaTags, x => x.IdTag, CardFiles.AreaTags, r.AreaTag)));
            On<DelAreaTagRequest>((r, a) => Written(RequestType.DelAreaTag, Store.Del(d.AreaTags, x => x.IdTag, CardFiles.AreaTags, r.AreaTagID)));
            On<AddRouteTargetRequest>((r, a) => new AddRouteTargetReply { RouteTargetID = Store.Add(d.RoutesTargets, x => x.IdRoutesTarget, (x, id) => x.IdRoutesTarget = id, CardFiles.RoutesTargets, r.RouteTarget) });
            On<ModRouteTargetRequest>((r, a) => Written(RequestType.ModRouteTarget, Store.Mod(d.RoutesTargets, x => x.IdRoutesTarget, CardFiles.RoutesTargets, r.RouteTarget)));
            On<DelRouteTargetRequest>((r, a) => Written(RequestType.DelRouteTarget, Store.Del(d.RoutesTargets, x => x.IdRoutesTarget, CardFiles.RoutesTargets, r.RouteTargetID)));
            On<AddTriggerRequest>((r, a) =>
            {
                r.Trigger.IdPerson = a.User.IdPerson; // a trigger belongs to the user who adds it
                return new AddTriggerReply { IdTrigger = Store.Add(Store.Triggers, x => x.IdTrigger, (x, id) => x.IdTrigger = id, CardFiles.Triggers, r.Trigger) };
            });
            On<ModTriggerRequest>((r, a) => Written(RequestType.ModTrigger, Store.Mod(Store.Triggers, x => x.IdTrigger, CardFiles.Triggers, r.Trigger)));
            On<DelTriggerRequest>((r, a) => Written(RequestType.DelTrigger, Store.Del(Store.Triggers, x => x.IdTrigger, CardFiles.Triggers, r.IdTrigger)));
            // The app's rating and the eco report (records of the data file, for the user's vehicles).
            On<UserRatingRequest>((r, a) =>
            {
                lock (RatingsSent) RatingsSent.Add(r);
                return new UserRatingReply();
            });
            On<RepEcoRequest>((r, a) => new RepEcoReply
            {
                VehiclesRecords = d.EcoRecords.Where(x => a.Vehicles.Contains(x.IdVehicle) && (r.VehiclesIDs.Count == 0 || r.VehiclesIDs.Contains(x.IdVehicle))).ToList()
            });

            RegisterFleetApi();
            RegisterAreasApi();
            RegisterStatusApi();
            RegisterReportsApi();
        }

        // The other requests, one group a file (Api*.cs).
        partial void RegisterFleetApi();
        partial void RegisterAreasApi();
        partial void RegisterStatusApi();
        partial void RegisterReportsApi();

        private static GaltavanReply Written(RequestType type, bool done)
        {
            return Refuse(type, done ? ResultCodes.Ok : ResultCodes.NotExists);
        }
        #endregion

        #region Web API, WebSocket, analytics
        private static HttpAnswer Json(object o)
        {
            return new HttpAnswer { ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o)) };
        }

        private static MyCarWebResponse<T> Refused<T>(ResultCode code) where T : AbstractResponse
        {
            return new MyCarWebResponse<T> { ErrorCode = code, ErrorDescription = code.ToString() };
        }

        private Account WebSession(string sessionId)
        {
            Account a = null;
            if (sessionId != null) lock (WebSessions) WebSessions.TryGetValue(sessionId, out a);
            return a;
        }

        private HttpAnswer HandleWeb(HttpMsg msg)
        {
            string body = Encoding.UTF8.GetString(msg.Body);
            string fn = msg.Function;
            if (fn == "collect")
            {
                lock (CollectHits) CollectHits.Add(Uri.UnescapeDataString(body));
                Log("collect {0}", body);
                return new HttpAnswer { ContentType = "image/gif" };
            }
            Log("web {0}", fn);
            Account session = WebSession(msg.Header("SessionId"));
            switch (fn)
            {
                case "AuthenticateUser":
                {
                    var req = JsonConvert.DeserializeObject<AuthenticateUserRequest>(body);
                    Account a = Store.FindAccount(req.DB, req.Login, req.Password);
                    if (a == null) return Json(Refused<AuthenticateUserResponse>(ResultCode.NotValidCredentials));
                    string id = Guid.NewGuid().ToString("N");
                    lock (WebSessions) WebSessions[id] = a;
                    return Json(new MyCarWebResponse<AuthenticateUserResponse> { Result = new AuthenticateUserResponse { Token = new TokenDto { SessionId = id } } });
                }
                case "GetUserPermissions":
                {
                    var req = JsonConvert.DeserializeObject<GetUserPermissionsRequest>(body);
                    Account a = Store.FindAccount(req.DB, req.Login, req.Password);
                    if (a == null) return Json(Refused<GetUserPermissionsResponse>(ResultCode.NotValidCredentials));
                    var p = new MyCarUserPermissionsDto();
                    p.Clients.Add(Store.Data.ClientID);
                    p.Modules.AddRange(a.Modules);
                    p.UserRights.Add(a.User.Permissions.ToString());
                    return Json(new MyCarWebResponse<GetUserPermissionsResponse> { Result = new GetUserPermissionsResponse { Permissions = p } });
                }
                case "KeepSession":
                    return Json(session == null ? Refused<KeepSessionResponse>(ResultCode.NoSessionOrExpired) : new MyCarWebResponse<KeepSessionResponse> { Result = new KeepSessionResponse() });
                case "CloseUserSession":
                {
                    var req = JsonConvert.DeserializeObject<CloseUserSessionRequest>(body);
                    lock (WebSessions) WebSessions.Remove(req.SessionId ?? "");
                    return Json(new MyCarWebResponse<CloseUserSessionResponse> { Result = new CloseUserSessionResponse() });
                }
                case "RegisterNotificationToken":
                case "UnregisterNotificationToken":
                {
                    if (session == null) return Json(Refused<AbstractResponse>(ResultCode.NoSessionOrExpired));
                    string token = Newtonsoft.Json.Linq.JObject.Parse(body).Value<string>("Token");
                    lock (NotificationTokens)
                    {
                        if (fn == "RegisterNotificationToken") NotificationTokens.Add(token);
                        else NotificationTokens.Remove(token);
                    }
                    return Json(new MyCarWebResponse<AbstractResponse> { Result = new AbstractResponse() });
                }
                default:
                    return new HttpAnswer { Status = 404 };
            }
        }

        private bool AcceptWebSocket(HttpMsg msg)
        {
            msg.Query.TryGetValue("SessionId", out string id);
            return msg.Function == "ws" && WebSession(id) != null;
        }

        /// <summary>A new WebSocket gets the data file's tachograph statuses of the user's vehicles.</summary>
        private void WebSocketOpened(WebSocketConn conn)
        {
            Log("ws open session={0}", conn.SessionId);
            Account a = WebSession(conn.SessionId);
            lock (Sockets) Sockets.Add(conn);
            foreach (WSTachoStatus s in Store.Data.TachoStatuses.Where(t => a.Vehicles.Contains(t.IdVehicle)))
                conn.SendText(TachoJson(s));
        }

        private static string TachoJson(WSTachoStatus status)
        {
            return JsonConvert.SerializeObject(new { DataType = EDataType.TachoStatus, Data = status });
        }
        #endregion

        private static void Log(string format, params object[] args)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + string.Format(format, args));
        }
    }
}
