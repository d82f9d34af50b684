/*
 * Caches Parameter records in params.dat behind a version header, which is 3 here, and a count.
 * GetParameter finds a record by its type, Clone extracts the live records of one vehicle, and
 * Read drops the loaded list on a version mismatch.
 */
using Torlafen.DataTypes;
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjParams : CObj
    {
        public List<Parameter> Params = new List<Parameter>();
        public short Version = VersionStatic;

        public CObjParams() : base("params.dat") { }

        public Parameter GetParameter(ParamTypes paramType)
        {
            foreach (Parameter item in Params)
            {
                // Compares with the enum's integer value and returns the cached instance itself,
                // not a clone, so changes the caller makes alter the cache.
                if (item.IdParamType == (int)paramType)
                    return item;
            }
            return null;
        }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(VersionStatic);

            bw.Write(Params.Count);
            for (int i = 0; i < Params.Count; i++)
                Params[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Version = br.ReadInt16();

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Parameter parameter = new Parameter();
                parameter.Deserialize(br);
                Params.Add(parameter);
            }
        }

        //skipped archived and other objects
        public CObjParams Clone(int id)
        {
            CObjParams c_params = new CObjParams();

            c_params.Params = new List<Parameter>();
            foreach (Parameter item in Params)
            {
                if (!item.Archived && item.IdVehicle == id)
                    c_params.Params.Add(item.Clone());
            }

            return c_params;
        }

        public override bool Read(string dir)
        {
            bool ok = base.Read(dir);
            //if file exist but of other version - 
            if (Version != VersionStatic)
            {
                Params.Clear();
                return false;
            }
            return ok;
        }

        public static readonly short VersionStatic = 3;
    }
}
