/*
 * Defines trigger subclasses that each pass their TriggerType to the base constructor, and a
 * factory that builds the matching subclass from a TriggerType. Subclasses with settings keep them
 * in a nested TParams. Clone copies the four base fields and clones TParams, and Serialize writes
 * the base data before TParams, the order Deserialize reads back. TriggerFactory returns null for
 * types it has no class for, so callers must check the result.
 */
using Torlafen.DataTypes;
using System.IO;

namespace DataObjects
{
    public class TriggerRegionChange : Trigger
    {
        /// <summary>
        /// Created at construction so Deserialize can fill it in place; Clone replaces it with a
        /// copy.
        /// </summary>
        public TParams    Param = new TParams();

        public TriggerRegionChange()
            : base(TriggerType.alertRegionChange)
        {
        }

        /// <summary>
        /// Copies IdTrigger, Active, Notify and IdPerson by hand and gives the copy its own
        /// TParams, so editing one trigger's settings does not change the other.
        /// </summary>
        public override Trigger Clone()
        {
            TriggerRegionChange p = new TriggerRegionChange();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson  = IdPerson;

            p.Param     = Param.Clone();

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            // Base data comes first so a reader can call base.Deserialize before reading TParams;
            // swapping these two lines would break that pairing.
            base.Serialize(bw);
            Param.Serialize(bw);
        }

        /// <summary>
        /// Reads the base part first, then TParams, mirroring Serialize.
        /// </summary>
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Param.Deserialize(br);
        }

        public class TParams : ISerialize
        {
            /// <summary>
            /// These defaults give a new trigger a Line region, empty strings and vehicle 0, so
            /// Serialize meets no null string unless one is assigned.
            /// </summary>
            public ERegionType  RegionType = ERegionType.Line;
            public string       Name       = "";
            public int          VehicleID = 0;
            public string       AltMobile  = "";
            public bool         Enter = false;

            /// <summary>
            /// MemberwiseClone gives an independent copy here because every field is a value type
            /// or an immutable string.
            /// </summary>
            public TParams Clone()
            {
                return (TParams)MemberwiseClone();
            }

            /// <summary>
            /// RegionType is stored as one byte and Enter as a one-byte bool, and the five fields
            /// are read back in the same order.
            /// </summary>
            public void Serialize(BinaryWriter bw)
            {
                bw.Write((byte)RegionType);
                bw.Write(Name);
                bw.Write(VehicleID);
                bw.Write(AltMobile);
                bw.Write(Enter);
            }

