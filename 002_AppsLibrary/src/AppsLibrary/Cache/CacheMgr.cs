/*
 * Keeps local copies of client data (vehicles, triggers, persons, areas, org units, params,
 * devices, area tags, routes targets) and refreshes them from a server using two worker threads.
 * Initialize stops any running workers, stores the cache directory, path delimiter and
 * parameter-store callback, hands the image callbacks to CacheImages and starts fresh threads.
 * Each pass of the background loop runs CheckChanges, which fetches record changes and appends
 * them to the shared CFChanges queue, and then a fixed sequence of Update steps; UpdateVehicles
 * consumes the Vehicle and Routes entries at the head of that queue. Dispose sets stop flags that
 * end the loops, and PauseBackgroundThread and ResumeBackgroundThread hold the loop between steps.
 */
using Torlafen.DataTypes;
using AppsLibrary.Communication;
using Galtavan.Requests;
using DataObjects;
using System;
using System.Collections.Generic;
using System.Threading;
using FentaTo;
using ModTypes = Torlafen.DataTypes.ModTypes;
using FentaTo.Log;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr
    {
        private const string NotificationTokenKey = "NotificationToken";
        /// <summary>
        /// Created anew by every StartThreads call; IsInitialized checks that it exists and is
        /// alive.
        /// </summary>
        private static Thread UserReqThread;
        /// <summary>
        /// Runs BackgroundThreadFN. BackgroundThreadStoped is the separate flag that reports the
        /// loop has actually exited.
        /// </summary>
        private static Thread BackgroundThread;
        /// <summary>
        /// Stop requests, set by Dispose and read by the worker loops. They differ from the Stoped
        /// flags, which report that a worker has finished.
        /// </summary>
        private static bool UserThreadStop;
        /// <summary>
        /// BackgroundThreadFN sets this back to false when it starts, before entering its loop.
        /// </summary>
        private static bool BackgroundThreadStop;

        public static event StatusRefreshEventHandler StatusRefreshEvent;
        public static bool IsProVersion { get; private set; }
        public static EPermissions UserPermissions { get; private set; }
        /// <summary>
        /// Read-only public view of the delimiter stored by Initialize.
        /// </summary>
        public static string PathDelimiterP { get { return PathDelimiter; } }

        /// <summary>
        /// Assigns clientID only when it differs from the current ClientID, so an equal value is a
        /// no-op.
        /// </summary>
        private static void NewClient(string clientID)
        {
            if (ClientID != clientID)
            {
                ClientID = clientID;
            }
        }

        /// <summary>
        /// Returns false and keeps the old settings when EndThreads cannot confirm that both
        /// workers stopped. Otherwise it stores the directory, delimiter and parameter-store
        /// callback, passes the six image delegates to CacheImages, starts new threads and returns
        /// true.
        /// </summary>
        public static bool Initialize(string cacheDirectory, string pathDelimiter, DLocalParamStore localParamStoreFN, CacheImages.GetMemoryInfoD getMemoryInfoFN, CacheImages.CreateImageD createImageFN, CacheImages.LoadImageD loadImageFN, CacheImages.SaveImageD saveImageFN, CacheImages.GetImageCopyD getImageCopyFN, CacheImages.ReleaseImageD releaseImageFN)
        {
            // Workers are stopped before the settings change, so no running loop sees a mix of old
            // and new settings.
            if (!EndThreads())
                return false;
            CacheDirectory = cacheDirectory;
            PathDelimiter = pathDelimiter;
            LocalParamStoreFN = localParamStoreFN;
            CacheImages.Initialize(getMemoryInfoFN, createImageFN, loadImageFN, saveImageFN, getImageCopyFN, releaseImageFN);
            StartThreads();
            return true;
        }

        /// <summary>
        /// True only when both threads exist and are alive and neither has flagged itself stopped.
        /// A worker that has been asked to stop but has not yet left its loop still counts as
        /// initialized.
        /// </summary>
        public static bool IsInitialized()
        {
            return (UserReqThread != null && BackgroundThread != null && UserReqThread.IsAlive && BackgroundThread.IsAlive && !UserThreadStoped && !BackgroundThreadStoped);
        }

        /// <summary>
        /// Stops the workers in two phases. First it polls ten times at 10 ms (about 100 ms) for a
        /// cooperative stop. Then it calls Thread.Abort on any worker that has not flagged itself
        /// stopped and polls another ten times. It returns true as soon as both Stoped flags are
        /// set.
        /// </summary>
        private static bool EndThreads()
        {
            Dispose();
            for (int i = 0; i < 10; i++)
            {
                if (BackgroundThreadStoped && UserThreadStoped)
                    return true;
                Thread.Sleep(10);
            }
            // Forced phase: only a worker that has not reported stopping is aborted.
            if (!UserThreadStoped)
                UserReqThread.Abort();
            if (!BackgroundThreadStoped)
                BackgroundThread.Abort();
            for (int i = 0; i < 10; i++)
            {
                if (BackgroundThreadStoped && UserThreadStoped)
                    return true;
                Thread.Sleep(10);
            }
            // An aborted BackgroundThreadFN never reaches its final flag assignment, because
            // ThreadAbortException is raised again at the end of its catch block. Liveness is
            // therefore checked directly, and the flag is set on the thread's behalf.
            if (!UserReqThread.IsAlive)
                UserThreadStoped = true;
            if (!BackgroundThread.IsAlive)
                BackgroundThreadStoped = true;
            return (UserThreadStoped && BackgroundThreadStoped);
        }

        /// <summary>
        /// New Thread objects are needed because a finished Thread cannot be started again. The
        /// Stoped flags are cleared before Start so that values left by the old threads are not
        /// read as the state of the new ones.
        /// </summary>
        private static void StartThreads()
        {
            UserReqThread = new Thread(UserThreadFN);
            BackgroundThread = new Thread(BackgroundThreadFN);
            UserThreadStoped = false;
            BackgroundThreadStoped = false;
            UserReqThread.Start();
            BackgroundThread.Start();
        }

        /// <summary>
        /// Only requests a stop. It does not wait for the threads; EndThreads does the waiting.
        /// </summary>
        public static void Dispose()
        {
            UserThreadStop = true;
            BackgroundThreadStop = true;
        }

        /// <summary>
        /// Copies the map sizes and zoom into CacheImages static fields without checking them.
        /// </summary>
        public static void SetMapsProperty(int bigMapWidth, int bigMapHeight, int smallMapWidth, int smallMapHeight, int mapZoom)
        {
            CacheImages.BigMapWidth = bigMapWidth;
            CacheImages.BigMapHeight = bigMapHeight;
            CacheImages.SmallMapWidth = smallMapWidth;
            CacheImages.SmallMapHeight = smallMapHeight;
            CacheImages.MapZoom = mapZoom;
        }

        /// <summary>
        /// Rebuilds the in-memory caches from files on disk. The map queues and MaxFuels are
        /// cleared before the ClientID check, so they are emptied even when no client is set. Each
        /// collection is replaced and read under its own locker, so only code using that locker
        /// waits while it is swapped.
        /// </summary>
        public static void LoadCacheObjects()
        {
            Logs.Log(Logs.LogLevel.Information, "LoadCacheObjects()");
            MapQueue1P.Clear();
            MapQueue2P.Clear();
            MaxFuels.Clear();
            // With an empty ClientID the existing cache objects are left as they were; only the
            // queues above have been cleared.
            if (ClientID == "") return;
            lock (LockerCacheVehicles)
            {
                CacheVehicles = new CObjVehicles();
                CacheVehicles.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CacheVehicles.Read from file - count:{0}", CacheVehicles.Vehicles.Count);
            }
            lock (LockerCacheTriggers)
            {
                // Triggers are read from CacheDirClientUser, unlike the other collections, which
                // use CacheDirClient.
                CacheTriggers = new CObjTriggers();
                CacheTriggers.Read(CacheDirClientUser);
                Logs.Log(Logs.LogLevel.Debug, "CacheTriggers.Read from file - count:{0}", CacheTriggers.Trigers.Count);
            }
            lock (LockerCachePersons)
            {
                CachePersons = new CObjPersons();
                CachePersons.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CachePersons.Read from file - count:{0}", CachePersons.Persons.Count);
            }
            lock (LockerCacheAreas)
            {
                CacheAreas = new CObjAreas();
                CacheAreas.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CacheAreas.Read from file - count:{0}", CacheAreas.Areas.Count);
            }
            lock (LockerCacheOrgUnits)
            {
                CacheOrgUnits = new CObjOrgUnits();
                CacheOrgUnits.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CacheOrgUnits.Read from file - count:{0}", CacheOrgUnits.OrgUnits.Count);
            }
            lock (LockerCacheParams)
            {
                CacheParams = new CObjParams();
                CacheParams.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CacheParams.Read from file - count:{0}", CacheParams.Params.Count);
            }
            lock (LockerCacheDevices)
            {
                CacheDevices = new CObjDevices();
                CacheDevices.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Information, "CacheDevices.Read from file - count:{0}", CacheDevices.Devices.Count);
            }
            lock (LockerCacheAreaTags)
            {
                CacheAreaTags = new CObjAreaTags();
                CacheAreaTags.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Debug, "CacheAreaTags.Read from file - count:{0}", CacheAreaTags.AreaTags.Count);
            }
            lock (LockerCacheRoutesTargets)
            {
                CacheRoutesTargets = new CObjRoutesTargets();
                CacheRoutesTargets.Read(CacheDirClient);
                Logs.Log(Logs.LogLevel.Information, "CacheRoutesTargets.Read from file - count:{0}", CacheRoutesTargets.RoutesTargets.Count);
            }
        }

        /// <summary>
        /// Refresh loop of the background worker. Each pass sleeps 10 ms, then calls CheckChanges
        /// and the Update steps in a fixed order with forceNow false, so each step's own timeout
        /// decides whether it does work. Any exception thrown by a step ends only that pass; the
        /// loop then continues. Time spent in each step is summed, logged about every 10.2 seconds,
        /// and reset.
        /// </summary>
        private static void BackgroundThreadFN()
        {
            BackgroundThreadStop = false;
            // Its 10.2 second period sets how often the timing report below is written.
            FentaTo.Timeout TOStat = new FentaTo.Timeout(10.2, FentaTo.Timeout.ETimeUnit.SEC, false);
            DateTime Start;
            // span measures the wall time of whole passes, including sleeps and paused passes.
            // TotalTimeInLoop minus TotalTimeInAllFunctions is therefore time spent outside the
            // steps; for example, 10.2 s total with 1.5 s in steps leaves 8.7 s.
            DateTime TOLoop = DateTime.UtcNow;
            TimeSpan span = TimeSpan.Zero;
            TimeSpan spanCheckChanges = TimeSpan.Zero, spanUpdateVehicles = TimeSpan.Zero, spanUpdateTriggers = TimeSpan.Zero, spanUpdateVehiclesAccess = TimeSpan.Zero, spanUpdateStatus = TimeSpan.Zero,
                spanUpdatePersons = TimeSpan.Zero, spanUpdatePersonsAccess = TimeSpan.Zero, spanUpdateAreas = TimeSpan.Zero, spanUpdateOrgUnits = TimeSpan.Zero, spanUpdateOrgUnitsAccess = TimeSpan.Zero,
                spanUpdateParams = TimeSpan.Zero, spanUpdateStatusVehicles = TimeSpan.Zero, spanUpdateImages = TimeSpan.Zero, spanUpdateMapsQueues = TimeSpan.Zero, spanUpdateMaps = TimeSpan.Zero, spanUpdateAlarmsCnt = TimeSpan.Zero
                , spanUpdateDevices = TimeSpan.Zero, spanUpdateAreaTags = TimeSpan.Zero, spanUpdateRoutestsTargets = TimeSpan.Zero;
            while (!BackgroundThreadStop)
            {
                try
                {
                    // Adds the time since this point was reached on the previous pass, so
                    // consecutive passes are counted without gaps.
                    span += DateTime.UtcNow - TOLoop;
                    TOLoop = DateTime.UtcNow;
                    // The short sleep keeps the loop from spinning at full CPU. It is also where
                    // an Interrupt from PauseBackgroundThread usually lands; the catch below
                    // swallows the resulting exception.
                    Thread.Sleep(10);
                    if (TOStat.IsTimeout())
                    {
                        // A step skipped because of a pause or stop adds nothing to these sums for
                        // that pass.
                        TimeSpan spanTotal = spanCheckChanges + spanUpdateVehicles + spanUpdateTriggers + spanUpdateVehiclesAccess + spanUpdateStatus +
                        spanUpdatePersons + spanUpdatePersonsAccess + spanUpdateAreas + spanUpdateOrgUnits + spanUpdateOrgUnitsAccess +
                        spanUpdateParams + spanUpdateStatusVehicles + spanUpdateImages + spanUpdateMapsQueues + spanUpdateMaps + spanUpdateAlarmsCnt
                         + spanUpdateDevices + spanUpdateAreaTags + spanUpdateRoutestsTargets;
                        Logs.Log(Logs.LogLevel.Debug, "StatsFromBackground:\r\n" +
                            "TotalTimeInLoop={0:F2}sec\r\n" +
                            "TotalTimeInAllFunctions={1:F2}sec\r\n" +
                            "TimeIn_CheckChanges={2:F2}sec\r\n" +
                            "TimeIn_UpdateVehicles={3:F2}sec\r\n" +
                            "TimeIn_UpdateTriggers={4:F2}sec\r\n" +
                            "TimeIn_UpdateVehiclesAccess={5:F2}sec\r\n" +
                            "TimeIn_UpdateStatus={6:F2}sec\r\n" +
                            "TimeIn_UpdatePersons={7:F2}sec\r\n" +
                            "TimeIn_UpdatePersonsAccess={8:F2}sec\r\n" +
                            "TimeIn_UpdateAreas={9:F2}sec\r\n" +
                            "TimeIn_UpdateOrgUnits={10:F2}sec\r\n" +
                            "TimeIn_UpdateOrgUnitsAccess={11:F2}sec\r\n" +
                            "TimeIn_UpdateParams={12:F2}sec\r\n" +
                            "TimeIn_UpdateStatusVehicles={13:F2}sec\r\n" +
                            "TimeIn_UpdateImages={14:F2}sec\r\n" +
                            "TimeIn_UpdateMapsQueues={15:F2}sec\r\n" +
                            "TimeIn_UpdateMaps={16:F2}sec\r\n" +
                            "TimeIn_UpdateAlarmsCnt={17:F2}sec\r\n" +
                            "TimeIn_UpdateDevices={18:F2}sec\r\n" +
                            "TimeIn_UpdateAreaTags={19:F2}sec\r\n" +
                            "TimeIn_UpdateRoutestsTargets={20:F2}sec\r\n"
                            , span.TotalSeconds, spanTotal.TotalSeconds, spanCheckChanges.TotalSeconds, spanUpdateVehicles.TotalSeconds, spanUpdateTriggers.TotalSeconds
                            , spanUpdateVehiclesAccess.TotalSeconds, spanUpdateStatus.TotalSeconds, spanUpdatePersons.TotalSeconds, spanUpdatePersonsAccess.TotalSeconds, spanUpdateAreas.TotalSeconds, spanUpdateOrgUnits.TotalSeconds, spanUpdateOrgUnitsAccess.TotalSeconds, spanUpdateParams.TotalSeconds, spanUpdateStatusVehicles.TotalSeconds, spanUpdateImages.TotalSeconds,
                            spanUpdateMapsQueues.TotalSeconds, spanUpdateMaps.TotalSeconds, spanUpdateAlarmsCnt.TotalSeconds, spanUpdateDevices.TotalSeconds, spanUpdateAreaTags.TotalSeconds, spanUpdateRoutestsTargets.TotalSeconds);
                        // Every counter restarts here, so each report covers only the period since
                        // the previous one.
                        span = TimeSpan.Zero;
                        spanCheckChanges = TimeSpan.Zero;
                        spanUpdateVehicles = TimeSpan.Zero;
                        spanUpdateTriggers = TimeSpan.Zero;
                        spanUpdateVehiclesAccess = TimeSpan.Zero;
                        spanUpdateStatus = TimeSpan.Zero;
                        spanUpdatePersons = TimeSpan.Zero;
                        spanUpdatePersonsAccess = TimeSpan.Zero;
                        spanUpdateAreas = TimeSpan.Zero;
                        spanUpdateOrgUnits = TimeSpan.Zero;
                        spanUpdateOrgUnitsAccess = TimeSpan.Zero;
                        spanUpdateParams = TimeSpan.Zero;
                        spanUpdateStatusVehicles = TimeSpan.Zero;
                        spanUpdateImages = TimeSpan.Zero;
                        spanUpdateMapsQueues = TimeSpan.Zero;
                        spanUpdateMaps = TimeSpan.Zero;
                        spanUpdateAlarmsCnt = TimeSpan.Zero;
                        spanUpdateDevices = TimeSpan.Zero;
                        spanUpdateAreaTags = TimeSpan.Zero;
                        spanUpdateRoutestsTargets = TimeSpan.Zero;
                    }
                    // Pause is checked before any work and again after each step, so at most the
                    // step already running finishes before the pause is acknowledged.
                    if (BackgroundThreadPause)
                    {
                        // Releases the waiting PauseBackgroundThread. The continue restarts the
                        // pass instead of blocking, so while paused the event is set again every
                        // 10 ms or so.
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    // CheckChanges runs first so that the steps after it work with the latest
                    // queued changes.
                    CheckChanges(false);
                    spanCheckChanges += DateTime.UtcNow - Start;
                    // Stop takes effect only between steps; the step in progress is never cut
                    // short by this flag.
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateVehicles(false);
                    spanUpdateVehicles += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateTriggers(false);
                    spanUpdateTriggers += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateVehiclesAccess(false);
                    spanUpdateVehiclesAccess += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateStatus(false);
                    spanUpdateStatus += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdatePersons(false);
                    spanUpdatePersons += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdatePersonsAccess(false);
                    spanUpdatePersonsAccess += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateAreas(false);
                    spanUpdateAreas += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateOrgUnits(false);
                    spanUpdateOrgUnits += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateOrgUnitsAccess(false);
                    spanUpdateOrgUnitsAccess += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateParams(false);
                    spanUpdateParams += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateStatusVehicles(false);
                    spanUpdateStatusVehicles += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateImages(false);
                    spanUpdateImages += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateMapsQueues(false);
                    spanUpdateMapsQueues += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateMaps();
                    spanUpdateMaps += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateAlarmsCnt(false);
                    spanUpdateAlarmsCnt += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateDevices(false);
                    spanUpdateDevices += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateAreaTags(false);
                    spanUpdateAreaTags += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();
                        continue;
                    }
                    Start = DateTime.UtcNow;
                    UpdateRoutestsTargets(false);
                    spanUpdateRoutestsTargets += DateTime.UtcNow - Start;
                    if (BackgroundThreadStop)
                        break;
                    // This last pause check has no continue because the pass ends here anyway.
                    if (BackgroundThreadPause)
                    {
                        BackgroundThreadPauseEvent.Set();

                    }
                }

                catch (Exception)
                {
                }
            }
            // Reached only when the loop exits through its condition or a break. EndThreads and
            // IsInitialized read this flag.
            BackgroundThreadStoped = true;
        }

        /// <summary>
        /// Blocks the caller until the background loop acknowledges the pause, then calls Reset on
        /// the five step timeouts. The event is reset before the flag is raised, so a Set left over
        /// from an earlier pause cannot release WaitOne early. Calling again while already paused
        /// returns at once. Any exception is logged and rethrown.
        /// </summary>
        public static void PauseBackgroundThread()
        {
            try
            {
                if (BackgroundThreadPause) return;
                BackgroundThreadPauseEvent.Reset();
                BackgroundThreadPause = true;
                Logs.Log(Logs.LogLevel.Debug, "BackgroundThreadPaused");
                // Interrupt wakes the worker if it is sleeping or blocked. The resulting
                // ThreadInterruptedException is caught inside its loop, and the next pass reaches
                // a pause check sooner.
                BackgroundThread.Interrupt();
                // Waits without a timeout until the loop calls Set.
                BackgroundThreadPauseEvent.WaitOne();
                TimeoutCheckChanges.Reset();
                TimeoutUpdateCF.Reset();
                TimeoutUpdateStatus.Reset();
                TimeoutUpdateStatusVehicles.Reset();
                TimeoutAlarmsCnt.Reset();
            }
            catch (Exception e)
            {
                Logs.Log(Logs.LogLevel.Error, e, "PauseBackgroundThreadException");
                throw;
            }
        }

        /// <summary>
        /// Only clears the flag; the worker notices it on its next pass. The event stays set until
        /// the next PauseBackgroundThread resets it.
        /// </summary>
        public static void ResumeBackgroundThread()
        {
            Logs.Log(Logs.LogLevel.Debug, "BackgroundThreadResumed");
            BackgroundThreadPause = false;
        }

        /// <summary>
        /// Asks the server for record changes and appends the relevant ones to CFChanges. The
        /// request starts from the newest queued change, or from LastCFChangeTime when the queue is
        /// empty. If the reply is missing or not Ok, nothing changes. Reply entries are sorted by
        /// time, and each is appended only if it belongs to one of eight card files, is newer than
        /// the last queued entry, and is not already queued.
        /// </summary>
        private static void CheckChanges(bool forceNow)
        {
            if (!forceNow && !TimeoutCheckChanges.IsTimeout()) return;
            CardFileChangesRequest r = new CardFileChangesRequest();

            lock (LockerCFChanges)
            {
                // The lock is released during the network call below, so the queue may change in
                // the meantime; the threshold is read again under the second lock.
                if (CFChanges.Count > 0)
                {
                    r.LastChange = CFChanges[CFChanges.Count - 1].LastChange;
                }
                else
                {
                    r.LastChange = LastCFChangeTime;
                }
            }
            var rq = CommRequestMgr.SendRequest(r);
            if ((rq == null) || (rq.RequestResult != ReqResult.Ok) || (rq.ResultCode != ResultCodes.Ok))
                return;
            lock (LockerCFChanges)
            {
                var reply = (CardFileChangesReply)rq.AReply;
                // With an empty queue the threshold is 0. For example, if the last queued entry
                // has time 500 and the reply holds 480, 500 and 520, only 520 is added.
                long lastProccessedChangeTime = 0;
                if (CFChanges.Count > 0)
                {
                    lastProccessedChangeTime = CFChanges[CFChanges.Count - 1].LastChange;
                }

                if (reply != null && reply.Changes != null)
                    Logs.Log(Logs.LogLevel.Debug, "Pobrane ostatnie zmiany od r.LastChange: {0}, Count: {1}\n", Tools.FromMyCarTimeLong(r.LastChange), reply.Changes.Count);

                if (CFChanges.Count > 0)
                {
                    Logs.Log(Logs.LogLevel.Debug, "Kolejka zmian do przerobienia: {0}, Piersza: {1}  Ostatnia:{2}\n", CFChanges.Count, Tools.FromMyCarTimeLong(CFChanges[0].LastChange), Tools.FromMyCarTimeLong(CFChanges[CFChanges.Count - 1].LastChange));
                }
                else
                {
                    Logs.Log(Logs.LogLevel.Debug, "Kolejka zmian do przerobienia: 0 ");
                }

                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                // Sorting keeps CFChanges in ascending time order. The Count - 1 lookups and the
                // head-first consumption in UpdateVehicles rely on that order.
                reply.Changes.Sort((CardFileChange a, CardFileChange b) => { return a.LastChange.CompareTo(b.LastChange); });
                foreach (var cfc in reply.Changes)
                {
                    // Changes for any other card file are dropped and never queued.
                    if (cfc.CardFile == CardFiles.Vehicle || cfc.CardFile == CardFiles.Routes || cfc.CardFile == CardFiles.Triggers || cfc.CardFile == CardFiles.Areas || cfc.CardFile == CardFiles.MeasureObject || cfc.CardFile == CardFiles.Persons || cfc.CardFile == CardFiles.Devices || cfc.CardFile == CardFiles.OrgUnits)
                    {
                        if (cfc.LastChange > lastProccessedChangeTime)
                        {
                            // All four fields must match for an entry to count as a duplicate, so
                            // different operations on one record at the same time are all kept.
                            // Repeats within the same reply are also caught, because entries added
                            // earlier in this loop are already in the queue.
                            if (!CFChanges.Exists(e => (e.IdRecord == cfc.IdRecord && e.LastChange == cfc.LastChange && e.CardFile == cfc.CardFile && e.Operation == cfc.Operation)))
                            {
                                CFChanges.Add(cfc);
                            }
                        }
                    }
                }
                Logs.Log(Logs.LogLevel.Debug, stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Returns a short label for an operation byte; unknown values give an empty string.
        /// </summary>
        private static string OperationToStr(byte op)
        {
            switch (op)
            {
                case (byte)ModTypes.InsRecord: return "Add";
                case (byte)ModTypes.ModRecord: return "Mod";
                case (byte)ModTypes.DelRecord: return "Del";
                default: return "";
            }
        }
        /// <summary>
        /// Calls the full overload with a 15 second starting limit; the value written back through
        /// ref is not used.
        /// </summary>
        private static bool UpdateVehicles(bool forceNow)
        {
            int timeout = 15;
            return UpdateVehicles(forceNow, ref timeout);
        }

        /// <summary>
        /// Does work only when forced or when TimeoutUpdateCF.IsTimeout() is true. A forced call on
        /// an empty cache downloads the whole list and leaves queued changes for a later call.
        /// Otherwise the leading run of Vehicle/Routes entries is applied: non-delete IDs are
        /// fetched again and upserted, deletes are removed, and each processed entry is popped.
        /// Returns false only when a request fails.
        /// </summary>
        private static bool UpdateVehicles(bool forceNow, ref int executeTimeSec)
        {
            if (!forceNow && !TimeoutUpdateCF.IsTimeout())
                return true;
            bool change;
            lock (LockerCFChanges)
            {
                // Only the head entry is checked, so vehicle changes queued behind an entry for
                // another card file wait until that entry leaves the head.
                change = ((CFChanges.Count > 0) && (CFChanges[0].CardFile == CardFiles.Vehicle || CFChanges[0].CardFile == CardFiles.Routes));
            }
            bool isEmpty;

            lock (LockerCacheVehicles)
            {
                isEmpty = (CacheVehicles.Vehicles.Count == 0);
            }

            if (!change && !(isEmpty && forceNow))
                // nie ma co updatować
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }

            if (isEmpty && forceNow)
            {
                VehicleListRequest rq = new VehicleListRequest();
                var Start = DateTime.UtcNow;
                // executeTimeSec goes in as the request limit and comes back as the measured
                // duration truncated plus one second; for example, a reply after 3.7 s sets it to
                // 4.
                CommRequest cr = CommRequestMgr.SendRequest(rq, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - Start).TotalSeconds + 1;
                if ((cr == null) || (cr.RequestResult != ReqResult.Ok) || (cr.ResultCode != ResultCodes.Ok))
                    return false;
                lock (LockerCacheVehicles)
                {
                    var reply = (VehicleListReply)cr.AReply;
                    // The list is assigned only if the cache is still empty, because the vehicle
                    // lock was not held during the request. Write runs in either case.
                    if (CacheVehicles.Vehicles.Count == 0)
                        CacheVehicles.Vehicles = reply.Vehicles;
                    CacheVehicles.Write(CacheDirClient);
                    Logs.Log(Logs.LogLevel.Information, "SendRequest-VehicleListRequest and Write to file - count:{0}", CacheVehicles.Vehicles.Count);
                }
            }
            else if (change)
            {
                VehicleListRequest rq = new VehicleListRequest();
                // Ensures each record ID appears in the request only once, even when several
                // queued changes name it.
                HashSet<int> hashVehID = new HashSet<int>();
                bool newVehicles = false;
                lock (LockerCFChanges)
                {
                    // Scans only the leading run, stopping at the first entry for another card
                    // file, which matches the run popped further down.
                    for (int i = 0; (i < CFChanges.Count) && (CFChanges[i].CardFile == CardFiles.Vehicle || CFChanges[i].CardFile == CardFiles.Routes); i++)
                    {
                        // Deletes are not sent to the server; the removal loop below applies them
                        // locally.
                        if (CFChanges[i].Operation != (byte)ModTypes.DelRecord)
                        {
                            if (!hashVehID.Contains(CFChanges[i].IdRecord))
                            {
                                rq.IDs.Add(CFChanges[i].IdRecord);
                                Logs.Log(Logs.LogLevel.Debug, "Something  modified in Vehicle :{0}",
                                    CFChanges[i].IdRecord);
                                hashVehID.Add(CFChanges[i].IdRecord);
                                // A queued insert leads to TimeoutUpdateVehiclesAccess.SetNow()
                                // after the run has been processed.
                                if (CFChanges[i].Operation == (byte)ModTypes.InsRecord)
                                    newVehicles = true;
                            }
                        }
                    }
                }

                // When the run holds only deletes, no request is sent, but the removal loop still
                // runs.
                if (rq.IDs.Count > 0)
                {
                    CommRequest cr = CommRequestMgr.SendRequest(rq);
                    // On failure nothing is popped, so the same run is processed again on a later
                    // call.
                    if ((cr == null) || (cr.RequestResult != ReqResult.Ok) || (cr.ResultCode != ResultCodes.Ok))
                        return false;

                    lock (LockerCacheVehicles)
                    {
                        var reply = (VehicleListReply)cr.AReply;
                        foreach (Vehicle v in reply.Vehicles)
                        {
                            // Vehicles are matched by IdMeasureObject: unknown ones are appended,
                            // known ones are replaced whole by the server copy.
                            int idx = CacheVehicles.Vehicles.FindIndex(i1 => v.IdMeasureObject == i1.IdMeasureObject);
                            if (idx < 0)
                            {
                                CacheVehicles.Vehicles.Add(v);
                                Logs.Log(Logs.LogLevel.Debug, "Vehicle add :{0}", v.UniqName);
                                // Forced once for each added vehicle, while the vehicle lock is
                                // still held.
                                UpdateVehiclesAccess(true);
                            }
                            else
                            {
                                CacheVehicles.Vehicles[idx] = v;
                                Logs.Log(Logs.LogLevel.Debug, "Vehicle mod :{0}", v.UniqName);
                            }
                        }
                    }
                }
                // Pops the leading run in order and moves LastCFChangeTime to each popped entry's
                // time. Here LockerCacheVehicles is taken inside LockerCFChanges; keeping that
                // nesting order elsewhere stops two threads from each waiting on the other's lock.
                lock (LockerCFChanges)
                {
                    //oflagowane zmiany
                    while ((CFChanges.Count > 0) && (CFChanges[0].CardFile == CardFiles.Vehicle || CFChanges[0].CardFile == CardFiles.Routes))
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheVehicles)
                            {
                                int idx =
                                    CacheVehicles.Vehicles.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdMeasureObject);
                                if (idx >= 0)
                                {
                                    CacheVehicles.Vehicles.RemoveAt(idx);
                                }
                            }
                        }

                        // CheckChanges sends LastCFChangeTime when the queue is empty, so
                        // advancing it marks the popped changes as done.
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }
                lock (LockerCacheVehicles)
                {
                    CacheVehicles.Write(CacheDirClient);
                }
                // Persists the marker through the parameter-store callback from Initialize, under
                // a per-client key (ClientID plus a suffix), passed by ref as the delegate
                // requires.
                var _tmp = LastCFChangeTime.ToString();
                LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Write, ref _tmp);
                if (newVehicles)
                    TimeoutUpdateVehiclesAccess.SetNow();
            }

            return true;
        }

        /// <summary>
        /// Like the UpdateVehicles wrapper, it passes a 15 second starting limit and does not use
        /// the value that comes back.
        /// </summary>
        private static bool UpdateVehiclesAccess(bool forceNow)
        {
            int timeout = 15;
            return UpdateVehiclesAccess(forceNow, ref timeout);
        }
    }
}
