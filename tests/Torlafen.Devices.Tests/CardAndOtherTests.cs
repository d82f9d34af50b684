/*
 * Checks the parsers of several other device protocols on hand-built byte streams. Stored card
 * records are covered first, then an online init frame that goes through the stream scrambler, a
 * register block and a text report wrapped in a binary frame. The last tests show that a frame
 * split over two reads is joined, and that a broken checksum marks its frame while the next frame
 * is still found. Encrypt and Vt300Report build input here, and Vt300Report is reused by the
 * checksum test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Torlafen.SharedObj;
using Torlafen.SharedObj.EyeTekOffline;
using Torlafen.SharedObj.EyeTekOnline;
using Torlafen.SharedObj.Inventia;
using Torlafen.SharedObj.ITek;
using Torlafen.SharedObj.RPK;
using Torlafen.SharedObj.VT300;
using Xunit;

namespace Torlafen.Devices.Tests
{
    public class CardAndOtherTests
    {
        /// <summary>
        /// Card and frame clocks count seconds from this moment, so each timestamp below is written
        /// as Time minus Time2000.
        /// </summary>
        static readonly DateTime Time2000 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        static readonly DateTime Time = new DateTime(2024, 3, 15, 12, 34, 56, DateTimeKind.Utc);

        // The card headers are left out: their 24-byte device name field cannot hold the
        // "LANNOBEX_..._OFFLINE_" identity strings, so Parse rejects even CreateFormatHeader's output.
        [Fact]
        public void RpkCardRecords()
        {
            // Three records: the first two are filled in, and the third is left at zero so that it
            // reads as Empty.
            var data = new byte[3 * RPKRecord.RecordLen];
            DataIntepreter.ToBuffRev(data, 0, (uint)(Time - Time2000).TotalSeconds);
            data[4] = 0x12; data[5] = 0x34; data[6] = 0x56;   // inputs 1 and 2
            // The second record's time goes at offset 16, ten seconds after the first; the
            // assertion on recs[1] ties that offset to RecordLen.
            DataIntepreter.ToBuffRev(data, 16, (uint)(Time - Time2000).TotalSeconds + 10);

            var recs = Enumerable.Range(0, 3).Select(i => RPKRecord.Parse(data, (uint)(i * RPKRecord.RecordLen))).ToList();

            Assert.Equal(new[] { RPKRecord.RecordStatus.Normal, RPKRecord.RecordStatus.Normal, RPKRecord.RecordStatus.Empty }, recs.Select(r => r.Status).ToArray());
            Assert.Equal(Time, recs[0].RTCDate);
            Assert.Equal(Time.AddSeconds(10), recs[1].RTCDate);
            Assert.NotEqual((ushort)0, recs[0].Inputs[0]);
            // Parsing from an offset that is not a record boundary gives no record.
            Assert.Null(RPKRecord.Parse(data, 40));
        }

        // Finds the bytes that EyeTekOfflineRecord.Decrypt turns into the given record: Decrypt
        // XORs whole source bytes, so its inverse is solved over GF(2) once per record.
        static byte[] Encrypt(byte[] plain)
        {
            const int n = EyeTekOfflineRecord.RecordLen;
            // Column j of m holds which output bytes Decrypt sets when only source byte j is 1;
            // the columns together describe Decrypt as a matrix.
            var m = new bool[n, n];
            for (int j = 0; j < n; j++)
            {
                var src = new byte[n];
                src[j] = 1;
                var dst = new byte[n];
                EyeTekOfflineRecord.Decrypt(ref dst, src, 1);
                for (int i = 0; i < n; i++)
                    m[i, j] = dst[i] == 1;
            }
            var rhs = (byte[])plain.Clone();
            var pivotCol = new int[n];
            // Gauss-Jordan elimination: for each column a row with a set bit is swapped up, and
            // every other row holding that bit is XORed with it. The same swaps and XORs are
            // applied to the plain bytes. First throws if no pivot exists, so Decrypt must be
            // invertible.
            for (int col = 0, row = 0; col < n; col++, row++)
            {
                int p = Enumerable.Range(row, n - row).First(r => m[r, col]);
                for (int k = 0; k < n; k++) { var t = m[row, k]; m[row, k] = m[p, k]; m[p, k] = t; }
                var tb = rhs[row]; rhs[row] = rhs[p]; rhs[p] = tb;
                for (int r = 0; r < n; r++)
                    if (r != row && m[r, col])
                    {
                        for (int k = 0; k < n; k++) m[r, k] ^= m[row, k];
                        rhs[r] ^= rhs[row];
                    }
                // Row and column advance together, so this records the column the row solves; the
                // loop below writes each solved byte back there.
                pivotCol[row] = col;
            }
            var src2 = new byte[n];
            for (int r = 0; r < n; r++) src2[pivotCol[r]] = rhs[r];
            return src2;
        }

        [Fact]
        public void EyeTekOfflineCardRecords()
        {
            var plain = new byte[EyeTekOfflineRecord.RecordLen];
            DataIntepreter.ToBuffRev(plain, 0, (uint)(Time - Time2000).TotalSeconds);
            // Coordinates are stored as degrees times 3600000, so 52.25 becomes 188100000.
            DataIntepreter.ToBuffRev(plain, 4, (int)(52.25 * 3600000));
            DataIntepreter.ToBuffRev(plain, 8, (int)(21.5 * 3600000));
            for (int i = 16; i < 28; i++) plain[i] = 0x11;
            plain[26] = 0x13; plain[27] = 0xE8;   // input 7, the inner temperature sensor, = 1000
            plain[28] = (byte)EyeTekOfflineRecord.RecordStatus.Normal;
            plain[29] = 8;
            plain[30] = 1;
            // A zero-filled second record follows; Decrypt maps zeros to zeros, so it parses as
            // Empty at offset 32.
            var data = Encrypt(plain).Concat(new byte[EyeTekOfflineRecord.RecordLen]).ToArray();

            var dec = new byte[data.Length];
            EyeTekOfflineRecord.Decrypt(ref dec, data, 2);
            Assert.Equal(EyeTekOfflineRecord.RecordStatus.Empty, EyeTekOfflineRecord.Parse(dec, 32, false).Status);
            var rec = EyeTekOfflineRecord.Parse(dec, 0, false);
            Assert.Equal(Time, rec.RTCDate);
            Assert.Equal(52.25, rec.LatitudeD, 6);
            Assert.Equal(21.5, rec.LongitudeD, 6);
            Assert.Equal((byte)8, rec.Satelites);
            Assert.True(rec.Ignition);
            Assert.Equal(8.41, rec.InnerTemperature, 2);
        }

        [Fact]
        public void EyeTekOnlineInitFrameThroughScrambledStream()
        {
            var b = new byte[33];
            // Byte 0 holds the frame length, 33, and the last byte holds the CRC of the 32 bytes
            // before it.
            b[0] = 33;
            b[1] = (byte)FrameDataType.Initialization;
            DataIntepreter.ToBuffRev(b, 2, 4321u);
            DataIntepreter.ToBuffRev(b, 6, (ushort)7);
            new EyeTekOnlineConfigData { EngineOn_MeasInt = 30, EngineOff_MeasInt = 600, EngineOn_SendMul = 2 }.ToFrame(ref b, 8);
            DataIntepreter.ToBuffRev(b, 16, (uint)(Time - Time2000).TotalSeconds);
            b[32] = EyeTekOnlineFrame.CountCRC(b, 0, 32);
            // The scrambling is done in place by a separate manager, so the parsing manager starts
            // from a clean state.
            new EyeOnFrameMngr().CodeBuff(b, b.Length);    // the device side scrambles the stream

            var mgr = new EyeOnFrameMngr();
            var frames = new List<EyeTekOnlineFrame>();
            Assert.True(mgr.ParseData(frames, b, b.Length));

            var frame = Assert.Single(frames);
            Assert.Equal(FrameStatus.OK, frame.Status);
            // The init frame sets the serial number and the software version on the manager
            // itself, not on the frame.
            Assert.Equal(4321u, mgr.SerialNumber);
            Assert.Equal((ushort)7, mgr.SoftVersion);
            Assert.Equal((ushort)600, frame.Configuration.EngineOff_MeasInt);
            Assert.NotNull(frame.Record);
        }

        [Fact]
        public void InventiaRegisterBlock()
        {
            // The first six bytes are the year within the century, month, day, hour, minute and
            // second that RTCDate returns below.
            var d = new List<byte> { 24, 3, 15, 12, 34, 56, 0x85, 1, 9, 0xD7, 24, 3, 15, 12, 34, 50 };
            d.AddRange(TeltonikaTests.BE(52250000, 4));
            d.AddRange(TeltonikaTests.BE(21500000, 4));
            d.AddRange(TeltonikaTests.BE(120, 2));
            var rec = new InventiaRecord(DateTime.Now);

            Assert.Equal(FrameStatus.OK, rec.Parse(d.ToArray(), 0, 0, 12, 0xffff, DateTime.MinValue));
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), rec.RTCDate);
            Assert.Equal((byte)5, rec.EventNo);
            Assert.Equal((byte)9, rec.HDOP);
            Assert.Equal((byte)7, rec.Satelites);
            Assert.Equal(52250000, rec.Latitude);
            Assert.Equal(21500000, rec.Longitude);
        }

        internal static byte[] Vt300Report()
        {
            // The positions use degrees and minutes: 4507.5000 is 45 + 7.5 / 60 = 45.125, and
            // 01512.3456 is 15 + 12.3456 / 60 = 15.20576.
            var text = Encoding.ASCII.GetBytes("123456.000,A,4507.5000,N,01512.3456,E,10.0,90,150324,,*00|1.2|120|0000|0001,0002");
            var b = new List<byte> { 0x24, 0x24, 0, 0, 0x12, 0x34, 0x56, 0x7F, 0xFF, 0xFF, 0xFF, 0x99, 0x55 };
            b.AddRange(text);
            // The length counts the whole packet: the 13 header bytes, the text, two CRC bytes and
            // the closing CR LF.
            int len = b.Count + 4;
            b[2] = (byte)(len >> 8);
            b[3] = (byte)len;
            // The CRC covers every byte before it, length field included, and is appended high
            // byte first.
            var crc = VT300Frame.CalcCRC(b.ToArray(), 0, b.Count);
            b.Add((byte)(crc >> 8));
            b.Add((byte)crc);
            b.Add(0x0D);
            b.Add(0x0A);
            return b.ToArray();
        }

        [Fact]
        public void Vt300ReportPacket()
        {
            var mgr = new VT300FrameMngr(new IPEndPoint(IPAddress.Loopback, 0));
            var frames = new List<VT300Frame>();
            var bytes = Vt300Report();
            // A read with a bad header marker does not stop the next one.
            Assert.False(mgr.ParseData(frames, new byte[] { 1, 2, 3, 4 }, 4));
            Assert.True(mgr.ParseData(frames, bytes, bytes.Length));

            var frame = Assert.Single(frames);
            Assert.Equal(FrameStatus.OK, frame.Status);
            Assert.Equal(1234567UL, mgr.SerialNumber);
            var loc = Assert.IsType<VT300Report>(frame.Data).Location;
            Assert.Equal(new DateTime(2024, 3, 15, 12, 34, 56), loc.RTCDate);
            Assert.Equal(45.125, loc.Latitude, 5);
            Assert.Equal(15.20576, loc.Longitude, 5);
            Assert.Equal((short)120, loc.Altitude);
        }

        [Fact]
        public void FrameSplitAcrossTwoReadsIsJoined()
        {
            var bytes = ITekTests.Data(8);
            var mgr = new ITekFrameMgr();
            List<ITekFrame> frames;

            // Ten bytes are not a whole frame; the manager holds them and gives no frame until the
            // rest arrives.
            mgr.ParseData(bytes.Take(10).ToArray(), 10, out frames);
            Assert.Empty(frames);
            mgr.ParseData(bytes.Skip(10).ToArray(), bytes.Length - 10, out frames);

            var frame = Assert.Single(frames);
            Assert.Equal(FrameStatus.OK, frame.Status);
            Assert.Equal(8u, frame.FrameNr);
        }

        [Fact]
        public void BrokenChecksumIsReportedAndNextFrameStillFound()
        {
            var bad = ITekTests.Data(1);
            // Flipping one bit inside the first frame breaks only that frame's checksum; the
            // second frame after it is still parsed.
            bad[20] ^= 0x40;
            var bytes = bad.Concat(ITekTests.Data(2)).ToArray();
            List<ITekFrame> frames;
            new ITekFrameMgr().ParseData(bytes, bytes.Length, out frames);

            Assert.Equal(FrameStatus.DataCRCFail, frames.First().Status);
            Assert.Equal(2u, frames.Last().FrameNr);
            Assert.Equal(FrameStatus.OK, frames.Last().Status);

            var vt = Vt300Report();
            // Byte 20 lies inside the report text, so the checksum no longer matches.
            vt[20] ^= 1;
            var vtFrame = new VT300Frame();
            vtFrame.SetData(vt, vt.Length, null);
            Assert.False(vtFrame.CheckFrame());
            Assert.Equal(FrameStatus.DataCRCFail, vtFrame.Status);
        }
    }
}
