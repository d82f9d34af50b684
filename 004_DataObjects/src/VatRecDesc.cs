/*
 * Holds one described record for a time span, made up of a worker, a route target, a distance and
 * from/to descriptions, with copying and a binary round trip.
 */
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class VatRecDesc : ISerialize
    {
        /// <summary>
        /// -1 marks an identifier that has not been assigned.
        /// </summary>
        public int IdDescription = -1;
        public int IdWorker = -1;
        public int StartTime;
        public int StopTime;
        public string RouteTarget = "";
        public float Distance = 0;
        public string FromDesc = "";
        public string ToDesc = "";

        public VatRecDesc Clone()
        {
            // MemberwiseClone makes a shallow copy; every field is a value type or a string, so
            // the copy shares nothing that can be changed in place.
            return (VatRecDesc)this.MemberwiseClone();
        }

        #region ISerialize Members

        /// <summary>
        /// The order must match Deserialize; strings are length-prefixed, and a null string field
        /// makes BinaryWriter throw.
        /// </summary>
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdDescription);
            bw.Write(IdWorker);
            bw.Write(StartTime);
            bw.Write(StopTime);
            bw.Write(RouteTarget);
            bw.Write(Distance);
            bw.Write(FromDesc);
            bw.Write(ToDesc);
        }

        public void Deserialize(BinaryReader br)
        {
            IdDescription = br.ReadInt32();
            IdWorker = br.ReadInt32();
            StartTime = br.ReadInt32();
            StopTime = br.ReadInt32();
            RouteTarget = br.ReadString();
            Distance = br.ReadSingle();
            FromDesc = br.ReadString();
            ToDesc = br.ReadString();
        }

        #endregion
    }
}
