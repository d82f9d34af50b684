using System;

namespace Torlafen.CliSrvComm
{
	/// <summary>
	/// Enum with all packet data types.
	/// </summary>
	public enum PacketDataType
	{
        /// <summary>
        /// These values are wire codes that pair with PacketType to identify a packet.
        /// </summary>
        Message = 0,
        Request = 1,
        Reply = 2
	}
}
