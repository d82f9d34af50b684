using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Base of every request: the header is the request type and the session.
	/// </summary>
	public class GaltavanRequest
	{
		public RequestType Type;
		public long SessionID = 0;

		public GaltavanRequest(RequestType type)
		{
			Type = type;
		}

		public virtual void Serialize(BinaryWriter bw)
		{
			bw.Write((int)Type);
			bw.Write(SessionID);
		}

		public virtual void Deserialize(BinaryReader br)
		{
			Type = (RequestType)br.ReadInt32();
			SessionID = br.ReadInt64();
		}
	}
}
