/*
 * Result codes for adding a user: AddUserStatus gives the overall outcome and AddUserDBErrorCodes
 * the database-level detail, with zero meaning success in both.
 */
namespace Shared.Communication3 {
	public enum AddUserStatus {
		UserAdded = 0,
		DataBaseError = 1,
		SqlError = 2,
		PacketDataFail = 3,
		SrvInternalError = 4
	}
	public enum AddUserDBErrorCodes {
		Successfull = 0,	
		LoginExists = 1,
		UserExists = 2,
		LoginCreateError = 3,
		UserCreateError = 4,
		SetPermisionError = 5,
		WorkerNotExists = 6,
		UserCreateCriticalError = 7,	
		SetPermisionCriticalError = 8
	}
}
