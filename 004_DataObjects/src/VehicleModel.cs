/*
 * Holds a model record tied to a mark through IdMark, with a production range, an OBD flag, a
 * location byte and a description. Clone copies all nine fields, and Serialize writes them in
 * declaration order, which Deserialize reads back in the same order.
 */
using System.IO;

namespace DataObjects
{
    public class VehicleModel : ISerialize
    {
        public int      IdModel;
        public int      IdMark;
        /// <summary>
        /// Unlike Generation and Description, Name has no initializer, so it must be set before
        /// Serialize because BinaryWriter.Write(string) throws on null.
        /// </summary>
        public string   Name;
        public string   Generation = "";
        public int      StartProd;
        public int      StopProd;
        public bool     HasOBD = false;
        public byte     ObdLocation = 0;
        public string   Description = "";

        public VehicleModel()
        { }

        public VehicleModel Clone()
        {
            VehicleModel p = new VehicleModel();

            p.IdModel      = IdModel;
            p.IdMark       = IdMark;
            p.Name         = Name;
            p.Generation   = Generation;
            p.StartProd    = StartProd;
            p.StopProd     = StopProd;
            p.HasOBD       = HasOBD;
            p.ObdLocation  = ObdLocation;
            p.Description  = Description;

            return p;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdModel);
            bw.Write(IdMark);
            bw.Write(Name);
            bw.Write(Generation);
            bw.Write(StartProd);
            bw.Write(StopProd);
            bw.Write(HasOBD);
            // ObdLocation goes out as a single byte and HasOBD as a one-byte bool, so the record's
            // layout depends on these exact types.
            bw.Write(ObdLocation);
            bw.Write(Description);
        }

        public void Deserialize(BinaryReader br)
        {
            IdModel    = br.ReadInt32();
            IdMark     = br.ReadInt32();
            Name       = br.ReadString();
            Generation = br.ReadString();
            StartProd  = br.ReadInt32();
            StopProd   = br.ReadInt32();
            HasOBD     = br.ReadBoolean();
            ObdLocation = br.ReadByte();
            Description = br.ReadString();
        }
    }
}
