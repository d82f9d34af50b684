/*
 * Finds a vehicle ID from a registration number and fuel card; IVehicleDto carries those same
 * fields for one vehicle.
 */
namespace ElteRo.CommonClasses
{
    public interface IVehicleFinder
    {
        /// <summary>
        /// The nullable result lets a lookup report that no vehicle matched.
        /// </summary>
        int? FindVehicleID(string registerNumber, string fuelCard);
    }

    public interface IVehicleDto
    {
        int IdMo { get; }
        string RegistrationNr { get; }
        string GlobalId { get; }
        string FuelCardNr { get; }
    }
}
