/*
 * Request carrying a device serial number and a PIN as two strings after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class CheckDeviceRequest : GaltavanRequest
	{
		/// <summary>
		/// The fields start as "" because BinaryWriter.Write throws on a null string.
		/// </summary>
		public string SerialNR = "";
		public string DevicePin = "";

		public CheckDeviceRequest():base(RequestType.CheckDevice)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(SerialNR);
			bw.Write(DevicePin);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			SerialNR = br.ReadString();
			DevicePin = br.ReadString();
		}
	}
}
