/*
 * Holds one alarm record, copies it field by field, checks whether its scaled coordinates lie on
 * the globe, and writes or reads it as a fixed sequence of binary fields. Serialize and
 * Deserialize must keep the same field order, and that order differs from the order the fields are
 * declared in.
 */
using System;
using System.IO;

namespace DataObjects
{
  public class AlarmObj : ISerialize
  {
    public int ID;
    public int IdTrigger;
    public int IdVehicle;
    public TriggerType Type;
    public int Time;
    public bool Readed;
    public int IdPerson;
    public long RFID;
    public long DetectTime;
    public int IdArea;

    /// <summary>
    /// Coordinates are degrees times 1,000,000. The default of 361,000,000 reads as 361 degrees, so
    /// LocCorrect stays false until a real position is set.
    /// </summary>
    public int Latitude = 360000000 + 1000000;
    public int Longitude = 360000000 + 1000000;

    public string Address = "";

    public AlarmObj()
    {
    }
    public AlarmObj Clone()
    {
      return new AlarmObj()
      {
        ID = ID,
        IdTrigger = IdTrigger,
        IdVehicle = IdVehicle,
        Type = Type, Time = Time, Latitude = Latitude, Longitude = Longitude,
        Address = Address, Readed = Readed, IdPerson = IdPerson, RFID = RFID,
        DetectTime = DetectTime, IdArea = IdArea
      };
    }

    /// <summary>
    /// True in case that latitude and longitude are in reasonable interval.
    /// </summary>
    public bool LocCorrect
    {
      // Example: Latitude 46,050,000 gives 46.05 and passes, while the default value of 361 fails
      // both tests.
      get { return Math.Abs(Latitude / 1000000.0) <= 90 && Math.Abs(Longitude / 1000000.0) <= 180; }
    }

    #region ISerialize Members

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(ID);
      bw.Write(IdTrigger);
      bw.Write(IdVehicle);
      bw.Write((int)Type);
      bw.Write(Time);
      bw.Write(Latitude);
      bw.Write(Longitude);
      bw.Write(Address);
      bw.Write(Readed);
      bw.Write(IdPerson);
      bw.Write(RFID);
      bw.Write(DetectTime);
      bw.Write(IdArea);
    }

    public void Deserialize(BinaryReader br)
    {
      ID = br.ReadInt32();
      IdTrigger = br.ReadInt32();
      IdVehicle = br.ReadInt32();
      // Any int read here is cast into the enum without being checked.
      Type = (TriggerType)br.ReadInt32();
      Time = br.ReadInt32();
      Latitude = br.ReadInt32();
      Longitude = br.ReadInt32();
      Address = br.ReadString();
      Readed = br.ReadBoolean();
      IdPerson = br.ReadInt32();
      RFID = br.ReadInt64();
      DetectTime = br.ReadInt64();
      IdArea = br.ReadInt32();
    }

    #endregion
  }
}
