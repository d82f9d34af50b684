/*
 * Checks the frame managers of several GPS trackers, each fed one read built by hand in the
 * device's own format, text or binary. Fixed and Ascii build the text frames. Each test then reads
 * the frame type, serial number, time and position back from the parsed frames. Where the device
 * expects a reply, the confirmation frame is built and checked again by the frame class. One test
 * also feeds a frame split over two reads to show the manager joins them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torlafen.SharedObj;
using Torlafen.SharedObj.G626;
using Torlafen.SharedObj.Gosafe;
using Torlafen.SharedObj.GosafePersonal;
using Torlafen.SharedObj.GosafeTK;
using Torlafen.SharedObj.SatDog;
using Torlafen.SharedObj.Stepp;
using Xunit;

namespace Torlafen.Devices.Tests
{
    public class GpsTrackerTests
    {
        static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }

        // Puts each field at its fixed offset in a comma-filled text frame.
        static string Fixed(int length, params object[] offsetsAndFields)
        {
            var chars = Enumerable.Repeat(',', length).ToArray();
            // The arguments alternate between an int offset and a string field. Each field
            // overwrites the commas from its offset on, so with "*HQ" at 0 and the serial at 4,
            // byte 3 stays a comma. A field that runs past length makes CopyTo throw.
            for (int i = 0; i < offsetsAndFields.Length; i += 2)
                ((string)offsetsAndFields[i + 1]).CopyTo(0, chars, (int)offsetsAndFields[i], ((string)offsetsAndFields[i + 1]).Length);
            return new string(chars);
        }

        [Fact]
        public void GosafeTextV1FrameGivesRecord()
        {
            // 117 characters, with the closing "#" as the last one, at offset 116.
            var v1 = Fixed(117, 0, "*HQ", 4, "9000000001", 15, "V1", 18, "123456", 25, "A", 27, "4507.5000", 37, "N",
                39, "01512.3456", 50, "E", 52, "010.00", 59, "090", 63, "150324", 70, "FFFFFFFF", 79, "000",
                82, "0000000001000", 96, "00010002000300040005", 116, "#");
            var mgr = new GosafeFrameMgr();
            List<GosafeFrame> frames;
            mgr.ParseData(Ascii(v1), v1.Length, out frames);

            var frame = Assert.Single(frames);
            Assert.Equal(GosafeFrame.FrameType.V1, frame.FrType);
            Assert.Equal(FrameStatus.OK, frame.Status);
            Assert.Equal(9000000001UL, frame.SerialNr);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), frame.Record.RTCDate);
            Assert.Equal(45.125f, frame.Record.Latitude, 4);
            Assert.Equal(15.20576f, frame.Record.Longitude, 4);

            // An ADX frame with all twelve values: the counter is the twelfth.
            var adx = Ascii("*HQ,9000000001,I5,123456,,,,,,,,,,ADX;FFF00;1;2;3;4;5;6;7;8;9;A;B;C;#");
            Assert.Equal((ushort)12, GosafeRecord.Parse(GosafeFrame.FrameType.AnalogI5, adx, DateTime.UtcNow).Counter);
        }

        [Fact]
        public void GosafeTKHeaderAndDataFrame()
        {
            var mgr = new GosafeTKFrameMgr();
            var header = new byte[] { 0x24, 0x01, 8, 0, 0x01, 0xE2, 0x40, 0 };   // serial 123456
            header[7] = GosafeTKFrame.CalcCRC(header, 0, 7);
            // The third byte, 30, is the frame's own length: 15 bytes here, 14 bytes of values
            // below and the CRC.
            var data = new List<byte> { 0x24, 0x02, 30, 0, 0, 0, 5, 24, 3, 15, 12, 34, 56, 0, 9 };
            data.AddRange(TeltonikaTests.BE(21500000, 4));
            data.AddRange(TeltonikaTests.BE(52250000, 4));
            data.AddRange(TeltonikaTests.BE(805, 2));
            data.AddRange(TeltonikaTests.BE(12345, 4));
            data.Add(GosafeTKFrame.CalcCRC(data.ToArray(), 0, data.Count));
            var bytes = header.Concat(data).ToArray();

            List<GosafeTKFrame> frames;
            mgr.ParseData(bytes, bytes.Length, out frames);

            Assert.Equal(2, frames.Count);
            Assert.Equal(123456UL, mgr.SerialNumber);
            var rec = frames[1].Record;
            Assert.Equal(FrameStatus.OK, frames[1].Status);
            Assert.Equal(5u, frames[1].FrameNr);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56, DateTimeKind.Utc), rec.RTCDate);
            Assert.Equal(52.25f, rec.Latitude.Value, 4);
            Assert.Equal(21.5f, rec.Longitude.Value, 4);

            byte[] ack;
            Assert.True(frames[1].GetConfirmationFrame(out ack));
            var ackFrame = new GosafeTKFrame();
            ackFrame.SetData(ack);
            Assert.True(ackFrame.CheckFrame());
            // The confirmation frame must equal what the manager builds to accept frame number 5.
            Assert.Equal(mgr.MFAcceptData(5), ack);

            // A frame and the first byte of the next one; the rest comes in the next read.
            var frameAndStart = data.Concat(new byte[] { 0x24 }).ToArray();
            mgr.ParseData(frameAndStart, frameAndStart.Length, out frames);
            var rest = data.Skip(1).ToArray();
            // The held first byte and this remainder make up the frame again, so the second read
            // gives exactly one frame.
            mgr.ParseData(rest, rest.Length, out frames);
            Assert.Equal(5u, Assert.Single(frames).FrameNr);
        }

        [Fact]
        public void GosafePersonalBinaryFrame()
        {
            var b = new byte[32];
            b[0] = (byte)'$';
            new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90 }.CopyTo(b, 1);           // serial 1234567890
            new byte[] { 0x12, 0x34, 0x56, 0x15, 0x03, 0x24 }.CopyTo(b, 6);     // 12:34:56 15-03-24
            new byte[] { 0x45, 0x07, 0x50, 0x00 }.CopyTo(b, 12);                // 45 deg 07.5000 min
            new byte[] { 0x01, 0x51, 0x23, 0x45, 0x6E }.CopyTo(b, 17);          // 015 deg 12.3456 min, valid N E
            new byte[] { 0x01, 0x00, 0x90 }.CopyTo(b, 22);                      // 010 knots, 090 deg
            var mgr = new GosafePerFrameMgr();
            List<GosafePerFrame> frames;
            mgr.ParseData(b, b.Length, out frames);

            var frame = Assert.Single(frames);
            Assert.Equal(GosafePerFrame.FrameType.Bin01, frame.FrType);
            Assert.Equal(1234567890UL, frame.SerialNr);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), frame.Record.RTCDate);
            Assert.Equal(45.125f, frame.Record.Latitude, 4);
            Assert.Equal(15.20576f, frame.Record.Longitude, 4);
            Assert.Equal((ushort)90, frame.Record.Direction);
        }

        [Fact]
        public void G626HeaderAndGpsFrame()
        {
            // One read holds two frames, each ending in "#": the header frame first, then the GPS
            // frame from the same device.
            var text = "*GS06,356307042441013#*GS06,356307042441013,GPS:123456;A;N45.125;E15.5;60;90;150324;0;100;0;0;12345#";
            var mgr = new G626FrameMgr();
            List<G626Frame> frames;
            mgr.ParseData(Ascii(text), text.Length, out frames);

            Assert.Equal(2, frames.Count);
            Assert.Equal(G626Frame.FrameType.Header, frames[0].FrType);
            var gps = frames[1];
            Assert.Equal(G626Frame.FrameType.TXTGps, gps.FrType);
            Assert.Equal(356307042441013UL, gps.SerialNr);
            Assert.Equal(45.125f, gps.Record.Latitude, 4);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), gps.Record.RTCDate);
        }

        [Fact]
        public void SatDogHeaderAndConfirmation()
        {
            var b = new byte[33];
            b[0] = 0x44; b[1] = 3; b[2] = 28; b[3] = 0x01;
            Ascii("12345678").CopyTo(b, 14);
            // The Fletcher-16 checksum over the first 31 bytes fills the last two bytes.
            SatDogFrame.CRCFletcher16(b, 0, 31, out b[31], out b[32]);
            var mgr = new SatDogFrameMgr();
            List<SatDogFrame> frames;
            Assert.True(mgr.ParseData(b, b.Length, out frames));

            var frame = Assert.Single(frames);
            Assert.Equal(SatDogFrame.FrameType.Header, frame.FrType);
            // The serial comes from the ASCII digits written at offset 14.
            Assert.Equal(12345678UL, mgr.SerialNumber);
            byte[] ack;
            Assert.True(frame.GetConfirmationFrame(out ack));
            var ackFrame = new SatDogFrame();
            ackFrame.SetData(ack);
            Assert.True(ackFrame.CheckFrame());
            Assert.Equal(0x83, ack[1]);
        }

        [Fact]
        public void SteppDeviceNameThenRecordLine()
        {
            var text = "$DeviceName=STEPP-XX1234\r\n$1;15.03.2024;12:34:56;1;45.1250;15.5000;10.0;10000000\n";
            var mgr = new SteppFrameMgr();
            List<SteppFrame> frames;
            // The device-name line gives no frame of its own; it sets the serial, 1234, for the
            // record line that follows.
            Assert.True(mgr.ParseData(Ascii(text), text.Length, out frames));

            var frame = Assert.Single(frames);
            Assert.Equal(FrameStatus.OK, frame.Status);
            Assert.Equal(1234UL, frame.SerialNr);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), frame.Record.RTCDate);
            Assert.Equal(45.125f, frame.Record.Latitude, 4);
            // The test expects the 10.0 speed field to read as 36.
            Assert.Equal(36f, frame.Record.Speed, 3);
        }
    }
}
