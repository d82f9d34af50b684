/*
 * Shared enums for devices, alarms, expenses, fuel, measurement units, parameter and sensor kinds,
 * SMS, tasks, tachograph and notification states. Several use byte or ushort as their base, which
 * caps their values at 255 or 65535. Many start with Unknown or None at zero, so an unset field
 * reads as that member; those starting at 1 have no named zero.
 */
using System;

namespace Torlafen.DataTypes
{
    /// <summary>
    /// Authorization tables whose change the server announces (MSG_AuthDBChangedMsqPacket.TableID).
    /// </summary>
    public enum AuthTables
    {
    }

    /// <summary>
    /// BUZZER_OFF is zero, the value of an unset field.
    /// </summary>
    public enum BuzzerState
    {
        BUZZER_OFF = 0,
        SPEAK = 1,
    }

    /// <summary>
    /// Card files (record registers) whose changes the server reports; travels as an int.
    /// </summary>
    public enum CardFiles
    {
        Unknown = 0,
        Vehicle = 1,
        Persons = 2,
        Areas = 3,
        OrgUnits = 4,
        Devices = 5,
        Triggers = 6,
        AreaTags = 7,
        RoutesTargets = 8,
        Parameters = 9,
        Routes = 10,
        MeasureObject = 11,
    }

    /// <summary>
    /// Why a device last failed; travels as an int.
    /// </summary>
    public enum DevErrorCause
    {
        None = 0,
    }

