/*
 * Enums classifying MyCar data items and vehicle status; Unknown is 0, so it is each enum's
 * default.
 */
namespace MyCarWebAPIsrv.MyCar
{
    public enum EDataType
    {
        Unknown,
        Vehicle,
        Degeo,
        Alert,
        TachoStatus,
        SMS
    }

    public enum EVehicleStatus
    {
        Unknown,
        Driving,
        Parking,
        NoGPS,
        NoGSM,
        Disconnected,
        Towed
    }
}
