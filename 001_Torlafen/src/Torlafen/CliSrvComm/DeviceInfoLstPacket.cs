/*
 * Sends a list of DeviceInfo records as a Message-type DeviceInfoLst packet. Serialize sums each
 * record's GetSerializeDataLength into the payload length, then writes the NetPacket header, the
 * record count and every record in list order, and finishes with SerializeEnd. DeSerialize reads
 * the count and rebuilds each record through DeviceInfo.Deserialize. DeviceInfo.Serialize and
 * Deserialize must keep the same field order and widths, and GetSerializeDataLength must stay in
 * step with what Serialize writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Torlafen.DataTypes;


namespace Torlafen.CliSrvComm
{
    [Serializable]
    public class DeviceInfoLstPacket: NetPacket
    {
        /// <summary>
        /// Null after construction, and Serialize iterates it directly, so it must be assigned
        /// before sending. DeSerialize always replaces it with a new list.
        /// </summary>
        public List<DeviceInfo> DevList;

        public DeviceInfoLstPacket() : base()
        {
            mType = PacketType.DeviceInfoLst;
            mDataType = PacketDataType.Message;
            DevList = null;
        }
        //__________________________________________________________________________________________________________
        public override void Serialize(System.IO.BinaryWriter wr)
        {
// lista <DeviceInfo> + count
            mDataLength = 4;
            // The initial 4 bytes are the record count. Two records with empty strings give 4 +
            // 100 + 100 = 204.
            foreach (DeviceInfo dI in DevList)
            {
                mDataLength += dI.GetSerializeDataLength();
            }
            // The length is totalled first, so it is already set when base.Serialize runs.
            base.Serialize(wr);
            wr.Write(DevList.Count);

            foreach (DeviceInfo dI in DevList)
            {
                dI.Serialize(wr);
            }
            SerializeEnd(wr);
        }
        //__________________________________________________________________________________________________________
        public override void DeSerialize(BinaryReader rd)
        {
            DevList = new List<DeviceInfo>();
            int count = rd.ReadInt32();
            // A zero or negative count reads no records and leaves an empty list.
            while (count-- > 0)
            {
                DeviceInfo dI = new DeviceInfo();
                dI.Deserialize(rd);
                DevList.Add(dI);
            }
        }
    }

    /// <summary>
    /// One device's status snapshot. Its fields travel in a fixed binary order, with enums as
    /// Int32, DateTime values as tick counts and the two strings through NetPacket's string
    /// helpers.
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        /// <summary>
        /// Online is 1 and later members count on from it, so DisableOnline is 2, DisableOffline 3
        /// and Offline 4. These numbers are what travel on the wire.
        /// </summary>
        public enum DevState
        {
            Unknown = 0,
            Online = 1,
            DisableOnline,
            DisableOffline,
            Offline,
        }

        public Torlafen.DataTypes.DeviceType DevType = Torlafen.DataTypes.DeviceType.Unknown;
        public DevState Status = DevState.Unknown;

        //identyfikacja
        public string DBName = "";
        public UInt64 SerialNumber = 0;

        /// <summary>
        /// DateTime.MinValue is sent as 0 ticks and read back as MinValue.
        /// </summary>
        public DateTime ConnectedTime = DateTime.MinValue;
        public DateTime DisconnectedTime = DateTime.MinValue;
        public DateTime LastErrorTime = DateTime.MinValue;
        public DevErrorCause LastErrorCause = DevErrorCause.None;
        public string ErrorMsg = "";

        public DateTime LastReceivingTime = DateTime.MinValue;
        public DateTime LastRecordTime = DateTime.MinValue;
        public Int32 LastRecordType = 0;

        public DateTime LastAlarmsTime = DateTime.MinValue;
        public Int64 Alarms = 0;


        public Int64 RemoteAddr = 0;
        public Int32 RemotePort = 0;

        public DeviceInfo()
        { }

        internal void Serialize(BinaryWriter wr)
        {
            wr.Write((Int32)DevType);
            wr.Write((Int32)Status);
            NetPacket.SerializeString(wr, DBName);
            wr.Write(SerialNumber);

            // Only Ticks are written, so DateTimeKind is not carried and Deserialize yields values
            // of Kind Unspecified.
            wr.Write(ConnectedTime.Ticks);
            wr.Write(DisconnectedTime.Ticks);

            wr.Write(LastErrorTime.Ticks);
            wr.Write((Int32)LastErrorCause);
            NetPacket.SerializeString(wr, ErrorMsg);

            wr.Write(LastReceivingTime.Ticks);
            wr.Write(LastRecordTime.Ticks);
            wr.Write(LastRecordType);

            wr.Write(LastAlarmsTime.Ticks);
            wr.Write(Alarms);

            wr.Write(RemoteAddr);
            wr.Write(RemotePort);
       }
        //__________________________________________________________________________________________________________

        internal void Deserialize(BinaryReader rd)
        {
            // Reads must follow Serialize's order exactly. A mismatch shifts every later field and
            // every following record in the list.
            DevType = (Torlafen.DataTypes.DeviceType)rd.ReadInt32();
            Status = (DevState)rd.ReadInt32();
            DBName = NetPacket.DeserializeString(rd);
            SerialNumber = rd.ReadUInt64();

            ConnectedTime = new DateTime(rd.ReadInt64());
            DisconnectedTime = new DateTime(rd.ReadInt64());

            LastErrorTime = new DateTime(rd.ReadInt64());
            LastErrorCause = (DevErrorCause)rd.ReadInt32();
            ErrorMsg = NetPacket.DeserializeString(rd);

            LastReceivingTime = new DateTime(rd.ReadInt64());
            LastRecordTime = new DateTime(rd.ReadInt64());
            LastRecordType = rd.ReadInt32();

            LastAlarmsTime = new DateTime(rd.ReadInt64());
            Alarms = rd.ReadInt64();

            RemoteAddr = rd.ReadInt64();
            RemotePort = rd.ReadInt32();
        }
        //__________________________________________________________________________________________________________

        internal int GetSerializeDataLength()
        {
            // The fixed-size fields written by Serialize, nine of 8 bytes and five of 4 bytes,
            // total 92. The rest of the 100 plus the character counts of DBName and ErrorMsg stand
            // for the two strings, so empty strings give exactly 100.
            return 100 + DBName.Length + ErrorMsg.Length;
        }
    }
}
