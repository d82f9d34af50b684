/*
 * Declares two exception types, each offering a default message, a custom message and a message
 * with inner exception, all passed unchanged to the base Exception.
 */
using System;

namespace Shared.Communication3
{
	public class ConnCloseException : Exception
	{
		public ConnCloseException()
			: base("Connection reset by peer.")
		{ }

		public ConnCloseException(string message)
			: base(message)
		{ }
		public ConnCloseException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}

	public class FIPSSecurityException : Exception
	{
		/// <summary>
		/// The default message is Polish text reporting that FIPS cryptography compliance mode is
		/// enabled.
		/// </summary>
		public FIPSSecurityException()
			: base("Tryb zgodności algorytmów szyfrujących z FISP jest włączony.")
		{ }

		public FIPSSecurityException(string message)
			: base(message)
		{ }
		public FIPSSecurityException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
