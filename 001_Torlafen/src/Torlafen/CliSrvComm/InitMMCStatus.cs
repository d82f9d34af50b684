/*
 * Status for MMC init with explicit values; zero is Accepted, one to four name failures.
 */
namespace Torlafen.CliSrvComm
{
	public enum InitMMCStatus
	{
		Accepted = 0,
		UknowDevice=1,
		FileExists=2,
		InitDataFail=3,
		SrvInternalError=4
	}
}
