/*
 * A message carrying a server state as a single string.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_ServerState : MsgBase 
	{
        public static uint ClassID = 704;
        
		public String S_SrvState;
	}
}
