using System;
using System.Linq;

using Torlafen.DataTypes;

namespace DataObjects
{
    /// <summary>
    /// Access = 255 sets all eight bits of the byte.
    /// </summary>
    [Flags]
    public enum EObjectRights : byte
    {
        Deny = 0,
        Access = 255
    }


    /// <summary>
    /// Each right is one bit and rights combine with |. Existing bit values must not be reassigned.
    /// </summary>
    [Flags]
    public enum EPermissions : uint
    {
        None = 0, // Нет прав

        Vehicles = 0x01, // Установка НСМТ

        Position = 0x02, // Местоположение

        CurrentParams = 0x04, // Текущие параметры

        RepRoutes = 0x08, // Пробег

        ChartParams = 0x10, // Параметры

        ChartRestrictions = 0x20, // Ограничения

        NotifiSettings = 0x40, // Управление

        StatsExploitation = 0x80, // Эксплуатация

        StatsExceed = 0x100, // Статистика превышения

        Areas = 0x200, // Рабочие зоны

        Persons = 0x400, // Сотрудники

        Devices = 0x800, // Устройства

        ServiceManager = 0x1000, // Сервис менеджер

        Costs = 0x2000, // Затраты

        RepVat = 0x4000, // Журнал влагомера

        RepEcoSafe = 0x8000, // Экобезопасность

    }

    public enum ECreateAccountResult
    {
        OK,
        NotUniqLogin,
        NotUniqUserName,
        CreateLoginError,
        CreateUserError,
        GrantRoleError,
        OtherError
    }

    public enum EModUserResult
    {
        OK,
        OtherSqlError,
        /// <summary>
        /// The explicit 6 fixes this value; OtherSqlError is 1.
        /// </summary>
        NotEditabledUser = 6
    }


    /// <summary>
    /// Описание типа записи журнала влагомера
    /// </summary>
    [Flags]
    public enum FModRecordType
    {
        /// <summary>
        /// Неопределено
        /// </summary>
        None = 0,

        /// <summary>
        /// Имя сотрудника
        /// </summary>
        Worker = 1,

        /// <summary>
        /// Маршрут рейса
        /// </summary>
        Target = 2,

        /// <summary>
        /// Пробег
        /// </summary>
        Distance = 4,

        /// <summary>
        /// Пункт отправления
        /// </summary>
        From = 8,

        /// <summary>
        /// Пункт назначения
        /// </summary>
        To = 16,

        /// <summary>
        /// All = 1|2|4|8|16 = 31.
        /// </summary>
        All = FModRecordType.Worker | FModRecordType.Target | FModRecordType.Distance | FModRecordType.From | FModRecordType.To

    }

    /// <summary>
    /// The values are fixed numeric form codes and are not in order. The trailing underscores only
    /// pad the names.
    /// </summary>
    public enum EGaltavanForms
    {
        // Окно АРМ-Менеджер
        FCardCars_________ = 1501, // Карта ТС
        FormStatusMap_____ = 6002, // Карта (Состояние ТС)
        FormStatusTab_____ = 6001, // Текущие параметры (Состояние ТС)
        FormClientAreasMap = 7001, // Рабочие зоны (графический режим)
        FPersonals________ = 1503, // Сотрудники
        FListDevices______ = 3501, // Устройства

        // Окно Отчеты
        RSLOT_PO__________ = 4504, // Пробег
        ASP_PO____________ = 9501, // Эксплуатация ТС
        SPEED_PP__________ = 4036, // Статистика превышения скорости
        RTR_PR____________ = 4029, // Регистратор
        ADYN_PO___________ = 9601, // Динамика параметров
        COST_ALL__________ = 9507, // Структура расходов по автомобилям(шаблоны по затратам)
        EPP_PO____________ = 8101, // Параметры(шаблоны)
        ECO_PO____________ = 4033, // Экобезопасность

        FAlarms___________ = 9001,

        // Окно Заявки
        FTaskEvents_______ = 9003,


    }

    public enum AlarmUserType
    {
        Unknown = 0,
        Area = 1,
        Alerts = 2,
        Notice = 3
    }

    public enum SentgeoState : byte
    {
        Waiting = 0,
        Active = 1,
        Inactive = 2,
        Error = 3
    }

    public enum StartStopNotifyState
    {
        Unknown = -1,
        Disabled = 0,
        NotifySTART = 1,
        NotifySTOP = 2
    }

    public enum TriggerType
    {
        alertUndef = 0,
        alertVExceedXX = 1,
        alertVLimitExceed = 2,
        /// <summary>
        /// This placeholder keeps the numbers after it unchanged.
        /// </summary>
        free = 3,
        alertVoltageLow = 4,
        alertEntryArea = 5,
        alertStartCar = 6,
        alertRegionChange = 7,
        alertProlongOC = 8,
        alertOilChange = 9,
        alertFuelLow = 10,
        alertEngineTemp = 11,
        alertLossGPS = 12,
        alertTowageCar = 13,
        alertDeviceDisconnect = 14
    }

