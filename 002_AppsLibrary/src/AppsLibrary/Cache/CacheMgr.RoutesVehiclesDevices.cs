/*
 * Part of the static CacheMgr class that serves routes, speed limits, parameter values, vehicles,
 * devices, buzzer state, fuel capacity, mail sending and triggers to the application. Each public
 * *Async method wraps its parameters, a result callback and a timeout value in a CacheRequest and
 * queues it with AddUserRequest; the matching Process*Request method later receives that request
 * and finishes it with req.SetReply. Some handlers answer from shared in-memory caches
 * (CacheVehicles, CacheDevices, CacheTriggers, MaxFuels), each guarded by its own lock object.
 * Others forward the request through CommRequestMgr.SendRequest, and after a successful server
 * reply they copy the changed vehicle, device or trigger into the cache and write it to disk.
 */
using System.Collections.Generic;
using System.Threading;
using System.Net.Http;
using System;

using Galtavan.Requests;
using DataObjects;

using FentaTo.Log;
using AppsLibrary.Communication;

namespace AppsLibrary.Cache
{
	public static partial class CacheMgr
	{

		#region Routes

		/// <summary>
		/// Loads the vehicle's route cache from disk, lets Update refresh it, and takes the
		/// requested segments from memory. It trims old data and writes the cache back, then adds
		/// not-yet-completed routes when the requested range reaches into the last hour. The lock
		/// covers only the file read and write, because the CObjRoutes instance is local to this
		/// call.
		/// </summary>
		static void ProcessGetRoutesRequest(CacheRequest req)
		{
			RoutesRequest r = (RoutesRequest)req.RequestParams;

			CObjRoutes cr = new CObjRoutes(r.VehicleId);
			lock (LockerCacheRoutes)
			{
				cr.Read(CacheDirClient);
			}

			// The code returned by Update is passed into the final reply unchanged, even though
			// the reply result is always Ok.
			ResultCodes rc= cr.Update(req);

			List<RouteSegment> segments = cr.GetDataFromMem(r);

			// ClearOlderData runs after the requested data has already been copied out, so
			// trimming cannot remove segments from this reply.
			cr.ClearOlderData();
			lock (LockerCacheRoutes)
			{
				cr.Write(CacheDirClient);
			}


			//update from hard
			int from = r.From;
			// The incomplete-routes query starts where the cached data ends: at the StopTime of
			// the last segment, or at r.From when nothing was found.
			if (segments != null && segments.Count > 0)
			{
				from = segments[segments.Count - 1].StopTime;
			}

			// Local time is converted to UTC before Tools.ToMyCarTime, so the one-hour threshold
			// is on the same scale as r.From and r.To.
			DateTime now = DateTime.Now;
			now= now.ToUniversalTime();
			int timeMinusOneHour = Tools.ToMyCarTime(now.AddHours(-1));

			// Example: r.To = 5000 and the last cached StopTime = 4200 give from = 4200 < 5000.
			// The open routes from 4200 are fetched only if 5000 is later than now minus one hour.
			// Ranges that end more than an hour ago never trigger this query.
			if (from < r.To && r.To > timeMinusOneHour)
			{
				RoutesNotCompleteRequest rnc = new RoutesNotCompleteRequest(r);
				rnc.From = from;

				List<RouteSegment> notCompleteRoutes = cr.GetNotCompletedRoutes(rnc);
				if (notCompleteRoutes != null && notCompleteRoutes.Count > 0)
				{
					segments.AddRange(notCompleteRoutes);
				}
			}

			req.SetReply(segments, ReqResult.Ok, rc);
		}


		#endregion

		#region RoutesPerson

