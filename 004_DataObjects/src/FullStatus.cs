/*
 * Carries a vehicle's full status snapshot: position, addresses, state and a list of per-parameter
 * values. UpdateParam patches one value in that list by parameter type, and Clone deep-copies the
 * list entry by entry. Serialize writes the scalar fields, then a count and each ParamValue, and
 * Deserialize reads them back in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class FullStatus : ISerialize
    {
        public int IdVehicle;
        public int Time;

        public int LastCorrectLocationTime;
        public int Latitude  = 361000000;
        public int Longitude = 361000000;

        public string Address = "";
        public string ShortAddress = "";

        public VehicleState State = VehicleState.Unknown;

        public int SpeedLimit = -1;  // Speed limit from the road
        public int IgnChTime = -1;
        public List<ParamValue> Status = new List<ParamValue>();

        public FullStatus()
        {
        }

        /// <summary>
        /// Resolves pType to a parameter definition in pList, then finds the Status entry with that
        /// IdParam and overwrites its Value. If either lookup fails, nothing changes. Example: if
        /// the Fuel type maps to IdParam 7, the Status entry with IdParam 7 receives value, widened
        /// to long.
        /// </summary>
        public void UpdateParam(List<Parameter> pList, ParamTypes pType, int value)
        {
            var p = pList.Find(op => op.IdParamType == (int)pType);
            if (p == null) return;
            var s = Status.Find(op => op.IdParam == p.IdParam);
            if (s == null) return;
            s.Value = value;
        }

        public FullStatus Clone()
        {
            FullStatus fs = new FullStatus();

            fs.IdVehicle            = IdVehicle;
            fs.Time                 = Time;
            fs.LastCorrectLocationTime = LastCorrectLocationTime;
            fs.Latitude             = Latitude;
            fs.Longitude            = Longitude;
            fs.Address              = Address;
            fs.ShortAddress         = ShortAddress;
            fs.SpeedLimit           = SpeedLimit;
            fs.IgnChTime            = IgnChTime;
            fs.State                = State;

            // A new list of cloned entries, so later edits to the copy's values do not reach this
            // instance.
            fs.Status               = new List<ParamValue>();
            foreach (var item in Status)
                fs.Status.Add(item.Clone());
            return fs;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdVehicle);
            bw.Write(Time);
            bw.Write(LastCorrectLocationTime);
            bw.Write(Latitude);
            bw.Write(Longitude);
            bw.Write(Address);
            bw.Write(ShortAddress);
            bw.Write(SpeedLimit);
            bw.Write(IgnChTime);
            // State is stored as one byte, so VehicleState values must fit in a byte to come back
            // unchanged.
            bw.Write((byte)State);
            bw.Write(Status.Count);
            for (int i = 0; i < Status.Count; i++)
                Status[i].Serialize(bw);
        }

        public void Deserialize(BinaryReader br)
        {
            IdVehicle            = br.ReadInt32();
            Time                 = br.ReadInt32();
            LastCorrectLocationTime = br.ReadInt32();
            Latitude             = br.ReadInt32();
            Longitude            = br.ReadInt32();
            Address              = br.ReadString();
            ShortAddress         = br.ReadString();
            SpeedLimit           = br.ReadInt32();
            IgnChTime            = br.ReadInt32();
            State                = (VehicleState)br.ReadByte();

            // Entries are appended to Status, so reading into a newly constructed object yields
            // exactly the n serialized values.
            int n = br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                ParamValue p = new ParamValue();
                p.Deserialize(br);
                Status.Add(p);
            }
        }
    }
}
