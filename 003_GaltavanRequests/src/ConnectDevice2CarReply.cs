/*
 * Reply whose body is one Device, serialized by the Device itself right after the header.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ConnectDevice2CarReply : GaltavanReply
	{
		/// <summary>
		/// Created up front so Deserialize can fill it in place.
		/// </summary>
		public Device Dev = new Device();

		public ConnectDevice2CarReply():base(RequestType.ConnectDevice, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Dev.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Dev.Deserialize(br);
		}
	}
}
