/*
 * Reply with a server address string and an int after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// SrvAddress is the address of the client's API server.
	/// </summary>
	public class InitializeReply : GaltavanReply
	{
		public string SrvAddress = "";
		public int ApiClientActualVersio;

		public InitializeReply():base(RequestType.Initialize, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(SrvAddress);
			// SrvAddress is written before ApiClientActualVersio. Deserialize reads them in the
			// same order, so both methods must change together.
			bw.Write(ApiClientActualVersio);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			SrvAddress = br.ReadString();
			ApiClientActualVersio = br.ReadInt32();
		}
	}
}
