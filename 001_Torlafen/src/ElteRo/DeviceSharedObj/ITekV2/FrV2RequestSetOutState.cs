using System;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa opisująca ramkę Request - Ustawienie stanu wyjścia
    /// </summary>
    public class FrV2RequestSetOutState : ITekV2Frame
    {
        /// <summary>Stany wyjść</summary>
        public enum EStateType
        {
            /// <summary>Wyjście wyłączone</summary>
            Off = 0,
            /// <summary>Wyjście włączone</summary>
            On = 1
        }

        /// <summary>Indeks wyjścia</summary>
        public Byte OutIndex { get; private set; }
        /// <summary>Ustawiana wartość</summary>
        public EStateType StateToSet { get; private set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor wczytujący ramkę
        /// </summary>
        /// <param name="data">Bufor danych zawierający wczytywane ramkę</param>
        public FrV2RequestSetOutState(Byte[] data) : base(data, EITekV2FrameType.RequestSetOutState)
        {
        }

        /// <summary>
        /// Konstruktor tworzący ramkę
        /// </summary>
        /// <param name="outIndex">Indeks wyjścia</param>
        /// <param name="stateToSet">Ustawiana wartość</param>
        /// <param name="devSerialNr">Szeregowy numer urządzenia do którego adresowana jest ramka</param>
        public FrV2RequestSetOutState(Byte outIndex, EStateType stateToSet, UInt64 devSerialNr)
            : base(null, EITekV2FrameType.RequestSetOutState)
        {
            // The payload is 2 bytes: the output index at byte 8 and the state at byte 9.
            OutIndex = outIndex;
            StateToSet = stateToSet;

            //Ustawienie właściwego miejsca w buforze danych
            CreateData(2);

            //Przepisanie danych do bufora
            Buffer[8] = OutIndex;
            // The state is sent as its enum value, 0 for Off and 1 for On.
            Buffer[9] = (Byte)StateToSet;

            //Ustawienie wymaganych pól
            SetCRC();
            // The serial number is set after the CRC, following the order used by the base frame.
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
            // On a failed base parse, the index and state are not updated.
            if (!base.Parse())
            {
                return false;
            }

            // The index is taken as a raw byte with no range check against the device's outputs.
            OutIndex = Buffer[8];
            // The cast does not validate the byte, so a value such as 2 is kept as an unnamed
            // EStateType and printed as "2".
            StateToSet = (EStateType)Buffer[9];

            return true;
        }

        /// <summary>
        /// Metoda pobierająca wszystkie informacje o ramce zawarte w obiekcie
        /// </summary>
        /// <returns>Informacje o ramce</returns>
        public override String GetInfo()
        {
            // StateToSet is printed by its enum name, Off or On, or as a number for undefined
            // values.
            return String.Format("Numer wyjścia do ustawienia: {0}\r\n" +
                "Wartość ustawiana: {1}\r\n", OutIndex, StateToSet) +
                "\r\n" + base.GetInfo();
        }

        #endregion
    }
}
