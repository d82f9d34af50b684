/*
 * Keeps a list of AreaTag objects that the CObj base stores under "area_tags.dat", in the format
 * version, count, then each tag. Read rejects data whose version is not 1 by clearing the list.
 * Lookups return clones and Mod stores a clone, so callers' objects and the stored ones stay
 * separate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataObjects;

namespace AppsLibrary {

    public class CObjAreaTags :  CObj  {
        public static readonly Int16 VersionStatic = 1;

        public  Int16 Version = VersionStatic;
        public List<AreaTag> AreaTags = new List<AreaTag>();

        public CObjAreaTags() :base("area_tags.dat") { }
        
        public override void Serialize(System.IO.BinaryWriter bw) {
            bw.Write(VersionStatic);
            bw.Write(AreaTags.Count);
            AreaTags.ForEach(t => t.Serialize(bw));
        }

        /// <summary>
        /// Adds the tags read to the current list without clearing it first.
        /// </summary>
        public override void Deserialize(System.IO.BinaryReader br) {
            Version = br.ReadInt16();
            Int32 cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++) {
                AreaTag p = new AreaTag();
                p.Deserialize(br);
                AreaTags.Add(p);
            }
        }

        public CObjAreaTags Clone() {
            var res = new CObjAreaTags();
            foreach (AreaTag devTag in this.AreaTags) {
                res.AreaTags.Add(devTag.Clone());
            }
            return res;
        }

        /// <summary>
        /// Returns a clone of the first tag with a matching IdTag, or null when none matches.
        /// </summary>
        public AreaTag GetAreaTag(int idAreaTag) {
            foreach (var areaTag in this.AreaTags) {
                if (areaTag.IdTag == idAreaTag)
                    return areaTag.Clone();
            }
            return null;
        }


        /// <summary>
        /// Removes only the first tag with a matching IdTag. Returns false if none was found.
        /// </summary>
        public bool Remove(Int32 id)  {
            int cnt = this.AreaTags.Count;
            for (int i = 0; i < cnt; i++) {
                if (this.AreaTags[i].IdTag == id) {
                    this.AreaTags.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the first tag with the same IdTag by a clone of p. When no tag matches it adds
        /// nothing and returns false.
        /// </summary>
        public bool Mod(AreaTag p)  {
            int cnt = this.AreaTags.Count;
            for (int i = 0; i < cnt; i++) {
                if (this.AreaTags[i].IdTag == p.IdTag) {
                    this.AreaTags[i] = p.Clone();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whatever base.Read returns, a version other than VersionStatic clears the tags and gives
        /// false.
        /// </summary>
        public override bool Read(string dir) {
            var res = base.Read(dir);
            if (Version != VersionStatic)  {
                AreaTags.Clear();
                return false;
            }
            return res;
        }
    }
}
