using Torlafen.SharedObj;
using System;
using System.Text;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Rozpoczęcie procedury wgrywania firmware'u
    /// </summary>
    public class FrV2RequestFirmwareStart : ITekV2Frame
    {
        /// <summary>Identyfikator typu firmware'u</summary>
        public UInt32 FirmwareTypeID { get; private set; }
        /// <summary>Rozmiar firmware'u w bajtach</summary>
        public UInt32 FirmawareLength { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestFirmwareStart(Byte[] data) : base(data, EITekV2FrameType.RequestFirmwareStart)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="firmwareTypeID">Identyfikator typu firmware'u</param>
        /// <param name="firmawareLength">Rozmiar firmware'u w bajtach</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestFirmwareStart(UInt32 firmwareTypeID, UInt32 firmawareLength, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestFirmwareStart)
        {
            // The payload is fixed at 8 bytes: the type identifier at byte 8 and the firmware
            // length at byte 12, both little-endian.
            FirmwareTypeID = firmwareTypeID;
            FirmawareLength = firmawareLength;

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(8);

            //Przepisanie danych do bufora
            Array.Copy(BitConverterEx.GetBytes(FirmwareTypeID, BitConverterEx.EByteOrder.LittleEndian), 0,
                Buffer, 8, 4);
            // The length written here is the whole firmware size, not the size of one packet; a
            // 65536-byte image is sent as 00 00 01 00.
            Array.Copy(BitConverterEx.GetBytes(FirmawareLength, BitConverterEx.EByteOrder.LittleEndian), 0,
                Buffer, 12, 4);

            //Ustawienie wymaganych pól
            SetCRC();
            // The serial number is set after the CRC, matching the order used by every request
            // frame.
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
            // When the base parse fails, the previously held identifier and length are left
            // unchanged.
            if (!base.Parse())
            {
                return false;
            }

            // Offsets 8 and 12 must match the constructor layout, otherwise the type and length
            // fields swap or shift.
            FirmwareTypeID = BitConverterEx.ToUInt32(Buffer, 8, BitConverterEx.EByteOrder.LittleEndian);
            FirmawareLength = BitConverterEx.ToUInt32(Buffer, 12, BitConverterEx.EByteOrder.LittleEndian);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // Both values are printed in decimal, although the frame stores them as little-endian
            // binary.
            return String.Format("Identyfikator typu firmware'u: {0}\r\n" +
                "Rozmiar firmware'u: {1}\r\n",
                FirmwareTypeID, FirmawareLength) +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
