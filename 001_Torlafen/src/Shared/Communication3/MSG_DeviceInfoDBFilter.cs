/*
 * A request naming a database for device-info filtering, and its boolean-status reply.
 */
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_DeviceInfoDBFilterReq : MsgBase 
	{
        public static uint ClassID = 512;
        
		public string S_DBName;

		/// <summary>
		/// The parameterless form sets S_DBName to "#", while the other constructor stores whatever
		/// name it is given, null included.
		/// </summary>
		public MSG_DeviceInfoDBFilterReq() 
		{ 
			S_DBName = "#"; 
		}

		public MSG_DeviceInfoDBFilterReq(string dbName) 
		{ 
			S_DBName = dbName; 
		}
	}

	public class MSG_DeviceInfoDBFilterReply : MsgBase 
	{
        public static uint ClassID = 513;
        
		public bool S_Status;
	}
}
