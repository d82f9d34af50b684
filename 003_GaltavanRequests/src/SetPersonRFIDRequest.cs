/*
 * Assigns an RFID to a person. IdPerson is written as an int32, then NewRFID as an 8-byte long, so
 * the reader must use ReadInt64 for it.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class SetPersonRFIDRequest : GaltavanRequest
	{
		public int IdPerson;
		public long NewRFID;

		public SetPersonRFIDRequest():base(RequestType.SetPersonRFID)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdPerson);
			bw.Write(NewRFID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdPerson = br.ReadInt32();
			NewRFID = br.ReadInt64();
		}
	}
}
