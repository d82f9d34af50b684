/*
 * Reply to an EnableView request that carries one accept flag as a single byte, and
 * RequestAccepted returns that flag.
 */
using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
	[Serializable]
	public class EnableViewRep : NetPacket
	{	
		public bool Accepted = true;
		/* -------------------------------------------------------------------------------------- */
		public EnableViewRep(): base()
		{ mType = PacketType.EnableView; mDataType = PacketDataType.Reply;	}
		/* -------------------------------------------------------------------------------------- */
		public override bool RequestAccepted() { return Accepted;}
		/* -------------------------------------------------------------------------------------- */
		public override void Serialize(System.IO.BinaryWriter wr)
		{
			// The single payload byte is 1 for accepted and 0 otherwise.
			mDataLength = 1;
			base.Serialize(wr);
			wr.Write( (Accepted) 
				? ((Byte)(1)) : ((Byte)(0)) );
			SerializeEnd(wr);
		}
		/* -------------------------------------------------------------------------------------- */
		public override void DeSerialize(System.IO.BinaryReader rd)
		{
			// Only the byte value 1 reads as accepted; 0 and any other value give false.
			Accepted = ((rd.ReadByte() == 1)?true:false);
		}
	}
}
