/*
 * Defines the list item used for a vehicle with its latest status, plus the sort order used for
 * vehicle lists. VehicleLisObject copies the vehicle's name and registration and, when a status is
 * given, the status fields from a VehicleStatusInfo, and it sorts by ModelName. VehicleComparer
 * puts non-archived vehicles before archived ones and orders each group by name.
 */
using AppsLibrary.Cache;
using DataObjects;
using System;
using System.Collections.Generic;

namespace MyCar
{
    public class VehicleLisObject : VehicleStatusInfo, IComparable<VehicleLisObject>
    {
        public Vehicle Vehicle;
        public string RegistrationNumber;
        public string ModelName;
        public string DriverName;

        /// <summary>
        /// vehicle must not be null because it is read first; a null status only leaves the
        /// inherited status fields at their defaults.
        /// </summary>
        public VehicleLisObject(VehicleStatusInfo v, Vehicle vehicle)
        {
            Vehicle = vehicle;
            ModelName = vehicle.UniqName;
            RegistrationNumber = vehicle.RegistrationNr;

            if (v == null)
                return;

            IdVehicle    = v.IdVehicle;
            Longitude    = v.Longitude;
            Latitude     = v.Latitude;
            ShortAddress = v.ShortAddress;
            Address      = v.Address;
            Speed        = v.Speed;
            State        = v.State;
            Time         = v.Time;
            RFID         = v.RFID;

            EtollState      = v.EtollState;
            EtollStateTime  = v.EtollStateTime;
            SentGeoState     = v.SentGeoState;
            SentGeoStateTime = v.SentGeoStateTime;
        }

        public int CompareTo(VehicleLisObject other)
        {
            return String.Compare(ModelName, other.ModelName, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public class VehicleComparer : IComparer<Vehicle>
    {
        public int Compare(Vehicle x, Vehicle y)
        {
            // Example: an archived x against a non-archived y returns 1, so x sorts after y. Two
            // vehicles with equal Archived fall back to a case-insensitive name compare.
            if (x.Archived == y.Archived)
            {
                return string.Compare(x.UniqName, y.UniqName, StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                if (x.Archived)
                {
                    return 1;
                }
                return -1;
            }
        }
    }
}
