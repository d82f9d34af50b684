using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with a list of Device records: an int count, then each Device serialized in order,
	/// read back the same way.
	/// </summary>
	public class DevicesListReply : GaltavanReply
	{
		public List<Device> Devices = new List<Device>();

		public DevicesListReply():base(RequestType.DevicesList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Devices.Count);
			for (int i = 0; i < Devices.Count; i++)
			{
				Devices[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// A count of zero or less creates no Device objects and leaves the list empty.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Device item = new Device();
				item.Deserialize(br);
				Devices.Add(item);
			}
		}
	}
}
