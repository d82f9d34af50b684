using System;

namespace Torlafen.Log {
    /// <summary>
    /// Types of log messages.
    /// </summary>
    public enum MsgType {
        /// <summary>
        /// These are the events a stream reports to subscribers added through AddMsgDelegate.
        /// </summary>
        NewStream,
        CutStream,
    };

    /// <summary>
    /// Messages delegates, subscribed by log class to catch new file append.
    /// </summary>
    public delegate void MsgDelegate(ILogStream sender, MsgType msg);

    /// <summary>
    /// Interfaces to log stereotype - all logs have to implement this interface.
    /// </summary>
    public interface ILogStream
    {
        /// <summary>
        /// The message is passed by ref, so an implementation may replace the caller's string.
        /// </summary>
        void WriteMessage(ref string message);
        Int64 Write(byte[] buff, int offset, int count);
        void AddMsgDelegate(MsgDelegate msgFunction);
        void Close();
        void Dispose();
    }
}
