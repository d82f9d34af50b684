/*
 * Request naming one device by id; its body is a single int.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DisconnectDeviceRequest : GaltavanRequest
	{
		public int IdDevice;

		public DisconnectDeviceRequest():base(RequestType.DisconnectDevice)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus this id makes 16 bytes.
			bw.Write(IdDevice);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdDevice = br.ReadInt32();
		}
	}
}
