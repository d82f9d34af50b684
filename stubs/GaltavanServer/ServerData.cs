// Stand-in for the fleet server's database (not in the repository): one client's card files,
// read from the JSON data file the stand-in ships (galtavan-data.json) and kept in memory.
// Writes change what later reads return and are recorded as card file changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DataObjects;
using MyCarWebAPIsrv.API;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torlafen.DataTypes;
using Vehicle = DataObjects.Vehicle;

namespace GaltavanServer
{
    /// <summary>A login of the client: its password, its User record and the records it may see.</summary>
    public class Account
    {
        public string Password = "";
        public User User = new User();
        public List<int> Vehicles = new List<int>();
        public List<int> Persons = new List<int>();
        public List<int> OrgUnits = new List<int>();
        public List<string> Modules = new List<string>();
    }

    public class VehicleCounter { public int IdVehicle; public double Value; public int Time; }
    public class VatPeriod { public int IdVehicle; public CounterState Start; public CounterState End; }
    public class VatDescription { public int IdVehicle; public VatRecDesc Desc = new VatRecDesc(); }
    public class Place { public string City = "", Zip = "", Street = ""; public int Latitude, Longitude; }

    /// <summary>A road speed limit met by a vehicle.</summary>
    public class VehicleSpeedLimit : SpeedLimit
    {
        public int IdVehicle;
    }

    /// <summary>An RFID card read at a time (seconds since 2000-01-01) that belongs to no person.</summary>
    public class UnknownPerson
    {
        public long RFID;
        public int Time;
    }

    /// <summary>The data file: one client with its accounts and card files.</summary>
    public class ServerData
    {
        public string ClientID = "";
        public int StatusInterval = 10;
        public List<Account> Accounts = new List<Account>();
        public List<Vehicle> Vehicles = new List<Vehicle>();
        public List<Device> Devices = new List<Device>();
        public List<Parameter> Parameters = new List<Parameter>();
        public List<Person> Persons = new List<Person>();
        public List<OrgUnit> OrgUnits = new List<OrgUnit>();
        public List<Area> Areas = new List<Area>();
        public List<AreaTag> AreaTags = new List<AreaTag>();
        public List<RoutesTarget> RoutesTargets = new List<RoutesTarget>();
        /// <summary>Each trigger is an object with its "Type" (TriggerType) and that type's fields.</summary>
        public List<JObject> Triggers = new List<JObject>();
        public List<FullStatus> Statuses = new List<FullStatus>();
        public List<RouteSegment> Routes = new List<RouteSegment>();
        public List<RepEcoRecord> EcoRecords = new List<RepEcoRecord>();
        public List<AlarmObj> Alarms = new List<AlarmObj>();
        public List<WSTachoStatus> TachoStatuses = new List<WSTachoStatus>();
        /// <summary>Parameter values recorded with an alarm, by alarm ID.</summary>
        public Dictionary<int, List<AlarmParam>> AlarmParams = new Dictionary<int, List<AlarmParam>>();

        // Status group (ApiStatus.cs).
        /// <summary>Start/stop alarm state by vehicle id; a vehicle not listed has it Disabled.</summary>
        public Dictionary<int, StartStopNotifyState> StartStopNotify = new Dictionary<int, StartStopNotifyState>();
        /// <summary>Route segments still being driven (answered to the not-complete route requests).</summary>
        public List<RouteSegment> OpenRoutes = new List<RouteSegment>();
        /// <summary>Recorded parameter values; the vehicle is the parameter's.</summary>
        public List<ParamValue> ParamValues = new List<ParamValue>();
        public List<VehicleSpeedLimit> SpeedLimits = new List<VehicleSpeedLimit>();

        // Fleet group (ApiFleet.cs).
        /// <summary>Photos of persons by IdPerson (base64 in the file); a person has a photo when it has one here.</summary>
        public Dictionary<int, byte[]> PersonPhotos = new Dictionary<int, byte[]>();
        /// <summary>Fuel tank capacity (l) by vehicle id.</summary>
        public Dictionary<int, double> FuelCapacities = new Dictionary<int, double>();
        /// <summary>Buzzer state by device id; a device not listed has its buzzer off.</summary>
        public Dictionary<int, BuzzerState> BuzzerStates = new Dictionary<int, BuzzerState>();
        /// <summary>PINs of the devices the server knows, by serial number (CheckDevice).</summary>
        public Dictionary<string, string> DevicePins = new Dictionary<string, string>();
        /// <summary>RFID cards read in vehicles that belong to no person.</summary>
        public List<UnknownPerson> UnknownPersons = new List<UnknownPerson>();

