/*
 * Logging contract in which every Log overload takes a LogLevel with plain text, text and a byte
 * buffer, a format string with arguments, or an exception, returning a bool, and the current level
 * is read and set.
 */
using System;

namespace Torlafen.Log {

    public interface ILogBase
    {
        bool Log(LogLevel level, string message);
        bool Log(LogLevel level, string message, byte[] buff);
        bool Log(LogLevel level, String msgFormat, params object[] args);
        bool Log(LogLevel level, Exception exp);
        bool Log(LogLevel level, Exception exp, String message);
        LogLevel CurrentLogLevel
        {
            get;
            set;
        }
    }
}
