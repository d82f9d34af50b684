/*
 * Request with a client id string and an AppVersion int after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class InitializeRequest : GaltavanRequest
	{
		public string ClientID = "";
		public int AppVersion;

		public InitializeRequest():base(RequestType.Initialize)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The string is length-prefixed, so the int starts right after its bytes.
			bw.Write(ClientID);
			bw.Write(AppVersion);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ClientID = br.ReadString();
			AppVersion = br.ReadInt32();
		}
	}
}
