/*
 * Card-file message status with explicit values; zero is Accepted, one and two name failures.
 */
namespace Torlafen.CliSrvComm
{
	public enum CardFileMsgStatus
	{
		Accepted = 0,
		PacketDataFail = 1,
		SrvInternalError=2
	}
}
