using System;
using System.Text;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Pobranie konfiguracji
    /// </summary>
    public class FrV2RequestGetConfig : ITekV2Frame
    {
        /// <summary>Pobierana konfiguracja</summary>
        public String ConfigToGet { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestGetConfig(Byte[] data) : base(data, EITekV2FrameType.RequestGetConfig)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="configToGet">Konfiguracja do pobrania</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestGetConfig(String configToGet, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestGetConfig)
        {
            // The text is encoded as ASCII, so any character outside 0–127 is sent as '?'.
            ConfigToGet = configToGet;

            // The payload length equals the number of characters, because ASCII uses one byte per
            // character; an empty string gives an empty payload.
            Byte[] configBuf = Encoding.ASCII.GetBytes(ConfigToGet);

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(configBuf.Length);

            //Przepisanie danych do bufora
            Array.Copy(configBuf, 0, Buffer, 8, configBuf.Length);

            //Ustawienie wymaganych pól
            SetCRC();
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

            // The whole data area is decoded as the configuration text, with no terminator and no
            // trimming.
            ConfigToGet = Encoding.ASCII.GetString(Buffer, 8, DataLength);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // Config text is printed verbatim, so any line breaks inside it break up the info
            // layout.
            return "Konfiguracja do pobrania: " + ConfigToGet + "\r\n" +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
