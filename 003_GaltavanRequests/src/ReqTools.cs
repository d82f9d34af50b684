using System;

namespace Galtavan.Requests
{
    internal static class ReqTools
    {
        /// <summary>
        /// Reverses Encrypt, mapping each Base64-decoded byte back to one char. Malformed Base64
        /// yields an empty string, the same as empty input.
        /// </summary>
        public static string Decrypt(string encrypted)
        {
            if (encrypted.Length == 0)
                return "";

            try
            {
                // First convert the input string to bytes, check for Base64 errors
                byte[] bytes = Convert.FromBase64String(encrypted);

                // Convert to char
                string result = "";
                for (int i = 0; i < bytes.Length; i++)
                    result += ((char)bytes[i]).ToString();

                return result;
            }
            catch
            {
                return "";
            }
        }

        public static string Encrypt(string decrypted)
        {
            if (decrypted.Length == 0)
                return "";

            // First convert the input string to bytes
            byte[] bytes = new byte[decrypted.Length];
            // Each char is cut to its low byte, so only chars up to U+00FF survive a round trip.
            for (int i = 0; i < decrypted.Length; i++) bytes[i] = (byte)decrypted[i];

            return Convert.ToBase64String(bytes);
        }
    }
}
