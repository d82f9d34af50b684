/*
 * Holds the filtering and formatting shared by every log sink and leaves only the output step,
 * PushLog, to subclasses. Each public Log overload runs the same sequence. InputConditionsAreMet
 * filters by interval, level and empty message, and PrepareLogMessage optionally flattens line
 * breaks. Then, under the instance lock, AddLogFirstElements clears and starts LogString, the
 * overload appends its body, AddLogEndElements closes the record and PushLog emits it. LogString
 * is a single reused buffer, so everything from clearing it to PushLog must stay inside that lock.
 * The boolean result tells Logs whether the record was written, and Logs uses it to update its
 * per-interval timestamps.
 */
using System;
using System.Text;
using System.Threading;

namespace FentaTo.Log
{
    abstract class LogBase
    {
        /// <summary>
        /// Reused for every record; its contents are meaningful only between AddLogFirstElements
        /// and the end of PushLog.
        /// </summary>
        protected readonly StringBuilder LogString = new StringBuilder();
        private readonly object Locker = new object();
        protected string TimeFormat;
        /// <summary>
        /// Can be changed from outside at any time (Logs.ChangeAllFileLogLevel does so for file
        /// logs); the next call's InputConditionsAreMet sees the new value.
        /// </summary>
        public Logs.LogLevel CurrLevel;           // Минимальный  уровень  ошибки, который  записывается в  лог (выше  или равна)
        protected string MessageDelimiter;
        /// <summary>
        /// Zero, the default in Logs, turns the throttle in InputConditionsAreMet off for any
        /// lastLogTime not in the future.
        /// </summary>
        protected TimeSpan MinLogInterval;
        protected Logs.EFormatFlags FormatFlags;
        protected string ElementsDelimiter;

        protected LogBase()
        {}

        protected abstract void PushLog();

        /// <summary>
        /// Returns true only when every bit of formatFlag is set, so a combined mask asks for all
        /// of its flags, not any one of them.
        /// </summary>
        protected bool IsFormatSet(Logs.EFormatFlags formatFlag)
        {
            return (FormatFlags & formatFlag) == formatFlag;
        }

        protected virtual bool InputConditionsAreMet(DateTime lastLogTime, Logs.LogLevel level, string message)
        {            
            // lastLogTime is the UTC time that Logs recorded for an interval ID.
            // DateTime.MinValue, used when no interval is tracked, makes the difference huge, so
            // the check passes. Example: with MinLogInterval of 60 s and a write 20 s ago, 20 s <
            // 60 s and the record is dropped.
            if (DateTime.UtcNow - lastLogTime < MinLogInterval)
                return false;

            // Levels compare by their byte values, so with CurrLevel Warning (4) an Error (5)
            // passes and Information (2) is dropped.
            if (level < CurrLevel)
                return false;

            if (message.Length == 0)
                return false;

            return true;
        }

        private void PrepareLogMessage(ref string message)
        {
            // Each CRLF, LF or CR becomes one tab; CRLF is replaced first so that it yields a
            // single tab rather than two.
            if (IsFormatSet(Logs.EFormatFlags.ChangeMessageNewLinesToTABs))
            {
                message = message.Replace("\r\n", "\t").Replace("\n", "\t").Replace("\r", "\t");
            }
        }

        protected virtual void AddLogFirstElements(Logs.LogLevel level)
        {
            // Clears the previous record from the shared buffer; this must be the first step of
            // every record.
            LogString.Remove(0, LogString.Length);

            if (IsFormatSet(Logs.EFormatFlags.IncludeDateTime))
            {
                LogString.Append(DateTime.Now.ToString(TimeFormat));
                LogString.Append(" ");
            }

            if (IsFormatSet(Logs.EFormatFlags.IncludeLogLevel))
            {
                LogString.Append(level.ToString());
                LogString.Append(" ");
            }

            if (IsFormatSet(Logs.EFormatFlags.IncludeThreadID))
            {
                LogString.Append("[TH" + Thread.CurrentThread.ManagedThreadId.ToString() + "]");
                LogString.Append(" ");
            }

            // The element delimiter follows the header only when the level or the thread ID is
            // included; a header holding just the date and time runs straight into the message.
            // Example, multi-line with date and level: "<time> Error \r\n" followed by the
            // message.
            if (IsFormatSet(Logs.EFormatFlags.IncludeLogLevel) || IsFormatSet(Logs.EFormatFlags.IncludeThreadID)) {
                LogString.Append(ElementsDelimiter);
            }
        }

