/*
 * Status for MMC data with explicit values; zero is Accepted, one and two name failures.
 */
namespace Torlafen.CliSrvComm
{
	public enum DataMMCStatus
	{
		Accepted = 0,
		DataFail = 1,
		SrvInternalError = 2
	}
}
