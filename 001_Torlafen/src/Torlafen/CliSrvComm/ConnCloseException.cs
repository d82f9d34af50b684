/*
 * Exception type for a connection closed by the peer; each constructor passes its message and
 * optional inner exception to System.Exception.
 */
using System;

namespace Torlafen.CliSrvComm
{
    public class ConnCloseException : System.Exception
    {
        /// <summary>
        /// Without arguments, a fixed default message is used.
        /// </summary>
        public ConnCloseException()
            : base("Connection reset by peer.")
        {
        }

        public ConnCloseException(string message)
            : base(message)
        {
        }

        public ConnCloseException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
