/*
 * Sends one int32 after the base fields. An int32 of seconds counted from 2000 stays positive
 * until about 2068.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// From is in seconds since 2000-01-01 (Tools.ToMyCarTime).
	/// </summary>
	public class UnknownPersonsRequest : GaltavanRequest
	{
		public int From;

		public UnknownPersonsRequest():base(RequestType.UnknownPersons)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(From);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			From = br.ReadInt32();
		}
	}
}
