/*
 * Holds a mark id and name, copied field by field and serialized as the id, then the name.
 */
using System.IO;

namespace DataObjects
{
    public class VehicleMark : ISerialize
    {
        public int   IdMark;
        /// <summary>
        /// Name has no initializer, so it must be set before Serialize, because
        /// BinaryWriter.Write(string) throws on null.
        /// </summary>
        public string Name;

        public VehicleMark()
        {}

        public VehicleMark Clone()
        {
            VehicleMark p = new VehicleMark();

            p.IdMark   = IdMark;
            p.Name     = Name;

            return p;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdMark);
            bw.Write(Name);
        }

        public void Deserialize(BinaryReader br)
        {
            IdMark      = br.ReadInt32();
            Name        = br.ReadString();
        }
    }
}
