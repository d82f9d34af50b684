/*
 * Message classes exchanged between client and server: a hello handshake, a file transfer split
 * into init, data and end steps, card-file and device change notices, user add, modify and delete
 * requests, and parameter data frames. Most requests and their replies form pairs whose static
 * ClassID values differ by one, for example 0x0100 and 0x0101. Each class hides the base ClassID
 * with its own through "new". Enum-typed properties are thin casts over integer fields prefixed
 * S_, so the integer is what the object actually stores. The later classes derive from
 * ProtoMsgBase and carry proto attributes instead of deriving from plain MsgBase.
 */
using System;
using ElteRo.CliSrvComm.ProtobufMock;
using Torlafen.DataTypes;
using FentaTo.Communication;
using System.Reflection;

namespace Shared.Communication3
{
    public class MsgInitialization
    {
        /// <summary>
        /// Registers all message types of this assembly.
        /// </summary>
        public static void Initialize()
        {
            // The typeof expression is used only to reach the assembly that holds these message
            // classes; a message class moved to another assembly would not be part of this call.
            MsgBase.Initialize(Assembly.GetAssembly(typeof(Shared.Communication3.MsgInitialization)));
        }
    }

    /// <summary>
    /// Hello request holding four strings: licence key, login, database name and application
    /// version; all four stay null until set, because neither a constructor nor a field initializer
    /// assigns them.
    /// </summary>
    public class MSG_HelloPacketNew : MsgBase
    {
        public MSG_HelloPacketNew() { }

        public string S_LicenceKey;
        public string S_Login;
        public string S_DBName;
        public string S_AppVersion;

        /// <summary>
        /// The "new" modifier hides MsgBase's static ClassID; the matching reply,
        /// MSG_HelloReplyNew, uses the next value, 0x0101.
        /// </summary>
        new public static UInt32 ClassID = 0x0100;
    }

    /// <summary>
    /// Odpowiedź na polecenie nawiązania połączenia
    /// </summary>
    public class MSG_HelloReplyNew : MsgBase
    {
        public MSG_HelloReplyNew() { }

        public int S_Status;
        /// <summary>
        /// Typed view of S_Status: the getter and setter only cast between int and enum, so an int
        /// not defined in AuthorizationStatus still round-trips unchanged.
        /// </summary>
        public AuthorizationStatus Status
        {
            get => (AuthorizationStatus)S_Status;
            set => S_Status = (int)value;
        }

        public UInt32 S_Version;

        /// <summary>
        /// Only the Accepted status yields true; any other stored int, named or not, yields false.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == AuthorizationStatus.Accepted; }

        new public static UInt32 ClassID = 0x0101;
    }

    #region MMC
    /// <summary>
    /// Message sent at MMC initialization
    /// </summary>
    public class MSG_InitMMCPacket : MsgBase
    {
        public MSG_InitMMCPacket() { }

        /// <summary>
        /// File name to receive
        /// </summary>
        public string S_FileName;
        /// <summary>
        /// File size to receive
        /// </summary>
        public Int64 S_FileSize;
        /// <summary>
        /// First bytes of the file to receive (thos bytes are used to determin the fle type)
        /// </summary>
        public byte[] S_Header;

        /// <summary>
        /// Paired with MSG_InitMMCReply, whose ClassID is the next value, 0x0111.
        /// </summary>
        new public static UInt32 ClassID = 0x0110;
    }

    public class MSG_InitMMCReply : MsgBase
    {

        public MSG_InitMMCReply() { }

        public int S_Status;
        public InitMMCStatus Status
        {
            get => (InitMMCStatus)S_Status;
            set => S_Status = (int)value;
        }

        /// <summary>
        /// True only for InitMMCStatus.Accepted; every other stored status counts as refused.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == InitMMCStatus.Accepted; }

        new public static UInt32 ClassID = 0x0111;
    }

    /// <summary>
    /// Holds a byte array, two Int64 values and a compression flag; S_DataLen is a separate field
    /// and is not derived from S_Data, so the sender sets both.
    /// </summary>
    public class MSG_DataMMCPacket : MsgBase
    {
        public MSG_DataMMCPacket() { }

