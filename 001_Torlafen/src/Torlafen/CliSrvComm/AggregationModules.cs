namespace Torlafen.CliSrvComm
{
	/// <summary>
	/// Types of aggregation modules.
	/// </summary>
	public enum AggregationModules
	{
		/// <summary>
		/// These values travel as Int32 on the wire, so existing numbers must not change.
		/// </summary>
		Unknown = 0,
		EventAgregation = 1,
		FuelAgregation = 2,
		RFIDAggregation = 3
	}
}
