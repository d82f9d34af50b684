using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElteRo.DeviceSharedObj;
using ElteRo.DeviceSharedObj.Teltonika2021;
using Torlafen.SharedObj;
using Torlafen.SharedObj.Teltonica;
using Xunit;

namespace Torlafen.Devices.Tests
{
    public class TeltonikaTests
    {
        internal static readonly DateTime Time = new DateTime(2024, 3, 15, 12, 0, 0, DateTimeKind.Utc);

        internal static byte[] BE(long value, int size)
        {
            var b = new byte[size];
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                b[i] = (byte)value;
            return b;
        }

        internal static byte[] Imei(string imei)
        {
            return new byte[] { 0x00, 0x0F }.Concat(Encoding.ASCII.GetBytes(imei)).ToArray();
        }

        // Timestamp, priority and GPS element (lon 21.5, lat 52.25, alt 120, angle 90, 9 sats, 50 km/h).
        internal static List<byte> RecordStart()
        {
            var r = new List<byte>();
            r.AddRange(BE((long)(Time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds, 8));
            r.Add(1);
            r.AddRange(BE(215000000, 4));
            r.AddRange(BE(522500000, 4));
            r.AddRange(BE(120, 2));
            r.AddRange(BE(90, 2));
            r.Add(9);
            r.AddRange(BE(50, 2));
            return r;
        }

        // Preamble, data length, codec, count, records, count, CRC16 in a 4-byte field.
        internal static byte[] AvlFrame(byte codec, int count, byte[] records)
        {
            var data = new List<byte> { codec, (byte)count };
            data.AddRange(records);
            data.Add((byte)count);
            var frame = new List<byte>(BE(0, 4));
            frame.AddRange(BE(data.Count, 4));
            frame.AddRange(data);
            frame.AddRange(BE(CrcCalc.CalcCRC16(data.ToArray(), 0, data.Count), 4));
            return frame.ToArray();
        }

        // Codec 8: event 239, ignition (239) = 1, external voltage (66) = 12345 mV, odometer (16).
        internal static byte[] Codec8Record()
        {
            var r = RecordStart();
            r.AddRange(new byte[] { 239, 3, 1, 239, 1, 1, 66 });
            r.AddRange(BE(12345, 2));
            r.AddRange(new byte[] { 1, 16 });
            r.AddRange(BE(100000, 4));
            r.Add(0);
            return r.ToArray();
        }

        [Fact]
        public void OldTeltonikaCodec8AndConfigFrame()
        {
            var mgr = new TelFrameMgr();
            List<TelFrame> frames;
            var header = Imei("356307042441013");
            Assert.True(mgr.ParseData(header, header.Length, out frames));
            Assert.Equal(356307042441013UL, mgr.SerialNumber);

            var data = AvlFrame(8, 1, Codec8Record());
            Assert.True(mgr.ParseData(data, data.Length, out frames));
            var frame = Assert.Single(frames);
            Assert.Equal(FrameStatus.OK, frame.Status);
            var rec = Assert.Single(frame.Records);
            Assert.Equal(Time, rec.RTCDate);
            Assert.Equal(52.25, rec.Latitude.Value, 6);
            Assert.Equal(21.5, rec.Longitude.Value, 6);
            // A timestamp whose fifth byte is 0x80 or more (here 0xE2), and an altitude 5 m below sea level.
            var march1 = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            var lateRecord = Codec8Record();
            Array.Copy(BE((long)(march1 - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds, 8), lateRecord, 8);
            Array.Copy(BE(-5, 2), 0, lateRecord, 17, 2);
            data = AvlFrame(8, 1, lateRecord);
            Assert.True(mgr.ParseData(data, data.Length, out frames));
            var lateRec = Assert.Single(Assert.Single(frames).Records);
            Assert.Equal(march1, lateRec.RTCDate);
            Assert.Equal(-5f, lateRec.Altitude);
            // A frame of an unknown codec is passed over and the next one is read.
            var unknownThenKnown = AvlFrame(0x8E, 8, new byte[40]).Concat(data).ToArray();
            new TelFrameMgr().ParseDataDiag(unknownThenKnown, unknownThenKnown.Length, out frames);
            Assert.Equal(FrameStatus.OK, Assert.Single(frames).Status);
            byte[] ack;
            Assert.True(frame.GetConfirmationFrame(out ack));
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, ack);

            var config = TelFrameMgr.GetGPRSConfigFrame("getver");
            var cfgFrame = new TelFrame(0, 0, 0);
            cfgFrame.SetData(config);
            Assert.True(cfgFrame.CheckFrame());
            cfgFrame.Parse();
            Assert.Equal(TelFrame.FrameType.Data0x0C, cfgFrame.FrType);
        }

        [Fact]
        public void Teltonika2021RecordsCommandAndConfirmation()
        {
            // Codec 8E: 2-byte ids and counts, plus a variable-length group (id 256 VIN).
            var r8e = RecordStart();
            r8e.AddRange(BE(239, 2)); r8e.AddRange(BE(3, 2));
            r8e.AddRange(BE(1, 2)); r8e.AddRange(BE(239, 2)); r8e.Add(1);
            r8e.AddRange(BE(0, 2)); r8e.AddRange(BE(0, 2)); r8e.AddRange(BE(0, 2));
            r8e.AddRange(BE(1, 2)); r8e.AddRange(BE(256, 2)); r8e.AddRange(BE(3, 2)); r8e.AddRange(Encoding.ASCII.GetBytes("VIN"));
            // Codec 16: event id 2 bytes, generation type, 1-byte counts, 2-byte ids.
            var r16 = RecordStart();
            r16.AddRange(BE(66, 2)); r16.Add(1); r16.Add(1);
            r16.Add(0); r16.Add(1); r16.AddRange(BE(66, 2)); r16.AddRange(BE(12345, 2)); r16.Add(0); r16.Add(0);

            var stream = Imei("356307042441013")
                .Concat(AvlFrame(8, 1, Codec8Record()))
                .Concat(AvlFrame(0x8E, 1, r8e.ToArray()))
                .Concat(AvlFrame(0x10, 1, r16.ToArray()))
                .Concat(new TeltonikaFrame(0, "getinfo", 1).Buffer).ToArray();

            var parser = new TeltonikaFrameParser();
            List<TeltonikaFrame> frames;
            Assert.True(parser.ParseData(stream, stream.Length, out frames));

            Assert.Equal(new[] { TeltonikaFrame.EFrameType.Header, TeltonikaFrame.EFrameType.Data08, TeltonikaFrame.EFrameType.Data8E, TeltonikaFrame.EFrameType.Data16, TeltonikaFrame.EFrameType.Command12 },
                frames.Select(f => f.FrameType).ToArray());
            Assert.All(frames, f => Assert.Equal(FrameStatus.OK, f.Status));

            var rec8 = frames[1].Records.Single();
            Assert.Equal(Time, rec8.RTCDate);
            Assert.Equal(21.5, rec8.Longitude, 6);
            Assert.Equal(52.25, rec8.Latitude, 6);
            Assert.Equal(9, rec8.SatelitesCount);
            Assert.Equal(239, rec8.RecordCreatingEventIO);
            var voltage = rec8.GetParamValues().Single(v => v.ID == 66);
            Assert.Equal(12.345, voltage.DValue, 6);
            Assert.False(voltage.ValueError);
            Assert.True(rec8.GetParamValues().Single(v => v.ID == 239).BValue);
            Assert.Equal(100000, rec8.GetParamValues().Single(v => v.ID == 16).LValue);

            var rec8e = frames[2].Records.Single();
            Assert.Equal("VIN", Encoding.ASCII.GetString(rec8e.GetParamValues().Single(v => v.ID == 256).VarValue));
            Assert.Equal(1, rec8e.GetParamValues().Single(v => v.ID == 239).LValue);

            var rec16 = frames[3].Records.Single();
            Assert.Equal(66, rec16.RecordCreatingEventIO);
            Assert.Equal(12.345, rec16.GetParamValues().Single(v => v.ID == 66).DValue, 6);

            Assert.Equal("getinfo", frames[4].Commands.CommandsString);

            byte[] ack;
            Assert.True(frames[0].GetConfirmationFrame(out ack));
            Assert.Equal(new byte[] { 1 }, ack);
            Assert.True(frames[1].GetConfirmationFrame(out ack));
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, ack);

            var msgs = ToTelemetricFrameConverter.Convert(frames[1]);
            var msg = Assert.Single(msgs);
            Assert.Equal(356307042441013UL, msg.S_DeviceSN);
            Assert.Contains(msg.S_TelemetricValues, v => v.S_ID == 66 && Math.Abs(v.S_DValue - 12.345) < 1e-6);
            Assert.Contains(msg.S_TelemetricValues, v => v.S_ID == -7 && Math.Abs(v.S_DValue - 52.25) < 1e-6);
        }

