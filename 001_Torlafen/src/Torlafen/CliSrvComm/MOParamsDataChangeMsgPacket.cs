/*
 * Message carrying one timestamp and a list of typed parameter values. Each ParamData holds an ID,
 * a ParamTypes value and an object array whose element type depends on that type. Its Serialize,
 * DeSerialize and GetSerializeDataLength switch over the same type groups, so the length declared
 * up front matches the bytes written. The packet sums those lengths into mDataLength, then writes
 * the Time ticks, the count and each entry. Reading checks the time and the count against the
 * static bounds before any entry is read.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Collections.Generic;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class MOParamsDataChangeMsgPacket : NetPacket
    {
        /// <summary>
        /// Inclusive bounds for Time on read; a value outside MinTime..MaxTime makes DeSerialize
        /// throw.
        /// </summary>
        public static readonly DateTime MinTime = new DateTime(2007, 1, 1);
        public static readonly DateTime MaxTime = new DateTime(2050, 1, 1);
        /// <summary>
        /// Upper limit on the entry count accepted by DeSerialize, checked before any entry is
        /// read.
        /// </summary>
        public static readonly int      MaxParamCount = 50;

        /// <summary>
        /// One parameter value, also the base of MOTimeParamChangeListMsgPacket.TimeParamData,
        /// which overrides its virtual serialization members.
        /// </summary>
        public class ParamData
        {
            private int         ParamID;
            /// <summary>
            /// Element types must match the casts in Serialize. Binary, Ignition, MoveBinary and
            /// Crash take a bool. Digital, VisibleSatellites, GSMLevel and RFID take an Int64.
            /// Location takes two doubles. The remaining listed types take a double.
            /// </summary>
            private object[]    Params;

            private ParamTypes  ParamType;  

            public ParamData()
            {
                ParamID = 0;
                Params = null;
                ParamType = ParamTypes.None;
            }
            //--------------------------------

            public ParamData(ParamData pd)
            {
                ParamID   = pd.ParamID;
                // The array reference is shared with pd, not copied, so changing an element
                // through one instance shows through the other.
                Params    = pd.Params;
                ParamType = pd.ParamType;
            }
            //--------------------------------

            public void SetParam(int id, ParamTypes type, params object[] args)
            {
                ParamID   = id;
                ParamType = type;
                // args is stored as given and not checked, so a wrong boxed type only fails later
                // in Serialize. For example, SetParam(1, ParamTypes.Speed, 60) boxes an int and
                // the (double) unboxing throws InvalidCastException, while 60.0 works.
                Params    = args;
            }
            //--------------------------------

            public object GetParam(int index)
            {
                // Scalar types return the stored boxed value. Location returns a new two-element
                // double array copied from Params. Any other type, including None, gives null.
                switch (ParamType)
                {
                    case ParamTypes.Fuel:
                    case ParamTypes.Speed:
                    case ParamTypes.EngineSpeed:
                    case ParamTypes.Temperature:
                    case ParamTypes.Voltage:
                    case ParamTypes.Binary:
                    case ParamTypes.Analog:                    
                    case ParamTypes.Digital:
                    case ParamTypes.Pressure:
                    case ParamTypes.Humidity:
                    case ParamTypes.ElectricCurrent:
                    case ParamTypes.Ignition:
                    case ParamTypes.Distance:
                    case ParamTypes.Move:
                    case ParamTypes.MoveBinary:
                    case ParamTypes.Direction:
                    case ParamTypes.VisibleSatellites:
                    case ParamTypes.GSMLevel:
                    case ParamTypes.RFID:
                    case ParamTypes.Acceleration:
                    case ParamTypes.Crash:
                    case ParamTypes.FuelUsage:
                        return Params[0];
                        
                    case ParamTypes.Location:
                        double[] outData = new double[2];
                        outData[0] = (double)Params[0];
                        outData[1] = (double)Params[1];
                        return outData;

                    default:
                        return null;
                }
            }
            //--------------------------------

            public ParamTypes GetParamType()
            {
                return ParamType;
            }
            //--------------------------------

            public int GetParamID()
            {
                return ParamID;
            }
            //--------------------------------

            internal virtual void Serialize(BinaryWriter wr)
            {
                // Layout is Int32 ID, Int32 type, then the value, whose width depends on the type
                // group. Types outside the groups write only the two Int32 values.
                wr.Write((int)ParamID);
                wr.Write((int)ParamType);

                switch (ParamType)
                {
                    case ParamTypes.Binary:
                    case ParamTypes.Ignition:
                    case ParamTypes.MoveBinary:
                    case ParamTypes.Crash:
                        wr.Write((bool)Params[0]);
                        break;

                    case ParamTypes.Fuel:
                    case ParamTypes.Speed:
                    case ParamTypes.EngineSpeed:
                    case ParamTypes.Temperature:
                    case ParamTypes.Voltage:
                    case ParamTypes.Analog:
                    case ParamTypes.Pressure:
                    case ParamTypes.Humidity:
                    case ParamTypes.ElectricCurrent:
                    case ParamTypes.Distance:
                    case ParamTypes.Move:
                    case ParamTypes.Direction:
                    case ParamTypes.Acceleration:
                    case ParamTypes.FuelUsage:
                        wr.Write((double)Params[0]);
                        break;

                    case ParamTypes.Digital:
                    case ParamTypes.VisibleSatellites:
                    case ParamTypes.GSMLevel:
                    case ParamTypes.RFID:
                        wr.Write((Int64)Params[0]);
                        break;

                    case ParamTypes.Location:
                        wr.Write((double)Params[0]);
                        wr.Write((double)Params[1]);
                        break;
                }
            }
            //--------------------------------

            internal virtual void DeSerialize(BinaryReader rd)
            {
                ParamID   = rd.ReadInt32();
                ParamType = (ParamTypes)rd.ReadInt32();

                // Params is rebuilt with the size and element type that Serialize used. For a type
                // outside the groups nothing more is read, and Params keeps its earlier value
                // (null on a new instance).
                switch (ParamType)
                {
                    case ParamTypes.Binary:
                    case ParamTypes.Ignition:
                    case ParamTypes.MoveBinary:
                    case ParamTypes.Crash:
                        Params    = new object[1];
                        Params[0] = rd.ReadBoolean();
                        break;

                    case ParamTypes.Fuel:
                    case ParamTypes.Speed:
                    case ParamTypes.EngineSpeed:
                    case ParamTypes.Temperature:
                    case ParamTypes.Voltage:
                    case ParamTypes.Analog:
                    case ParamTypes.Pressure:
                    case ParamTypes.Humidity:
                    case ParamTypes.ElectricCurrent:
                    case ParamTypes.Distance:
                    case ParamTypes.Move:
                    case ParamTypes.Direction:
                    case ParamTypes.Acceleration:
                    case ParamTypes.FuelUsage:
                        Params = new object[1];
                        Params[0] = rd.ReadDouble();
                        break;

                    case ParamTypes.Digital:
                    case ParamTypes.VisibleSatellites:
                    case ParamTypes.GSMLevel:
                    case ParamTypes.RFID:
                        Params = new object[1];
                        Params[0] = rd.ReadInt64();
                        break;

                    case ParamTypes.Location:
                        Params = new object[2];
                        Params[0] = rd.ReadDouble();
                        Params[1] = rd.ReadDouble();
                        break;
                }
            }
            //--------------------------------

            internal virtual int GetSerializeDataLength()
            {
                // Each length is the 8 bytes of ID and type plus the value: 1 for a bool gives 9,
                // 8 for a double or Int64 gives 16, and 16 for two doubles gives 24.
                switch (ParamType)
                {
                    case ParamTypes.Binary:
                    case ParamTypes.Ignition:
                    case ParamTypes.MoveBinary:
                    case ParamTypes.Crash:
                        return 9;

                    case ParamTypes.Fuel:
                    case ParamTypes.Speed:
                    case ParamTypes.EngineSpeed:
                    case ParamTypes.Temperature:
                    case ParamTypes.Voltage:
                    case ParamTypes.Analog:
                    case ParamTypes.Pressure:
                    case ParamTypes.Humidity:
                    case ParamTypes.ElectricCurrent:
                    case ParamTypes.Distance:
                    case ParamTypes.Move:
                    case ParamTypes.Direction:
                    case ParamTypes.Acceleration:
                    case ParamTypes.FuelUsage:
                        return 16;

                    case ParamTypes.Digital:
                    case ParamTypes.VisibleSatellites:
                    case ParamTypes.GSMLevel:
                    case ParamTypes.RFID:
                        return 16;

                    case ParamTypes.Location:
                        return 24;

                    default:
                        return 0;
                }
            }
            //--------------------------------
        }
        //--------------------------------

        public List<ParamData> MOParamData;
        /// <summary>
        /// Timestamp of the whole set, sent as DateTime.Ticks. Kind is not sent, so the value read
        /// back is DateTimeKind.Unspecified.
        /// </summary>
        public DateTime Time;

        public MOParamsDataChangeMsgPacket()
            : base()
        {
            mType = PacketType.ParamsDataChangeMsg;
            mDataType = PacketDataType.Message;
        }

        
        public override void Serialize(BinaryWriter wr)
        {
            // 12 covers the 8-byte ticks and the 4-byte count, and MOParamData must be non-null.
            // For example, one Speed entry and one Location entry give 12 + 16 + 24 = 52.
            mDataLength = 12;
            foreach (ParamData p in MOParamData)
            {
                mDataLength += p.GetSerializeDataLength();
            }

            base.Serialize(wr);

            wr.Write(Time.Ticks);
            wr.Write(MOParamData.Count);
            foreach (ParamData p in MOParamData)
            {
                p.Serialize(wr);
            }

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            MOParamData = new List<ParamData>();
            // new DateTime(ticks) throws ArgumentOutOfRangeException for a tick value outside the
            // DateTime range, before the bounds check below runs.
            Time = new DateTime(rd.ReadInt64());

            int count = rd.ReadInt32();
            // The count is checked before the loop, so at most MaxParamCount entries are read. A
            // negative count passes and reads none.
            if ((Time < MinTime) || (Time > MaxTime) || (count > MaxParamCount))
                throw new Exception("MOParamsDataChangeMsgPacket error");

            for (int i = 0; i < count; i++)
            {
                ParamData p = new ParamData();
                // Each entry reads its own type tag first, so entries of different types can
                // follow one another in one message.
                p.DeSerialize(rd);
                MOParamData.Add(p);
            }
        }
    }
}
