/*
 * Writes primitive values into a caller's byte array at a given offset, in the machine's own byte
 * order. Each overload returns how many bytes it wrote, so callers can advance their position.
 * MsgBase.Serialize and MsgList.Serialize use it to write, and System.BitConverter, which reads
 * the same native layout, reads the values back.
 */
using System.Runtime.CompilerServices;
using System.Security;

namespace FentaTo.Communication
{
    public static class BitConverterEx
    {
        /// <summary>
        /// True is stored as 1 and false as 0 in one byte. On the read side, BitConverter.ToBoolean
        /// treats any nonzero byte as true.
        /// </summary>
        public static int GetBytes(bool value, byte[] numArray, int offset)
        {
            numArray[offset] = (byte)(value ? 1 : 0);
            return 1;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(char value, byte[] numArray, int offset)
        {
            // Pinning the array lets the char be stored as its two-byte UTF-16 code unit in one
            // write. The caller must leave room for both bytes from offset on; MsgBase.Serialize
            // keeps 30 spare bytes before each field for this.
            fixed (byte* pbyte = &numArray[offset])
            {
                *(char*)pbyte = value;
            }
            return 2;
        }
        
        public static int GetBytes(byte value, byte[] numArray, int offset)
        {
            numArray[offset] = value;
            return 1;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(short value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(short*)pbyte = value;
            }
            return 2;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(ushort value, byte[] numArray, int offset)
        {
            // The ushort is reinterpreted as a short with the same bits, so 65535 is stored as -1,
            // bytes FF FF, and BitConverter.ToUInt16 reads it back as 65535.
            fixed (byte* pbyte = &numArray[offset])
            {
                *(short*)pbyte = (short)value;
            }
            return 2;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(int value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(int*)pbyte = value;
            }
            return 4;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(uint value, byte[] numArray, int offset)
        {
            // This is the same bit-preserving cast as the ushort overload: 0xFFFFFFFF becomes -1
            // and is stored as four FF bytes.
            fixed (byte* pbyte = &numArray[offset])
            {
                *(int*)pbyte = (int)value;
            }
            return 4;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(long value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(long*)pbyte = value;
            }
            return 8;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(ulong value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(long*)pbyte = (long)value;
            }
            return 8;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(float value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(float*)pbyte = value;
            }
            return 4;
        }

        [SecuritySafeCritical]
        public static unsafe int GetBytes(double value, byte[] numArray, int offset)
        {
            fixed (byte* pbyte = &numArray[offset])
            {
                *(double*)pbyte = value;
            }
            return 8;
        }
    }
}
