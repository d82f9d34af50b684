/*
 * Status codes for card-file messages and for the init, data and end steps of an MMC exchange;
 * zero is Accepted in every one of these enums.
 */
namespace Shared.Communication3 {
	public enum CardFileMsgStatus {
		Accepted = 0,
		PacketDataFail = 1,
		SrvInternalError = 2
	}

	public enum DataMMCStatus {
		Accepted = 0,
		DataFail = 1,
		SrvInternalError = 2
	}

	public enum InitMMCStatus {
		Accepted = 0,
		UknowDevice = 1,
		FileExists = 2,
		InitDataFail = 3,
		SrvInternalError = 4
	}

	public enum EndMMCStatus {
		Accepted = 0,
		FileFail = 1,
		SrvInternalError = 2
	}
}
