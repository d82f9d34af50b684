using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// The vehicle and the device as the server stored them, with their new ids.
	/// </summary>
	public class AddVehiclesAndDeviceReply : GaltavanReply
	{
		public Vehicle Vehicle = new Vehicle();
		public Device Dev = new Device();

		public AddVehiclesAndDeviceReply():base(RequestType.AddVehicleAndDevice, ResultCodes.Ok)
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
