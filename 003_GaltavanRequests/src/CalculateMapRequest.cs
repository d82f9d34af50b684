/*
 * Asks the server to calculate a map view from an integer latitude and longitude and a one-byte
 * zoom, written after the shared request header.
 */
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class CalculateMapRequest : GaltavanRequest
	{
		public int Latitude;
		public int Longitude;
		public byte Zoom;

		public CalculateMapRequest():base(RequestType.CalculateMap)
		{
		}

		public CalculateMapRequest Clone()
		{
			CalculateMapRequest rep=new CalculateMapRequest();
			rep.SessionID= SessionID;
			rep.Latitude=Latitude;
			rep.Longitude = Longitude;
			rep.Zoom = Zoom;	
			return rep;
		}		

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			// The body is 4 + 4 + 1 = 9 bytes, and Deserialize must read it in the same Latitude,
			// Longitude, Zoom order.
			bw.Write(Latitude);
			bw.Write(Longitude);
			bw.Write(Zoom);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			Latitude = br.ReadInt32();
			Longitude = br.ReadInt32();
			Zoom = br.ReadByte();
		}
	}
}
