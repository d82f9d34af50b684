/*
 * Builds ITek frames byte by byte and checks that the frame manager and ITekFrame read them back,
 * including command frames, diagnostic entries and conversion to a telemetric message. Frame wraps
 * any payload, and Header and Data fill the payloads at fixed offsets. In the first test one
 * buffer holds a header and then a data frame: ParseData splits them by their length fields, and
 * the data frame, whose payload carries no serial, gets the serial the header stored in the
 * manager. So the header must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRo.DeviceSharedObj;
using Torlafen.SharedObj;
using Torlafen.SharedObj.ITek;
using Xunit;

namespace Torlafen.Devices.Tests
{
    public class ITekTests
    {
        // '$', type, LE total length, payload, then the XOR byte that makes the whole frame XOR to 0.
        internal static byte[] Frame(byte type, byte[] payload)
        {
            // The length counts the whole frame: 4 header bytes, the payload and the closing check
            // byte. For example, the 28-byte Data payload gives 33.
            var b = new byte[4 + payload.Length + 1];
            b[0] = 0x24;
            b[1] = type;
            // The total is stored low byte first: 33 becomes 33, 0, and 300 would become 44, 1.
            b[2] = (byte)(b.Length % 256);
            b[3] = (byte)(b.Length / 256);
            Array.Copy(payload, 0, b, 4, payload.Length);
            // This runs after the length bytes are written because they fall inside the range the
            // check byte covers.
            b[b.Length - 1] = ITekFrame.CalcCRC(b, 0, b.Length - 1);
            return b;
        }

        internal static byte[] Header(ulong serial)
        {
            // An 11-byte payload: the 8-byte serial at offset 0, a 2-byte value at 8 and one byte
            // at 10. BitConverter writes in host byte order, so these builders expect a
            // little-endian machine.
            var p = new byte[11];
            Array.Copy(BitConverter.GetBytes(serial), 0, p, 0, 8);
            Array.Copy(BitConverter.GetBytes((ushort)0x0102), 0, p, 8, 2);
            p[10] = 3;
            return Frame(0x01, p);
        }

        // Frame number, RTC 2024-03-15 12:34:56, status, lon 21.5, lat 52.25, max speed 80.5,
        // distance 12.345, then param 38 (satellites) = 7.
        internal static byte[] Data(uint frameNr)
        {
            // Offsets: frame number 0 to 3, clock 4 to 9, status 10 to 11, longitude 12, latitude
            // 16, max speed 20, distance 22, then one parameter id and its byte at 26 and 27.
            var p = new byte[28];
            Array.Copy(BitConverter.GetBytes(frameNr), 0, p, 0, 4);
            // The year byte 24 is read back as 2024, as the RecordTime assertion below shows.
            new byte[] { 24, 3, 15, 12, 34, 56 }.CopyTo(p, 4);
            Array.Copy(BitConverter.GetBytes((ushort)0x0009), 0, p, 10, 2);
            // Coordinates are in millionths of a degree: 21500000 reads back as 21.5.
            Array.Copy(BitConverter.GetBytes(21500000), 0, p, 12, 4);
            Array.Copy(BitConverter.GetBytes(52250000), 0, p, 16, 4);
            // Speed is in tenths, so 805 means 80.5; the distance at 47 is in thousandths, so
            // 12345 means 12.345.
            Array.Copy(BitConverter.GetBytes((ushort)805), 0, p, 20, 2);
            Array.Copy(BitConverter.GetBytes(12345u), 0, p, 22, 4);
            p[26] = 38;
            p[27] = 7;
            return Frame(0x02, p);
        }

        [Fact]
        public void HeaderAndDataFrameGiveSerialAndRecord()
        {
            var mgr = new ITekFrameMgr();
            // Both frames are in one buffer, so ParseData has to find where the first ends by its
            // length field.
            var bytes = Header(123456789012345).Concat(Data(17)).ToArray();

            List<ITekFrame> frames;
            mgr.ParseData(bytes, bytes.Length, out frames);

            Assert.Equal(2, frames.Count);
            Assert.Equal(ITekFrame.FrameType.Header, frames[0].FrType);
            Assert.Equal(123456789012345UL, mgr.SerialNumber);

            var data = frames[1];
            Assert.Equal(FrameStatus.OK, data.Status);
            // The data frame's serial is the one from the header frame parsed before it.
            Assert.Equal(123456789012345UL, data.SerialNr);
            Assert.Equal(17u, data.FrameNr);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56, DateTimeKind.Utc), data.RecordTime);
            Assert.Equal(21.5f, data.Record.Longitude.Value, 4);
            Assert.Equal(52.25f, data.Record.Latitude.Value, 4);
            Assert.Equal((byte)7, data.Record.SatelitesCount);

            byte[] ack;
            Assert.True(data.GetConfirmationFrame(out ack));
            // The confirmation for a single data frame equals MFAcceptData with that frame's
            // number, 17, as both arguments.
            Assert.Equal(ITekFrameMgr.MFAcceptData(17, 17), ack);
        }

        [Fact]
        public void CommandFramesAreReadBackAsTheirTypes()
        {
            // Each builder's output is paired with the type it must parse back as. The frames are
            // checked on their own, without a manager.
            var cases = new Dictionary<ITekFrame.FrameType, byte[]>
            {
                { ITekFrame.FrameType.AcceptHeader, ITekFrameMgr.MFAcceptHeader() },
                { ITekFrame.FrameType.AcceptData, ITekFrameMgr.MFAcceptData(1, 5) },
                { ITekFrame.FrameType.StartFirmware, ITekFrameMgr.MFStartFirmware(0x0105, 3) },
                { ITekFrame.FrameType.NextFirmPart, ITekFrameMgr.MFNextFirmPart(2, new byte[] { 1, 2, 3, 4 }, 0, 4) },
                { ITekFrame.FrameType.EndFirmware, ITekFrameMgr.MFEndFirmware(4, ITekFrameMgr.CalcCRC16(new byte[] { 1, 2, 3, 4 })) },
                { ITekFrame.FrameType.GetParamSetings, ITekFrameMgr.MFGetParamSetings(12) },
                { ITekFrame.FrameType.SetParamSetings, ITekFrameMgr.MFSetParamSetings("12=5") },
                { ITekFrame.FrameType.GetPeryfParamSetings, ITekFrameMgr.MFGetPeryfParamSetings(3) },
                { ITekFrame.FrameType.SetPeryfParamSetings, ITekFrameMgr.MFSetPeryfParamSetings("3=1") },
                { ITekFrame.FrameType.TachoRequest, ITekFrameMgr.MFTachoRequest(new byte[] { 9, 9 }) },
                { ITekFrame.FrameType.BOutputSet, ITekFrameMgr.MFBOutputsSet(1, true) },
            };

            foreach (var c in cases)
            {
                var frame = new ITekFrame(c.Value);
                Assert.True(frame.CheckFrame(), c.Key.ToString());
                // Command frames use the same total-length field as Frame above, low byte first.
                Assert.Equal(c.Value.Length, c.Value[2] + c.Value[3] * 256);
                frame.Parse();
                Assert.Equal(c.Key, frame.FrType);
            }
        }

        [Fact]
        public void DiagnosticsTableDescribesRecordParams()
        {
            // The shared diagnostic table is set up before parsing a frame with AddDiagInfo on.
            ITekRecord.Diagnostic.Initialize();
            var mgr = new ITekFrameMgr { AddDiagInfo = true };
            var bytes = Data(3);

            List<ITekFrame> frames;
            mgr.ParseData(bytes, bytes.Length, out frames);
            // DiagPData is keyed by CalcKey of a parameter id with the other two parts 0.
            var diag = frames[0].DiagPData;

            Assert.Equal(FrameStatus.OK, frames[0].Status);
            var sats = diag[ITekRecord.Diagnostic.ParamBase.CalcKey(38, 0, 0)];
            Assert.Equal(7, sats.Value);
            var lon = diag[ITekRecord.Diagnostic.ParamBase.CalcKey((ushort)ITekRecord.Diagnostic.SCATS_Params.Longitude, 0, 0)];
            // Longitude is given as text with six decimals.
            Assert.Equal("21.500000", lon.SValue);
            var frameNr = diag[ITekRecord.Diagnostic.ParamBase.CalcKey((ushort)ITekRecord.Diagnostic.SCATS_Params.PowerVoltage, 0, 0)];
            Assert.Equal(3, frameNr.Value);
        }

        [Fact]
        public void ActualParametersStateFrameIsNotAParseError()
        {
            // 0x83 frames carry parameters from byte 4 and no position fields.
            var bytes = Frame(0x83, new byte[] { 38, 9, 37, 0x10, 0x02 });
            // Parameter 38 with value 9, then parameter 37 with the two bytes 0x10 and 0x02, which
            // is 0x0210 = 528 read low byte first and appears below as speed 52.8.
            var frame = new ITekFrame(bytes);

            Assert.True(frame.CheckFrame());
            frame.Parse();

            Assert.Equal(ITekFrame.FrameType.ActualParametersState, frame.FrType);
            Assert.NotEqual(FrameStatus.ParseError, frame.Status);
            Assert.Equal((byte)9, frame.Record.SatelitesCount);
            Assert.Equal(52.8f, frame.Record.CurrentSpeed.Value, 3);
        }

        [Fact]
        public void FrameToTelemetricMessage()
        {
            var bytes = Data(4);
            List<ITekFrame> frames;
            new ITekFrameMgr().ParseData(bytes, bytes.Length, out frames);

            // The converter emits longitude under id 1004 as a double and parameter 38 under its
            // own id as a long.
            var msg = ToTelemetricFrameConverter.Convert(frames[0]);

            Assert.Equal(Torlafen.DataTypes.DeviceType.ITek, msg.DevType);
            Assert.Equal(4u, msg.S_FrameNr);
            Assert.Contains(msg.S_TelemetricValues, v => v.S_ID == 1004 && Math.Abs(v.S_DValue - 21.5) < 1e-4);
            Assert.Contains(msg.S_TelemetricValues, v => v.S_ID == 38 && v.S_LValue == 7);
        }
    }
}
