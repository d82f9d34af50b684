/*
 * Overall and database-level result codes for deleting a user; zero means success in both enums.
 */
namespace Shared.Communication3 {
	public enum DelUserStatus {
		UserDeleted = 0,
		DataBaseError = 1,
		SqlError = 2,
		PacketDataFail = 3,
		SrvInternalError = 4
	}
	public enum DelUserDBErrorCodes {
		Successfull = 0,
		UserNotExists = 1, 
		DelPermisionError = 2,
		DelUserError = 3,
		DelLoginError = 4,
		DelLoginForbidden = 5,
		UserLoggedIn = 6
	}
}
