/*
 * Request carrying a time span, a device type, a parameter ID, a device serial string and a
 * database name, plus a reply with one Status flag. The request payload is two tick values, two
 * Int32 values, and two strings, each sent as an Int32 byte count and ASCII bytes. The reply
 * payload is the single Status byte.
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
    public class RecalcParamRequest : NetPacket
    {
        public DateTime Beginning;
        public DateTime End;
        public DeviceType DevType;
        public Int32 IdParam;
        public string DevSerialNo;
        public string DBName;

        public RecalcParamRequest():base()
        {
            mType = PacketType.RecalcParam;
            mDataType = PacketDataType.Request;

            // Beginning and End are left as default(DateTime), which serializes as 0 ticks.
            IdParam  = 0;
            DevType  = DeviceType.Unknown;
            DevSerialNo = "";
            DBName = "";
        }

        public RecalcParamRequest(DateTime begin, DateTime end, Int32 idParam, 
                             DeviceType devType, string serial, string baseName)
            :base()
        {
            mType     = PacketType.RecalcParam;
            mDataType = PacketDataType.Request;

            Beginning = begin;
            End       = end;
            IdParam   = idParam;
            DevType   = devType;
            DevSerialNo = serial;
            DBName = baseName;           
        }
    
        public override void Serialize(BinaryWriter wr)
        {
            byte[] devSerial = System.Text.Encoding.ASCII.GetBytes(DevSerialNo);
            byte[] dataBase = System.Text.Encoding.ASCII.GetBytes(DBName);
            // The fixed part is 8 + 8 for the ticks, 4 for the device type, 4 for the parameter ID
            // and a 4-byte count before each string. Serial "A12" and database "main" give 3 + 4 +
            // 32 = 39.
            mDataLength = devSerial.Length + dataBase.Length + 8 + 8 + 4 + 4 + 4 + 4;
            base.Serialize(wr);

            wr.Write(Beginning.Ticks);
            wr.Write(End.Ticks);
            // DevType goes out as its Int32 value and is cast back without checking, so an
            // unlisted number still yields a DeviceType value on read.
            wr.Write((int)DevType);
            wr.Write((int)IdParam);
            wr.Write(devSerial.Length);
            wr.Write(devSerial);
            wr.Write(dataBase.Length);
            wr.Write(dataBase);
            SerializeEnd(wr);
        }
    
        public override void DeSerialize(BinaryReader rd)
        {
            Int64 timeBuff1 = rd.ReadInt64();
            Beginning = new DateTime(timeBuff1);
            
            Int64 timeBuff2 = rd.ReadInt64();
            End = new DateTime(timeBuff2);
            
            DevType  = (DeviceType)rd.ReadInt32();
            IdParam  = rd.ReadInt32();
            // Strings are read in the order they were written, serial first and then the database
            // name.
            DevSerialNo = DeserializeString(rd);
            DBName = DeserializeString(rd);
        }
    }
    //--------------------------------

    [Serializable()]
    public class RecalcParamReply : NetPacket
    {
        public bool Status;

        public RecalcParamReply() : base()
        {
            mType = PacketType.RecalcParam;
            mDataType = PacketDataType.Reply;
            Status = true;
        }
        //--------------------------------

        public override bool RequestAccepted()
        {
            // Reports the Status received in the reply, true unless the sender set it false.
            return Status;
        }
        //--------------------

        public override void Serialize(BinaryWriter wr)
        {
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
