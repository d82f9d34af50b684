/*
 * Describes one named bit field of a device parameter, picked out by Bitmask.
 */
namespace ElteRo.DeviceSharedObj
{
    public interface IBinParameterInfo
    {
        int ID { get; }
        ulong Bitmask { get; }
        string Name { get; }
        string Description { get; }
        string DevSupport { get; }
    }
}
