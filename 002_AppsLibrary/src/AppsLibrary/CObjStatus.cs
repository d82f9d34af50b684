/*
 * Holds the latest status reply for one vehicle and turns its full status into a ShortStatus for
 * display. Values are looked up by parameter type: the type finds the parameter definition, and
 * its id finds the reported value, which is scaled by the definition's precision. The driver is
 * resolved from the RFID reading, and satellite and GSM readings are reduced to 0–4 levels.
 */
using Galtavan.Requests;
using AppsLibrary.Communication;
using AppsLibrary.Cache;
using DataObjects;
using System;
using System.Collections.Generic;
using FentaTo.Log;
using System.Linq;
using Torlafen.DataTypes;


namespace AppsLibrary
{
    public class CObjStatus
    {
        public StatusReply Status = new StatusReply();
        public int IdVehicle = -1;
        /// <summary>
        /// Starts as DataFail until whatever fills Status sets it otherwise.
        /// </summary>
        public ResultCodes ResultCode = ResultCodes.DataFail;

        public CObjStatus()
        {}

        public CObjStatus Clone()
        {
            CObjStatus sReq = new CObjStatus();
            sReq.IdVehicle = IdVehicle;
            sReq.ResultCode = ResultCode;
            sReq.Status = new StatusReply();
            sReq.Status = Status.Clone();

            return sReq;
        }

        public ShortStatus ConvertStatus(List<Parameter> pList, List<Person> personList)
        {
            FullStatus fs = Status.FullStatus;
            ShortStatus sStat = new ShortStatus();
            sStat.IdVehicle = fs.IdVehicle;
            sStat.Time = fs.Time;
            sStat.Latitude = fs.Latitude;
            sStat.Longitude = fs.Longitude;
            sStat.Address = fs.Address;
            sStat.ShortAddress = fs.ShortAddress;
            sStat.State = fs.State;
            sStat.SpeedLimit = fs.SpeedLimit;
            sStat.IgnChTime = fs.IgnChTime;

            if (fs.State != VehicleState.NoActive)
            {
                // Missing RFID parameters yield -1, which fails the > 0 test, so no driver lookup
                // happens. If no person has the RFID, IdDriver is left unchanged.
                sStat.RFID = (Int64)GetValue(fs.Status, pList, ParamTypes.RFID);
                if (sStat.RFID > 0)
                {
                    Person per = FindPerson(personList, sStat.RFID);
                    if (per != null)
                        sStat.IdDriver = per.IdPerson;
                }
            }
            else
            {
                sStat.IdDriver = -1;
                sStat.RFID = 0;
            }

            // A parameter that is absent from pList or from the reported values comes back as -1
            // and passes through these casts. A missing RPM therefore gives Rotation -1.
            sStat.Rotation = (int)(double)GetValue(fs.Status, pList, ParamTypes.RPM);
            sStat.Speed = (int)(double)GetValue(fs.Status, pList, ParamTypes.EngineSpeed);
            sStat.Voltage = Math.Round((double)GetValue(fs.Status, pList, ParamTypes.Voltage), 1);
            sStat.Direction = (short)Math.Round((double)GetValue(fs.Status, pList, ParamTypes.Direction), 0);
            sStat.Satellites = (int)Math.Round((double)GetValue(fs.Status, pList, ParamTypes.VisibleSatellites), 0);
            // Readings are bucketed as 1 + n/3. For example, 7 satellites give 3, and 12 give 5,
            // which is capped to 4. Zero stays 0, and a missing reading of -1 skips both steps and
            // stays -1.
            if (sStat.Satellites >= 0)
                sStat.Satellites = sStat.Satellites == 0 ? 0 : 1 + (sStat.Satellites / 3);
            if (sStat.Satellites > 4)
                sStat.Satellites = 4;

            sStat.GSMLevel = (int)Math.Round((double)GetValue(fs.Status, pList, ParamTypes.GSMLevel), 0);
            // The same bucketing with a divisor of 8. For example, a level of 20 gives 1 + 2 = 3,
            // and 32 gives 5, capped to 4.
            if (sStat.GSMLevel >= 0)
                sStat.GSMLevel = sStat.GSMLevel == 0 ? 0 : 1 + (sStat.GSMLevel / 8);
            if (sStat.GSMLevel > 4)
                sStat.GSMLevel = 4;

            sStat.Fuel = Math.Round((double)GetFuelValue(fs.Status, pList, ParamTypes.Fuel), 1);

            return sStat;
        }

        /// <summary>
        /// The return type is object because the callers unbox with (Int64) for RFID and (double)
        /// for the rest. The boxed types here must stay matched to those casts. Only the first
        /// parameter of the type is used, and RFID values are returned without precision scaling.
        /// </summary>
        private object GetValue(List<ParamValue> values, List<Parameter> pList, ParamTypes pType)
        {
            bool isRFID = (pType == ParamTypes.RFID);
            Parameter p = pList.Find(op => op.IdParamType == (int)pType);
            if (p == null)
            {
                if (isRFID)
                    return (Int64)(-1);
                return (double)(-1);
            }

            ParamValue val = values.Find(s => s.IdParam == p.IdParam);
            if (val == null)
            {
                if (isRFID)
                    return (Int64)(-1);
                return (double)(-1);
            }
                
            if (isRFID)
                return val.Value;
            return val.Value * p.Precision;
        }

        /// <summary>
        /// When a vehicle has several fuel parameters, the first Main parameter with a reported
        /// value wins. Failing that, the first fuel parameter with any value is used, and -1 is
        /// returned when none has one.
        /// </summary>
        private double GetFuelValue(List<ParamValue> values, List<Parameter> pList, ParamTypes pType)
        {
            List<Parameter> pListFuel = pList.Where(op => op.IdParamType == (int)pType).ToList();
            if ((pListFuel != null) && (pListFuel.Count > 0))
            {
                foreach (var fuelParameter in pListFuel)
                {
                    if (fuelParameter.Main)
                    {
                        var val = values.Find(s => s.IdParam == fuelParameter.IdParam);
                        if (val != null)
                            return val.Value*fuelParameter.Precision;
                    }
                }
                foreach (var fuelParameter in pListFuel)
                {
                    var val = values.Find(s => s.IdParam == fuelParameter.IdParam);
                    if (val != null)
                        return val.Value * fuelParameter.Precision;
                }
            }
            return (double)(-1);
        }

        /// <summary>
        /// Returns the first person whose RFID matches, or null if no person matches.
        /// </summary>
        private Person FindPerson(List<Person> pList, Int64 rfid)
        {
            foreach (Person p in pList)
            {
                if (p.RFID == rfid)
                    return p;
            }
            return null;
        }
    }
}
