/*
 * Holds a start, a stop and a one-byte limit, so the limit ranges from 0 to 255; it clones by
 * copying and serializes as a 9-byte record.
 */
using System.IO;

namespace DataObjects
{
  public class SpeedLimit : ISerialize
  {
    public int Start;
    public int Stop;
    public byte Limit;

    public SpeedLimit()
    {
    }
    public SpeedLimit Clone()
    {
      return new SpeedLimit()
      {
        Start = Start,
        Stop = Stop,
        Limit = Limit
      };
    }

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(Start);
      bw.Write(Stop);
      bw.Write(Limit);
    }

    public void Deserialize(BinaryReader br)
    {
      Start = br.ReadInt32();
      Stop = br.ReadInt32();
      Limit = br.ReadByte();
    }
  }
}
