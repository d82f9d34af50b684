/*
 * Converts between byte arrays and primitive values with a caller-chosen byte order, as a thin
 * layer over System.BitConverter. The readers that take an EByteOrder copy and reverse the needed
 * bytes through ToReverse before handing them to BitConverter when BigEndian is requested. The
 * writers take BitConverter's array and reverse it in place. Overloads without an EByteOrder
 * argument forward to the BigEndian form, except the Boolean and char ones, which go straight to
 * BitConverter in the host's order. No state is kept, so calls may come in any order.
 */
using System;

namespace Torlafen.SharedObj
{
    public static class BitConverterEx
    {
        /// <summary>
        /// Only BigEndian changes behaviour; LittleEndian hands the bytes to BitConverter
        /// untouched, so they are read or written in the host's native order.
        /// </summary>
        public enum EByteOrder
        {
            LittleEndian,
            BigEndian
        };
        /// <summary>
        /// One byte, so byte order does not matter; BitConverter returns true for any non-zero byte
        /// at startIndex.
        /// </summary>
        public static Boolean ToBoolean( byte[] value, int startIndex ) 
        {
            return BitConverter.ToBoolean( value, startIndex );
        }
        /// <summary>
        /// Reads two bytes in host order with no EByteOrder option, unlike the numeric readers
        /// below.
        /// </summary>
        public static char ToChar( byte[] value, int startIndex )
        {
            return BitConverter.ToChar( value, startIndex );
        }
        /// <summary>
        /// Reversal works on a private copy of the eight bytes, so the caller's array is left
        /// unchanged; e.g. big-endian 3F F0 00 00 00 00 00 00 is reversed to 00 00 00 00 00 00 F0
        /// 3F, which a little-endian host reads as 1.0.
        /// </summary>
        public static double ToDouble( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 8 );
            return BitConverter.ToDouble( value, startIndex );
        }
        public static float ToSingle( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 4 );
            return BitConverter.ToSingle( value, startIndex );
        }
        /// <summary>
        /// Example: bytes 01 02 at startIndex with BigEndian are copied and reversed to 02 01,
        /// which BitConverter on a little-endian host reads as 0x0102 = 258.
        /// </summary>
        public static UInt16 ToUInt16( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 2 );
            return BitConverter.ToUInt16( value, startIndex );
        }
        public static Int16 ToInt16( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 2 );
            return BitConverter.ToInt16( value, startIndex );
        }
        public static UInt32 ToUInt32( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 4 );
            return BitConverter.ToUInt32( value, startIndex );
        }
        public static Int32 ToInt32( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 4 );
            return BitConverter.ToInt32( value, startIndex );
        }
        public static UInt64 ToUInt64( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 8 );
            return BitConverter.ToUInt64( value, startIndex );
        }
        /// <summary>
        /// If fewer than eight bytes remain after startIndex, Array.Copy in ToReverse throws for
        /// BigEndian, and BitConverter throws for LittleEndian.
        /// </summary>
        public static Int64 ToInt64( byte[] value, int startIndex, EByteOrder byteOrder )
        {
            if ( byteOrder == EByteOrder.BigEndian )
                ToReverse( ref value, ref startIndex, 8 );
            return BitConverter.ToInt64( value, startIndex );
        }

        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static double ToDouble( byte[] value, int startIndex ) 
        {
            // Forwarding to the BigEndian overload means a value written by GetBytes(double) reads
            // back unchanged through this method; the same pairing holds for every type below.
            return ToDouble( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static float ToSingle( byte[] value, int startIndex )
        {
            return ToSingle( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static UInt16 ToUInt16( byte[] value, int startIndex )
        {
            return ToUInt16( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static Int16 ToInt16( byte[] value, int startIndex )
        {
            return ToInt16( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static UInt32 ToUInt32( byte[] value, int startIndex )
        {
            return ToUInt32( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static Int32 ToInt32( byte[] value, int startIndex )
        {
            return ToInt32( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static UInt64 ToUInt64( byte[] value, int startIndex )
        {
            return ToUInt64( value, startIndex, EByteOrder.BigEndian );
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static Int64 ToInt64( byte[] value, int startIndex )
        {
            return ToInt64( value, startIndex, EByteOrder.BigEndian );
        }

        //To Byte Arrage
        public static byte[] GetBytes( Boolean value )
        {
            // BitConverter returns a single byte here, so no byte-order parameter is offered.
            return BitConverter.GetBytes( value );
        }
        public static byte[] GetBytes( char value )
        {
            // Two bytes in host order; pair it with ToChar, which reads the same order.
            return BitConverter.GetBytes( value );
        }
        public static byte[] GetBytes( double value, EByteOrder byteOrder )
        {
            // BitConverter.GetBytes allocates a fresh array, so reversing it in place touches no
            // other data; e.g. 1.0 gives 00 00 00 00 00 00 F0 3F on a little-endian host and 3F F0
            // 00 00 00 00 00 00 after reversal.
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( float value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( UInt16 value, EByteOrder byteOrder )
        {
            // Example: 0x1234 yields 34 12 on a little-endian host, which is reversed to 12 34 for
            // BigEndian.
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( Int16 value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( UInt32 value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( Int32 value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( UInt64 value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }
        public static byte[] GetBytes( Int64 value, EByteOrder byteOrder )
        {
            byte[] buff = BitConverter.GetBytes( value );
            if ( byteOrder == EByteOrder.BigEndian )
                Array.Reverse( buff );
            return buff;
        }

        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( double value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( float value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( UInt16 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( Int16 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( UInt32 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( Int32 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( UInt64 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }
        /// <summary>
        /// byte order : BigEndian
        /// </summary>
        public static byte[] GetBytes( Int64 value )
        {
            return GetBytes(value, EByteOrder.BigEndian);
        }

        /// <summary>
        /// Copies len bytes from startIndex into a new array, reverses that copy, then points the
        /// caller's value at it and resets startIndex to 0, so the BitConverter call that follows
        /// reads the reordered bytes from the start. Because the To* methods receive value by
        /// value, only their local parameter is rebound and the array passed in from outside is not
        /// modified. A null array or a range past the end makes Array.Copy throw.
        /// </summary>
        private static void ToReverse( ref byte[] value, ref int startIndex, int len )
        {
            byte[] valueReorder = new byte[ len ];
            Array.Copy( value, startIndex, valueReorder, 0, len );
            Array.Reverse( valueReorder );
            value = valueReorder;
            startIndex = 0;
        }
    }
}
