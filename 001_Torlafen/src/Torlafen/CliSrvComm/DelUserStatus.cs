/*
 * Outcome of a delete-user request; zero means deleted, others count up.
 */
namespace Torlafen.CliSrvComm
{
	public enum DelUserStatus
	{
		UserDeleted = 0,
		DataBaseError,
		SqlError,
        PacketDataFail,
        SrvInternalError		
	}
}
