/*
 * Reply to ModVehicle that carries a Vehicle after the base reply's fields. Deserialize fills the
 * Vehicle already created by the field initializer.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModVehicleReply : GaltavanReply
	{
		public Vehicle Vehicle = new Vehicle();

		public ModVehicleReply():base(RequestType.ModVehicle, ResultCodes.Ok)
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