        // Reports, mail, counters, settings, geocoding and catalogues (ApiReports.cs).
        /// <summary>Odometer readings: the vehicle's counter at a time; routes driven after it add their length.</summary>
        public List<VehicleCounter> Counters = new List<VehicleCounter>();
        /// <summary>VAT evidence periods: start and end counter of each vehicle's mileage log.</summary>
        public List<VatPeriod> VatPeriods = new List<VatPeriod>();
        /// <summary>Descriptions written over VAT log records (one description covers the routes in its time span).</summary>
        public List<VatDescription> VatDescriptions = new List<VatDescription>();
        public List<GlobalConfig> GlobalConfigs = new List<GlobalConfig>();
        /// <summary>The geocoder's gazetteer (coordinates in millionths of a degree).</summary>
        public List<Place> Places = new List<Place>();
        public List<VehicleMark> VehicleMarks = new List<VehicleMark>();
        public List<VehicleModel> VehicleModels = new List<VehicleModel>();

        public static ServerData Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(path));
        }
    }

    /// <summary>
    /// The card files in memory. Every public member locks the store; lists handed out are copies.
    /// </summary>
    public class DataStore
    {
        private readonly object Locker = new object();
        public readonly ServerData Data;
        public readonly List<Trigger> Triggers = new List<Trigger>();
        private readonly List<CardFileChange> Changes = new List<CardFileChange>();
        private long LastChangeTime;

        public DataStore(ServerData data)
        {
            Data = data;
            foreach (JObject jt in data.Triggers)
            {
                Trigger t = TriggerFactory.CreateTrigger((TriggerType)jt.Value<int>("Type"));
                JsonConvert.PopulateObject(jt.ToString(), t);
                Triggers.Add(t);
            }
        }

        public Account FindAccount(string clientID, string login)
        {
            if (clientID != Data.ClientID) return null;
            return Data.Accounts.FirstOrDefault(a => a.User.Login == login);
        }

        /// <summary>The account with the login and password, or null.</summary>
        public Account FindAccount(string clientID, string login, string password)
        {
            Account a = FindAccount(clientID, login);
            return a != null && a.Password == password ? a : null;
        }

        /// <summary>Records from a list: all of them when ids is empty, else those with the ids.</summary>
        public List<T> Select<T>(List<T> list, Func<T, int> id, List<int> ids)
        {
            lock (Locker)
                return list.Where(x => ids == null || ids.Count == 0 || ids.Contains(id(x))).ToList();
        }

        /// <summary>Adds a record with the next free id, records the change and returns the id.</summary>
        public int Add<T>(List<T> list, Func<T, int> id, Action<T, int> setId, CardFiles cardFile, T item)
        {
            lock (Locker)
            {
                int newId = list.Count == 0 ? 1 : list.Max(id) + 1;
                setId(item, newId);
                list.Add(item);
                AddChange(cardFile, newId, ModTypes.InsRecord);
                return newId;
            }
        }

        /// <summary>Replaces the record with the same id; false if there is none.</summary>
        public bool Mod<T>(List<T> list, Func<T, int> id, CardFiles cardFile, T item)
        {
            lock (Locker)
            {
                int idx = list.FindIndex(x => id(x) == id(item));
                if (idx < 0) return false;
                list[idx] = item;
                AddChange(cardFile, id(item), ModTypes.ModRecord);
                return true;
            }
        }

        /// <summary>Removes the record with the id; false if there is none.</summary>
        public bool Del<T>(List<T> list, Func<T, int> id, CardFiles cardFile, int recordId)
        {
            lock (Locker)
            {
                if (list.RemoveAll(x => id(x) == recordId) == 0) return false;
                AddChange(cardFile, recordId, ModTypes.DelRecord);
                return true;
            }
        }

        /// <summary>Changes made after the given time (ms since 2000-01-01).</summary>
        public List<CardFileChange> ChangesAfter(long lastChange)
        {
            lock (Locker)
                return Changes.Where(c => c.LastChange > lastChange).Select(c => c.Clone()).ToList();
        }

        /// <summary>Records a card file change; its operation code is the 001 ModTypes value.</summary>
        private void AddChange(CardFiles cardFile, int idRecord, ModTypes operation)
        {
            // Each change gets its own time, so changes made within one millisecond keep their order.
            long now = Tools.ToMyCarTimeLong(DateTime.UtcNow);
            LastChangeTime = Math.Max(now, LastChangeTime + 1);
            Changes.Add(new CardFileChange { CardFile = cardFile, IdRecord = idRecord, LastChange = LastChangeTime, Operation = (byte)operation });
        }
    }
}
