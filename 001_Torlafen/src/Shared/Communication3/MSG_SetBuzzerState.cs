/*
 * A request to set a device's buzzer state in a named database. The parameterless constructor sets
 * the new state to 1, and the other takes all three values as given.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_SetBuzzerState : MsgBase 
	{
        public static uint ClassID = 720;
        
		public String S_DBName = "";
		public Int32 S_IdDevice;
		public Int32 S_NewBuzzerState;

		public MSG_SetBuzzerState() 
		{ 
			S_DBName = ""; S_IdDevice = 0; S_NewBuzzerState = 1; 
		}

		public MSG_SetBuzzerState(string dbName, int idDevice, int buzzerStateToSet)
		{
			S_DBName = dbName;
			S_IdDevice = idDevice;
			S_NewBuzzerState = buzzerStateToSet;
		}
	}
}
