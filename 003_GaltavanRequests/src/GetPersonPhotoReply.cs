using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// A null Photo (no photo) is sent as length 0 and read back as null.
	/// </summary>
	public class GetPersonPhotoReply : GaltavanReply
	{
		public byte[] Photo;

		public GetPersonPhotoReply():base(RequestType.GetPersonPhoto, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			if (Photo != null)
			{
				bw.Write(Photo.Length);
				bw.Write(Photo);
			}
			else
			{
				bw.Write((int)0);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			int length = br.ReadInt32();
			if (length > 0)
			{
				Photo = br.ReadBytes(length);
			}
		}
	}
}
