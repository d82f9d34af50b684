/*
 * Sends one message of each area through the same write and read helpers as
 * MessagesRoundTripTests. Each request is read back into a new object of its own class. Each reply
 * is read into the object that RepliesFactory creates for its Type, so these tests also check that
 * the factory returns exactly the sender's class. Because Read asserts that the whole stream was
 * consumed, every field written must also be read in step. The tests then compare field values
 * that exercise lists, nullable values, 64-bit numbers, polymorphic triggers and null byte arrays.
 */
using System.Collections.Generic;
using DataObjects;
using Galtavan.Requests;
using Xunit;

namespace GaltavanRequests.Tests
{
	/// <summary>
	/// Each message is written as CommRequestMgr writes it (BinaryWriter, UTF8) and read back: a
	/// request through a new object of its class, a reply through RepliesFactory as the client
	/// reads it. Every byte written must be read back.
	/// </summary>
	public class RoundTripTests
	{
		/// <summary>
		/// Overwrites SessionID with 4711 before writing, so any session set by the caller is lost.
		/// The new() constraint supplies an empty object to read into.
		/// </summary>
		static T Request<T>(T request) where T : GaltavanRequest, new()
		{
			request.SessionID = 4711;
			T copy = new T();
			MessagesRoundTripTests.Read(MessagesRoundTripTests.Bytes(request.Serialize), copy, copy.Deserialize);
			Assert.Equal(request.Type, copy.Type);
			Assert.Equal(4711, copy.SessionID);
			return copy;
		}

		/// <summary>
		/// The read target comes from the factory, not from the caller, and IsType demands the
		/// exact class. A factory that mapped the type to a different class would fail here even if
		/// the bytes matched.
		/// </summary>
		static T Reply<T>(T reply) where T : GaltavanReply
		{
			GaltavanReply copy = RepliesFactory.CreateReply(reply.Type);
			MessagesRoundTripTests.Read(MessagesRoundTripTests.Bytes(reply.Serialize), copy, copy.Deserialize);
			Assert.Equal(reply.ResultCode, copy.ResultCode);
			return Assert.IsType<T>(copy);
		}

		[Fact]
		public void InitializeAndLogin()
		{
			// ClientID is a string and AppVersion is taken from the shared version constant; both
			// are checked after the round trip.
			InitializeRequest init = Request(new InitializeRequest() { ClientID = "klient1", AppVersion = MyCarVersion.Version });
			Assert.Equal("klient1", init.ClientID);
			Assert.Equal(MyCarVersion.Version, init.AppVersion);

			// The server address is carried as one string including the port.
			InitializeReply initReply = Reply(new InitializeReply() { SrvAddress = "127.0.0.1:8080", ApiClientActualVersio = 7 });
			Assert.Equal("127.0.0.1:8080", initReply.SrvAddress);
			Assert.Equal(7, initReply.ApiClientActualVersio);

			// The password travels in the login request and is read back unchanged.
			LoginRequest login = Request(new LoginRequest() { ClientID = "klient1", Login = "jan", Password = "tajne1", AppVersion = 3 });
			Assert.Equal("klient1", login.ClientID);
			Assert.Equal("jan", login.Login);
			Assert.Equal("tajne1", login.Password);
			Assert.Equal(3, login.AppVersion);
		}

		[Fact]
		public void ListsCarryTheAskedIdsAndTheRecords()
		{
			// The asked ids are a list of ints whose order is kept.
			VehicleListRequest rq = Request(new VehicleListRequest() { IDs = new List<int> { 3, 5 } });
			Assert.Equal(new List<int> { 3, 5 }, rq.IDs);

			// Two vehicles, so the count and the order of the list are both checked.
			VehicleListReply vehicles = Reply(new VehicleListReply() { Vehicles = new List<Vehicle> {
				new Vehicle() { IdMeasureObject = 3, RegistrationNr = "WX 1234" },
				new Vehicle() { IdMeasureObject = 5, RegistrationNr = "KR 77" } } });
			Assert.Equal(2, vehicles.Vehicles.Count);
			Assert.Equal("KR 77", vehicles.Vehicles[1].RegistrationNr);

			// A reply carrying only an id list.
			PersonsUserListReply access = Reply(new PersonsUserListReply() { IDs = new List<int> { 8 } });
			Assert.Equal(new List<int> { 8 }, access.IDs);

			// 700000000123 is above the Int32 maximum of 2147483647, so this field must be written
			// as 64 bits.
			CardFileChangesRequest changesRq = Request(new CardFileChangesRequest() { LastChange = 700000000123L });
			Assert.Equal(700000000123L, changesRq.LastChange);
			// CardFile is an enum from the data types library; the record id and the 64-bit change
			// time are checked too.
			CardFileChangesReply changes = Reply(new CardFileChangesReply() { Changes = new List<CardFileChange> {
				new CardFileChange() { CardFile = Torlafen.DataTypes.CardFiles.Areas, IdRecord = 9, LastChange = 700000000200L, Operation = 2 } } });
			Assert.Equal(Torlafen.DataTypes.CardFiles.Areas, changes.Changes[0].CardFile);
			Assert.Equal(9, changes.Changes[0].IdRecord);
			Assert.Equal(700000000200L, changes.Changes[0].LastChange);
		}

