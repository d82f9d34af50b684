/*
 * Status for ending MMC transfer; zero is Accepted, one and two name failures.
 */
namespace Torlafen.CliSrvComm
{
	public enum EndMMCStatus
	{
		Accepted = 0,
		FileFail = 1,
		SrvInternalError = 2
	}
}
