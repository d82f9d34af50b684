/*
 * Outcome of an add-user request; zero means added, others count up.
 */
namespace Torlafen.CliSrvComm
{
	public enum AddUserStatus
	{
		UserAdded = 0,
		DataBaseError,
		SqlError,
        PacketDataFail,
        SrvInternalError		
	}
}