        public Int64 S_DataLen;
        public Int64 S_DataPos;

        public byte[] S_Data;

        public bool S_Compressed;

        new public static UInt32 ClassID = 0x0120;
    }

    public class MSG_DataMMCReply : MsgBase
    {
        public MSG_DataMMCReply() { }

        public int S_Status;
        public DataMMCStatus Status
        {
            get => (DataMMCStatus)S_Status;
            set => S_Status = (int)value;
        }

        /// <summary>
        /// True only for DataMMCStatus.Accepted.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == DataMMCStatus.Accepted; }


        new public static UInt32 ClassID = 0x0121;
    }

    /// <summary>
    /// Message sent at the end of data transmission
    /// </summary>
    public class MSG_EndMMCPacket : MsgBase
    {
        public MSG_EndMMCPacket() { }

        /// <summary>
        /// Repeats the Int64 size field that MSG_InitMMCPacket also carries.
        /// </summary>
        public Int64 S_FileSize;

        new public static UInt32 ClassID = 0x0130;
    }

    public class MSG_EndMMCReply : MsgBase
    {
        public MSG_EndMMCReply() { }

        public int S_Status;
        public EndMMCStatus Status
        {
            get => (EndMMCStatus)S_Status;
            set => S_Status = (int)value;
        }

        /// <summary>
        /// True only for EndMMCStatus.Accepted.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == EndMMCStatus.Accepted; }

        new public static UInt32 ClassID = 0x0131;
    }
    #endregion

    #region Inne
    public class MSG_CardFileMsgPacket : MsgBase
    {
        public MSG_CardFileMsgPacket()
        {
            // Both constructors set the enum views through their properties, so S_CardFileID and
            // S_ModyfiType receive the ints of the enum values, and both zero S_Free1 and S_Free2.
            CardFileID = CardFiles.Unknown;
            ModyfiType = ModTypes.Unknown;
            S_RecordID = 0;
            S_Token = 0;
            S_Free1 = 0;
            S_Free2 = 0;
        }
        public MSG_CardFileMsgPacket(CardFiles cardFileID, ModTypes modyfiType, Int32 recID, Int64 token)
        {
            CardFileID = cardFileID;
            ModyfiType = modyfiType;
            S_RecordID = recID;
            S_Token = token;
            S_Free1 = 0;
            S_Free2 = 0;
        }


        public Int32 S_CardFileID;
        /// <summary>
        /// Cast-only view over S_CardFileID; any int stored there is returned as a CardFiles value
        /// even if the enum does not name it.
        /// </summary>
        public CardFiles CardFileID
        {
            get => (CardFiles)S_CardFileID;
            set => S_CardFileID = (int)value;
        }

        public Int32 S_ModyfiType;
        public ModTypes ModyfiType
        {
            get => (ModTypes)S_ModyfiType;
            set => S_ModyfiType = (int)value;
        }

        public Int32 S_RecordID;
        public Int64 S_Token;

        public Int64 S_Free1;
        public Int64 S_Free2;

        /// <summary>
        /// 0x140 is the same value as 0x0140, one below its reply's 0x0141.
        /// </summary>
        new public static UInt32 ClassID = 0x140;
    }

    /// <summary>
    /// Does not override RequestAccepted, unlike the other replies here, so it uses whatever
    /// MsgBase provides.
    /// </summary>
    public class MSG_CardFileMsgReply : MsgBase
    {
        public MSG_CardFileMsgReply() { }
        public Int32 S_Status;
        public CardFileMsgStatus Status
        {
            get => (CardFileMsgStatus)S_Status;
            set => S_Status = (int)value;
        }

        new public static UInt32 ClassID = 0x0141;
    }

