/*
 * Data shapes for JSON exchanged with a web API and its web socket messages. Newtonsoft
 * JsonProperty attributes map short JSON keys to readable property names. Each web socket wrapper
 * class carries exactly one payload in its Data field. Vehicle defines value equality on five
 * fields and a hash built from two of them.
 */
using MyCarWebAPIsrv.MyCar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MyCarWebAPIsrv.MyCar
{
    /// <summary>
    /// Carries only DataType. The three wrapper classes below each carry one payload type as Data.
    /// </summary>
    public class WebSocketData{
        public EDataType DataType;
    }
    public class WebSocketVehicleData{
        public API.WSVehicle Data;
    }
    public class WebSocketVehicleLocationData{
        public API.VehicleLocation Data;
    }
    public class WebSocketTachoStatusData{
        public API.WSTachoStatus Data;
    }
    /// <summary>
    /// Holds coordinates as doubles, while VehicleLocation keeps Lat and Lon as strings.
    /// </summary>
    public class LocalizationPoint{
        public double Lat { get; set; }
        public double Lon { get; set; }
    }
    /// <summary>
    /// Time and Value use the JSON keys "T" and "V", while ID keeps its own name. Because Value is
    /// typed object, Newtonsoft gives a JSON object or array as a JToken, so readers must check the
    /// runtime type.
    /// </summary>
    public class VehicleParam{
        public int ID { get; set; }
        [JsonProperty("T")]
        public DateTime Time { get; set; }
        [JsonProperty("V")]
        public object Value { get; set; }
    }
}

namespace MyCarWebAPIsrv.API
{
    // represents Vehicle in MyCarWebApi.
    public class Vehicle
    {
        // vehicle Id ("Id" in Json response)
        [JsonProperty("Id")]
        public int VehicleId { get; set; }
        // connection status of Device on vehicle ("CS")
        [JsonProperty("CS")]
        public int ConnectionStatus { get; set; }
        // last driver electronic Id ("LD")
        [JsonProperty("LD")]
        public string LastDriverElectronicId {get;set;}
        // driver Id ("DR")
        [JsonProperty("DR")]
        public int DriverID {get;set;}
        // object with last known coordinates ("LL")
        [JsonProperty("LL")]
        public VehicleLocation LastKnownLocation { get; set; }
        // module status ("MS")
        [JsonProperty("MS")]
        public int ModuleStatus { get; set; }
        // name ("Nm")
        [JsonProperty("Nm")]
        public string Name {get;set;}
        // registration number ("RN")
        [JsonProperty("RN")]
        public string RegistrationNumber {get;set;}
        // status ("St")
        [JsonProperty("St")]
        public int Status {get;set;}
        // id of the device main fuel parameter ("MF")
        [JsonProperty("MF")]
        public int? MainFuelParameterId {get;set;}

        /// <summary>
        /// Compares only Name, RegistrationNumber, LastDriverElectronicId, ConnectionStatus and
        /// Status. Vehicles that differ in VehicleId, DriverID, location, ModuleStatus or
        /// MainFuelParameterId still count as equal. String comparison here is by value, and null
        /// equals null.
        /// </summary>
        public override bool Equals(object obj)
        {
            Vehicle other = obj as Vehicle;
            if (other == null)
                return false;
            if (ReferenceEquals(this,other))
                return true;
            if (this.Name != other.Name)
                return false;
            if (this.RegistrationNumber != other.RegistrationNumber)
                return false;
            if (this.LastDriverElectronicId != other.LastDriverElectronicId)
                return false;
            if (this.ConnectionStatus != other.ConnectionStatus)
                return false;
            if (this.Status != other.Status)
                return false;
            return true;
        }
        /// <summary>
        /// Uses only Name and RegistrationNumber, which Equals also compares, so equal vehicles get
        /// equal hashes. A null string counts as 0. With both null the result is (17*23+0)*23+0 =
        /// 8993.
        /// </summary>
        public override int GetHashCode()
        {
            return (17*23+(this.Name!=null ? this.Name.GetHashCode() : 0)) * 23+ (this.RegistrationNumber!=null ? this.RegistrationNumber.GetHashCode() : 0);
        }
    }
    // vehicle position
    public class VehicleLocation
    {
        // position ID
        public int Id { get; set; }
        // latitude ("Lt")
        [JsonProperty("Lt")]
        public string Lat {get;set;}
        // longtitude ("Ln")
        [JsonProperty("Ln")]
        public string Lon { get; set; }
        // country ("Cr")
        [JsonProperty("Cr")]
        public string Country { get; set; }
        // county ("Ct")
        [JsonProperty("Ct")]
        public string County { get; set; }
        // district ("Ds")
        [JsonProperty("Ds")]
        public string District { get; set; }
        // borough ("Br")
        [JsonProperty("Br")]
        public string Borough { get; set; }
        // street ("St")
        [JsonProperty("St")]
        public string Street { get; set; }
        // road ("Rd")
        [JsonProperty("Rd")]
        public string Road { get; set; }
        // zip code ("Zp")
        [JsonProperty("Zp")]
        public string Zip { get; set; }
        // house number ("Hs")
        [JsonProperty("Hs")]
        public string HouseNr { get; set; }
    }

