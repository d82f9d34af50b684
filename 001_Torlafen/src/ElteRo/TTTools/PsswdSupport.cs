/*
 * Encodes strings to Base64 text and back, either one byte per character through casts or, when
 * the unicode flag is set, as UTF-16 bytes. The two-argument overloads fall back to the
 * one-argument ones when the flag is false. Every method returns an empty string for empty input.
 */
using System;
using System.Text;


namespace ElteRo.TTTools
{
	/// <summary>
	/// Klasa odpowiedzialna za szyfrowanie tekstu hasła.
	/// </summary>
	public static class PsswdSupport
	{
		public static string Decrypt(string encrypted)
		{
			if (encrypted.Length==0)
				return "";
			try
			{
				// Each decoded byte becomes one char with a value from 0 to 255, which undoes the
				// cast in Encrypt.
				byte[] buff = System.Convert.FromBase64String(encrypted);
				string decrypted = "";
				for (int i = 0; i < buff.Length; i++)
					decrypted+=(char)buff[i];
				return decrypted;
			}
			catch
			{
				// Malformed Base64 yields an empty string, the same result as empty input.
				return "";
			}
		}

		public static string Decrypt(string encrypted, bool unicode)
		{
			if(encrypted.Length == 0)
				return "";
			
			if (!unicode)
				return Decrypt(encrypted);

			try
			{
				byte[] buff = System.Convert.FromBase64String(encrypted);	
				return System.Text.Encoding.Unicode.GetString(buff);
			}
			catch
			{
				return "";
			}

		}

		public static string Encrypt(string decrypted)
		{
			if (decrypted.Length==0)
				return "";
			// The cast keeps only the low 8 bits of each char, so for example 'A' (65) becomes
			// byte 65.
			byte[] buff = new byte [decrypted.Length];
			for (int i=0;i<decrypted.Length;i++)
				buff[i]=(byte)decrypted[i];
			return System.Convert.ToBase64String(buff,Base64FormattingOptions.None);
		}

		public static string Encrypt(string decrypted, bool unicode)
		{	
			if(decrypted.Length == 0)
				return "";

			if (!unicode)
				return Encrypt(decrypted);

			byte[] buff = System.Text.Encoding.Unicode.GetBytes(decrypted);
			return System.Convert.ToBase64String(buff, Base64FormattingOptions.None);

		}
	}
}