    /// <summary>
    /// Same fields as MSG_CardFileMsgPacket plus a database name, which the default constructor
    /// sets to an empty string rather than leaving null.
    /// </summary>
    public class MSG_CardFileMsgPacketEx : MsgBase
    {
        public MSG_CardFileMsgPacketEx()
        {
            S_DBName = "";
            CardFileID = CardFiles.Unknown;
            ModyfiType = ModTypes.Unknown;
            S_RecordID = 0;
            S_Token = 0;
            S_Free1 = 0;
            S_Free2 = 0;
        }

        public MSG_CardFileMsgPacketEx(string dbName, CardFiles cardFileID, ModTypes modyfiType, Int32 recID, Int64 token)
        {
            S_DBName = dbName;
            CardFileID = cardFileID;
            ModyfiType = modyfiType;
            S_RecordID = recID;
            S_Token = token;
            S_Free1 = 0;
            S_Free2 = 0;
        }

        public string S_DBName;

        public Int32 S_CardFileID;
        public CardFiles CardFileID
        {
            get => (CardFiles)S_CardFileID;
            set => S_CardFileID = (int)value;
        }

        public Int32 S_ModyfiType;
        public ModTypes ModyfiType
        {
            get => (ModTypes)S_ModyfiType;
            set => S_ModyfiType = (int)value;
        }

        public Int32 S_RecordID;
        public Int64 S_Token;

        public Int64 S_Free1;
        public Int64 S_Free2;

        new public static UInt32 ClassID = 0x0142;
    }

    /// <summary>
    /// Carries only a file name; S_FileName is null until assigned.
    /// </summary>
    public class MSG_MMCMsgPacket : MsgBase
    {
        public MSG_MMCMsgPacket() { }

        public string S_FileName;

        new public static UInt32 ClassID = 0x150;
    }

    #endregion // Inne

    #region AddUser
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_AddUserPacket : MsgBase
    {
        public MSG_AddUserPacket()
        { }
        public MSG_AddUserPacket(string login, string userName, string psswd, EUserRightLevel usrRights, int? idUser, int? grants)
        {
            S_Login = login;
            S_UserName = userName;
            S_Password = psswd;
            UserRights = usrRights;
            // A null idUser or grants becomes -1 in the int field; the (int) cast reads the value
            // only after the null test. Example: idUser null and grants 5 give S_IdUser -1 and
            // S_Grants 5.
            S_IdUser = idUser != null ? (int)idUser : -1;
            S_Grants = grants != null ? (int)grants : -1;
        }
        public string S_Login;
        public string S_UserName;
        public string S_Password;
        public Int32 S_UserRights;
        public int S_IdUser;
        public int S_Grants;

        /// <summary>
        /// The setter keeps only the low 16 bits of the enum value and the getter reads only the
        /// low 16 bits of S_UserRights, so a stored 0x10003 reads back as the member whose value is
        /// 3.
        /// </summary>
        public EUserRightLevel UserRights
        {
            get => (EUserRightLevel)(UInt16)S_UserRights;
            set => S_UserRights = (UInt16)value;
        }

        new public static UInt32 ClassID = 0x0160;
    }
    //*************************************************************************

    //*************************************************************************
    public class MSG_AddUserReply : MsgBase
    {
        public MSG_AddUserReply()
        { }

        public Int32 S_Status;

        /// <summary>
        /// True only for AddUserStatus.UserAdded.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == AddUserStatus.UserAdded; }

        public AddUserStatus Status
        {
            get => (AddUserStatus)S_Status;
            set => S_Status = (int)value;
        }

        public Int32 S_IdDbUser;
        /// <summary>
        /// Starts as an empty string, so it reads as "" rather than null when no error text is set.
        /// </summary>
        public string S_ErrorString = "";

        public Int32 S_DBErrorCode;
        /// <summary>
        /// Cast-only view over S_DBErrorCode, kept apart from Status so a database error code
        /// travels beside the overall result.
        /// </summary>
        public AddUserDBErrorCodes DBErrorCode
        {
            get => (AddUserDBErrorCodes)S_DBErrorCode;
            set => S_DBErrorCode = (int)value;
        }

        new public static UInt32 ClassID = 0x0161;

    }
    //*************************************************************************

