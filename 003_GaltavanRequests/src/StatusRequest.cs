/*
 * Requests the status of one vehicle, sending its IdVehicle as a single int after the shared
 * header. Clone copies SessionID and Type as well.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class StatusRequest : GaltavanRequest
	{
		public int IdVehicle;

		public StatusRequest():base(RequestType.Status)
		{
		}

		public StatusRequest Clone()
		{
			return new StatusRequest()
			{
				IdVehicle = this.IdVehicle,
				SessionID = this.SessionID,
				Type = this.Type
			};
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
