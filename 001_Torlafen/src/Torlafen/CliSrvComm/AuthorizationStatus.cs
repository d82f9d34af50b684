namespace Torlafen.CliSrvComm
{
	/// <summary>
	/// Status informacji z serwera o dostêpie do serwera.
	/// </summary>
	public enum AuthorizationStatus
	{
		/// <summary>
		/// Accepted is 0. The later members take implicit values by position, so inserting a member
		/// shifts all that follow.
		/// </summary>
		Accepted = 0,
		LicenseFail,		
		LicenseExpiration,
		TooManyCopies,
		ModuleAccessFail,
		UnknownClientID,
		UnknownUser,
		UnknownDatabase,
		InternalError,
		AppVersionFail 
	}
}
