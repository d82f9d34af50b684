namespace Torlafen.CliSrvComm
{
	public enum PacketType
	{
        /// <summary>
        /// Each number is the wire code for a packet. Gaps are unused codes. Changing a value
        /// breaks every peer using the old number, so new types take unused numbers.
        /// </summary>
        Unknown = 0,
        KeyNegotiation = 1,
        Hello = 2,
        MMCInit = 3,
        MMCData = 4,
        MMCEnd = 5,
        CardFileMsg = 6,
        MMCSrvMessage = 7,
        DeviceInfoLst = 15,
        GetDevData = 18,
        DeviceFrames = 19,
        AddUser = 20,
        ModUser = 21,
        DeviceChange = 22,
        ServerTime = 23,
        ServerTimeMsg = 24,
        //Parametry diagnostyczne
        EnableParamsView = 29,
        ParamsChangeMsg = 30,
        GetAggregStatus = 31,
        AggregStatusLst = 32,
        EnableAgregStatusView = 33,
        AggregStatusMsg = 34,
        RecalcAggreg = 35,
        Corrupted = 36,
        ParamsDataChangeMsg = 37,
        HelloDiag = 38,
        EnableView = 39,
        DeviceData = 40,
        HelloNew = 41,
        SendDevData = 42,
        DelUser = 43,
        TimeParamChangeMsg = 44,
        RecalcParam = 45,
        //Zmiana formatu
        DeviceInfoDBFilter = 46,
        UserSMS = 47, //wiadomosc sms od uzytkownika do system
        UserSMSConfirm = 48, //odpoweidz serwera na przyjęcie wiadomôœci sms od urzytkownika
        UserSMSReply = 49, //Wiadomoœæ od serwera dla uzytkownika w ramach reply
        NewNotice = 50, //Propagacja nowych wiadomosci od uzytkownikow do wszystkich pozostalych
        DelNotice = 51 //Propagacja informacji ze wiadomość odczytana.     
	}
}
