/*
 * Reply carrying a Torlafen.DataTypes.BuzzerState as its int value after the header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GetBuzzerStateReply : GaltavanReply
	{
		public Torlafen.DataTypes.BuzzerState BuzzerState;

		public GetBuzzerStateReply():base(RequestType.GetBuzzerState, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write((int)BuzzerState);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// The cast accepts any int, including one with no named member.
			BuzzerState = (Torlafen.DataTypes.BuzzerState)br.ReadInt32();
		}
	}
}
