/*
 * Extends the vehicle expense contract with fuel-specific parameters exposed through ExtraParams.
 */
using Torlafen.DataTypes;

namespace ElteRo.CommonClasses.Expences
{
    public interface IFuelExpence : IVehicleExpense
    {
        FuelExpenceParams ExtraParams { get; }
    }
}
