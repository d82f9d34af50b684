using Torlafen.SharedObj;
using System;
using System.Text;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Zakończenie procedury wgrywania firmware'u oraz jego walidacja
    /// </summary>
    public class FrV2RequestFirmwareValidate : ITekV2Frame
    {
        /// <summary>Rozmiar firmware'u w bajtach</summary>
        public UInt32 FirmawareLength { get; private set; }
        /// <summary>Suma kontrolna (CRC) całego pakietu firmware'u</summary>
        public UInt16 Crc { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestFirmwareValidate(Byte[] data) : base(data, EITekV2FrameType.RequestFirmwareValidate)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="firmawareLength">Rozmiar firmware'u w bajtach</param>
        /// <param name="crc">Suma kontrolna (CRC) całego pakietu firmware'u</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestFirmwareValidate(UInt32 firmawareLength, UInt16 crc, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestFirmwareValidate)
        {
            // This frame ends the upload; its length and CRC describe the complete firmware, not a
            // single packet.
            FirmawareLength = firmawareLength;
            Crc = crc;

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(6);

            //Przepisanie danych do bufora
            Array.Copy(BitConverterEx.GetBytes(FirmawareLength, BitConverterEx.EByteOrder.LittleEndian), 0,
                Buffer, 8, 4);
            // The payload is 6 bytes: a 4-byte length at byte 8 and a 2-byte CRC at byte 12, so
            // the CRC ends at byte 13.
            Array.Copy(BitConverterEx.GetBytes(Crc, BitConverterEx.EByteOrder.LittleEndian), 0,
                Buffer, 12, 2);

            //Ustawienie wymaganych pól
            SetCRC();
            // SetCRC covers the frame itself; the firmware Crc field above is a separate value
            // supplied by the caller.
            SetDeviceSerialNr(devSerialNr);
        }

        #endregion

        #region Metody interfejsowe

        /// <summary>
        /// Metoda służąca do zinterpretowania zawartości bufora danych ramki
        /// </summary>
        /// <returns>
        /// true  - wczytanie zakończone sukcesem,
        /// false - wystąpił błąd podczas wczytywania
        /// </returns>
        public override bool Parse()
        {
            if (!base.Parse())
            {
                return false;
            }

            // The fields are read at the same offsets the constructor writes, both little-endian.
            FirmawareLength = BitConverterEx.ToUInt32(Buffer, 8, BitConverterEx.EByteOrder.LittleEndian);
            // Only 2 bytes are read for the CRC, matching the data length of 6 set when the frame
            // is built.
            Crc = BitConverterEx.ToUInt16(Buffer, 12, BitConverterEx.EByteOrder.LittleEndian);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // The CRC is shown as a decimal number, not in hexadecimal.
            return String.Format("Rozmiar firmware'u: {0}\r\n" +
                "CRC: {1}\r\n",
                FirmawareLength, Crc) +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