    //************************************************************************
    //************************************************************************
    //************************************************************************
    //*************************************************************************

    public class MSG_ModUserPacket : MsgBase
    {
        public MSG_ModUserPacket()
        {
            S_Login = "";
            S_Password = "";
            S_UserName = "";
            S_IdDbUser = 0;
            UserRights = EUserRightLevel.NotDefined;
            // Absent grants are marked with Int32.MinValue here, whereas MSG_AddUserPacket uses
            // -1, so the two packets mark the same case with different ints.
            S_Grants = Int32.MinValue;
        }
        public MSG_ModUserPacket(string login, string userName, string psswd, EUserRightLevel usrRights, Int32 idDbUser, int? grants)
        {
            S_Login = login;
            S_UserName = userName;
            S_Password = psswd;
            UserRights = usrRights;
            S_IdDbUser = idDbUser;
            // Example: grants null stores -2147483648; grants 7 stores 7.
            S_Grants = grants != null ? (int)grants : Int32.MinValue;
        }
        public string S_Login;
        public string S_UserName;
        public string S_Password;
        public Int32 S_UserRights;
        public Int32 S_IdDbUser;
        public int S_Grants;

        /// <summary>
        /// Same 16-bit truncation as in MSG_AddUserPacket: only the low 16 bits are stored and read
        /// back.
        /// </summary>
        public EUserRightLevel UserRights
        {
            get => (EUserRightLevel)(UInt16)S_UserRights;
            set => S_UserRights = (UInt16)value;
        }

        new public static UInt32 ClassID = 0x0170;
    }
    //*************************************************************************

    //*************************************************************************
    public class MSG_ModUserReply : MsgBase
    {
        public MSG_ModUserReply()
        { }

        public Int32 S_Status;
        public ModUserStatus Status
        {
            get => (ModUserStatus)S_Status;
            set => S_Status = (int)value;
        }

        public Int32 S_DBErrorCode;
        public ModUserDBErrorCodes DBErrorCode
        {
            get => (ModUserDBErrorCodes)S_DBErrorCode;
            set => S_DBErrorCode = (int)value;
        }

        /// <summary>
        /// True only for ModUserStatus.UserModyfied.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == ModUserStatus.UserModyfied; }

        public string S_ErrorString = "";

        new public static UInt32 ClassID = 0x0171;

    }
    //*************************************************************************

    //************************************************************************
    //************************************************************************
    //************************************************************************
    //*************************************************************************

    public class MSG_DelUserPacket : MsgBase
    {
        public MSG_DelUserPacket()
        { S_IdDbUser = 0; }
        /// <summary>
        /// Carries only the database user id; the default constructor sets it to 0.
        /// </summary>
        public MSG_DelUserPacket(int idDbUser)
        { S_IdDbUser = idDbUser; }
        public int S_IdDbUser;

        new public static UInt32 ClassID = 0x0180;

    }
    //*************************************************************************

    //*************************************************************************
    public class MSG_DelUserReply : MsgBase
    {
        public MSG_DelUserReply()
        {
            // Starts in the success state, so RequestAccepted returns true until Status is set to
            // anything other than UserDeleted.
            Status = DelUserStatus.UserDeleted;
            DBErrorCode = DelUserDBErrorCodes.Successfull;
        }

        public Int32 S_Status;
        public DelUserStatus Status
        {
            get => (DelUserStatus)S_Status;
            set => S_Status = (int)value;
        }

        public Int32 S_DBErrorCode;
        public DelUserDBErrorCodes DBErrorCode
        {
            get => (DelUserDBErrorCodes)S_DBErrorCode;
            set => S_DBErrorCode = (int)value;
        }

        /// <summary>
        /// True only for DelUserStatus.UserDeleted, which is also the initial status.
        /// </summary>
        public override bool RequestAccepted()
        { return Status == DelUserStatus.UserDeleted; }

        public string S_ErrorString = "";

        new public static UInt32 ClassID = 0x0181;

    }
    //*************************************************************************
    #endregion

