/*
 * Overall and database-level result codes for modifying a user; zero means success in both enums.
 */
namespace Shared.Communication3 {
	public enum ModUserStatus {
		UserModyfied = 0,
		DataBaseError = 1,
		SqlError = 2,
		PacketDataFail = 3,
		SrvInternalError = 4
	}
	public enum ModUserDBErrorCodes {
		Successfull = 0,
		LoginNotExists = 1,
		UserNotExists = 2,
		PasswordChangeError = 3,
		UpdateUserError = 4,
		ChangePermisionError = 5,
		ChangeForbidden = 6
	}
}
