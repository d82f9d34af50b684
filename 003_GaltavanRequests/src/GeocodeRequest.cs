/*
 * Request with city, zip and street strings after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GeocodeRequest : GaltavanRequest
	{
		public string City = "";
		public string Zip = "";
		public string Street = "";

		public GeocodeRequest():base(RequestType.Geocode)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// BinaryWriter prefixes each string with its length. The fields default to "" because
			// Write throws on a null string.
			bw.Write(City);
			bw.Write(Zip);
			bw.Write(Street);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			City = br.ReadString();
			Zip = br.ReadString();
			Street = br.ReadString();
		}
	}
}
