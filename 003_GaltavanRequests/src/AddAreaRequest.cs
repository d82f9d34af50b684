/*
 * Request to add an area. It writes the base request fields, then the Area's own fields, and
 * Deserialize reads them back in the same order.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AddAreaRequest : GaltavanRequest
	{
		public Area Area = new Area();

		public AddAreaRequest():base(RequestType.AddArea)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Area.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Area.Deserialize(br);
		}
	}
}
