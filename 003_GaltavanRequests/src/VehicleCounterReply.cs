/*
 * Reply carrying one CounterState after the base reply's fields. Deserialize fills the Counter
 * instance created by the field initializer.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class VehicleCounterReply : GaltavanReply
	{
		public CounterState Counter = new CounterState();

		public VehicleCounterReply():base(RequestType.VehicleCounter, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Counter.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Counter.Deserialize(br);
		}
	}
}
