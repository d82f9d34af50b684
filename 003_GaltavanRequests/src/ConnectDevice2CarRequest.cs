/*
 * Request pairing a device id with a vehicle id, written as two ints after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ConnectDevice2CarRequest : GaltavanRequest
	{
		public int IdDevice;
		public int IdVehicle;

		public ConnectDevice2CarRequest():base(RequestType.ConnectDevice)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// IdDevice is written before IdVehicle. Changing the order here or in Deserialize
			// would swap the two ids.
			bw.Write(IdDevice);
			bw.Write(IdVehicle);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdDevice = br.ReadInt32();
			IdVehicle = br.ReadInt32();
		}
	}
}
