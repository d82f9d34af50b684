using System;

namespace Torlafen.SharedObj
{
    /// <summary>
    /// MMC data read and write preparation. 
    /// </summary>
    public static class DataIntepreter
    {
        /// <summary>
        /// Obtains Int16 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int16 data in buffer</param>
        /// <returns>Int16 value parsed from buffer</returns>
        public static UInt16 AsUInt16(byte[] data, UInt32 start)
        {
            // Big-endian: the first byte is the high byte. For example {0x12,0x34} gives 0x1234.
            return (UInt16)((data[start] << 8) + data[start + 1]);
        }

        /// <summary>
        /// Obtains Int16 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int16 data in buffer, this data is stored in reversed order</param>
        /// <returns>Int16 value parsed from buffer</returns>
        public static UInt16 AsUInt16Rev(byte[] data, UInt32 start)
        {
            // Little-endian: for example {0x34,0x12} gives 0x1234.
            return (UInt16)((data[start + 1] << 8) + data[start]);
        }

        /// <summary>
        /// Obtains Int64 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int64 data in buffer</param>
        /// <returns>Int64 value parsed from buffer</returns>
        public static UInt64 AsUInt64(byte[] data, UInt32 start)
        {
            return ((((((((((((((UInt64)data[start] << 8) + data[start + 1]) << 8) + data[start + 2]) << 8) + data[start + 3]) << 8) + data[start + 4]) << 8) + data[start + 5]) << 8) + data[start + 6]) << 8) + data[start + 7];
        }

        /// <summary>
        /// Obtains Int32 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int32 data in buffer</param>
        /// <returns>Int32 value parsed from buffer</returns>
        public static UInt32 AsUInt32(byte[] data, UInt32 start)
        {
            return (UInt32)((((((UInt32)data[start] << 8) + data[start + 1]) << 8) + data[start + 2]) << 8) + data[start + 3];
        }

        public static Int32 AsInt32(byte[] data, UInt32 start)
        {
            UInt32 temp = AsUInt32(data, start);
            Int32 val;
            
            if (temp > Int32.MaxValue)
            {
                // Turns the unsigned value into its two's-complement value. For example 0xFFFFFFFF
                // gives MinValue + (−1 − MaxValue) − 1 = −1 when arithmetic wraps. The (Int32)
                // cast relies on unchecked arithmetic.
                val = (Int32.MinValue + ((Int32)temp - Int32.MaxValue) - 1);
            }
            else
            {
                val = (Int32)temp;
            }

            return val;
        }

        /// <summary>
        /// Obtains Int32 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int32 data in buffer, this data is stored in reversed order</param>
        /// <returns>Int32 value parsed from buffer</returns>
        public static UInt32 AsUInt32Rev(byte[] data, UInt32 start)
        {
            return (UInt32)((((((UInt32)data[start + 3] << 8) + data[start + 2]) << 8) + data[start + 1]) << 8) + data[start];
        }

        public static Int32 AsInt32Rev(byte[] data, UInt32 start)
        {
            UInt32 temp = AsUInt32Rev(data, start);
            Int32 val;

            if (temp > Int32.MaxValue)
            {
                val = (Int32.MinValue + ((Int32)temp - Int32.MaxValue) - 1);
            }
            else
            {
                val = (Int32)temp;
            }

            return val;
        }

        /// <summary>
        /// Obtain Int16 value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of Int16 data</param>
        /// <returns>Int16 value parsed from buffer</returns>
        public static Int16 AsInt16(byte[] data, UInt32 start)
        {
            UInt16 temp = AsUInt16(data, start);
            Int16 val;

            if (temp > Int16.MaxValue)
            {
                // For example 0xFFFF gives −32768 + (65535−32767) − 1 = −1.
                val = (Int16)(Int16.MinValue + (Int16)(temp - Int16.MaxValue) - 1);
            }
            else
            {
                val = (Int16)temp;
            }

            return val;
        }

        public static long AsLong(byte[] buff, uint start)
        {
            UInt32 high = AsUInt32(buff, start);
            UInt32 low = AsUInt32(buff, start + 4);

            // Reads 8 big-endian bytes as a high word and a low word. A high bit set in the first
            // byte gives a negative long.
            return (((Int64)high) << 32) + low;
        }

