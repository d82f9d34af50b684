/*
 * Describes a sensor with its settings and parameter list, and copies it with a new list of cloned
 * parameters. It serializes its scalar fields, then a count, then each Parameter's own record.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DataObjects
{
  public class Sensor : ISerialize
  {
    public int IdSensor;
    public int IdSensorType;
    public string PlaceName = "";
    public bool IsActive = true;
    /// <summary>
    /// Archived is a byte here, written and read as a single byte.
    /// </summary>
    public byte Archived;
    public int TypeGlobalID;
    public string Calibration = "";
    public string ConnInfo = "";
    public string Params = "";
    public List<Parameter> ParamList = new List<Parameter>();

    public Sensor()
    {
    }

    public Sensor Clone()
    {
      // ConvertAll builds a new list from each Parameter's Clone, so the copy's list can be
      // changed without touching the original's.
      return new Sensor()
      {
        IdSensor = IdSensor,
        IdSensorType = IdSensorType,
        PlaceName = PlaceName,
        IsActive = IsActive,
        Archived = Archived,
        TypeGlobalID = TypeGlobalID,
        Calibration = Calibration,
        ConnInfo = ConnInfo,
        Params = Params,
        ParamList = ParamList.ConvertAll(p => p.Clone())
      };
    }

    #region Serializacija

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdSensor);
      bw.Write(IdSensorType);
      bw.Write(PlaceName);
      bw.Write(IsActive);
      bw.Write(Archived);
      bw.Write(TypeGlobalID);
      bw.Write(Calibration);
      bw.Write(ConnInfo);
      bw.Write(Params);

      bw.Write(ParamList.Count);
      foreach (Parameter param in ParamList)
      {
        param.Serialize(bw);
      }
    }

    public void Deserialize(BinaryReader br)
    {
      IdSensor = br.ReadInt32();
      IdSensorType = br.ReadInt32();
      PlaceName = br.ReadString();
      IsActive = br.ReadBoolean();
      Archived = br.ReadByte();
      TypeGlobalID = br.ReadInt32();
      Calibration = br.ReadString();
      ConnInfo = br.ReadString();
      Params = br.ReadString();

      // Read parameters are appended to ParamList without clearing it, so this expects a Sensor
      // whose list is empty, as with a new instance.
      int count = br.ReadInt32();
      for (int i = 0; i < count; i++)
      {
        Parameter param = new Parameter();
        param.Deserialize(br);
        ParamList.Add(param);
      }
    }
    #endregion
  }
}