        [Fact]
        public void ParameterCatalogueGivesScalingAndBits()
        {
            var cat = TeltonikaParametersInfo.GetInstance();

            var voltage = cat.GetParamInfo(66);
            Assert.Equal("External Voltage", voltage.Name);
            Assert.Equal(2, voltage.BytesCount);
            Assert.Equal(0.001, voltage.Multiplier, 9);
            Assert.NotNull(cat.GetParamInfo((int)ETeltonikaSubtype.FMB640_CAN, 239));
            Assert.Null(cat.GetParamInfo(99999));
            Assert.NotEmpty(cat.GetParamInfoList((int)ETeltonikaSubtype.FMB640));
            var withBits = cat.GetParamInfoList().First(p => p.GetBinaryParamList().Count > 0);
            var bit = withBits.GetBinaryParamList()[0];
            Assert.Same(bit, cat.GetBinaryParamInfo(withBits.ID, bit.Bitmask));
            Assert.Equal(" Second front hydraulic turned on", cat.GetBinaryParamInfo((int)ETeltonikaSubtype.FMB640, 39, 1UL << 47).Name);
            Assert.Equal(" Left joystick moved right", cat.GetBinaryParamInfo((int)ETeltonikaSubtype.FMB640_CAN, 39, 1UL << 55).Name);
            Assert.Equal(" Left joystick moved right", cat.GetBinaryParamInfo(124, 1UL << 55).Name);

            // A battery temperature below zero: raw -10 is -1.0 °C.
            var r = RecordStart();
            r.AddRange(new byte[] { 141, 1, 0, 1, 141 });
            r.AddRange(BE(-10, 2));
            r.AddRange(new byte[] { 0, 0 });
            var f = new TeltonikaFrame(1, AvlFrame(8, 1, r.ToArray()), ETeltonikaSubtype.FMB640);
            Assert.True(f.Parse());
            var temperature = f.Records.Single().GetParamValues().Single(v => v.ID == 141);
            Assert.Equal(-1.0, temperature.DValue, 6);
            Assert.False(temperature.ValueError);
        }
    }
}