    /// <summary>
    /// Per card slot values, each read from the abbreviated key in its attribute, for example "A2W"
    /// to Act_2Weeks. RR11, RR9 and SD are dates, and all the others are integers.
    /// </summary>
    public class WSTachoSlotDetails
    {
        [JsonProperty("Id")]
        public long IDCard { get; set; }
        [JsonProperty("St")]
        public int State { get; set; }
        [JsonProperty("A2W")]
        public int Act_2Weeks { get; set; }
        [JsonProperty("A45")]
        public int Act_45h { get; set; }
        [JsonProperty("AM10")]
        public int Act_DayMax10h { get; set; }
        [JsonProperty("AM9")]
        public int Act_DayMax9h { get; set; }
        [JsonProperty("ADW")]
        public int Act_DaysInWeek { get; set; }
        [JsonProperty("AO9")]
        public int Act_DaysOver9h { get; set; }
        [JsonProperty("DD")]
        public int DayTime_Drive { get; set; }
        [JsonProperty("DRd")]
        public int DayTime_Ready { get; set; }
        [JsonProperty("DR")]
        public int DayTime_Rest { get; set; }
        [JsonProperty("DW")]
        public int DayTime_Work { get; set; }
        [JsonProperty("RR11")]
        public DateTime Recommended_Rest11h { get; set; }
        [JsonProperty("RR9")]
        public DateTime Recommended_Rest9h { get; set; }
        [JsonProperty("R11")]
        public int Rest_11hToday { get; set; }
        [JsonProperty("R2W")]
        public int Rest_2Weeks { get; set; }
        [JsonProperty("R45")]
        public int Rest_45min { get; set; }
        [JsonProperty("R9")]
        public int Rest_9hToday { get; set; }
        [JsonProperty("RP")]
        public int Rest_PrevWeek { get; set; }
        [JsonProperty("RW")]
        public int Rest_Week { get; set; }
        [JsonProperty("SD")]
        public DateTime StartDay { get; set; }
        [JsonProperty("W13")]
        public int Work_13h { get; set; }
        [JsonProperty("W15")]
        public int Work_15h { get; set; }
        [JsonProperty("W6")]
        public int Work_6h { get; set; }
        [JsonProperty("WW")]
        public int Work_Weekly { get; set; }
    }

    /// <summary>
    /// IdVehicle and Time use their own names as JSON keys. The two slots come from "S1" and "S2",
    /// and a slot absent from the JSON stays null.
    /// </summary>
    public class WSTachoStatus
    {
        public int IdVehicle { get; set; }
        public DateTime Time { get; set; }
        [JsonProperty("S1")]
        public WSTachoSlotDetails Slot1 { get; set; }
        [JsonProperty("S2")]
        public WSTachoSlotDetails Slot2 { get; set; }
    }

    /// <summary>
    /// Direction is typed object and takes any JSON value. SequenceNr is a nullable uint, so it
    /// stays null when "SN" is absent or null.
    /// </summary>
    public class WSVehicle{
        public int ID { get; set; }
        [JsonProperty("St")]
        public EVehicleStatus Status { get; set; }
        [JsonProperty("Dr")]
        public Object Direction { get; set; }
        [JsonProperty("LP")]
        public LocalizationPoint LocPoint { get; set; }
        [JsonProperty("DI")]
        public int DriverID { get; set; }
        [JsonProperty("Pr")]
        public List<VehicleParam> Parameters { get; set; }
        [JsonProperty("SN")]
        public uint? SequenceNr { get; set; }
    }
}
