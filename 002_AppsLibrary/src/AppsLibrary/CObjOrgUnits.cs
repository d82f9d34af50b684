/*
 * Caches OrgUnit records in orgunits.dat in the same layout as the other versioned caches: a short
 * version, a count, then each unit. Remove and Mod find units by IdOwner and act only on the first
 * match. Clone builds a filtered copy made of clones, and Read empties the list when the file's
 * version is not VersionStatic.
 */
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjOrgUnits : CObj
    {
        public List<OrgUnit> OrgUnits = new List<OrgUnit>();
        public short Version = VersionStatic;

        public CObjOrgUnits() : base("orgunits.dat") { }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(VersionStatic);

            bw.Write(OrgUnits.Count);
            for (int i = 0; i < OrgUnits.Count; i++)
                OrgUnits[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Version = br.ReadInt16();

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                OrgUnit OrgUnit = new OrgUnit();
                OrgUnit.Deserialize(br);
                OrgUnits.Add(OrgUnit);
            }
        }

        //skipped archived and units not in the given list
        public CObjOrgUnits Clone(List<int> lst)
        {
            CObjOrgUnits c_OrgUnits = new CObjOrgUnits();

            c_OrgUnits.OrgUnits = new List<OrgUnit>();
            foreach (OrgUnit item in OrgUnits)
            {
                if (!item.Archived && lst.Contains(item.IdOwner))
                    c_OrgUnits.OrgUnits.Add(item.Clone());
            }

            return c_OrgUnits;
        }

        public bool Remove(int id)
        {
            for (int i = OrgUnits.Count, j = 0; j < i; j++)
            {
                if (OrgUnits[j].IdOwner == id)
                {
                    OrgUnits.RemoveAt(j);
                    return true;
                }
            }
            return false;
        }

        public bool Mod(OrgUnit p)
        {
            for (int i = OrgUnits.Count, j = 0; j < i; j++)
            {
                if (OrgUnits[j].IdOwner == p.IdOwner)
                {
                    // Stores a clone, so later changes to p do not reach the cache; when no unit
                    // has p's IdOwner, nothing is added.
                    OrgUnits[j] = p.Clone();
                    return true;
                }
            }
            return false;
        }

        public override bool Read(string dir)
        {
            bool ok = base.Read(dir);
            //if file exist but of other version - 
            if (Version != VersionStatic)
            {
                OrgUnits.Clear();
                return false;
            }
            return ok;
        }

        public static readonly short VersionStatic = 1;
    }
}
