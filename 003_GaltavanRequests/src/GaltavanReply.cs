using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Base of every reply: the header is the request type and the result code.
	/// </summary>
	public class GaltavanReply
	{
		public RequestType Type;
		public ResultCodes ResultCode;

		public GaltavanReply(RequestType type, ResultCodes code)
		{
			Type = type;
			ResultCode = code;
		}

		public virtual void Serialize(BinaryWriter bw)
		{
			bw.Write((int)Type);
			bw.Write((int)ResultCode);
		}

		public virtual void Deserialize(BinaryReader br)
		{
			Type = (RequestType)br.ReadInt32();
			ResultCode = (ResultCodes)br.ReadInt32();
		}
	}
}