		[Fact]
		public void AddModDelCarryTheRecordTheNewIdAndTheErrorCode()
		{
			Area area = new Area() { Name = "Baza", IdAreaType = 3, Tolerance = 50 };
			area.Points.Add(new AreaPointObj() { Latitude = 52.1, Longitude = 21.0 });
			// The area's points are a nested list with double coordinates, read back with the
			// area.
			AddAreaRequest add = Request(new AddAreaRequest() { Area = area });
			Assert.Equal("Baza", add.Area.Name);
			Assert.Single(add.Area.Points);
			Assert.Equal(52.1, add.Area.Points[0].Latitude);

			// Each add reply returns the id of the new record, in a field named differently per
			// class.
			Assert.Equal(12, Reply(new AddAreaReply() { AreaID = 12 }).AreaID);
			Assert.Equal(21, Reply(new AddPersonReply() { PersonID = 21 }).PersonID);
			Assert.Equal(4, Reply(new AddOrgUnitReply() { ID = 4 }).ID);

			// The person's RFID 123456789 is passed through the constructor and checked on the way
			// back.
			ModPersonRequest mod = Request(new ModPersonRequest() { Person = new Person(21, "Kowalski", "Jan", 123456789L) });
			Assert.Equal("Kowalski", mod.Person.LastName);
			Assert.Equal(123456789L, mod.Person.RFID);

			// A delete request carries only the id of the record to remove.
			Assert.Equal(33, Request(new DelRouteTargetRequest() { RouteTargetID = 33 }).RouteTargetID);

			// A refused change comes back with its code and an empty payload.
			Assert.Equal(ResultCodes.NoPrivilage, Reply(new DelAreaTagReply() { ResultCode = ResultCodes.NoPrivilage }).ResultCode);
		}

		[Fact]
		public void TriggersKeepTheirOwnClassAndParameters()
		{
			// Trigger parameters live in a Params object of each subclass, such as MinVoltage 11.5
			// here.
			TriggerVoltageLow voltage = new TriggerVoltageLow() { IdTrigger = 1, Notify = true, Active = true };
			voltage.Params.MinVoltage = 11.5;
			voltage.Params.VehicleID = 4;
			TriggerSpeedExceedXX speed = new TriggerSpeedExceedXX() { IdTrigger = 2 };
			speed.Params.SpeedLimit = 90;
			speed.Params.VehicleID = 5;

			// The list is typed as the base Trigger. Reading must rebuild each element as its own
			// subclass, including TriggerLossGPS with no parameters set.
			TriggersListReply list = Reply(new TriggersListReply() { Trigers = new List<Trigger> { voltage, speed, new TriggerLossGPS() { IdTrigger = 3 } } });
			Assert.Equal(3, list.Trigers.Count);
			// IsType both checks the subclass and casts, so its Params can be read.
			TriggerVoltageLow v = Assert.IsType<TriggerVoltageLow>(list.Trigers[0]);
			Assert.Equal(11.5, v.Params.MinVoltage);
			Assert.True(v.Notify);
			Assert.Equal(90, Assert.IsType<TriggerSpeedExceedXX>(list.Trigers[1]).Params.SpeedLimit);
			Assert.IsType<TriggerLossGPS>(list.Trigers[2]);

			// A single trigger inside a request is rebuilt polymorphically as well.
			AddTriggerRequest add = Request(new AddTriggerRequest() { Trigger = speed });
			Assert.Equal(5, Assert.IsType<TriggerSpeedExceedXX>(add.Trigger).Params.VehicleID);
			Assert.Equal(40, Reply(new AddTriggerReply() { IdTrigger = 40 }).IdTrigger);

			// Two plain fields: the trigger id and the notify flag.
			ChangeTriggerNotifyRequest notify = Request(new ChangeTriggerNotifyRequest() { IdTrigger = 40, Notify = true });
			Assert.Equal(40, notify.IdTrigger);
			Assert.True(notify.Notify);
		}

