/*
 * Defines an exception type for a cryptographic compliance-mode condition, with the usual three
 * constructors that pass through to the base exception.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Torlafen.CliSrvComm
{
	public class FIPSSecurityException : Exception
	{
		/// <summary>
		/// With no arguments, a fixed Polish message is used, saying that algorithm compliance mode
		/// is enabled.
		/// </summary>
		public FIPSSecurityException() : base("Tryb zgodności algorytmów szyfrujących z FISP jest włączony.") { }

		public FIPSSecurityException(string message) : base(message) { }
    
		public FIPSSecurityException(string message, Exception innerException) : base(message, innerException) { }
	}
}
