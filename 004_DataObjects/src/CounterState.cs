/*
 * Holds a double value and an int time, copied by a shallow member clone and written Time first,
 * then Value, the order Deserialize reads back.
 */
using Torlafen;
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class CounterState: ISerialize
    {
        public double  Value;
        public int     Time;

        public CounterState Clone()
        {
            return (CounterState)MemberwiseClone();
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(Time);
            bw.Write(Value);
        }

        public void Deserialize(BinaryReader br)
        {
            Time  = br.ReadInt32();
            Value = br.ReadDouble();
        }
    }
}
