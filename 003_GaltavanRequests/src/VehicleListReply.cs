/*
 * Reply carrying a list of Vehicle records. After the base reply's fields it writes an int32
 * count, then each vehicle in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class VehicleListReply : GaltavanReply
	{
		public List<Vehicle> Vehicles = new List<Vehicle>();

		public VehicleListReply():base(RequestType.VehicleList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Vehicles.Count);
			for (int i = 0; i < Vehicles.Count; i++)
			{
				Vehicles[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Each vehicle is read into a new instance and appended, so a reply reused for reading
			// keeps its earlier vehicles.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Vehicle item = new Vehicle();
				item.Deserialize(br);
				Vehicles.Add(item);
			}
		}
	}
}