    #region RefreshData
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_DeviceChange2Packet : MsgBase
    {
        public MSG_DeviceChange2Packet()
        {
            // The field initializer already gives S_DBName an empty string; the constructors run
            // after it, and the parameterized one overwrites it, so passing a null dbName leaves
            // S_DBName null.
            S_DBName = "";
            S_IdDevice = 0;
            DevType = DeviceType.Unknown;
        }

        public MSG_DeviceChange2Packet(string dbName, int idDevice, DeviceType devType)
        {
            S_DBName = dbName;
            S_IdDevice = idDevice;
            DevType = devType;
        }

        public string S_DBName = "";

        public Int32 S_IdDevice;

        public Int32 S_DevType;
        public DeviceType DevType
        {
            get => (DeviceType)S_DevType;
            set => S_DevType = (int)value;
        }

        new public static UInt32 ClassID = 0x0189;
    }

    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_DeviceChangePacket : MsgBase
    {
        /// <summary>
        /// Like MSG_DeviceChange2Packet without the database name; paired with
        /// MSG_DeviceChangeReply through ClassID 0x0190 and 0x0191.
        /// </summary>
        public MSG_DeviceChangePacket()
        {
            S_IdDevice = 0;
            DevType = DeviceType.Unknown;
        }
        public MSG_DeviceChangePacket(int idDevice, DeviceType devType)
        {
            S_IdDevice = idDevice;
            DevType = devType;
        }
        public int S_IdDevice;

        public Int32 S_DevType;
        public DeviceType DevType
        {
            get => (DeviceType)S_DevType;
            set => S_DevType = (int)value;
        }

        new public static UInt32 ClassID = 0x0190;
    }
    //*************************************************************************

    //*************************************************************************
    public class MSG_DeviceChangeReply : MsgBase
    {
        /// <summary>
        /// Unlike the enum-based replies, the status is a bool returned directly; it starts true,
        /// so a reply whose status was never changed counts as accepted.
        /// </summary>
        public override bool RequestAccepted()
        { return S_Status; }

        public bool S_Status = true;

        new public static UInt32 ClassID = 0x0191;

    }
    //*************************************************************************
    #endregion

    #region TabedInfo
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_EnableParamsViewPacket : MsgBase
    {
        /// <summary>
        /// Defaults to true, so a packet built without setting it asks to enable.
        /// </summary>
        public bool S_Enable = true;

        new public static UInt32 ClassID = 0x01A0;
    }

    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_EnableParamsViewReply : MsgBase
    {
        /// <summary>
        /// Carries no fields of its own besides the ClassID.
        /// </summary>
        new public static UInt32 ClassID = 0x01A1;
    }

    #endregion

    #region LastParams
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    public class MSG_MOParamsChangeMsgPacket : MsgBase
    {
        /// <summary>
        /// Has no initializer, so the list is null until a caller assigns one.
        /// </summary>
        public MsgList<MSG_MOParam> S_MOParams;

        new public static UInt32 ClassID = 0x01B0;
    }

    /// <summary>
    /// Wiadomość przesyłania zestawu parametrów tego samego typu liczbowych
    /// </summary>
    public class MSG_MOParam : MsgBase
    {
        public Int32 S_MOParam;

        new public static UInt32 ClassID = 0x01B1;
    }

    //*************************************************************************
    //*************************************************************************
    //*************************************************************************

    [ProtoContract]
    public class MSG_MOParamsDataChangeMsgPacket : ProtoMsgBase
    {
        /// <summary>
        /// No initializer, so the list is null until assigned.
        /// </summary>
        [ProtoMember(1)]
        public MsgList<MSG_ParamData> S_MOParamData;

        /// <summary>
        /// Czas odebrania ramki danych przez serwer.
        /// Używane do stwierdzania róznicy czasu między serwerem a klientem.
        /// </summary>
        [ProtoMember(2)]
        public DateTime S_Time;

        /// <summary>
        /// ClassID is marked ProtoIgnore so the static identifier stays out of the proto contract,
        /// unlike the numbered members.
        /// </summary>
        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C0;
    }

