/*
 * A refresh message naming a measure object and a worker, both defaulting to -1 rather than zero.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
    #region Messages

	public class MSG_RefreshTachoInfo : MsgBase 
	{
        public static uint ClassID = 736;
        
		public Int32 S_IdMo = -1;
		public Int32 S_IdWorker = -1;
	}

    #endregion
}
