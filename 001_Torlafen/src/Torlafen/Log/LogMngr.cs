/*
 * Fans each log call out to a list of log outputs, plain text or HTML, created through the Add
 * methods, and keeps one shared level for them. Each new output starts at the manager's current
 * level, and setting CurrentLogLevel pushes the new level to every output already added. The Log
 * overloads stop at the first output that returns false and report false. With no outputs they
 * return true.
 */
using System;
using System.Collections.Generic;


namespace Torlafen.Log
{
    public class LogMngr : ILogBase
    {
        private List<BaseLog> mFrmtsLst;
        private LogLevel mCurrLevel;

        public LogMngr()
        {
            mFrmtsLst = new List<BaseLog>();

            // The manager starts at Trace, so outputs added before any level change also start at
            // Trace.
            mCurrLevel = LogLevel.Trace;
        }

        public PlainTextLog AddPlainFrmt()
        {
            PlainTextLog tmpLog  = new PlainTextLog();

            // Copying the level on creation keeps a sink added after a level change in step with
            // the others.
            tmpLog.CurrentLogLevel = CurrentLogLevel;

            mFrmtsLst.Add(tmpLog); 
            return tmpLog;
        }

        public PlainTextLog AddPlainFrmt(string namePrefWithPath, string extension)
        {
            PlainTextLog tmpLog = new PlainTextLog();

            // The file stream is attached before the level is copied, and the output is then
            // registered so later Log calls reach it.
            tmpLog.AddACFileStream(namePrefWithPath, extension);
            tmpLog.CurrentLogLevel = CurrentLogLevel;

            mFrmtsLst.Add(tmpLog);
            return tmpLog;
        }

        public HtmlLog AddHtmlLog()
        {
            HtmlLog tmpLog = new HtmlLog();
            tmpLog.CurrentLogLevel = CurrentLogLevel;

            mFrmtsLst.Add(tmpLog); 
            return tmpLog;
        }

        public HtmlLog AddHtmlLog(string namePrefWithPath)
        {
            HtmlLog tmpLog = new HtmlLog();

            tmpLog.AddACFileStream(namePrefWithPath);
            tmpLog.CurrentLogLevel = CurrentLogLevel;

            mFrmtsLst.Add(tmpLog);
            return tmpLog;
        }

        public bool Log(LogLevel level, string message)
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                // Short-circuits: if the second of three outputs returns false, the third never
                // sees the message and false is returned.
                if (!mem.Log(level, message))
                    return false;
            }
            return true;
        }

        public bool Log(LogLevel level, string message, byte[] buff)
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                if (!mem.Log(level, message, buff))
                    return false;
            }
            return true;
        }

        public bool Log(LogLevel level, string msgFormat, params object[] args)
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                if(!mem.Log(level, msgFormat, args))
                    return false;
            }
            return true;
        }

        public bool Log(LogLevel level, Exception exp)
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                if (!mem.Log(level, exp))
                    return false;
            }
            return true;
        }

        public bool Log(LogLevel level, Exception exp, string message)
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                if (!mem.Log(level, exp, message))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removing an output does not dispose it; it is only unlinked from the list.
        /// </summary>
        public void RemoveLog(BaseLog log)
        {
            mFrmtsLst.Remove(log);
        }
        
        /// <summary>
        /// Disposes each output but leaves it in the list.
        /// </summary>
        public void Dispose()
        {
            foreach (BaseLog mem in mFrmtsLst)
            {
                mem.Dispose();
            }
        }

        public LogLevel CurrentLogLevel
        {
            get
            {
                return mCurrLevel;
            }
            set
            {
                // Outputs are updated before the stored level, so the getter and every output
                // agree once the setter returns.
                foreach (BaseLog mem in mFrmtsLst)
                {
                    mem.CurrentLogLevel = value;
                }
                mCurrLevel = value;
            }
        }
    }
}
