/*
 * Keeps client-side caches in step with the server: devices, triggers, area tags and route targets
 * are patched from the shared card-file change queue CFChanges, alarm counts are re-fetched whole,
 * person photos and map images are downloaded one per call, and a worker loop serves queued user
 * requests. Each card-file updater acts only when the head of CFChanges belongs to its own card
 * file, so the queue is consumed strictly in order, one leading run of same-file entries per call.
 * The four card-file updaters share TimeoutUpdateCF and LastCFChangeTime, and each persists that
 * time under the same "{ClientID}_LastCFChangeTime" key. UpdateMapsQueues fills two priority
 * queues that UpdateMaps drains one download at a time. Where locks nest, LockerCFChanges is taken
 * first and the cache locker inside it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Torlafen.DataTypes;
using Galtavan.Requests;
using DataObjects;
using FentaTo.Log;
using AppsLibrary.Communication;
using Newtonsoft.Json.Linq;
using FentaTo;
using ModTypes = Torlafen.DataTypes.ModTypes;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr
    {
		#region Devices

        /// <summary>
        /// Returns false only when a server request fails or returns a non-Ok result; every skip or
        /// success path returns true. executeTimeSec goes in as the second SendRequest argument and
        /// comes back as the measured duration of the full-load request.
        /// </summary>
        private static bool UpdateDevices(bool forceNow, ref int executeTimeSec)
        {
            
            #region Cache valid and not force to check
            // Unforced calls inside the shared card-file interval do nothing and report success.
            if (!forceNow && !TimeoutUpdateCF.IsTimeout())
            {
                return true;
            }
            #endregion

            #region Have Changes
            bool haveChanges;
            lock (LockerCFChanges)
            {
                // Only the head entry is checked, so Devices changes queued behind another card
                // file's entries wait until that file's updater has consumed its run.
                haveChanges = (CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.Devices);
            }
            #endregion
            #region No Devices
            bool noDevices;
            lock (LockerCacheDevices)
            {
               noDevices = CacheDevices.Devices.Count == 0;               
            }
            #endregion
            #region Nothing to update
            // Nothing to do unless the queue head is a Devices change or a forced call finds the
            // cache empty. Because TimeoutUpdateCF is shared, SetNow here also restarts the wait
            // for the Triggers, AreaTags and RoutesTargets updaters.
            if (!haveChanges && !(noDevices && forceNow))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }
            #endregion
            // A forced full load takes precedence over pending changes, and this branch leaves
            // every CFChanges entry in place for a later call.
            if (noDevices && forceNow)
            {
                DevicesListRequest devicesListRequest = new DevicesListRequest();

                DateTime exeStart = DateTime.UtcNow;
                // The measured time replaces the input, rounded down to whole seconds plus one;
                // for example a 2.4 s request writes back 3.
                CommRequest response = CommRequestMgr.SendRequest(devicesListRequest, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - exeStart).TotalSeconds + 1;

                // On failure the cache and the change queue are left untouched.
                if (response== null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                {
                    return false;
                }
                
                lock (LockerCacheDevices)
                {
                    var devicesListReply = (DevicesListReply)response.AReply;
                    // Rechecked under the lock: if another thread filled the cache during the
                    // request, the reply is discarded, but the cache is still written to disk.
                    if (CacheDevices.Devices.Count == 0)
                    {
                        CacheDevices.Devices = devicesListReply.Devices;
                    }

                    // Devices are stored in CacheDirClient, the same directory used for area tags
                    // and route targets, while triggers go to CacheDirClientUser.
                    CacheDevices.Write(CacheDirClient);
                }

                return true;
            }
            else if (haveChanges)
            {
                #region GetDevicesRequest

                DevicesListRequest devicesListRequest = new DevicesListRequest();
                HashSet<int> listAdded = new HashSet<int>();

                lock (LockerCFChanges)
                {
                    // Scans only the leading run of Devices entries and stops at the first entry
                    // for another card file. Deletions are skipped and listAdded removes
                    // duplicates; for example [Dev 5 mod, Dev 5 mod, Dev 7 del, Trig 2] requests
                    // IDs [5] only.
                    for (int i = 0; (i < CFChanges.Count) && (CFChanges[i].CardFile == Torlafen.DataTypes.CardFiles.Devices); i++)
                    {
                        if ((CFChanges[i].Operation != (byte)ModTypes.DelRecord) && (!listAdded.Contains(CFChanges[i].IdRecord)))
                        {
                            devicesListRequest.IDs.Add(CFChanges[i].IdRecord);
                            listAdded.Add(CFChanges[i].IdRecord);
                        }
                    }
                }
                #endregion
                #region Read Devices
                // When the run holds only deletions, no request is sent and processing goes
                // straight to removing entries.
                if (devicesListRequest.IDs.Count > 0)
                {
                    CommRequest response = CommRequestMgr.SendRequest(devicesListRequest);
                    // Returning before the queue is touched means the same run is collected and
                    // requested again on a later call.
                    if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                    {
                        return false;
                    }
                    
                    lock (LockerCacheDevices)
                    {
                        var devicesListReply = (DevicesListReply)response.AReply;
                        foreach (var device in devicesListReply.Devices)
                        {
                            // Upsert by IdDevice: an existing entry is replaced in place and an
                            // unknown one is appended.
                            int index = CacheDevices.Devices.FindIndex(i1 => device.IdDevice == i1.IdDevice);
                            if (index < 0)
                            {
                                CacheDevices.Devices.Add(device);
                            }
                            else
                            {
                                CacheDevices.Devices[index] = device;
                            }
                        }
                    }
                }
                #endregion


                #region Process changes
                // Second pass over the queue: deletions are applied after the upserts above, so a
                // record that was modified and then deleted within one run ends up removed. The
                // cache lock is nested inside the queue lock.
                lock (LockerCFChanges)
                {
                    while ((CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.Devices))
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheDevices)
                            {
                                int index = CacheDevices.Devices.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdDevice);
                                if (index >= 0)
                                {
                                    CacheDevices.Devices.RemoveAt(index);
                                }
                            }


                        }
                        // After the loop this holds the LastChange of the last entry consumed.
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }



                lock (LockerCacheDevices)
                {
                    #region Store
                    CacheDevices.Write(CacheDirClient);
                    #endregion
                }



                string lastCFChange = LastCFChangeTime.ToString();
                // The timestamp is saved in its default string form under a per-client key; it
                // goes by ref because LocalParamStoreFN takes the value that way for a Write
                // operation too.
                LocalParamStoreFN($"{ClientID}_LastCFChangeTime", ELocalParamOeration.Write, ref lastCFChange);



                #endregion
            }

            return true;
        }

        #endregion
        #region Alarms

        /// <summary>
        /// Convenience overload that starts from a 15-second value and discards the measured
        /// duration written back.
        /// </summary>
        private static bool UpdateAlarmsCnt(bool forceNow)
        {
            int timeOutSec = 15;
            return (UpdateAlarmsCnt(forceNow, ref timeOutSec));
        }
        /// <summary>
        /// Unlike the card-file updaters, this replaces the whole alarm count on every run rather
        /// than applying changes.
        /// </summary>
        private static bool UpdateAlarmsCnt(bool forceNow, ref int executeTimeSec)
        {
            #region Cache valid
            // Gated by its own TimeoutAlarmsCnt, independent of the card-file timeout.
            if (!forceNow && !TimeoutAlarmsCnt.IsTimeout())
            {
                return true;
            }
            #endregion

            AlarmsCountRequest alarmsCountRequest = new AlarmsCountRequest();

            DateTime exeStart = DateTime.UtcNow;
            CommRequest response = CommRequestMgr.SendRequest(alarmsCountRequest, executeTimeSec);
            // Same timing rule as UpdateDevices: whole elapsed seconds plus one are written back.
            executeTimeSec = (int)(DateTime.UtcNow - exeStart).TotalSeconds + 1;

            // A null response and a non-Ok result are logged separately; in both cases the
            // previous cached count is kept.
            if (response == null)
            {
                Logs.Log(Logs.LogLevel.Error, "UpdateAlarmsCnt() ERROR: CommRequest is null");
                return false;
            }

            if (response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
            {
                Logs.Log(Logs.LogLevel.Error, "UpdateAlarmsCnt() ERROR: reqResult:{0} code:{1} ", response.RequestResult, response.ResultCode);
                return false;
            }
            

            lock (LockerCacheAlarmsCnt)
            {
                var alarmsCountReply = (AlarmsCountReply)response.AReply;
                // The cache holds a clone of the reply rather than the reply object itself.
                CacheAlarmsCnt.Reply = alarmsCountReply.Clone();
            }

            return true;
        }

        #endregion
        #region Images

        /// <summary>
        /// Downloads at most one missing person photo per call and returns true whether or not a
        /// download happened.
        /// </summary>
        private static bool UpdateImages(bool forceNow)
        {
            #region Cache valid
            if (!forceNow && !TimeoutImages.IsTimeout())
            {
                return true;
            }
            #endregion
            #region Save Images - save max 1 image per call

            // Persons are copied under the lock so the download below runs without holding
            // LockerCachePersons; the empty list created first is simply replaced.
            List<Person> persons = new List<Person>();
            lock (LockerCachePersons)
            {
                 persons = CachePersons.Copy();
            }
            

            foreach (Person person in persons)
            {
                // Picks the first person who has a photo that CacheImages does not yet hold. Both
                // outcomes break the loop, so a failed download ends this pass and the same person
                // is tried first on the next call.
                if (person.HavePhoto && (!CacheImages.CheckDriverPhoto(person.IdPerson)))

                {
                    Logs.Log(Logs.LogLevel.Debug, "Trying download Image for: PersonId:{0} ", person.IdPerson);

                    var photoBytes = DownloadPhoto(person.IdPerson);
                    if (photoBytes == null)
                    {
                        break;
                    }
                    Logs.Log(Logs.LogLevel.Debug, "CacheImages.SetDriverPhoto <ok> for: PersonId:{0} ", person.IdPerson);

                    CacheImages.SetDriverPhoto(person.IdPerson, photoBytes);
                    break;
                }
            }


                #endregion

                return true;
        }

        #endregion

        #region Maps

        /// <summary>
        /// Refills two map-position queues: MapQueue1P takes area midpoints, and MapQueue2P takes
        /// alarm positions and route stop points.
        /// </summary>
        private static void UpdateMapsQueues(bool forceNow)
        {
            #region Cache valid

            // Gated by TimeoutMapsQueues unless forced; nothing in this method resets that
            // timeout.
            if (!forceNow && !TimeoutMapsQueues.IsTimeout())
            {
                return;
            }
            #endregion

            // A queue is rebuilt only once fully drained, so repeated calls do not stack
            // duplicates. A rebuild adds every position again, including ones already cached, and
            // UpdateMaps skips those.
            if (MapQueue1P.Count == 0)
            {
                lock (LockerCacheAreas)
                {
                    foreach (var osmParam in CacheAreas.Areas)
                    {
                        if (osmParam.Points != null && osmParam.Points.Count > 0)
                        {
                            // Areas whose midpoint cannot be computed are skipped.
                            if (osmParam.GetMidPoint(out double latitude, out double longitude))
                            {
                                CachedMapInfo cachedMapInfo = new CachedMapInfo(latitude, longitude);
                                // Positions that CachedMapInfo reports as null are not queued.
                                if (!cachedMapInfo.IsNull())
                                {
                                    MapQueue1P.Enqueue(cachedMapInfo);
                                }
								
							}
                        }

                    }
                }
            }

            if (MapQueue2P.Count == 0)
            {
                // LockerAlarmsList is held while the Area, Alerts and Notice alarm lists are read
                // in that order, all feeding the lower-priority queue.
                lock (LockerAlarmsList)
                {
                    foreach (var alarmObj in GetAlarmList(AlarmUserType.Area).Alarms)
                    {
                        CachedMapInfo cachedMapInfo = new CachedMapInfo(alarmObj.Latitude, alarmObj.Longitude);
                        if (!cachedMapInfo.IsNull())
                        {
                            MapQueue2P.Enqueue(cachedMapInfo);
                        }
                    }

                    foreach (var alarmObj in GetAlarmList(AlarmUserType.Alerts).Alarms)
                    {
                        CachedMapInfo cachedMapInfo = new CachedMapInfo(alarmObj.Latitude, alarmObj.Longitude);
                        if (!cachedMapInfo.IsNull())
                        {
                            MapQueue2P.Enqueue(cachedMapInfo);
                        }
                    }

                    foreach (var alarmObj in GetAlarmList(AlarmUserType.Notice).Alarms)
                    {
                        CachedMapInfo cachedMapInfo = new CachedMapInfo(alarmObj.Latitude, alarmObj.Longitude);
                        if (!cachedMapInfo.IsNull())
                        {
                            MapQueue2P.Enqueue(cachedMapInfo);
                        }
                    }
                }

                lock (LockerCachePersons)
                {
                    foreach (Person person in CachePersons.Persons)
                    {
                        // Each person's stored routes are read from CacheDirClient under
                        // LockerCacheRoutes, nested inside LockerCachePersons.
                        CObjRoutesPerson cObjRoutesPerson = new CObjRoutesPerson(person.IdPerson, person.RFID);
                        lock (LockerCacheRoutes)
                        {
                            cObjRoutesPerson.Read(CacheDirClient);
                        }

                        foreach (RouteSegment routeSegment in cObjRoutesPerson.Routes)
                        {
                            // Only the stop coordinates of each route segment are queued.
                            CachedMapInfo cachedMapInfo = new CachedMapInfo(routeSegment.LatitudeStop, routeSegment.LongitudeStop);

                            if (!cachedMapInfo.IsNull())
                            {
                                MapQueue2P.Enqueue(cachedMapInfo);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends at most one map image request per call; unlike the other updaters there is no
        /// force flag, so it runs only after TimeoutMaps has elapsed.
        /// </summary>
        private static void UpdateMaps()
        {
            #region Cache valid

            if (!TimeoutMaps.IsTimeout())
            {
                return;
            }
            #endregion

            CachedMapInfo cachedMapInfoToDownload = null;

            
            // Dequeues until an uncached position turns up, discarding cached ones along the way;
            // for example Q1=[cached A, uncached B, C] drops A, picks B and leaves C. MapQueue2P
            // is read only when MapQueue1P yields nothing.
            while ((MapQueue1P.Count > 0) && (cachedMapInfoToDownload == null))
            {
                var mapInfo = MapQueue1P.Dequeue();
                if (CacheMaps.IsMapCached(mapInfo) == false)
                {
                    cachedMapInfoToDownload = mapInfo;
                }
            }

            while ((cachedMapInfoToDownload == null) && (MapQueue2P.Count > 0))
            {
                var mapInfo = MapQueue2P.Dequeue();
                if (CacheMaps.IsMapCached(mapInfo) == false)
                {
                    cachedMapInfoToDownload = mapInfo;
                }
            }
            // The chosen position has already been dequeued, so if the request fails it is not
            // retried until the queues are rebuilt.
            if (cachedMapInfoToDownload != null)
            {
                // Image size and zoom come from CacheImages settings, cast down to the short and
                // byte fields of the request.
                CommRequest mapImageCommRequest = CommRequestMgr.SendRequest(
                    new MapImageRequest
                    {
                        Latitude = cachedMapInfoToDownload.Latitude,
                        Longitude = cachedMapInfoToDownload.Longitude,
                        Width = (short)CacheImages.BigMapWidth,
                        Height = (short)CacheImages.BigMapHeight,
                        Zoom = (byte)CacheImages.MapZoom
                    }) ; 
                // A missing response or reply ends the call silently, with nothing cached and
                // nothing logged.
                if (mapImageCommRequest == null || mapImageCommRequest.AReply == null)
                {
                    return;
                }
                {
                    if (mapImageCommRequest.RequestResult != ReqResult.Ok
                   || mapImageCommRequest.ResultCode != ResultCodes.Ok)
                    {
                        return;
                    }
                }

                MapImageReply mapImageReply = (MapImageReply)mapImageCommRequest.AReply;
                // The map is cached under the requested position, which is what IsMapCached checks
                // on later passes.
                CacheMaps.AddMap(cachedMapInfoToDownload, mapImageReply.Map);

            } 
        }

        #endregion
        #region Triggers
        /// <summary>
        /// Convenience overload that starts from a 15-second value and discards the measured
        /// duration written back.
        /// </summary>
        private static bool UpdateTriggers(bool forceNow)
        {
            int timeOutSec = 15;
            return (UpdateTriggers(forceNow, ref timeOutSec));
        }
        /// <summary>
        /// Same flow as UpdateDevices, for the Triggers card file keyed by IdTrigger, with the
        /// cache written to CacheDirClientUser instead of CacheDirClient.
        /// </summary>
        private static bool UpdateTriggers(bool forceNow, ref int executeTimeSec)
        {
            #region Cache valid and not force to check
            // Shares TimeoutUpdateCF with the other card-file updaters, so a SetNow from any of
            // them also delays this check.
            if (!forceNow && !TimeoutUpdateCF.IsTimeout())
            {
                return true;
            }
            #endregion

            #region Have Changes

            bool haveChanges;
            lock (LockerCFChanges)
            {
                // Acts only when Triggers entries are at the head of the shared queue.
                haveChanges = (CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.Triggers);
            }
            #endregion
            #region No Triggers

            bool noTriggers;
            lock (LockerCacheTriggers)
            {
                noTriggers = CacheTriggers.Trigers.Count == 0;
            }
            #endregion
            #region Nothing to update
            // Nothing to do unless Triggers changes are at the head or a forced call finds the
            // cache empty; the shared timeout is restarted.
            if (!haveChanges && !(noTriggers && forceNow))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }
            #endregion
            // A forced call on an empty cache reloads every trigger and leaves CFChanges
            // untouched.
            if (noTriggers && forceNow)
            {
                TriggersListRequest triggersListRequest = new TriggersListRequest();
                DateTime exeStart = DateTime.UtcNow;
                CommRequest response = CommRequestMgr.SendRequest(triggersListRequest, executeTimeSec);
                // Same timing rule: whole elapsed seconds plus one are written back.
                executeTimeSec = (int)(DateTime.UtcNow - exeStart).TotalSeconds + 1;

                if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                {
                    // Only a non-null failed response is logged; a null response returns false
                    // without a log entry.
                    if (response != null)
                    {
                        Logs.Log(Logs.LogLevel.Error, "TriggersListRequest ERROR: reqResult:{0} code:{1} ", response.RequestResult, response.ResultCode);
                    }
                    return false;
                } 
                    
                lock (LockerCacheTriggers)
                {
                    var triggersListReply = (TriggersListReply)response.AReply;

                    // The reply is wrapped in a new CObjTriggers, which replaces the cache only if
                    // it is still empty under the lock; otherwise the existing cache is written
                    // back unchanged.
                    CObjTriggers cObjTriggers = new CObjTriggers();
                    cObjTriggers.Trigers = triggersListReply.Trigers;

                    if (CacheTriggers.Trigers.Count == 0)
                    {
                        CacheTriggers = cObjTriggers;
                    }

                    CacheTriggers.Write(CacheDirClientUser);
                    // Logs the stored count at Error level after the file is written.
                    Logs.Log(Logs.LogLevel.Error, "SendRequest-TriggersListRequest and Write to file - count:{0}", CacheTriggers.Trigers.Count);
                }

                return true;
            }

            else if (haveChanges)
            {
                #region GetTriggersRequest
                TriggersListRequest triggersListRequest = new TriggersListRequest();
                HashSet<int> listAdded = new HashSet<int>();
                lock (LockerCFChanges)
                {
                    // Collects the leading run of Triggers entries; deletions are skipped and
                    // duplicate IDs are requested once.
                    for (int i = 0; (i < CFChanges.Count) && (CFChanges[i].CardFile == Torlafen.DataTypes.CardFiles.Triggers); i++)
                    {
                        if ((CFChanges[i].Operation != (byte)ModTypes.DelRecord) && (!listAdded.Contains(CFChanges[i].IdRecord)))
                        {
                            triggersListRequest.IDs.Add(CFChanges[i].IdRecord);
                            listAdded.Add(CFChanges[i].IdRecord);
                        }
                    }
                }
                #endregion
                #region Read Triggers

                // A run made only of deletions sends no request.
                if (triggersListRequest.IDs.Count > 0)
                {
                    CommRequest response = CommRequestMgr.SendRequest(triggersListRequest);

                    // Failure returns before any entries are removed, so the run is retried on a
                    // later call.
                    if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                    {
                        return false;
                    }

                    lock (LockerCacheTriggers)
                    {
                        var triggersListReply = (TriggersListReply)response.AReply;
                        foreach (var triger in triggersListReply.Trigers)
                        {
                            // Upsert by IdTrigger: an existing entry is replaced in place and an
                            // unknown one is appended.
                            int index = CacheTriggers.Trigers.FindIndex(i1 => triger.IdTrigger == i1.IdTrigger);
                            if (index < 0)
                            {
                                CacheTriggers.Trigers.Add(triger);
                                Logs.Log(Logs.LogLevel.Debug, "UpdateTriggers() - add triger :{0}", triger.IdTrigger);

                            }
                            else
                            {
                                Logs.Log(Logs.LogLevel.Debug, "UpdateTriggers() - something  modified in triger :{0}", triger.IdTrigger);
                                CacheTriggers.Trigers[index] = triger;
                            }
                        }
                    }
                }
                #endregion
                #region Process changes
                lock (LockerCFChanges)
                {
                    // Applies deletions after the upserts, then drops each consumed entry from the
                    // front of the queue, with the cache lock nested inside the queue lock.
                    while ((CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.Triggers))
                    {
                        
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheTriggers)
                            {
                                int index = CacheTriggers.Trigers.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdTrigger);
                                if (index >= 0)
                                {
                                    Logs.Log(Logs.LogLevel.Debug, "UpdateTriggers() - delete triger :{0}  ", CFChanges[0].IdRecord);
                                    CacheTriggers.Trigers.RemoveAt(index);
                                }
                            }
                        }
                        // Left at the LastChange of the last consumed entry.
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);

                    }
                }

                lock (LockerCacheTriggers)
                {
                    // Triggers are stored per user in CacheDirClientUser.
                    CacheTriggers.Write(CacheDirClientUser);
                }


                string lastCFChange = LastCFChangeTime.ToString();
                // Written under the same per-client key the other card-file updaters use.
                LocalParamStoreFN($"{ClientID}_LastCFChangeTime", ELocalParamOeration.Write, ref lastCFChange);

                #endregion
            }

            return true;
        }

        /// <summary>
        /// Empties the trigger cache so that a later forced UpdateTriggers sees an empty cache and
        /// takes the full-reload path.
        /// </summary>
        private static void LoadNewUserTrrigersCache()
        {

            lock (LockerCacheTriggers)
            {
                Logs.Log(Logs.LogLevel.Error, "LoadNewUserTrrigersCache()");
                // The old list is cleared before the object is replaced, so code still holding a
                // reference to the old Trigers list also sees it empty.
                CacheTriggers.Trigers.Clear();
                CacheTriggers = new CObjTriggers();
            }

        }
        #endregion

        #region AreaTags

        private static bool UpdateAreaTags(bool forceNow)
        {
            int timeOutSec = 15;
            return (UpdateAreaTags(forceNow, ref timeOutSec));
        }
        /// <summary>
        /// Same flow as UpdateDevices, for the AreaTags card file keyed by IdTag, stored in
        /// CacheDirClient.
        /// </summary>
        private static bool UpdateAreaTags(bool forceNow, ref int executeTimeSec)
        {
            #region Cache valid and not force to check
            // Shares TimeoutUpdateCF with the other card-file updaters.
            if (!forceNow && !TimeoutUpdateCF.IsTimeout())
            {
                return true;
            }
            #endregion
            #region Have Changes
            bool haveChanges;
            lock (LockerCFChanges)
            {
                haveChanges = (CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.AreaTags);
            }
            #endregion
            #region No AreaTags
            bool noAreaTags;
            lock (LockerCacheAreaTags)
            {
                noAreaTags = CacheAreaTags.AreaTags.Count == 0;
            }
            #endregion
            #region Nothing to update
            // Nothing to do unless AreaTags changes are at the head or a forced call finds the
            // cache empty; the shared timeout is restarted.
            if (!haveChanges && !(noAreaTags && forceNow))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }
            #endregion
            if (noAreaTags && forceNow)
            {
                AreaTagsListRequest areaTagsListRequest = new AreaTagsListRequest();

                DateTime exeStart = DateTime.UtcNow;
                CommRequest response = CommRequestMgr.SendRequest(areaTagsListRequest, executeTimeSec);
                // Same timing rule: whole elapsed seconds plus one are written back.
                executeTimeSec = (int)(DateTime.UtcNow - exeStart).TotalSeconds + 1;

                if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                {
                    return false;
                }

                lock (LockerCacheAreaTags)
                {
                    var areaTagsListReply = (AreaTagsListReply)response.AReply;
                    // Rechecked under the lock; if the cache was filled meanwhile, the reply is
                    // discarded but the cache is still written.
                    if (CacheAreaTags.AreaTags.Count == 0)
                    {
                        CacheAreaTags.AreaTags = areaTagsListReply.AreaTags;
                    }

                    CacheAreaTags.Write(CacheDirClient);
                }

                return true;
            }
            else if (haveChanges)
            {
                #region GetAreaTagsRequest

                AreaTagsListRequest areaTagsListRequest = new AreaTagsListRequest();
                HashSet<int> listAdded = new HashSet<int>();

                lock (LockerCFChanges)
                {
                    // Collects the leading run of AreaTags entries; deletions are skipped and
                    // duplicate IDs are requested once.
                    for (int i = 0; (i < CFChanges.Count) && (CFChanges[i].CardFile == Torlafen.DataTypes.CardFiles.AreaTags); i++)
                    {
                        if ((CFChanges[i].Operation != (byte)ModTypes.DelRecord) && (!listAdded.Contains(CFChanges[i].IdRecord)))
                        {
                            areaTagsListRequest.IDs.Add(CFChanges[i].IdRecord);
                            listAdded.Add(CFChanges[i].IdRecord);
                        }
                    }
                }
                #endregion
                #region Read AreaTags
                if (areaTagsListRequest.IDs.Count > 0)
                {
                    CommRequest response = CommRequestMgr.SendRequest(areaTagsListRequest);

                    // Failure returns before any entries are removed, so the run is retried on a
                    // later call.
                    if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                    {
                        return false;
                    }

                    lock (LockerCacheAreaTags)
                    {
                        var areaTagsListReply = (AreaTagsListReply)response.AReply;
                        foreach (var areaTag in areaTagsListReply.AreaTags)
                        {
                            // Upsert by IdTag: an existing entry is replaced in place and an
                            // unknown one is appended.
                            int index = CacheAreaTags.AreaTags.FindIndex(i1 => areaTag.IdTag == i1.IdTag);
                            if (index < 0)
                            {
                                CacheAreaTags.AreaTags.Add(areaTag);
                            }
                            else
                            {
                                CacheAreaTags.AreaTags[index] = areaTag;
                            }
                        }
                    }
                }
                #endregion


                #region Process changes
                lock (LockerCFChanges)
                {
                    // Applies deletions after the upserts and consumes the run from the queue
                    // front, with the cache lock nested inside the queue lock.
                    while ((CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.AreaTags))
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheAreaTags)
                            {
                                int index = CacheAreaTags.AreaTags.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdTag);
                                if (index >= 0)
                                {
                                    CacheAreaTags.AreaTags.RemoveAt(index);
                                }
                            }


                        }
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }


                lock (LockerCacheAreaTags)
                {
                    #region Store
                    CacheAreaTags.Write(CacheDirClient);
                    #endregion
                }


                string lastCFChange = LastCFChangeTime.ToString();
                // Written under the same per-client key the other card-file updaters use.
                LocalParamStoreFN($"{ClientID}_LastCFChangeTime", ELocalParamOeration.Write, ref lastCFChange);


                #endregion
            }

            return true;
        }

        #endregion
        #region RoutesTargets

        /// <summary>
        /// Convenience overload that starts from a 15-second value and discards the measured
        /// duration written back.
        /// </summary>
        private static bool UpdateRoutestsTargets(bool forceNow)
        {
            int timeOutSec = 15;
            return (UpdateRoutestsTargets(forceNow, ref timeOutSec));
        }
        /// <summary>
        /// Same flow as UpdateDevices, for the RoutesTargets card file keyed by IdRoutesTarget,
        /// stored in CacheDirClient.
        /// </summary>
        private static bool UpdateRoutestsTargets(bool forceNow, ref int executeTimeSec)
        {
            #region Cache valid and not force to check
            if (!forceNow && !TimeoutUpdateCF.IsTimeout())
            {
                return true;
            }
            #endregion
            #region Have Changes
            bool haveChanges;
            lock (LockerCFChanges)
            {
                haveChanges = (CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.RoutesTargets);
            }
            #endregion
            #region No RoutesTargets
            bool noRoutesTargets;
            lock (LockerCacheRoutesTargets)
            {
                noRoutesTargets = CacheRoutesTargets.RoutesTargets.Count == 0;
            }
            #endregion
            #region Nothing to update
            // Nothing to do unless RoutesTargets changes are at the head or a forced call finds
            // the cache empty; the shared timeout is restarted.
            if (!haveChanges && !(noRoutesTargets && forceNow))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }
            #endregion
            if (noRoutesTargets && forceNow)
            {
                RoutesTargetsListRequest routesTargetsListRequest = new RoutesTargetsListRequest();

                DateTime exeStart = DateTime.UtcNow;
                CommRequest response = CommRequestMgr.SendRequest(routesTargetsListRequest, executeTimeSec);
                // Same timing rule: whole elapsed seconds plus one are written back.
                executeTimeSec = (int)(DateTime.UtcNow - exeStart).TotalSeconds + 1;

                if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                {
                    return false;
                }

                lock (LockerCacheRoutesTargets)
                {
                    var routesTargetsListReply = (RoutesTargetsListReply)response.AReply;
                    // Rechecked under the lock; a cache filled meanwhile keeps its content and the
                    // reply is discarded.
                    if (CacheRoutesTargets.RoutesTargets.Count == 0)
                    {
                        CacheRoutesTargets.RoutesTargets = routesTargetsListReply.RoutesTargets;
                    }

                    CacheRoutesTargets.Write(CacheDirClient);
                }

                return true;
            }
            else if (haveChanges)
            {
                #region GetRoutesTargetsRequest

                RoutesTargetsListRequest routesTargetsListRequest = new RoutesTargetsListRequest();
                HashSet<int> listAdded = new HashSet<int>();

                lock (LockerCFChanges)
                {
                    // Collects the leading run of RoutesTargets entries; deletions are skipped and
                    // duplicate IDs are requested once.
                    for (int i = 0; (i < CFChanges.Count) && (CFChanges[i].CardFile == Torlafen.DataTypes.CardFiles.RoutesTargets); i++)
                    {
                        if ((CFChanges[i].Operation != (byte)ModTypes.DelRecord) && (!listAdded.Contains(CFChanges[i].IdRecord)))
                        {
                            routesTargetsListRequest.IDs.Add(CFChanges[i].IdRecord);
                            listAdded.Add(CFChanges[i].IdRecord);
                        }
                    }
                }
                #endregion
                #region Read RoutesTargets
                if (routesTargetsListRequest.IDs.Count > 0)
                {
                    CommRequest response = CommRequestMgr.SendRequest(routesTargetsListRequest);

                    // Failure returns before any entries are removed, so the run is retried on a
                    // later call.
                    if (response == null || response.RequestResult != ReqResult.Ok || response.ResultCode != ResultCodes.Ok)
                    {
                        return false;
                    }

                    lock (LockerCacheRoutesTargets)
                    {
                        var routesTargetsListReply = (RoutesTargetsListReply)response.AReply;
                        foreach (var routesTarget in routesTargetsListReply.RoutesTargets)
                        {
                            // Upsert by IdRoutesTarget: an existing entry is replaced in place and
                            // an unknown one is appended.
                            int index = CacheRoutesTargets.RoutesTargets.FindIndex(i1 => routesTarget.IdRoutesTarget == i1.IdRoutesTarget);
                            if (index < 0)
                            {
                                CacheRoutesTargets.RoutesTargets.Add(routesTarget);
                            }
                            else
                            {
                                CacheRoutesTargets.RoutesTargets[index] = routesTarget;
                            }
                        }
                    }
                }
                #endregion


                #region Process changes
                lock (LockerCFChanges)
                {
                    // Applies deletions after the upserts and consumes the run from the queue
                    // front, with the cache lock nested inside the queue lock.
                    while ((CFChanges.Count > 0) && (CFChanges[0].CardFile == Torlafen.DataTypes.CardFiles.RoutesTargets))
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheRoutesTargets)
                            {
                                int index = CacheRoutesTargets.RoutesTargets.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdRoutesTarget);
                                if (index >= 0)
                                {
                                    CacheRoutesTargets.RoutesTargets.RemoveAt(index);
                                }
                            }


                        }
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }


                lock (LockerCacheRoutesTargets)
                {
                    #region Store
                    CacheRoutesTargets.Write(CacheDirClient);
                    #endregion
                }


                string lastCFChange = LastCFChangeTime.ToString();
                // Written under the same per-client key the other card-file updaters use.
                LocalParamStoreFN($"{ClientID}_LastCFChangeTime", ELocalParamOeration.Write, ref lastCFChange);


                #endregion
            }

            return true;
        }

        #endregion

        #region UserThreadFN

        /// <summary>
        /// Worker loop that drops timed-out user requests and then serves the rest, polling every
        /// 10 ms until UserThreadStop is set. An exception in one pass is logged and the loop
        /// goes on, and UserThreadStoped is set either way so a waiting caller can finish.
        /// </summary>
        private static void UserThreadFN()
        {
            try
            {
                // The stop flag is cleared on entry, so only a stop set after this point ends the
                // loop.
                UserThreadStop = false;
                while (!UserThreadStop)
                {
                    try
                    {
                        // Timed-out requests are removed first so this pass does not serve them.
                        RemoveTimeoutUserRequests();
                        ProcessUserRequests();
                    }
                    catch (Exception ex)
                    {
                        Logs.Log(Logs.LogLevel.Error, "UserThreadFN() ERROR: {0}", ex);
                    }
                    // The 10 ms pause runs after every pass, including one that threw, so a
                    // repeating error cannot spin the loop.
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                Logs.Log(Logs.LogLevel.Error, "UserThreadFN() ERROR: {0}", ex);
            }
            // Placed after the outer try so it is reached whether the loop ended normally or
            // through an exception.
            UserThreadStoped = true;
        }

        /// <summary>
        /// Appends to UserRequests while holding URLocker, so concurrent callers do not modify the
        /// list at the same time.
        /// </summary>
        private static void AddUserRequest(CacheRequest req)
        {
            lock (URLocker)
            {
                UserRequests.Add(req);
            }
        }
        #endregion
    }
}
