/*
 * Outcome of a modify-user request; zero means modified, others count up.
 */
namespace Torlafen.CliSrvComm
{
	public enum ModUserStatus
	{
		UserModyfied = 0,
		DataBaseError,
		SqlError,
        PacketDataFail,
        SrvInternalError
		
	}
}
