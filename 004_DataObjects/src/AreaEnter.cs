/*
 * Records an area entry for a vehicle and a person. It is cloned by memberwise copy because all
 * its fields are values, and it serializes as a fixed 20-byte record.
 */
using System.IO;

namespace DataObjects
{
  public class AreaEnter : ISerialize
  {
    public int IdVehicle;
    public int IdPerson;
    public long RFID;
    public int RouteEnd;

    public AreaEnter()
    {
    }
    public AreaEnter Clone()
    {
      return (AreaEnter)MemberwiseClone();
    }

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdVehicle);
      bw.Write(IdPerson);
      bw.Write(RFID);
      bw.Write(RouteEnd);
    }

    public void Deserialize(BinaryReader br)
    {
      IdVehicle = br.ReadInt32();
      IdPerson = br.ReadInt32();
      RFID = br.ReadInt64();
      RouteEnd = br.ReadInt32();
    }
  }
}
