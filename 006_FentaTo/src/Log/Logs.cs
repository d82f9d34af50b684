/*
 * Static entry point that sends each log call to two kinds of target. Registered ILoggerProvider
 * objects receive every call unfiltered. LogBase sinks are grouped by a byte log ID in Store. The
 * public Log and LogWMI overloads only choose a log ID and an interval ID, then forward to the
 * private Log overloads. Those call the providers outside the lock; then, under Locker, they
 * update the counters, look up the sinks for the ID and hand each sink the last write time
 * recorded for the interval. Sinks are added through the AddNewFileLog and AddNewDelegateLog
 * factories, which all end in AddNewLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace FentaTo.Log
{
    public static class Logs
    {
        /// <summary>
        /// The limit checked in AddNewLog; only the FileLog entries under one log ID count against
        /// it.
        /// </summary>
        public const int MaxFileLog = 5;

        /// <summary>
        /// Количество записей в час
        /// </summary>
        public static int LogsPerHour
        {
            get
            {
                return LogsCounter.CounterValue;
            }
        }

        /// <summary>
        /// Количество записей с ошибками в час
        /// </summary>
        public static int ErrorLogsPerHour
        {
            get
            {
                return ErrorsCounter.CounterValue;
            }
        }

        /// <summary>
        /// Every FileLog reads these two switches each time it opens a file, so they act on all
        /// file logs at once rather than on one.
        /// </summary>
        [DefaultValue(false)]
        public static bool NoTimeInFilename { get; set; }
        [DefaultValue(false)]
        public static bool OneLogFile { get; set; }

        public static LogLevel GetLogLevel(string logLv)
        {
            try
            {
                // Parsing ignores case, so "warning" gives Warning, and Enum.Parse also accepts
                // numbers, so "4" gives Warning. Any string that fails to parse, null included,
                // yields Debug.
                return (LogLevel)Enum.Parse(typeof(LogLevel), logLv, true);
            }
            catch
            {
                return LogLevel.Debug;
            }
        }


        [Obsolete]
        public static void AddNewFileLog(string baseDirectory, string fileNamePrefix, string fileNameExt, bool isDayCut, string msgDelimiter,
                                bool addUTFprefix, bool includeLogLevel, bool exceptionFullInfo, LogLevel minLevelOfLog, string timeFormat, int minLogInterval = 0)
        {
            // Forwards to the same overload with the Default log ID (0).
            AddNewFileLog((byte)LogIDType.Default, baseDirectory, fileNamePrefix, fileNameExt, isDayCut, msgDelimiter,
                          addUTFprefix, includeLogLevel, exceptionFullInfo, minLevelOfLog, timeFormat, minLogInterval);
        }

        [Obsolete]
        public static void AddNewFileLog(byte logID, string baseDirectory, string fileNamePrefix, string fileNameExt, bool isDayCut, string msgDelimiter,
                                bool addUTFprefix, bool includeLogLevel, bool exceptionFullInfo, LogLevel minLevelOfLog, string timeFormat, int minLogInterval = 0)
        {
            // Обязательные параметры
            EFormatFlags formatFlags = EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel;

            // Опциональные параметры
            if (isDayCut)
                formatFlags |= EFormatFlags.DayCutLogs;

            // The base mask above already contains IncludeDateTime and IncludeLogLevel, so
            // includeLogLevel can only re-add a flag that is set. isDayCut, addUTFprefix and
            // exceptionFullInfo each add their own flag.
            if (addUTFprefix)
                formatFlags |= EFormatFlags.AddUTFPrefix;

            if (includeLogLevel)
                formatFlags |= EFormatFlags.IncludeLogLevel;

            if (exceptionFullInfo)
                formatFlags |= EFormatFlags.ExceptionFullInfo;

            AddNewFileLog(logID, baseDirectory, fileNamePrefix, fileNameExt, minLevelOfLog, formatFlags, msgDelimiter, timeFormat, minLogInterval);
        }

        /// <summary>
        /// By default a file log records the date, the level and full exception details, starts a
        /// new file each day and separates records with a dash line.
        /// </summary>
        public static void AddNewFileLog(string baseDirectory, string fileNamePrefix, string fileNameExt = "log", LogLevel minLevelOfLog = LogLevel.Debug,
                                EFormatFlags formatFlags = EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel | EFormatFlags.ExceptionFullInfo | EFormatFlags.DayCutLogs,
                                string msgDelimiter = "----------------------------------", string timeFormat = "yyyy-MM-dd HH:mm:ss", int minLogInterval = 0)
        {
            AddNewFileLog((byte)LogIDType.Default, baseDirectory, fileNamePrefix, fileNameExt, minLevelOfLog,
                          formatFlags, msgDelimiter, timeFormat, minLogInterval);
        }
        public static void AddNewFileLog(byte logID, string baseDirectory, string fileNamePrefix, string fileNameExt = "log", LogLevel minLevelOfLog = LogLevel.Debug,
                                          EFormatFlags formatFlags = EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel | EFormatFlags.ExceptionFullInfo | EFormatFlags.DayCutLogs,
                                          string msgDelimiter = "----------------------------------", string timeFormat = "yyyy-MM-dd HH:mm:ss", int minLogInterval = 0)
        {
            // The FileLog constructor touches no file; the first file is opened by the first
            // record that passes its filters.
            AddNewLog(logID, new FileLog(baseDirectory, fileNamePrefix, fileNameExt, minLevelOfLog, formatFlags, msgDelimiter, timeFormat, minLogInterval));
        }

        [Obsolete]
        public static void AddNewDelegateLog(DMakeLog makeLogFn, string msgDelimiter, bool includeLogLevel, bool exceptionFullInfo, 
                                            LogLevel minLevelOfLog, string timeFormat, int minLogInterval = 0)
        {
            AddNewDelegateLog((byte)LogIDType.Default, makeLogFn, msgDelimiter, includeLogLevel, exceptionFullInfo, minLevelOfLog, timeFormat, minLogInterval);
        }


        [Obsolete]
        public static void AddNewDelegateLog(byte logID, DMakeLog makeLogFn, string msgDelimiter, bool includeLogLevel, bool exceptionFullInfo,
                                            LogLevel minLevelOfLog, string timeFormat, int minLogInterval = 0)
        {
            // Обязательные параметры
            EFormatFlags formatFlags = EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel;

            // Опциональные параметры
            if (includeLogLevel)
                formatFlags |= EFormatFlags.IncludeLogLevel;

            // As in the file variant, the level is already in the base mask; only
            // exceptionFullInfo can change the flags here.
            if (exceptionFullInfo)
                formatFlags |= EFormatFlags.ExceptionFullInfo;

            AddNewDelegateLog(logID, makeLogFn, minLevelOfLog, formatFlags, msgDelimiter, timeFormat, minLogInterval);
        }

        /// <summary>
        /// Unlike file logs, delegate logs default to one-line records with tabs in place of line
        /// breaks and no separator line.
        /// </summary>
        public static void AddNewDelegateLog(DMakeLog makeLogFn, LogLevel minLevelOfLog = LogLevel.Debug, 
                                            EFormatFlags formatFlags = EFormatFlags.OneLineLog | EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel | EFormatFlags.ChangeMessageNewLinesToTABs,
                                            string msgDelimiter = "", string timeFormat = "yyyy-MM-dd HH:mm:ss", int minLogInterval = 0)
        {
            AddNewDelegateLog((byte)LogIDType.Default, makeLogFn, minLevelOfLog, formatFlags, msgDelimiter, timeFormat, minLogInterval);
        }
        public static void AddNewDelegateLog(byte logID, DMakeLog makeLogFn, LogLevel minLevelOfLog = LogLevel.Debug,
                                            EFormatFlags formatFlags = EFormatFlags.OneLineLog | EFormatFlags.IncludeDateTime | EFormatFlags.IncludeLogLevel | EFormatFlags.ChangeMessageNewLinesToTABs,
                                            string msgDelimiter = "", string timeFormat = "yyyy-MM-dd HH:mm:ss", int minLogInterval = 0)
        {
            AddNewLog(logID, new DelegateLog(makeLogFn, minLevelOfLog, formatFlags, msgDelimiter, timeFormat, minLogInterval));
        }

        /// <summary>
        /// Kept apart from Store: providers get every call before any sink filtering, and they are
        /// added and removed without taking Locker.
        /// </summary>
        private static readonly ExternalProviders Providers = new ExternalProviders();
        /// <summary>
        /// Maps a log ID to its sinks; the list is created by the first AddNewLog for that ID and
        /// is never removed.
        /// </summary>
        private static readonly Dictionary<byte, List<LogBase>> Store = new Dictionary<byte, List<LogBase>>();
        /// <summary>
        /// Maps an interval ID to the UTC time of the last successful write for it. Only non-zero
        /// IDs are read, but an entry for 0 is also written whenever a plain Log call succeeds.
        /// </summary>
        private static readonly Dictionary<int, DateTime> LogsTime = new Dictionary<int, DateTime>();
        /// <summary>
        /// Guards Store, LogsTime and the counters, and is held while the sinks write, so all sink
        /// output from this class is serialized across threads.
        /// </summary>
        private static readonly Object Locker = new Object();

        private static HourCounter LogsCounter = new HourCounter();
        private static HourCounter ErrorsCounter = new HourCounter();

        private static void AddNewLog(byte logId, LogBase logBase)
        {
            lock (Locker)
            {
                if (!Store.TryGetValue(logId, out var list))
                {
                    list = new List<LogBase>();
                    Store.Add(logId, list);
                }
                // Counts only the FileLog entries under this ID, so delegate sinks are not
                // limited; when it throws, the list is left unchanged.
                if (list.OfType<FileLog>().Count() > MaxFileLog)
                    throw new Exception("Too many log files");
                list.Add(logBase);
            }
        }

        public static void AddLoggerProvider(ILoggerProvider loggerProvider)
        {
            // Providers are not tied to a log ID; each one receives the logID with every call and
            // decides for itself.
            Providers.Add(loggerProvider);
        }

        public static bool RemoveLoggerProvider(ILoggerProvider loggerProvider)
        {
            return Providers.Remove(loggerProvider);
        }

        public static void ChangeAllFileLogLevel(byte logID, LogLevel newLogLevel)
        {
            lock (Locker)
            {
                // Unknown IDs are ignored, and within the list only FileLog sinks change; delegate
                // sinks keep their level.
                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }
                //нужно для установки в DEBUG уровень только файловых логов, UI, но не драйверов
                foreach (FileLog l in list.OfType<FileLog>())
                    l.CurrLevel = newLogLevel;
            }
        }

        public static void ChangeAllFileLogLevel(LogLevel newLogLevel)
        {
            ChangeAllFileLogLevel((byte)LogIDType.Default, newLogLevel);
        }

        /// <summary>
        /// An interval ID of 0 means no throttling: the private overload then gives every sink
        /// DateTime.MinValue as the last write time.
        /// </summary>
        public static void Log(byte logID, LogLevel level, string message)
        {
            Log(0, logID, level, message);
        }
        public static void Log(byte logID, LogLevel level, string message, byte[] buff)
        {
            Log(0, logID, level, message, buff);
        }
        public static void Log(byte logID, LogLevel level, string message, byte[] buff, int length)
        {
            Log(0, logID, level, message, buff, length);
        }
        public static void Log(byte logID, LogLevel level, string msgFormat, params object[] args)
        {
            Log(0, logID, level, msgFormat, args);
        }
        public static void Log(byte logID, LogLevel level, Exception ex)
        {
            Log(0, logID, level, ex);
        }
        public static void Log(byte logID, LogLevel level, Exception ex, string message)
        {
            Log(0, logID, level, ex, message);
        }

        public static void Log(LogLevel level, string message)
        {
            Log(0, (byte)LogIDType.Default, level, message);
        }
        public static void Log(LogLevel level, string message, byte[] buff)
        {
            Log(0, (byte)LogIDType.Default, level, message, buff);
        }
        public static void Log(LogLevel level, string message, byte[] buff, int length)
        {
            Log(0, (byte)LogIDType.Default, level, message, buff, length);
        }
        public static void Log(LogLevel level, string msgFormat, params object[] args)
        {
            Log(0, (byte)LogIDType.Default, level, msgFormat, args);
        }
        public static void Log(LogLevel level, Exception ex)
        {
            Log(0, (byte)LogIDType.Default, level, ex);
        }
        public static void Log(LogLevel level, Exception ex, string message)
        {
            Log(0, (byte)LogIDType.Default, level, ex, message);
        }

        /// <summary>
        /// Like Log but throttled by intervalID: after a successful write, each sink drops later
        /// calls with the same ID until its own MinLogInterval has passed. Callers that share an ID
        /// share one timer.
        /// </summary>
        public static void LogWMI(int intervalID, LogLevel level, string message)
        {
            Log(intervalID, (byte)LogIDType.Default, level, message);
        }
        public static void LogWMI(int intervalID, LogLevel level, string message, byte[] buff)
        {
            Log(intervalID, (byte)LogIDType.Default, level, message, buff);
        }
        public static void LogWMI(int intervalID, LogLevel level, string message, byte[] buff, int length)
        {
            Log(intervalID, (byte)LogIDType.Default, level, message, buff, length);
        }
        public static void LogWMI(int intervalID, LogLevel level, string msgFormat, params object[] args)
        {
            Log(intervalID, (byte)LogIDType.Default, level, msgFormat, args);
        }
        public static void LogWMI(int intervalID, LogLevel level, Exception ex)
        {
            Log(intervalID, (byte)LogIDType.Default, level, ex);
        }
        public static void LogWMI(int intervalID, LogLevel level, Exception ex, string message)
        {
            Log(intervalID, (byte)LogIDType.Default, level, ex, message);
        }

        /// <summary>
        /// Values used as keys of Store; Default (0) is the ID behind every overload that takes no
        /// logID, and NLogProvider leaves it out of logger names.
        /// </summary>
        public enum LogIDType : byte
        {
            MeasurmentGoogleAn = 100,
            Default = 0,
        }

        /// <summary>
        /// The bits combine freely; LogBase.IsFormatSet tests each requested combination.
        /// </summary>
        [Flags]
        public enum EFormatFlags
        {
            OneLineLog = 0x0001,                // Запись в одну строку
            IncludeDateTime = 0x0002,           // Выводить ли дату и время
            IncludeLogLevel = 0x0004,           // Выводить ли уровень лога
            ExceptionFullInfo = 0x0008,         // Выводить доп информацию об ошибке
            AddUTFPrefix = 0x0010,              // Добавлять ли UTF-8 префикс к новому файлу с логом
            ChangeMessageNewLinesToTABs = 0x0020,   // Менять переносы строк на табуляцию
            DayCutLogs = 0x40,              // Создавать новый лог каждый день?
            IncludeThreadID = 0x80,             // Выводить ИД потока
        }

        /// <summary>
        /// Ordered by severity; a sink drops records whose value is below its CurrLevel.
        /// </summary>
        public enum LogLevel : byte
        {
            Trace = 0,
            Debug = 1,
            Information = 2,
            Event = 3,
            Warning = 4,
            Error = 5,
            FatalError = 6,
        }

        public delegate void DMakeLog(string msg);

        public const string HexFormat = "{0:X2} ";
        public const string HexPrefix = "HEX: ";

        public static string GetHex(byte[] buff)
        {
            return GetHex(buff, buff.Length);
        }
        public static string GetHex(byte[] buff, int length)
        {
            // Produces the same "HEX: 0A FF " text as the hex overloads in LogBase. The capacity
            // is only a starting size: 10 bytes need 5 + 30 characters.
            var sb = new StringBuilder(length + 5);
            sb.Append(HexPrefix);
            for (var i = 0; i < length; i++)
            {
                sb.AppendFormat(HexFormat, buff[i]);
            }
            return sb.ToString();
        }

        private static void Log(int intervalID, byte logID, LogLevel level, string message)
        {
            // Providers are called before the lock and before the Store lookup, so they see calls
            // even for IDs without sinks. An exception from a provider leaves this method before
            // any sink or counter is touched.
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, message);
            }

            lock (Locker)
            {
                // Counts every call that reaches the lock, even when no sinks exist for the ID or
                // every sink rejects the record.
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                // With intervalID 0 every sink gets MinValue and never throttles. A new non-zero
                // ID is registered with MinValue, so its first call passes; on a miss, TryGetValue
                // has already set lastLogTime to MinValue.
                if ( intervalID != 0 )
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                        LogsTime.Add(intervalID, lastLogTime);
                }

                foreach (LogBase lb in list)
                {
                    // lastLogTime is read once, so all sinks are judged against the same previous
                    // time, and a success by any one sink restarts the interval for the next call.
                    if (lb.Log(lastLogTime, level, message))
                    {
                        LogsTime[intervalID] = DateTime.UtcNow;
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the message-only overload, with the buffer passed through to the providers
        /// and the sinks.
        /// </summary>
        private static void Log(int intervalID, byte logID, LogLevel level, string message, byte[] buff)
        {
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, message, buff);
            }

            lock (Locker)
            {
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                if (intervalID != 0)
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                    {
                        lastLogTime = DateTime.MinValue;

                        LogsTime.Add(intervalID, lastLogTime);
                    }
                }

                // As in the first overload, any sink's success restarts the interval, while the
                // remaining sinks keep the old lastLogTime.
                foreach (LogBase lb in list)
                    if (lb.Log(lastLogTime, level, message, buff))
                        LogsTime[intervalID] = DateTime.UtcNow;
            }
        }
        private static void Log(int intervalID, byte logID, LogLevel level, string message, byte[] buff, int length)
        {
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, message, buff, length);
            }

            lock (Locker)
            {
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                if (intervalID != 0)
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                    {
                        lastLogTime = DateTime.MinValue;

                        LogsTime.Add(intervalID, lastLogTime);
                    }
                }

                foreach (LogBase lb in list)
                    if (lb.Log(lastLogTime, level, message, buff, length))
                        LogsTime[intervalID] = DateTime.UtcNow;
            }
        }
        /// <summary>
        /// Providers get the raw format and arguments, and each sink formats them on its own.
        /// </summary>
        private static void Log(int intervalID, byte logID, LogLevel level, string msgFormat, params object[] args)
        {
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, msgFormat, args);
            }
            
            lock (Locker)
            {
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                if (intervalID != 0)
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                    {
                        lastLogTime = DateTime.MinValue;

                        LogsTime.Add(intervalID, lastLogTime);
                    }
                }

                foreach (LogBase lb in list)
                    if (lb.Log(lastLogTime, level, msgFormat, args))
                        LogsTime[intervalID] = DateTime.UtcNow;
            }
        }
        /// <summary>
        /// The interval and level checks for exception records run inside each sink, as for plain
        /// messages.
        /// </summary>
        private static void Log(int intervalID, byte logID, LogLevel level, Exception ex)
        {
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, ex);
            }
            
            lock (Locker)
            {
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                if (intervalID != 0)
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                    {
                        lastLogTime = DateTime.MinValue;

                        LogsTime.Add(intervalID, lastLogTime);
                    }
                }

                foreach (LogBase lb in list)
                    if (lb.Log(lastLogTime, level, ex))
                        LogsTime[intervalID] = DateTime.UtcNow;
            }
        }
        /// <summary>
        /// The message travels unflattened next to the exception text; see LogBase for how the two
        /// are written.
        /// </summary>
        private static void Log(int intervalID, byte logID, LogLevel level, Exception ex, string message)
        {
            foreach (ILoggerProvider loggerProvider in Providers.GetProviders())
            {
                loggerProvider.Log(intervalID, logID, level, ex, message);
            }
            
            lock (Locker)
            {
                CalcStatistic(level);

                if (!Store.TryGetValue(logID, out var list))
                {
                    return;
                }

                var lastLogTime = DateTime.MinValue;

                if (intervalID != 0)
                {
                    if (!LogsTime.TryGetValue(intervalID, out lastLogTime))
                    {
                        lastLogTime = DateTime.MinValue;

                        LogsTime.Add(intervalID, lastLogTime);
                    }
                }

                foreach (LogBase lb in list)
                    if (lb.Log(lastLogTime, level, ex, message))
                        LogsTime[intervalID] = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Runs for each private Log call before the Store lookup; Error and FatalError also count
        /// as errors, while Warning does not.
        /// </summary>
        private static void CalcStatistic(LogLevel level)
        {
            LogsCounter.Increment();

            if (level == LogLevel.Error || level == LogLevel.FatalError)
                ErrorsCounter.Increment();
        }
    }
}
