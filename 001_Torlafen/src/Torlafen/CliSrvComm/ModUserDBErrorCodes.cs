/*
 * Modify-user database result codes; zero is success, the remaining values follow implicitly from
 * one.
 */
namespace Torlafen.CliSrvComm
{
    public enum ModUserDBErrorCodes
    {
        Successfull = 0,
        LoginNotExists,
        UserNotExists,
        PasswordChangeError,
        UpdateUserError,
        ChangePermisionError,
        ChangeForbidden
    }
}
