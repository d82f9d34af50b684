/*
 * Exception type for a failed connection; its constructors hand the message and any inner
 * exception straight to System.Exception.
 */
using System;

namespace Torlafen.CliSrvComm
{
    public class ConnFailException : System.Exception
    {
        /// <summary>
        /// Falls back to a fixed message.
        /// </summary>
        public ConnFailException()
            : base("Connection is fail")
        {
        }

        public ConnFailException(string message)
            : base(message)
        {
        }

        public ConnFailException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
