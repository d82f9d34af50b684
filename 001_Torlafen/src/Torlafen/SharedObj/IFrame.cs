using System;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj
{
	public interface IFrame
	{
		bool  CheckFrame();						// Sprawdza poprawność formatu ramki
		bool  Parse();							// Parsuje zawartość ramki
		bool  GetConfirmationFrame(out byte[] frame); //Odpowiedź na ramkę wysłaną przez Client Device

		DateTime CreationTime	{ get; }		// Czas utworzenia obiektu na podstawie danych zawartych w ramce
		DateTime RecordTime		{ get; }		// Czas zawarty w ramce
		FrameStatus	Status		{ get; }		// Status ramki

		DeviceType	DevType		{ get; }		// Typ urządzenia, od którego pochodzi ramka
		string		DevName		{ get; }		// Nazwa urządzenia, np. identyfikator z GSM - numer IMEI, MobileModel, ...

		byte[]		Buffer		{ get; }		// Bufor danych zawierający pełną ramkę danych wraz z nagłówkiem

		#region Serialization functions

		long ToStream(Stream stream);
		bool FromStream(Stream stream);

		void Serialize(BinaryWriter wr);
		int GetSerializeDataLength();
		void DeSerialize(BinaryReader rd);

		#endregion
	}

	/// <summary>
	/// Byte-backed. OK = 0 is the default and Unknown takes 255, which leaves 12 to 254 free for
	/// new codes.
	/// </summary>
	public enum FrameStatus : byte
	{
		OK				= 0, 
		Corrupted		= 1, 
		CheckOk			= 2, 
		HdrCRCFail		= 3, 
		DataCRCFail		= 4, 
		FrameLenFail	= 5, 
		ParseError		= 6,
    FrameRTCError = 7,
    RecordRTCError = 8,
		GPSTimeError	= 9,
		UknownType		= 10,
    WrongSN = 11,

		Unknown			= 255
	}

}
