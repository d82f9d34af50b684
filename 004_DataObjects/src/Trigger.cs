/*
 * Defines a base alert trigger and three subclasses that each add a nested TParams block. Subclass
 * constructors fix Type. Serialize and Deserialize handle the base fields first and then the
 * parameters, so a reader must create the right subclass before calling Deserialize.
 * SimilarTriggerExists checks a list for another active trigger of the same type with matching
 * settings, and the subclass Clone methods copy their parameters so that a copy can be edited on
 * its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DataObjects
{
  public class Trigger : ISerialize
  {
    public TriggerType Type;
    public int IdTrigger;
    public int IdPerson;
    public bool Notify;
    public bool Active;

    /// <summary>
    /// Type is set only here and by Deserialize; each subclass passes its own fixed type.
    /// </summary>
    public Trigger(TriggerType type)
    {
      Type = type;
    }

    /// <summary>
    /// Returns true when the list holds another active trigger with a different IdTrigger, the same
    /// Type and, for types with parameters, equal settings; a trigger never matches itself, because
    /// the ids are compared.
    /// </summary>
    public bool SimilarTriggerExists(List<Trigger> triggersList)
    {
      switch (Type)
      {
        case TriggerType.alertEntryArea:
          // The as casts expect every trigger of this type in the list, and this one, to be a
          // TriggerEntryArea; any other class with this Type gives a null reference.
          TriggerEntryArea triggerEntryArea = this as TriggerEntryArea;
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerEntryArea).Params.AreaID == triggerEntryArea.Params.AreaID &&
            (x as TriggerEntryArea).Params.PersonID == triggerEntryArea.Params.PersonID &&
            (x as TriggerEntryArea).Params.IsAreaMonitoring == triggerEntryArea.Params.IsAreaMonitoring);
        case TriggerType.alertDeviceDisconnect:
          // This type has no compared settings, so any other active trigger of the same type
          // counts as similar.
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type);
        case TriggerType.alertLossGPS:
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type);
        case TriggerType.alertRegionChange:
          TriggerRegionChange triggerRegionChange = this as TriggerRegionChange;
          // Name is compared after ToLower, so "Home" and "HOME" match; the other fields must be
          // exactly equal.
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerRegionChange).Param.Enter == triggerRegionChange.Param.Enter &&
            (x as TriggerRegionChange).Param.Name.ToLower() == triggerRegionChange.Param.Name.ToLower() &&
            (x as TriggerRegionChange).Param.RegionType == triggerRegionChange.Param.RegionType &&
            (x as TriggerRegionChange).Param.VehicleID == triggerRegionChange.Param.VehicleID &&
            (x as TriggerRegionChange).Param.AltMobile == triggerRegionChange.Param.AltMobile);
        case TriggerType.alertStartCar:
          TriggerStartCar triggerStartCar = this as TriggerStartCar;
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerStartCar).Params.DayOption == triggerStartCar.Params.DayOption &&
            (x as TriggerStartCar).Params.TimeStart == triggerStartCar.Params.TimeStart &&
            (x as TriggerStartCar).Params.TimeStop == triggerStartCar.Params.TimeStop &&
            (x as TriggerStartCar).Params.VehicleID == triggerStartCar.Params.VehicleID);
        case TriggerType.alertTowageCar:
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type);
        case TriggerType.alertVoltageLow:
          TriggerVoltageLow triggerVoltageLow = this as TriggerVoltageLow;
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerVoltageLow).Params.MinVoltage == triggerVoltageLow.Params.MinVoltage &&
            (x as TriggerVoltageLow).Params.VehicleID == triggerVoltageLow.Params.VehicleID);
        case TriggerType.alertVExceedXX:
          TriggerSpeedExceedXX triggerSpeedExceedXX = this as TriggerSpeedExceedXX;
          // Example: two active triggers with SpeedLimit 90 and VehicleID 7 but different ids are
          // similar; a SpeedLimit of 100 on either one makes them differ.
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerSpeedExceedXX).Params.SpeedLimit == triggerSpeedExceedXX.Params.SpeedLimit &&
            (x as TriggerSpeedExceedXX).Params.VehicleID == triggerSpeedExceedXX.Params.VehicleID);
        case TriggerType.alertVLimitExceed:
          TriggerSpeedLimitExceed triggerSpeedLimitExceed = this as TriggerSpeedLimitExceed;
          return triggersList.Any(x => x.IdTrigger != IdTrigger && x.Active && x.Type == Type &&
            (x as TriggerSpeedLimitExceed).Params.PersonID == triggerSpeedLimitExceed.Params.PersonID &&
            (x as TriggerSpeedLimitExceed).Params.SpeedTreshold == triggerSpeedLimitExceed.Params.SpeedTreshold);
        default:
          // Unlisted types always report a similar trigger, as if a duplicate existed.
          return true;
      }
    }

    public virtual Trigger Clone()
    {
      // A memberwise copy suits the base fields, which are all values; subclasses override this so
      // that their Params are not shared.
      return (Trigger)MemberwiseClone();
    }

    #region Serializacija

    public virtual void Serialize(BinaryWriter bw)
    {
      // The base record is the type int, the id, the person id and two flags, 14 bytes in all.
      bw.Write((int)Type);
      bw.Write(IdTrigger);
      bw.Write(IdPerson);
      bw.Write(Notify);
      bw.Write(Active);
    }

    public virtual void Deserialize(BinaryReader br)
    {
      // Type is taken from the stream, overwriting the value the subclass constructor set.
      Type = (TriggerType)br.ReadInt32();
      IdTrigger = br.ReadInt32();
      IdPerson = br.ReadInt32();
      Notify = br.ReadBoolean();
      Active = br.ReadBoolean();
    }
    #endregion
  }

  public class TriggerSpeedExceedXX : Trigger
  {
    public TParams Params = new TParams();

    public TriggerSpeedExceedXX() : base(TriggerType.alertVExceedXX) { }

    public override Trigger Clone()
    {
      // The new instance gets its Type from the constructor and a separate TParams, so edits to
      // the copy's Params leave the original alone.
      return new TriggerSpeedExceedXX()
      {
        IdTrigger = IdTrigger,
        Active = Active,
        Notify = Notify,
        IdPerson = IdPerson,
        Params = Params.Clone()
      };
    }

    public override void Serialize(BinaryWriter bw)
    {
      // Base fields go first so that Deserialize can read them in the same order; the full record
      // is 14 + 8 = 22 bytes.
      base.Serialize(bw);
      Params.Serialize(bw);
    }

    public override void Deserialize(BinaryReader br)
    {
      base.Deserialize(br);
      Params.Deserialize(br);
    }

    public class TParams : ISerialize
    {
      public int SpeedLimit;
      public int VehicleID;
      public TParams Clone()
      {
        // Both fields are ints, so a memberwise copy is independent.
        return (TParams)MemberwiseClone();
      }

      #region ISerialize Members

      public void Serialize(BinaryWriter bw)
      {
        bw.Write(SpeedLimit);
        bw.Write(VehicleID);
      }

      public void Deserialize(BinaryReader br)
      {
        SpeedLimit = br.ReadInt32();
        VehicleID = br.ReadInt32();
      }

      #endregion
    }
  }

  public class TriggerSpeedLimitExceed : Trigger
  {
    /// <summary>
    /// Bounds declared for SpeedTreshold; the default of 20 lies between them.
    /// </summary>
    public const int MinTreshold = 5;
    public const int MaxTreshold = 200;
    public TParams Params = new TParams();

    public TriggerSpeedLimitExceed() : base(TriggerType.alertVLimitExceed) { }

    public override Trigger Clone()
    {
      return new TriggerSpeedLimitExceed()
      {
        IdTrigger = IdTrigger,
        Active = Active,
        Notify = Notify,
        IdPerson = IdPerson,
        Params = Params.Clone()
      };
    }

    public override void Serialize(BinaryWriter bw)
    {
      base.Serialize(bw);
      Params.Serialize(bw);
    }

    public override void Deserialize(BinaryReader br)
    {
      base.Deserialize(br);
      Params.Deserialize(br);
    }

    public class TParams : ISerialize
    {
      public int PersonID;
      /// <summary>
      /// Defaults to 20 until it is set or read from a stream.
      /// </summary>
      public int SpeedTreshold = 20;
      public TParams Clone()
      {
        return (TParams)MemberwiseClone();
      }

      #region ISerialize Members

      public void Serialize(BinaryWriter bw)
      {
        bw.Write(PersonID);
        bw.Write(SpeedTreshold);
      }

      public void Deserialize(BinaryReader br)
      {
        PersonID = br.ReadInt32();
        SpeedTreshold = br.ReadInt32();
      }

      #endregion
    }
  }

  public class TriggerVoltageLow : Trigger
  {
    public TParams Params = new TParams();

    public TriggerVoltageLow() : base(TriggerType.alertVoltageLow) { }

    public override Trigger Clone()
    {
      return new TriggerVoltageLow()
      {
        IdTrigger = IdTrigger,
        Active = Active,
        Notify = Notify,
        IdPerson = IdPerson,
        Params = Params.Clone()
      };
    }

    public override void Serialize(BinaryWriter bw)
    {
      base.Serialize(bw);
      // Adds a double and an int after the 14-byte base, making 26 bytes in all.
      Params.Serialize(bw);
    }

    public override void Deserialize(BinaryReader br)
    {
      base.Deserialize(br);
      Params.Deserialize(br);
    }

    public class TParams : ISerialize
    {
      public double MinVoltage;
      public int VehicleID;

      public TParams Clone()
      {
        return (TParams)MemberwiseClone();
      }

      #region ISerialize Members

      public void Serialize(BinaryWriter bw)
      {
        bw.Write(MinVoltage);
        bw.Write(VehicleID);
      }

      public void Deserialize(BinaryReader br)
      {
        // MinVoltage is read as a double to match its eight-byte write.
        MinVoltage = br.ReadDouble();
        VehicleID = br.ReadInt32();
      }

      #endregion
    }
  }
}
