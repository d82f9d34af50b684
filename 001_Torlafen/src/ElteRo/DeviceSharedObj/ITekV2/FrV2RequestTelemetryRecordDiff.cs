/*
 * Parses the same record as FrV2RequestTelemetryRecord, only tagged with the
 * RequestTelemetryRecordDiff frame type. Both constructors just pass on to the base, the second
 * cloning the source header with a new value list.
 */
using System.Collections.Generic;
using Torlafen.SharedObj;
using ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;
using ElteRo.DeviceSharedObj.TelemetricRecord.ITekV2;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    public class FrV2RequestTelemetryRecordDiff : FrV2RequestTelemetryRecord
    {
        public FrV2RequestTelemetryRecordDiff(byte[] data) : base(data, EITekV2FrameType.RequestTelemetryRecordDiff) { }

        public FrV2RequestTelemetryRecordDiff(FrV2RequestTelemetryRecordDiff source, List<TelemetricValue> newTelemetricValues)
            : base(source, newTelemetricValues, EITekV2FrameType.RequestTelemetryRecordDiff)
        { }
    }
}
