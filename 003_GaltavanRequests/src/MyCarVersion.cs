namespace Galtavan.Requests
{
	/// <summary>
	/// The app's version, sent with Initialize and Login and compared with the newest one the server knows.
	/// </summary>
	public static class MyCarVersion
	{
		public const int Version = 1;
	}
}