		/// <summary>
		/// Queues a person-route request with a timeout value of 200, larger than the 30 used by
		/// most requests here.
		/// </summary>
		public static CacheRequest GetRoutesPersonAsync(RoutesPersonRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetRoutesPerson, r, resultFN, 200);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Follows the same read, update, extract, trim and write steps as ProcessGetRoutesRequest.
		/// The cache is keyed by person id and RFID, and open routes are fetched with a
		/// RoutesPersonNotCompleteRequest.
		/// </summary>
		static void ProcessGetRoutesPersonRequest(CacheRequest req)
		{
			RoutesPersonRequest r = (RoutesPersonRequest)req.RequestParams;

			CObjRoutesPerson cr = new CObjRoutesPerson(r.IdPerson, r.RFID);
			lock (LockerCacheRoutes)
			{
				cr.Read(CacheDirClient);
			}

			ResultCodes rc = cr.Update(req);

			List<RouteSegment> segments = cr.GetDataFromMem(r);

			cr.ClearOlderData();
			lock (LockerCacheRoutes)
			{
				cr.Write(CacheDirClient);
			}


			//update from hard
			int from = r.From;
			if (segments != null && segments.Count > 0)
			{
				// As with vehicle routes, the last segment's StopTime becomes the start of the
				// incomplete-routes query.
				from = segments[segments.Count - 1].StopTime;
			}

			DateTime now = DateTime.Now;
			now = now.ToUniversalTime();
			int timeMinusOneHour = Tools.ToMyCarTime(now.AddHours(-1));

			// Open routes are queried only when cached data stops before r.To and r.To is within
			// the last hour or later.
			if (from < r.To && r.To > timeMinusOneHour)
			{
				RoutesPersonNotCompleteRequest rnc = new RoutesPersonNotCompleteRequest(r);
				rnc.From = from;

				List<RouteSegment> notCompleteRoutes = cr.GetNotCompletedRoutes(rnc);
				if (notCompleteRoutes != null && notCompleteRoutes.Count > 0)
				{
					segments.AddRange(notCompleteRoutes);
				}
			}

			req.SetReply(segments, ReqResult.Ok, rc);
		}


		#endregion

		#region SendMail

		public static CacheRequest SendRoutesMailAsync(RoutesMailRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.SendRoutesMail, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Sends the mail request to the server and replies with no payload. Success requires both
		/// the transport result and the server result code to be Ok.
		/// </summary>
		static void ProcessSendRoutesMailRequest(CacheRequest req)
		{
			CommRequest commRequest= CommRequestMgr.SendRequest((RoutesMailRequest)req.RequestParams);

			if (commRequest == null || commRequest.RequestResult!=ReqResult.Ok || commRequest.ResultCode!=ResultCodes.Ok)
			{
				// A null CommRequest means no reply arrived, so it is reported as Fail.
				// Otherwise the server's own code is passed on.
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				req.SetReply(null, ReqResult.Ok, commRequest.ResultCode);
				return;
			}

		}

		#endregion

		#region SendPersonalMail

		public static CacheRequest SendRoutesPersonMailAsync(RoutesPersonMailRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.SendRoutesPersonMail, r, resultFN, 120);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Same handling as ProcessSendRoutesMailRequest. A null CommRequest gives Fail, and
		/// otherwise the server's own code is passed on.
		/// </summary>
		static void ProcessSendRoutesPersonMailRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((RoutesPersonMailRequest)req.RequestParams);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				req.SetReply(null, ReqResult.Ok, commRequest.ResultCode);
				return;
			}

		}

		#endregion

		#region ActiveCars

