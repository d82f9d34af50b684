/*
 * Declares a logging sink contract. Every overload takes an interval ID, a log ID and a level,
 * followed by a message, a format with arguments, a byte buffer with optional length, or an
 * exception with optional message.
 */
using System;
using System.Runtime.CompilerServices;
using FentaTo.Threads;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace FentaTo.Log
{
    public interface ILoggerProvider
    {
        void Log(int intervalId, byte logId, Logs.LogLevel level, string message);

        void Log(int intervalId, byte logId, Logs.LogLevel level, string message, byte[] buff);

        void Log(int intervalId, byte logId, Logs.LogLevel level, string message, byte[] buff, int length);

        void Log(int intervalId, byte logId, Logs.LogLevel level, string msgFormat, params object[] args);

        void Log(int intervalId, byte logId, Logs.LogLevel level, Exception ex);

        void Log(int intervalId, byte logId, Logs.LogLevel level, Exception ex, string message);
    }
}
