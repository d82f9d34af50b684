/*
 * Pairs a route target id with a name. MemberwiseClone is enough because the only reference field
 * is an immutable string, and it serializes as the id followed by a length-prefixed name.
 */
using System.IO;

namespace DataObjects
{
  public class RoutesTarget : ISerialize
  {
    public int IdRoutesTarget;
    public string Name = "";

    public RoutesTarget()
    { }

    public RoutesTarget Clone()
    {
      return (RoutesTarget)MemberwiseClone();
    }

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdRoutesTarget);
      bw.Write(Name);
    }

    public void Deserialize(BinaryReader br)
    {
      IdRoutesTarget = br.ReadInt32();
      Name = br.ReadString();
    }
  }
}
