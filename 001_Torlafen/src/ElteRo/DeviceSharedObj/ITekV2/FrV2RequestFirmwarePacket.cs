using Torlafen.SharedObj;
using System;
using System.Text;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Przesłanie pakietu firmwaru do sterownika interfejsu
    /// </summary>
    public class FrV2RequestFirmwarePacket : ITekV2Frame
    {
        /// <summary>Offset względem początku bufora firmwaru (HEX)</summary>
        public UInt32 Offset { get; private set; }
        /// <summary>Pakiet firmwaru (HEX)</summary>
        public Byte[] FirmawarePacket { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestFirmwarePacket(Byte[] data) : base(data, EITekV2FrameType.RequestFirmwarePacket)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="offset">Offset względem początku bufora firmwaru (HEX)</param>
        /// <param name="firmawarePacket">Pakiet firmwaru (HEX)</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestFirmwarePacket(UInt32 offset, Byte[] firmawarePacket, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestFirmwarePacket)
        {
            // The packet array is stored by reference, so later changes by the caller show up in
            // FirmawarePacket but not in the already copied frame buffer.
            Offset = offset;
            FirmawarePacket = firmawarePacket;

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(firmawarePacket.Length + 4);

            //Przepisanie danych do bufora
            Array.Copy(BitConverterEx.GetBytes(Offset, BitConverterEx.EByteOrder.LittleEndian), 0,
                Buffer, 8, 4);
            // Payload layout is a 4-byte little-endian offset at byte 8, then the packet bytes
            // from byte 12; e.g. a 256-byte packet gives a data length of 260.
            Array.Copy(firmawarePacket, 0, Buffer, 12, FirmawarePacket.Length);

            //Ustawienie wymaganych pól
            SetCRC();
            // The CRC is computed before the serial number is written, so this order follows the
            // base class and should be kept when adding fields.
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
            // Payload fields are read only after the base frame has accepted the buffer; on
            // failure the properties keep their previous values.
            if (!base.Parse())
            {
                return false;
            }

            Offset = BitConverterEx.ToUInt32(Buffer, 8, BitConverterEx.EByteOrder.LittleEndian);

            // The packet length is derived from the data length minus the 4 offset bytes, so a
            // data length of 260 yields a 256-byte packet.
            FirmawarePacket = new Byte[DataLength - 4];
            Array.Copy(Buffer, 12, FirmawarePacket, 0, FirmawarePacket.Length);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // FirmawarePacket is null until a successful Parse or the creating constructor has
            // run.
            return String.Format("Offset: {0}\r\n" +
                "Rozmiar pakietu: {1}\r\n",
                Offset, FirmawarePacket.Length) +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
