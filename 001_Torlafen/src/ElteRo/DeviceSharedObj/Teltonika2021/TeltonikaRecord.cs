using System;
using System.Collections.Generic;
using Torlafen.SharedObj;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    /// <summary>
    /// One AVL record of a codec 8, 8E or 16 data frame. All fields are big-endian:
    /// timestamp (8, ms since 1970 UTC), priority (1), GPS element (15: longitude 4, latitude 4,
    /// both signed times 10^7, altitude 2, angle 2, satellites 1, speed 2), then the I/O element.
    /// I/O element: codec 8 - event id 1, total 1, then for 1/2/4/8-byte values a count (1) and
    /// pairs of id (1) and value; codec 8E - ids and counts 2 bytes each, and after the 8-byte
    /// group a group of variable values (count 2, id 2, length 2, bytes); codec 16 - event id 2,
    /// generation type 1, counts 1 byte, ids 2 bytes.
    /// </summary>
    public class TeltonikaRecord
    {
        private enum ECodec { Codec08, Codec8E, Codec16 }

        public DateTime CreateTime { get; private set; }
        public DateTime RTCDate { get; private set; }
        public byte Priority { get; private set; }
        public double Longitude { get; private set; }
        public double Latitude { get; private set; }
        public short Altitude { get; private set; }
        public ushort Direction { get; private set; }
        public byte SatelitesCount { get; private set; }
        public ushort SpeedGPS { get; private set; }
        public int RecordCreatingEventIO { get; private set; }
        /// <summary>
        /// Codec 16 only: the record generation type.
        /// </summary>
        public byte GenerationType { get; private set; }

        private readonly List<ParamValue> ParamValues = new List<ParamValue>();

        private TeltonikaRecord(DateTime created)
        {
            CreateTime = created;
        }

        public IEnumerable<ParamValue> GetParamValues()
        {
            return ParamValues;
        }

        public static TeltonikaRecord Parse08(byte[] buf, ref int pos, DateTime created, TeltonikaDiagnostic diag, ETeltonikaSubtype subtype)
        {
            return Parse(buf, ref pos, created, diag, subtype, ECodec.Codec08);
        }

        public static TeltonikaRecord Parse8E(byte[] buf, ref int pos, DateTime created, TeltonikaDiagnostic diag, ETeltonikaSubtype subtype)
        {
            return Parse(buf, ref pos, created, diag, subtype, ECodec.Codec8E);
        }

        public static TeltonikaRecord Parse16(byte[] buf, ref int pos, DateTime created, TeltonikaDiagnostic diag, ETeltonikaSubtype subtype)
        {
            return Parse(buf, ref pos, created, diag, subtype, ECodec.Codec16);
        }

        /// <summary>
        /// Reading past the buffer throws; the frame turns that into ParseError.
        /// </summary>
        private static TeltonikaRecord Parse(byte[] buf, ref int pos, DateTime created, TeltonikaDiagnostic diag, ETeltonikaSubtype subtype, ECodec codec)
        {
            var rec = new TeltonikaRecord(created);

            long ms = BitConverterEx.ToInt64(buf, pos);
            rec.RTCDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms);
            rec.Priority = buf[pos + 8];
            pos += 9;

            rec.Longitude = BitConverterEx.ToInt32(buf, pos) / 10000000.0;
            rec.Latitude = BitConverterEx.ToInt32(buf, pos + 4) / 10000000.0;
            rec.Altitude = BitConverterEx.ToInt16(buf, pos + 8);
            rec.Direction = BitConverterEx.ToUInt16(buf, pos + 10);
            rec.SatelitesCount = buf[pos + 12];
            rec.SpeedGPS = BitConverterEx.ToUInt16(buf, pos + 13);
            pos += 15;

            // Event id and total count; the total only repeats the sum of the group counts.
            if (codec == ECodec.Codec08)
            {
                rec.RecordCreatingEventIO = buf[pos];
                pos += 2;
            }
            else if (codec == ECodec.Codec8E)
            {
                rec.RecordCreatingEventIO = BitConverterEx.ToUInt16(buf, pos);
                pos += 4;
            }
            else
            {
                rec.RecordCreatingEventIO = BitConverterEx.ToUInt16(buf, pos);
                rec.GenerationType = buf[pos + 2];
                pos += 4;
            }

            int idSize = codec == ECodec.Codec08 ? 1 : 2;
            int countSize = codec == ECodec.Codec8E ? 2 : 1;
            foreach (int valueSize in new[] { 1, 2, 4, 8 })
            {
                int count = ReadNumber(buf, ref pos, countSize);
                for (int i = 0; i < count; i++)
                {
                    diag?.ParamIDStartIndexes.Add(pos);
                    int id = ReadNumber(buf, ref pos, idSize);
                    rec.AddValue(buf, pos, id, valueSize, subtype);
                    pos += valueSize;
                }
            }

            if (codec == ECodec.Codec8E)
            {
                int count = ReadNumber(buf, ref pos, 2);
                for (int i = 0; i < count; i++)
                {
                    diag?.ParamIDStartIndexes.Add(pos);
                    int id = ReadNumber(buf, ref pos, 2);
                    int len = ReadNumber(buf, ref pos, 2);
                    rec.AddValue(buf, pos, id, len, subtype);
                    pos += len;
                }
            }

            return rec;
        }

        private static int ReadNumber(byte[] buf, ref int pos, int size)
        {
            int val = size == 1 ? buf[pos] : BitConverterEx.ToUInt16(buf, pos);
            pos += size;
            return val;
        }

        private void AddValue(byte[] buf, int pos, int id, int size, ETeltonikaSubtype subtype)
        {
            if (pos + size > buf.Length)
                throw new ArgumentOutOfRangeException("pos", "Record data exceeds buffer length");

            var val = new ParamValue() { ID = id, VarValue = new byte[size] };
            Array.Copy(buf, pos, val.VarValue, 0, size);

            var info = TeltonikaParametersInfo.GetInstance().GetParamInfo((int)subtype, id);
            bool numeric = size <= 8 && (info == null || info.SignType != ESignType.Variable);
            if (numeric)
            {
                ulong raw = 0;
                for (int i = 0; i < size; i++)
                    raw = (raw << 8) | buf[pos + i];

                if (info != null && info.SignType == ESignType.Signed && size < 8)
                {
                    // Sign extension from the field width, e.g. 2-byte 0xFFFE gives -2.
                    int shift = 64 - size * 8;
                    val.LValue = ((long)(raw << shift)) >> shift;
                }
                else
                    val.LValue = (long)raw;

                double multiplier = info == null ? 1.0 : info.Multiplier;
                val.DValue = val.LValue * multiplier;
                val.BValue = val.LValue != 0;
                if (info != null)
                    val.ValueError = val.LValue < info.MinValue || val.LValue > info.MaxValue;
            }

            ParamValues.Add(val);
        }
    }
}
