/*
 * Shared data holders for device communication: a device-data filter with value equality, an
 * aggregation status record, a parameter-change packet whose nested ParamData keeps one typed
 * parameter's raw arguments, a device status snapshot and a notice recipient. Only DevDataFilter
 * overrides Equals and GetHashCode, and both use the same five fields, so filters can serve as
 * dictionary keys or set members as long as those fields are not changed while stored. The other
 * classes are public fields with constructor or initializer defaults and no behaviour.
 */
using System;
using System.Collections.Generic;
using FentaTo.Communication;


namespace Shared.Communication3
{
    /**<summary> Data Filter settings for DeviceData </summary>*/
    public class DevDataFilter
    {
        public enum FilterBy { ByFrame, ByRecord }
        public string SerialNo;
        public FilterBy FilterType;
        public Torlafen.DataTypes.DeviceType DevType;
        /// <summary>
        /// BeginTime is not set by the constructor, so it keeps DateTime.MinValue, and it takes no
        /// part in Equals or GetHashCode; two filters differing only in BeginTime are equal.
        /// </summary>
        public DateTime RangeFrom, RangeTo, BeginTime;

        public DevDataFilter()
        {
            SerialNo = ""; FilterType = FilterBy.ByFrame; DevType = Torlafen.DataTypes.DeviceType.Unknown;
            // DateTime.Now is read twice, so RangeFrom and RangeTo can differ by a few ticks, and
            // two filters built at different moments are unequal until both ranges are assigned.
            RangeFrom = DateTime.Now; RangeTo = DateTime.Now;
        }

        override public int GetHashCode()
        {
            // Built from the same fields that Equals compares, so equal filters share a hash code.
            unchecked
            {
                // Seed 17 and multiplier 31 mix the fields in order; inside unchecked, products
                // that pass int.MaxValue wrap around instead of throwing OverflowException.
                int hash = 17;
                hash = hash * 31 + FilterType.GetHashCode();
                // A null SerialNo adds 0, which matches Equals, where two null serials compare
                // equal through string inequality.
                hash = hash * 31 + (SerialNo == null ? 0 : SerialNo.GetHashCode());
                hash = hash * 31 + DevType.GetHashCode();
                hash = hash * 31 + RangeFrom.GetHashCode();
                hash = hash * 31 + RangeTo.GetHashCode();
                return hash;
            }
        }

        override public bool Equals(object obj)
        {
            // Null or another type is never equal.
            if (!(obj is DevDataFilter)) return false;
            DevDataFilter objRecord = (DevDataFilter)obj;
            if (this.FilterType != objRecord.FilterType) return false;
            // String inequality is an ordinal, case-sensitive value comparison, so "ab" and "AB"
            // give different filters.
            if( this.SerialNo != objRecord.SerialNo) return false;
            if (this.DevType != objRecord.DevType) return false;
            // DateTime equality compares ticks only, so a local and a UTC value with the same
            // ticks count as equal here.
            if (this.RangeFrom != objRecord.RangeFrom) return false;
            if (this.RangeTo != objRecord.RangeTo) return false;
            return true;
        }
    }

    public class AggregObjSatus
    {
        public string BaseName;
        public int AggregID;
        public AggregationModules AggregType;
        public int IdMeasureObject, IdParameter;
        public DateTime StartTime;
        public DateTime? StopTime, LastRecordTime;
        public int AggCount;
        public bool Off;
        public AggregObjSatus()
        {
            BaseName = "";
            AggregID = 0;
            AggregType = AggregationModules.Unknown;
            IdMeasureObject = 0;
            IdParameter = 0;
            // StartTime starts at DateTime.MinValue, while StopTime and LastRecordTime are
            // nullable and start null.
            StartTime = DateTime.MinValue;
            StopTime = null;
            LastRecordTime = null;
            AggCount = 0;
            Off = false;
        }
    }

    // Parameters data
    public class MOParamsDataChangeMsgPacket
    {
        public MOParamsDataChangeMsgPacket() { }

