/*
 * Caches areas in areas.dat behind a short version number and a count, and offers lookups and
 * edits keyed by IdArea. GetArea returns a clone and Mod stores a clone of its argument, so those
 * two calls never share objects with the caller; SetTrigger and Remove change the list in place.
 * Read discards everything loaded when the stored version differs from VersionStatic.
 */
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjAreas : CObj
    {
        public List<Area> Areas = new List<Area>();
        public short Version = VersionStatic;

        public CObjAreas() : base("areas.dat") { }

        public override void Serialize(BinaryWriter bw)
        {
            // The header is always the current VersionStatic, not the Version field, which only
            // records what Deserialize last read.
            bw.Write(VersionStatic);

            bw.Write(Areas.Count);
            for (int i = 0; i < Areas.Count; i++)
                Areas[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Version = br.ReadInt16();

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Area area = new Area();
                area.Deserialize(br);
                Areas.Add(area);
            }
        }

        public CObjAreas Clone()
        {
            CObjAreas c_areas = new CObjAreas();

            c_areas.Areas = new List<Area>();
            foreach (Area item in Areas)
                c_areas.Areas.Add(item.Clone());

            return c_areas;
        }

        public Area GetArea(int idArea)
        {
            foreach (Area item in Areas)
            {
                if (item.IdArea == idArea)
                    return item.Clone();
            }
            return null;
        }

        /// <summary>
        /// Changes the first matching area itself; returns false and changes nothing when no area
        /// has that id.
        /// </summary>
        public bool SetTrigger(int idArea, int idTrigger)
        {
            foreach (Area item in Areas)
            {
                if (item.IdArea == idArea)
                {
                    item.IdTrigger = idTrigger;
                    return true;
                }
            }
            return false;
        }

        public bool Remove(int id)
        {
            for (int i = Areas.Count, j = 0; j < i; j++)
            {
                if (Areas[j].IdArea == id)
                {
                    Areas.RemoveAt(j);
                    return true;
                }
            }
            return false;
        }

        public bool Mod(Area p)
        {
            for (int i = Areas.Count, j = 0; j < i; j++)
            {
                if (Areas[j].IdArea == p.IdArea)
                {
                    Areas[j] = p.Clone();
                    return true;
                }
            }
            return false;
        }

        public override bool Read(string dir)
        {
            // When the file is missing, base.Read returns false and Version keeps its initial
            // value, so this returns false with the list untouched.
            bool ok = base.Read(dir);
            //if file exist but of other version - 
            if (Version != VersionStatic)
            {
                Areas.Clear();
                return false;
            }
            return ok;
        }

        public static readonly short VersionStatic = 1;
    }
}