    /// <summary>
    /// Device protocols; travels as an int and is kept in the database.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        ITek = 1,
        ITekV2 = 2,
        Teltonika = 3,
        Teltonika2021 = 4,
        Gosafe = 5,
        GosafeG626 = 6,
        GosafePersonal = 7,
        GosafeTK = 8,
        RPK = 9,
        STEPP = 10,
        SatDog = 11,
        EyeTekOffline = 12,
        EyeTekOnline = 13,
    }

    /// <summary>
    /// Region of a region-change trigger; travels as one byte.
    /// </summary>
    public enum ERegionType : byte
    {
        /// <summary>
        /// Line is the only member and is zero, so any default-initialized region reads as Line.
        /// </summary>
        Line = 0,
    }

    /// <summary>
    /// Numbered 1 to 26 with no zero member, so a default-initialized value matches no alarm.
    /// </summary>
    public enum EStandardAlarms
    {
        IllegalStart = 1,
        FuelTheft = 2,
        HighSpeed = 3,
        LostPoint = 4,
        TooLongDrive = 5,
        FromSchedule = 6,
        ExcessFuel = 7,
        TimeoutIdle = 8,
        LeaveArea = 9,
        Distance = 10,
        EnterArea = 11,
        OffDevice = 12,
        AutoTowing = 13,
        Crash = 14,
        LowBattery = 15,
        NoWorkerRFIID = 16,
        GPSSignalLost = 17,
        WorkTime = 18,
        FuelTheftOnStop = 19,
        ByTime = 20,
        RFID = 21,
        SpeedOverLimit = 22,
        RegionChange = 23,
        UnidentifiedRFID = 24,
        Refuel = 25,
        ETollNotWork = 26,
    }

    public enum ETaskEventState : byte
    {
        NewTask = 1,
        InProgress = 2,
        Completed = 3,
        Expired = 4,
    }

    /// <summary>
    /// Error 3 and Delayed 4 have the same numbers in SentGeoStatus, but 0 to 2 mean different
    /// things in the two enums.
    /// </summary>
    public enum ETollStatus
    {
        Unregistered = 0,
        Disabled = 1,
        Enabled = 2,
        Error = 3,
        Delayed = 4,
    }

    public enum ETypeGroup : byte
    {
        Unknown = 0,
        Standard = 1,
        Analog = 2,
        Binary = 3,
        Complex = 4,
    }

    /// <summary>
    /// Odd values are alarms and even values are notices, each running through new, sent and read
    /// in that numeric order.
    /// </summary>
    public enum EUserNotifyState
    {
        AlarmNew = 1,
        NoticeNew = 2,
        AlarmSended = 3,
        NoticeSended = 4,
        AlarmReaded = 5,
        NoticeReaded = 6,
    }

    /// <summary>
    /// Values 1 to 7 form one set of levels and 8 to 15 the usr-prefixed set; NotDefined at 0
    /// belongs to neither. The ushort base fixes the stored size.
    /// </summary>
    public enum EUserRightLevel : ushort
    {
        NotDefined = 0,
        AppUser = 1,
        PowerUser = 2,
        ServiceUser = 3,
        ServiceAdmin = 4,
        Specialist = 5,
        ClientAdmin = 6,
        SystemAdmin = 7,
        /// <summary>
        /// Right levels of the client application server, as DataObjects.Permissions maps them.
        /// </summary>
        usrClient = 8,
        usrSuperVisor = 9,
        usrViewer = 10,
        usrAdmin = 11,
        usrDealer = 12,
        usrPublicExchename = 13,
        usrEventLogApi = 14,
        usrTrial = 15,
    }

    public enum EntityTypes
    {
        Unknown = 0,
        Owner = 1,
        Worker = 2,
        MObject = 3,
        System = 4,
    }

    /// <summary>
    /// A flags enum with a single bit; zero means no option is set, and PreviousPoint is tested
    /// with value &amp; PreviousPoint.
    /// </summary>
    [Flags]
    public enum EventsOptions : byte
    {
        PreviousPoint = 1,
    }

    /// <summary>
    /// IVehicleExpense.ExpenseType holds one of these values.
    /// </summary>
    public enum FMExpenseTypes
    {
        Unknow = 0,
        Fuel = 1,
        Servis = 2,
        Exploitation = 3,
        Insurance = 4,
        Inspection = 5,
        Leasing = 6,
        OtherExpenses = 7,
        ViatoolAndHighway = 8,
        Salary = 9,
    }

    public enum FleetCard
    {
        Orlen = 1,
        Lotos = 2,
        BP = 3,
        Shell = 4,
    }

    public enum FuelTypes
    {
        Unknown = 0,
        NPb95 = 1,
        NPb98 = 2,
        ON = 3,
        LPG = 4,
        OE = 5,
        OEL = 6,
        ONG = 7,
        ONIZ40 = 8,
        AdBlue = 9,
    }

    public enum GlobalConfigTypes
    {
        ProtocolCfg = 1,
        ContactCfg = 2,
        RemoveDataCfg = 3,
        ReservationCarsCfg = 4,
        GarbagesCfg = 5,
        /// <summary>
        /// References to this member are flagged as obsolete, while its number 6 stays in the
        /// sequence between 5 and 7.
        /// </summary>
        [Obsolete]
        ICEMsgServerCfg = 6,
        RepVatCfg = 7,
        Tachograf = 8,
        FuelTransactions = 9,
        ExternalSystemName = 10,
        MainConfiguration = 11,
        RoadCard = 12,
        RepPrivateRoutes = 13,
        TachoFiles = 14,
    }

    public enum LogicOperation
    {
        AND = 1,
        OR = 2,
        XOR = 3,
    }

    /// <summary>
    /// WaitForProcessing is zero, so a default status means waiting; 2 and 3 are the two end
    /// states, success and error.
    /// </summary>
    public enum MMCProcessingStatus
    {
        WaitForProcessing = 0,
        IsProcessing = 1,
        ProcessingEndedOk = 2,
        ProcessingEndedError = 3,
    }

    public enum MOTypes
    {
        Unknown = 0,
        Vehicles = 1,
        Machines = 2,
        Personals = 3,
    }

    /// <summary>
    /// Byte-based; IVehicleExpense.JM holds it as a nullable, and ITransactionData.MeasureUnit
    /// exposes it.
    /// </summary>
    public enum MeasureUnits : byte
    {
        None = 0,
        Kg = 1,
        C = 2,
        Unit = 3,
        L = 4,
        M = 5,
        V = 6,
        Km_h = 7,
        MPa = 8,
        A = 9,
        Round_min = 10,
        Km = 11,
        MS2 = 12,
        G = 13,
    }

    public enum MessageTypes
    {
        MsgUnknown = 0,
        MsgPayment = 1,
        MsgSerwis = 2,
        MsgAdvertise = 3,
        MsgTipOfDay = 4,
    }

    public enum ModTypes
    {
        Unknown = 0,
        InsRecord = 1,
        ModRecord = 2,
        DelRecord = 3,
        Archived = 4,
        Restored = 5,
        Cloned = 6,
        AllRecords = 7,
    }

    public enum NoticeState : byte
    {
        Unknown = 0,
        New = 1,
        Notice = 2,
        Outdated = 3,
    }

    public enum NoticeType : byte
    {
        Unknown = 0,
        VehicleStart = 1,
        VehicleStop = 2,
        EnterArea = 3,
    }

    public enum OrderDocTypes
    {
        Normal = 1,
        Telephone = 2,
        Email = 3,
    }

    /// <summary>
    /// Values 5 to 23 have the same names as in SensorTypes, and the missing 3 and 4 are
    /// SensorTypes' SpeedMax and SpeedAvg. From 24 on the two enums differ: Acceleration is 24 here
    /// and 27 there. Numbers then jump to 100 and to 1000, where five of the six names start with
    /// Virtual.
    /// </summary>
    public enum ParamTypes
    {
        None = 0,
        Fuel = 1,
        Speed = 2,
        EngineSpeed = 5,
        Temperature = 6,
        Voltage = 7,
        Location = 8,
        Binary = 9,
        Analog = 10,
        Digital = 11,
        Pulse = 12,
        Pressure = 13,
        Humidity = 14,
        ElectricCurrent = 15,
        Ignition = 16,
        Distance = 17,
        Move = 18,
        MoveBinary = 19,
        Direction = 20,
        VisibleSatellites = 21,
        GSMLevel = 22,
        RFID = 23,
        Acceleration = 24,
        Crash = 26,
        FuelUsage = 27,
        WorkTime = 28,
        /// <summary>
        /// Parameter types of the DataObjects records (precision, sorting, fuel and switch checks).
        /// Kept below 1000: DataObjects.Parameter sorts unlisted types by their own number under 1000.
        /// </summary>
        ParamGPS = 29,
        SwitchState = 30,
        Fuel2 = 31,
        HDOP = 32,
        VDop = 33,
        Speedometer = 34,
        RPM = 35,
        GroundSpeed = 36,
        Cooling_liquid = 37,
        EngineTemperature = 38,
        CANVoltage = 39,
        GPS_Quality = 40,
        WorkZone = 41,
        DoorOpened = 42,
        UHFWarning = 43,
        Line = 44,
        AccidentFactor = 45,
        TrafficLaw = 46,
        DiagnosticDistance = 47,
        HDT_Battery_Duration = 48,
        Uptime_Day = 49,
        RealSpeed = 50,
        Traffic_Distance = 51,
        Driver_NumberOfViolations = 52,
        ContinuousAcceleration = 53,
        AccelerationFactor = 54,
        Uptime_Month = 55,
        GPSData = 100,
        EcoDriving = 101,
        VehicleStatus = 1000,
        VirtualDirection = 1001,
        VirtualJoinedTemperatures = 1002,
        VirtualETollStatus = 1003,
        VirtualTachoStatus = 1004,
        VirtualSentGeoStatus = 1005,
    }

    public enum ReportRange
    {
        AllDay = 1,
        Hours = 2,
        AllWeek = 3,
        WorkDaysWeek = 4,
        WeekEnd = 5,
        FirstDayOfMonth = 6,
    }

    /// <summary>
    /// Day is zero, the default send mode.
    /// </summary>
    public enum ReportSendMode
    {
        Day = 0,
        Week = 1,
        Month = 2,
    }

    public enum RfidType
    {
        RfidTag = 1,
        TachographCard = 2,
    }

    /// <summary>
    /// Values rise 1 to 3 through new, allowed to export and exported.
    /// </summary>
    public enum RoutePlannerExportState : byte
    {
        NewRoute = 1,
        AllowToExport = 2,
        Exported = 3,
    }

    /// <summary>
    /// SMSFlags in Torlafen.SMS names Alarm, UserSMS, Notice, DeviceConfig and DriverReply as
    /// single bits from 4 to 64, not as the sequential numbers used here.
    /// </summary>
    public enum SMSType : byte
    {
        Unknow = 0,
        Alarm = 1,
        UserSMS = 2,
        DriverReply = 3,
        Notice = 4,
        DeviceConfig = 5,
    }

    public enum ScheduleTypes
    {
        Schedule = 1,
        Timetable = 2,
        Shiftwork = 3,
    }

    /// <summary>
    /// From 1000 the names refer to float and CAN sources, and from 2000 to virtual sum, average
    /// and binary sensors.
    /// </summary>
    public enum SensorTypes
    {
        None = 0,
        Fuel = 1,
        SpeedTmp = 2,
        SpeedMax = 3,
        SpeedAvg = 4,
        EngineSpeed = 5,
        Temperature = 6,
        Voltage = 7,
        Location = 8,
        Binary = 9,
        Analog = 10,
        Digital = 11,
        Pulse = 12,
        Pressure = 13,
        Humidity = 14,
        ElectricCurrent = 15,
        Ignition = 16,
        Distance = 17,
        Move = 18,
        MoveBinary = 19,
        Direction = 20,
        VisibleSatellites = 21,
        GSMLevel = 22,
        RFID = 23,
        TemperatureUM = 24,
        DistanceWheel = 25,
        Frequency = 26,
        Acceleration = 27,
        EcoDriving = 500,
        FuelSwimmer = 1000,
        RotationCAN = 1001,
        SpeedCAN = 1002,
        FuelCAN = 1003,
        Virtual_Sum = 2000,
        Virtual_Average = 2001,
        Virtual_Binary = 2002,
    }

    public enum SentGeoStatus
    {
        Waiting = 0,
        Active = 1,
        Inactive = 2,
        Error = 3,
        Delayed = 4,
    }

    public enum SpecialEntities
    {
        Unknown = 0,
        AllCompany = 1,
        AllOrgUnits = 2,
        AllMObjects = 3,
        AllWorkers = 4,
    }

    public enum SyncCounterTypes
    {
        Manually = 0,
        Automatic = 1,
        CardImport = 2,
    }

    public enum SystemAgregation
    {
        Work = 1,
        WorkObject = 2,
        WorkEffectiveObject = 3,
        Areas = 4,
    }

    /// <summary>
    /// Working is zero, so an unset state reads as Working.
    /// </summary>
    public enum TCPModuleState
    {
        Working = 0,
        Locked = 1,
        Paused = 2,
        NotActive = 3,
        Stopped = 4,
    }

    public enum TachoStatus
    {
        Unknown = 0,
        Waiting = 1,
        NoTachoService = 2,
        NoCardReader = 3,
        NoFleetCardInserted = 4,
        VehicleOffline = 5,
        DriverCardNotFound = 6,
        DownloadInProgress = 7,
        DownloadError = 8,
        DownloadSuccessfull = 9,
        AuthorizationInProgress = 10,
        FleetCardBusy = 11,
        AuthorizationError = 12,
        TachoCommunicationErrorX = 13,
        TachoCommunicationErrorN4 = 14,
        TachoCommunicationErrorN5 = 15,
        TachoResponseNegative = 16,
        TachoServiceResponseError = 17,
        FleetCardCommunicationError = 18,
        FleetCardAuthenticationFail = 19,
        AuthorizationException = 20,
        DownloadException = 21,
        WaitingForIgnition = 22,
    }

    public enum TaskRepeatType
    {
        Unknown = 0,
        AllDays = 1,
        WorkDays = 2,
        NoRepeat = 3,
    }

    public enum TaskTypes
    {
        Unknown = 0,
        Simple = 1,
        Route = 2,
        Shift = 3,
    }

    /// <summary>
    /// StopInessential is zero, the default condition.
    /// </summary>
    public enum VisitAreaConditions
    {
        StopInessential = 0,
        StopNeeded = 1,
        OtherAction = 2,
    }
}
