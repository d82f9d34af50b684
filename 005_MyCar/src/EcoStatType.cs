/*
 * Two-value enum that tags an EcoStat as concerning a Person or a Vehicle.
 */
using ElteRo;

using FentaTo;


namespace MyCar
{
    public enum EcoStatType
    {
        Person,
        Vehicle
    }
}