    /// <summary>
    /// One parameter value in tagged form: S_ParamType selects which of S_BParam, S_LParam or
    /// S_DParam1 and S_DParam2 holds the value. SetParam and GetParam use the same grouping of
    /// ParamTypes, so a value written by one is read back by the other.
    /// </summary>
    [ProtoContract]
    public class MSG_ParamData : ProtoMsgBase
    {
        [ProtoMember(1)]
        public Int32 S_ParamID;

        [ProtoMember(2)]
        public Int32 S_ParamType;

        [ProtoMember(3)]
        public bool S_BParam;

        [ProtoMember(4)]
        public long S_LParam;

        [ProtoMember(5)]
        public double S_DParam1;

        [ProtoMember(6)]
        public double S_DParam2;

        /// <summary>
        /// Only the int S_ParamType is a proto member; this enum view is ignored so the type is not
        /// carried twice.
        /// </summary>
        [ProtoIgnore]
        public ParamTypes ParamType
        {
            get => (ParamTypes)S_ParamType;
            set => S_ParamType = (int)value;
        }

        /// <summary>
        /// With ParamTypes.None, GetParam matches no case and returns null until SetParam is
        /// called.
        /// </summary>
        public MSG_ParamData()
        {
            S_ParamID = 0;
            ParamType = ParamTypes.None;
        }

        /// <summary>
        /// Copies all value fields whatever the type, including those the type does not use; a null
        /// pd throws NullReferenceException.
        /// </summary>
        public MSG_ParamData(MSG_ParamData pd)
        {
            S_ParamID = pd.S_ParamID;
            ParamType = pd.ParamType;
            S_BParam = pd.S_BParam;
            S_LParam = pd.S_LParam;
            S_DParam1 = pd.S_DParam1;
            S_DParam2 = pd.S_DParam2;
        }

        /// <summary>
        /// Sets id and type, then unboxes args[0] into the field that the type uses. Unboxing needs
        /// the exact boxed type: passing an int such as 60 for Speed throws InvalidCastException,
        /// so pass 60.0. An empty args array throws IndexOutOfRangeException for any listed type,
        /// and the value fields not chosen keep their old contents.
        /// </summary>
        public void SetParam(int id, ParamTypes type, params object[] args)
        {
            S_ParamID = id;
            ParamType = type;

            // A type outside the listed cases, such as None, matches nothing: only id and type
            // change and args is not read.
            switch (ParamType)
            {
                // Boolean types store into S_BParam.
                case ParamTypes.Binary:
                case ParamTypes.Ignition:
                case ParamTypes.MoveBinary:
                case ParamTypes.Crash:
                    S_BParam = (bool)args[0];
                    break;
                // Measured types store a double in S_DParam1; S_DParam2 is left untouched.
                case ParamTypes.Fuel:
                case ParamTypes.Speed:
                case ParamTypes.EngineSpeed:
                case ParamTypes.Temperature:
                case ParamTypes.Voltage:
                case ParamTypes.Analog:
                case ParamTypes.Pressure:
                case ParamTypes.Humidity:
                case ParamTypes.ElectricCurrent:
                case ParamTypes.Distance:
                case ParamTypes.Move:
                case ParamTypes.Direction:
                case ParamTypes.Acceleration:
                case ParamTypes.FuelUsage:
                case ParamTypes.WorkTime:
                    S_DParam1 = (double)args[0];
                    break;
                // Counter-like types store a long; an int argument must be boxed as a long, for
                // example 5L, or the unboxing throws.
                case ParamTypes.Digital:
                case ParamTypes.RFID:
                case ParamTypes.VisibleSatellites:
                case ParamTypes.GSMLevel:
                    S_LParam = (long)args[0];
                    break;
                // args[0] must be a double[] with at least two elements; element 0 goes to
                // S_DParam1 and element 1 to S_DParam2, and any further elements are dropped.
                case ParamTypes.Location:
                    S_DParam1 = ((double[])args[0])[0];
                    S_DParam2 = ((double[])args[0])[1];
                    break;
            }
        }