        public class ParamData
        {
            private int ParamID;
            private object[] Params;
            private Torlafen.DataTypes.ParamTypes ParamType;
            public ParamData()
            {
                this.ParamID = 0;
                this.Params = null;
                this.ParamType = Torlafen.DataTypes.ParamTypes.None;
            }
            public ParamData(ParamData pd)
            {
                this.ParamID = pd.ParamID;
                // The args array is shared by reference, not copied, so changing an element
                // through one ParamData also changes what the copy returns.
                this.Params = pd.Params;
                this.ParamType = pd.ParamType;
            }
            /// <summary>
            /// Through params, a call such as SetParam(3, Location, 50.1, 19.9) stores both numbers
            /// in Params; each call replaces the previous id, type and arguments.
            /// </summary>
            public void SetParam(int id, Torlafen.DataTypes.ParamTypes type, params object[] args)
            {
                this.ParamID = id;
                this.ParamType = type;
                this.Params = args;
            }
            public object GetParam(int index)
            {
                // For Location, Params[0] and Params[1] are unboxed into a new double[2], which
                // throws InvalidCastException unless both were stored as boxed double. Each other
                // listed type returns the stored Params[0] object as is, and every other type,
                // including the constructor's None, returns null.
                switch (ParamType)
                {
                    case Torlafen.DataTypes.ParamTypes.Location: return new double[2] { (double)Params[0], (double)Params[1] };
                    case Torlafen.DataTypes.ParamTypes.Fuel:
                    case Torlafen.DataTypes.ParamTypes.Speed:
                    case Torlafen.DataTypes.ParamTypes.EngineSpeed:
                    case Torlafen.DataTypes.ParamTypes.Temperature:
                    case Torlafen.DataTypes.ParamTypes.Voltage:
                    case Torlafen.DataTypes.ParamTypes.Binary:
                    case Torlafen.DataTypes.ParamTypes.Analog:
                    case Torlafen.DataTypes.ParamTypes.Digital:
                    case Torlafen.DataTypes.ParamTypes.Pressure:
                    case Torlafen.DataTypes.ParamTypes.Humidity:
                    case Torlafen.DataTypes.ParamTypes.ElectricCurrent:
                    case Torlafen.DataTypes.ParamTypes.Ignition:
                    case Torlafen.DataTypes.ParamTypes.Distance:
                    case Torlafen.DataTypes.ParamTypes.Move:
                    case Torlafen.DataTypes.ParamTypes.MoveBinary:
                    case Torlafen.DataTypes.ParamTypes.Direction:
                    case Torlafen.DataTypes.ParamTypes.VisibleSatellites:
                    case Torlafen.DataTypes.ParamTypes.GSMLevel:
                    case Torlafen.DataTypes.ParamTypes.RFID:
                    case Torlafen.DataTypes.ParamTypes.Acceleration:
                    case Torlafen.DataTypes.ParamTypes.Crash:
                    case Torlafen.DataTypes.ParamTypes.FuelUsage:
                    case Torlafen.DataTypes.ParamTypes.WorkTime:
                    case Torlafen.DataTypes.ParamTypes.EcoDriving: return this.Params[0];
                }
                return null;
            }
            public Torlafen.DataTypes.ParamTypes GetParamType() { return this.ParamType; }
            public int GetParamID() { return this.ParamID; }
        }
    };

    /**<summary> Device Information - for Managers </summary>*/
    public class DeviceInfo
    {
        public enum DevState { Unknown, Online, DisableOnline, DisableOffline, Offline }

        /// <summary>
        /// Status starts as Unknown, the first DevState member, because no initializer is given.
        /// </summary>
        public DevState Status;
        public string DBName = "";   // website OB name
        public DateTime ConnectedTime = DateTime.MinValue, DisconnectedTime = DateTime.MinValue;
        public DateTime LastErrorTime = DateTime.MinValue;
         public Torlafen.DataTypes.DevErrorCause LastErrorCause;
        public string ErrorMsg = "";
        public DateTime LastReceivingTime = DateTime.MinValue, LastRecordTime = DateTime.MinValue, LastAlarmsTime = DateTime.MinValue;
        public Torlafen.DataTypes.DeviceType DevType;
        public ulong SerialNumber;
        public int LastRecordType = 0; // GPSElement Type

        public long Alarms = 0;

        public long RemoteAddr = 0;   // owner device IP address
        public int RemotePort = 0;    // owner device port number
        public UInt16 FirmvareVersion = 0; // owner device firmware version

        public byte DevKind = 0;
    }

    /**<summary>User info</summary>*/
    public class NoticeRecipient
    {
        public int IdRecipient;
        public byte MsgType;
        public int IDPerson;
        public string CellPhone = "";
        public string Mail = "";
        /// <summary>
        /// Starts as an empty list, so tokens can be added without a null check.
        /// </summary>
        public List<string> PUSHTokens = new List<string>();
    }
}
