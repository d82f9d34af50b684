/*
 * Request carrying one person id as its only body field.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GetPersonPhotoRequest : GaltavanRequest
	{
		public int IdPerson;

		public GetPersonPhotoRequest():base(RequestType.GetPersonPhoto)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus this id makes a 16-byte request.
			bw.Write(IdPerson);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdPerson = br.ReadInt32();
		}
	}
}
