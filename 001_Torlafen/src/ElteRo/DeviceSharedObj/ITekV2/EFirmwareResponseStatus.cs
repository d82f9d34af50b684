/*
 * Status codes in firmware transfer responses; 0 is Success and the other values name a specific
 * condition, such as wrong order, size, CRC or connection.
 */
namespace ElteRo.DeviceSharedObj.ITekV2
{
    public enum EFirmwareResponseStatus : int
    {
        Success                 = 0,
        AlreadyReceived         = 1,
        IncorrectType           = 2,
        IncorrectConnection     = 3,
        SizeTooLarge            = 4,
        IncorrectOrder          = 5,
        IncorrectSize           = 6,
        IncorrectCrc            = 7,
        IncorrectFirmware       = 8,
    }
}
