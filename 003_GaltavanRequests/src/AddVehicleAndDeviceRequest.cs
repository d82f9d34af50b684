/*
 * Request to add a vehicle together with a device. It writes the base fields, then Vehicle, then
 * Dev, and Deserialize must keep that order. AddVehiclesAndDeviceReply returns both objects.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AddVehicleAndDeviceRequest : GaltavanRequest
	{
		public Vehicle Vehicle = new Vehicle();
		public Device Dev = new Device();

		public AddVehicleAndDeviceRequest():base(RequestType.AddVehicleAndDevice)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Vehicle.Serialize(bw);
			Dev.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Vehicle.Deserialize(br);
			Dev.Deserialize(br);
		}
	}
}
