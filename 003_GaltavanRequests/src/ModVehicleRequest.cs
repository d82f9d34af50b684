/*
 * Carries one Vehicle after the base request's fields. Deserialize reads them in the same order
 * into the Vehicle created at construction.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModVehicleRequest : GaltavanRequest
	{
		public Vehicle Vehicle = new Vehicle();

		public ModVehicleRequest():base(RequestType.ModVehicle)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Vehicle.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Vehicle.Deserialize(br);
		}
	}
}
