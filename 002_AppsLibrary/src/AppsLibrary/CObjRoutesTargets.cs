/*
 * Keeps an in-memory list of routes targets that can be looked up, replaced or removed by id, and
 * persists it with a version header. Read accepts stored data only when the stored version equals
 * VersionStatic; otherwise it empties the list and reports failure.
 */
using Galtavan.Requests;
using AppsLibrary.Communication;
using AppsLibrary.Cache;
using DataObjects;
using System;
using System.Collections.Generic;
using System.IO;


namespace AppsLibrary
{
    public class CObjRoutesTargets : CObj
    {
        public static readonly Int16 VersionStatic = 1;

        public List<RoutesTarget> RoutesTargets = new List<RoutesTarget>();

        public Int16 Version = CObjRoutesTargets.VersionStatic;

        public CObjRoutesTargets()
            : base("routes_targets.dat")
        {}

        #region Write/Read
        public override void Serialize(BinaryWriter bw)
        {
            // Writes the static version, not the instance field, so every saved file carries the
            // current format version.
            bw.Write(CObjRoutesTargets.VersionStatic);
            bw.Write(RoutesTargets.Count);
            RoutesTargets.ForEach(t => t.Serialize(bw));
        }

        public override void Deserialize(BinaryReader br)
        {
            // Version is overwritten from the file and checked afterwards by Read.
            Version = br.ReadInt16();
            int c = br.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                RoutesTarget r = new RoutesTarget();
                r.Deserialize(br);
                RoutesTargets.Add(r);
            }
        }
        #endregion

        public CObjRoutesTargets Clone()
        {
            CObjRoutesTargets aReq = new CObjRoutesTargets();

            foreach (RoutesTarget r in RoutesTargets)
                aReq.RoutesTargets.Add(r.Clone());

            return aReq;
        }

        /// <summary>
        /// Returns a copy of the first target with the id, or null. Changing the result does not
        /// alter the list.
        /// </summary>
        public RoutesTarget GetRoutesTarget(Int32 id)
        {
            foreach (RoutesTarget p in RoutesTargets)
            {
                if (p.IdRoutesTarget == id)
                    return p.Clone();
            }
            return null;
        }

        /// <summary>
        /// Only the first matching entry is removed; returning right away avoids any index shift
        /// after RemoveAt.
        /// </summary>
        public bool Remove(int id)
        {
            for (int i = 0, len = RoutesTargets.Count; i < len; i++)
            {
                if (RoutesTargets[i].IdRoutesTarget == id)
                {
                    RoutesTargets.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores a copy of p, so later changes by the caller do not reach the list. Returns false
        /// when no entry has that id, without adding p.
        /// </summary>
        public bool Mod(RoutesTarget p)
        {
            for (int i = 0, len = RoutesTargets.Count; i < len; i++)
            {
                if (RoutesTargets[i].IdRoutesTarget == p.IdRoutesTarget)
                {
                    RoutesTargets[i] = p.Clone();
                    return true;
                }
            }
            return false;
        }

        public override bool Read(string dir)
        {
            bool retVal = base.Read(dir);
            // If nothing was deserialized, Version still holds its initial VersionStatic value.
            // The check then passes and the base result is returned unchanged.
            if (Version != CObjRoutesTargets.VersionStatic)
            {
                RoutesTargets.Clear();
                return false;
            }

            return retVal;
        }
    }
}