		[Fact]
		public void AlarmsCountsListsAndParams()
		{
			// Clone must give an independent copy: setting the original's Alarms to 0 afterwards
			// leaves the clone at 2.
			AlarmsCountReply count = Reply(new AlarmsCountReply() { Alarms = 2, AreaAlarms = 3, Notifications = 4 });
			AlarmsCountReply clone = count.Clone();
			count.Alarms = 0;
			Assert.Equal(2, clone.Alarms);
			Assert.Equal(3, clone.AreaAlarms);
			Assert.Equal(4, clone.Notifications);

			// 600000000000 exceeds the Int32 range, so TimeFrom is carried as 64 bits.
			AlarmsListRequest listRq = Request(new AlarmsListRequest() { ListType = AlarmUserType.Notice, TimeFrom = 600000000000L });
			Assert.Equal(AlarmUserType.Notice, listRq.ListType);
			Assert.Equal(600000000000L, listRq.TimeFrom);

			AlarmsListReply list = Reply(new AlarmsListReply() { Alarms = new List<AlarmObj> { new AlarmObj() { ID = 6, IdVehicle = 2, Address = "Polna 1" } } });
			Assert.Equal(6, list.Alarms[0].ID);
			Assert.Equal("Polna 1", list.Alarms[0].Address);

			AlarmReadedRequest readed = Request(new AlarmReadedRequest() { IdAlarm = 6, ListType = AlarmUserType.Area });
			Assert.Equal(AlarmUserType.Area, readed.ListType);

			// AlarmValue is a nullable decimal. The second parameter leaves it null, and it must
			// come back null, not 0.
			AlarmParamsReply prms = Reply(new AlarmParamsReply() { Params = new List<AlarmParam> {
				new AlarmParam() { IdParameter = 1, MeasureValue = 12.5m, AlarmValue = 12m },
				new AlarmParam() { IdParameter = 2, MeasureValue = 3m } } });
			Assert.Equal(12m, prms.Params[0].AlarmValue);
			// Null must survive the round trip as null.
			Assert.Null(prms.Params[1].AlarmValue);
		}

		[Fact]
		public void PersonPhotoAndRfid()
		{
			// The photo bytes come back exactly, including the zero byte.
			GetPersonPhotoReply photo = Reply(new GetPersonPhotoReply() { Photo = new byte[] { 0xFF, 0xD8, 0x00, 0x01 } });
			Assert.Equal(new byte[] { 0xFF, 0xD8, 0x00, 0x01 }, photo.Photo);
			// A reply without a photo keeps Photo null after reading.
			Assert.Null(Reply(new GetPersonPhotoReply()).Photo);

			// A null photo asks the server to remove it and must stay null.
			SetPersonPhotoRequest del = Request(new SetPersonPhotoRequest() { IdPerson = 5, Photo = null });
			// The null photo comes back null, not as an empty array.
			Assert.Equal(5, del.IdPerson);
			Assert.Null(del.Photo);

			// 9876543210 is above the Int32 maximum, so the RFID is carried as a 64-bit value.
			SetPersonRFIDRequest rfid = Request(new SetPersonRFIDRequest() { IdPerson = 5, NewRFID = 9876543210L });
			Assert.Equal(9876543210L, rfid.NewRFID);

			// RFIDs and Times are two parallel lists: 111 pairs with 10 and 222 with 20.
			UnknownPersonsReply unknown = Reply(new UnknownPersonsReply() { RFIDs = new List<long> { 111L, 222L }, Times = new List<int> { 10, 20 } });
			Assert.Equal(new List<long> { 111L, 222L }, unknown.RFIDs);
			Assert.Equal(new List<int> { 10, 20 }, unknown.Times);
		}

