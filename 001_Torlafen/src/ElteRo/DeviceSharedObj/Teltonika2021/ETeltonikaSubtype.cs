/*
 * Teltonika2021 device variants; Default is zero, so an unset subtype reads as Default.
 */
namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public enum ETeltonikaSubtype
    {
        Default         = 0,
        FMB640          = 1,
        FMB640_CAN      = 2,
    }
}
