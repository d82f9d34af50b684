/*
 * Sets the buzzer state of one device. IdDevice is written as an int32, then BuzzerState as an
 * int32. Both are read back in the same order, and the cast keeps unknown values.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class SetBuzzerStateRequest : GaltavanRequest
	{
		public int IdDevice;
		public Torlafen.DataTypes.BuzzerState BuzzerState;

		public SetBuzzerStateRequest():base(RequestType.SetBuzzerState)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdDevice);
			bw.Write((int)BuzzerState);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdDevice = br.ReadInt32();
			BuzzerState = (Torlafen.DataTypes.BuzzerState)br.ReadInt32();
		}
	}
}
