/*
 * Carries one Person. It is written after the base request's fields and read back in the same
 * order, so both ends must keep that order.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModPersonRequest : GaltavanRequest
	{
		public Person Person = new Person();

		public ModPersonRequest():base(RequestType.ModPerson)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			Person.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Person.Deserialize(br);
		}
	}
}
