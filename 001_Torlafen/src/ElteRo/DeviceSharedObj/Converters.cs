/*
 * Hashes a string into a long: characters at even and odd positions feed two separate
 * multiply-by-33-and-xor chains, which are merged into 32 bits and shifted into a fixed positive
 * range.
 */
using System;

namespace ElteRo.DeviceSharedObj
{
    public static class Converters
    {
        public static long GetHashCodeEU(String str)
        {
            int evenHash = 5381;
            int oddHash = evenHash;
            {
                int c;
                for (int i = 0; i < str.Length; i += 2)
                {
                    c = str[i];
                    evenHash = ((evenHash << 5) + evenHash) ^ c;
                    if (i + 1 >= str.Length) break;
                    c = str[i + 1];
                    oddHash = ((oddHash << 5) + oddHash) ^ c;
                }
            }
            // Overflow wraps in the default unchecked context, and the uint cast keeps results
            // between 99990000000000 and that plus 4294967295.
            uint finalHash = (uint)(evenHash + (oddHash * 1566083941));
            return finalHash + 99990000000000L;
        }
    }
}
