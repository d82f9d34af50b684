using System;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Komunikacja z tachografem
    /// </summary>
    public class FrV2RequestTachoTransaction : ITekV2Frame
    {
        /// <summary>Bufor pakietu tachografu</summary>
        public Byte[] TachoPacket { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestTachoTransaction(Byte[] data) : base(data, EITekV2FrameType.RequestTachoTransaction)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="tachoPacket">Bufor pakietu tachografu</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestTachoTransaction(Byte[] tachoPacket, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestTachoTransaction)
        {
            // The tachograph packet is copied into the frame verbatim; the array itself is kept by
            // reference.
            TachoPacket = tachoPacket;

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(TachoPacket.Length);

            //Przepisanie danych do bufora
            Array.Copy(TachoPacket, 0, Buffer, 8, TachoPacket.Length);

            //Ustawienie wymaganych pól
            SetCRC();
            // The serial number is written after the CRC, matching the other request frames.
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

            // The whole data area is treated as the tachograph packet, so a data length of 0 gives
            // an empty array.
            TachoPacket = new Byte[DataLength];
            Array.Copy(Buffer, 8, TachoPacket, 0, TachoPacket.Length);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // TachoPacket is null until the creating constructor or a successful Parse has set it.
            return String.Format("Rozmiar pakietu: {0}\r\n",
                TachoPacket.Length) +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
