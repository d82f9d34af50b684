/*
 * A request that switches a view type on or off and passes a list of long parameters, and a reply
 * whose S_Accepted starts true.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_EnableViewReq : MsgBase 
	{
        public static uint ClassID = 608;
        
		public Boolean S_Enable;
		public Int32 S_EnablingViewType;

		public ViewType EnablingViewType
        {
            get { return (ViewType)S_EnablingViewType; }
            set { S_EnablingViewType = (int)value; }
        }

		public MsgList<MSG_EnableViewParam> S_Params;
	}

	public class MSG_EnableViewParam : MsgBase 
	{
        public static uint ClassID = 609;
        
		public long Param;

		/// <summary>
		/// The parameterless constructor gives zero, the same value the field holds by default.
		/// </summary>
		public MSG_EnableViewParam() 
		{ 
			Param = 0; 
		}

		public MSG_EnableViewParam(long param)
		{
			Param = param;
		}
	}

	public class MSG_EnableViewRep : MsgBase 
	{
        public static uint ClassID = 610;
        
		public Boolean S_Accepted = true;
	}
}
