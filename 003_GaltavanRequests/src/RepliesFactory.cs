/*
 * Maps a RequestType to a new, empty reply object through one switch, so incoming data can be read
 * into the right class with that class's Deserialize. Each call builds a separate instance with
 * its parameterless constructor. A type with no case yields null, so callers must check the result
 * before using it.
 */
namespace Galtavan.Requests
{
	/// <summary>
	/// This class is responsible for creating instances of reply for given 
	/// request type. It is used by requests recognition logic.
	/// </summary>
	public static class RepliesFactory
	{
		/// <summary>
		/// Supporting a new request type needs a case here; without one, the default branch returns
		/// null for it.
		/// </summary>
		public static GaltavanReply CreateReply(RequestType type)
		{
			switch(type)
			{
				case RequestType.Initialize:
					return new InitializeReply();
				// After base.Deserialize, LoginReply's own Deserialize checks ResultCode to decide
				// whether user data follows in the stream.
				case RequestType.Login:
					return new LoginReply();
				case RequestType.Logout:
					return new LogoutReply();
				case RequestType.VehicleList:
					return new VehicleListReply();
				case RequestType.VehicleUserList:
					return new VehicleUserListReply();
				// StatusReply starts with a FullStatus object that Deserialize fills in place.
				case RequestType.Status:
					return new StatusReply();
				case RequestType.PersonsList:
					return new PersonsListReply();
				case RequestType.PersonsUserList:
					return new PersonsUserListReply();
				case RequestType.ParametersList:
					return new ParametersListReply();
				case RequestType.AddPerson:
					return new AddPersonReply();
				case RequestType.ModPerson:
					return new ModPersonReply();
				case RequestType.DelPerson:
					return new DelPersonReply();
				case RequestType.CardFileChanges:
					return new CardFileChangesReply();
				case RequestType.OrgUnitsList:
					return new OrgUnitsListReply();
				case RequestType.UserOrgUnits:
					return new UserOrgUnitsReply();
				case RequestType.AddOrgUnit:
					return new AddOrgUnitReply();
				case RequestType.ModOrgUnit:
					return new ModOrgUnitReply();
				case RequestType.DelOrgUnit:
					return new DelOrgUnitReply();
				case RequestType.AreasList:
					return new AreasListReply();
				case RequestType.AddArea:
					return new AddAreaReply();
				case RequestType.ModArea:
					return new ModAreaReply();
				case RequestType.DelArea:
					return new DelAreaReply();
				case RequestType.VehiclesStatus:
					return new VehiclesStatusReply();
				// Routes and RoutesNC are both answered by RoutesReply; the NC variant has no
				// reply class of its own in this switch.
				case RequestType.Routes:
					return new RoutesReply();
				case RequestType.RoutesNC:
					return new RoutesReply();
				// ParamsValuesReply starts with empty Times and Values lists, which its
				// Deserialize then appends to.
				case RequestType.ParamsValues:
					return new ParamsValuesReply();
				case RequestType.GetPersonPhoto:
					return new GetPersonPhotoReply();
				case RequestType.SetPersonPhoto:
					return new SetPersonPhotoReply();
				// The MapTile, MapImage and CalculateMap replies start as Ok and fill their fields
				// only when Deserialize is called on them.
				case RequestType.MapTile:
					return new MapTileReply();
				case RequestType.MapImage:
					return new MapImageReply();
				case RequestType.CalculateMap:
					return new CalculateMapReply();
				case RequestType.StartStopNotify:
					return new StartStopNotifyReply();
				case RequestType.DriversStats:
					return new DriversStatsReply();
				// SpeedLimitsReply starts with an empty Limits list that Deserialize appends to.
				case RequestType.SpeedLimits:
					return new SpeedLimitsReply();
				case RequestType.SendMail:
					return new SendMailReply();
				case RequestType.TriggersList:
					return new TriggersListReply();
				case RequestType.AddTrigger:
					return new AddTriggerReply();
				case RequestType.ModTrigger:
					return new ModTriggerReply();
				case RequestType.DelTrigger:
					return new DelTriggerReply();
				case RequestType.ChangeTriggerNotify:
					return new ChangeTriggerNotifyReply();
				case RequestType.AlarmsCount:
					return new AlarmsCountReply();
				case RequestType.AlarmsList:
					return new AlarmsListReply();
				case RequestType.AlarmReaded:
					return new AlarmReadedReply();
				case RequestType.PasswordChange:
					return new PasswordChangeReply();
				// Same pairing as Routes: RoutesPerson and RoutesPersonNC share RoutesPersonReply.
				case RequestType.RoutesPerson:
					return new RoutesPersonReply();
				case RequestType.RoutesPersonNC:
					return new RoutesPersonReply();
				case RequestType.AreaEnters:
					return new AreaEntersReply();
				case RequestType.RoutesMail:
					return new RoutesMailReply();
				case RequestType.RoutesPersonMail:
					return new RoutesPersonMailReply();
				case RequestType.DevicesList:
					return new DevicesListReply();
				case RequestType.CreateAccount:
					return new CreateAccountReply();
				case RequestType.VehiclesMarks:
					return new VehiclesMarksReply();
				case RequestType.VehicleModels:
					return new VehicleModelsReply();
				case RequestType.CheckDevice:
					return new CheckDeviceReply();
				case RequestType.RepVat:
					return new RepVatReply();
				// Class names do not always mirror enum names, as with GlobCfgRead and
				// GlobalCfgReadReply. When tracing a type, search by its case here, not by name.
				case RequestType.GlobCfgRead:
					return new GlobalCfgReadReply();
				case RequestType.GlobCfgSave:
					return new GlobalCfgSaveReply();
				case RequestType.RepVatMail:
					return new RepVatMailReply();
				// RepVatRecMod maps to RepVatModRecReply, with the last two words swapped.
				case RequestType.RepVatRecMod:
					return new RepVatModRecReply();
				case RequestType.SetVatPeriod:
					return new SetVatPeriodReply();
				case RequestType.CounterSynch:
					return new CounterSynchReply();
				case RequestType.VehicleCounter:
					return new VehicleCounterReply();
				case RequestType.AddAreaTag:
					return new AddAreaTagReply();
				case RequestType.ModAreaTag:
					return new ModAreaTagReply();
				case RequestType.DelAreaTag:
					return new DelAreaTagReply();
				case RequestType.AddRouteTarget:
					return new AddRouteTargetReply();
				case RequestType.ModRouteTarget:
					return new ModRouteTargetReply();
				case RequestType.DelRouteTarget:
					return new DelRouteTargetReply();
				case RequestType.UnknownPersons:
					return new UnknownPersonsReply();
				case RequestType.AreaTagsList:
                    return new AreaTagsListReply();
				case RequestType.RoutesTargetsList:
					return new RoutesTargetsListReply();
				case RequestType.AddUser:
					return new AddUserReply();
				case RequestType.ModUser:
					return new ModUserReply();
				case RequestType.DelUser:
					return new DelUserReply();
				// The class name has plural Vehicles while the enum member is singular.
				case RequestType.AddVehicleAndDevice:
					return new AddVehiclesAndDeviceReply();
				case RequestType.AlarmParams:
					return new AlarmParamsReply();
				case RequestType.SetPersonRFID:
					return new SetPersonRFIDReply();
				// ConnectDevice maps to ConnectDevice2CarReply.
				case RequestType.ConnectDevice:
					return new ConnectDevice2CarReply();
				case RequestType.DisconnectDevice:
					return new DisconnectDeviceReply();
				case RequestType.ModVehicle:
					return new ModVehicleReply();
				case RequestType.DelVehicle:
					return new DelVehicleReply();
				case RequestType.GetUser:
					return new GetUserReply();
				case RequestType.RepVatHeader:
					return new RepVatHeaderReply();
				case RequestType.RepVatDelRec:
					return new RepVatDelRecReply();
				case RequestType.GetBuzzerState:
					return new GetBuzzerStateReply();
				case RequestType.SetBuzzerState:
					return new SetBuzzerStateReply();
				case RequestType.GetFuelCapacity:
					return new GetFuelCapacityReply();
				case RequestType.RepEco:
					return new RepEcoReply();
				case RequestType.Geocode:
					return new GeocodeReply();
				case RequestType.Degeocode:
					return new DegeocodeReply();
				// GetActiveCars drops the Get prefix in its reply class, ActiveCarsReply.
				case RequestType.GetActiveCars:
					return new ActiveCarsReply();
				case RequestType.SendChartParamsMail:
					return new SendChartParamsMailReply();
				case RequestType.UserRating:
					return new UserRatingReply();
				// These two types have no subclass. A plain GaltavanReply is returned, holding
				// only the shared header with the given type and ResultCodes.Ok.
				case RequestType.SentGeoActivation:
					return new GaltavanReply(RequestType.SentGeoActivation, ResultCodes.Ok);
				case RequestType.EtollActivation:
					return new GaltavanReply(RequestType.EtollActivation, ResultCodes.Ok);
				// Any value without a case, including an out-of-range number cast to RequestType,
				// yields null.
				default:
					return null;
			}
		}
	}
}
