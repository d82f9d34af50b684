/*
 * Reply with one double after the header, 16 bytes in all.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GetFuelCapacityReply : GaltavanReply
	{
		public double Value;

		public GetFuelCapacityReply():base(RequestType.GetFuelCapacity, ResultCodes.Ok)
		{
		}

		/// <summary>
		/// Lets the sender set a result code other than Ok. Value is still written, and it is 0
		/// unless set.
		/// </summary>
		public GetFuelCapacityReply(ResultCodes code):base(RequestType.GetFuelCapacity, code)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Value);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Value = br.ReadDouble();
		}
	}
}
