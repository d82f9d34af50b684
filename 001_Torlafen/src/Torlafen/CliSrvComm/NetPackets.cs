/*
 * Pairs a packet with the manager it belongs to, and maps a packet type plus a data kind to a new,
 * empty instance of the matching packet class. Most types split into a request class and a reply
 * class according to the data kind. Some map to one class regardless of kind, and two split three
 * ways. Types not listed become an UnknownPacket built with the given data length.
 */
namespace Torlafen.CliSrvComm
{
    /// <summary>
    /// Couples a packet with its NetPacketMngrThread; both references are set once in the
    /// constructor and are not checked for null.
    /// </summary>
    public class ExternalPacket
    {
        public readonly NetPacketMngrThread Owner;
        public readonly NetPacket Packet;

        public ExternalPacket(NetPacketMngrThread owner, NetPacket packet)
        {
            Owner = owner;
            Packet = packet;
        }
    }


    public static class NetPacketFactory
    {
        /// <summary>
        /// The class is chosen only from type and dataType, and each call returns a new object. For
        /// a two-way type, Request picks the first class and any other data kind, not just Reply,
        /// picks the second. For example, KeyNegotiation with Request gives RSAPublicKeyPacket, and
        /// with Reply or Message gives SymmetricKeyPacket.
        /// </summary>
        public static NetPacket CreatePacket(PacketType type, PacketDataType dataType, int dataLength, bool isCrypted)
        {
            switch (type)
            {
                case PacketType.KeyNegotiation:
                    if (dataType == PacketDataType.Request)
                        return new RSAPublicKeyPacket();
                    else
                        return new SymmetricKeyPacket();

                case PacketType.Hello:
                    if (dataType == PacketDataType.Request)
                        return new HelloPacket();
                    else
                        return new HelloReply();
                //MMC Station service packets
                case PacketType.HelloDiag:
                    // Diagnostic hello pair, a separate type from Hello and HelloNew, each with
                    // its own request and reply classes.
                    if (dataType == PacketDataType.Request)
                        return new HelloPacketDiag();
                    else
                        return new HelloReplyDiag();

                case PacketType.MMCInit:
                    if (dataType == PacketDataType.Request)
                        return new InitMMCPacket();
                    else
                        return new InitMMCReply();

                case PacketType.MMCData:
                    if (dataType == PacketDataType.Request)
                        return new DataMMCPacket();
                    else
                        return new DataMMCReply();

                case PacketType.MMCEnd:
                    if (dataType == PacketDataType.Request)
                        return new EndMMCPacket();
                    else
                        return new EndMMCReply();

                case PacketType.CardFileMsg:
                    // This is the one type tested against Message instead of Request. A Message
                    // kind gives CardFileMsgPacket, while Request and Reply kinds both give
                    // CardFileMsgReply.
                    if (dataType == PacketDataType.Message)
                        return new CardFileMsgPacket();
                    else
                        return new CardFileMsgReply();

                case PacketType.MMCSrvMessage:
                    // dataType is not consulted here, so a Request or Reply header still yields
                    // MMCMsgPacket; the same holds for every case that returns a single class.
                    return new MMCMsgPacket();

                //client_serwer main module
                case PacketType.GetDevData:
                    if (dataType == PacketDataType.Request)
                        return new GetDevDataPacket();
                    else
                        return new GetDevDataReply();

                case PacketType.DeviceFrames:
                    return new DeviceFramesPacket();

                case PacketType.AddUser:
                    if (dataType == PacketDataType.Request)
                        return new AddUserPacket();
                    else
                        return new AddUserReply();

                case PacketType.ModUser:
                    if (dataType == PacketDataType.Request)
                        return new ModUserPacket();
                    else
                        return new ModUserReply();

                case PacketType.DeviceChange:
                    if (dataType == PacketDataType.Request)
                        return new DeviceChangePacket();
                    else
                        return new DeviceChangeReply();

                case PacketType.ServerTime:
                    if (dataType == PacketDataType.Request)
                        return new GetServerTimePacket();
                    else
                        return new GetServerTimeReply();

                case PacketType.ServerTimeMsg:
                    return new ServerTimeMsgPacket();

                case PacketType.DeviceInfoLst:
                    // One of two three-way types: Request gives DeviceInfoLstReq, Reply gives
                    // DeviceInfoLstRep, and any other kind, such as Message, gives
                    // DeviceInfoLstPacket.
                    if (dataType == PacketDataType.Request)
                        return new DeviceInfoLstReq();
                    else if (dataType == PacketDataType.Reply)
                        return new DeviceInfoLstRep();
                    else
                        return new DeviceInfoLstPacket();

                case PacketType.DeviceData:
                    return new DeviceDataPacket();

                case PacketType.EnableParamsView:
                    if (dataType == PacketDataType.Request)
                        return new EnableParamsViewPacket();
                    else
                        return new EnableParamsViewReply();

                case PacketType.ParamsChangeMsg:
                    // ParamsChangeMsg, ParamsDataChangeMsg and TimeParamChangeMsg each map to one
                    // class regardless of dataType.
                    return new MOParamsChangeMsgPacket();


                case PacketType.ParamsDataChangeMsg:
                    return new MOParamsDataChangeMsgPacket();

                case PacketType.TimeParamChangeMsg:
                    return new MOTimeParamChangeListMsgPacket();

                case PacketType.GetAggregStatus:
                    if (dataType == PacketDataType.Request)
                        return new GetAggregStatusPacket();
                    else
                        return new GetAggregStatusReply();

                case PacketType.AggregStatusLst:
                    return new AggregStatusLstPacket();

                case PacketType.AggregStatusMsg:
                    return new AggregStatusMsgPacket();

                case PacketType.RecalcAggreg:
                    if (dataType == PacketDataType.Request)
                        return new RecalcAggregPacket();
                    else
                        return new RecalcAggregReply();

                case PacketType.EnableView:
                    if (dataType == PacketDataType.Request)
                        return new EnableViewReq();
                    else
                        return new EnableViewRep();

                case PacketType.HelloNew:
                    if (dataType == PacketDataType.Request)
                        return new HelloPacketNew();
                    else
                        return new HelloReplyNew();

                case PacketType.SendDevData:
                    // The second three-way type: Request and Reply get their own classes, and any
                    // other kind yields SendDeviceDataInfo.
                    if (dataType == PacketDataType.Request)
                        return new SendDeviceDataRequest();
                    else if (dataType == PacketDataType.Reply)
                        return new SendDeviceDataReply();
                    else
                        return new SendDeviceDataInfo();
                    

                case PacketType.DelUser:
                    if (dataType == PacketDataType.Request)
                        return new DelUserPacket();
                    else
                        return new DelUserReply();

                case PacketType.RecalcParam:
                    if (dataType == PacketDataType.Request)
                        return new RecalcParamRequest();
                    else
                        return new RecalcParamReply();

                case PacketType.DeviceInfoDBFilter:
                    if (dataType == PacketDataType.Request)
                        return new DeviceInfoDBFilterReq();
                    else
                        return new DeviceInfoDBFilterReply();

                case PacketType.UserSMS:
                    if (dataType == PacketDataType.Request)
                        return new UserSMSReq();
                    else
                        return new UserSMSReply();

                case PacketType.UserSMSConfirm:
                    // UserSMSConfirm and UserSMSReply are single-class types, separate from the
                    // UserSMS request and reply pair above.
                    return new UserSMSSConfirmMsg();

                case PacketType.UserSMSReply:
                    return new UserSMSReplyMsg();

                case PacketType.NewNotice:
                    if (dataType == PacketDataType.Request)
                        return new NewNoticeReq();
                    else
                        return new NewNoticeReply();

                case PacketType.DelNotice:
                    if (dataType == PacketDataType.Request)
                        return new DelNoticeReq();
                    else
                        return new DelNoticeReply();

                default:
                    // Any type value not matched above, including values outside the named set,
                    // lands here, and this is the only constructor that receives dataLength.
                    return new UnknownPacket(dataLength);
            }

        }
    }
}
