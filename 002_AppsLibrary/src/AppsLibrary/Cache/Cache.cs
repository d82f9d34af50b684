/*
 * A static cache manager keeps shared state for the whole process: cached domain collections, each
 * with its own lock object, a list of pending user requests, thread flags, a pause event, and
 * Timeout objects for refresh work. Each public request method packs its parameters into a
 * CacheRequest with a request type and a timeout and hands it to AddUserRequest. A matching
 * private Process method later casts those parameters back, sends the request through
 * CommRequestMgr.SendRequest, and reports the outcome with SetReply. Some Process methods also
 * update CachePersons or CacheVehicles under their locks. CacheRequest carries the type,
 * parameters, reply and a progress percentage, and it reports progress changes through its result
 * callback.
 */
using Galtavan.Requests;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using DataObjects;
using AppsLibrary.Communication;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr
    {
        /// <summary>
        /// Requests queued by the public Async-style methods below. Those methods only build a
        /// CacheRequest and pass it to AddUserRequest; the network work happens in the matching
        /// Process method.
        /// </summary>
        private static List<CacheRequest> UserRequests = new List<CacheRequest>();
        private static object URLocker = new object();
        private static bool UserThreadStoped = true;
        private static bool BackgroundThreadStoped = true;
        /// <summary>
        /// This event is created signaled, so a WaitOne on it returns immediately until Reset is
        /// called. After Set, any blocked waiters continue.
        /// </summary>
        private static ManualResetEvent BackgroundThreadPauseEvent = new ManualResetEvent(true);
        private static bool BackgroundThreadPause = true;

        /// <summary>
        /// The value is passed by ref, so one delegate serves both operations chosen by
        /// ELocalParamOeration. The callee can read the incoming value and can also assign a new
        /// one that the caller then sees.
        /// </summary>
        public delegate void DLocalParamStore(string paramName, ELocalParamOeration paramOperation, ref string value);
        public enum ELocalParamOeration
        {
            Read,
            Write
        }

        private static DLocalParamStore LocalParamStoreFN = null;

        private static string CacheDirectory = "";
        private static string PathDelimiter = "";
        private static string ClientID = "";
        private static int mIdOrgUnitLoggedUser = 1;
        private static int mIdLoggedUser = -1;


        private static long LastCFChangeTime = 0;
        private static List<CardFileChange> CFChanges = new List<CardFileChange>();
        private static object LockerCFChanges = new object();

        private static Queue<CachedMapInfo> MapQueue1P = new Queue<CachedMapInfo>();
        private static Queue<CachedMapInfo> MapQueue2P = new Queue<CachedMapInfo>();

        private static int mStatusInterval = 10;

        private static Dictionary<int, double> MaxFuels = new Dictionary<int, double>();

        /// <summary>
        /// Every Timeout here is built in seconds with the same false third argument. The only
        /// difference is the amount: 12 for change checks, 300 for each access refresh, 5 for CF,
        /// 15 and 120 for the two status refreshes, 6 for images, 9 and 61 for maps, and 38 for
        /// alarm counts.
        /// </summary>
        static FentaTo.Timeout TimeoutCheckChanges = new FentaTo.Timeout(12, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdateVehiclesAccess = new FentaTo.Timeout(300, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdatePersonsAccess = new FentaTo.Timeout(300, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdateOrgUnitsAccess = new FentaTo.Timeout(300, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdateCF = new FentaTo.Timeout(5, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdateStatus = new FentaTo.Timeout(15, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutUpdateStatusVehicles = new FentaTo.Timeout(120, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutImages = new FentaTo.Timeout(6, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutMaps = new FentaTo.Timeout(9, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutMapsQueues = new FentaTo.Timeout(61, FentaTo.Timeout.ETimeUnit.SEC, false);
        static FentaTo.Timeout TimeoutAlarmsCnt = new FentaTo.Timeout(38, FentaTo.Timeout.ETimeUnit.SEC, false);
        
        /// <summary>
        /// As a HashSet this holds each person id at most once, so adding an id that is already
        /// present leaves the set unchanged.
        /// </summary>
        private static HashSet<int> PersonsPhotoAdd = new HashSet<int>();

        private static bool mFirstRefresh = false;

        private static string mLogFileName = "log";
        //File extension
        private static string mLogExt = "txt";

        /// <summary>
        /// Each cache object here is paired by name with its own lock object. In this file,
        /// CachePersons is changed only inside lock(LockerCachePersons) and CacheVehicles only
        /// inside lock(LockerCacheVehicles).
        /// </summary>
        private static CObjAlarms CacheAlarms = new CObjAlarms();
        private static object LockerCacheAlarms = new object();
        private static CObjAreas CacheAreas = new CObjAreas();
        private static object LockerCacheAreas = new object();
        private static CObjOrgUnits CacheOrgUnits = new CObjOrgUnits();
        private static List<int> CacheOrgUnitsAccess = new List<int>();
        private static object LockerCacheOrgUnits = new object();
        private static CObjParams CacheParams = new CObjParams();
        private static object LockerCacheParams = new object();
        private static CObjPersons CachePersons = new CObjPersons();
        private static List<int> CachePersonsAccess = new List<int>();
        private static object LockerCachePersons = new object();

        private static object LockerCacheRoutes = new object();
        private static object LockerCacheSpeedLimits = new object();

        private static CObjVehicles CacheVehicles = new CObjVehicles();
        private static List<int> CacheVehiclesAccess = new List<int>();
        private static object LockerCacheVehicles = new object();
        private static CObjTriggers CacheTriggers = new CObjTriggers();
        private static object LockerCacheTriggers = new object();
        private static CObjStatus CacheStatus = new CObjStatus();
        private static object LockerCacheStatus = new object();
        private static CObjAlarmsCnt CacheAlarmsCnt = new CObjAlarmsCnt();
        private static object LockerCacheAlarmsCnt = new object();
        private static CObjStatusVehicles CacheStatusVehicles = new CObjStatusVehicles();
        private static object LockerCacheStatusVehicles = new object();

        /// <summary>
        /// All three alarm lists share the single LockerAlarmsList, unlike the caches above, where
        /// each has its own lock.
        /// </summary>
        private static CObjAlarmsList AlarmsList_Area = new CObjAlarmsList(AlarmUserType.Area);
        private static CObjAlarmsList AlarmsList_Alert= new CObjAlarmsList(AlarmUserType.Alerts);
        private static CObjAlarmsList AlarmsList_Notice = new CObjAlarmsList(AlarmUserType.Notice);
        private static object LockerAlarmsList = new object();

        private static CObjDevices CacheDevices = new CObjDevices();
        private static object LockerCacheDevices = new object();

        /// <summary>
        /// Marked readonly, so this lock object can never be replaced by a different instance while
        /// threads lock on it.
        /// </summary>
        private static CObjAreaTags CacheAreaTags = new CObjAreaTags();
        private static readonly object LockerCacheAreaTags = new object();

        private static CObjRoutesTargets CacheRoutesTargets = new CObjRoutesTargets();
        private static readonly object LockerCacheRoutesTargets = new object();

        public delegate void StatusRefreshEventHandler(int idVehicle);
        
        public class ReqInfo
        {
            public string RequestResult { get; set; }
            public string ResultCode { get; set; }
            public string Params { get; set; }
        }

        /// <summary>
        /// Takes an already queued request, sends its VehicleCounterRequest, and stores the typed
        /// VehicleCounterReply as the result.
        /// </summary>
        static private void ProcessGetVehicleCounterRequest(CacheRequest req)
        {
            // The inner cast checks that RequestParams really is a VehicleCounterRequest. Any
            // other object throws InvalidCastException before anything is sent.
            CommRequest creq = CommRequestMgr.SendRequest(
                    (GaltavanRequest)(VehicleCounterRequest)req.RequestParams);
            // Failure covers three cases: no CommRequest came back at all, the transport result is
            // not Ok, or the server's result code is not Ok.
            if (creq == null || creq.RequestResult != ReqResult.Ok || creq.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                // If a CommRequest exists, its own result code is passed on to the caller. If it
                // is null, ResultCodes.Fail is reported instead.
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            else
            {
                var repl = (VehicleCounterReply)creq.AReply;
                req.SetReply(repl, ReqResult.Ok, creq.ResultCode);
            }
        }
        /// <summary>
        /// Uses a timeout of 60, the longest among the user operations here apart from the eco
        /// report's 120.
        /// </summary>
        public static CacheRequest CounterSynchronizeAsync(CounterSynchRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.CounterSynch, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessCounterSynchronizeRequest(CacheRequest req)
        {
            CommRequest creq = CommRequestMgr.SendRequest(
                    (GaltavanRequest)(CounterSynchRequest)req.RequestParams);
            if (creq == null || creq.RequestResult != ReqResult.Ok || (creq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            // Success carries a null reply, so the caller learns only ReqResult.Ok and the
            // server's result code.
            req.SetReply(null, ReqResult.Ok, creq.ResultCode);
        }

        /// <summary>
        /// Queued with a timeout of 30. The matching Process method follows the same send-and-check
        /// pattern as the counter sync and returns no reply object.
        /// </summary>
        public static CacheRequest RepVatDelRecAsync(RepVatDelRecRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepVatDelRec, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessRepVatDelRecRequest(CacheRequest req)
        {
            CommRequest creq = CommRequestMgr.SendRequest(
                    (GaltavanRequest)(RepVatDelRecRequest)req.RequestParams);
            if (creq == null || creq.RequestResult != ReqResult.Ok || (creq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            req.SetReply(null, ReqResult.Ok, creq.ResultCode);
        }


        /// <summary>
        /// Queued with a timeout of 20. On success, ProcessAddUserRequest also links the new user
        /// id to a person in the persons cache.
        /// </summary>
        public static CacheRequest AddUserAsync(AddUserRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.AddUser, r, resultFN, 20);
            AddUserRequest(cr);
            return cr;
        }

        static private void ProcessAddUserRequest(CacheRequest req)
        {
            // The typed request is kept in a local so that IdWorker can still be read after the
            // send, when the cache is updated.
            var ar = (AddUserRequest)req.RequestParams;
            CommRequest creq = CommRequestMgr.SendRequest(ar);
            if (creq == null || creq.RequestResult != ReqResult.Ok || (creq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            var repl = (AddUserReply) creq.AReply;
            if (repl != null)
            {
                // The id change and the write to CacheDirClient happen under one lock, so no other
                // holder of LockerCachePersons sees the cache modified but not yet written. For
                // example, a worker 12 given user 40 by the server is recorded as ModIdUser(12,
                // 40).
                lock(LockerCachePersons)
                {
                    CachePersons.ModIdUser(ar.IdWorker, repl.IdUser);
                    CachePersons.Write(CacheDirClient);
                }
                // RequestResult is known to be Ok at this point, so passing creq's values reports
                // success.
                req.SetReply(repl, creq.RequestResult, creq.ResultCode);
            }
        }
        public static CacheRequest ModUserAsync(ModUserRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.ModUser, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// A modified user is only reported back. Unlike add and delete, this method leaves
        /// CachePersons untouched.
        /// </summary>
        static private void ProcessModUserRequest(CacheRequest req)
        {
            CommRequest creq = CommRequestMgr.SendRequest(
                    (GaltavanRequest)(ModUserRequest)req.RequestParams);
            if (creq == null || creq.RequestResult != ReqResult.Ok || (creq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            var repl = (ModUserReply)creq.AReply;
            if (repl != null)
                req.SetReply(repl, creq.RequestResult, creq.ResultCode);
        }
        public static CacheRequest DelUserAsync(DelUserRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.DelUser, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessDelUserRequest(CacheRequest req)
        {
            // The typed request is kept so that its IdUser can be removed from the persons cache
            // once the server confirms.
            var dr = (DelUserRequest)req.RequestParams;
            CommRequest creq = CommRequestMgr.SendRequest(dr);

            if (creq == null || creq.RequestResult != ReqResult.Ok || (creq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            var repl = (DelUserReply)creq.AReply;
            if (repl != null)
            {
                // The removal and the write to CacheDirClient happen under one lock, in the same
                // order as the add path.
                lock(LockerCachePersons)
                {
                    CachePersons.DelIdUser(dr.IdUser);
                    CachePersons.Write(CacheDirClient);
                }
                req.SetReply(repl, creq.RequestResult, creq.ResultCode);
            }
        }

        /// <summary>
        /// Queued with a timeout of 120, the longest of the user operations in this file.
        /// </summary>
        public static CacheRequest GetRepEcoAsync(RepEcoRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepEco, r, resultFN, 120);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessGetRepEcoRequest(CacheRequest req)
        {
            // Unlike the other Process methods, this one passes a second argument, 260, to
            // SendRequest.
            CommRequest creq = CommRequestMgr.SendRequest((GaltavanRequest)(RepEcoRequest)req.RequestParams, 260);
            // Only RequestResult is checked here, not ResultCode. A reply with RequestResult Ok
            // but a non-Ok code still reaches SetReply with ReqResult.Ok and that code, so the
            // caller must read the code.
            if (creq == null || creq.RequestResult != ReqResult.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (creq != null)
                    resCode = creq.ResultCode;
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            var reply = (RepEcoReply)creq.AReply;
            req.SetReply(reply, ReqResult.Ok, creq.ResultCode);
        }

        /// <summary>
        /// Packs the rating and the trimmed review into a two-element object array.
        /// ProcessUserRating reads it back by position, so index 0 must be a byte and index 1 a
        /// string.
        /// </summary>
        public static CacheRequest UserRating(byte rating, string review, Request.DResultFn resultFN)
        {
            object[] p = new object[2];
            p[0] = rating;
            p[1] = review.Trim();
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.UserRating, p, resultFN, 5);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessUserRating(CacheRequest req)
        {
            var prm = (object[])req.RequestParams;
            // Unboxing needs the exact type. A boxed int at index 0 would throw
            // InvalidCastException here even if its value fits in a byte.
            byte Rating = (byte)prm[0];
            string Review = (string)prm[1];
            CommRequest rq = CommRequestMgr.SendRequest(
                new UserRatingRequest() { Rating = Rating, Review = Review });

            if (rq == null || rq.RequestResult != ReqResult.Ok || rq.ResultCode != ResultCodes.Ok)
            {
                // On failure the reply object is a boxed -1 rather than null. On success it is
                // null.
                req.SetReply(-1, ReqResult.Fail, rq != null ? rq.ResultCode : ResultCodes.Fail);
                return;
            }
            req.SetReply(null, ReqResult.Ok, ResultCodes.Ok);
        }


        /// <summary>
        /// Index 0 holds the vehicle id as an int and index 1 the flag as a bool.
        /// ProcessSentGeoActivationChanage unboxes them in exactly that order and with exactly
        /// those types.
        /// </summary>
        public static CacheRequest SentGeoActivationChanage(int vehicleId, bool activate, Request.DResultFn resultFN)
        {
            object[] p = new object[2];
            p[0] = vehicleId;
            p[1] = activate;
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.SentGeoActivation, p, resultFN, 5);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessSentGeoActivationChanage(CacheRequest req)
        {
            var prm = (object[])req.RequestParams;
            int vehicleId = (int)prm[0];
            bool activate = (bool)prm[1];
            CommRequest rq = CommRequestMgr.SendRequest(
                new SentGeoActivationRequest(){ VehicleId = vehicleId,Activate = activate});
            // The null-conditional operator reads the reply before the checks, so a null
            // CommRequest yields a null reply instead of throwing at this line.
            var replay = rq?.AReply;
            if (rq == null || rq.RequestResult != ReqResult.Ok || rq.ResultCode != ResultCodes.Ok)
            {
                req.SetReply(null, ReqResult.Fail, rq != null ? rq.ResultCode : ResultCodes.Fail);
                return;
            }
            else
            {
                // The inner reply's own ResultCode decides whether the cached vehicle is changed.
                // If it is not Ok, the cache stays as it was, yet the request is still answered
                // with ReqResult.Ok and ResultCodes.Ok below.
                if (replay.ResultCode == ResultCodes.Ok)
                {
                    // The lock spans the fetch, the flag change and ModVehicleInCache, so no other
                    // holder of LockerCacheVehicles can interleave a change to the same vehicle
                    // between those steps.
                    lock (LockerCacheVehicles)
                    {
                        Vehicle v = CacheVehicles.GetVehicle(vehicleId);
                        v.SentgeoActive = activate;
                        CacheVehicles.ModVehicleInCache(v);
                    }
                    
                }
            }
            // The reply object itself is forwarded, so the caller can inspect its ResultCode when
            // it needs to know whether the flag was applied.
            req.SetReply(replay, ReqResult.Ok, ResultCodes.Ok);
        }


        /// <summary>
        /// Follows the same packing and processing pattern as the geo activation request. The
        /// difference is that the cached vehicle's SendToEtoll flag is set instead of
        /// SentgeoActive.
        /// </summary>
        public static CacheRequest EtollActivationChanage(int vehicleId, bool activate, Request.DResultFn resultFN)
        {
            object[] p = new object[2];
            p[0] = vehicleId;
            p[1] = activate;
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.EtollActivation, p, resultFN, 5);
            AddUserRequest(cr);
            return cr;
        }
        static private void ProcessEtollActivationChanage(CacheRequest req)
        {
            var prm = (object[])req.RequestParams;
            int vehicleId = (int)prm[0];
            bool activate = (bool)prm[1];
            CommRequest rq = CommRequestMgr.SendRequest(
                new EtollActivationRequest() { VehicleId = vehicleId, Activate = activate });
            var replay = rq?.AReply;
            if (rq == null || rq.RequestResult != ReqResult.Ok || rq.ResultCode != ResultCodes.Ok)
            {
                req.SetReply(null, ReqResult.Fail, rq != null ? rq.ResultCode : ResultCodes.Fail);
                return;
            }
            else
            {
                // As in the geo activation path, only an Ok code inside the reply updates the
                // cached vehicle. The request itself is answered as Ok either way.
                if (replay.ResultCode == ResultCodes.Ok)
                {
                    lock (LockerCacheVehicles)
                    {
                        Vehicle v = CacheVehicles.GetVehicle(vehicleId);
                        v.SendToEtoll = activate;
                        CacheVehicles.ModVehicleInCache(v);
                    }
                }
            }
            req.SetReply(replay, ReqResult.Ok, ResultCodes.Ok);
        }
    }
    /// <summary>
    /// A Request that also records which operation it stands for and a progress percentage. The
    /// result callback passed in is called again on each progress change.
    /// </summary>
    public class CacheRequest : Request
    {
        /// <summary>
        /// Members take implicit integer values in declaration order, so inserting a member
        /// anywhere but the end changes the numeric value of every member after it.
        /// </summary>
        public enum CacheRequestType
        {
            None,
            Login,
            GetAlarms,
            GetAreas,
            GetOrgUnits,
            GetParams,
            GetPersons,
            GetRoutes,
            GetVehicles,
            GetFullStatus,
            AddPerson,
            ModPerson,
            DelPerson,
            AddArea,
            ModArea,
            DelArea,
            AddOrgUnit,
            ModOrgUnit,
            DelOrgUnit,
            GetStatusVehicles,
            GetParamsVal,
            GetStartStopNotify,
            GetStatistics,
            SendMail,
            GetSpeedLimit,
            GetPersonsPhoto,
            SetPersonsPhoto,
            GetTriggers,
            AddTrigger,
            ModTrigger,
            DelTrigger,
            ChangeTriggerNotify,
            GetAlarmsCnt,
            GetAlarmsList,
            SetAlarmReaded,
            PasswordChange,
            GetRoutesPerson,
            SendRoutesMail,
            GetAreaEnters,
            SendRoutesPersonMail,
            GetDevices,
            CreateAccount,
            GetVehiclesMarks,
            GetVehicleModels,
            CheckDevice,
            RepVat,
            RepVatMail,
            GlobCfgRead,
            GlobCfgSave,
            RepVatModRec,
            SetVatPeriod,
            VehicleCounter,
            CounterSynch,
            AddAreaTag,
            ModAreaTag,
            DelAreaTag,
            AddRouteTarget,
            ModRouteTarget,
            DelRouteTarget,
            GetAreaTags,
            GetRoutesTargets,
            AddUser,
            ModUser,
            DelUser,
            AddVehicleAndDevice,
            GetShortStatus,
            ConnectDevice,
            DisconnectDevice,
            ModVehicle,
            DelVehicle,
            AlarmParams,
            UnknownPersons,
            SetPersonRFID,
            GetUser,
            RepVatHeader,
            RepVatDelRec,
            GetBuzzerState,
            SetBuzzerState,
            GetFuelCapacity,
            RepEco,
            Geocode,
            Degeocode,
            GetActiveCars,
            SendChartParamsMail,
            UserRating,
            SentGeoActivation,
            EtollActivation,
            Logout
        }

        CacheRequestType MRequestType;
        double MProgressInPercent;

        public CacheRequestType RequestType { get { return MRequestType; } }
        /// <summary>
        /// Exposes the base class's request and reply objects untyped. Each Process method casts
        /// RequestParams to the type its public counterpart stored there.
        /// </summary>
        public object RequestParams { get { return MRequestObj; } }
        public object RequestReply { get { return MReplyObj; } }
        public double ProgressInPercent { get { return MProgressInPercent; } }


        /// <summary>
        /// Passes the parameters, callback and timeout to the base class, then starts the request
        /// at ReqProgress.None and 0 percent.
        /// </summary>
        public CacheRequest(CacheRequestType requestType, object reqParams, Request.DResultFn resultFN, int timeoutSec) :
            base(reqParams, resultFN, timeoutSec)
        {
            MRequestType = requestType;
            MRProgress = ReqProgress.None;
            MProgressInPercent = 0;

        }

        /// <summary>
        /// Used when no timeout is given, and defaults it to 30.
        /// </summary>
        public CacheRequest(CacheRequestType requestType, object reqParams, Request.DResultFn resultFN) :
            this(requestType, reqParams, resultFN, 30)
        {
        }

        /// <summary>
        /// Stores the value exactly as given, with no clamping. For example, 150 stays 150, unlike
        /// AddProgressStep.
        /// </summary>
        public void SetProgress(double progressInPercent)
        {
            MProgressInPercent = progressInPercent;

            // The result callback also serves as the progress callback, so it runs synchronously
            // on the caller's thread each time progress changes.
            if (ResultFN != null)
                ResultFN(this);
        }

        /// <summary>
        /// Adds the step and caps the total at 100. For example, 95 plus a step of 10 gives 105,
        /// which is stored as 100.
        /// </summary>
        public void AddProgressStep(double step)
        {
            double newValue = MProgressInPercent + step;
            if (newValue > 100)
                newValue = 100;
            MProgressInPercent = newValue;

            // The callback is called after the new value is stored, so it reads the capped
            // percentage through ProgressInPercent.
            if (ResultFN != null)
                ResultFN(this);
        }

    }
}
