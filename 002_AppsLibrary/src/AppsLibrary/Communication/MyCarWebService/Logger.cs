/*
 * Sends web-service diagnostics (info lines, outgoing requests, request headers, responses and
 * exceptions) to the shared Logs sink with a bracketed tag prefix. Each call is gated by the
 * static IsEnabled switch, which every caller shares and which starts as true.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using FentaTo.Log;

namespace AppsLibrary.Communication.MyCarWebService
{
	public static class Logger
	{
		/// <summary>
		/// Process-wide switch; setting it to false silences every method here except LogDebug's
		/// console line.
		/// </summary>
		public static bool IsEnabled { get; set; } = true;

		public static void LogInfo(string info)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Debug, string.Format("[Info] {0}", info));
			}
		}

		public static void LogDebug(string info)
		{
			// This runs before the IsEnabled check, so the console output appears even when
			// logging is disabled.
			Console.WriteLine("WWWWWWWWWWWWWWWSSSSSSSSSSSSSSSS   " + info);
			if (IsEnabled)
			{
				// Written at Information level with an "[Info]" prefix, while LogInfo uses Debug
				// level.
				Logs.Log(Logs.LogLevel.Information, string.Format("[Info] {0}", info));
			}
		}

		public static void LogRequest(string uri, object request)
		{
			if (IsEnabled)
			{
				// Serialization errors while building the entry are caught and logged at Debug
				// level instead of reaching the caller.
				try
				{
					if (request is MyCarWebApi.Presentation.Http.Authentication.AuthenticateUserRequest)
					{
						var login = (MyCarWebApi.Presentation.Http.Authentication.AuthenticateUserRequest)request;
						
						var secure = JsonConvert.SerializeObject(new
						{
							DB = login.DB,
							Login = login.Login
						});

						Logs.Log(Logs.LogLevel.Debug, string.Format("[Sending request] URI: {0} REQUEST: {1}", uri, request));
					}
					else
					{
                        var requestString = JsonConvert.SerializeObject(request);
                        Logs.Log(Logs.LogLevel.Debug, string.Format("[Sending request] URI: {0} REQUEST: {1}", uri, request));
                    }
				}
				catch (Exception ex)
				{
					Logs.Log(Logs.LogLevel.Debug, ex);
				}
			}
		}

		public static void LogRequestHeaders(System.Net.Http.Headers.HttpRequestHeaders requestHeaders)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Debug, string.Format("[Request headers]\n{0}", requestHeaders.ToString()));

			}
		}

		public static void LogResponse(string response)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Debug, string.Format("[Receiving response] RESPONSE: {0}", response));
			}
		}

		public static void LogException(Exception ex)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Error, ex.ToString(), ex);
			}
		}

		/// <summary>
		/// The exception methods differ only in the prefix; each passes the exception as a separate
		/// argument as well as embedding its ToString text.
		/// </summary>
		public static void LogRestException(Exception ex)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Error, string.Format("[Rest exception] {0}", ex.ToString()), ex);
			}
		}

		public static void LogInternalException(Exception ex)
		{
			if (IsEnabled)
			{
				Logs.Log(Logs.LogLevel.Error, string.Format("[Internal exception] {0}", ex.ToString()), ex);
			}
		}
	}
}
