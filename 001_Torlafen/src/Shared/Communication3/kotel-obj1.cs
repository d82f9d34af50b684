/*
 * Message classes, each with a static ClassID (768 to 812 and 832 to 833, no two alike) and public
 * S_-prefixed fields that hold the data. Typed properties wrap the raw int or byte fields by
 * casting to and from an enum. Messages derived from MsgBase carry alert, SentGeo, e-toll and
 * authorisation-database data. The ProtoMsgBase ones, for device configuration and telemetry
 * frames, mark each wire field with a ProtobufMock member tag and exclude ClassID and the enum
 * wrappers. Packs nest item messages through MsgList fields, and each configurator result repeats
 * the serial number, and where present the settings or firmware id, of its request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FentaTo.Communication;
using ProtobufMock = ElteRo.CliSrvComm.ProtobufMock;

namespace Shared.Communication3
{
    public class MSG_Alert : MsgBase
    {

        /// <summary>
        /// ClassID is static, so it identifies the message class rather than an instance.
        /// </summary>
        public static uint ClassID = 768;

        public int S_ID;
        public string S_DBName;
        public string S_Name;
        public string S_Details;
        public DateTime S_StartTime;
        public int S_VehicleID;
        public double S_StartLatitude;
        public double S_StartLongitude;

        public DateTime S_DetectTime;
    }




    //------------SentGeo 

    ///////////////////////////////////////////////////////////////////////////////////////////
    public class MSG_SentGeoStatusPack : MsgBase
    {
        public static uint ClassID = 778;

        public string S_DBName;
        /// <summary>
        /// Initialised to an empty MsgList, so a pack built in code can take MSG_SentGeoStatus
        /// items straight away.
        /// </summary>
        public MsgList<MSG_SentGeoStatus> S_StatusPack = new MsgList<MSG_SentGeoStatus>();
        
    }

    ///////////////////////////////////////////////////////////////////////////////////////////
    public class MSG_SentGeoStatus : MsgBase
    {
        public static uint ClassID = 779;

        public int S_VehicleID;
        public DateTime S_Time;
        public DateTime S_RecieveTime;
        public double S_Latitude;
        public double S_Longitude;
    }

    public class MSG_AuthDBChangedMsqPacket : MsgBase
    {
        public static uint ClassID = 784;

        public int S_TableID;
        public int S_ModyfiType;
        public int S_RecordID;
        /// <summary>
        /// The cast in either direction does no range check; an S_TableID with no matching
        /// AuthTables member reads back as an unnamed enum value rather than failing.
        /// </summary>
        public Torlafen.DataTypes.AuthTables TableID { get { return (Torlafen.DataTypes.AuthTables)S_TableID; } set { S_TableID = (int)value; } }
        public Torlafen.DataTypes.ModTypes ModyfiType { get { return (Torlafen.DataTypes.ModTypes)S_ModyfiType; } set { S_ModyfiType = (int)value; } }
    }
    public class MSG_ChangeDBPasswordMsqPacket : MsgBase
    {
        public static uint ClassID = 785;

        public string S_UserLogin;
        public string S_PasswordHash;
    }


    //====== ETOlls//

    public class MSG_ETollStatusPack : MsgBase
    {
        public static uint ClassID = 786;
        
        public string S_DatabaseName;
        public DateTime S_Timestamp;
        /// <summary>
        /// Nesting is three levels deep: this pack holds one MSG_ETollStatus per vehicle, and each
        /// of those holds MSG_FrameInfo entries for that vehicle's frames.
        /// </summary>
        public MsgList<MSG_ETollStatus> S_StatusPack= new MsgList<MSG_ETollStatus>();
    }


    public class MSG_ETollStatus : MsgBase
    {
        public static uint ClassID = 787;
        
        public int S_VehicleID;
        public MsgList<MSG_FrameInfo> S_FramesStates = new MsgList<MSG_FrameInfo>();
    }

    public class MSG_FrameInfo : MsgBase
    {
        public static uint ClassID = 788;

        public enum EFrameState
        {
            Ok,
            NotAccepted,
            SendingError,
            InvalidCoordinates,
            OutOfBounds
        };

        public DateTime S_FrameTimestamp;
        public byte S_State;
        /// <summary>
        /// The state is stored in one byte through the enum's int order, for example OutOfBounds is
        /// 4 and S_State holds 4, so inserting or reordering EFrameState members changes the
        /// meaning of stored values.
        /// </summary>
        public EFrameState State { get => (EFrameState)S_State; set => S_State = (byte)value; }
    }
    //============
    public class MSG_ETollStatusNotification : MsgBase
    {
        public static uint ClassID = 789;

        public int S_VehicleId;
        public int S_Status;
        public DateTime S_StatusTime;
        /// <summary>
        /// The raw S_Status int is what the fields carry; this property only casts it to and from
        /// ETollStatus.
        /// </summary>
        public Torlafen.DataTypes.ETollStatus Status { get { return (Torlafen.DataTypes.ETollStatus)S_Status; } set { S_Status = (int)value; } }
    }
    public class MSG_ETollStatusNotificationPack : MsgBase
    {
        public static uint ClassID = 790;

        public string S_DatabaseName;
        public MsgList<MSG_ETollStatusNotification> S_Notifications = new MsgList<MSG_ETollStatusNotification>();
    }

    public class MSG_VehicleETollSettingsPack : MsgBase
    {
        public static uint ClassID = 791;

        public string S_DatabaseName;
        public MsgList<MSG_VehicleETollSettings> S_Settings = new MsgList<MSG_VehicleETollSettings>();
    }

    public class MSG_VehicleETollSettings : MsgBase
    {
        public static uint ClassID = 792;

        public int S_VehicleId;
        public bool S_ETollRegistered;
        public bool S_ETollEnabled;
    }

    //==============================================
    public class MSG_SentGeoStatusNotification : MsgBase
    {
        public static uint ClassID = 793;

        public int S_VehicleId;
        public int S_Status;
        public DateTime S_StatusTime;

        /// <summary>
        /// Same int wrapping as in MSG_ETollStatusNotification, with SentGeoStatus as the enum.
        /// </summary>
        public Torlafen.DataTypes.SentGeoStatus Status { get { return (Torlafen.DataTypes.SentGeoStatus)S_Status; } set { S_Status = (int)value; } }
    }
    public class MSG_SentGeoStatusNotificationPack : MsgBase
    {
        public static uint ClassID = 794;

        public string S_DatabaseName;
        public MsgList<MSG_SentGeoStatusNotification> S_Notifications = new MsgList<MSG_SentGeoStatusNotification>();
    }

    public class MSG_SentGeoSettingsPack : MsgBase
    {
        public static uint ClassID = 795;

        public string S_DatabaseName;
        public MsgList<MSG_SentGeoSettings> S_Settings = new MsgList<MSG_SentGeoSettings>();
    }

    public class MSG_SentGeoSettings : MsgBase
    {
        public static uint ClassID = 796;

        public int S_VehicleId;
        public bool S_SentGeoEnabled;
        public bool S_SentGeoRegistered;
    }
    //-----------------------------

    //******************************************************************************************
    //*** MSGs for Device Configurator
    //******************************************************************************************


    // Requests

    [ProtobufMock.ProtoContract]
    public class MSG_ReadDeviceSettingsRequest : ProtoMsgBase
    {
        /// <summary>
        /// ProtoIgnore keeps the static ClassID out of the serialized contract, as in every
        /// ProtoContract class here.
        /// </summary>
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 800;

        /// <summary>
        /// ProtoMember numbers are the wire tags; changing one makes this side unable to read
        /// fields written by a peer using the old number.
        /// </summary>
        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_DeviceType;

        /// <summary>
        /// Ignored for serialization so the device type goes over the wire once, as the
        /// S_DeviceType int.
        /// </summary>
        [ProtobufMock.ProtoIgnore]
        public Torlafen.DataTypes.DeviceType DevType { get { return (Torlafen.DataTypes.DeviceType)S_DeviceType; } set { S_DeviceType = (int)value; } }
        
        /// <summary>
        /// Each MSG_IntValue holds one parameter id to read; the list starts empty rather than
        /// null.
        /// </summary>
        [ProtobufMock.ProtoMember(3)]
        public MsgList<MSG_IntValue> S_IDsParamsToRead = new MsgList<MSG_IntValue>();
    }

    [ProtobufMock.ProtoContract]
    public class MSG_IntValue : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 801;

        [ProtobufMock.ProtoMember(1)]
        public int S_Value;
    }


    [ProtobufMock.ProtoContract]
    public class MSG_IntStringValue : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 802;

        [ProtobufMock.ProtoMember(1)]
        public int S_IntValue;
        [ProtobufMock.ProtoMember(2)]
        public string S_StrValue;
    }

    [ProtobufMock.ProtoContract]
    public class MSG_ReadDeviceSettingsResult : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 803;
    
        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public MsgList<MSG_IntStringValue> S_RequestedSettings = new MsgList<MSG_IntStringValue>();
        [ProtobufMock.ProtoMember(3)]
        public string S_AdditionalInfo;
        
    }
    //-------------

    [ProtobufMock.ProtoContract]
    public class MSG_WriteDeviceSettingsRequest : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 804;
        
        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_DeviceType;
        [ProtobufMock.ProtoMember(3)]
        public int S_SettingsId;

        [ProtobufMock.ProtoMember(4)]
        public MsgList<MSG_TimeRange> S_DeliveryTimeBounds;

        [ProtobufMock.ProtoMember(5)]
        public MsgList<MSG_IntStringValue> S_SettingsToWrite = new MsgList<MSG_IntStringValue>();

        
        [ProtobufMock.ProtoIgnore]
        public Torlafen.DataTypes.DeviceType DevType { get { return (Torlafen.DataTypes.DeviceType)S_DeviceType; } set { S_DeviceType = (int)value; } }
    }

    [ProtobufMock.ProtoContract]
    public class MSG_WriteDeviceSettingsResult : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 805;

        public enum EWriteDevSettingsStatus
        {
            Ok,
            PartiallyOk,
            Fail
        }

        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_SettingsId;
        [ProtobufMock.ProtoMember(3)]
        public int S_Status;
        [ProtobufMock.ProtoMember(4)]
        public string S_AdditionalInfo;

        [ProtobufMock.ProtoIgnore]
        public EWriteDevSettingsStatus Status { get { return (EWriteDevSettingsStatus)S_Status; } set { S_Status = (int)value; } }
    }
    //-------------

    [ProtobufMock.ProtoContract]
    public class MSG_WriteDeviceFirmwareRequest : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 806;

        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_DeviceType;
        [ProtobufMock.ProtoMember(3)]
        public int S_WriteFirmwareId;
        /// <summary>
        /// Tags go from 3 to 6 and 7; the tag numbers, not declaration order, identify each field
        /// in a serialized message.
        /// </summary>
        [ProtobufMock.ProtoMember(6)]
        public MsgList<MSG_TimeRange> S_DeliveryTimeBounds;
        /// <summary>
        /// The firmware file travels as a string field.
        /// </summary>
        [ProtobufMock.ProtoMember(7)]
        public string S_FirmwareFile;

        [ProtobufMock.ProtoIgnore]
        public Torlafen.DataTypes.DeviceType DevType { get { return (Torlafen.DataTypes.DeviceType)S_DeviceType; } set { S_DeviceType = (int)value; } }
    }
    //-------------

    [ProtobufMock.ProtoContract]
    public class MSG_WriteDeviceFirmwareBegin : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 807;

        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        /// <summary>
        /// S_WriteFirmwareId repeats the id from MSG_WriteDeviceFirmwareRequest.
        /// </summary>
        [ProtobufMock.ProtoMember(2)]
        public int S_WriteFirmwareId;
        [ProtobufMock.ProtoMember(3)]
        public string S_AdditionalInfo;
    }

    [ProtobufMock.ProtoContract]
    public class MSG_WriteDeviceFirmwareResult : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 808;
   
        public enum EWriteDevFirmwareStatus
        {
            Ok,
            WriteInterupted,
            Fail
        }
        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_WriteFirmwareId;
        [ProtobufMock.ProtoMember(3)]
        public int S_Status;
        [ProtobufMock.ProtoMember(4)]
        public string S_AdditionalInfo;

        [ProtobufMock.ProtoIgnore]
        public EWriteDevFirmwareStatus Status { get { return (EWriteDevFirmwareStatus)S_Status; } set { S_Status = (int)value; } }
    }

    [ProtobufMock.ProtoContract]
    public class MSG_TimeRange : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 809;
   
        /// <summary>
        /// Start and stop of one time window; a request's S_DeliveryTimeBounds can list several.
        /// </summary>
        [ProtobufMock.ProtoMember(1)]
        public DateTime S_TimeStart;
        [ProtobufMock.ProtoMember(2)]
        public DateTime S_TimeStop;

    }
    //---------------

    [ProtobufMock.ProtoContract]
    public class MSG_SetDeviceBOutputsRequest : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 810;

        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_DeviceType;
        [ProtobufMock.ProtoMember(3)]
        public int S_SettingsId;
        
        [ProtobufMock.ProtoMember(4)]
        public MsgList<MSG_IntBoolValue> S_BOutputsToSet = new MsgList<MSG_IntBoolValue>();


        [ProtobufMock.ProtoIgnore]
        public Torlafen.DataTypes.DeviceType DevType { get { return (Torlafen.DataTypes.DeviceType)S_DeviceType; } set { S_DeviceType = (int)value; } }
    }

    [ProtobufMock.ProtoContract]
    public class MSG_SetDeviceBOutputsResult : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 811;

        public enum ESetBOutputsStatus
        {
            Ok,
            PartiallyOk,
            Fail
        }
        [ProtobufMock.ProtoMember(1)]
        public string S_DeviceSerialNumber;
        [ProtobufMock.ProtoMember(2)]
        public int S_SettingsId;
        [ProtobufMock.ProtoMember(3)]
        public int S_Status;
        [ProtobufMock.ProtoMember(4)]
        public string S_AdditionalInfo;

        [ProtobufMock.ProtoIgnore]
        public ESetBOutputsStatus Status { get { return (ESetBOutputsStatus)S_Status; } set { S_Status = (int)value; } }
    }

    [ProtobufMock.ProtoContract]
    public class MSG_IntBoolValue : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 812;

        [ProtobufMock.ProtoMember(1)]
        public int S_IntValue;
        [ProtobufMock.ProtoMember(2)]
        public bool S_BoolValue;
    }
    //----------------

    //****************************************************************
    //**** RecordsParser MSGs

    [ProtobufMock.ProtoContract]
    public class MSG_TelemetricFrame : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 832;

        [ProtobufMock.ProtoMember(1)]
        public int S_DevType;
        [ProtobufMock.ProtoMember(2)]
        public int S_DevSubType;
        /// <summary>
        /// The serial number is a ulong here, like DeviceInfo.SerialNumber, whereas the
        /// configurator messages carry it as a string.
        /// </summary>
        [ProtobufMock.ProtoMember(3)]
        public ulong S_DeviceSN;
        [ProtobufMock.ProtoMember(4)]
        public uint S_FrameNr;
        /// <summary>
        /// S_ReceivedTime and S_MeasureTime are separate fields, so a frame keeps both its
        /// measurement time and its arrival time.
        /// </summary>
        [ProtobufMock.ProtoMember(5)]
        public DateTime S_ReceivedTime;
        [ProtobufMock.ProtoMember(6)]
        public DateTime S_MeasureTime;
        [ProtobufMock.ProtoMember(7)]
        public int S_FrameGenerateReason;

        /// <summary>
        /// Not initialised; after deserialising a frame without values this may be null.
        /// </summary>
        [ProtobufMock.ProtoMember(8)]
        public MsgList<MSG_TelemetricValue> S_TelemetricValues;

        [ProtobufMock.ProtoIgnore]
        public Torlafen.DataTypes.DeviceType DevType { get { return (Torlafen.DataTypes.DeviceType)S_DevType; } set { S_DevType = (int)value; } }
    }

    [ProtobufMock.ProtoContract]
    public class MSG_TelemetricValue : ProtoMsgBase
    {
        [ProtobufMock.ProtoIgnore]
        public static uint ClassID = 833;

        /// <summary>
        /// Tells which of the value fields below holds the reading: Unsigned and Signed typically
        /// in S_LValue, Bit in S_BValue, VarChar in S_SValue, Hex in S_Hex. Its int order is on the
        /// wire, carried in S_ValueTypeID.
        /// </summary>
        public enum ETeleValueType
        {
            Unknown,
            Unsigned,
            Signed,
            Bit,
            VarChar,
            Hex
        }

        [ProtobufMock.ProtoMember(1)]
        public int S_ID;
        [ProtobufMock.ProtoMember(2)]
        public UInt16 S_BitsShift;         // bits count shift from beginning of frame
        [ProtobufMock.ProtoMember(3)]
        public UInt16 S_BitsCount;         // bits count of the value

        /// <summary>
        /// The enum travels as this plain int; S_ValueType below is excluded from serialization,
        /// and reordering ETeleValueType changes how stored ids read.
        /// </summary>
        [ProtobufMock.ProtoMember(4)]
        public int S_ValueTypeID;
        [ProtobufMock.ProtoIgnore]
        public ETeleValueType S_ValueType { get { return (ETeleValueType)S_ValueTypeID; } set { S_ValueTypeID = (int)value; } }
        /// <summary>
        /// The bool travels with the value fields and is independent of them.
        /// </summary>
        [ProtobufMock.ProtoMember(5)]
        public bool S_IsNAorErrorValue;

        // VAlues 
        [ProtobufMock.ProtoMember(6)]
        public long S_LValue;
        /// <summary>
        /// S_DValue has no matching ETeleValueType member.
        /// </summary>
        [ProtobufMock.ProtoMember(7)]
        public double S_DValue;
        [ProtobufMock.ProtoMember(8)]
        public bool S_BValue;
        [ProtobufMock.ProtoMember(9)]
        public string S_SValue;

        [ProtobufMock.ProtoMember(10)]
        public byte[] S_Hex;
    }
    //**** RecordsParser MSGs
}
