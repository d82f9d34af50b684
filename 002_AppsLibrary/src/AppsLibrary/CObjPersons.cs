/*
 * Caches Person records in persons.dat with a version header and offers lookups and edits keyed by
 * IdPerson, IdUser or RFID. Clone and Copy build lists of clones filtered in different ways, and
 * GetPerson returns a clone. Mod, Remove, ModIdUser, DelIdUser, SetRFID and ModHavePhoto change
 * the list in place, each acting only on the first match. Read empties the list when the file
 * version differs from VersionStatic.
 */
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjPersons : CObj
    {
        public List<Person> Persons = new List<Person>();			
        public short Version = VersionStatic;

        public CObjPersons() : base("persons.dat") { }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(VersionStatic);

            bw.Write(Persons.Count);
            for (int i = 0; i < Persons.Count; i++)
                Persons[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Version = br.ReadInt16();

            int count = br.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                Person person = new Person();
                person.Deserialize(br);
                Persons.Add(person);
            }
        }


        //skipped archived and objects not in the given list
        public CObjPersons Clone(List<int> lst)
        {
            CObjPersons c_persons = new CObjPersons();

            c_persons.Persons = new List<Person>();
            foreach (Person item in Persons)
            {
                // The person with id 1 is always left out, along with archived persons and those
                // whose id is not in lst.
                if (item.IdPerson != 1 && !item.Archived && lst.Contains(item.IdPerson))
                    c_persons.Persons.Add(item.Clone());
            }

            return c_persons;
        }

		/// <summary>
		/// Unlike Clone, takes no id list: returns clones of every non-archived person, including
		/// id 1, as a plain list.
		/// </summary>
		public List<Person> Copy()
        {
            List<Person> lstPersons = new List<Person>();

            foreach (Person person in Persons)
            {
                if (person.Archived == false)
                    lstPersons.Add(person.Clone());
            }
            return lstPersons;
        }

		/// <summary>
		/// Matches on id or RFID; the default rfid of -1 matches on id alone.
		/// </summary>
		public Person GetPerson(int idPerson, long rfid = -1)
        {
            // Scans in list order and returns a clone of the first person that passes either test,
            // so an id match on an earlier entry wins over an RFID match on a later one.
            foreach (Person item in Persons)
            {
                if (item.IdPerson == idPerson || (rfid != -1 && item.RFID == rfid))
                    return item.Clone();
            }
            return null;
        }

        public bool Remove(int id)
        {
            for (int i = Persons.Count, j = 0; j < i; j++)
            {
                if (Persons[j].IdPerson == id)
                {
                    Persons.RemoveAt(j);
                    return true;
                }
            }
            return false;
        }

        public bool Mod(Person p)
        {
            for (int i = Persons.Count, j = 0; j < i; j++)
            {
                if (Persons[j].IdPerson == p.IdPerson)
                {
                    Persons[j] = p.Clone();
                    return true;
                }
            }
            return false;
        }

		public void ModIdUser(int id, int idUser)
		{
			for (int i = Persons.Count, j = 0; j < i; j++)
			{
				if (Persons[j].IdPerson == id)
				{
					Persons[j].IdUser = idUser;
					return;
				}
			}
		}

		//when user is deleted
		public void DelIdUser(int idUser)
		{
			// Only the first person linked to idUser is reset to -1; any further persons with the
			// same IdUser keep it.
			for (int i = Persons.Count, j = 0; j < i; j++)
			{
				if (Persons[j].IdUser == idUser)
				{
					Persons[j].IdUser = -1;
					return;
				}
			}
		}

		/// <summary>
		/// Returns nothing, so an id that is not found is silently ignored.
		/// </summary>
		public void SetRFID(int id, long rfid)
        {
            for (int i = Persons.Count, j = 0; j < i; j++)
            {
                if (Persons[j].IdPerson == id)
                {
                    Persons[j].RFID = rfid;
                    return;
                }
            }
        }

		public bool ModHavePhoto(int id, bool photo)
		{
			for (int i = Persons.Count, j = 0; j < i; j++)
			{
				Person person = Persons[j];
				if (person.IdPerson == id)
				{
					person.HavePhoto = photo;
					return true;
				}
			}
			return false;
		}

		public override bool Read(string dir)
        {
            // A missing file leaves Version at its initial value, so the result is simply
            // base.Read's false.
            bool ok = base.Read(dir);
            //if file exist but of other version - 
            if (Version != VersionStatic)
            {
                Persons.Clear();
                return false;
            }
            return ok;
        }

		public static readonly short VersionStatic = 2;
	}
}
