/*
 * Request for the device information list, with no payload: only the NetPacket header and end are
 * written, and DeSerialize reads nothing.
 */
using System;
using System.IO;
using Torlafen.DataTypes;


namespace Torlafen.CliSrvComm
{
    [Serializable]
    public class DeviceInfoLstReq: NetPacket
    {
        public DeviceInfoLstReq() : base()
        {
            mType = PacketType.DeviceInfoLst;
            // The Request data type distinguishes it from DeviceInfoLstRep and
            // DeviceInfoLstPacket, which share the same packet type.
            mDataType = PacketDataType.Request;
        }
        //__________________________________________________________________________________________________________
        public override void Serialize(System.IO.BinaryWriter wr)
        {
            base.Serialize(wr);
            SerializeEnd(wr);
        }

        public override void DeSerialize(System.IO.BinaryReader rd)
        { }
    }
}
