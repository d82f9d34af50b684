using System;
using System.Text;

namespace FentaTo
{
    /// <summary>
    /// Base64 encoding of passwords in two formats. Decrypt must get the same unicode flag that
    /// Encrypt used.
    /// </summary>
    public static class PsswdSupport
    {
        /// <summary>
        /// [ VERY OLD ]
        /// Odkodowuje haslo zaszyfrowane metoda Encrypt.
        /// </summary>
        /// <param name="encrypted">Haslo zaszyfrowane metoda Encrypt</param>
        /// <returns>Odkodowane haslo</returns>
        public static string Decrypt(string encrypted)
        {
            if (encrypted.Length == 0) return "";
            try
            {
                byte[] bytes = Convert.FromBase64String(encrypted);
                string textPsswd = "";
                // Each byte becomes one char in the range 0 to 255, which mirrors the old Encrypt.
                for (int i = 0; i < bytes.Length; i++) textPsswd += ((char)bytes[i]).ToString();
                return textPsswd;
            }
            catch 
            {
                // Invalid Base64 gives an empty string, the same result as empty input.
                return "";
            }
        }

        /// <summary>
        /// Odkodowuje haslo zaszyfrowane metoda Encrypt.
        /// </summary>
        /// <param name="encrypted">Haslo zaszyfrowane metoda Encrypt</param>
        /// <param name="unicode">Metoda szyfrowania/odszyfrowania z uzyciem UniCode</param>
        /// <returns>(Odkodowane haslo, wystapil blad podczas dekodowania)</returns>
        public static string Decrypt(string encrypted, bool unicode)
        {
            if (encrypted.Length == 0) return "";
            if (!unicode) return PsswdSupport.Decrypt(encrypted);
            try
            {
                byte[] unicodePsswd = Convert.FromBase64String(encrypted);
                return Encoding.Unicode.GetString(unicodePsswd);
            }
            catch 
            {
                return "";
            }
        }

        /// <summary>
        /// [ VERY OLD ]
        /// Zaszyfrowuje haslo przy uzyciu metody Base64
        /// </summary>
        /// <param name="decrypted">Haslo nieczytelne</param>
        /// <returns>Haslo zaszyfrowane metoda Base64</returns>
        public static string Encrypt(string decrypted)
        {
            if (decrypted.Length == 0) return "";
            byte[] bytes = new byte[decrypted.Length];
            // Keeps only the low 8 bits of each char, so only characters up to U+00FF round-trip.
            for (int i = 0; i < decrypted.Length; i++) bytes[i] = (byte)decrypted[i];
            return Convert.ToBase64String(bytes, Base64FormattingOptions.None);
        }

        /// <summary>
        /// Zaszyfrowuje haslo przy uzyciu metody Base64
        /// </summary>
        /// <param name="decrypted">Haslo nieczytelne</param>
        /// <param name="unicode">Metoda szyfrowania/odszyfrowania z uzyciem UniCode</param>
        /// <returns>Haslo zaszyfrowane metoda Base64</returns>
        public static string Encrypt(string decrypted, bool unicode)
        {
            if (decrypted.Length == 0) return "";
            if (!unicode) return PsswdSupport.Encrypt(decrypted);

            // UTF-16 little-endian uses two bytes per char. Example: "ab" becomes bytes 61 00 62
            // 00, encoded as "YQBiAA==".
            byte[] unicodePsswd = Encoding.Unicode.GetBytes(decrypted);
            return Convert.ToBase64String(unicodePsswd, Base64FormattingOptions.None);
        }
    }
}
