/*
 * Request whose body is one AreaTag, which serializes its own fields.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModAreaTagRequest : GaltavanRequest
	{
		/// <summary>
		/// Made up front so Deserialize fills an existing instance instead of a null.
		/// </summary>
		public AreaTag AreaTag = new AreaTag();

		public ModAreaTagRequest():base(RequestType.ModAreaTag)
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
