/*
 * Request to add an area tag. It writes the base request fields, then the AreaTag's own fields,
 * and Deserialize reads them back in the same order.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AddAreaTagRequest : GaltavanRequest
	{
		public AreaTag AreaTag = new AreaTag();

		public AddAreaTagRequest():base(RequestType.AddAreaTag)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			AreaTag.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			AreaTag.Deserialize(br);
		}
	}
}
