using ElteRo.CliSrvComm.ProtobufMock;
using FentaTo.Communication;

namespace Shared.Communication3
{
	/// <summary>
	/// Klasa wiadomości oparta na protocol buffers
	/// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(MSG_MOParamsDataChangeExMsgPacket))]
    [ProtoInclude(2, typeof(MSG_MOParamsDataChangeEx2MsgPacket))]
    [ProtoInclude(3, typeof(MSG_MOParamsDataChangeEx3MsgPacket))]
    [ProtoInclude(4, typeof(MSG_MOParamsDataChangeMsgPacket))]
    [ProtoInclude(5, typeof(MSG_ReadDeviceSettingsRequest))]
    [ProtoInclude(6, typeof(MSG_ReadDeviceSettingsResult))]
    [ProtoInclude(7, typeof(MSG_WriteDeviceSettingsRequest))]
    [ProtoInclude(8, typeof(MSG_WriteDeviceSettingsResult))]
    [ProtoInclude(9, typeof(MSG_WriteDeviceFirmwareRequest))]
    [ProtoInclude(10, typeof(MSG_WriteDeviceFirmwareBegin))]
    [ProtoInclude(11, typeof(MSG_WriteDeviceFirmwareResult))]
    [ProtoInclude(12, typeof(MSG_TelemetricFrame))]
    [ProtoInclude(13, typeof(MSG_SetDeviceBOutputsRequest))]
    [ProtoInclude(14, typeof(MSG_SetDeviceBOutputsResult))]
    public class ProtoMsgBase : MsgBase
    {
    }
}
