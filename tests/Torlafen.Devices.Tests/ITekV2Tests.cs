/*
 * Builds ITek V2 frames, parses a telemetry record and a one-bit flag, converts the record to a
 * telemetric message, and sends an output-set request through its buffer and back. Frame wraps
 * data in an 8-byte header, then a CRC16 and an end byte. Flipping one byte of the buffer must
 * make Parse fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRo.DeviceSharedObj;
using ElteRo.DeviceSharedObj.ITekV2;
using ElteRo.DeviceSharedObj.TelemetricRecord.ITekV2;
using Torlafen.SharedObj;
using Xunit;

namespace Torlafen.Devices.Tests
{
    public class ITekV2Tests
    {
        // '$', type, LE data length, LE frame id, data, LE CRC16 of header and data, '#'.
        internal static byte[] Frame(EITekV2FrameType type, uint id, byte[] data)
        {
            // Unlike the older ITek frames, the length field here counts only the data. For 12
            // data bytes the frame is 8 + 12 + 2 + 1 = 23 bytes.
            var b = new List<byte> { 0x24, (byte)type };
            b.AddRange(BitConverter.GetBytes((ushort)data.Length));
            b.AddRange(BitConverter.GetBytes(id));
            b.AddRange(data);
            // The CRC covers every byte added so far, header and data, and is appended before the
            // closing 0x23.
            b.AddRange(BitConverter.GetBytes(CrcCalc.CalcCRC16(b.ToArray(), 0, b.Count)));
            b.Add(0x23);
            return b.ToArray();
        }

        // Timestamp (LE ms since 2000), reason, satellites (id 2) and the GPS block (id 192).
        internal static byte[] TelemetryRecord(uint id)
        {
            var d = new List<byte>();
            // The time is taken from TeltonikaTests.Time, so both test classes share one instant.
            d.AddRange(BitConverter.GetBytes((long)(TeltonikaTests.Time - new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds));
            d.Add((byte)EGenerateRecordReason.Interval);
            d.AddRange(new byte[] { 2, 7 });
            // Id 192 is followed by 12, the size of the GPS block: 4 + 4 + 2 + 2 bytes.
            d.AddRange(new byte[] { 192, 12 });
            // Latitude comes first, in units of 1e-7 degree: 522500000 reads back as 52.25.
            // Longitude follows in the same units.
            d.AddRange(BitConverter.GetBytes(522500000));
            d.AddRange(BitConverter.GetBytes(215000000));
            // Speed in tenths (805 means 80.5), then direction in whole units (90).
            d.AddRange(BitConverter.GetBytes((ushort)805));
            d.AddRange(BitConverter.GetBytes((ushort)90));
            return Frame(EITekV2FrameType.RequestTelemetryRecord, id, d.ToArray());
        }

        [Fact]
        public void TelemetryRecordAndBuiltRequestFrame()
        {
            var rec = new FrV2RequestTelemetryRecord(TelemetryRecord(41));
            Assert.True(rec.Parse());

            Assert.Equal(FrameStatus.OK, rec.Status);
            Assert.Equal(41u, rec.FrameId);
            Assert.Equal(TeltonikaTests.Time, rec.RecordTime);
            Assert.Equal(EGenerateRecordReason.Interval, rec.GenerateReason);
            Assert.Equal(52.25, rec.GPS.Latitude, 6);
            Assert.Equal(21.5, rec.GPS.Longitude, 6);
            Assert.Equal(80.5, rec.GPS.Speed, 6);
            Assert.Equal((ushort)90, rec.GPS.Direction);
            Assert.Equal((byte)7, rec.GPS.SatelitesCount);

            // The device serial is set by hand before converting.
            rec.DeviceSerialNr = 5;
            var msg = ToTelemetricFrameConverter.Convert(rec);
            Assert.Equal(Torlafen.DataTypes.DeviceType.ITekV2, msg.DevType);
            Assert.Contains(msg.S_TelemetricValues, v => v.S_ID == 2 && v.S_LValue == 7);

            // A one-bit flag at bit 14 of a 4-byte value (id 128).
            var flags = new List<byte>(BitConverter.GetBytes(0L)) { (byte)EGenerateRecordReason.Interval, 128 };
            flags.AddRange(BitConverter.GetBytes(1u << 14));
            var flagRec = new FrV2RequestTelemetryRecord(Frame(EITekV2FrameType.RequestTelemetryRecord, 42, flags.ToArray()));
            Assert.True(flagRec.Parse());
            // GetValue takes the id, the first bit and the bit count.
            Assert.True(flagRec.GetValue(128, 14, 1).BValue);

            var built = new FrV2RequestSetOutState(2, FrV2RequestSetOutState.EStateType.On, 77);
            var read = new FrV2RequestSetOutState(built.Buffer);
            Assert.True(read.Parse());
            Assert.Equal(built.FrameId, read.FrameId);
            Assert.Equal((byte)2, read.OutIndex);
            Assert.Equal(FrV2RequestSetOutState.EStateType.On, read.StateToSet);

            // Byte 8 is the first data byte after the 8-byte header, so flipping one bit there
            // breaks the CRC.
            built.Buffer[8] ^= 1;
            Assert.False(new FrV2RequestSetOutState(built.Buffer).Parse());
        }
    }
}