        private void AddLogEndElements()
        {
            // With the file-log defaults a record ends "message\r\n-----...\r\n", giving a dash
            // line after each entry; with an empty delimiter only the CRLF is added.
            if (MessageDelimiter.Length > 0)
                LogString.AppendFormat("{0}", MessageDelimiter);

            LogString.AppendFormat("\r\n");
        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, string message)
        {
            // Filtering and newline replacement run outside the lock; only the work on the shared
            // buffer is serialized.
            if (!InputConditionsAreMet(lastLogTime, level, message))
                return false;

            PrepareLogMessage(ref message);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    // Example in one-line mode with date and level and an empty MessageDelimiter:
                    // "<time> Error " + " " + "msg" + " " + "\r\n".
                    LogString.AppendFormat("{0}{1}", message, ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    // Any failure while building or pushing, such as an I/O error in the sink, is
                    // reported only as false.
                    return false;
                }
            }
        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, string message, byte[] buff)
        {
            if (!InputConditionsAreMet(lastLogTime, level, message))
                return false;

            PrepareLogMessage(ref message);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    LogString.Append(message);
                    LogString.Append(ElementsDelimiter);

                    LogString.AppendFormat("HEX: ");
                    foreach (byte b in buff)
                        LogString.AppendFormat("{0:X2} ", b);

                    LogString.Append(ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    return false;
                }
            }

        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, string message, byte[] buff, int length)
        {
            if (!InputConditionsAreMet(lastLogTime, level, message))
                return false;

            PrepareLogMessage(ref message);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    LogString.Append(message);
                    LogString.Append(ElementsDelimiter);

                    LogString.AppendFormat("HEX: ");
                    // Only the first length bytes are dumped. A length larger than the buffer
                    // throws inside the try, before PushLog, so nothing is written and the call
                    // returns false.
                    for (int i = 0; i < length; i++)
                        LogString.AppendFormat("{0:X2} ", buff[i]);

                    LogString.Append(ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, string msgFormat, params object[] args)
        {
            // The filters test the format string rather than the formatted text.
            if (!InputConditionsAreMet(lastLogTime, level, msgFormat))
                return false;

            string message;
            try
            {
                // A format that refers to a missing argument throws FormatException and the record
                // is dropped before the lock is taken.
                message = string.Format(msgFormat, args);
            }
            catch (FormatException)
            {
                return false;
            }

            PrepareLogMessage(ref message);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    LogString.Append(message);
                    LogString.Append(ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, Exception ex)
        {
            // The literal "EX" only gets past the empty-message check, so the interval and the
            // level still decide; a null exception is rejected after that.
            if (!InputConditionsAreMet(lastLogTime, level, "EX"))
                return false;

            if (ex == null)
                return false;

            var strForException = new StringBuilder(512);
            
            strForException.AppendFormat("Exception: {0}\r\n", ex.Message);
            // Source and Trace lines are added only with ExceptionFullInfo; if
            // ChangeMessageNewLinesToTABs is also set, PrepareLogMessage turns their line breaks
            // into tabs.
            if (IsFormatSet(Logs.EFormatFlags.ExceptionFullInfo))
            {
                strForException.AppendFormat("Source   : {0}\r\n", ex.TargetSite);
                strForException.AppendFormat("Trace    :\r\n{0}", ex.StackTrace);
            }
            
            var message = strForException.ToString();

            PrepareLogMessage(ref message);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    LogString.AppendFormat("{0}{1}", message, ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool Log(DateTime lastLogTime, Logs.LogLevel level, Exception ex, string message)
        {
            // Here an empty message drops the whole record, exception included, unlike the
            // exception-only overload.
            if (!InputConditionsAreMet(lastLogTime, level, message))
                return false;

            if (ex == null)
                return false;

            var strForException = new StringBuilder(512);
            strForException.AppendFormat("Exception: {0}\r\n", ex.Message);
            if (IsFormatSet(Logs.EFormatFlags.ExceptionFullInfo))
            {
                strForException.AppendFormat("Source   : {0}\r\n", ex.TargetSite);
                strForException.AppendFormat("Trace    :\r\n{0}", ex.StackTrace);
            }

            var strException = strForException.ToString();

            // Only the exception text is flattened; the caller's message is written as given, even
            // with ChangeMessageNewLinesToTABs set.
            PrepareLogMessage(ref strException);

            lock (Locker)
            {
                try
                {
                    AddLogFirstElements(level);

                    LogString.AppendFormat("{0}{1}", strException, ElementsDelimiter);
                    LogString.AppendFormat("Message  : {0}{1}", message, ElementsDelimiter);

                    AddLogEndElements();

                    PushLog();

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
