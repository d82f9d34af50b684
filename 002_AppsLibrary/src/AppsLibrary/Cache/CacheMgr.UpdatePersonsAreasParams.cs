/*
 * Refreshes the static in-memory caches of CacheMgr from server requests: access ID lists for
 * vehicles, persons and org units, vehicle status, and the person, area, org unit, parameter and
 * device lists. Each update is skipped until its Timeout object reports a timeout, unless forceNow
 * is set. Persons, areas, org units and parameters share TimeoutUpdateCF and the CFChanges queue.
 * Each acts only when the head entry belongs to its own card file, and it consumes the leading run
 * of such entries. Changed caches are written to CacheDirClient, and LastCFChangeTime is stored
 * through LocalParamStoreFN so the change position is kept. A reply counts as successful only when
 * cReq is non-null and both RequestResult and ResultCode are Ok.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torlafen.DataTypes;
using Galtavan.Requests;
using AppsLibrary.Communication;
using DataObjects;
using FentaTo.Log;
using Log = FentaTo.Log;
using FentaTo;
using ModTypes = Torlafen.DataTypes.ModTypes;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr
    {
        #region Check of ACL for Vehicles

        /// <summary>
        /// Check if user has access to the Vehicle.
        /// </summary>
        /// <param name="forceNow">Check ignoring TimeOut, so with information from server</param>
        private static bool UpdateVehiclesAccess(bool forceNow, ref int executeTimeSec)
        {
            // When the timeout has not elapsed and the call is not forced, there is nothing to do,
            // so the method returns true as success rather than false.
            if (forceNow == false && TimeoutUpdateVehiclesAccess.IsTimeout() == false)
                return true;

            VehicleUserListRequest req = new VehicleUserListRequest();
            DateTime dtStart = DateTime.UtcNow;
            CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
            // executeTimeSec is passed in to SendRequest and then overwritten with the measured
            // elapsed time, rounded down to whole seconds plus one. For example, a request taking
            // 2.7 s gives (int)2.7 + 1 = 3, which the caller sees through the ref parameter.
            executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;
            
            if (cReq != null && cReq.RequestResult == ReqResult.Ok && cReq.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                lock (LockerCacheVehicles)
                {
                    // The whole ID list from the reply replaces the cached one under
                    // LockerCacheVehicles. A failed request leaves the previous list in place and
                    // returns false.
                    CacheVehiclesAccess = ((VehicleUserListReply)cReq.AReply).IDs;
                    Log.Logs.Log(Log.Logs.LogLevel.Debug, "UpdateVehiclesAccess count:{0}", CacheVehiclesAccess.Count);
                }
                return true;
            }

            return false;
        }
        #endregion
        //----------------------------------------------------------------
        #region Status Methods

        // Update InMemory cache
        private static void UpdateStatus(bool forceNow)
        {
            // Status is per vehicle. The vehicle id comes from the cache itself, so some other
            // code must set CacheStatus.IdVehicle before any request is sent.
            if (forceNow == false && TimeoutUpdateStatus.IsTimeout() == false)
                return;

            
            int idVehicle = -1;
            lock (LockerCacheStatus)
            {
                // The id is copied under the lock so the request and the later comparison use one
                // consistent value, even if CacheStatus is replaced meanwhile.
                idVehicle = CacheStatus.IdVehicle;
            }

            {
                StatusRequest req = new StatusRequest();
                req.IdVehicle = idVehicle;

                // A non-positive id means no vehicle is selected. No request is sent, and the
                // cached status and result code stay as they are.
                if(req.IdVehicle <= 0)
                {
                    Logs.Log(Logs.LogLevel.Debug, @" No Send Request to API because idVehicle <= 0.    UpdateStatus({0}) dla:  idVehicle:{1}", forceNow.ToString(), idVehicle);
                    return;
                }

                Logs.Log(Logs.LogLevel.Debug, @"###$ Send Request to API.    UpdateStatus({0}) dla:  idVehicle:{1}", forceNow.ToString(), idVehicle);
                CommRequest cReq = CommRequestMgr.SendRequest(req);
                if(cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                {
                    lock (LockerCacheStatus)
                    {
                        // If the cached status now belongs to another vehicle, it is replaced by
                        // an empty status for the requested vehicle. This keeps a failure code
                        // from being attached to a different vehicle's data.
                        if (CacheStatus.IdVehicle != idVehicle && idVehicle > 0)
                        {
                            CacheStatus = new CObjStatus();
                            CacheStatus.IdVehicle = idVehicle;
                        }
                        // With a null cReq there is no result code to record, so the previous
                        // ResultCode stays and only a log entry is written.
                        if (cReq != null)
                            CacheStatus.ResultCode = cReq.ResultCode;
                        else
                            Logs.Log(Logs.LogLevel.Debug, @"UpdateStatus() - Błąd pobierania statusu:  CommRequest cReq == null");

                    }
                    Logs.Log(Logs.LogLevel.Debug, @"UpdateStatus() - Błąd pobierania statusu: {0}", CacheStatus.ResultCode.ToString());
                    return;
                }
                else if (cReq != null && cReq.RequestResult == ReqResult.Ok && cReq.ResultCode == Galtavan.Requests.ResultCodes.Ok)
                {
                    lock (LockerCacheStatus)
                    {
                        // On success, the status, the Ok code and the vehicle id are set together
                        // under the lock so readers never see a mixed state.
                        StatusReply ar = (StatusReply)cReq.AReply;
                        CacheStatus.ResultCode = ResultCodes.Ok;
                        CacheStatus.Status = ar;
                        CacheStatus.IdVehicle = idVehicle;
                        Logs.Log(Logs.LogLevel.Debug, @"###$ Reply from API. UpdateStatus()  Event sended. Status Pobrany: {0}", CacheStatus.Status.ToString());
                        // The refresh event is raised while LockerCacheStatus is still held.
                        // Handlers therefore run inside the lock, and a handler that waits on
                        // another thread taking this lock would block.
                        OnStatusRefreshEvent(idVehicle);
                    }
                   
                }
                
            }
            
        }

        private static void UpdateStatusVehicles(bool forceNow)
        {
            if (forceNow == false && TimeoutUpdateStatusVehicles.IsTimeout() == false)
                return;

            
            // The vehicles status request carries no parameters and returns the status list for
            // all vehicles as one reply.
            VehiclesStatusRequest req = new VehiclesStatusRequest( );
            CommRequest cReq = CommRequestMgr.SendRequest(req);
            if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
            {
                lock (LockerCacheStatusVehicles)
                {
                    // On failure the cache is replaced by a new empty object, so earlier vehicle
                    // statuses are dropped. The failing ResultCode is kept only when cReq is
                    // non-null.
                    CacheStatusVehicles = new CObjStatusVehicles();
                    if (cReq != null)
                        CacheStatusVehicles.ResultCode = cReq.ResultCode;
                }
                return;
            }
            else if (cReq != null && cReq.RequestResult == ReqResult.Ok && cReq.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                lock (LockerCacheStatusVehicles)
                {
                    VehiclesStatusReply ar = (VehiclesStatusReply)cReq.AReply;
                    
                    CacheStatusVehicles.ResultCode = ResultCodes.Ok;
                    CacheStatusVehicles.Vehicles = ar.Vehicles;
                }
                
                // After the first successful refresh, the timeout is switched to 10 seconds and
                // restarted. mFirstRefresh is cleared so this happens only once.
                if(mFirstRefresh)
                {
                    TimeoutUpdateStatusVehicles.ChangeTimeToOut(10, FentaTo.Timeout.ETimeUnit.SEC);
                    TimeoutUpdateStatusVehicles.Reset();
                    mFirstRefresh = false;

                }
                return;
            }
        }

        #endregion
        #region Persons methods
        /// <summary>
        /// Update all or one Person by API
        /// UpdateCache
        /// </summary>
        private static bool UpdatePersons(bool forceNow)
        {
            // 15 is the starting executeTimeSec for the ref overload. The measured time it writes
            // back is not used by this wrapper.
            int executeTimeSec = 15;
            return UpdatePersons(forceNow, ref executeTimeSec);
        }

        private static bool UpdatePersons(bool forceNow, ref int executeTimeSec)
        {
            // TimeoutUpdateCF is shared with the area, org unit and parameter updates, so any of
            // them can restart the common interval through SetNow.
            if (forceNow == false && TimeoutUpdateCF.IsTimeout() == false)
                return true;

            bool isPersonChange = false;
            lock (LockerCFChanges)
            {
                // Only the head of CFChanges is checked. A person change queued behind an entry
                // for another card file waits until that entry has been consumed by its own update
                // method.
                isPersonChange = CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Persons;
            }

            bool isEmpty;
            lock (LockerCachePersons)
            {
                isEmpty = CachePersons.Persons.Count == 0;
            }

            // With no person change at the head, the method returns true without a request unless
            // the cache is empty and the call is forced. For example, an empty cache with forceNow
            // false still returns true and downloads nothing.
            if(isPersonChange == false && (isEmpty == false || forceNow == false ))
            {
                TimeoutUpdateCF.SetNow();
                return true;
                
            }

            // With an empty cache and forceNow set, the full list is loaded. This path returns
            // early, so any queued person changes stay in CFChanges for a later call.
            if (isEmpty && forceNow)
            {
                PersonsListRequest req = new PersonsListRequest();
                DateTime dtStart = DateTime.UtcNow;
                CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;
                if (cReq != null && cReq.RequestResult == ReqResult.Ok && cReq.ResultCode == Galtavan.Requests.ResultCodes.Ok)
                {
                    lock (LockerCachePersons)
                    {
                        PersonsListReply ar = (PersonsListReply)cReq.AReply;
                        // The count is checked again under the lock, so a list filled by another
                        // thread during the request is not overwritten.
                        if (CachePersons.Persons.Count == 0)
                            CachePersons.Persons = ar.Persons;

                        CachePersons.Write(CacheDirClient);
                    }
                    return true;
                }

                return false;
            }

            if(isPersonChange)
            {
                PersonsListRequest req = new PersonsListRequest();
                
                // The set keeps each IdRecord in the request only once. For example, two Update
                // entries for id 7 produce a single 7 in req.IDs.
                HashSet<int> idPersonList = new HashSet<int>();
                bool anyAdded = false;
                lock (LockerCFChanges)
                {
                    int ii = 0;
                    // The scan stops at the first entry for another card file, matching the
                    // leading run that is dequeued below.
                    while (ii < CFChanges.Count && CFChanges[ii].CardFile == CardFiles.Persons)
                    {
                        // Deleted records are not requested, because they are removed locally
                        // while the queue is drained. anyAdded notes that at least one Insert was
                        // seen.
                        if (CFChanges[ii].Operation != (byte)ModTypes.DelRecord && !idPersonList.Contains(CFChanges[ii].IdRecord))
                        {
                            req.IDs.Add(CFChanges[ii].IdRecord);
                            idPersonList.Add(CFChanges[ii].IdRecord);
                            if (CFChanges[ii].Operation == (byte)ModTypes.InsRecord)
                                anyAdded = true;
                        }
                        ii++;
                    }
                }

                // When the run holds only deletions, req.IDs is empty and no request is sent. The
                // queue is still drained and the deletions are applied.
                if (req.IDs.Count > 0)
                {
                    CommRequest cReq = CommRequestMgr.SendRequest(req);
                    if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                    {
                        // Returning before the queue is drained leaves the person entries in
                        // CFChanges, so the same changes are retried on the next call.
                        return false;
                    }

                    {
                        lock (LockerCachePersons)
                        {
                            PersonsListReply ar = (PersonsListReply)cReq.AReply;
                            foreach (Person p in ar.Persons)
                            {
                                // Records are matched by IdPerson. An unknown id is appended, and
                                // a known one replaces the cached record in place.
                                int idx = CachePersons.Persons.FindIndex(i1 => p.IdPerson == i1.IdPerson);
                                if (idx < 0)
                                    CachePersons.Persons.Add(p);
                                else
                                {
                                    Log.Logs.Log(Log.Logs.LogLevel.Debug, "Something  modified in Persons :{0}", p.IdPerson);
                                    // For an id listed in PersonsPhotoAdd, the entry is removed
                                    // and the cached photo is kept. For any other existing person,
                                    // the cached photo is cleared so it is fetched again.
                                    if (PersonsPhotoAdd.Contains(p.IdPerson))
                                    {
                                        PersonsPhotoAdd.Remove(p.IdPerson);
                                    }
                                    else
                                    {
                                        Log.Logs.Log(Log.Logs.LogLevel.Debug, "Deleting image fromz CacheImages to new download. idPerson:{0}", p.IdPerson);
                                        CacheImages.SetDriverPhoto(p.IdPerson, null); // delete image so it will be loaded on first request
                                    }
                                    CachePersons.Persons[idx] = p;
                                }
                            }
                        }


                    }
                }

                
                lock (LockerCFChanges)
                {
                    // Entries are consumed from the head in queue order. The fetched records were
                    // merged first, so an id inserted and then deleted in the same run is added
                    // and then removed again here.
                    while (CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Persons)
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            // remove local
                            lock (LockerCachePersons)
                            {
                                int idx = CachePersons.Persons.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdPerson);
                                if (idx >= 0)
                                    CachePersons.Persons.RemoveAt(idx);

                            }
                        }

                        // LastCFChangeTime advances to each consumed entry in turn, so it ends at
                        // the LastChange of the last person entry removed.
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }
                lock (LockerCachePersons)
                {
                    CachePersons.Write(CacheDirClient);
                }
                string Val = LastCFChangeTime.ToString();
                // The change time is stored under a key prefixed with ClientID, so each client
                // keeps its own position in the change stream.
                LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Write, ref Val);


                if(anyAdded)
                {
                    // A newly inserted person may change which persons the user can access. When
                    // any Insert was seen, SetNow is called on the person access timeout.
                    TimeoutUpdatePersonsAccess.SetNow();
                }
            }
        
            return true;
        }

        /// <summary>
        /// Check if user has access to the Person.
        /// </summary>
        /// <param name="forceNow">Check ignoring TimeOut, so with information from server</param>
        private static bool UpdatePersonsAccess(bool forceNow)
        {
            // 15 is the starting executeTimeSec for the ref overload, and the measured time it
            // writes back is discarded.
            int executeTimeSec = 15;
            return UpdatePersonsAccess(forceNow, ref executeTimeSec);
        }
        private static bool UpdatePersonsAccess(bool forceNow, ref int executeTimeSec)
        {
            if (forceNow == false && TimeoutUpdatePersonsAccess.IsTimeout() == false)
                return true;


            PersonsUserListRequest req = new PersonsUserListRequest();

            DateTime dtStart = DateTime.UtcNow;
            CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
            executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;
            if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return false;

            {
                lock (LockerCachePersons)
                {
                    // The access ID list is replaced under LockerCachePersons, the same lock that
                    // guards CachePersons, rather than a separate one.
                    CachePersonsAccess = ((PersonsUserListReply)cReq.AReply).IDs;
                }
                return true;
            }
        }
        #endregion
        //----------------------------------------------------------------
        #region Areas methods
        private static bool UpdateAreas(bool forceNow)
        {
            // Areas start with 60 rather than the 15 used by the other wrappers in this part.
            int executeTimeSec = 60;
            return UpdateAreas(forceNow, ref executeTimeSec);
        }
        private static bool UpdateAreas(bool forceNow, ref int executeTimeSec)
        {
            if (forceNow == false && TimeoutUpdateCF.IsTimeout() == false)
                return true;

            bool isAreaChange = false;
            lock (LockerCFChanges)
            {
                // Same head-of-queue rule as persons: an area change is handled only when the
                // first CFChanges entry belongs to Areas.
                isAreaChange = CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Areas;
            }

            bool isEmpty;
            lock (LockerCacheAreas)
            {
                isEmpty = CacheAreas.Areas.Count == 0;
            }

            // Without an area change, a request is made only for an empty cache on a forced call.
            // Every other case restarts TimeoutUpdateCF and returns true.
            if (isAreaChange == false && (isEmpty == false || forceNow == false))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }

            if (isEmpty && forceNow)
            {
                AreasListRequest req = new AreasListRequest();
                DateTime dtStart = DateTime.UtcNow;
                CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;

                if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                {
                    // The log line reports "null" when no CommRequest came back, and otherwise the
                    // request result and result code joined by a colon.
                    Log.Logs.Log(Log.Logs.LogLevel.Error, "AreaListRequest_Fail: Result={0}", cReq == null ? "null" : (cReq.RequestResult.ToString() + ":" + cReq.ResultCode.ToString()));
                    return false;
                }
                lock (LockerCacheAreas)
                {
                    AreasListReply ar = (AreasListReply)cReq.AReply;
                    Log.Logs.Log(Log.Logs.LogLevel.Error, "AreaListRequest_OK: AC={0}", ar.Areas.Count);
                    // A list filled while the request was running is kept. The reply is assigned
                    // only when the cache is still empty, though the cache is written to disk
                    // either way.
                    if (CacheAreas.Areas.Count == 0)
                        CacheAreas.Areas = ar.Areas;

                    CacheAreas.Write(CacheDirClient);
                }

                return true;
            }

            if (isAreaChange)
            {
                AreasListRequest req = new AreasListRequest();
                // Duplicate area ids are filtered out so each id appears once in the request.
                // Deletions are skipped because they are applied locally while the queue is
                // drained.
                HashSet<int> idAreaList = new HashSet<int>();
                lock (LockerCFChanges)
                {
                    int ii = 0;
                    while (ii < CFChanges.Count && CFChanges[ii].CardFile == CardFiles.Areas)
                    {
                        if (CFChanges[ii].Operation != (byte)ModTypes.DelRecord && !idAreaList.Contains(CFChanges[ii].IdRecord))
                        {
                            req.IDs.Add(CFChanges[ii].IdRecord);
                            idAreaList.Add(CFChanges[ii].IdRecord);
                        }
                        ii++;
                    }
                }

                if (req.IDs.Count > 0)
                {
                    CommRequest cReq = CommRequestMgr.SendRequest(req);
                    if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                    {
                        // On failure the area entries stay queued for the next attempt, and
                        // nothing is changed locally.
                        return false;
                    }

                    {
                        lock (LockerCacheAreas)
                        {
                            AreasListReply ar = (AreasListReply)cReq.AReply;
                            foreach (Area a in ar.Areas)
                            {
                                // Areas are matched by IdArea. Unlike persons, there is no photo
                                // handling and no access refresh after inserts.
                                int idx = CacheAreas.Areas.FindIndex(i1 => a.IdArea == i1.IdArea);
                                if (idx < 0)
                                    CacheAreas.Areas.Add(a);
                                else
                                    CacheAreas.Areas[idx] = a;
                            }
                        }


                    }
                }

                lock (LockerCFChanges)
                {
                    // Draining removes the leading Areas run, applies deletions to the local list,
                    // and advances LastCFChangeTime to the LastChange of each entry.
                    while (CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Areas)
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            // remove local
                            lock (LockerCacheAreas)
                            {
                                int idx = CacheAreas.Areas.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdArea);
                                if (idx >= 0)
                                    CacheAreas.Areas.RemoveAt(idx);

                            }
                        }

                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }
                lock (LockerCacheAreas)
                {
                    CacheAreas.Write(CacheDirClient);
                }
                string Val = LastCFChangeTime.ToString();
                // The saved change time uses the same ClientID-prefixed key as the other card
                // files, since all of them advance one shared LastCFChangeTime.
                LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Write, ref Val);
            }
            return true;
        }
        #endregion
        //----------------------------------------------------------------
        #region OrgUnits methods
        private static bool UpdateOrgUnits(bool forceNow)
        {
            int executeTimeSec = 15;
            return UpdateOrgUnits(forceNow, ref executeTimeSec);
        }
        private static bool UpdateOrgUnits(bool forceNow, ref int executeTimeSec)
        {
            if (forceNow == false && TimeoutUpdateCF.IsTimeout() == false)
                return true;

            bool isOrgUnitChange = false;
            lock (LockerCFChanges)
            {
                // Org unit changes follow the same head-of-queue rule as persons and areas, using
                // the OrgUnits card file.
                isOrgUnitChange = CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.OrgUnits;
            }

            bool isEmpty;
            lock (LockerCacheOrgUnits)
            {
                isEmpty = CacheOrgUnits.OrgUnits.Count == 0;
            }

            if (isOrgUnitChange == false && ( isEmpty == false || forceNow == false ))
            {
                TimeoutUpdateCF.SetNow();
                return true;
            }

            if (isEmpty && forceNow)
            {
                OrgUnitsListRequest req = new OrgUnitsListRequest();
                DateTime dtStart = DateTime.UtcNow;
                CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;

                if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                    return false;

                {
                    lock (LockerCacheOrgUnits)
                    {
                        OrgUnitsListReply ar = (OrgUnitsListReply)cReq.AReply;
                        // As with persons and areas, the full list is assigned only if the cache
                        // is still empty when the reply arrives.
                        if (CacheOrgUnits.OrgUnits.Count == 0)
                            CacheOrgUnits.OrgUnits = ar.OrgUnits;

                        CacheOrgUnits.Write(CacheDirClient);
                    }
                    return true;
                }
            }

            if (isOrgUnitChange)
            {
                OrgUnitsListRequest req = new OrgUnitsListRequest();
                HashSet<int> idOrgUnitList = new HashSet<int>();
                bool anyAdded = false;
                lock (LockerCFChanges)
                {
                    int ii = 0;
                    while (ii < CFChanges.Count && CFChanges[ii].CardFile == CardFiles.OrgUnits)
                    {
                        // IdRecord values for org units are collected once each. Deletions are
                        // skipped, and anyAdded is set when any entry is an Insert.
                        if (CFChanges[ii].Operation != (byte)ModTypes.DelRecord && !idOrgUnitList.Contains(CFChanges[ii].IdRecord))
                        {
                            req.IDs.Add(CFChanges[ii].IdRecord);
                            idOrgUnitList.Add(CFChanges[ii].IdRecord);
                            if (CFChanges[ii].Operation == (byte)ModTypes.InsRecord)
                                anyAdded = true;
                        }
                        ii++;
                    }
                }

                if (req.IDs.Count > 0)
                {
                    CommRequest cReq = CommRequestMgr.SendRequest(req);
                    if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                    {
                        return false;
                    }

                    {
                        lock (LockerCacheOrgUnits)
                        {
                            OrgUnitsListReply ar = (OrgUnitsListReply)cReq.AReply;
                            foreach (OrgUnit o in ar.OrgUnits)
                            {
                                // Org units are matched on IdOwner, both here and in the deletion
                                // step below, so IdRecord in CFChanges is compared with IdOwner.
                                int idx = CacheOrgUnits.OrgUnits.FindIndex(i1 => o.IdOwner == i1.IdOwner);
                                if (idx < 0)
                                    CacheOrgUnits.OrgUnits.Add(o);
                                else
                                    CacheOrgUnits.OrgUnits[idx] = o;
                            }
                        }

                    }
                }

                lock (LockerCFChanges)
                {
                    while (CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.OrgUnits)
                    {
                        if (CFChanges[0].Operation == (byte)ModTypes.DelRecord)
                        {
                            lock (LockerCacheOrgUnits)
                            {
                                int idx = CacheOrgUnits.OrgUnits.FindIndex(i1 => CFChanges[0].IdRecord == i1.IdOwner);
                                if (idx >= 0)
                                    CacheOrgUnits.OrgUnits.RemoveAt(idx);
                            }
                        }

                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }
                }
                lock (LockerCacheOrgUnits)
                {
                    CacheOrgUnits.Write(CacheDirClient);
                }
                string Val = LastCFChangeTime.ToString();
                LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Write, ref Val);

                if (anyAdded)
                {
                    // A new org unit may change which org units the user can access, so SetNow is
                    // called on TimeoutUpdateOrgUnitsAccess after any Insert.
                    TimeoutUpdateOrgUnitsAccess.SetNow();
                }
            }

            return true;
        }

        /// <summary>
        /// Check if user has access to the OrgUnit.
        /// </summary>
        /// <param name="forceNow">Check ignoring TimeOut, so with information from server</param>
        private static bool UpdateOrgUnitsAccess(bool forceNow)
        {
            int executeTimeSec = 15;
            return UpdateOrgUnitsAccess(forceNow, ref executeTimeSec);
        }
        private static bool UpdateOrgUnitsAccess(bool forceNow, ref int executeTimeSec)
        {
            if (forceNow == false && TimeoutUpdateOrgUnitsAccess.IsTimeout() == false)
                return true;
            UserOrgUnitsRequest req = new UserOrgUnitsRequest();
            DateTime dtStart = DateTime.UtcNow;
            CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
            executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;
            if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return false;
            {
                lock (LockerCacheOrgUnits)
                {
                    // The org unit access list is replaced under LockerCacheOrgUnits, the lock
                    // that also guards CacheOrgUnits.
                    CacheOrgUnitsAccess = ((UserOrgUnitsReply)cReq.AReply).IDs;
                }
                return true;
            }
        }
        #endregion
        //----------------------------------------------------------------
        #region Params methods
        private static bool UpdateParams(bool forceNow)
        {
            int executeTimeSec = 15;
            return UpdateParams(forceNow, ref executeTimeSec);
        }

        private static bool UpdateParams(bool forceNow, ref int executeTimeSec)
        {
            if (forceNow == false && TimeoutUpdateCF.IsTimeout() == false)
                return true;

            // check if change
            bool isChange = false;
            lock (LockerCFChanges)
            {
                // Only the head of CFChanges decides whether the parameter path runs, as with the
                // other card files.
                isChange = CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Parameters;
            }

            bool isEmpty;
            lock (LockerCacheParams)
            {
                isEmpty = CacheParams.Params.Count == 0;
            }

            // not changed
            if (isChange == false && (isEmpty == false || forceNow == false))
            {
                TimeoutUpdateCF.SetNow();
                return true; // nothing to do at remote
            }


            // A forced call on an empty cache loads all parameters. This path does not touch
            // CFChanges or the device cache.
            if (isEmpty && forceNow)
            {
                ParametersListRequests req = new ParametersListRequests();
                DateTime dtStart = DateTime.UtcNow;
                CommRequest cReq = CommRequestMgr.SendRequest(req, executeTimeSec);
                executeTimeSec = (int)(DateTime.UtcNow - dtStart).TotalSeconds + 1;
                if (cReq == null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                    return false;

                {
                    lock (LockerCacheParams)
                    {
                        ParametersListReply ar = (ParametersListReply)cReq.AReply;

                        // Unlike the other full loads, this one assigns the reply without checking
                        // the count again under the lock.
                        CacheParams.Params = ar.Params;
                        CacheParams.Write(CacheDirClient);
                    }
                    return true;
                }
            }

            if (isChange)
            {
                lock (LockerCFChanges)
                {
                    // Parameter changes are not applied one by one. The leading run is dropped,
                    // with LastCFChangeTime advanced to the last LastChange, and everything is
                    // reloaded below.
                    while (CFChanges.Count > 0 && CFChanges[0].CardFile == CardFiles.Parameters)
                    {
                        LastCFChangeTime = CFChanges[0].LastChange;
                        CFChanges.RemoveAt(0);
                    }

                    // The loop walks backwards from the second-to-last index down to index 1. For
                    // example, with 5 entries it visits 3, 2 and 1, so index 0 and the last entry
                    // are never removed. Walking backwards keeps the lower indexes valid after
                    // each RemoveAt.
                    int ii = CFChanges.Count - 2; // skip first one
                    while (ii > 0)
                    {
                        if (CFChanges[ii].CardFile == CardFiles.Parameters)
                            CFChanges.RemoveAt(ii);
                        ii--;
                    }
                    // This second pass over the same index range removes Devices entries, because
                    // the device cache is also reloaded in full below.
                    ii = CFChanges.Count - 2; // skip first one
                    while (ii > 0)
                    {
                        if (CFChanges[ii].CardFile == CardFiles.Devices)
                            CFChanges.RemoveAt(ii);
                        ii--;
                    }
                }

                RefreshParametersCache(); // reload all parameter, because data rarely modified
                // Both refresh methods return nothing. LastCFChangeTime is therefore stored next
                // whether or not their requests succeeded.
                RefreshDeviceCache();

                string Val = LastCFChangeTime.ToString();
                LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Write, ref Val);
            }
            return true;
        }


        /// <summary>
        /// Loads all parameters - sjold be called on invalide paramenter
        /// </summary>
        private static void RefreshParametersCache()
        {
            ParametersListRequests req = new ParametersListRequests();
            CommRequest cReq = CommRequestMgr.SendRequest(req);
            // A failed request returns without touching the cache, so the previous parameters stay
            // in use.
            if(cReq ==null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return;

            lock (LockerCacheParams)
            {
                ParametersListReply ar = (ParametersListReply)cReq.AReply;

                // The current list is cleared and then replaced by the reply's list. The disk copy
                // is written from the new list under the same lock.
                CacheParams.Params.Clear();
                CacheParams.Params = ar.Params;


                CacheParams.Write(CacheDirClient);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, "RefreshParametersCache(cnt:{0})", CacheParams.Params.Count);
            }
        }
        private static void RefreshDeviceCache()
        {
            DevicesListRequest req = new DevicesListRequest();
            CommRequest cReq = CommRequestMgr.SendRequest(req);
            // As with parameters, a failed device request leaves the current device cache
            // unchanged, and the failure is not reported to the caller.
            if(cReq ==null || cReq.RequestResult != ReqResult.Ok || cReq.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return;

            lock (LockerCacheDevices)
            {
                DevicesListReply ar = (DevicesListReply)cReq.AReply;
                // The device list is cleared and then replaced by the reply's list. It is written
                // to CacheDirClient and its count is logged while the lock is still held.
                CacheDevices.Devices.Clear();
                CacheDevices.Devices = ar.Devices;


                CacheDevices.Write(CacheDirClient);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, "RefreshDeviceCache(cnt:{0})", CacheDevices.Devices.Count);
            }
        }

        #endregion

        #region Devices Properties
        /// <summary>
        /// Update Devices cache
        /// </summary>
        private static bool UpdateDevices(bool forceNow)
        {
            // 15 is the starting executeTimeSec for the ref overload of UpdateDevices, and the
            // elapsed time written back is discarded.
            int executeTimeSec = 15;
            return UpdateDevices(forceNow, ref executeTimeSec);
        }
        #endregion
    }
}
