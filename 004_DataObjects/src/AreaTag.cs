/*
 * Names an area tag and links it to a route target, with -1 as the default link; it serializes as
 * id, name and target id, and clones by copying those three fields.
 */
using System.IO;

namespace DataObjects
{
  public class AreaTag : ISerialize
  {
    public int IdTag;
    public string Name = "";
    public int IdRouteTarget = -1;

    public AreaTag()
    {

    }

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdTag);
      bw.Write(Name);
      bw.Write(IdRouteTarget);      
    }

    public void Deserialize(BinaryReader br)
    {
      IdTag = br.ReadInt32();
      Name = br.ReadString();
      IdRouteTarget = br.ReadInt32();      
    }

    public AreaTag Clone()
    {
      return new AreaTag()
      {
        IdTag = IdTag,
        IdRouteTarget = IdRouteTarget,
        Name = Name        
      };
    }
  }
}
