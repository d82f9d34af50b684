using System;
using System.Text;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Ustawienie wybranej konfiguracji
    /// </summary>
    public class FrV2RequestSetConfig : ITekV2Frame
    {
        /// <summary>Ustawiana konfiguracja</summary>
        public String ConfigToSet { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestSetConfig(Byte[] data) : base(data, EITekV2FrameType.RequestSetConfig)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="configToSet">konfiguracja do ustawienia</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestSetConfig(String configToSet, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestSetConfig)
        {
            // Text is sent as ASCII; characters outside 0–127 become '?', so the value set on the
            // device can differ from this property.
            ConfigToSet = configToSet;

            // One byte per character, so the data length equals the string length.
            Byte[] configBuf = Encoding.ASCII.GetBytes(ConfigToSet);

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(configBuf.Length);

            //Przepisanie danych do bufora
            Array.Copy(configBuf, 0, Buffer, 8, configBuf.Length);

            //Ustawienie wymaganych pól
            SetCRC();
            // The serial number is written after the CRC, as in the other request frames.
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

            // The entire data area becomes the configuration string; the frame carries no explicit
            // length or terminator.
            ConfigToSet = Encoding.ASCII.GetString(Buffer, 8, DataLength);

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // Config text appears unescaped in the info output.
            return "Konfiguracja do ustawienia: " + ConfigToSet + "\r\n" +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
