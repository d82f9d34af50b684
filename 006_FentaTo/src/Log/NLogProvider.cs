/*
 * Forwards Logs calls to NLog. Each NLog logger is named after the class that called Logs, with
 * the name prefixed by the ID for non-zero log IDs. Every public method converts the level with
 * Convert and passes a lambda to the private Log. That method checks NLog's global threshold,
 * works out the logger name from the call stack and only then runs the lambda. Logs calls
 * providers before any of its own filtering, so NLog's configuration alone decides what is written
 * here.
 */
using System;
using System.Diagnostics;
using NLog;

namespace FentaTo.Log
{
    public class NLogProvider : ILoggerProvider
    {
        /// <summary>
        /// Counts the frames from GetCurrentClassName to the caller of Logs: GetCurrentClassName
        /// (0), the private Log (1), the public method here (2), the private Logs.Log (3), the
        /// public Logs.Log or LogWMI (4) and the caller (5). Adding a layer anywhere in that chain
        /// changes the name.
        /// </summary>
        private const int FramesToSkip = 5;

        static NLogProvider()
        {
            // Registering the assembly as hidden makes NLog skip its frames when it determines the
            // call site, so layouts show the calling application method.
            LogManager.AddHiddenAssembly(typeof(NLogProvider).Assembly);
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, string message)
        {
            var ll = Convert(level);
            Log(logId, ll, logger => logger.Log(ll, message));
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, string message, byte[] buff)
        {
            var ll = Convert(level);
            // Logs.GetHex builds the same "HEX: .." text that the file sinks write, and that text
            // is handed to NLog as an argument of message.
            Log(logId, ll, logger => logger.Log(ll, message, Logs.GetHex(buff)));
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, string message, byte[] buff, int length)
        {
            var ll = Convert(level);
            Log(logId, ll, logger => logger.Log(ll, message, Logs.GetHex(buff, length)));
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, string msgFormat, params object[] args)
        {
            var ll = Convert(level);
            // The message is formatted here, so a FormatException propagates back into Logs before
            // its sinks run.
            Log(logId, ll, logger => logger.Log(ll, string.Format(msgFormat, args)));
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, Exception ex)
        {
            var ll = Convert(level);
            Log(logId, ll, logger => logger.Log(ll, ex));
        }

        public void Log(int intervalId, byte logId, Logs.LogLevel level, Exception ex, string message)
        {
            var ll = Convert(level);
            Log(logId, ll, logger => logger.Log(ll, ex, message));
        }

        private static void Log(byte logId, LogLevel level, Action<Logger> log)
        {
            // Checking the threshold first avoids the stack walk and the logger lookup for levels
            // that NLog discards globally.
            if (level >= LogManager.GlobalThreshold)
            {
                var baseClassName = GetCurrentClassName();
                var loggerName = GetLoggerName(baseClassName, logId);
                var logger = LogManager.LogFactory.GetLogger(loggerName);
                
                log.Invoke(logger);
            }
        }

        private static LogLevel Convert(Logs.LogLevel level)
        {
            // Information and Event both map to Info. A byte value outside the enum throws, and
            // the exception reaches the caller of Logs.
            switch (level)
            {
                case Logs.LogLevel.Trace:
                    return LogLevel.Trace;
                case Logs.LogLevel.Debug:
                    return LogLevel.Debug;
                case Logs.LogLevel.Information:
                    return LogLevel.Info;
                case Logs.LogLevel.Event:
                    return LogLevel.Info;
                case Logs.LogLevel.Warning:
                    return LogLevel.Warn;
                case Logs.LogLevel.Error:
                    return LogLevel.Error;
                case Logs.LogLevel.FatalError:
                    return LogLevel.Fatal;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }

        private static string GetLoggerName(string className, byte logId)
        {
            // Example: logId 0 with class App.Main gives "App.Main", while logId 100 gives
            // "ID_100.App.Main".
            return logId == 0 ? className : $@"ID_{logId}.{className}";
        }

        private static string GetCurrentClassName()
        {
            var frame = new StackFrame(FramesToSkip, false);
            var method = frame.GetMethod();
            var type = method.ReflectedType;

            // When the method has no reflected type, the logger name is empty.
            return type != null ? type.FullName : string.Empty;
        }
    }
}