		public static CacheRequest ActivCarsAsync(ActiveCarsRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetActiveCars, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Unlike the other forwarding handlers, only RequestResult is checked here. A reply
		/// carrying a non-Ok ResultCode is still returned with ReqResult.Ok, together with that
		/// code.
		/// </summary>
		static void ProcessActiveCarsRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((ActiveCarsRequest)req.RequestParams);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				ActiveCarsReply r = (ActiveCarsReply)commRequest.AReply;
				req.SetReply(r, ReqResult.Ok, commRequest.ResultCode);
			}
		}

		#endregion

		#region ParamsValues

		public static CacheRequest GetParamsValuesAsync(ParamsValuesRequest r, Request.DResultFn resultFN)
		{
			// From and To are in seconds, so this counts whole days in the range. Example: a range
			// of 3 days (259200 s) gives 3 and a timeout of 180. Anything shorter than one day
			// gives 0, which becomes 1, so the timeout is 60.
			int multicnt = (r.To - r.From) / 24 / 3600;
			if(multicnt==0)
			{
				multicnt = 1;
			}

			int newTimeOut= 60 * multicnt;

			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetParamsVal, r, resultFN, newTimeOut);
			AddUserRequest(req);
			return req;
		}

		static void ProcessGetParamsValuesRequest(CacheRequest req)
		{
			// The cast only checks that the parameters have the expected type and throws
			// InvalidCastException otherwise. LoadParams receives the whole request, and this
			// method sets no reply itself.
			_ = (ParamsValuesRequest)req.RequestParams;

			CObjParamsValues cr = new CObjParamsValues();
			cr.LoadParams(req);
		}


		#endregion

		#region SpeedLimits

		public static CacheRequest GetSpeedLimitsAsync(SpeedLimitsRequest r, Request.DResultFn resultFN)
		{
			// Same day count as for parameter values, but with 10 per day. Example: 2 days give a
			// timeout of 20.
			int multicnt = (r.To - r.From) / 24 / 3600;
			if (multicnt == 0)
			{
				multicnt = 1;
			}

			int newTimeOut = 10 * multicnt;

			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetSpeedLimit, r, resultFN, newTimeOut);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Same cache cycle as routes, using the speed-limit cache for one vehicle and its own
		/// lock. There is no incomplete-data step.
		/// </summary>
		static void ProcessGetSpeedLimitsRequest(CacheRequest req)
		{
			SpeedLimitsRequest r = (SpeedLimitsRequest)req.RequestParams;

			CObjSpeedLimits cr = new CObjSpeedLimits(r.IdVehicle);
			lock (LockerCacheSpeedLimits)
			{
				cr.Read(CacheDirClient);
			}

			ResultCodes rc = cr.Update(req);

			List<SpeedLimit> segments = cr.GetDataFromMem(r);

			cr.ClearOlderData();
			lock (LockerCacheSpeedLimits)
			{
				cr.Write(CacheDirClient);
			}

			req.SetReply(segments, ReqResult.Ok, rc);
		}


		#endregion

		#region GetVehicles

		public static CacheRequest GetVehiclesAsync(Request.DResultFn resultFN)
		{
			// A placeholder object serves as RequestParams because reading the vehicle cache needs
			// no parameters.
			object o = new object();
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetVehicles, o, resultFN, 30);

			AddUserRequest(req);
			return req;
		}

		static void ProcessGetVehiclesRequest(CacheRequest req)
		{
			CObjVehicles vehs = new CObjVehicles();
			lock (LockerCacheVehicles)
			{
				// The clone is built with CacheVehiclesAccess under the vehicle lock, so the reply
				// is a separate object the caller can use without holding the lock.
				vehs = CacheVehicles.Clone(CacheVehiclesAccess);

				// The log shows both the number of vehicles returned and the total in the cache.
				Logs.Log(Logs.LogLevel.Debug, "Showed vehicles: {0}, All:{1}", vehs.Vehicles.Count, CacheVehicles.Vehicles.Count);
			}

			req.SetReply(vehs, ReqResult.Ok, ResultCodes.Ok);
		}



		#endregion

		#region GetVehicle

		/// <summary>
		/// Get vehicle data from cache
		/// </summary>
		/// <param name="id">vehicle id</param>
		public static Vehicle GetVehicle(int id)
		{
			Vehicle ret=null;
			// The lookup runs under the vehicle lock so it cannot overlap with add, modify, delete
			// or clear operations on CacheVehicles.
			lock (LockerCacheVehicles)
			{
				ret=CacheVehicles.GetVehicle(id);
			}

			return ret;
		}

		#endregion

		#region AddVehicleAndDevice

		public static CacheRequest AddVehiclesAndDeviceAsync(AddVehicleAndDeviceRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.AddVehicleAndDevice, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// On a fully successful reply, both the vehicle and its device from the server are stored
		/// in the local caches before the caller is answered.
		/// </summary>
		static void ProcessAddVehiclesAndDeviceRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((AddVehicleAndDeviceRequest)req.RequestParams);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				AddVehiclesAndDeviceReply r = (AddVehiclesAndDeviceReply)commRequest.AReply;
				if (r != null)
				{
					AddVehicleToCache(r.Vehicle);
					AddOrModDeviceInCache(r.Dev);
					req.SetReply(r, commRequest.RequestResult, commRequest.ResultCode);
				}
			}

		}


		#endregion

		#region GetCachedVehicles

		/// <summary>
		/// Synchronous counterpart of ProcessGetVehiclesRequest: it returns the same
		/// Clone(CacheVehiclesAccess) result without going through the request queue.
		/// </summary>
		public static CObjVehicles GetVehicles()
		{
			CObjVehicles vehs = new CObjVehicles();
			lock (LockerCacheVehicles)
			{
				vehs =CacheVehicles.Clone(CacheVehiclesAccess);
			}

			return vehs;
		}

		#endregion

		#region RefreshVehicles

		/// <summary>
		/// Refresh all vehicles
		/// </summary>
		public static void RefreshVehicles()
		{
			//remove from cache
			lock (LockerCacheVehicles)
			{
				// The list is cleared under the lock, but UpdateVehicles runs after the lock is
				// released. Until it has reloaded the list, readers see an empty vehicle list.
				CacheVehicles.Vehicles.Clear();
			}

			UpdateVehicles(true);
		}

		#endregion

		#region AddVehicleToCache

		/// <summary>
		/// Adds the vehicle, saves the vehicle cache to CacheDirClient, and records the vehicle's
		/// IdMeasureObject in CacheVehiclesAccess, the collection passed to Clone. All three steps
		/// happen under one lock.
		/// </summary>
		public static void AddVehicleToCache(Vehicle v)
		{
			lock (LockerCacheVehicles)
			{
				CacheVehicles.Vehicles.Add(v);
				CacheVehicles.Write(CacheMgr.CacheDirClient);
				CacheVehiclesAccess.Add(v.IdMeasureObject);
			}
		}

		#endregion

		#region ConnectDevice

		public static CacheRequest ConnectDevice2CarAsync(ConnectDevice2CarRequest r, Request.DResultFn resultFN)
		{
			// The value 50 is used both as the queue timeout here and as the second argument to
			// SendRequest in the handler.
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.ConnectDevice, r, resultFN, 50);
			AddUserRequest(req);
			return req;
		}

		static void ProcessConnectDevice2CarRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((ConnectDevice2CarRequest)req.RequestParams, 50);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				// The server returns the device in its new state, and it replaces the cached entry
				// through AddOrModDeviceInCache.
				ConnectDevice2CarReply r = (ConnectDevice2CarReply)commRequest.AReply;
				if (r != null)
				{
					AddOrModDeviceInCache(r.Dev);
					req.SetReply(r, commRequest.RequestResult, commRequest.ResultCode);
				}
			}
		}

		/// <summary>
		/// Updates one device in the device cache and saves the cache to disk. Devices whose
		/// IdDevice is zero or negative are ignored, with no refresh and no write.
		/// </summary>
		public static void AddOrModDeviceInCache(Device d)
		{
			if(d.IdDevice<=0)
			{
				return;
			}

			lock (LockerCacheDevices)
			{
				CacheDevices.RefreshDevice(d);
				CacheDevices.Write(CacheDirClient);
			}
		}

		#endregion

		#region DisconnectDevice

		public static CacheRequest DisconnectDeviceAsync(DisconnectDeviceRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.DisconnectDevice, r, resultFN, 40);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Like connecting a device, a successful disconnect stores the device from the server
		/// reply in the device cache.
		/// </summary>
		static void ProcessDisconnectDeviceRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((DisconnectDeviceRequest)req.RequestParams);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				DisconnectDeviceReply r = (DisconnectDeviceReply)commRequest.AReply;
				if (r != null)
				{
					AddOrModDeviceInCache(r.Dev);
					req.SetReply(r, commRequest.RequestResult, commRequest.ResultCode);
				}
			}

		}

		#endregion

		#region ModVehicle

		public static CacheRequest ModVehicleAsync(ModVehicleRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.ModVehicle, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// After a successful server change, the vehicle from the reply replaces the cached entry
		/// and the cache is saved.
		/// </summary>
		static void ProcessModVehicleRequest(CacheRequest req)
		{
			CommRequest commRequest = CommRequestMgr.SendRequest((ModVehicleRequest)req.RequestParams, 30);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				ModVehicleReply r = (ModVehicleReply)commRequest.AReply;
				if(r!=null)
				{
					ModVehicleInCache(r.Vehicle);
					req.SetReply(r, commRequest.RequestResult, commRequest.ResultCode);
				}
			}

		}

		#endregion

		#region DelVehicle

		public static CacheRequest DelVehicleAsync(DelVehicleRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.DelVehicle, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// The request object is kept in r because the id of the vehicle to remove from the cache
		/// comes from the request, not from the reply.
		/// </summary>
		static void ProcessDelVehicleRequest(CacheRequest req)
		{
			DelVehicleRequest r= (DelVehicleRequest)req.RequestParams;
			CommRequest commRequest = CommRequestMgr.SendRequest(r, 30);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				DelVehicleReply replay = (DelVehicleReply)commRequest.AReply;
				if (replay != null)
				{
					DelVehicleInCache(r.IdVehicle);
					req.SetReply(replay, commRequest.RequestResult, commRequest.ResultCode);
				}
			}

		}

		/// <summary>
		/// Removes the vehicle from the list, saves the cache, and removes the same id from
		/// CacheVehiclesAccess. All of this happens under one lock, so readers never see these
		/// steps half done.
		/// </summary>
		public static void DelVehicleInCache(int id)
		{
			lock (LockerCacheVehicles)
			{
				CacheVehicles.DelVehicleFromCache(id);
				CacheVehicles.Write(CacheDirClient);
				CacheVehiclesAccess.Remove(id);
			}
		}

		public static void ModVehicleInCache(Vehicle v)
		{
			lock (LockerCacheVehicles)
			{
				CacheVehicles.ModVehicleInCache(v);
				CacheVehicles.Write(CacheDirClient);
			}
		}


		#endregion

		//FUEL LEVEL
		#region GetFuelLevel

		public static CacheRequest GetFuelCapacityAsync(int idVehicle, Request.DResultFn resultFN)
		{
			// The vehicle id is wrapped in a GetFuelCapacityRequest so the handler can send it to
			// the server unchanged if the value is not cached.
			GetFuelCapacityRequest r = new GetFuelCapacityRequest();
			r.IdVehicle = idVehicle;
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetFuelCapacity, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Answers from MaxFuels when the vehicle's capacity is already known, without contacting
		/// the server. Otherwise it asks the server and replies with the server's
		/// GetFuelCapacityReply.
		/// </summary>
		static void ProcessGetFuelCapacityRequest(CacheRequest req)
		{
			GetFuelCapacityRequest r = (GetFuelCapacityRequest)req.RequestParams;

			if(MaxFuels.TryGetValue(r.IdVehicle, out double fuelCapacity))
			{
				GetFuelCapacityReply rp = new GetFuelCapacityReply(ResultCodes.Ok);
				rp.Value = fuelCapacity;
				req.SetReply(rp, ReqResult.Ok, ResultCodes.Ok);

				return;
			}

			CommRequest commRequest = CommRequestMgr.SendRequest(r);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}

			GetFuelCapacityReply re = (GetFuelCapacityReply)commRequest.AReply;

			//ulozeni do cache
			if (re.ResultCode == ResultCodes.Ok && re.Value > 0)
			{
				MaxFuels.Add(r.IdVehicle, re.Value);
			}

			req.SetReply(re, ReqResult.Ok, commRequest.ResultCode);
		}

		#endregion

		#region GetDevices

		public static CacheRequest GetDevicesAsync(Request.DResultFn resultFN)
		{
			object o = new object();
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetDevices, o, resultFN, 30);

			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Like vehicles, devices are cloned under the lock and logged with both counts, so the
		/// caller gets a separate object.
		/// </summary>
		static void ProcessGetDevicesRequest(CacheRequest req)
		{
			CObjDevices devs = new CObjDevices();
			lock (LockerCacheDevices)
			{
				devs = CacheDevices.Clone();

				Logs.Log(Logs.LogLevel.Debug, "Get devices: {0}, All:{1}", devs.Devices.Count, CacheDevices.Devices.Count);
			}

			req.SetReply(devs, ReqResult.Ok, ResultCodes.Ok);
		}
		#endregion

		#region GetDevice

		public static Device GetDevice(int id)
		{
			Device ret = null;
			lock (LockerCacheDevices)
			{
				ret = CacheDevices.GetDevice(id);
			}

			return ret;
		}

		#endregion

		#region VehicleDevice

		/// <summary>
		/// RefreshDeviceCache runs before the lookup and outside the device lock. Then the device
		/// assigned to the vehicle is read under the lock.
		/// </summary>
		public static Device VehicleDevice(int idVehicle)
		{
			RefreshDeviceCache();

			Device device = null;
			lock (LockerCacheDevices)
			{
				device = CacheDevices.VehicleDevice(idVehicle);
			}

			return device;
		}

		#endregion

		#region UnallocatedDevs

		/// <summary>
		/// Returns whatever CacheDevices.UnallocatedDevs produces, read under the device lock.
		/// </summary>
		public static List<Device> UnallocatedDevs()
		{
			List<Device> devs = null;
			lock (LockerCacheDevices)
			{
				devs = CacheDevices.UnallocatedDevs();
			}

			return devs;
		}

		#endregion

		#region GetBuzzerState

		public static CacheRequest GetBuzzerStateAsync(int idDevice, Request.DResultFn resultFN)
		{
			// The bare device id is boxed as RequestParams, and the handler unboxes it with an int
			// cast.
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetBuzzerState, idDevice, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		static void ProcessGetBuzzerStateRequest(CacheRequest req)
		{
			//get buzzer state from server (to get it new from hardware)
			int r = (int)req.RequestParams;

			GetBuzzerStateRequest bs = new GetBuzzerStateRequest();
			bs.IdDevice = r;

			CommRequest commRequest = CommRequestMgr.SendRequest(bs);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				GetBuzzerStateReply replay = (GetBuzzerStateReply)commRequest.AReply;
				req.SetReply(replay, ReqResult.Ok, commRequest.ResultCode);
			}
		}

		#endregion

		#region SetBuzzerState

		public static CacheRequest SetBuzzerStateAsync(int idDevice, bool buzzerON, Request.DResultFn resultFN)
		{
			SetBuzzerStateRequest set = new SetBuzzerStateRequest();
			set.IdDevice = idDevice;

			// True maps to SPEAK and false to BUZZER_OFF. No other buzzer state can be set through
			// this method.
			if (buzzerON)
				set.BuzzerState = Torlafen.DataTypes.BuzzerState.SPEAK;
			else
				set.BuzzerState = Torlafen.DataTypes.BuzzerState.BUZZER_OFF;

			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.SetBuzzerState, set, resultFN, 30);

			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Sends the prepared state change and replies with no payload. Success requires both
		/// result values to be Ok.
		/// </summary>
		static void ProcessSetBuzzerStateRequest(CacheRequest req)
		{
			SetBuzzerStateRequest r = (SetBuzzerStateRequest)req.RequestParams;

			CommRequest commRequest = CommRequestMgr.SendRequest(r);

			if (commRequest == null || commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				ResultCodes rc = ResultCodes.Fail;
				if (commRequest != null)
				{
					rc = commRequest.ResultCode;
				}

				req.SetReply(null, ReqResult.Fail, rc);
				return;
			}
			else
			{
				req.SetReply(null, ReqResult.Ok, commRequest.ResultCode);
				return;
			}
		}
		#endregion

		#region GetTriggers

		/// <summary>
		/// Returns a clone of the trigger cache taken under the trigger lock.
		/// </summary>
		public static CObjTriggers GetTriggers()
		{
			CObjTriggers triggers;
			lock (LockerCacheTriggers)
			{
				triggers = CacheTriggers.Clone();
			}

			return triggers;
		}

		public static CacheRequest GetTriggersAsync(Request.DResultFn resultFN)
		{
			object o = new object();
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetTriggers, o, resultFN, 30);

			AddUserRequest(req);
			return req;
		}


		static void ProcessGetTriggersRequest(CacheRequest req)
		{
			CObjTriggers triggers = new CObjTriggers();
			lock (LockerCacheTriggers)
			{
				triggers = CacheTriggers.Clone();

				Logs.Log(Logs.LogLevel.Debug, "Showed triggers: {0}, All:{1}", triggers.Trigers.Count, CacheTriggers.Trigers.Count);
			}

			req.SetReply(triggers, ReqResult.Ok, ResultCodes.Ok);
		}


		#endregion

		#region AddTrigger

		public static CacheRequest AddTriggerAsync(Trigger t, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.AddTrigger, t, resultFN, 30);
			AddUserRequest(req);
			return req;
		}


		/// <summary>
		/// Rejects a trigger when SimilarTriggerExists finds a match in a clone of the cache,
		/// replying -1 with TriggerExists before any server call. On success the reply payload is
		/// the new server-assigned IdTrigger, and on failure it is -1.
		/// </summary>
		static void ProcessAddTriggerRequest(CacheRequest req)
		{
			Trigger trigger = (Trigger)req.RequestParams;
			lock (LockerCacheTriggers)
			{
				if (trigger.SimilarTriggerExists(CacheTriggers.Clone().Trigers))
				{
					req.SetReply(-1, ReqResult.Fail, ResultCodes.TriggerExists);
					return;
				}
			}


			AddTriggerRequest r = new AddTriggerRequest();
			r.Trigger = trigger;
			Logs.Log(Logs.LogLevel.Debug, "AddTriggerRequest - send request - TriggerType:{0}", r.Trigger.Type);

			CommRequest commRequest = CommRequestMgr.SendRequest(r);

			if (commRequest == null)
			{
				Logs.Log(Logs.LogLevel.Debug, "AddTriggerRequest - ERROR - TriggerType:{0}", r.Trigger.Type);

				req.SetReply(-1, ReqResult.Fail, ResultCodes.Fail);
				return;
			}

			// Unlike most handlers here, which force ReqResult.Fail, the server's own
			// RequestResult and ResultCode are passed on as they are.
			if (commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				Logs.Log(Logs.LogLevel.Debug, "AddTriggerRequest - ERROR - TriggerType:{0},  RequestResult:{1},  ResultCode:{2}", r.Trigger.Type, commRequest.RequestResult, commRequest.ResultCode);

				req.SetReply(-1, commRequest.RequestResult, commRequest.ResultCode);
				return;
			}


			// Only after the server accepts the trigger does it receive the server id, become
			// active and get the logged-in user as owner. It is then added and written to
			// CacheDirClientUser, the user's cache directory.
			lock (LockerCacheTriggers)
			{
				AddTriggerReply reply = (AddTriggerReply)commRequest.AReply;

				trigger.IdTrigger = reply.IdTrigger;
				trigger.Active = true;

				trigger.IdPerson = IdLoggedUser;
				CacheTriggers.Trigers.Add(trigger);
				CacheTriggers.Write(CacheDirClientUser);

				Logs.Log(Logs.LogLevel.Debug, "AddTriggerRequest - OK - IdTrigger:{0}", trigger.IdTrigger);
				req.SetReply(trigger.IdTrigger, commRequest.RequestResult, commRequest.ResultCode);
			}
		}

		/// <summary>
		/// Links an area to a trigger in memory under the area lock. Nothing is written to disk
		/// here.
		/// </summary>
		public static void SetAreaTrigger(int idArea, int idTrigger)
		{
			lock (LockerCacheAreas)
			{
				CacheAreas.SetTrigger(idArea, idTrigger);
			}
		}



		#endregion

		#region ModTrigger

		public static CacheRequest ModTriggerAsync(Trigger t, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.ModTrigger, t, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Uses the same similarity check and error handling as ProcessAddTriggerRequest, but the
		/// reply payload is null in every case. The cached trigger is updated and saved only after
		/// the server reports success.
		/// </summary>
		static void ProcessModTriggerRequest(CacheRequest req)
		{
			Trigger trigger= (Trigger)req.RequestParams;
			lock (LockerCacheTriggers)
			{
				if (trigger.SimilarTriggerExists(CacheTriggers.Clone().Trigers))
				{
					req.SetReply(-1, ReqResult.Fail, ResultCodes.TriggerExists);
					return;
				}
			}

			ModTriggerRequest r = new ModTriggerRequest();
			r.Trigger = trigger;
			CommRequest commRequest = CommRequestMgr.SendRequest(r);

			Logs.Log(Logs.LogLevel.Debug, "ModTriggerRequest - send request - IdTrigger:{0}", r.Trigger.IdTrigger);

			if (commRequest == null)
			{
				Logs.Log(Logs.LogLevel.Debug, "ModTriggerRequest - ERROR - IdTrigger:{0}", r.Trigger.IdTrigger);

				req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
				return;
			}

			if (commRequest.RequestResult != ReqResult.Ok || commRequest.ResultCode != ResultCodes.Ok)
			{
				Logs.Log(Logs.LogLevel.Debug, "ModTriggerRequest - ERROR -  - IdTrigger:{0},  - RequestResult:{1},  ResultCode:{2}", r.Trigger.IdTrigger, commRequest.RequestResult, commRequest.ResultCode);

				req.SetReply(null, commRequest.RequestResult, commRequest.ResultCode);
				return;
			}

			Logs.Log(Logs.LogLevel.Debug, "ModTriggerRequest - OK - IdTrigger:{0}", r.Trigger.IdTrigger);

			lock (LockerCacheTriggers)
			{
				CacheTriggers.Mod(trigger);
				CacheTriggers.Write(CacheDirClientUser);

				req.SetReply(null, commRequest.RequestResult, commRequest.ResultCode);
			}
		}

		#endregion

		#region DelTrigger

		public static CacheRequest DelTriggerAsync(int id, Request.DResultFn resultFN)
		{
			// The boxed trigger id is the request parameter, and the timeout value is 30.
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.DelTrigger, id, resultFN, 30);
			AddUserRequest(req);
			return req;
		}


		#endregion


	}
}
