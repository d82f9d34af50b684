/*
 * Byte-level helpers: a table-driven CRC-16 over the reflected polynomial 0xA001, seeded with zero
 * or with the Modbus 0xFFFF; a growable buffer that appends at the end and discards from the
 * front; and a locked counter that hands out sequential IDs.
 */
using System;

namespace ElteRo.DeviceSharedObj
{
    public static class CrcCalc
    {
        /// <summary>
        /// Built on the first CalcCRC16 call and reused by every later one.
        /// </summary>
        private static UInt16[] CRC16Tab;

        private static void InitCRC16Tab()
        {
            CRC16Tab = new ushort[256];
            // The counter is UInt16 because a byte would wrap at 255 and never reach 256. Each
            // entry is the CRC of one byte value after eight shift-and-xor steps.
            for (UInt16 c = 0; c < CRC16Tab.Length; c++)
            {
                UInt16 crc = 0;
                UInt16 data = c;
                for (byte j = 0; j < 8; j++)
                {
                    if (((crc ^ data) & 1) > 0) crc = (UInt16)((crc >> 1) ^ 0xA001);
                    else crc = (UInt16)(crc >> 1);
                    data >>= 1;
                }
                CRC16Tab[c] = crc;
            }
        }

        public static UInt16 CalcCRC16(byte[] bytes, int startIndex, int length)
        {
            return CalcCRC16(bytes, startIndex, length, 0);
        }

        public static UInt16 CalcCRC16Modbus(byte[] bytes, int startIndex, int length)
        {
            return CalcCRC16(bytes, startIndex, length, 0xffff);
        }

        public static UInt16 CalcCRC16(byte[] bytes, int startIndex, int length, UInt16 initialValue)
        {
            if (CRC16Tab == null) InitCRC16Tab();
            UInt16 crc = initialValue;
            // Covers bytes[startIndex] through bytes[startIndex + length - 1], so a length of zero
            // returns the seed unchanged. The low byte of crc xor the input byte selects the table
            // entry.
            for (int i = startIndex; i < startIndex + length; i++)
            {
                byte tableIndex = (byte)(crc ^ bytes[i]);
                crc = (UInt16)((crc >> 8) ^ CRC16Tab[tableIndex]);
            }
            return crc;
        }
    }

    class FrameBuffer
    {
        private const int InitialSize = 8192;
        /// <summary>
        /// Valid data is Buff[0..Length); bytes beyond Length are left over and are not read.
        /// </summary>
        private Byte[] Buff = new byte[InitialSize];

        public int Length { get; private set; }

        public void AddData(byte[] data, int index, int bytesCount)
        {
            if (Buff.Length - Length < bytesCount)
            {
                // Grows to 1.5 times the needed size, e.g. Length 8000 plus 500 new bytes gives
                // 12750.
                Array.Resize(ref Buff, (int) ((Length + bytesCount)*1.5));
            }

            Array.Copy(data, index, Buff, Length, bytesCount);
            Length += bytesCount;
        }

        public void RemoveData(int bytesCount)
        {
            if (bytesCount <= 0) return;
            if (bytesCount >= Length)
            {
                Length = 0;
                return;
            }

            // Shifts the remaining bytes to the front so the oldest kept byte is at index 0.
            Array.Copy(Buff, bytesCount, Buff, 0, Length - bytesCount);
            Length -= bytesCount;
        }

        public Byte GetByte(int index)
        {
            if (index >= Length)
                throw new IndexOutOfRangeException(string.Format("Buff length: {0}; Index: {1}", Length, index));
            return Buff[index];
        }

        public Byte[] GetBytes(int index, int count)
        {
            if (count > Length - index)
                throw new IndexOutOfRangeException(string.Format("Buff length: {0}; Index: {1}; Count: {2}", Length, index, count));
            var res = new byte[count];
            Array.Copy(Buff, index, res, 0, count);
            return res;
        }
    }

    public static class IDCreator
    {
        private static UInt32 ID = 1;
        private static object Locker = new object();

        public static UInt32 GetID()
        {
            lock (Locker) return ID++;
        }
    }
}
