/*
 * Delete-user database result codes; zero is success, the rest follow implicitly from one.
 */
namespace Torlafen.CliSrvComm
{
    public enum DelUserDBErrorCodes
    {
        Successfull = 0,
        UserNotExists,
        DelPermisionError,
        DelUserError,
        DelLoginError,
        DelLoginForbidden,
        UserLoggedIn
    }
}