		[Fact]
		public void VehiclesDevicesBuzzerAndFuel()
		{
			// One reply carries two objects, a vehicle and the device assigned to it.
			AddVehiclesAndDeviceReply added = Reply(new AddVehiclesAndDeviceReply() {
				Vehicle = new Vehicle() { IdMeasureObject = 10, RegistrationNr = "PO 1" },
				Dev = new Device() { IdDevice = 20, SerialNR = "356000", IdMeasureObject = 10 } });
			Assert.Equal(10, added.Vehicle.IdMeasureObject);
			Assert.Equal("356000", added.Dev.SerialNR);

			// Both ids of the connection are separate fields and must not be swapped.
			ConnectDevice2CarRequest connect = Request(new ConnectDevice2CarRequest() { IdDevice = 20, IdVehicle = 10 });
			Assert.Equal(20, connect.IdDevice);
			Assert.Equal(10, connect.IdVehicle);

			// BuzzerState is an enum from the data types library.
			SetBuzzerStateRequest buzzer = Request(new SetBuzzerStateRequest() { IdDevice = 20, BuzzerState = Torlafen.DataTypes.BuzzerState.SPEAK });
			Assert.Equal(Torlafen.DataTypes.BuzzerState.SPEAK, buzzer.BuzzerState);

			// This reply class takes its result code as a constructor argument.
			GetFuelCapacityReply fuel = Reply(new GetFuelCapacityReply(ResultCodes.Ok) { Value = 55.5 });
			Assert.Equal(55.5, fuel.Value);
		}

		[Fact]
		public void UsersAndAccount()
		{
			// The password of the new user travels in the request and is checked after reading.
			AddUserRequest add = Request(new AddUserRequest() { IdWorker = 3, Login = "anna", Password = "x1" });
			Assert.Equal(3, add.IdWorker);
			Assert.Equal("x1", add.Password);
			Assert.Equal(17, Reply(new AddUserReply() { IdUser = 17 }).IdUser);

			// Enum results describe why a user change or account creation did not go through.
			Assert.Equal(EModUserResult.NotEditabledUser, Reply(new ModUserReply() { Result = EModUserResult.NotEditabledUser }).Result);

			UserRatingRequest rating = Request(new UserRatingRequest() { Rating = 5, Review = "Dobra" });
			Assert.Equal(5, rating.Rating);
			Assert.Equal("Dobra", rating.Review);

			// An account creation refused because the login is not unique.
			Assert.Equal(ECreateAccountResult.NotUniqLogin, Reply(new CreateAccountReply() { Result = ECreateAccountResult.NotUniqLogin }).Result);
			Assert.Equal("anna", Reply(new GetUserReply() { User = new User() { Login = "anna" } }).User.Login);
		}

		[Fact]
		public void NotifyCountersActivationAndGeocoding()
		{
			// The requested notify state is an enum and comes back unchanged.
			StartStopNotifyRequest set = Request(new StartStopNotifyRequest() { IdVehicle = 2, State = StartStopNotifyState.NotifySTOP });
			Assert.Equal(StartStopNotifyState.NotifySTOP, set.State);
			// Unknown is also a valid state on the wire.
			Assert.Equal(StartStopNotifyState.Unknown, Reply(new StartStopNotifyReply() { ActualState = StartStopNotifyState.Unknown }).ActualState);

			// The counter reading 12345.6 checks that the fractional part of the double survives.
			CounterSynchRequest synch = Request(new CounterSynchRequest() { IdVehicle = 2, Counter = new CounterState() { Time = 100, Value = 12345.6 } });
			Assert.Equal(12345.6, synch.Counter.Value);
			Assert.Equal(100, Reply(new VehicleCounterReply() { Counter = new CounterState() { Time = 100 } }).Counter.Time);

			// Vehicle id and activation flag are the whole request body.
			SentGeoActivationRequest sentGeo = Request(new SentGeoActivationRequest() { VehicleId = 2, Activate = true });
			Assert.Equal(2, sentGeo.VehicleId);
			Assert.True(sentGeo.Activate);

			// Coordinates are integers here, not doubles as in the area points.
			GeocodeReply geo = Reply(new GeocodeReply() { Latitude = 52229676, Longitude = 21012229 });
			Assert.Equal(21012229, geo.Longitude);
			// Reverse geocoding returns the address as one string.
			Assert.Equal("Warszawa", Reply(new DegeocodeReply() { Address = "Warszawa" }).Address);
		}
	}
}
