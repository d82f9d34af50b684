/*
 * Resolves a fuel-card transaction to a vehicle ID by trying three lookups in order. These are an
 * exact registration number match, a registration number contained in the vehicle's global ID, and
 * an exact fuel card number match. A step counts only when exactly one vehicle matches; no match
 * or more than one falls through to the next step. Null is returned when no step yields a unique
 * hit, or when both inputs are empty or there are no vehicles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRo.CommonClasses.Fleet;

namespace ElteRo.CommonClasses.Orlen
{
    public class DefaultOrlenVehicleFinder : IVehicleFinder
    {
        private readonly IEnumerable<IVehicleDto> Vehicles;

        public DefaultOrlenVehicleFinder( IEnumerable<IVehicleDto> vehicles )
        {
            this.Vehicles = vehicles;
        }

        public int? FindVehicleID( string registerNumber, string fuelCard )
        {
            if (String.IsNullOrEmpty( registerNumber ) && String.IsNullOrEmpty( fuelCard ))
                return null;

            if (Vehicles == null)
                return null;

            if (Vehicles.LongCount() == 0)
                return null;

            // Spaces are removed and text is uppercased on both sides, so "ab 123" matches a
            // registration of "AB123".
            registerNumber = Normalize( registerNumber );

            if (!String.IsNullOrEmpty( registerNumber ))
            {
                var list = Vehicles.Where( x => !String.IsNullOrEmpty( x.RegistrationNr ) )
                                    .Where( x => x.RegistrationNr.ToUpper().Replace( " ", "" ).Equals( registerNumber ) ).ToList();

                if (list.Count == 1)
                    return list[0].IdMo;

                // Substring search, so "AB123" also matches a global ID of "XAB123Y"; it runs only
                // after the exact match fails to be unique.
                list = Vehicles.Where( x => !String.IsNullOrEmpty( x.GlobalId ) )
                                    .Where( x => x.GlobalId.ToUpper().Replace( " ", "" ).Contains( registerNumber ) ).ToList();

                if (list.Count == 1)
                    return list[0].IdMo;
            }

            fuelCard = Normalize( fuelCard );

            if (!String.IsNullOrEmpty( fuelCard ))
            {
                // Reached even when a registration number was given but matched nothing uniquely.
                var list = Vehicles.Where( x => !String.IsNullOrEmpty( x.FuelCardNr ) ).Where( x => x.FuelCardNr.ToUpper().Replace( " ", "" ).Equals( fuelCard ) ).ToList();

                if (list.Count == 1)
                    return list[0].IdMo;
            }

            return null;
        }

        /// <summary>
        /// Null or empty input is returned unchanged, and the callers then skip that step.
        /// </summary>
        private string Normalize( string value )
        {
            if (!String.IsNullOrEmpty( value ))
                return value.Trim().Replace( " ", "" ).ToUpper();

            return value;
        }
    }
}
