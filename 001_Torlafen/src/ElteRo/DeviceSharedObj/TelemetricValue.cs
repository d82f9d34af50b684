/*
 * Holds one telemetry reading in several typed slots; ValueType picks which slot ToString formats,
 * and the other slots are ignored there.
 */
using System;
using System.Linq;
using ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;

namespace ElteRo.DeviceSharedObj
{
    public class TelemetricValue 
    {
        public ETelemetricValueType ValueType;

        public TelemetricValueInfo.IDKey Key { get; set; }

        public bool IsNAvalue { get; set; }

        public long LValue { get; set; }

        public double DValue { get; set; }

        public bool BValue { get; set; }

        public String SValue { get; set; }

        public byte[] Hex { get; set; }

        public override string ToString()
        {
            // Signed and Unsigned both print DValue in the current culture. Hex prints each byte
            // as two uppercase digits, so {0x0A, 0xFF} gives "0AFF", and prints LValue when Hex is
            // null. Any other type gives "U_" plus LValue.
            switch (ValueType)
            {
                case ETelemetricValueType.Bit:
                    return BValue ? "1" : "0";
                case ETelemetricValueType.VarChar:
                    return SValue;
                case ETelemetricValueType.Signed:
                    return DValue.ToString();
                case ETelemetricValueType.Unsigned:
                    return DValue.ToString();
                case ETelemetricValueType.Hex:
                    if (Hex == null) return LValue.ToString();
                    return String.Join("", Hex.Select(x => x.ToString("X2")).ToArray());
                default:
                    return "U_" + LValue;
            }
        }
    }
}
