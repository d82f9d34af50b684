/*
 * Holds the part of the static CacheMgr that runs queued user requests and handles login, logout,
 * password change and alarm requests. Public *Async methods build a CacheRequest with parameters,
 * a result callback and a timeout, then queue it with AddUserRequest. ProcessUserRequests takes
 * the request at the end of the shared UserRequests list and runs it on its own thread, where
 * ProcessUserRequest dispatches it by type and then calls its callback. RemoveTimeoutUserRequests
 * drops timed-out requests and calls their callbacks. All list access is guarded by URLocker, and
 * each cache has its own lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Galtavan.Requests;
using DataObjects;
using FentaTo;
using FentaTo.Log;
using FentaTo.Measurement.MyCarMeasurement;
using AppsLibrary.Communication;
using AppsLibrary.Communication.MyCarWebService;
using AppsLibrary.Communication.MyCarWebService.RequestObjects;
using Newtonsoft.Json;
using ElteRo;
using MyCarWebApi.Presentation.Http.Shared;

namespace AppsLibrary.Cache
{
	public static partial class CacheMgr
	{
		/// <summary>
		/// Removes every request whose result is Timeout and calls its callback once here, while
		/// URLocker is still held. The callback therefore runs inside the lock, so it must not wait
		/// on another thread that needs URLocker.
		/// </summary>
		private static void RemoveTimeoutUserRequests()
		{
			lock (URLocker)
			{
				// UserRequests.Count is read again on each pass, because removals shorten the list
				// during the loop.
				for (int i = 0; i < UserRequests.Count; i++)
				{
					CacheRequest req = UserRequests[i];
					if (req.RequestResult == ReqResult.Timeout)
					{
						UserRequests.RemoveAt(i);
						// Stepping back keeps the index on the element that moved into the freed
						// slot. For example, removing index 2 of five shifts the old index 3 to 2,
						// and without this step it would be skipped.
						i--;
						if (req.ResultFN != null)
						{
							req.ResultFN(req);
						}
					}
				}
			}
		}
		/// <summary>
		/// Called repeatedly to start at most one new request per call. Only the last element of
		/// UserRequests is checked, so the order of service depends on where AddUserRequest places
		/// new entries.
		/// </summary>
		private static void ProcessUserRequests()
		{
			CacheRequest req = null;
			lock (URLocker)
			{
				if (UserRequests.Count == 0)
				{	// neni co pracovat
					return;
				}
				//	Tady kontroluji RequestProgress; Pokud je processing nektery request nemelo by se spustit dalsi
				req = UserRequests[UserRequests.Count - 1];
				if (req.RequestProgress == ReqProgress.Processing)
				{	// pokud je progress processing, pak uz se zapracovava jeden request a tak nezacinam pracovat s dalsim
					return;
				}
				if (req.RequestProgress == ReqProgress.Done)
				{	// pokud je progress done, pak se jedna o uplne posledni request a ja jsem se uz priblizoval k timeoutu
					//	diky tomu jsem pozadavek neodstranil. Prave se vratil CommMgr uz neni co vyzvednout a tak neni duvod to
					//		ponechat dal v roure. 
					UserRequests.RemoveAt(UserRequests.Count - 1);
					return;
				}

				// The request is marked Processing while URLocker is still held. A second call
				// then sees Processing and returns instead of starting the same request twice.
				req.ChangeProgress(ReqProgress.Processing);
				//	spoustim pro kazdy na zvlastni vlakno, aby vicepozadavky nebly zdrzovany volanim nekonecnou dobu
				Thread thrd = new Thread(new ParameterizedThreadStart(ProcessUserRequest));
				thrd.Start(req);
			}
		}

		/// <summary>
		/// Runs on the thread started by ProcessUserRequests. It calls the Process* handler that
		/// matches RequestType, and each handler reports its outcome through req.SetReply. A type
		/// with no case here runs no handler, but its callback is still called below.
		/// </summary>
		private static void ProcessUserRequest(object request)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();
			CacheRequest req = (CacheRequest)request;
			switch (req.RequestType)
			{
				case CacheRequest.CacheRequestType.Login:
					ProcessLoginRequest(req);
					break;
				case CacheRequest.CacheRequestType.Logout:
					ProcessLogoutRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAlarms:
					ProcessGetAlarmsRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAreas:
					ProcessGetAreasRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetOrgUnits:
					ProcessGetOrgUnitsRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetPersons:
					ProcessGetPersonsRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetRoutes:
					ProcessGetRoutesRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetVehicles:
					ProcessGetVehiclesRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetFullStatus:
					ProcessGetFullStatusRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetShortStatus:
					ProcessGetShortStatusRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddPerson:
					ProcessAddPersonsRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModPerson:
					ProcessModPersonsRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelPerson:
					ProcessDelPersonsRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddArea:
					ProcessAddAreasRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModArea:
					ProcessModAreasRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelArea:
					ProcessDelAreasRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddOrgUnit:
					ProcessAddOrgUnitsRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModOrgUnit:
					ProcessModOrgUnitsRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelOrgUnit:
					ProcessDelOrgUnitsRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetStatusVehicles:
					ProcessGetStatusVehiclesRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetParamsVal:
					ProcessGetParamsValuesRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetStartStopNotify:
					ProcessGetStartStopNotifyRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetStatistics:
					ProcessGetStatisticsRequest(req);
					break;
				case CacheRequest.CacheRequestType.SendMail:
					ProcessSendMailRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetSpeedLimit:
					ProcessGetSpeedLimitsRequest(req);
					break;
				case CacheRequest.CacheRequestType.SetPersonsPhoto:
					ProcessAddPersonsPhotoRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetTriggers:
					ProcessGetTriggersRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddTrigger:
					ProcessAddTriggerRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModTrigger:
					ProcessModTriggerRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelTrigger:
					ProcessDelTriggerRequest(req);
					break;
				case CacheRequest.CacheRequestType.ChangeTriggerNotify:
					ProcessChangeTriggerNotifyRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAlarmsCnt:
					ProcessGetAlarmsCntRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAlarmsList:
					ProcessGetAlarmsListRequest(req);
					break;
				case CacheRequest.CacheRequestType.SetAlarmReaded:
					ProcessSetAlarmReadedRequest(req);
					break;
				case CacheRequest.CacheRequestType.PasswordChange:
					ProcessPasswordChangeRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetRoutesPerson:
					ProcessGetRoutesPersonRequest(req);
					break;
				case CacheRequest.CacheRequestType.SendRoutesMail:
					ProcessSendRoutesMailRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAreaEnters:
					ProcessGetAreaEntersRequest(req);
					break;
				case CacheRequest.CacheRequestType.SendRoutesPersonMail:
					ProcessSendRoutesPersonMailRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetDevices:
					ProcessGetDevicesRequest(req);
					break;
				case CacheRequest.CacheRequestType.CreateAccount:
					ProcessCreateAccountRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetVehiclesMarks:
					ProcessGetVehiclesMarksRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetVehicleModels:
					ProcessGetVehicleModelsRequest(req);
					break;
				case CacheRequest.CacheRequestType.CheckDevice:
					ProcessCheckDeviceRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepVat:
					ProcessGetRepVatRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepVatMail:
					ProcessSendRepVatMailRequest(req);
					break;
				case CacheRequest.CacheRequestType.GlobCfgRead:
					ProcessReadGlobalCfgRequest(req);
					break;
				case CacheRequest.CacheRequestType.GlobCfgSave:
					ProcessSaveGlobalCfgRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepVatModRec:
					ProcessRepVatModRecRequest(req);
					break;
				case CacheRequest.CacheRequestType.SetVatPeriod:
					ProcessSetVatPeriodRequest(req);
					break;
				case CacheRequest.CacheRequestType.CounterSynch:
					ProcessCounterSynchronizeRequest(req);
					break;
				case CacheRequest.CacheRequestType.VehicleCounter:
					ProcessGetVehicleCounterRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddAreaTag:
					ProcessAddAreaTagRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModAreaTag:
					ProcessModAreaTagRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelAreaTag:
					ProcessDelAreaTagRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddRouteTarget:
					ProcessAddRoutesTargetRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModRouteTarget:
					ProcessModRoutesTargetRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelRouteTarget:
					ProcessDelRoutesTargetRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetAreaTags:
					ProcessGetAreaTagsRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetRoutesTargets:
					ProcessGetRoutesTargetRequests(req);
					break;
				case CacheRequest.CacheRequestType.AddUser:
					ProcessAddUserRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModUser:
					ProcessModUserRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelUser:
					ProcessDelUserRequest(req);
					break;
				case CacheRequest.CacheRequestType.AddVehicleAndDevice:
					ProcessAddVehiclesAndDeviceRequest(req);
					break;
				case CacheRequest.CacheRequestType.ConnectDevice:
					ProcessConnectDevice2CarRequest(req);
					break;
				case CacheRequest.CacheRequestType.DisconnectDevice:
					ProcessDisconnectDeviceRequest(req);
					break;
				case CacheRequest.CacheRequestType.ModVehicle:
					ProcessModVehicleRequest(req);
					break;
				case CacheRequest.CacheRequestType.DelVehicle:
					ProcessDelVehicleRequest(req);
					break;
				case CacheRequest.CacheRequestType.AlarmParams:
					ProcessAlarmParamsRequest(req);
					break;
				case CacheRequest.CacheRequestType.UnknownPersons:
					ProcessUnknownPersonsRequest(req);
					break;
				case CacheRequest.CacheRequestType.SetPersonRFID:
					ProcessSetPersonRFIDRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetUser:
					ProcessGetUserRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepVatHeader:
					ProcessGetRepVatHeaderRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepVatDelRec:
					ProcessRepVatDelRecRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetBuzzerState:
					ProcessGetBuzzerStateRequest(req);
					break;
				case CacheRequest.CacheRequestType.SetBuzzerState:
					ProcessSetBuzzerStateRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetFuelCapacity:
					ProcessGetFuelCapacityRequest(req);
					break;
				case CacheRequest.CacheRequestType.RepEco:
					ProcessGetRepEcoRequest(req);
					break;
				case CacheRequest.CacheRequestType.Geocode:
					ProcessGetGeocodeRequest(req);
					break;
				case CacheRequest.CacheRequestType.Degeocode:
					ProcessGetDegeocodeRequest(req);
					break;
				case CacheRequest.CacheRequestType.GetActiveCars:
					ProcessActiveCarsRequest(req);
					break;
				case CacheRequest.CacheRequestType.SendChartParamsMail:
					ProcessSendChartParamsMailRequest(req);
					break;
				case CacheRequest.CacheRequestType.UserRating:
					ProcessUserRating(req);
					break;
				case CacheRequest.CacheRequestType.SentGeoActivation:
					ProcessSentGeoActivationChanage(req);
					break;
				case CacheRequest.CacheRequestType.EtollActivation:
					ProcessEtollActivationChanage(req);
					break;
			}
			
			// Timed-out requests already got their callback from RemoveTimeoutUserRequests, so
			// skipping them here keeps each callback to one call. On other results the callback
			// runs after the handler has returned, so any local cache writes made inside the
			// handler are finished by then.
			if (req.ResultFN != null && req.RequestResult != ReqResult.Timeout)
			{	// Timout result se zde volat nemuze - to by bylo duvodem zacykleni vlakna, protoze v ResultFN je jeste status : reagovani -> vypisem si  = Sending : waiting pro vysledek dotazu - take nemusi reagovat na to co ocekava u normalnich opracovani requestu
				req.ResultFN(req);
			}
			sw.Stop();
		}
		# region == Login & Logout ==
		/// <summary>
		/// Packs the login data into a five-string array in a fixed order: client, login, password,
		/// token and device type name. ProcessLoginRequest reads the array back by these same
		/// indexes. The log line records only the client and login.
		/// </summary>
		public static CacheRequest LoginAsync(string clientID, string login, string password, string token, NotificationDeviceType deviceType, Request.DResultFn resultFN)
		{
			string[] param = new string[5]; ;
			param[0] = clientID;
			param[1] = login;
			param[2] = password;
			param[3] = token;
			param[4] = deviceType.ToString();
			FentaTo.Log.Logs.Log(Logs.LogLevel.Information, "--------------------:Login to system myCar Biznes: Client:{0} Login: {1}-------------------------", clientID, login);
			// 15 is only the starting timeout; ProcessLoginRequest raises it with ExtendTimeout
			// before each long step.
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.Login, param, resultFN, 15);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Performs the full login. It first checks credentials on the web service, then sends the
		/// login request, then refills each cache in a fixed order while reporting progress from 10
		/// to 100. Any step that fails ends the request with an error reply. Background refreshing
		/// is paused when the method starts.
		/// </summary>
		private static void ProcessLoginRequest(CacheRequest req)
		{
			string[] param = (string[])req.RequestParams;
			PauseBackgroundThread();
			// A different client ID moves the image cache to a per-client subdirectory and reloads
			// the cached objects. Logging in again to the same client keeps the loaded objects.
			if (ClientID != param[0])
			{// add Client to static variable
				ClientID = param[0];
				// creation of cache directory
				CacheImages.ChangeCacheDirectory(CacheDirectory + PathDelimiter + ClientID);
				LoadCacheObjects();
			}

			LoginRequest loginRequest = new LoginRequest();
			loginRequest.ClientID = param[0];
			loginRequest.Login = param[1];
			loginRequest.Password = param[2];
			loginRequest.AppVersion = Galtavan.Requests.MyCarVersion.Version;

			// Defaults to "1" when no local parameter store is set. In that case the timeout below
			// is 180.
			string firstLoginDone = "1";
			if (LocalParamStoreFN != null)
			{
				LocalParamStoreFN("FirstLoginDone", ELocalParamOeration.Read, ref firstLoginDone);
			}
			// Maps the stored FirstLoginDone value to a timeout: "0" gives 60, "1" gives 180, "2"
			// gives 360, and any other value, including one the store returns empty, gives 1000.
			int prepareTimeout = firstLoginDone == "0" ? 60 : firstLoginDone == "1" ? 180 : firstLoginDone == "2" ? 360 : 1000;
			
			req.ExtendTimeout(prepareTimeout);

			// Blocks on the async call with .Result. Both Ok and ExternalClient let the login go
			// on; any other code ends with WebAPILoginFail.
			var r = MyCarWebService.Instance.GetUserPermissions(loginRequest.ClientID, loginRequest.Login, loginRequest.Password).Result;

			if ( (r == ResultCode.Ok) || (r == ResultCode.ExternalClient) )
			{
				CommRequest comreq = CommRequestMgr.SendRequest(loginRequest, prepareTimeout);
				if (comreq == null)
				{
					req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
					return;
				}

				// The communication request's own result and code are passed on unchanged, so the
				// caller sees the server's failure reason.
				if (comreq.ResultCode != ResultCodes.Ok)
				{	// aby se v UI ukazal spravny duvod, je tady zobecnene vraceni stavu chyby
					req.SetReply(comreq.AReply, comreq.RequestResult, comreq.ResultCode);
					return;
				}
				req.SetProgress(10.0);
				string lastCFChangeTimeS = "";
				// The last custom-field change time is stored per client under the key ClientID
				// plus "_LastCFChangeTime".
				LocalParamStoreFN(ClientID + "_LastCFChangeTime", ELocalParamOeration.Read, ref lastCFChangeTimeS);
				lock (LockerCFChanges)
				{
					if (long.TryParse(lastCFChangeTimeS, out LastCFChangeTime) == false)
					{
						// When there is no usable stored value, the time falls back to
						// milliseconds since 1 January 2000 up to twelve hours before now. The
						// fallback is used when the stored text is empty or cannot be parsed.
						LastCFChangeTime = (long)(DateTime.UtcNow.AddHours(-12) - new DateTime(2000, 01, 01)).TotalMilliseconds;
					}
				}
				LoginReply reply = (LoginReply)comreq.AReply;
				// The logged user's org unit, person ID, status interval, pro flag and permissions
				// are taken from the login reply before the cache updates run.
				mIdOrgUnitLoggedUser = reply.UserData.IdOwner;
				mIdLoggedUser = reply.UserData.IdPerson;
				MyCarMeasurement.SetCurrentUser(string.Format("{0}_{1}", loginRequest.ClientID, loginRequest.Login));
				mStatusInterval = reply.StatusInterval;
				IsProVersion = reply.IsProVersion;
				UserPermissions = reply.UserData.Permissions;
				CheckChanges(true);
				
				// The three alarm lists and the vehicle status cache are emptied so that data from
				// a previous session is not shown to this user.
				AlarmsList_Area.Alarms.Clear();
				AlarmsList_Alert.Alarms.Clear();
				AlarmsList_Notice.Alarms.Clear();
				CacheStatusVehicles.Vehicles.Clear();
				
				// Before each Update* call the request timeout is extended and pTimeout is reset.
				// The callee takes pTimeout by ref and may change it, and the value it leaves is
				// logged as ET when that step fails.
				req.ExtendTimeout(prepareTimeout);
				int pTimeout = prepareTimeout;
				if (UpdateVehicles(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateVehicles_Fail; ET=" + pTimeout.ToString());
					
					return;
				}
				req.SetProgress(15.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateParams(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateParams_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(25.0);
				// The trigger cache for the new user is loaded before UpdateTriggers refreshes it
				// from the server.
				LoadNewUserTrrigersCache();
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateTriggers(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateTriggers_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(35.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateVehiclesAccess(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateVehiclesAccess_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(40.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdatePersons(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdatePersons_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(45.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdatePersonsAccess(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdatePersonsAccess_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(50.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateOrgUnits(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateOrgUnits_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(55.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateOrgUnitsAccess(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateOrgUnitsAccess_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(60.0);

				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateAreas(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateAreas_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(70.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateAlarmsCnt(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateAlarmsCnt_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(75.0);
				// Unlike the other steps, the map queue update has no timeout and no failure
				// check.
				UpdateMapsQueues(true);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateDevices(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateDevices_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(80.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateAreaTags(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateAreaTags_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(90.0);
				req.ExtendTimeout(prepareTimeout);
				pTimeout = prepareTimeout;
				if (UpdateRoutestsTargets(true, ref pTimeout) == false)
				{
					InitializeCachesFail(req, "ProcessLoginRequest: UpdateRoutestsTargets_Fail; ET=" + pTimeout.ToString());
					return;
				}
				req.SetProgress(100.0);
				// Waits half a second after reporting 100 percent progress and before the final
				// reply is set.
				System.Threading.Thread.Sleep(500);

				// Nastavime logovani uzivatele na WebService - potrebuje kvuli hromaednym requestum, zadani reportu apod. kde nelze pouzit CommRequestMgr
				MyCarWebService.Instance.SetLoginInfo(loginRequest.ClientID, loginRequest.Login, loginRequest.Password);

				// Success is reported with the original login reply, so callers get the LoginReply
				// data.
				req.SetReply(comreq.AReply, comreq.RequestResult, comreq.ResultCode);
				
				ResumeBackgroundThread();

				// param[4] was written by deviceType.ToString() in LoginAsync, so parsing it back
				// gives the same enum value. Token registration happens after the reply, so a
				// registration failure does not fail the login.
				if(Enum.TryParse<NotificationDeviceType>(param[4], out NotificationDeviceType type))
                {
					RegisterToken(param[3], type);
                }
                else
                {
					Logs.Log(Logs.LogLevel.Warning, "Cannot parse " + param[4] + " to NotificationDeviceType enum");
                }
			}
			else
			{
				req.SetReply(null, ReqResult.Fail, ResultCodes.WebAPILoginFail);
			}
		}

		/// <summary>
		/// Registers the push token with the web service only when it differs from the locally
		/// stored one, or when none is stored. The token is saved locally only after a successful
		/// call, so later logins with the same token skip the service call.
		/// </summary>
		private static void RegisterToken(string token, NotificationDeviceType deviceType)
        {
			if (string.IsNullOrWhiteSpace(token))
			{
				FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Warning, "Token is null or empty (" + token + ")");
				return;
			}
			string storedToken = null;
			if (LocalParamStoreFN != null)
			{
				LocalParamStoreFN.Invoke(NotificationTokenKey, CacheMgr.ELocalParamOeration.Read, ref storedToken);
			}
			if (string.IsNullOrWhiteSpace(storedToken) || !token.Equals(storedToken))
			{
				var r = MyCarWebService.Instance.RegisterNotificationToken(token, deviceType).Result;
				if (r != ResultCode.Ok)
				{
					FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Warning, $"RegisterNotificationToken failed, ResultCode={r}");
					return;
				}
				if (LocalParamStoreFN != null)
				{
					LocalParamStoreFN.Invoke(NotificationTokenKey, CacheMgr.ELocalParamOeration.Write, ref token);
				}
			}
		}

		/// <summary>
		/// Unregisters the locally stored push token and then blanks it in the store. The next
		/// RegisterToken then sees no stored token and registers again. If unregistering fails, the
		/// stored token is kept.
		/// </summary>
		private static void UnregisterToken()
		{
			string storedToken = null;
			if (LocalParamStoreFN != null)
			{
				LocalParamStoreFN.Invoke(NotificationTokenKey, CacheMgr.ELocalParamOeration.Read, ref storedToken);
			}
			if(string.IsNullOrWhiteSpace(storedToken))
			{
				FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Warning, "UnregisterToken - Token is null or empty (" + storedToken + ")");
				return;
			}
			var r = MyCarWebService.Instance.UnregisterNotificationToken(storedToken).Result;
			if (r != ResultCode.Ok)
			{
				FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Warning, $"UnregisterNotificationToken failed, ResultCode={r}");
				return;
			}
			storedToken = "";
			if (LocalParamStoreFN != null)
			{
				LocalParamStoreFN.Invoke(NotificationTokenKey, CacheMgr.ELocalParamOeration.Write, ref storedToken);
			}
		}

		/// <summary>
		/// Logs the failing step with its timeout value, then fails the login request with
		/// LO_InitializeCachesFail so the UI can tell a cache loading failure from a credential
		/// failure.
		/// </summary>
		private static void InitializeCachesFail(CacheRequest req, string logInfo)
		{
			FentaTo.Log.Logs.Log(Logs.LogLevel.Information, logInfo);
			req.SetReply(null, ReqResult.Fail, ResultCodes.LO_InitializeCachesFail);
		}

		/// <summary>
		/// Queues a logout with no callback and a timeout of 5.
		/// </summary>
		public static CacheRequest Logout()
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.Logout, null, null, 5);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// Pauses background refreshing, removes the push token, clears the web service login and
		/// then sends the logout request. The reply is always Ok; when no communication request
		/// comes back, the reply object is null.
		/// </summary>
		private static void ProcessLogoutRequest(CacheRequest req)
		{
			PauseBackgroundThread();

			UnregisterToken();
			MyCarWebService.Instance.Logout();

			LogoutRequest logoutRequest = new LogoutRequest();
			CommRequest comreq = CommRequestMgr.SendRequest(logoutRequest, 5);
			req.SetReply(comreq?.AReply, ReqResult.Ok, ResultCodes.Ok);
		}

		/// <summary>
		/// Queues the caller's PasswordChangeRequest as is, with a timeout of 30.
		/// ProcessPasswordChangeRequest sends it unchanged.
		/// </summary>
		public static CacheRequest PasswordChangeAsync(PasswordChangeRequest aReq, Request.DResultFn resultFN)
		{
			FentaTo.Log.Logs.Log(Logs.LogLevel.Information, "PasswordChangeAsync");
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.PasswordChange, aReq, resultFN, 30);
			AddUserRequest(req);
			return req;
		}

		/// <summary>
		/// A missing communication request gives Fail. A bad result or code passes on the server's
		/// code with a Fail result. A success sets the typed reply only when it is not null.
		/// </summary>
		private static void ProcessPasswordChangeRequest(CacheRequest req)
		{
			CommRequest comreq = CommRequestMgr.SendRequest((PasswordChangeRequest)req.RequestParams);
			if (comreq == null)
			{
				FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "ProcessPasswordChangeRequest() ERROR: req=null ");
				req.SetReply(null, ReqResult.Fail, ResultCodes.Fail);
				return;
			}
			if ((comreq.RequestResult != ReqResult.Ok) || (comreq.ResultCode != ResultCodes.Ok))
			{
				FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "ProcessPasswordChangeRequest() ERROR: {0}; {1} ", comreq.RequestResult, comreq.ResultCode);
				req.SetReply(null, ReqResult.Fail, comreq.ResultCode);
				return;
			}

			PasswordChangeReply reply = (PasswordChangeReply)comreq.AReply;

			if (reply != null)
			{
				req.SetReply(reply, comreq.RequestResult, comreq.ResultCode);
			}
		}
		#endregion

		#region == Alarms ==
		/// <summary>
		/// The one-element parameter array is never read. ProcessGetAlarmsRequest answers from the
		/// alarm cache alone.
		/// </summary>
		public static CacheRequest GetAlarmsAsync(Request.DResultFn resultFN)
		{
			object[] param = new object[1];
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetAlarms, param, resultFN, 30);
			AddUserRequest(req);
			return req;
		}
		/// <summary>
		/// Replies with a clone made under LockerCacheAlarms, so the caller gets a snapshot that
		/// later cache updates do not change.
		/// </summary>
		private static void ProcessGetAlarmsRequest(CacheRequest req)
		{
			CObjAlarms list = null;
			lock (LockerCacheAlarms)
			{
				list = CacheAlarms.Clone();
			}
			req.SetReply(list, ReqResult.Ok, ResultCodes.Ok);
		}

		public static CacheRequest GetAlarmsCntAsync(Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetAlarmsCnt, null, resultFN, 30);
			AddUserRequest(req);
			return req;
		}
		/// <summary>
		/// Returns a clone of the alarm counters taken under LockerCacheAlarmsCnt, and logs the
		/// three counts.
		/// </summary>
		private static void ProcessGetAlarmsCntRequest(CacheRequest req)
		{
			CObjAlarmsCnt list = null;
			lock (LockerCacheAlarmsCnt)
			{
				list = CacheAlarmsCnt.Clone();
				FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "GetAlarmsCnt: AL:{0}, ArA:{1}, N:{2}", list.Reply.Alarms, list.Reply.AreaAlarms, list.Reply.Notifications);
			}
			req.SetReply(list, ReqResult.Ok, ResultCodes.Ok);
		}
		/// <summary>
		/// Synchronous form of the counter read. The new object made first is replaced by the
		/// clone, so callers always get a copy.
		/// </summary>
		public static CObjAlarmsCnt GetAlarmsCnt()
		{
			CObjAlarmsCnt list = new CObjAlarmsCnt();
			lock (LockerCacheAlarmsCnt)
			{
				list = CacheAlarmsCnt.Clone();
				FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "GetAlarmsCnt: AL:{0}, ArA:{1}, N:{2}", list.Reply.Alarms, list.Reply.AreaAlarms, list.Reply.Notifications);
			}
			return list;
		}

		/// <summary>
		/// Asks for alarms of the given type from one month before the local time now, converted to
		/// the application's tick format. Its timeout of 160 is longer than the other alarm
		/// requests because it loads a list.
		/// </summary>
		public static CacheRequest GetAlarmsListAsync(AlarmUserType listType, Request.DResultFn resultFN)
		{
			int monthsLimit = 1;
			long ticksStart = DataObjects.Tools.ToMyCarTimeLong(DateTime.Now.AddMonths(-monthsLimit));
			AlarmsListRequest aLReq = new AlarmsListRequest();
			aLReq.ListType = listType;
			aLReq.TimeFrom = ticksStart;
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.GetAlarmsList, aLReq, resultFN, 160);
			AddUserRequest(req);
			return req;
		}
		/// <summary>
		/// While holding LockerAlarmsList, it reads the stored list, loads up to the server count
		/// for this type, takes the in-memory items, trims old data, writes the file back and
		/// refreshes the counters. LockerCacheAlarmsCnt is taken inside this lock by GetAlarmsCnt,
		/// so the locks are acquired in that order.
		/// </summary>
		private static void ProcessGetAlarmsListRequest(CacheRequest req)
		{
			AlarmsListRequest aReq = (AlarmsListRequest)req.RequestParams;
			FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "GetAlarmsListRequest() TimeFrom:{0}, ListType:{1} ", DataObjects.Tools.FromMyCarTimeLong(aReq.TimeFrom), aReq.ListType);
			List<AlarmObj> resList = null;
			ResultCodes resCode = ResultCodes.Fail;
			lock (LockerAlarmsList)
			{
				CObjAlarmsList list = GetAlarmList(aReq.ListType);
				list.Read(CacheDirClientUser);
				// The cached counter for this type sets how much LoadList loads.
				int cnt = GetAlarmsCnt(aReq.ListType);
				resCode = list.LoadList(cnt);
				resList = list.GetDataFromMem();
				list.ClearOlderData();
				list.Write(CacheDirClientUser);
				UpdateAlarmsCnt(true);
			}
			req.SetReply(resList, ReqResult.Ok, resCode);
		}
		/// <summary>
		/// Maps an alarm type to its counter in the cached counts: Area to AreaAlarms, Alerts to
		/// Alarms and Notice to Notifications. Unknown and any other value give 0.
		/// </summary>
		private static int GetAlarmsCnt(AlarmUserType type)
		{
			lock (LockerCacheAlarmsCnt)
			{
				switch (type)
				{
					case AlarmUserType.Unknown: return 0;
					case AlarmUserType.Area: return CacheAlarmsCnt.Reply.AreaAlarms;
					case AlarmUserType.Alerts: return CacheAlarmsCnt.Reply.Alarms;
					case AlarmUserType.Notice: return CacheAlarmsCnt.Reply.Notifications;
					default: return 0;
				}
			}
		}
		/// <summary>
		/// Returns the shared list instance for Area, Alerts or Notice, not a copy, so changes made
		/// through it affect the cache for every caller.
		/// </summary>
		private static CObjAlarmsList GetAlarmList(AlarmUserType type)
		{
			CObjAlarmsList list = null;
			switch (type)
			{
				// Undefined or unknown types return null, and callers below call Read on the
				// result without checking, so the list type must be Area, Alerts or Notice.
				case AlarmUserType.Unknown: return null;
				case AlarmUserType.Area: list = AlarmsList_Area; break;
				case AlarmUserType.Alerts: list = AlarmsList_Alert; break;
				case AlarmUserType.Notice: list = AlarmsList_Notice; break;
				default: return null;
			}
			return list;
		}

		/// <summary>
		/// Queues the caller's AlarmReadedRequest, with a timeout of 30.
		/// </summary>
		public static CacheRequest SetAlarmReadedAsync(AlarmReadedRequest r, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.SetAlarmReaded, r, resultFN, 30);
			AddUserRequest(req);
			return req;
		}
		/// <summary>
		/// Marks the alarm as read on the server first. Only after success does it set the read
		/// flag in the local list for aReq.ListType.
		/// </summary>
		private static void ProcessSetAlarmReadedRequest(CacheRequest req)
		{
			AlarmReadedRequest aReq = (AlarmReadedRequest)req.RequestParams;

			CommRequest comreq = CommRequestMgr.SendRequest(aReq);

			if ((comreq == null) || (comreq.RequestResult != ReqResult.Ok) || (comreq.ResultCode != ResultCodes.Ok))
			{
				ResultCodes resultCode = ResultCodes.Fail;
				if (comreq != null)
				{
					resultCode = comreq.ResultCode;
				}
				FentaTo.Log.Logs.Log(Logs.LogLevel.Error, "SetAlarmReaded() ERROR: {0} ", resultCode);
				// The failure reply is -1 rather than a reply object, together with the server's
				// code when one exists and Fail otherwise.
				req.SetReply(-1, ReqResult.Fail, resultCode);
				return;
			}

			AlarmReadedReply reply = (AlarmReadedReply)comreq.AReply;
			if (reply != null)
			{
				req.SetReply(reply, comreq.RequestResult, comreq.ResultCode);
			}

			CObjAlarmsList list = GetAlarmList(aReq.ListType);
			list.Read(CacheDirClientUser);
			// The file is written back only when SetReaded reports a change, so an alarm that is
			// missing or already read causes no write.
			if (list.SetReaded(aReq.IdAlarm))
			{
				list.Write(CacheDirClientUser);
			}
		}

		/// <summary>
		/// The alarm ID goes into RequestParams as a boxed int, and the AlarmParams handler
		/// dispatched in ProcessUserRequest reads it from there.
		/// </summary>
		public static CacheRequest AlarmParamsAsync(int idAlarm, Request.DResultFn resultFN)
		{
			CacheRequest req = new CacheRequest(CacheRequest.CacheRequestType.AlarmParams, idAlarm, resultFN, 30);
			AddUserRequest(req);
			return req;
		}
		#endregion
	}
}
