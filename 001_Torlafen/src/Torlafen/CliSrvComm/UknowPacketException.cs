/*
 * Exception type for unexpected incoming data; each constructor passes its message and optional
 * inner exception unchanged to System.Exception.
 */
using System;

namespace Torlafen.CliSrvComm
{
    /// <summary>
    /// Unknow packet.
    /// </summary>
    public class UknowPacketException : System.Exception
    {
        /// <summary>
        /// The parameterless form supplies a fixed default message.
        /// </summary>
        public UknowPacketException()
            : base("Receive unexpected data!")
        {
        }

        public UknowPacketException(string message)
            : base(message)
        {
        }

        public UknowPacketException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