        /// <summary>
        /// Obtains 12 bits from data buffer and returns UInt16 value.
        /// </summary>
        /// <param name="buff">Buffer with data from memory card</param>
        /// <param name="start">Start index</param>
        /// <param name="move">Set true when anylize move data, set false when anylize power data</param>
        /// <returns>A UInt value parsed from data buffer</returns>
        public static UInt16 AsUShort12Bits(byte[] buff, UInt32 start, Boolean move)
        {
            byte low, high;

            // Power data keeps the 12-bit value low byte first, with the upper 4 bits in the high
            // nibble of the next byte. Move data keeps the upper 4 bits in the low nibble of the
            // first byte, followed by the low byte.
            if (move == false)
            {
                low = buff[start];
                high =  (byte)((buff[start + 1] & 0xF0) >> 4);
            }
            else
            {
                high = (byte)(buff[start] & 0xF);
                low = buff[start + 1];
            }

            // The result is always in 0..4095. For example, move bytes {0x0A,0xBC} give 0xABC.
            return (UInt16)((high << 8) + low);
        }

        /// <summary>
        /// Obtain float value from data buffer.
        /// </summary>
        /// <param name="data">Buffer with data from memory card</param>
        /// <param name="start">Start index of float data</param>
        /// <returns>Float value parsed from buffer</returns>
        public static float AsFloat(byte[] data, uint start)
        {
            // Uses the machine's byte order, unlike the big-endian integer readers above.
            return BitConverter.ToSingle(data, (int)start);
        }

        public static void ToBuff(byte[] data, uint where, int value)
        {
            // Writes a big-endian value, the mirror of AsUInt32 and AsInt32. The caller must leave
            // room for 4 bytes at where.
            data[where] = (byte)((value >> 24) & 0xFF);
            data[where + 1] = (byte)((value >> 16) & 0xFF);
            data[where + 2] = (byte)((value >> 8) & 0xFF);
            data[where + 3] = (byte)((value) & 0xFF);
        }

        public static void ToBuff(byte[] data, uint where, uint value)
        {
            data[where] = (byte)((value >> 24) & 0xFF);
            data[where + 1] = (byte)((value >> 16) & 0xFF);
            data[where + 2] = (byte)((value >> 8) & 0xFF);
            data[where + 3] = (byte)((value) & 0xFF);
        }

        public static void ToBuff(byte[] data, uint where, long value)
        {
            // Splits the value into two big-endian 32-bit halves, matching AsLong.
            uint high = (uint)(value >> 32);
            uint low = (uint)(value & 0xFFFFFFFF);

            ToBuff(data, where, high);
            ToBuff(data, where + 4, low);
        }

        public static void ToBuff(byte[] data, uint where, ulong value)
        {
            uint high = (uint)(value >> 32 & 0xFFFFFFFF);
            uint low = (uint)(value & 0xFFFFFFFF);

            ToBuff(data, where, high);
            ToBuff(data, where + 4, low);
        }

        public static void ToBuff(byte[] data, uint where, ushort value)
        {
            data[where] = (byte)((value >> 8) & 0xFF);
            data[where + 1] = (byte)((value) & 0xFF);
        }

        /// <summary>
        /// Little-endian writer, the mirror of AsUInt32Rev.
        /// </summary>
        public static void ToBuffRev(byte[] data, uint where, uint value)
        {
            data[where + 3] = (byte)((value >> 24) & 0xFF);
            data[where + 2] = (byte)((value >> 16) & 0xFF);
            data[where + 1] = (byte)((value >> 8) & 0xFF);
            data[where] = (byte)((value) & 0xFF);
        }

        public static void ToBuffRev(byte[] data, uint where, ushort value)
        {
            data[where + 1] = (byte)((value >> 8) & 0xFF);
            data[where ] = (byte)((value) & 0xFF);
        }

        /// <summary>
        /// Bytes that BinaryWriter.Write(string) puts on the stream: the UTF-8 bytes after their
        /// count in 7-bit groups.
        /// </summary>
        public static int SerializedStringLength(string str)
        {
            int strLen = System.Text.Encoding.UTF8.GetByteCount(str);
            int prefixLen = 1;
            for (int v = strLen; v >= 0x80; v >>= 7)
            {
                prefixLen++;
            }
            return prefixLen + strLen;
        }
    }
}
