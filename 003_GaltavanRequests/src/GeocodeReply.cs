/*
 * Reply with a latitude and a longitude as two ints after the header; its type is Geocode, the
 * same as GeocodeRequest.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// The place in MyCar location units (Tools.ToMyCarLocation).
	/// </summary>
	public class GeocodeReply : GaltavanReply
	{
		public int Latitude;
		public int Longitude;

		public GeocodeReply():base(RequestType.Geocode, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 8-byte header plus 8 bytes here gives a 16-byte reply.
			bw.Write(Latitude);
			bw.Write(Longitude);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Latitude = br.ReadInt32();
			Longitude = br.ReadInt32();
		}
	}
}
