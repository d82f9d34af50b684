/*
 * Three packets for device data transfer. The request carries a device serial number, type, data
 * ID and a raw byte block. The reply carries one Status flag. The message echoes serial, type and
 * data ID with a Sended flag. The request writes the block as an Int32 length followed by the
 * bytes, and reads it back through ReadBlock, which pulls the bytes in bounded chunks.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class SendDeviceDataRequest : NetPacket
    {
        public UInt64 SerialNo;
        /// <summary>
        /// Тип устройства
        /// </summary>
        public DeviceType DevType;
        /// <summary>
        /// Id данных
        /// </summary>
        public Int32 DataId;
        /// <summary>
        /// данные в бинарном виде
        /// </summary>
        public byte[] DataBin;

        public SendDeviceDataRequest():base()
        {
            mType = PacketType.SendDevData;
            mDataType = PacketDataType.Request;
            SerialNo = 0;
            DevType  = DeviceType.Unknown;
            DataId   = 0;
            DataBin  = null;
        }

        public SendDeviceDataRequest(UInt64 serialNo, DeviceType devType, Int32 id, byte[] data):base()
        {
            mType = PacketType.SendDevData;
            mDataType = PacketDataType.Request;
            SerialNo = serialNo;
            DevType  = devType;
            DataId   = id;
            DataBin  = data;
        }
        
        public override void Serialize(BinaryWriter wr)
        {
            // DataBin must be non-null here. 8 for the serial, 4 for the type, 4 for the ID and 4
            // for the length, so a 100-byte block gives 120.
            mDataLength = 8 + 4 + 4 + 4 + DataBin.Length;
            base.Serialize(wr);

            wr.Write(SerialNo);
            wr.Write((Int32)DevType);
            wr.Write(DataId);
            wr.Write(DataBin.Length);
            wr.Write(DataBin);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            SerialNo = rd.ReadUInt64();
            DevType  = (DeviceType)rd.ReadInt32();
            DataId   = rd.ReadInt32();

            int binLen = rd.ReadInt32();
            // A zero or negative length reads nothing and leaves DataBin as it was, which is null
            // on an instance built with the default constructor.
            if (binLen > 0)
            {
                DataBin = ReadBlock(rd, binLen);
            }
        }

        private static byte[] ReadBlock(BinaryReader rd, int length)
        {
            // Collects exactly length bytes, with the buffer growing only as data arrives instead
            // of allocating length bytes up front. BinaryReader.Read may return fewer bytes than
            // asked, hence the loop.
            using (MemoryStream ms = new MemoryStream())
            {
                // The chunk is at most 81920 bytes, and smaller for short blocks. Length 200000
                // with full reads takes 81920, 81920 and 36160 bytes.
                byte[] chunk = new byte[Math.Min(length, 81920)];
                int left = length;
                while (left > 0)
                {
                    int n = rd.Read(chunk, 0, Math.Min(left, chunk.Length));
                    // Read returns 0 at end of stream, so a block shorter than its declared length
                    // ends in EndOfStreamException instead of looping forever.
                    if (n <= 0)
                        throw new EndOfStreamException();
                    ms.Write(chunk, 0, n);
                    left -= n;
                }
                return ms.ToArray();
            }
        }
    }
    //--------------------------------

    [Serializable()]
    public class SendDeviceDataReply : NetPacket
    {
        public bool Status;

        public SendDeviceDataReply() : base()
        {
            mType = PacketType.SendDevData;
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
            // The reply payload is the one-byte Status.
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
    //--------------------------------

    [Serializable()]
    public class SendDeviceDataInfo : NetPacket
    {
        public UInt64  SerialNo;
        /// <summary>
        /// Тип устройства
        /// </summary>
        public DeviceType DevType;
        /// <summary>
        /// Id данных
        /// </summary>
        public Int32 DataId;        
        /// <summary>
        /// Отправлено
        /// </summary>
        public Boolean Sended;

        public SendDeviceDataInfo() : base()
        {
            mType = PacketType.SendDevData;
            mDataType = PacketDataType.Message;
            Sended   = true;
            SerialNo = 0;
            DataId   = 0;
            DevType = DeviceType.Unknown;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // 8 for the serial, 4 for the type, 4 for the ID and 1 for the Sended bool make 17
            // bytes.
            mDataLength = 8 + 4 + 4 + 1;
            base.Serialize(wr);

            wr.Write(SerialNo);
            wr.Write((Int32)DevType);
            wr.Write(DataId);
            wr.Write(Sended);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            SerialNo = rd.ReadUInt64();
            DevType  = (DeviceType)rd.ReadInt32();
            DataId   = rd.ReadInt32();
            Sended   = rd.ReadBoolean();
        }
    }
        
}
