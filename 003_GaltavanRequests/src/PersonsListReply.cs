/*
 * Reply carrying a list of Person records. After the base reply's fields it writes an int32 count,
 * then each person in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class PersonsListReply : GaltavanReply
	{
		public List<Person> Persons = new List<Person>();

		public PersonsListReply():base(RequestType.PersonsList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Persons.Count);
			for (int i = 0; i < Persons.Count; i++)
			{
				Persons[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Items are appended to Persons. A count of 0 leaves the list as it was.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Person item = new Person();
				item.Deserialize(br);
				Persons.Add(item);
			}
		}
	}
}