            public void Deserialize(BinaryReader br)
            {
                RegionType = (ERegionType)br.ReadByte();
                Name       = br.ReadString();
                VehicleID  = br.ReadInt32();
                AltMobile  = br.ReadString();
                Enter      = br.ReadBoolean();
            }
        }
    }

    public class TriggerProlongOC : Trigger
    {
        public TParams Param = new TParams();

        /// <summary>
        /// Passing alertProlongOC to the base constructor ties this class to the factory case that
        /// creates it.
        /// </summary>
        public TriggerProlongOC()
            : base(TriggerType.alertProlongOC)
        {
        }

        /// <summary>
        /// Copies the same four base fields as the other triggers, plus a MemberwiseClone of
        /// TParams.
        /// </summary>
        public override Trigger Clone()
        {
            TriggerProlongOC p = new TriggerProlongOC();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson = IdPerson;

            p.Param     = Param.Clone();

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            Param.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Param.Deserialize(br);
        }

        public class TParams : ISerialize
        {
            public bool Remind;
            public int VehicleID;
            public int Date;

            public TParams Clone()
            {
                return (TParams)MemberwiseClone();
            }

            /// <summary>
            /// Writes 9 bytes: a one-byte bool, then two Int32 values.
            /// </summary>
            public void Serialize(BinaryWriter bw)
            {
                bw.Write(Remind);
                bw.Write(VehicleID);
                bw.Write(Date);
            }

            /// <summary>
            /// The read order Remind, VehicleID, Date must match Serialize. Reading the bool as an
            /// Int32 would take in three bytes of VehicleID.
            /// </summary>
            public void Deserialize(BinaryReader br)
            {
                Remind    = br.ReadBoolean();
                VehicleID = br.ReadInt32();
                Date      = br.ReadInt32();
            }
        }
    }

    public class TriggerOilChange : Trigger
    {
        public TParams Param = new TParams();

        public TriggerOilChange()
            : base(TriggerType.alertOilChange)
        {
        }

        public override Trigger Clone()
        {
            TriggerOilChange p = new TriggerOilChange();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson = IdPerson;

            p.Param     = Param.Clone();

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            Param.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Param.Deserialize(br);
        }

        public class TParams : ISerialize
        {
            public int FirstEvent;
            public int VehicleID;

            /// <summary>
            /// Copies both fields by hand; because both are ints, the result is the same as a
            /// MemberwiseClone.
            /// </summary>
            public TParams Clone()
            {
                TParams p = new TParams();
                p.FirstEvent = FirstEvent;
                p.VehicleID  = VehicleID;
                return p;
            }

            public void Serialize(BinaryWriter bw)
            {
                // Eight bytes: FirstEvent, then VehicleID, both Int32.
                bw.Write(FirstEvent);
                bw.Write(VehicleID);
            }

            public void Deserialize(BinaryReader br)
            {
                FirstEvent = br.ReadInt32();
                VehicleID  = br.ReadInt32();
            }
        }
    }

    /// <summary>
    /// Has no settings of its own, so Serialize and Deserialize only delegate to the base, and
    /// Clone copies just the four base fields.
    /// </summary>
    public class TriggerDeviceDisconnect : Trigger
    {
        public TriggerDeviceDisconnect()
            : base(TriggerType.alertDeviceDisconnect)
        {
        }

        public override Trigger Clone()
        {
            TriggerDeviceDisconnect p = new TriggerDeviceDisconnect();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson = IdPerson;

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
        }
    }

    /// <summary>
    /// Like TriggerDeviceDisconnect, this class carries only base data.
    /// </summary>
    public class TriggerLossGPS : Trigger
    {
        public TriggerLossGPS()
            : base(TriggerType.alertLossGPS)
        {
        }

        public override Trigger Clone()
        {
            TriggerLossGPS p = new TriggerLossGPS();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson = IdPerson;

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
        }
    }
    public class TriggerTowageCar : Trigger
    {
        public TriggerTowageCar()
            : base(TriggerType.alertTowageCar)
        {
        }

        public override Trigger Clone()
        {
            TriggerTowageCar p = new TriggerTowageCar();
            p.IdTrigger = IdTrigger;
            p.Active    = Active;
            p.Notify    = Notify;
            p.IdPerson = IdPerson;

            return p;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
        }
    }
    public static class TriggerFactory
    {
        /// <summary>
        /// Returns a new, default-configured instance for each supported type. alertFuelLow and
        /// alertEngineTemp return null explicitly, as does any type without a case, so a null
        /// result means no trigger class exists for that type.
        /// </summary>
        public static Trigger CreateTrigger(TriggerType trType)
        {
            switch(trType)
            {
                case TriggerType.alertVExceedXX:    return new TriggerSpeedExceedXX();
                case TriggerType.alertVLimitExceed: return new TriggerSpeedLimitExceed();

                case TriggerType.alertVoltageLow:   return new TriggerVoltageLow();
                case TriggerType.alertEntryArea:    return new TriggerEntryArea();
                case TriggerType.alertStartCar:     return new TriggerStartCar();
                case TriggerType.alertRegionChange: return new TriggerRegionChange();
                case TriggerType.alertProlongOC:    return new TriggerProlongOC();
                case TriggerType.alertOilChange:    return new TriggerOilChange();
                case TriggerType.alertFuelLow:      return null;
                case TriggerType.alertEngineTemp:   return null;
                case TriggerType.alertLossGPS:      return new TriggerLossGPS();
                case TriggerType.alertTowageCar:    return new TriggerTowageCar();
                case TriggerType.alertDeviceDisconnect: return new TriggerDeviceDisconnect();

                default: return null;
            }
        }
    }
}
