/*
 * Returns the status of many vehicles as an int count followed by each VehicleStatusInfo's own
 * serialization, after the shared header. Clone keeps ResultCode through the code constructor and
 * clones each entry with VehicleStatusInfo.Clone. Deserialize appends one entry per count to the
 * list, which is empty on a new reply.
 */
using System;
using System.IO;

using System.Collections.Generic;
using DataObjects;

namespace Galtavan.Requests
{
	public class VehiclesStatusReply : GaltavanReply
	{
		public List<VehicleStatusInfo> Vehicles = new List<VehicleStatusInfo>();

		public VehiclesStatusReply():base(RequestType.VehiclesStatus, ResultCodes.Ok)
		{
		}

		public VehiclesStatusReply(ResultCodes code):base(RequestType.VehiclesStatus, code)
		{
		}

		public VehiclesStatusReply Clone()
		{
			VehiclesStatusReply rep = new VehiclesStatusReply(this.ResultCode);
			foreach(VehicleStatusInfo vehi in Vehicles)
			{
				rep.Vehicles.Add(vehi.Clone());
			}
			return rep;
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Vehicles.Count);
			for(int i=0; i<Vehicles.Count; i++)
			{
				Vehicles[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				VehicleStatusInfo sta = new VehicleStatusInfo();
				sta.Deserialize(br);
				Vehicles.Add(sta);
			}
		}
	}
}
