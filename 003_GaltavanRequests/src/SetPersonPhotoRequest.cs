using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// A null Photo removes the person's photo. It is sent as length 0 and read back as null.
	/// </summary>
	public class SetPersonPhotoRequest : GaltavanRequest
	{
		public int IdPerson;
		public byte[] Photo;

		public SetPersonPhotoRequest():base(RequestType.SetPersonPhoto)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdPerson);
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
			IdPerson = br.ReadInt32();
			int length = br.ReadInt32();
			if (length > 0)
			{
				Photo = br.ReadBytes(length);
			}
		}
	}
}
