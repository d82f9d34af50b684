/*
 * Queues and carries out cache operations for alarm parameters, areas, area tags, route targets,
 * org units, persons and person photos, and gives direct lookups into the local caches. Each
 * public ...Async method wraps its argument in a CacheRequest tagged with a request type, passes
 * it to AddUserRequest and returns it. The private Process methods cast RequestParams back, send a
 * Galtavan request through CommRequestMgr.SendRequest and answer with SetReply. Writes change a
 * local cache only after the server reports success, under that cache's lock, and then persist it
 * with Write(CacheDirClient).
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AppsLibrary.Communication;
using Galtavan.Requests;

namespace AppsLibrary.Cache
{
    public static partial class CacheMgr 
    {
        #region AlarmParams
        /// <summary>
        /// Sends the alarm id to the server and forwards the typed reply; no local cache is read or
        /// changed. RequestParams must hold a boxed int, because the (int) cast unboxes it and
        /// throws InvalidCastException for any other type.
        /// </summary>
        private static void ProcessAlarmParamsRequest(CacheRequest req)
        {
            AlarmParamsRequest request = new AlarmParamsRequest()
            {
                IdAlarm = (int)req.RequestParams
            };
            // SendRequest may return null. The check below treats that the same as a failed call
            // and reports it with code Fail.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            // Success needs all three: a non-null CommRequest, RequestResult Ok and ResultCode Ok.
            // For example, a transport result of Ok paired with a server code of Fail still takes
            // this branch.
            if ((commRequest == null) ||
                (commRequest.RequestResult != ReqResult.Ok ||
                  commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = Galtavan.Requests.ResultCodes.Fail;
                // The server's own code is passed on when a CommRequest exists. If only
                // RequestResult failed, the code handed to SetReply can therefore be Ok, while the
                // ReqResult is Fail.
                if (commRequest != null)
                    rCode = commRequest.ResultCode;
                // A failed alarm-params call replies with a null payload, so callers must check
                // the ReqResult rather than the payload.
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            // AReply is cast to the concrete AlarmParamsReply, so a reply of another type would
            // throw here. SetReply is only called for a non-null reply.
            AlarmParamsReply reply = (AlarmParamsReply)commRequest.AReply;
            {
                if (reply != null)
                    req.SetReply(reply, commRequest.RequestResult, commRequest.ResultCode);
            }
        }
        #endregion

        #region Areas
        /// <summary>
        /// Get areas from central server
        /// </summary>
        /// <returns></returns>
        public static CacheRequest GetAreasAsync(Request.DResultFn resultFN)
        {
            // The one-element array carries no data. The area get processing below never reads
            // RequestParams.
            object[] parms = new object[1];
            // The request type, the parameters and resultFN all go to the CacheRequest constructor
            // together.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetAreas, parms, resultFN);
            // AddUserRequest takes the request, and the same object is returned so the caller
            // keeps a handle on it. Every ...Async method in this class follows this construct,
            // add, return sequence.
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Answers from the local area cache with no server call, and replies Ok with whatever
        /// Clone produced.
        /// </summary>
        private static void ProcessGetAreasRequest(CacheRequest req)
        {
            CObjAreas retAreas = null;
            // Holding LockerCacheAreas while cloning keeps the Clone from running during an Add,
            // Mod or Remove that the area Process methods make under the same lock.
            lock (LockerCacheAreas)
            {
                retAreas = CacheAreas.Clone();
            }
            // SetReply runs after the lock is released, since only the Clone step needs it.
            req.SetReply(retAreas, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
        }

        /// <summary>
        /// Get Areas from cache
        /// </summary>
        /// <returns></returns>
        public static CObjAreas GetAreas() 
        {
            // This is the direct version of the queued area get: it uses the same lock and Clone,
            // but the result returns to the calling thread instead of going through a
            // CacheRequest.
            CObjAreas retAreas = null;
            lock (LockerCacheAreas)
            {
                retAreas = CacheAreas.Clone();
            }
            return retAreas;
        }

        /// <summary>
        /// Add an area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of area</returns>
        public static CacheRequest AddAreasAsync(DataObjects.Area p, Request.DResultFn resultFN)
        {
            // The Area object itself becomes RequestParams, and the processing step casts it back
            // to DataObjects.Area.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.AddArea, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Add an area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of area</returns>
        private static void ProcessAddAreasRequest(CacheRequest req) 
        {
            // This cast must match what AddAreasAsync stored. The same variable is later given the
            // server id and added to the cache.
            DataObjects.Area p = (DataObjects.Area)req.RequestParams;
            AddAreaRequest request = new AddAreaRequest()
            {
                Area = p
            };
            // The server is asked first. The cache below is only touched once the add has been
            // accepted, so a failed call leaves CacheAreas unchanged.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed add replies with -1 as its payload, where a successful one carries the
                // new area id.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }
            // The reply cast, the id assignment, the list add, the file write and SetReply all run
            // under LockerCacheAreas. No reader taking that lock sees a half-applied add.
            lock (LockerCacheAreas)
            {
                AddAreaReply reply = (AddAreaReply)commRequest.AReply;

                // The server-assigned AreaID must be set before Add and Write, so that the cached
                // and persisted entry carry the server's id instead of whatever IdArea the caller
                // sent.
                p.IdArea = reply.AreaID;
                CacheAreas.Areas.Add(p);
                // The whole area cache is persisted to CacheDirClient after each successful
                // change, while the lock is still held, so no other area change lands between the
                // update and the write.
                CacheAreas.Write(CacheDirClient);
                // The payload is the new id, read back from p after it was assigned.
                req.SetReply(p.IdArea, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Update an area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest ModAreasAsync(DataObjects.Area p, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.ModArea, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Update an area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessModAreasRequest(CacheRequest req)
        {
            // This cast must match the Area stored by ModAreasAsync. The whole object goes to the
            // server and is then applied locally.
            DataObjects.Area p = (DataObjects.Area)req.RequestParams;
            ModAreaRequest request = new ModAreaRequest()
            {
                Area = p
            };
            // The local modification waits for the server's answer, so a rejected update leaves
            // the cached area as it was.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // Mod and delete reply with a null payload both on failure and on success; only
                // the ReqResult and the code distinguish them.
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheAreas)
            {
                // Mod, Write and SetReply share LockerCacheAreas, so readers taking that lock see
                // the changed area only after Write has finished.
                CacheAreas.Mod(p);
                CacheAreas.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Delete an area
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest DelAreasAsync(int id, Request.DResultFn resultFN)
        {
            // The id is boxed into RequestParams and unboxed with an int cast when the request is
            // processed.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.DelArea, id, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Delete an area
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessDelAreasRequest(CacheRequest req)
        {
            // Unboxing requires RequestParams to be exactly a boxed int; a long or a string would
            // throw.
            int id = (int)req.RequestParams;
            DelAreaRequest request = new DelAreaRequest()
            {
                AreaID = id
            };
            // The server delete runs first. A failure returns before the lock, so the local entry
            // stays in CacheAreas.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheAreas)
            {
                // The same id the server deleted is removed locally, and the cache is written
                // before the reply is set.
                CacheAreas.Remove(id);
                CacheAreas.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        //  Get area with a given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataObjects.Area GetArea(int idArea) 
        {
            // Starts as null, which is returned unchanged if CacheAreas.GetArea finds nothing and
            // returns null.
            DataObjects.Area retVal = null;
            lock (LockerCacheAreas)
            {
                // Looks up a single area under LockerCacheAreas with no server call. Unlike
                // GetAreas, the object from CacheAreas.GetArea is returned directly, without a
                // Clone.
                retVal = CacheAreas.GetArea(idArea);
            }
            return retVal;
        }
        #endregion

        #region AreaEnters
        /// <summary>
        /// Get area enters from central server
        /// </summary>
        /// <returns></returns>
        public static CacheRequest GetAreaEntersAsync(AreaEntersRequest r, Request.DResultFn resultFN)
        {
            // Passes 121 as a fourth constructor argument, where most queued requests here use the
            // three-argument form. GetRoutesAsync is the other exception and passes 200.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetAreaEnters, r, resultFN, 121);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Area enters are not cached: the caller-built request is sent as is, no lock is taken,
        /// and the reply goes straight back.
        /// </summary>
        private static void ProcessGetAreaEntersRequest(CacheRequest req)
        {
            // Sends the AreaEntersRequest with 120 as the second argument. The add, modify and
            // delete calls use the one-argument SendRequest.
            CommRequest commRequest = CommRequestMgr.SendRequest((AreaEntersRequest)req.RequestParams, 120);

            if ((commRequest == null) ||
                (commRequest.RequestResult != ReqResult.Ok ||
                  commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = Galtavan.Requests.ResultCodes.Fail;
                if (commRequest != null)
                    rCode = commRequest.ResultCode;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            // As with alarm params, SetReply is made only when the cast reply is non-null.
            AreaEntersReply reply = (AreaEntersReply)commRequest.AReply;
            {
                if (reply != null)
                    req.SetReply(reply, commRequest.RequestResult, commRequest.ResultCode);
            }
        }
        #endregion

        #region AreaTags
        /// <summary>
        /// Get all area tags
        /// </summary>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest GetAreaTagsAsync(Request.DResultFn resultFN)
        {
            // The placeholder array is not read when the area-tag get is processed.
            object[] parms = new object[1];
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetAreaTags, parms, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Get all area tags
        /// </summary>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessGetAreaTagsRequest(CacheRequest req)
        {
            // Area tags are guarded by LockerCacheAreaTags rather than by the area lock.
            CObjAreaTags areaTags = null;
            lock (LockerCacheAreaTags)
            {
                // Cloning under the tag lock keeps the result from being built while an add,
                // modify or delete of a tag is changing CacheAreaTags.
                areaTags = CacheAreaTags.Clone();
            }
            req.SetReply(areaTags, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
        }

        /// <summary>
        /// Add an area tag
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new area tag</returns>
        public static CacheRequest AddAreaTagAsync(DataObjects.AreaTag p, Request.DResultFn resultFN) 
        {
            // The AreaTag object becomes RequestParams for the add processing below.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.AddAreaTag, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Add an area tag
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new area tag</returns>
        private static void ProcessAddAreaTagRequest(CacheRequest req)
        {
            // This must be the same DataObjects.AreaTag type that AddAreaTagAsync queued; any
            // other object fails the cast.
            DataObjects.AreaTag p = (DataObjects.AreaTag)req.RequestParams;
            AddAreaTagRequest addAreaTagRequest = new AddAreaTagRequest()
            {
                AreaTag = p
            };
            // Only after this call succeeds does the tag get an id and enter the local cache.
            CommRequest commRequest = CommRequestMgr.SendRequest(addAreaTagRequest);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed tag add replies with -1 in place of the new tag id.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }
            lock (LockerCacheAreaTags)
            {
                // The reply is cast inside the lock. Its AreaTagID is the id the server assigned.
                AddAreaTagReply reply = (AddAreaTagReply)commRequest.AReply;

                // IdTag is set before the tag is added and written, so the persisted tag carries
                // the server's id.
                p.IdTag = reply.AreaTagID;
                CacheAreaTags.AreaTags.Add(p);
                // The whole tag cache is written while LockerCacheAreaTags is still held.
                CacheAreaTags.Write(CacheDirClient);
                // The code passed here is commRequest.ResultCode, which the earlier check has
                // already required to be Ok. The reply therefore matches the area add: the new id,
                // Ok and Ok.
                req.SetReply(p.IdTag, ReqResult.Ok, commRequest.ResultCode);
            }
        }

        /// <summary>
        /// Update an area tag
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest ModAreaTagAsync(DataObjects.AreaTag p, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.ModAreaTag, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Update an area tag
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessModAreaTagRequest(CacheRequest req)
        {
            // The modified tag is sent whole, and CacheAreaTags.Mod applies the same object
            // locally.
            DataObjects.AreaTag p = (DataObjects.AreaTag)req.RequestParams;
            ModAreaTagRequest request = new ModAreaTagRequest()
            {
                AreaTag = p
            };
            // A rejected update returns before the lock, leaving the cached tag untouched.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheAreaTags)
            {
                // Mod, Write and SetReply run together under the tag lock after the server has
                // accepted the change.
                CacheAreaTags.Mod(p);
                CacheAreaTags.Write(CacheDirClient);
                // commRequest.ResultCode is Ok at this point, because of the check above.
                req.SetReply(null, ReqResult.Ok, commRequest.ResultCode);
            }
        }

        /// <summary>
        /// Delete an area tag
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest DelAreaTagAsync(int id, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.DelAreaTag, id, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Delete an area tag
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessDelAreaTagRequest(CacheRequest req)
        {
            // Unboxes the tag id that DelAreaTagAsync stored.
            int id = (int)req.RequestParams;
            DelAreaTagRequest request = new DelAreaTagRequest()
            {
                AreaTagID = id
            };
            // The server delete must succeed before the tag is removed from the local cache.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }
            lock (LockerCacheAreaTags)
            {
                // Removes the tag by id, then writes the tag cache to CacheDirClient before
                // replying.
                CacheAreaTags.Remove(id);
                CacheAreaTags.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        //  Get areaTag with a given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataObjects.AreaTag GetAreaTag(int idAreaTag)
        {
            DataObjects.AreaTag retVal = null;
            // Single-tag lookup under LockerCacheAreaTags with no server call. The object from
            // CacheAreaTags.GetAreaTag is returned without a Clone, or null when the lookup
            // returns null.
            lock (LockerCacheAreaTags)
            {
                retVal = CacheAreaTags.GetAreaTag(idAreaTag);
            }
            return retVal;
        }
        #endregion

        #region RouteTargets
        /// <summary>
        /// Get routes targets from central server
        /// </summary>
        /// <returns></returns>
        public static CacheRequest GetRoutesTargetAsync(Request.DResultFn resultFN)
        {
            // The array only fills the parameter slot; the route-target get processing does not
            // read it.
            object[] parms = new object[1];
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetRoutesTargets, parms, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        private static void ProcessGetRoutesTargetRequests(CacheRequest req)
        {
            // Replies from the local route-target cache with no server call.
            CObjRoutesTargets retRT = null;
            lock (LockerCacheRoutesTargets)
            {
                // The Clone is taken under LockerCacheRoutesTargets, the same lock the
                // route-target add, modify and delete hold while they change the cache.
                retRT = CacheRoutesTargets.Clone();
            }
            req.SetReply(retRT, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
        }

        /// <summary>
        /// Add a routes targets
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>routes targets ID</returns>
        public static CacheRequest AddRoutesTargetAsync(DataObjects.RoutesTarget p, Request.DResultFn resultFN)
        {
            // The RoutesTarget object is queued as RequestParams.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.AddRouteTarget, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Add a routes target
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>routes targets ID</returns>
        private static void ProcessAddRoutesTargetRequest(CacheRequest req)
        {
            // This cast must match the RoutesTarget queued by AddRoutesTargetAsync.
            DataObjects.RoutesTarget p = (DataObjects.RoutesTarget)req.RequestParams;
            AddRouteTargetRequest request = new AddRouteTargetRequest()
            {
                RouteTarget = p
            };
            // The local list is extended only after this server add succeeds.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed route-target add replies with -1 as its payload.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }
            lock (LockerCacheRoutesTargets)
            {
                AddRouteTargetReply reply = (AddRouteTargetReply)commRequest.AReply;

                // The server-assigned RouteTargetID is copied into the object before it is added
                // and written, so the cache holds the server id.
                p.IdRoutesTarget = reply.RouteTargetID;
                CacheRoutesTargets.RoutesTargets.Add(p);
                CacheRoutesTargets.Write(CacheDirClient);
                // Replies with reply.RouteTargetID directly; it equals the p.IdRoutesTarget set
                // just before.
                req.SetReply(reply.RouteTargetID, ReqResult.Ok, commRequest.ResultCode);
            }
        }

        /// <summary>
        /// Update an routes target
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest ModRoutesTargetAsync(DataObjects.RoutesTarget p, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.ModRouteTarget, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Update an routes target
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessModRoutesTargetRequest(CacheRequest req)
        {
            // The modified route target is sent whole and then applied locally with Mod.
            DataObjects.RoutesTarget p = (DataObjects.RoutesTarget)req.RequestParams;
            ModRouteTargetRequest request = new ModRouteTargetRequest()
            {
                RouteTarget = p
            };
            // A rejected update returns before the lock, so CacheRoutesTargets keeps its previous
            // entry.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheRoutesTargets)
            {
                // Mod, Write and SetReply run under LockerCacheRoutesTargets only after server
                // success.
                CacheRoutesTargets.Mod(p);
                CacheRoutesTargets.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, commRequest.ResultCode);
            }
        }

        /// <summary>
        /// Delete an routes target
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest DelRoutesTargetAsync(int id, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.DelRouteTarget, id, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// DelRoutesTarget
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessDelRoutesTargetRequest(CacheRequest req)
        {
            // Unboxes the route-target id stored by DelRoutesTargetAsync.
            int id = (int)req.RequestParams;
            DelRouteTargetRequest request = new DelRouteTargetRequest()
            {
                RouteTargetID = id
            };
            // The local entry is removed only once the server confirms the delete.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheRoutesTargets)
            {
                // Removes by id and persists the route-target cache before replying Ok with a null
                // payload.
                CacheRoutesTargets.Remove(id);
                CacheRoutesTargets.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        //  Get routes target with a given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataObjects.RoutesTarget GetRoutesTarget(int id)
        {
            DataObjects.RoutesTarget retVal = null;
            // Direct lookup of one route target under its lock. The item is returned without a
            // Clone, or null when nothing is returned.
            lock (LockerCacheRoutesTargets)
            {
                retVal = CacheRoutesTargets.GetRoutesTarget(id);
            }
            return retVal;
        }
        #endregion

        #region OrgUnits
        /// <summary>
        /// Get orgUnits from central server
        /// </summary>
        /// <returns></returns>
        public static CacheRequest GetOrgUnitsAsync(Request.DResultFn resultFN)
        {
            // The array is not read by the org-unit get processing.
            object[] parms = new object[1];
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetOrgUnits, parms, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        private static void ProcessGetOrgUnitsRequest(CacheRequest req)
        {
            // Replies from the local org-unit cache with no server call.
            CObjOrgUnits retOU = null;
            lock (LockerCacheOrgUnits)
            {
                // Clone receives CacheOrgUnitsAccess, the collection that the org-unit add extends
                // with each new id, so the reply is built from both the unit cache and that
                // collection.
                retOU = CacheOrgUnits.Clone(CacheOrgUnitsAccess);
            }
            req.SetReply(retOU, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
        }

        /// <summary>
        /// Add a orgUnit 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new orgUnit</returns>
        public static CacheRequest AddOrgUnitsAsync(DataObjects.OrgUnit p, Request.DResultFn resultFN)
        {
            // The OrgUnit object is queued as RequestParams.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.AddOrgUnit, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Add a orgUnit 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new orgUnit</returns>
        private static void ProcessAddOrgUnitsRequest(CacheRequest req)
        {
            // This cast must match the OrgUnit queued by AddOrgUnitsAsync.
            DataObjects.OrgUnit p = (DataObjects.OrgUnit)req.RequestParams;
            AddOrgUnitRequest request = new AddOrgUnitRequest()
            {
                OrgUnit = p
            };
            // Nothing local changes until the server add succeeds.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed org-unit add replies with -1 in place of the new id.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheOrgUnits)
            {
                AddOrgUnitReply reply = (AddOrgUnitReply)commRequest.AReply;

                // For org units, the server's reply.ID is stored in IdOwner, and that value is
                // also the id returned to the caller.
                p.IdOwner = reply.ID;
                CacheOrgUnits.OrgUnits.Add(p);
                // The new id is added to CacheOrgUnitsAccess under the same lock, so the
                // collection passed to Clone by the get processing now holds it.
                CacheOrgUnitsAccess.Add(p.IdOwner);
                CacheOrgUnits.Write(CacheDirClient);
                // The payload is p.IdOwner, the server-assigned id set just above.
                req.SetReply(p.IdOwner, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Update a orgUnit 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest ModOrgUnitsAsync(DataObjects.OrgUnit p, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.ModOrgUnit, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Update a orgUnit 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessModOrgUnitsRequest(CacheRequest req)
        {
            // The modified org unit is sent whole and applied locally with Mod.
            DataObjects.OrgUnit p = (DataObjects.OrgUnit)req.RequestParams;
            ModOrgUnitRequest request = new ModOrgUnitRequest()
            {
                OrgUnit = p
            };
            // A rejected update returns early, leaving CacheOrgUnits unchanged.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheOrgUnits)
            {
                // Mod, Write and SetReply happen under LockerCacheOrgUnits after the server has
                // accepted the change.
                CacheOrgUnits.Mod(p);
                CacheOrgUnits.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Delete a orgUnit
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest DelOrgUnitsAsync(int id, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.DelOrgUnit, id, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Delete an orgUnit
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessDelOrgUnitsRequest(CacheRequest req)
        {
            // Unboxes the org-unit id stored by DelOrgUnitsAsync.
            int id = (int)req.RequestParams;
            DelOrgUnitRequest request = new DelOrgUnitRequest()
            {
                ID = id
            };
            // The server delete must succeed before the unit is removed locally.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCacheOrgUnits)
            {
                // Removes the unit from CacheOrgUnits by id and writes the cache before replying.
                CacheOrgUnits.Remove(id);
                CacheOrgUnits.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }
        #endregion

        #region Params 
        /// <summary>
        /// Get all the params of a vehicle
        /// </summary>
        /// <returns></returns>
        public static CObjParams GetParams(int idVehicle)
        {
            // Returned as null only if CacheParams.Clone gives null.
            CObjParams retParams = null;
            lock (LockerCacheParams)
            {
                // Clone is given the vehicle id, so the result is built for that one vehicle.
                // There is no server call or queued request, only LockerCacheParams.
                retParams = CacheParams.Clone(idVehicle);
            }

            return retParams;
        }
        #endregion

        #region Persons
        /// <summary>
        /// Get persons from central server
        /// </summary>
        /// <returns></returns>
        public static CacheRequest GetPersonsAsync(Request.DResultFn resultFN)
        {
            // The array is not read by the persons get processing.
            object[] parms = new object[1];
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetPersons, parms, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        private static void ProcessGetPersonsRequest(CacheRequest req)
        {
            // Replies from the local persons cache with no server call.
            CObjPersons retPersons = null;
            lock (LockerCachePersons)
            {
                // As with org units, Clone receives an access collection, CachePersonsAccess,
                // which the person add extends with each new id.
                retPersons = CachePersons.Clone(CachePersonsAccess);
            }
            req.SetReply(retPersons, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
        }

        /// <summary>
        /// Get all persons permitted for this logged on user
        /// </summary>
        /// <returns></returns>
        public static CObjPersons GetPersons() 
        {
            // Direct version of the persons get: the same lock and the same
            // Clone(CachePersonsAccess), returned to the calling thread.
            CObjPersons retVal = null;
            lock (LockerCachePersons)
            {
                retVal = CachePersons.Clone(CachePersonsAccess);
            }

            return retVal;
        }

        /// <summary>
        /// Add a Person 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new person</returns>
        public static CacheRequest AddPersonsAsync(DataObjects.Person p, Request.DResultFn resultFN)
        {
            // The Person object is queued as RequestParams.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.AddPerson, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Add a Person 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns>Id of new person</returns>
        private static void ProcessAddPersonsRequest(CacheRequest req)
        {
            // This cast must match the Person queued by AddPersonsAsync.
            DataObjects.Person p = (DataObjects.Person)req.RequestParams;
            AddPersonRequest request = new AddPersonRequest()
            {
                Person = p
            };
            // The person is added locally only after this server call succeeds.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed person add replies with -1 as its payload.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCachePersons)
            {
                // Reads the server's PersonID inside LockerCachePersons, the lock that guards
                // CachePersons and CachePersonsAccess.
                AddPersonReply reply = (AddPersonReply)commRequest.AReply;

                // The server id is set before the person is added to the list and the access
                // collection, so both hold the same id.
                p.IdPerson = reply.PersonID;
                CachePersons.Persons.Add(p);
                // Adding the id to CachePersonsAccess puts it into the collection later passed to
                // Clone by GetPersons and the queued get.
                CachePersonsAccess.Add(p.IdPerson);
                CachePersons.Write(CacheDirClient);
                req.SetReply(p.IdPerson, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Update a Person 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest ModPersonsAsync(DataObjects.Person p, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.ModPerson, p, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Update a Person 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessModPersonsRequest(CacheRequest req)
        {
            // The modified person is sent whole and applied locally with Mod.
            DataObjects.Person p = (DataObjects.Person)req.RequestParams;
            ModPersonRequest request = new ModPersonRequest()
            {
                Person = p
            };
            // A rejected update returns before the lock, leaving the cached person as it was.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCachePersons)
            {
                // Mod, Write and SetReply run under LockerCachePersons after server success.
                CachePersons.Mod(p);
                CachePersons.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        /// Delete a Person 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest DeldPersonsAsync(int id, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.DelPerson, id, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Delete a Person 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        private static void ProcessDelPersonsRequest(CacheRequest req)
        {
            // Unboxes the person id stored by DeldPersonsAsync.
            int id = (int)req.RequestParams;
            DelPersonRequest request = new DelPersonRequest()
            {
                PersonID = id
            };
            // The person stays in the local cache unless the server confirms the delete.
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            lock (LockerCachePersons)
            {
                // Removes the person by id and writes the persons cache before replying.
                CachePersons.Remove(id);
                CachePersons.Write(CacheDirClient);
                req.SetReply(null, ReqResult.Ok, Galtavan.Requests.ResultCodes.Ok);
            }
        }

        /// <summary>
        //  Get person with a given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataObjects.Person GetPerson(int idPerson, long rfid = -1)
        {
            DataObjects.Person retVal = null;
            lock (LockerCachePersons)
            {
                // Only a positive rfid is passed through; any other value becomes -1. For example,
                // GetPerson(5, 0) and GetPerson(5) both call CachePersons.GetPerson(5, -1), while
                // GetPerson(5, 42) passes 42.
                if (rfid > 0)
                    retVal = CachePersons.GetPerson(idPerson, rfid);
                else
                    retVal = CachePersons.GetPerson(idPerson, -1);
            }
            return retVal;
        }

        /// <summary>
        /// Get photo for person
        /// </summary>
        /// <param name="idPerson"></param>
        private static byte[] DownloadPhoto(int idPerson)
        {
            // Requests one person's photo from the server and returns the bytes, or null.
            GetPersonPhotoRequest request = new GetPersonPhotoRequest()
            {
                IdPerson = idPerson
            };
            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            // Any failure, including a null CommRequest, returns null. This is the same value
            // returned when the reply carries no photo.
            if (commRequest == null || commRequest.RequestResult != ReqResult.Ok ||
                commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return null;

            byte[] data = null;
            GetPersonPhotoReply reply = (GetPersonPhotoReply)commRequest.AReply;
            if (reply.Photo != null)
            {
                // The bytes are copied into a new array of equal length, so the returned array is
                // a separate object from reply.Photo.
                data = new byte[reply.Photo.Length];
                Array.Copy(reply.Photo, data, reply.Photo.Length);
            }

            return data;
        }

        /// <summary>
        /// Get photo for person
        /// </summary>
        /// <param name="idPerson"></param>
        public static object GetPersonsPhoto(int idPerson) 
        {
            // Served from CacheImages rather than the persons cache, and no lock is taken here;
            // the returned object is whatever GetDriverPhoto gives.
            return CacheImages.GetDriverPhoto(idPerson);
        }

        /// <summary>
        /// The caller builds the SetPersonPhotoRequest, which is queued unchanged and later sent as
        /// is.
        /// </summary>
        public static CacheRequest AddPersonsPhotoAsync(SetPersonPhotoRequest r, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.SetPersonsPhoto, r, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }
        private static void ProcessAddPersonsPhotoRequest(CacheRequest req)
        {
            // The queued request object is sent directly to the server, with no wrapper built.
            SetPersonPhotoRequest request = (SetPersonPhotoRequest)req.RequestParams;

            CommRequest commRequest = CommRequestMgr.SendRequest(request);

            if ((commRequest == null) ||
               (commRequest.RequestResult != ReqResult.Ok ||
                 commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = commRequest != null ? commRequest.ResultCode : Galtavan.Requests.ResultCodes.Fail;
                // A failed photo change replies with -1 and leaves both the image cache and the
                // person flag unchanged.
                req.SetReply(-1, ReqResult.Fail, rCode);
                return;
            }
            
            // The image cache receives request.Photo, which may be null, before the person's flag
            // is updated.
            CacheImages.SetDriverPhoto(request.IdPerson, request.Photo);

            {
                //
                //  Set flag for person whether a photo is used
                //
                bool havePhoto = request.Photo != null;
                // ModHavePhoto and PersonsPhotoAdd are updated under LockerCachePersons, so code
                // that reads PersonsPhotoAdd should take the same lock.
                lock(LockerCachePersons)
                {
                    FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Information,
                        "I'm changing a photo (add or mod or del) for person:{0} My id: {1}", request.IdPerson, IdLoggedUser);
                    CachePersons.ModHavePhoto(request.IdPerson, havePhoto);
                    // Each successful photo change records the person id in PersonsPhotoAdd,
                    // whether a photo was set or removed.
                    PersonsPhotoAdd.Add(request.IdPerson);
                }
                // Success replies with 0 as the payload, passing on the server's result and code,
                // which are both Ok here.
                req.SetReply(0, commRequest.RequestResult, commRequest.ResultCode);
            }
        }
        #endregion

        #region UnknownPersons {
        /// <summary>
        /// Return datetime of unknown persons, since given time
        /// </summary>
        /// <param name="r"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest UnknownPersonsAsync(UnknownPersonsRequest r, Request.DResultFn resultFN)
        {
            // The caller-built UnknownPersonsRequest is queued unchanged.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.UnknownPersons, r, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        /// <summary>
        /// Unknown persons are not cached: the request is sent with 30 as the SendRequest second
        /// argument, and the reply is forwarded.
        /// </summary>
        private static void ProcessUnknownPersonsRequest(CacheRequest req)
        {
            CommRequest commRequest = CommRequestMgr.SendRequest((UnknownPersonsRequest)req.RequestParams, 30);

            if ((commRequest == null) ||
                (commRequest.RequestResult != ReqResult.Ok ||
                  commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = Galtavan.Requests.ResultCodes.Fail;
                if (commRequest != null)
                    rCode = commRequest.ResultCode;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            // Unlike the alarm and area-enter handlers, this passes the cast reply to SetReply
            // even when it is null.
            UnknownPersonsReply reply = (UnknownPersonsReply)commRequest.AReply;
            req.SetReply(reply, commRequest.RequestResult, commRequest.ResultCode);
        }
        #endregion

        #region SetPersonRFID 
        /// <summary>
        /// Copy new RFID to id. ID is read only 
        /// </summary>
        /// <param name="r"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest SetPersonRFIDAsync(SetPersonRFIDRequest r, Request.DResultFn resultFN) 
        {
            // The caller-built SetPersonRFIDRequest is queued unchanged.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.SetPersonRFID, r, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        private static void ProcessSetPersonRFIDRequest(CacheRequest req)
        {
            SetPersonRFIDRequest r = (SetPersonRFIDRequest)req.RequestParams;
            // Sends the RFID change with 30 as the second argument. Nothing local changes unless
            // this succeeds.
            CommRequest commRequest = CommRequestMgr.SendRequest(r, 30);

            if ((commRequest == null) ||
                (commRequest.RequestResult != ReqResult.Ok ||
                  commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = Galtavan.Requests.ResultCodes.Fail;
                if (commRequest != null)
                    rCode = commRequest.ResultCode;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            // The reply is kept so it can be returned after the local update.
            SetPersonRFIDReply reply = (SetPersonRFIDReply)commRequest.AReply;
            // Only after server success is the cached person given NewRFID and the persons cache
            // written, both under LockerCachePersons.
            lock (LockerCachePersons)
            {
                CachePersons.SetRFID(r.IdPerson, r.NewRFID);
                CachePersons.Write(CacheDirClient);
            }

            // SetReply runs after the lock is released and passes on the server's reply object.
            req.SetReply(reply, commRequest.RequestResult, commRequest.ResultCode);
        }
        #endregion

        #region GetUser
        /// <summary>
        /// Refresh all user data
        /// </summary>
        /// <param name="r"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest GetUserAsync(GetUserRequest r, Request.DResultFn resultFN)
        {
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetUser, r, resultFN);
            AddUserRequest(resultReq);
            return resultReq;
        }

        private static void ProcessGetUserRequest(CacheRequest req)
        {
            // GetUser is sent with 30 as the second argument, and its reply is forwarded without
            // touching any cache here.
            CommRequest commRequest = CommRequestMgr.SendRequest((GetUserRequest)req.RequestParams, 30);

            if ((commRequest == null) ||
                (commRequest.RequestResult != ReqResult.Ok ||
                  commRequest.ResultCode != Galtavan.Requests.ResultCodes.Ok))
            {
                //
                //  Something wrong
                //
                Galtavan.Requests.ResultCodes rCode = Galtavan.Requests.ResultCodes.Fail;
                if (commRequest != null)
                    rCode = commRequest.ResultCode;
                req.SetReply(null, ReqResult.Fail, rCode);
                return;
            }

            // On success the cast reply, null or not, is passed to SetReply with the server's
            // result and code.
            GetUserReply reply = (GetUserReply)commRequest.AReply;
            req.SetReply(reply, commRequest.RequestResult, commRequest.ResultCode);
        }
        #endregion

        #region GetRoutes
        /// <summary>
        /// Get routes
        /// </summary>
        /// <param name="r"></param>
        /// <param name="resultFN"></param>
        /// <returns></returns>
        public static CacheRequest GetRoutesAsync(RoutesRequest r, Request.DResultFn resultFN)
        {
            // The RoutesRequest goes into the queue unchanged as RequestParams, with 200 as the
            // fourth constructor argument.
            CacheRequest resultReq = new CacheRequest(CacheRequest.CacheRequestType.GetRoutes, r, resultFN, 200);
            AddUserRequest(resultReq);
            return resultReq;
        }
        #endregion
    }
}
