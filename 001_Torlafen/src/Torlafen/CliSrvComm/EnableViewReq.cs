/*
 * Asks to enable or disable a view of a given ViewType, with an optional array of Int64
 * parameters. The payload is a flag byte, the view type as Int32, a parameter count, then the
 * parameters.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Torlafen.CliSrvComm
{
	[Serializable]
	public class EnableViewReq : NetPacket
	{	
		public bool Enable;
		public ViewType EnablingViewType;
        public Int64[] Params;

		public EnableViewReq() : base()
		{
			mType = PacketType.EnableView;
			mDataType = PacketDataType.Request;
			Enable = false;
			EnablingViewType = ViewType.None;
            Params = null;
		}
		/* -------------------------------------------------------------------------------------- */
		public override void Serialize(System.IO.BinaryWriter wr)
		{
			// 9 is 1 flag byte + 4 for the view type + 4 for the count, plus 8 per parameter.
			// Three parameters give 33.
			mDataLength = 9 + ((Params == null) ? 0 : (Params.Length * 8));
			base.Serialize(wr);
			wr.Write( (Enable) 
				? ((Byte)(1)) : ((Byte)(0)) );
			wr.Write( (int)EnablingViewType);
			wr.Write((Params == null) ? 0 : Params.Length);
			if(Params != null) foreach(Int64 ii in Params) wr.Write(ii);
			SerializeEnd(wr);
		}
		/* -------------------------------------------------------------------------------------- */
		public override void DeSerialize(System.IO.BinaryReader rd)
		{
			Enable = ((rd.ReadByte() == 1)?true:false);
			EnablingViewType = (ViewType)rd.ReadInt32();
			int cnt = rd.ReadInt32();
			// A count of zero or less leaves Params unchanged, which is null for a new packet. So
			// an empty array written by Serialize arrives as null.
			if(cnt > 0)
			{
				List<Int64> values = new List<Int64>();
				for(int i = 0; i < cnt;i++) values.Add(rd.ReadInt64());
				Params = values.ToArray();
			}
		}
	}
}
