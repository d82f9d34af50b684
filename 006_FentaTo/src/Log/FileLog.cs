/*
 * Writes formatted log records to a text file, keeping one StreamWriter per FileLog. The
 * constructor copies its settings into the LogBase fields. Every write then arrives through
 * PushLog, which LogBase.Log calls under its own lock once LogString holds the record. PushLog
 * first runs CheckForNew, which opens the first file or, when DayCutLogs is set and
 * Logs.OneLogFile is off, opens a new one after the calendar date changes. CreateFile builds the
 * path and closes the writer it replaces. Logs.OneLogFile and Logs.NoTimeInFilename are read each
 * time a file is opened, so changing them affects only files opened afterwards.
 */
using System;
using System.IO;


namespace FentaTo.Log
{
    class FileLog : LogBase
    {
        private static readonly byte[] UTFFlag = { 0xef, 0xbb, 0xbf };

        private string BaseDirectory;
        private string FileNamePrefix;
        private string FileNameExt;
        private StreamWriter LogFile = null;
        private DateTime LogTime = DateTime.MinValue;

        public FileLog(string baseDirectory, string fileNamePrefix, string fileNameExt, Logs.LogLevel minLevelOfLog, Logs.EFormatFlags formatFlags, string msgDelimiter, string timeFormat, int minLogInterval)
        {
            // An empty timeFormat falls back to the same pattern that Logs uses as its default.
            if (timeFormat == "")
				TimeFormat = "yyyy-MM-dd HH:mm:ss";
			else
				TimeFormat = timeFormat;

			CurrLevel = minLevelOfLog;

			MessageDelimiter = msgDelimiter;

            BaseDirectory = baseDirectory;
            FileNamePrefix = fileNamePrefix;
            FileNameExt = fileNameExt;

            MinLogInterval = TimeSpan.FromSeconds(minLogInterval);

            FormatFlags = formatFlags;

            // With OneLineLog the header, message and hex dump are separated by spaces on one
            // line; otherwise each element ends with its own CRLF.
            ElementsDelimiter = IsFormatSet(Logs.EFormatFlags.OneLineLog) ? " " : "\r\n";

            // A directory of zero or one character is taken as relative to the application base
            // directory: "" becomes that directory itself and "x" becomes that directory followed
            // by "x".
            if (BaseDirectory.Length < 2)
                BaseDirectory = AppDomain.CurrentDomain.BaseDirectory + BaseDirectory;
        }

        private void CheckForNew()
        {
            // Если OneLogFile не установлен,
            // стоит установить только DayCutLogs на создание новых файлов (или продолжение написания старых) 
            // Если OneLogFile установлен - файл создаётся только один раз вне зависимости от DayCutLogs
            if (((!Logs.OneLogFile) && IsFormatSet(Logs.EFormatFlags.DayCutLogs) && (LogTime.Date != DateTime.Now.Date)) || LogFile == null)
                this.CreateFile();

            // LogTime holds the time of the last write; CheckForNew rolls over when its date
            // differs from today's.
            LogTime = DateTime.Now;
        }

        private void CreateFile()
        {
            // Closes the previous day's writer once a new one is open, so only one handle per
            // FileLog stays open.
            StreamWriter previousFile = LogFile;

            // The directory is created outside the try, so a failure here propagates out of
            // PushLog to LogBase.Log, which returns false.
            if (!Directory.Exists(this.BaseDirectory))
                Directory.CreateDirectory(this.BaseDirectory);

            try
            {
                // The code adds a backslash unless BaseDirectory already ends with / or \, so
                // "logs" with prefix "app" gives logs\app and "logs/" gives logs/app.
                string slash = "";
                string lastSymb = "";
                if (!string.IsNullOrEmpty(BaseDirectory))
                    lastSymb = BaseDirectory[BaseDirectory.Length - 1].ToString();
                if (lastSymb != "/" && lastSymb != @"\")
                    slash = @"\";

                string filename = string.Format(@"{0}{1}{2}", this.BaseDirectory, slash, this.FileNamePrefix);

                if (!Logs.OneLogFile)
                {
                    filename += "__";

                    // Only the first file a FileLog opens gets the time of day in its name
                    // (prefix__yyyy_MM_dd__HH_mm_ss.ext). Daily rollovers, or every file when
                    // NoTimeInFilename is set, use prefix__yyyy_MM_dd.ext, and FileMode.Append
                    // continues a file of that name if it already exists.
                    if (LogFile == null 
                        && !Logs.NoTimeInFilename)
                        LogFile = new StreamWriter(new FileStream(filename + DateTime.Now.ToString("yyyy_MM_dd__HH_mm_ss") + "." + this.FileNameExt, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                    else
                        LogFile = new StreamWriter(new FileStream(filename + DateTime.Now.ToString("yyyy_MM_dd") + "." + this.FileNameExt, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                }
                else
                {
                    // In single-file mode an open writer is kept, so previousFile equals LogFile
                    // and nothing is closed below.
                    if (LogFile == null)
                    {
                        LogFile = new StreamWriter(new FileStream(filename +  "." + this.FileNameExt, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                    }
                }

                if (previousFile != null && previousFile != LogFile)
                    previousFile.Close();
            }
            catch
            {}
        }

        protected override void PushLog()
        {
            CheckForNew();

            // If CreateFile could not open a writer, LogFile is still null here, and the resulting
            // exception is caught by LogBase.Log, which then returns false.
            LogFile.Write(LogString.ToString());
            // Flushing after each record pushes it out of the writer's buffers at once; other
            // processes may have the file open, since it is shared ReadWrite.
            LogFile.Flush();
        }
    }
}
