/*
 * Hands each built log line to a caller-supplied delegate; the constructor fills the inherited
 * LogBase settings, and an empty time format falls back to a fixed date-time pattern.
 */
using System;

namespace FentaTo.Log
{
    class DelegateLog : LogBase
    {
        Logs.DMakeLog MakeLogFn;

        public DelegateLog(Logs.DMakeLog makeLogFn, Logs.LogLevel minLevelOfLog, Logs.EFormatFlags formatFlags, string msgDelimiter, string timeFormat, int minLogInterval)
        {
            if (timeFormat == "")
                TimeFormat = "yyyy-MM-dd HH:mm:ss";
            else
                TimeFormat = timeFormat;
            CurrLevel = minLevelOfLog;
            MakeLogFn = makeLogFn;
            MessageDelimiter = msgDelimiter;
            FormatFlags = formatFlags;
            // minLogInterval is in seconds, e.g. 5 becomes a five-second TimeSpan.
            MinLogInterval = TimeSpan.FromSeconds(minLogInterval);
        }

        protected override void PushLog()
        {
            if (MakeLogFn != null)
                MakeLogFn(LogString.ToString());
        }
    }
}
