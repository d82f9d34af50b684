/*
 * Reply with one Address string after the header; its type is Degeocode, the same as
 * DegeocodeRequest.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DegeocodeReply : GaltavanReply
	{
		/// <summary>
		/// Defaults to "" because BinaryWriter.Write rejects a null string.
		/// </summary>
		public string Address = "";

		public DegeocodeReply():base(RequestType.Degeocode, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Address);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Address = br.ReadString();
		}
	}
}