        /// <summary>
        /// Returns the field chosen by ParamType as a boxed object: a bool, a double, a long, or
        /// for Location a new two-element double[] built on each call.
        /// </summary>
        public object GetParam()
        {
            switch (ParamType)
            {
                case ParamTypes.Binary:
                case ParamTypes.Ignition:
                case ParamTypes.MoveBinary:
                case ParamTypes.Crash:
                    return S_BParam;
                case ParamTypes.Fuel:
                case ParamTypes.Speed:
                case ParamTypes.EngineSpeed:
                case ParamTypes.Temperature:
                case ParamTypes.Voltage:
                case ParamTypes.Analog:
                case ParamTypes.Pressure:
                case ParamTypes.Humidity:
                case ParamTypes.ElectricCurrent:
                case ParamTypes.Distance:
                case ParamTypes.Move:
                case ParamTypes.Direction:
                case ParamTypes.Acceleration:
                case ParamTypes.FuelUsage:
                case ParamTypes.WorkTime:
                    return S_DParam1;
                case ParamTypes.Digital:
                case ParamTypes.RFID:
                case ParamTypes.VisibleSatellites:
                case ParamTypes.GSMLevel:
                    return S_LParam;
                case ParamTypes.Location:
                    return new double[] { S_DParam1, S_DParam2 };
            }
            // Reached for any type not listed above, including None, so callers get null rather
            // than a default value.
            return null;
        }

        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C1;
    }

    /// <summary>
    /// Wraps a parameter value with an int S_ParamNameID; S_ParamData is null until assigned.
    /// </summary>
    [ProtoContract]
    public class MSG_ParamDataEx : ProtoMsgBase
    {
        [ProtoMember(1)]
        public MSG_ParamData S_ParamData;

        [ProtoMember(2)]
        public Int32 S_ParamNameID;

        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C2;
    }

    [ProtoContract]
    public class MSG_MOParamsDataChangeExMsgPacket : ProtoMsgBase
    {
        public MSG_MOParamsDataChangeExMsgPacket()
        {
        }

        /// <summary>
        /// The database name starts as an empty string, while the list stays null until assigned.
        /// </summary>
        [ProtoMember(1)] public string S_DBName = "";

        [ProtoMember(2)]
        public MsgList<MSG_ParamData> S_MOParamData;

        [ProtoMember(3)]
        public DateTime S_Time;

        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C3;
    }

    [ProtoContract]
    public class MSG_MOParamsDataChangeEx2MsgPacket : ProtoMsgBase
    {
        public MSG_MOParamsDataChangeEx2MsgPacket()
        {
        }

        [ProtoMember(1)] public string S_DBName = "";

        /// <summary>
        /// Numer ramki
        /// </summary>
        [ProtoMember(4)]
        public UInt32 S_FrameNr;

        /// <summary>
        /// Tags 2 and 3 keep the numbers used in MSG_MOParamsDataChangeExMsgPacket, and the frame
        /// number takes the new tag 4 though it is declared earlier; the attributes, not the field
        /// order, assign the tags.
        /// </summary>
        [ProtoMember(2)]
        public MsgList<MSG_ParamData> S_MOParamData;

        [ProtoMember(3)]
        public DateTime S_Time;

        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C4;
    }

    /// <summary>
    /// Wiadomość przesyłana w momencie, gdy jest zbyt dużo danych oczekujących na wysłanie.
    /// </summary>
    [ProtoContract]
    public class MSG_MOParamsPackage : ProtoMsgBase
    {
        public MSG_MOParamsPackage()
        {
        }

        /// <summary>
        /// Each element is a complete MSG_MOParamsDataChangeEx2MsgPacket with its own database
        /// name, frame number and time, so several frames travel as one message; the list is null
        /// until assigned.
        /// </summary>
        [ProtoMember(1)]
        public MsgList<MSG_MOParamsDataChangeEx2MsgPacket> S_MOParamsDataChangeEx2List;

        [ProtoIgnore]
        new public static UInt32 ClassID = 0x01C5;
    }
    #endregion

}
