/*
 * Request and reply for the DeviceInfoDBFilter exchange. The request carries a database name as an
 * Int32 byte count followed by ASCII bytes, and the reply carries one Status flag that
 * RequestAccepted returns.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Text;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class DeviceInfoDBFilterReq : NetPacket
    {
        public string DBName;

        public DeviceInfoDBFilterReq() : base()
        {
            mType = PacketType.DeviceInfoDBFilter;
            mDataType = PacketDataType.Request;
            DBName = "#";
        }

        public DeviceInfoDBFilterReq(string dbName)
            : base()
        {
            mType = PacketType.DeviceInfoDBFilter;
            mDataType = PacketDataType.Request;
            DBName = dbName;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // Encoding.ASCII replaces each non-ASCII character with '?', so such names do not
            // survive the round trip. For the default "#" the payload is 4 + 1 = 5 bytes.
            byte[] dataBase = System.Text.Encoding.ASCII.GetBytes(DBName);
            mDataLength = 4 + dataBase.Length;
            base.Serialize(wr);

            wr.Write(dataBase.Length);
            wr.Write(dataBase);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            // DeserializeString has to consume exactly the Int32 count and bytes that Serialize
            // writes, or every later read from the stream goes out of step.
            DBName = DeserializeString(rd);
        }
    }
    //--------------------------------

    [Serializable()]
    public class DeviceInfoDBFilterReply : NetPacket
    {
        public bool Status;

        public DeviceInfoDBFilterReply() : base()
        {
            mType = PacketType.DeviceInfoDBFilter;
            mDataType = PacketDataType.Reply;
            Status = true;
        }
        //--------------------------------

        public override bool RequestAccepted()
        {
            return Status;
        }
        //--------------------

        public override void Serialize(BinaryWriter wr)
        {
            // The reply payload is the one-byte Status, so mDataLength is 1.
            mDataLength = 1;
            base.Serialize(wr);

            wr.Write(Status);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            Status = rd.ReadBoolean();
        }
    }
}
