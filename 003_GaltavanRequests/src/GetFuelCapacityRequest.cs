/*
 * Request naming one vehicle by id, with a single int as the body.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GetFuelCapacityRequest : GaltavanRequest
	{
		public int IdVehicle;

		public GetFuelCapacityRequest():base(RequestType.GetFuelCapacity)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus 4 bytes gives a 16-byte request.
			bw.Write(IdVehicle);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdVehicle = br.ReadInt32();
		}
	}
}
