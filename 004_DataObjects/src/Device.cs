/*
 * Describes a device with its sensors, deep-copies the sensor list on Clone, and serializes the
 * device fields followed by a count and each sensor's own record. Deserialize rebuilds the list by
 * creating a fresh Sensor for each entry, so the stream layout must match Sensor.Serialize.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DataObjects
{
  public class Device : ISerialize
  {
    public int IdDevice = -1;
    public string SerialNR = "";
    public int GlobalTypeID = -1;
    public bool Archived;
    public int IdMeasureObject = -1;
    public List<Sensor> SensorsList = new List<Sensor>();
    public bool IsActive;

    public Device()
    {
    }

    public Device Clone()
    {
      Device result = new Device();
      result.IdDevice = IdDevice;
      result.SerialNR = SerialNR;
      result.GlobalTypeID = GlobalTypeID;
      result.Archived = Archived;
      result.IdMeasureObject = IdMeasureObject;
      result.IsActive = IsActive;
      // Each sensor is replaced by its own Clone, so the two devices don't share Sensor objects.
      result.SensorsList.Clear();
      foreach (Sensor sensor in SensorsList)
      {
        result.SensorsList.Add(sensor.Clone());
      }
      return result;
    }

    #region Serializacija

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdDevice);
      bw.Write(SerialNR);
      bw.Write(GlobalTypeID);
      bw.Write(Archived);
      bw.Write(IdMeasureObject);

      bw.Write(IsActive);

      bw.Write(SensorsList.Count);
      foreach (Sensor sensor in SensorsList)
      {
        sensor.Serialize(bw);
      }
    }


    public void Deserialize(BinaryReader br)
    {
      IdDevice = br.ReadInt32();
      SerialNR = br.ReadString();
      GlobalTypeID = br.ReadInt32();
      Archived = br.ReadBoolean();
      IdMeasureObject = br.ReadInt32();

      IsActive = br.ReadBoolean();

      // Clearing first keeps a reused Device from adding the new sensors onto old ones; a count of
      // zero or less leaves the list empty.
      SensorsList.Clear();
      int count = br.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        Sensor sensor = new Sensor();
        sensor.Deserialize(br);
        SensorsList.Add(sensor);
      }
    }
    #endregion
  }
}