    public enum VehicleState : byte
    {
        Stopped = 0,
        Move = 1,
        AlarmOnStop = 2,
        AlarmOnMove = 3,
        NoActive = 4,
        Unknown = 5,
        Disconnected = 6
    }


    public static class Tools
    {
        /// <summary>
        /// new DateTime(...) has Kind Unspecified, which ToUniversalTime treats as local time. The
        /// epoch therefore shifts with the machine's time zone. DateTime subtraction ignores Kind,
        /// so callers should pass UTC values.
        /// </summary>
        private static System.DateTime mUTC = new System.DateTime(2000, 1, 1).ToUniversalTime(); //  Начало отсчета по всемирному времени

        public static System.DateTime UTCStart { get { return mUTC; } }

        public static int ToMyCarTime(System.DateTime dt)
        {
            // The cast truncates toward zero, so epoch + 90.7 s gives 90. An int holds about ±68
            // years of seconds.
            return (int)(dt - mUTC).TotalSeconds;
        }

        public static System.DateTime FromMyCarTime(int dt)
        {
            return mUTC + TimeSpan.FromSeconds(dt);
        }

        public static long ToMyCarTimeLong(System.DateTime dt)
        {
            // Milliseconds in a long, so this has no practical range limit.
            return (long)(dt - mUTC).TotalMilliseconds;
        }

        public static System.DateTime FromMyCarTimeLong(long dt)
        {
            return mUTC + TimeSpan.FromMilliseconds(dt);
        }

        public static int ToMyCarLocation(double position)
        {
            // 1/p is truncated to an int before multiplying, so it should be a whole number.
            // Convert.ToInt32 rounds to nearest with ties to even, and throws OverflowException
            // outside the int range. For example, p = 0.5 gives a factor of 2, and 10.3 becomes
            // 20.6, then 21.
            double p = Parameter.GetPrecision(ParamTypes.ParamGPS);  // дискретность (1 величина на м)
            return Convert.ToInt32(position * (int)(1 / p));
        }
        public static double FromMyCarLocation(int position)
        {
            double p = Parameter.GetPrecision(ParamTypes.ParamGPS);  // дискретность (1 величина на м)
            // Multiplies by p directly, so the round trip returns the original value only when 1/p
            // is a whole number.
            return position * p;
        }

        /// <summary>
        /// Некорректная координаты широта/долгота по умолчанию
        /// </summary>
        public static double DefaultDoubleLocation = 361;
        /// <summary>
        /// Static fields initialize in textual order. DefaultDoubleLocation must stay above this
        /// line, or ToMyCarLocation would receive 0.
        /// </summary>
        public static double DefaultMyCarLocation = ToMyCarLocation(DefaultDoubleLocation);


        /// <summary>
        /// признак корректности координат
        /// </summary>
        /// <param name="latitude">Широта</param>
        /// <param name="longitude">Долгота</param>
        /// <returns></returns>
        public static bool IsCorrectLocation(double latitude, double longitude)
        {
            // Compares only against the 361 marker, with no ±90/±180 range check. Any value below
            // 361 passes, negative ones included.
            return latitude < DefaultDoubleLocation && longitude < DefaultDoubleLocation;
        }

		/// <summary>
		/// Контрольная сумма
		/// </summary>
		/// <param name="buff"></param>
		/// <returns></returns>
        public static int CalcSC(byte[] buff)
        {
            // Plain byte sum, where {1, 2, 255} gives 258. Null or empty input gives 0. Unchecked
            // int arithmetic wraps after about 8.4 million bytes of 255.
            int sum = 0;

            if (buff != null)
                foreach (byte b in buff)
                {
                    sum += b;
                }
            return sum;
        }

		/// <summary>
		/// Преобразует строку в число с плавающей точкой, игнорируя локальные настройки компьютера
		/// Если преобразование невозможно - возвращает значение по умолчанию
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static double GetDoubleSafeD(string val, double def)
		{
			// Turning commas into dots makes "3,14" parse as 3.14. It also makes "1,234" become
			// 1.234, not 1234. A null val throws here.
			val = val.Replace(',', '.');
			double result;
			// NumberStyles.Any also accepts thousands separators, an exponent, parentheses for
			// negatives and a "$" symbol under en-US.
			if (double.TryParse(val, System.Globalization.NumberStyles.Any,
				System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out result))
			{
				return result;
			}
			return def;
		}

		/// <summary>
		/// Преобразует строку в число с плавающей точкой, игнорируя локальные настройки компьютера
		/// Если преобразование невозможно - возвращает значение 0
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static double GetDoubleSafe(string val)
		{
			// Returns 0 on failure, so it cannot be told apart from a parsed "0".
			return GetDoubleSafeD(val, 0);
		}
    }
}
