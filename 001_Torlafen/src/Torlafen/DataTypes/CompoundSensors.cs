/*
 * Lists the three SensorTypes values treated as virtual compound sensors, in one shared field.
 */
namespace Torlafen.DataTypes
{
  public static class CompoundSensors
  {
    #region Public fields
    public static readonly SensorTypes[] Items = { SensorTypes.Virtual_Average, SensorTypes.Virtual_Sum, SensorTypes.Virtual_Binary };
    #endregion

    #region Public methods
    #endregion
  }
}
