using System;

namespace ElteRo.DeviceSharedObj.TelemetricRecord.ITekV2
{
    public enum EGenerateRecordReason : int
    {
        Interval        = 0x0001,
        Distance        = 0x0002,
        Angle           = 0x0003,       // идентификатор смены положения курса (поворот при езде)

        /// <summary>
        /// The Event ID notes are not the member values: DeviceRestart is 0x0010, which is 16 in
        /// decimal. Values 0x0004 to 0x000F are unused.
        /// </summary>
        DeviceRestart   = 0x0010,       // Event ID: 11
        Flags           = 0x0011,       // Event ID: 12
        DigitalInputs   = 0x0012,       // Event ID: 13
        OneWireID       = 0x0013,        // Event ID: 14

        TachoDriver1WorkStatus      = 0x0014,       // Event ID: 01 from AvlID 14673(Tacho driver info)
        TachoDriver2WorkStatus      = 0x0015,       // Event ID: 02 from AvlID 14673(Tacho driver info)
        TachoDriver1ID              = 0x0016,       // Event ID: 03 from AvlID 14673(Tacho driver info)
        TachoDriver2ID              = 0x0017,       // Event ID: 04 from AvlID 14673(Tacho driver info)

        /// <summary>
        /// Values continue to 0x001c (28), so the next free code is 0x001d.
        /// </summary>
        Bluetooth           = 0x0018,
        CAN_Flags           = 0x0019,
        CAN_DTCErrorCount   = 0x001a,
        CAN_Doors           = 0x001b,
        DigitalOutput       = 0x001c,
    }
}
