/*
 * Describes where a telemetric value sits in a record (BitsShift, BitsCount), its type, the raw
 * value that marks an error, and the Multiplier and Offset used to scale it.
 */
using System;

namespace ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription
{
    public interface ITelemetricValueInfo
    {
        int ID { get; }
        int BitsShift { get; }
        int BitsCount { get; }
        string Name { get; }
        ETelemetricValueType ValueType { get; }
        ulong ErrorValue { get; }
        double Multiplier { get; }
        double Offset { get; }
        string Unit { get; }
        string Description { get; }
        string DevSupport { get; }
    }
}
