/*
 * Holds a vehicle's registry record, with a static helper that tells whether a parameter list
 * includes a fuel reading. Clone copies all seventeen fields into a new instance. Serialize writes
 * them in declaration order, which Deserialize must read back with matching types.
 */
using System.IO;
using System.Collections.Generic;

namespace DataObjects
{
    public class Vehicle : ISerialize
    {
        public int      IdMeasureObject;
        /// <summary>
        /// String fields start empty rather than null, so a new Vehicle serializes without
        /// assigning them; BinaryWriter.Write(string) throws on null.
        /// </summary>
        public string   UniqName        = "";
        public int      IdOwner;
        public string   GlobalID        = "";
        public string   RegistrationNr  = "";
        public int      IdWorker;
        public bool     Archived;
        public string   Mark            = "";
        public string   Model           = "";
        /// <summary>
        /// ProdYear starts at -1 and is stored as a 2-byte short.
        /// </summary>
        public short    ProdYear        = -1;
        public bool     HaveTacho;
        public bool     RegisterSentgeo;
        public bool     SentgeoActive;
        public bool     RegisterEtoll;
        public bool     SendToEtoll;
        public string   BusinessNumber  = "";
        public string   DevicePin       = "";

        //************ Methods ************************************

        public static bool HasFuel(List<Parameter> list)
        {
            // Returns true at the first parameter of type Fuel or Fuel2. An empty list, or one
            // with neither type, returns false, and a null list throws when the foreach starts.
            foreach ( var item in list )
                if (item.IdParamType == (int)Torlafen.DataTypes.ParamTypes.Fuel ||
                    item.IdParamType == (int)Torlafen.DataTypes.ParamTypes.Fuel2)
                    return true;

            return false;
        }
        /// <summary>
        /// Assigns the fields in a different order than they are declared but covers the same
        /// seventeen, so a new field must be added here and to both serializers.
        /// </summary>
        public Vehicle Clone()
        {
            var v = new Vehicle();

            v.IdMeasureObject = IdMeasureObject;
            v.IdOwner         = IdOwner;
            v.UniqName        = UniqName;
            v.GlobalID        = GlobalID;
            v.RegistrationNr  = RegistrationNr;
            v.IdWorker        = IdWorker;
            v.Archived        = Archived;
            v.Mark            = Mark;
            v.Model           = Model;
            v.ProdYear        = ProdYear;
            v.HaveTacho       = HaveTacho;

            v.RegisterSentgeo = RegisterSentgeo;
            v.SentgeoActive   = SentgeoActive;
            v.RegisterEtoll   = RegisterEtoll;
            v.SendToEtoll     = SendToEtoll;
            v.BusinessNumber  = BusinessNumber;
            v.DevicePin       = DevicePin;

            return v;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdMeasureObject);
            bw.Write(UniqName);
            bw.Write(IdOwner);
            bw.Write(GlobalID);
            bw.Write(RegistrationNr);
            bw.Write(IdWorker);
            // Bools go out as single bytes and ProdYear as Int16; Deserialize uses ReadBoolean and
            // ReadInt16 to stay aligned.
            bw.Write(Archived);
            bw.Write(Mark);
            bw.Write(Model);
            bw.Write(ProdYear);
            bw.Write(HaveTacho);

            bw.Write(RegisterSentgeo);
            bw.Write(SentgeoActive);

            bw.Write(RegisterEtoll);
            bw.Write(SendToEtoll);

            bw.Write(BusinessNumber);
            bw.Write(DevicePin);
        }

        /// <summary>
        /// Overwrites every field, so no default value survives a read.
        /// </summary>
        public void Deserialize(BinaryReader br)
        {
            IdMeasureObject = br.ReadInt32();
            UniqName        = br.ReadString();
            IdOwner         = br.ReadInt32();
            GlobalID        = br.ReadString();
            RegistrationNr  = br.ReadString();
            IdWorker        = br.ReadInt32();
            Archived        = br.ReadBoolean();
            Mark            = br.ReadString();
            Model           = br.ReadString();
            ProdYear        = br.ReadInt16();
            HaveTacho       = br.ReadBoolean();

            RegisterSentgeo = br.ReadBoolean();
            SentgeoActive   = br.ReadBoolean();

            RegisterEtoll   = br.ReadBoolean();
            SendToEtoll     = br.ReadBoolean();

            BusinessNumber  = br.ReadString();
            DevicePin       = br.ReadString();
        }
    }
}
