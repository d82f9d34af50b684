/*
 * Request naming one area and a time span as three ints after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// From and To are in seconds since 2000-01-01 (Tools.ToMyCarTime).
	/// </summary>
	public class AreaEntersRequest : GaltavanRequest
	{
		public int IdArea;
		public int From;
		public int To;

		public AreaEntersRequest():base(RequestType.AreaEnters)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The order is IdArea, From, To, and Deserialize reads in that same order. With the
			// 12-byte header the request is 24 bytes.
			bw.Write(IdArea);
			bw.Write(From);
			bw.Write(To);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdArea = br.ReadInt32();
			From = br.ReadInt32();
			To = br.ReadInt32();
		}
	}
}
