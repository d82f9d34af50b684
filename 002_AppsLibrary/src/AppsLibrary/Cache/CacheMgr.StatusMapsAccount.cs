/*
 * Turns app calls about triggers, vehicle status, statistics, mail, maps, geocoding, accounts,
 * devices, VAT reports and global config into server requests, and for some of them keeps local
 * caches in step. Most features come as a pair. A public Async method wraps its arguments in a
 * CacheRequest with a type, a callback and a number, hands it to AddUserRequest and returns it. A
 * private Process method later unpacks RequestParams, calls CommRequestMgr.SendRequest and reports
 * through SetReply. The trigger, status, person and vehicle-list caches are read and changed
 * inside their own lock objects, and status data is handed out as clones.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using FentaTo;
using FentaTo.Log;

using DataObjects;
using AppsLibrary.Communication;
using Galtavan.Requests;
using System.Threading;

using LogLevel = FentaTo.Log.Logs.LogLevel;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr
    {
        #region Triggers

        /// <summary>
        /// Deletes a trigger on the server first, and drops it from the local cache only after the
        /// server confirms. RequestParams must be a boxed int, because the unboxing cast throws on
        /// any other type. A null CommRequest becomes Fail/Fail, and any non-Ok result or code
        /// becomes ReqResult.Fail with the server's code, so the cached trigger stays in place on
        /// every failure.
        /// </summary>
        private static void ProcessDelTriggerRequest(CacheRequest req)
        {
            int idTrigger = (int)req.RequestParams;

            Galtavan.Requests.DelTriggerRequest r = new DelTriggerRequest();
            r.IdTrigger = idTrigger;

            FentaTo.Log.Logs.Log(LogLevel.Trace, "DelTriggerRequest - send request - IdTrigger:{0}", r.IdTrigger);

            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "DelTriggerRequest - ERROR - IdTrigger:{0}", r.IdTrigger);
                req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);  
                return;
            }

            if(cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "DelTriggerRequest - ERROR - IdTrigger:{0}  RequestResult:{1},  ResultCode:{2}", r.IdTrigger, cr.RequestResult, cr.ResultCode);
                req.SetReply(null, ReqResult.Fail, cr.ResultCode);
                return;
            }
            FentaTo.Log.Logs.Log(LogLevel.Trace, "DelTriggerRequest - OK - IdTrigger:{0}", r.IdTrigger);
            // The removal, the write of the trigger cache to the per-user folder and the success
            // reply all happen under LockerCacheTriggers. Other code holding that lock therefore
            // never sees the removal half done, and the reply is set only after both steps.
            lock(LockerCacheTriggers)
            {
                CacheTriggers.Remove(idTrigger);
                CacheTriggers.Write(CacheDirClientUser);
                req.SetReply(null, ReqResult.Ok, ResultCodes.Ok);  
            }
        }

        #endregion

        #region ChangeTriggerNotify
        public static CacheRequest ChangeTriggerNotifyAsync(ChangeTriggerNotifyRequest r, Request.DResultFn resultFN)
        {
            // Most requests in this file pass 30 as the last argument. Mail, VAT mail, VAT period
            // and vehicle counter use 60, geocoding and global config use 15, account creation
            // uses 120 and the VAT report uses 260.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.ChangeTriggerNotify, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Sends the caller's ChangeTriggerNotifyRequest unchanged and, on success, stores the new
        /// Notify flag for IdTrigger in the trigger cache and writes it to the per-user folder. On
        /// a server refusal the reply copies cr.RequestResult rather than forcing Fail. So
        /// RequestResult Ok with a non-Ok ResultCode reaches the callback as Ok plus that code, and
        /// the callback has to check both fields.
        /// </summary>
        private static void ProcessChangeTriggerNotifyRequest(CacheRequest req)
        {
            ChangeTriggerNotifyRequest r = (ChangeTriggerNotifyRequest)req.RequestParams;

            CommRequest cr = CommRequestMgr.SendRequest(r);

            FentaTo.Log.Logs.Log(LogLevel.Trace, "ChangeTriggerNotifyRequest - send request - IdTrigger:{0}, Notify:{1}  ", r.IdTrigger, r.Notify);

            if (cr == null)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "ChangeTriggerNotifyRequest - ERROR - IdTrigger:{0}, Notify:{1}  ", r.IdTrigger, r.Notify);
                req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
                return;
            }

            if (cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "ChangeTriggerNotifyRequest - ERROR -  - IdTrigger:{0}, Notify:{1}  - RequestResult:{2},  ResultCode:{3}", r.IdTrigger, r.Notify, cr.RequestResult, cr.ResultCode);
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
                return;
            }

            ChangeTriggerNotifyReply reply = (ChangeTriggerNotifyReply)cr.AReply;

            lock (LockerCacheTriggers)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "ChangeTriggerNotifyRequest - OK - IdTrigger:{0}, Notify:{1}  ", r.IdTrigger, r.Notify);
                // ModNotify gets the request's own IdTrigger and Notify, not values from the
                // reply, so the cache holds what was asked for once the server has accepted it.
                CacheTriggers.ModNotify(r.IdTrigger, r.Notify);
                CacheTriggers.Write(CacheDirClientUser);
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
            }
        }
        #endregion ChangeTriggerNotify

        /// <summary>
        /// Zwraca ciekalsa Trigger jeśli znajdzie, null jeśli nie to nie
        /// idTrigger=-1 - nowy trigger
        /// </summary>
        public static Trigger GetTriggerByID(int idTrigger)
        {
            Trigger t = null;
            // Reads under LockerCacheTriggers and returns what GetTrigger gives back. No Clone is
            // called here, unlike the status getters, so whether the result is shared with the
            // cache depends on GetTrigger.
            lock (LockerCacheTriggers)
            {
                t = CacheTriggers.GetTrigger(idTrigger);
            }
            return t;
        }

        #region GetFullStatus

        public static CacheRequest GetFullStatusAsync(int idVehicle, Request.DResultFn resultFN)
        {
            // The vehicle id is boxed into RequestParams and unboxed as int by
            // ProcessGetFullStatusRequest, so the two types must stay the same.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetFullStatus, idVehicle, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// Refreshes the status before answering. An id above zero switches CacheStatus to that
        /// vehicle, while zero or a negative id keeps the vehicle already set. UpdateStatus(true)
        /// runs inside LockerCacheStatus, so the refresh, the result check and the clone form one
        /// step that other locked readers cannot interleave with. A non-Ok ResultCode after the
        /// refresh is passed on with ReqResult.Fail and no data.
        /// </summary>
        private static void ProcessGetFullStatusRequest(CacheRequest req)
        {
            int idVehicle = (int)req.RequestParams;

            CObjStatus objStatus = null;

            lock (LockerCacheStatus)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "App prosi o status dla: ProcessGetFullStatusRequest(idVehicle={0}) ", idVehicle);
                if (idVehicle > 0)
                {
                    CacheStatus.IdVehicle = idVehicle;
                }

                // zawsze aktualizujemy dane
                UpdateStatus(true);

                if (CacheStatus.ResultCode == ResultCodes.Ok)
                {
                    // A clone is replied so the callback can keep or change the object without
                    // touching the shared cache.
                    objStatus = CacheStatus.Clone();
                    req.SetReply(objStatus, ReqResult.Ok, ResultCodes.Ok);
                }
                else
                {
                    req.SetReply(null, ReqResult.Fail, CacheStatus.ResultCode);
                }
            }
        }

        /// <summary>
        /// Returns a clone of whatever status is cached now, without refreshing it, so it may be
        /// older than one obtained through GetFullStatusAsync.
        /// </summary>
        public static CObjStatus GetFullStatus()
        {
            CObjStatus cobjStatus = null;
            lock (LockerCacheStatus)
            {
                cobjStatus = CacheStatus.Clone();
            }
            return cobjStatus;
        }

        #endregion GetFullStatus

        #region GetShortStatus

        public static CacheRequest GetShortStatusAsync(int idVehicle, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetShortStatus, idVehicle, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// Same refresh flow as the full status, but it answers with the condensed form built by
        /// GetShortStatus. That call locks LockerCacheStatus again while this method already holds
        /// it, which works because a C# lock is re-entrant for the same thread. It also means
        /// LockerCachePersons is taken while LockerCacheStatus is held, so other code should not
        /// take the two in the opposite order.
        /// </summary>
        private static void ProcessGetShortStatusRequest(CacheRequest req)
        {
            int idVehicle = (int)req.RequestParams;

            lock (LockerCacheStatus)
            {
                FentaTo.Log.Logs.Log(LogLevel.Trace, "App prosi o status dla: ProcessGetShortStatusRequest(idVehicle={0}) ", idVehicle);
                if (idVehicle > 0)
                {
                    CacheStatus.IdVehicle = idVehicle;
                }

                // zawsze aktualizujemy dane
                UpdateStatus(true);

                if (CacheStatus.ResultCode == ResultCodes.Ok)
                {
                    ShortStatus sObj = GetShortStatus();
                    req.SetReply(sObj, ReqResult.Ok, ResultCodes.Ok);
                }
                else
                {
                    req.SetReply(null, ReqResult.Fail, CacheStatus.ResultCode);
                }
            }
        }

        /// <summary>
        /// Builds the short status from private snapshots: a status clone, a copy of the person
        /// list and the parameters of the snapshot's vehicle, which ConvertStatus then combines.
        /// Each lock is held only while its own copy is made, so the conversion itself runs without
        /// holding either lock. Returns null if Clone gives null.
        /// </summary>
        public static ShortStatus GetShortStatus()
        {
            CObjStatus cobjStatus = null;
            lock (LockerCacheStatus) { cobjStatus = CacheStatus.Clone(); }

            if (cobjStatus == null) { return null; }

            List<Person> pList = null;
            lock (LockerCachePersons) { pList = CachePersons.Copy(); }

            // GetParams uses the IdVehicle of the clone, so the parameters match the vehicle the
            // snapshot was taken for even if CacheStatus is switched in the meantime.
            CObjParams cobjIdPar = GetParams(cobjStatus.IdVehicle);

            return cobjStatus.ConvertStatus(cobjIdPar.Params, pList);
        }

        #endregion GetShortStatus

        /// <summary>
        /// Raises StatusRefreshEvent with the vehicle id; the null check skips the call when no
        /// handler is attached.
        /// </summary>
        private static void OnStatusRefreshEvent(int idVehicle)
        {
            if (StatusRefreshEvent != null)
            {
                StatusRefreshEvent(idVehicle);
            }
        }

        /// <summary>
        /// Turning the timer off does not stop TimeoutUpdateStatus; it moves the timeout to ten
        /// days, far beyond a normal session. Turning it on restores mStatusInterval seconds. Reset
        /// is needed in both branches so the countdown restarts from now with the new length
        /// instead of running down the old one.
        /// </summary>
        public static void SetStatusTimerOn(bool start)
        {
            FentaTo.Log.Logs.Log(LogLevel.Trace, "Zmiana stanu timera do odświeżania statusu. Właczony = {0} ", start);
            if (start == true)
            {
                TimeoutUpdateStatus.ChangeTimeToOut(mStatusInterval, FentaTo.Timeout.ETimeUnit.SEC);
            }
            else
            {
                TimeoutUpdateStatus.ChangeTimeToOut(10, FentaTo.Timeout.ETimeUnit.DAY);
            }

            TimeoutUpdateStatus.Reset();
        }

        #region GetStatusVehicles 

        public static CacheRequest GetStatusVehiclesAsync(Request.DResultFn resultFN)
        {
            // This request takes no parameters, so RequestParams is null;
            // ProcessGetStatusVehiclesRequest never reads it.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetStatusVehicles, null, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// Answers from CacheStatusVehicles when it already lists vehicles, and goes to the server
        /// only when the list is empty, for example before any vehicles have been loaded. The clone
        /// is taken under LockerCacheStatusVehicles but the server call is made outside it, so
        /// other users of that lock are not blocked while waiting.
        /// </summary>
        private static void ProcessGetStatusVehiclesRequest(CacheRequest req)
        {
            CObjStatusVehicles cached = null;
            
            lock (LockerCacheStatusVehicles)
            {
                cached = CacheStatusVehicles.Clone();
            }

            // jak nie mamy pojazdów to oczekujemy na dane z serwera
            if (cached.Vehicles.Count == 0)
            {
                CommRequest r = CommRequestMgr.SendRequest(new VehiclesStatusRequest());
                // On failure the empty clone, not null, goes back with ReqResult.Fail, so a
                // callback that reads Vehicles still finds an empty list. The code is the server's
                // when a CommRequest exists and Fail otherwise.
                if (r == null || r.RequestResult != ReqResult.Ok || r.ResultCode != ResultCodes.Ok)
                {
                    ResultCodes resCode = ResultCodes.Fail;
                    if (r != null) { resCode = r.ResultCode; }
                    req.SetReply(cached, ReqResult.Fail, resCode); 
                    return;
                }

                lock(LockerCacheStatusVehicles)
                {
                    VehiclesStatusReply reply = (VehiclesStatusReply)r.AReply;
                    CacheStatusVehicles.ResultCode = ResultCodes.Ok;
                    CacheStatusVehicles.Vehicles = reply.Vehicles;
                    cached = CacheStatusVehicles.Clone();
                }

            }

            // wysyłamy wszystkie pojazdy z ostanich
            req.SetReply(cached, ReqResult.Ok, ResultCodes.Ok);
        }
        #endregion GetStatusVehicles

        #region StartStopMotor notify

        public static CacheRequest StartStopNotifyAsync(int idVehicle, StartStopNotifyState state, Request.DResultFn resultFN)
        {
            // Both values travel in one object array in a fixed order, id at index 0 and state at
            // index 1, which ProcessGetStartStopNotifyRequest reads back by position.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetStartStopNotify, new object[] { idVehicle, state }, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }

        private static void ProcessGetStartStopNotifyRequest(CacheRequest req)
        {
            // The casts unbox by position, so the array must hold the int id first and the
            // StartStopNotifyState second, as StartStopNotifyAsync builds it.
            object[] p = (object[])req.RequestParams;
            StartStopNotifyRequest r = new StartStopNotifyRequest();
            r.IdVehicle = (int)p[0];
            r.State = (StartStopNotifyState)p[1];
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }

            // The reply carries the state the vehicle's notification is in now.
            req.SetReply((StartStopNotifyReply)cr.AReply, cr.RequestResult, cr.ResultCode);
        }
        #endregion StartStopMotor notify

        #region GetStatistics

        public static CacheRequest GetStatisticsAsync(Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetStatistics, null, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// Fetches driver statistics from the server on every call and caches nothing. The
        /// CObjStatistics instance only carries the cloned statistics until they are replied, and
        /// failures are logged with the code that was replied.
        /// </summary>
        private static void ProcessGetStatisticsRequest(CacheRequest req)
        {
            CObjStatistics stat = new CObjStatistics();

            CommRequest cr = CommRequestMgr.SendRequest(new DriversStatsRequest(), 30);
            FentaTo.Log.Logs.Log(LogLevel.Trace, "GetStatisticsAsync() - DriversStatsRequest - send request");

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if(cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                FentaTo.Log.Logs.Log(LogLevel.Trace, "GetStatisticsAsync() - DriversStatsRequest - ERROR: {0}", resCode.ToString());
                return;
            }

            DriversStatsReply reply = (DriversStatsReply)cr.AReply;
            // The reply's Statistics are cloned so the callback gets its own copy. GenerateTime
            // from that copy is converted by Tools.FromMyCarTime only for the log line.
            stat.Statistics = reply.Statistics.Clone();
            req.SetReply(stat.Statistics, cr.RequestResult, cr.ResultCode);
            FentaTo.Log.Logs.Log(LogLevel.Trace, "GetStatisticsAsync() - DriversStatsRequest - OK, time:{0}", Tools.FromMyCarTime(stat.Statistics.GenerateTime));
        }
        #endregion GetStatistics

        #region SendMail

        /// <summary>
        /// The caller builds the SendMailRequest completely; it is passed through to the server
        /// unchanged.
        /// </summary>
        public static CacheRequest SendMailAsynch(SendMailRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.SendMail, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }

        private static void ProcessSendMailRequest(CacheRequest req)
        {
            SendMailRequest r = (SendMailRequest)req.RequestParams;
            // SendRequest gets 61 here, while the CacheRequest was created with 60; the chart mail
            // path uses the same pair.
            CommRequest cr = CommRequestMgr.SendRequest(r, 61);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            // Success replies with status only; nothing from SendMailReply is forwarded to the
            // callback.
            SendMailReply reply = (SendMailReply)cr.AReply;

            // zwracamy dane
            req.SetReply(null, cr.RequestResult, cr.ResultCode);
        }

        #endregion SendMail

        #region SendChartParamsMail

        public static CacheRequest SendChartParamsMailAsynch(SendChartParamsMailRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.SendChartParamsMail, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Same flow as ProcessSendMailRequest for a SendChartParamsMailRequest: the request goes
        /// out unchanged and only the result is replied.
        /// </summary>
        private static void ProcessSendChartParamsMailRequest(CacheRequest req)
        {
            SendChartParamsMailRequest r = (SendChartParamsMailRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r, 61);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            SendChartParamsMailReply reply = (SendChartParamsMailReply)cr.AReply;

            // zwracamy dane
            req.SetReply(null, cr.RequestResult, cr.ResultCode);
        }

        #endregion SendChartParamsMail

        /// <summary>
        /// Returns the stored org unit id of the logged-in user as is, without taking a lock.
        /// </summary>
        public static int GetIdOrgUnitLoggedUser()
        {
            return mIdOrgUnitLoggedUser;
        }

        public static int IdLoggedUser { get { return mIdLoggedUser; } }
        public static string CID
        {
            get
            {
                // Joins ClientID and the logged user id with an underscore; for example, ClientID
                // ABC and user 12 give ABC_12.
                return string.Format("{0}_{1}", ClientID, mIdLoggedUser);
            }
        }

        /// <summary>
        /// Shortens the vehicles status timeout to 3 seconds and restarts it so the next refresh
        /// comes soon. mFirstRefresh is set before the restart.
        /// </summary>
        public static void ActivateVehiclesStatus() 
        {
            mFirstRefresh = true;
            TimeoutUpdateStatusVehicles.ChangeTimeToOut(3, FentaTo.Timeout.ETimeUnit.SEC);
            TimeoutUpdateStatusVehicles.Reset();
        }

        /// <summary>
        /// Lengthens the vehicles status timeout to 120 seconds and restarts it; mFirstRefresh is
        /// left unchanged.
        /// </summary>
        public static void DeactivateVehiclesStatus()
        {
            TimeoutUpdateStatusVehicles.ChangeTimeToOut(120, FentaTo.Timeout.ETimeUnit.SEC);
            TimeoutUpdateStatusVehicles.Reset();
        }

        #region log file name

        public static string LogName
        {
            get
            {
                // Built on each read from the per-client folder, the base name, two underscores,
                // the local date as yyyy_MM_dd and the extension. The name therefore changes at
                // local midnight and each day gets its own file.
                return CacheDirClient + mLogFileName + "__" + DateTime.Now.ToString(@"yyyy_MM_dd") + "." + mLogExt;
            }
        }
        #endregion


        /// <summary>
        /// Folder cache + dla danego klienta, a wiec sciezka /cache/nip lub znak
        /// </summary>
        public static string CacheDirClient
        {
            get
            {
                // Ends with PathDelimiter so file names can be appended directly, as LogName does.
                return CacheDirectory + PathDelimiter + ClientID + PathDelimiter;
            }
        }
        /// <summary>
        /// Folder cache dla danego klienta i  i uzytkownika a wiec ta sciezka /cache/nip lub znak/mIdUser
        /// </summary>
        public static string CacheDirClientUser
        {
            get
            {
                // Adds one User folder per logged user under the client folder, for example User5
                // for id 5. The trigger cache is written here, so each user of one client keeps
                // separate triggers.
                return CacheDirectory + PathDelimiter + ClientID + PathDelimiter + "User" + mIdLoggedUser.ToString() + PathDelimiter;
            }
        }
        #region CF Changes


        public static int CFChangesCnt
        {
            get
            {
                // -1 means CFChanges is not set, which is distinct from 0 for an empty collection.
                int cnt = -1;
                lock (LockerCFChanges)
                {
                    if (CFChanges != null)
                    {
                        cnt = CFChanges.Count;
                    }
                }
                return cnt;
            }
        }

        public static string LastCFChangeTimeStr
        {
            get
            {
                // Converts LastCFChangeTime with Tools.FromMyCarTimeLong and formats it with the
                // default ToString.
                return Tools.FromMyCarTimeLong(LastCFChangeTime).ToString();
            }
        }
        #endregion


        #region map funkcje

        /// <summary>
        /// funkcja na wysoki poziom do pobrania mapy w czasie pracy
        /// jest to funkcja uestandaryzowana ze względu na miejsca wywołania
        /// </summary>
        public static object GetMap(double latitude, double longitude)
        {
            // Only looks in CacheMaps and never fetches. Coordinates rejected by IsNull and maps
            // not yet cached both give null, so callers must handle null.
            CachedMapInfo cmi = new CachedMapInfo(latitude, longitude);
            if (cmi.IsNull()) 
            { 
                // niepoprawne wspolrzedne 
                // poczatek badz u gory na pacyfiku
                return null; 
            }

            if (!CacheMaps.IsMapCached(cmi))
            {
                return null;
            }
            return CacheMaps.GetMap(cmi);
        }

        public static object GetMap(Area area)
        {
            double midLatitude, midLongitude;
            // The area's midpoint selects the map; false from GetMidPoint yields null before any
            // cache lookup.
            if (!area.GetMidPoint(out midLatitude, out midLongitude)) 
            { 
                // nie ma obszaru 
                return null; 
            }
            return GetMap(midLatitude, midLongitude);
        }

        /// <summary>
        /// Same checks as GetMap, but returns the small map from CacheMaps for the same
        /// CachedMapInfo key.
        /// </summary>
        public static object GetSmallMap(double latitude, double longitude)
        {
            CachedMapInfo cmi = new CachedMapInfo(latitude, longitude);
            if (cmi.IsNull()) 
            { 
                // niepoprawne wspolrzedne 
                // poczatek badz u gory na pacyfiku
                return null; 
            }

            if (!CacheMaps.IsMapCached(cmi))
            {
                return null;
            }
            return CacheMaps.GetSmallMap(cmi);
        }

        public static object GetSmallMap(Area area)
        {
            double midLatitude, midLongitude;
            if (!area.GetMidPoint(out midLatitude, out midLongitude)) 
            { 
                // nie ma obszaru 
                return null; 
            }
            return GetSmallMap(midLatitude, midLongitude);
        }

        public static object GetSmallMapForStops(double latitude, double longitude)
        {
            // Unlike GetSmallMap, a miss queues the CachedMapInfo on MapQueue2P and still returns
            // null, so the map can be present on a later call. Each miss calls Enqueue again for
            // the same point.
            CachedMapInfo cmi = new CachedMapInfo(latitude, longitude);
            if (cmi.IsNull()) 
            { 
                // niepoprawne wspolrzedne 
                // poczatek badz u gory na pacyfiku
                return null; 
            }

            if (!CacheMaps.IsMapCached(cmi))
            {
                // nie ma mapy, zapytanie asynchroniczne
                MapQueue2P.Enqueue(cmi);
                return null;
            }
            return CacheMaps.GetSmallMap(cmi);
        }
        #region Geocode

        public static CacheRequest GetGeocodeAsync(GeocodeRequest r, Request.DResultFn resultFN)
        {
            // Geocoding and degeocoding use 15 both here and in SendRequest, the shortest wait in
            // this file.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.Geocode, r, resultFN, 15);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Only RequestResult is checked. When it is Ok, the reply object is returned with
        /// ReqResult.Ok even if ResultCode is not Ok, so the callback must look at the code. A null
        /// CommRequest gives Fail/Fail.
        /// </summary>
        private static void ProcessGetGeocodeRequest(CacheRequest req)
        {
            GeocodeRequest r = (GeocodeRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r, 15);

            if (cr == null || cr.RequestResult != ReqResult.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            GeocodeReply reply = (GeocodeReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }

        #endregion Geocode

        #region Degeocode
        public static CacheRequest GetDegeocodeAsync(DegeocodeRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.Degeocode, r, resultFN, 15);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Follows ProcessGetGeocodeRequest: RequestResult alone decides failure, and a non-Ok
        /// ResultCode reaches the callback with ReqResult.Ok and the DegeocodeReply.
        /// </summary>
        private static void ProcessGetDegeocodeRequest(CacheRequest req)
        {
            DegeocodeRequest r = (DegeocodeRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r, 15);

            if (cr == null || cr.RequestResult != ReqResult.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            DegeocodeReply reply = (DegeocodeReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }

        #endregion Degeocode

        #endregion map funkcje

        #region CreateAccount

        public static CacheRequest CreateAccountAsync(CreateAccountRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.CreateAccount, r, resultFN, 120);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Replies with the whole CreateAccountReply on success. SendRequest gets no second
        /// argument here, unlike the 120 given to the CacheRequest.
        /// </summary>
        private static void ProcessCreateAccountRequest(CacheRequest req)
        {
            CreateAccountRequest r = (CreateAccountRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }

                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            CreateAccountReply reply = (CreateAccountReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }

        #endregion CreateAccount

        #region GetVehicleMarks

        public static CacheRequest GetVehiclesMarksAsync(Request.DResultFn resultFN)
        {
            // ProcessGetVehiclesMarksRequest never reads RequestParams, so a fresh object is
            // enough here.
            object r = new object();
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetVehiclesMarks, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }

        private static void ProcessGetVehiclesMarksRequest(CacheRequest req)
        {
            // A null CommRequest is reported as Fail/Fail, while a server refusal passes
            // cr.RequestResult and cr.ResultCode through as received. On success only the Marks
            // list is replied.
            CommRequest cr = CommRequestMgr.SendRequest(new VehiclesMarksRequest(), 60);

            if (cr == null)
            {
                req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
                return;
            }

            if (cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
                return;
            }
            VehiclesMarksReply reply = (VehiclesMarksReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply.Marks, cr.RequestResult, cr.ResultCode);
        }
        #endregion GetVehicleMarks

        #region GetVehicleModels

        public static CacheRequest GetVehicleModelsAsync(VehicleModelsRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GetVehicleModels, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Same outcome rules as vehicle marks, replying only Models. The reply is read under
        /// LockerCacheDevices, but no cache is changed.
        /// </summary>
        private static void ProcessGetVehicleModelsRequest(CacheRequest req)
        {
            CommRequest cr = CommRequestMgr.SendRequest((VehicleModelsRequest)req.RequestParams, 60);

            if (cr == null)
            {
                req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
                return;
            }

            if (cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
                return;
            }

            lock (LockerCacheDevices)
            {
                VehicleModelsReply reply = (VehicleModelsReply)cr.AReply;

                // zwracamy dane
                req.SetReply(reply.Models, cr.RequestResult, cr.ResultCode);
            }
        }
        #endregion GetVehicleModels

        #region CheckDevice

        public static CacheRequest CheckDeviceAsync(CheckDeviceRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.CheckDevice, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }
        /// <summary>
        /// Checks a device on the server and replies with status only, never data. A refusal passes
        /// the server's result and code through as received.
        /// </summary>
        private static void ProcessCheckDeviceRequest(CacheRequest req)
        {
            CommRequest cr = CommRequestMgr.SendRequest((CheckDeviceRequest)req.RequestParams, 60);

            if (cr == null)
            {
                req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
                return;
            }

            if (cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
                return;
            }

            lock (LockerCacheDevices)
            {
                CheckDeviceReply reply = (CheckDeviceReply)cr.AReply;
                // zwracamy dane
                req.SetReply(null, cr.RequestResult, cr.ResultCode);
            }
        }
        #endregion CheckDevice

        #region RepVatMail

        public static CacheRequest SendRepVatMailAsync(RepVatMailRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepVatMail, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Sends the VAT report mail unchanged and replies status only; any non-Ok result or code
        /// becomes ReqResult.Fail.
        /// </summary>
        private static void ProcessSendRepVatMailRequest(CacheRequest req)
        {
            RepVatMailRequest r = (RepVatMailRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }

            // zwracamy dane
            req.SetReply(null, cr.RequestResult, cr.ResultCode);
        }
        #endregion RepVatMail

        #region RepVat

        public static CacheRequest GetRepVatAsync(RepVatRequest r, Request.DResultFn resultFN)
        {
            // 260 is the largest value in this file and matches the 260 given to SendRequest in
            // ProcessGetRepVatRequest.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepVat, r, resultFN, 260);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// As with geocoding, failure is decided by RequestResult alone, so a report reply with a
        /// non-Ok ResultCode is still returned as ReqResult.Ok.
        /// </summary>
        private static void ProcessGetRepVatRequest(CacheRequest req)
        {
            RepVatRequest r = (RepVatRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r, 260);

            if (cr == null || cr.RequestResult != ReqResult.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            RepVatReply reply = (RepVatReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }
        #endregion RepVat

        #region RepVatHeader

        public static CacheRequest GetRepVatHeaderAsync(RepVatHeaderRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepVatHeader, r, resultFN, 30);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Uses 30 for both the CacheRequest and SendRequest, with the same RequestResult-only
        /// check as the full report.
        /// </summary>
        private static void ProcessGetRepVatHeaderRequest(CacheRequest req)
        {
            RepVatHeaderRequest r = (RepVatHeaderRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r, 30);

            if (cr == null || cr.RequestResult != ReqResult.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            RepVatHeaderReply reply = (RepVatHeaderReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }


        #endregion RepVat

        #region GlobalConfig
        public static CacheRequest ReadGlobalCfgAsync(GlobalCfgReadRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GlobCfgRead, r, resultFN, 15);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Replies with reply.Config alone, not the whole reply, and only when both result fields
        /// are Ok.
        /// </summary>
        private static void ProcessReadGlobalCfgRequest(CacheRequest req)
        {
            GlobalCfgReadRequest r = (GlobalCfgReadRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
               
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            GlobalCfgReadReply reply = (GlobalCfgReadReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply.Config, ReqResult.Ok, cr.ResultCode);
        }

        public static CacheRequest SaveGlobalCfgAsync(GlobalCfgSaveRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.GlobCfgSave, r, resultFN, 15);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Unlike the read, success replies with the whole GlobalCfgSaveReply.
        /// </summary>
        private static void ProcessSaveGlobalCfgRequest(CacheRequest req)
        {
            GlobalCfgSaveRequest r = (GlobalCfgSaveRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            GlobalCfgSaveReply reply = (GlobalCfgSaveReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply, ReqResult.Ok, cr.ResultCode);
        }
        #endregion GlobalConfig

        public static CacheRequest RepVatModRecAsync(RepVatModRecRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.RepVatModRec, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Replies with reply.IdDescription on success, and null with ReqResult.Fail when either
        /// field is not Ok.
        /// </summary>
        private static void ProcessRepVatModRecRequest(CacheRequest req)
        {
            RepVatModRecRequest r = (RepVatModRecRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) 
                { 
                    resCode = cr.ResultCode; 
                    
                }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }
            RepVatModRecReply reply = (RepVatModRecReply)cr.AReply;

            // zwracamy dane
            req.SetReply(reply.IdDescription, ReqResult.Ok, cr.ResultCode);
        }

        #region SetVatPeriod

        public static CacheRequest SetVatPeriodAsync(SetVatPeriodRequest r, Request.DResultFn resultFN)
        {
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.SetVatPeriod, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }

        /// <summary>
        /// Status-only reply; setting the VAT period changes no local cache in this method.
        /// </summary>
        private static void ProcessSetVatPeriodRequest(CacheRequest req)
        {
            SetVatPeriodRequest r = (SetVatPeriodRequest)req.RequestParams;
            CommRequest cr = CommRequestMgr.SendRequest(r);

            if (cr == null || cr.RequestResult != ReqResult.Ok || cr.ResultCode != ResultCodes.Ok)
            {
                ResultCodes resCode = ResultCodes.Fail;
                if (cr != null) { resCode = cr.ResultCode; }
                req.SetReply(null, ReqResult.Fail, resCode);
                return;
            }

            // zwracamy dane
            req.SetReply(null, cr.RequestResult, cr.ResultCode);
        }
        #endregion SetVatPeriod

        #region VehicleCounter

        public static CacheRequest GetVehicleCounterAsync(VehicleCounterRequest r, Request.DResultFn resultFN)
        {
            // Wraps the caller's VehicleCounterRequest with type VehicleCounter and 60, in the
            // same way as the other server calls.
            CacheRequest cr = new CacheRequest(CacheRequest.CacheRequestType.VehicleCounter, r, resultFN, 60);
            AddUserRequest(cr);
            return cr;
        }
        #endregion VehicleCounter
    }
}
