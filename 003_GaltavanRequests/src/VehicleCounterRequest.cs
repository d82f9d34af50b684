/*
 * Asks for one vehicle's counter. IdVehicle is written as an int32 after the base fields and read
 * back in the same order.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class VehicleCounterRequest : GaltavanRequest
	{
		public int IdVehicle;

		public VehicleCounterRequest():base(RequestType.VehicleCounter)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdVehicle);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdVehicle = br.ReadInt32();
		}
	}
}
