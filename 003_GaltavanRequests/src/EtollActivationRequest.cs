/*
 * Request with a vehicle id and an Activate flag after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class EtollActivationRequest : GaltavanRequest
	{
		public int VehicleId;
		public bool Activate;

		public EtollActivationRequest():base(RequestType.EtollActivation)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(VehicleId);
			// The bool is one byte, so the request is 12 + 4 + 1 = 17 bytes.
			bw.Write(Activate);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			VehicleId = br.ReadInt32();
			Activate = br.ReadBoolean();
		}
	}
}
