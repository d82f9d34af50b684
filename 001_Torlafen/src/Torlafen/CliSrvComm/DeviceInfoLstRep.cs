/*
 * Reply to a DeviceInfoLst request that carries no payload of its own. Serialize writes only the
 * NetPacket header and end, DeSerialize reads nothing, and RequestAccepted always reports true.
 */
using System;
using System.IO;
using Torlafen.DataTypes;


namespace Torlafen.CliSrvComm
{
    [Serializable]
    public class DeviceInfoLstRep: NetPacket
    {
        public DeviceInfoLstRep(): base()
        {
            mType = PacketType.DeviceInfoLst;
            // Shares PacketType.DeviceInfoLst with the request and list packets; the Reply data
            // type tells them apart.
            mDataType = PacketDataType.Reply;
        }
        //__________________________________________________________________________________________________________
        public override bool RequestAccepted()
        { return true; }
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
