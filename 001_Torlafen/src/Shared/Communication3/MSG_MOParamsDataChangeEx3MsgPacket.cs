/*
 * A parameter-data change message for one measure object and device, carrying a list of
 * MSG_ParamDataEx with a time, a frame number and a flag for basic data only. ClassID is marked
 * ProtoIgnore, unlike the members numbered 1 to 7.
 */
using System;
using ElteRo.CliSrvComm.ProtobufMock;

namespace Shared.Communication3
{
    [ProtoContract]
	public class MSG_MOParamsDataChangeEx3MsgPacket : ProtoMsgBase
	{
        [ProtoIgnore]
        public new static uint ClassID = 454;
        
        [ProtoMember(1)]
		public string	S_DBName = "";

        [ProtoMember(2)]
        public UInt64 S_DeviceSN;

        [ProtoMember(3)]
		public Int32 S_MeasureObjectID;

        [ProtoMember(4)]
		public FentaTo.Communication.MsgList<MSG_ParamDataEx> S_MOParamDataEx;

        [ProtoMember(5)]
        public DateTime S_Time;

        [ProtoMember(6)]
        public UInt32 S_FrameNr;

        [ProtoMember(7)]
        public bool ContainsBasicDataOnly;
	}
}
