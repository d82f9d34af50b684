/*
 * Result codes for the add-user database steps; zero is success, the rest follow implicitly from
 * one.
 */
namespace Torlafen.CliSrvComm
{
    public enum AddUserDBErrorCodes
    {
        Successfull = 0,
        LoginExists,
        UserExists,
        LoginCreateError,
        UserCreateError,
        SetPermisionError,
        WorkerNotExists,
        UserCreateCriticalError,
        SetPermisionCriticalError       
    }
}
