/*
 * Builds the lookup table that describes every telemetry parameter of this device protocol and
 * stores it in a dictionary the caller supplies. Each row passed to Add describes one field: its
 * bit shift and width, value type, error value, multiplier, offset, unit and description text. The
 * row also lists one or more numeric parameter IDs, and Add creates one TelemetricValueInfo per ID
 * and stores it under info.GetKey(). ResolveMarkers fills the {lp} and {desc} markers per ID, so a
 * single row can produce a numbered series or a prefixed second bank of IDs. Initialize is the
 * public entry point, and the caller's dictionary is the only state shared between calls.
 */
using System;
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription
{
    /// <summary>
    /// Holds no fields, so every result goes into the dictionary passed to Initialize. Calling
    /// Initialize again on the same dictionary makes Dictionary.Add throw at the first key that is
    /// already present. Rows added before the throw stay in the dictionary.
    /// </summary>
    public static class TelemetricInfoInitialization
    {
        /// <summary>
        /// Expands one table row into entries for each numeric ID in ids. Every field argument is
        /// the same for all those entries, except that name, unit, description and devSupport go
        /// through ResolveMarkers first. The ids list is read left to right, and a token in braces
        /// switches the {desc} prefix for the IDs that follow it. For example, "4,{EXT_},5" with
        /// the name "{desc}CAN Accel Position" yields ID 4 named "CAN Accel Position" and ID 5
        /// named "EXT_CAN Accel Position".
        /// </summary>
        static void Add(Dictionary<TelemetricValueInfo.IDKey, TelemetricValueInfo> telemetricsInfo,
            ushort bitsShift, ushort bitsCount, string name, ETelemetricValueType valueType, ulong errorValue, double multiplier, double offset, string unit, string description, string devSupport, string ids)
        {
            // Per-ID counter that replaces {lp}. It starts at 1 and restarts at 1 after each brace
            // token, so numbering is counted within each bank and not across the whole list.
            int index = 1;
            // The prefix that replaces {desc}. It is empty until a brace token appears, so IDs
            // before the first brace token get names with no prefix.
            string desc = "";
            // Split keeps empty pieces, for example from a trailing comma. The IsNullOrEmpty check
            // below drops them, so they neither create an entry nor advance index.
            foreach ( string readedID in ids.Split(',') ) {
                if ( !String.IsNullOrEmpty(readedID) ) {
                    // A token that starts with "{" is a bank marker, not an ID. Every brace is
                    // removed from it, so "{EXT_}" becomes the prefix "EXT_" for all later IDs in
                    // this row.
                    if ( readedID.StartsWith("{") ) {
                        desc = readedID.Replace("{", "").Replace("}", "");
                        // Restarting the counter lets a numbered series in the second bank begin
                        // again at 1. For "86,88,90,92,94,{EXT_},87,89,91,93,95", IDs 86 to 94 get
                        // {lp} values 1 to 5, and 87 to 95 also get 1 to 5.
                        index = 1;
                    }
                    else {
                        ushort valueID;
                        // A token that is not a whole number in the ushort range, such as "70000"
                        // or "x", is skipped without an error and does not advance index.
                        if ( ushort.TryParse(readedID, out valueID) ) {
                            // All four texts use the same index and desc, so the name and
                            // description of one entry always show the same number. For ID 68 in
                            // "67,68,69,70", both become "AIN 2" and "…AIN 2".
                            TelemetricValueInfo info = new TelemetricValueInfo(valueID, bitsShift, bitsCount, ResolveMarkers(name, index, desc), valueType, errorValue, multiplier, offset, ResolveMarkers(unit, index, desc), ResolveMarkers(description, index, desc), ResolveMarkers(devSupport, index, desc));
                            // Dictionary.Add throws ArgumentException if the key is already
                            // present. Many rows share an ID, such as a whole byte and each of its
                            // bits under ID 0, so GetKey must give those rows different keys.
                            telemetricsInfo.Add(info.GetKey(), info);
                            // Counts only IDs that were added. Brace tokens and unparsable tokens
                            // leave the numbering unchanged.
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the two markers in text and leaves all other text untouched. A text without
        /// markers, such as an empty unit, comes back unchanged.
        /// </summary>
        static string ResolveMarkers(string text, int index, string desc)
        {
            // {lp} is replaced first and {desc} second. The desc value comes from the ids list, so
            // any "{lp}" inside it would not be replaced.
            return text.Replace("{lp}", index.ToString()).Replace("{desc}", desc);
        }

        /// <summary>
        /// Initializes the telemetrics.
        /// </summary>
        /// <param name="telemetricsInfo">The provided dictionary to fill.</param>
        public static void Initialize(Dictionary<TelemetricValueInfo.IDKey, TelemetricValueInfo> telemetricsInfo)
        {
            //SHIFT  COUNT  Name                          Type                   ErrorVal           Mul           Offset Unit    Description                                                                                         DevSupport    ID
            Add(telemetricsInfo, 0, 8, "Digital Inputs", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Poszczególne bity odpowiadają stanom wygenerowanym na podstawie wejść analogowych (bit0-4 odpowiada AIN1-5)", "", "0");
            // The five DIN rows reuse ID 0 from the row above with width 1 and shifts 0 to 4. Each
            // one reads a single bit of the same byte that the Hex row shows whole.
            Add(telemetricsInfo, 0, 1, "DIN 1", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wejście cyfrowe 1", "", "0");
            Add(telemetricsInfo, 1, 1, "DIN 2", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wejście cyfrowe 2", "", "0");
            Add(telemetricsInfo, 2, 1, "DIN 3", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wejście cyfrowe 3", "", "0");
            Add(telemetricsInfo, 3, 1, "DIN 4", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wejście cyfrowe 4", "", "0");
            Add(telemetricsInfo, 4, 1, "DIN 5", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wejście cyfrowe 5", "", "0");

            // Same pattern as ID 0, with one 8-bit Hex row and single-bit rows for shifts 0 and 1
            // under ID 1.
            Add(telemetricsInfo, 0, 8, "Digital Outputs", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Poszczególne bity odpowiadają stanom wyjść", "", "1");
            Add(telemetricsInfo, 0, 1, "DOUT 1", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wyjście 1", "", "1");
            Add(telemetricsInfo, 1, 1, "DOUT 2", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wyjście 2", "", "1");

            // 8-bit unsigned rows here pass 255 as the error value, which is the all-ones value of
            // an 8-bit field.
            Add(telemetricsInfo, 0, 8, "Gnss Satelites", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Liczba satelit (użytych w obliczeniach)", "", "2");

            // The row has no markers and a single ID, so it produces exactly one entry named as
            // written.
            Add(telemetricsInfo, 0, 8, "LTE/GSM Signal Strength", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Siła sygnału LTE/GSM (RSSI - Received Signal Strength Indication) (zakres 0-31)", "", "3");

            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Accel Position", ETelemetricValueType.Unsigned, 255, 1, 0, "%", "Położenie pedału przyspieszenia", "", "4,{EXT_},5");

            // The Hex row and the eight bit rows below all use "6,{EXT_},7". Each one makes an
            // entry for ID 6 and an "EXT_"-prefixed entry for ID 7, which gives 18 entries for
            // this group.
            Add(telemetricsInfo, 0, 8, "{desc}CAN Doors", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Stan drzwi (poszczególne bity informują o otwarciu drzwi)\r\nbit6 - zarezerwowany", "", "6,{EXT_},7");
            Add(telemetricsInfo, 0, 1, "{desc}CAN Door front left", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Drzwi lewe przednie", "", "6,{EXT_},7");
            Add(telemetricsInfo, 1, 1, "{desc}CAN Door front right", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Drzwi prawe przednie", "", "6,{EXT_},7");
            Add(telemetricsInfo, 2, 1, "{desc}CAN Door rear left", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Drzwi lewe tylne", "", "6,{EXT_},7");
            Add(telemetricsInfo, 3, 1, "{desc}CAN Door rear right", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Drzwi prawe tylne", "", "6,{EXT_},7");
            Add(telemetricsInfo, 4, 1, "{desc}CAN Trunk (bagażnik)", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Bagażnik", "", "6,{EXT_},7");
            Add(telemetricsInfo, 5, 1, "{desc}CAN Engine cover (maska silnika)", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Maska silnika", "", "6,{EXT_},7");
            Add(telemetricsInfo, 6, 1, "{desc}CAN Doors bus (any)", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Którekolwiek drzwi autobusu", "", "6,{EXT_},7");
            Add(telemetricsInfo, 7, 1, "{desc}CAN Central lock", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Centralny zamek", "", "6,{EXT_},7");

            // Bit rows for this group cover shifts 0 to 4 and 7. Shifts 5 and 6 of IDs 8 and 9 get
            // no bit entry.
            Add(telemetricsInfo, 0, 8, "{desc}CAN Lights", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Stan świateł\u00A0(poszczególne bity informują o włączeniu świateł)", "", "8,{EXT_},9");
            Add(telemetricsInfo, 0, 1, "{desc}CAN Light Hazard", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła awaryjne", "", "8,{EXT_},9");
            Add(telemetricsInfo, 1, 1, "{desc}CAN Light Dipped Beam", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła mijania", "", "8,{EXT_},9");
            Add(telemetricsInfo, 2, 1, "{desc}CAN Light Full Beam", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła drogowe", "", "8,{EXT_},9");
            Add(telemetricsInfo, 3, 1, "{desc}CAN Light Front Fog", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła przednie przeciwmgielne", "", "8,{EXT_},9");
            Add(telemetricsInfo, 4, 1, "{desc}CAN Light Rear Fog", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła tylne przeciwmgielne", "", "8,{EXT_},9");
            Add(telemetricsInfo, 7, 1, "{desc}CAN Light Parking", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Światła postojowe", "", "8,{EXT_},9");

            // A signed 8-bit row passes 127, the largest positive 8-bit signed value, as its error
            // value. The 16-bit and 32-bit signed rows below follow the same pattern with 32767
            // and 2147483647.
            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Torgue", ETelemetricValueType.Signed, 127, 1, 0, "%", "Moment obrotowy (jako procent nominalnego momentu obrotowego dla silnika (definicja z FMS))", "", "10,{EXT_},11");

            // The offset of -40 is stored with the entry as given. It is used the same way for the
            // other °C rows that pass -40: 83, 85, 99 and 107.
            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Engine Coolant Temperature", ETelemetricValueType.Unsigned, 255, 1, -40, "°C", "Temperatura płynu chłodzącego silnika", "", "12,{EXT_},13");

            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Engine Oil Temperature", ETelemetricValueType.Unsigned, 255, 1, -40, "°C", "Temperatura oleju silnika", "", "14,{EXT_},15");

            // Lists only ID 16 with no brace token, so it makes one entry and {desc} resolves to
            // an empty prefix.
            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Hydraulic Oil Temperature", ETelemetricValueType.Unsigned, 255, 1, -40, "°C", "Temperatura oleju hydraulicznego", "", "16");

            // Multiplier 4 is stored unchanged. Any scaling of the raw value happens wherever
            // TelemetricValueInfo uses it.
            Add(telemetricsInfo, 0, 8, "{desc}CAN\u00A0Engine Oil Pressure", ETelemetricValueType.Unsigned, 255, 4, 0, "kPa", "Ciśnienie oleju silnika", "", "18,{EXT_},19");

            // The two driver work-mode rows use separate ID pairs, 20/21 and 22/23. Their {desc}
            // prefixes work the same way as for the other CAN rows.
            Add(telemetricsInfo, 0, 8, "{desc}CAN/D8\u00A0Driver 1 Work", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Tryb pracy kierowcy 1:\r\n0 - Odpoczynek\r\n1 - Dyspozycyjność\r\n2 - Praca\r\n3 - Jazda", "", "20,{EXT_},21");
            Add(telemetricsInfo, 0, 8, "{desc}CAN/D8\u00A0Driver 2 Work", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Tryb pracy kierowcy 2:\r\n0 - Odpoczynek\r\n1 - Dyspozycyjność\r\n2 - Praca\r\n3 - Jazda", "", "22,{EXT_},23");

            // ID 24 is split into a 3-bit field at shift 0 and single bits at shifts 3 and 4. The
            // Hex row shows the whole byte.
            Add(telemetricsInfo, 0, 8, "CAN/OBD Status", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Status połączenia z pojazdem za pośrednictwem złącza OBD", "", "24");
            // Error value 7 is the all-ones value of the 3-bit width. Other rows use 255 for width
            // 8 in the same way.
            Add(telemetricsInfo, 0, 3, "CAN/OBD Connection Mode", ETelemetricValueType.Unsigned, 7, 1, 0, "", "Tryb połączenia z pojazdem (obecny lub poprzedni):\r\n0 - 500kbps 11bit\r\n1 - 500kbps 29bit\r\n2 - 250kbps 11bit\r\n3 - 250kbps 29bit", "", "24");
            Add(telemetricsInfo, 3, 1, "CAN/OBD Connected", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Czy aktualnie połączony z pojazdem", "", "24");
            Add(telemetricsInfo, 4, 1, "CAN/OBD Another Device Detected", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wykryto inne urządzenie diagnostyczne", "", "24");

            // The rows from here to ID 34 are single-ID rows without markers. Each produces
            // exactly one entry.
            Add(telemetricsInfo, 0, 8, "CAN/OBD DTC count", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Liczba kodów błędów DTC (Diagnostic Trouble Code) łącznie ze wszystkich sterowników OBD", "", "26");

            Add(telemetricsInfo, 0, 8, "CAN Ambient Air Temperature", ETelemetricValueType.Unsigned, 255, 1, -40, "°C", "Temperatura otoczenia (powietrza)", "", "28");

            Add(telemetricsInfo, 0, 8, "LTE/GSM Signal Quality", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Jakość sygnału LTE/GSM (zakres 0-7)", "", "30");

            Add(telemetricsInfo, 0, 8, "LTE/GSM RAT", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Radio Access Technology:\r\nNowa definicja (od firmware v0.5.1)\r\n2: 2G\r\n3: 3G\r\n4: 4G\r\n6: LTE Cat M1\r\n7: NB-IoT\r\nStara definicja\r\n0: GSM\r\n1: GSM COMPACT\r\n2: UTRAN\r\n3: GSM/GPRS with EDGE availability\r\n4: UTRAN with HSDPA availability\r\n5: UTRAN with HSUPA availability\r\n6: UTRAN with HSDPA and HSUPA availability\r\n7: LTE\r\n8: EC-GSM-IoT (A/Gb mode)\r\n9: E-UTRAN (NB-S1 mode)", "", "31");

            Add(telemetricsInfo, 0, 8, "LTE/GSM Band", ETelemetricValueType.Unsigned, 255, 1, 0, "", "Pasmo częstotliwości LTE/GSM na której jest aktualnie połączone urządzenie", "", "32");

            Add(telemetricsInfo, 0, 8, "CAN Cab Interior Temperature", ETelemetricValueType.Unsigned, 255, 1, -40, "°C", "Temperatura wnętrza kabiny", "", "34");

            // The first 16-bit group. The Hex row covers all 16 bits of ID 64, and the four rows
            // below read bits 0 to 3 of the same value.
            Add(telemetricsInfo, 0, 16, "General Flags", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Flagi", "", "64");
            Add(telemetricsInfo, 0, 1, "Ignition", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Stacyjka", "", "64");
            Add(telemetricsInfo, 1, 1, "Roaming", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Urządzenie podłączone do zagranicznej sieci", "", "64");
            Add(telemetricsInfo, 2, 1, "PSD", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Packet Switched Data (aktywna pakietowa transmisja danych)", "", "64");
            Add(telemetricsInfo, 3, 1, "ConnectedToServer", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Czy połączony z serwerem (TCP)", "", "64");

            // Error value 32767 is the largest positive 16-bit signed value.
            Add(telemetricsInfo, 0, 16, "Gnss Altitude", ETelemetricValueType.Signed, 32767, 1, 0, "metr", "Wysokość nad poziomem morza", "", "65");

            // Multiplier 0.01 is stored with the entry as given. The unit "?" is an ordinary
            // string and has no marker meaning.
            Add(telemetricsInfo, 0, 16, "Gnss HDOP", ETelemetricValueType.Unsigned, 9999, 0.01, 0, "?", "Horizontal Dilution Of Precision", "", "66");

            // One row, four entries. IDs 67 to 70 resolve to "AIN 1" through "AIN 4" in both name
            // and description, because no brace token resets index.
            Add(telemetricsInfo, 0, 16, "AIN\u00A0{lp}", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "V", "Napięcie na wejściu AIN\u00A0{lp}", "", "67,68,69,70");

            Add(telemetricsInfo, 0, 16, "Supply Voltage (Vcc)", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "V", "Napięcie zasilania (Vcc)", "", "71");

            // The 16-bit CAN rows from here to ID 99 pair a base ID with an "EXT_"-prefixed ID.
            // For example, ID 72 becomes "CAN Engine Speed" and ID 73 becomes "EXT_CAN Engine
            // Speed".
            Add(telemetricsInfo, 0, 16, "{desc}CAN Engine Speed", ETelemetricValueType.Unsigned, 65535, 1, 0, "rpm", "Obroty silnika", "", "72,{EXT_},73");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Vehicle Speed", ETelemetricValueType.Unsigned, 65535, 0.1, 0, "km/h", "Prędkość pojazdu", "", "74,{EXT_},75");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Fuel/Energy Level 1", ETelemetricValueType.Unsigned, 65535, 0.1, 0, "%, L", "Poziom paliwa/energii 1 (jednostka dostępna w parametrze 198)", "", "76,{EXT_},77");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Fuel/Energy Level 2", ETelemetricValueType.Unsigned, 65535, 0.1, 0, "%, L", "Poziom\u00A0paliwa/energii 2 (alternatywne źródło lub zbiornik drugi) (jednostka dostępna w parametrze 198)", "", "78,{EXT_},79");

            Add(telemetricsInfo, 0, 16, "{desc}CAN AdBlue Level", ETelemetricValueType.Unsigned, 65535, 0.1, 0, "%, L", "Poziom płynu AdBlue (jednostka dostępna w parametrze 198)", "", "80,{EXT_},81");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Vehicle Range 1", ETelemetricValueType.Unsigned, 65535, 1, 0, "km", "Zasięg pojazdu na podstawowym źródle energii/paliwa", "", "82,{EXT_},83");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Vehicle Range 2", ETelemetricValueType.Unsigned, 65535, 1, 0, "km", "Zasięg pojazdu na alternatywnym źródle energii/paliwa", "", "84,{EXT_},85");

            // Produces ten entries. IDs 86, 88, 90, 92 and 94 resolve to "CAN Axle Weight 1"
            // through "5". After "{EXT_}", IDs 87 to 95 resolve to "EXT_CAN Axle Weight 1" through
            // "5".
            Add(telemetricsInfo, 0, 16, "{desc}CAN Axle Weight\u00A0{lp}", ETelemetricValueType.Unsigned, 65535, 1, 0, "kg", "Obciążenie osi\u00A0{lp}\u00A0pojazdu", "", "86,88,90,92,94,{EXT_},87,89,91,93,95");

            // A signed field with multiplier 5. The multiplier is stored as given, as with every
            // row.
            Add(telemetricsInfo, 0, 16, "{desc}CAN Distance to service", ETelemetricValueType.Signed, 32767, 5, 0, "km", "Dystans jaki pozostał do następnego serwisu (wartość ujemna oznacza o ile został przekroczony dystans)", "", "96,{EXT_},97");

            Add(telemetricsInfo, 0, 16, "{desc}CAN Time to service", ETelemetricValueType.Signed, 32767, 1, 0, "dni", "Czas jaki pozostał do następnego serwisu (wartość ujemna oznacza o ile został przekroczony czas)", "", "98,{EXT_},99");

            Add(telemetricsInfo, 0, 16, "Internal Voltage", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "V", "Napięcie wewnętrzne urządzenia (4V4)", "", "100");

            // IDs 101 to 104 get {lp} values 1 to 4, the same numbering that row 225 gives IDs 201
            // to 204.
            Add(telemetricsInfo, 0, 16, "1-Wire Temperature Sensor\u00A0{lp}", ETelemetricValueType.Signed, 32767, 0.1, 0, "°C", "Wartość temperatury z czujnika\u00A0{lp}\u00A01-Wire", "", "101,102,103,104");

            // These signed rows pass UInt64.MaxValue as the error value, unlike the 32767 used by
            // the signed row at 115.
            Add(telemetricsInfo, 0, 16, "Accelerometer X-axis", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "mg", "Wartość przyspieszenia na osi X", "", "105");

            Add(telemetricsInfo, 0, 16, "Accelerometer Y-axis", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "mg", "Wartość przyspieszenia na osi Y", "", "106");

            Add(telemetricsInfo, 0, 16, "Accelerometer Z-axis", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "mg", "Wartość przyspieszenia na osi Z", "", "107");

            Add(telemetricsInfo, 0, 16, "Accelerometer variation", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "?", "Odchylenie wartości przyspieszenia od średniej (wykrywanie ruchu)", "", "108");

            // Both entries take {lp} from the same counter. For ID 109, "FIN 1" has a description
            // that names AIN 1.
            Add(telemetricsInfo, 0, 16, "FIN\u00A0{lp}", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "Hz", "Częstotliwość na wejściu AIN\u00A0{lp}", "", "109,110");

            // A 32-bit Hex row over IDs 128/129, followed by bit rows at shifts 0 to 20 of the
            // same value. Each of the 22 rows makes two entries, one unprefixed and one
            // "EXT_"-prefixed.
            Add(telemetricsInfo, 0, 32, "{desc}CAN Flags", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Flagi odczytane z magistrali CAN", "", "128,{EXT_},129");
            Add(telemetricsInfo, 0, 1, "{desc}CAN Flag Ignition", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Stacyjka", "", "128,{EXT_},129");
            Add(telemetricsInfo, 1, 1, "{desc}CAN Flag\u00A0Brake", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Hamulec", "", "128,{EXT_},129");
            Add(telemetricsInfo, 2, 1, "{desc}CAN Flag\u00A0Parking Brake", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Hamulec ręczny/postojowy", "", "128,{EXT_},129");
            Add(telemetricsInfo, 3, 1, "{desc}CAN Flag\u00A0Air Conditioner\u00A0", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Klimatyzacja", "", "128,{EXT_},129");
            Add(telemetricsInfo, 4, 1, "{desc}CAN Flag\u00A0Driver Seat Belt", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Pas kierowcy niezapęty", "", "128,{EXT_},129");
            Add(telemetricsInfo, 5, 1, "{desc}CAN Flag Power Takeoff", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Przystawka mocy (PTO)", "", "128,{EXT_},129");
            Add(telemetricsInfo, 6, 1, "{desc}CAN Flag\u00A0Cruise Control", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Tempomat", "", "128,{EXT_},129");
            Add(telemetricsInfo, 7, 1, "{desc}CAN Flag\u00A0Check Engine", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Kontrolka MIL (Malfunction Indication Light)", "", "128,{EXT_},129");
            Add(telemetricsInfo, 8, 1, "{desc}CAN Flag\u00A0ECar Charging", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Ładowanie pojazdu elektrycznego", "", "128,{EXT_},129");
            Add(telemetricsInfo, 9, 1, "{desc}CAN Flag\u00A0ECar Charging Wire Plugged", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wtyczka ładowarki podłączona do gniazda ładowania", "", "128,{EXT_},129");
            Add(telemetricsInfo, 10, 1, "{desc}CAN Flag\u00A0Battery Uncharged", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Kontrolka braku ładowania akumulatora", "", "128,{EXT_},129");
            Add(telemetricsInfo, 11, 1, "{desc}CAN Flag\u00A0Webasto", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Webasto", "", "128,{EXT_},129");
            Add(telemetricsInfo, 12, 1, "{desc}CAN Flag\u00A0ABS Indicator", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Kontrolka systemu ABS", "", "128,{EXT_},129");
            Add(telemetricsInfo, 13, 1, "{desc}CAN Flag ABS Active", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "ABS aktywny (w tym momencie zapobiega poślizgowi)", "", "128,{EXT_},129");
            Add(telemetricsInfo, 14, 1, "{desc}CAN Flag ESP Indicator", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Kontrolka systemu ESP", "", "128,{EXT_},129");
            Add(telemetricsInfo, 15, 1, "{desc}CAN Flag ESP Active", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "ESP aktywny (w tym momencie zapobiega utracie kontroli nad trakcją pojazdu)", "", "128,{EXT_},129");
            Add(telemetricsInfo, 16, 1, "{desc}CAN Flag\u00A0Engine Coolant Low Level\u00A0", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Niski poziom płynu chłodniczego", "", "128,{EXT_},129");
            Add(telemetricsInfo, 17, 1, "{desc}CAN Flag\u00A0Engine Coolant High Temperature\u00A0", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wysoka temperatura płynu chłodniczego", "", "128,{EXT_},129");
            Add(telemetricsInfo, 18, 1, "{desc}CAN Flag\u00A0Engine Oil Low Pressure\u00A0", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Niskie ciśnienie oleju", "", "128,{EXT_},129");
            Add(telemetricsInfo, 19, 1, "{desc}CAN Flag\u00A0Engine Oil Low Level", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Niski poziom oleju", "", "128,{EXT_},129");
            Add(telemetricsInfo, 20, 1, "{desc}CAN Flag\u00A0Engine Oil High Temperature", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Wysoka temperatura oleju", "", "128,{EXT_},129");

            // The 32-bit unsigned CAN rows pass 4294967295, the all-ones 32-bit value. The non-CAN
            // 32-bit rows below pass UInt64.MaxValue or 0 instead.
            Add(telemetricsInfo, 0, 32, "{desc}CAN Odometer", ETelemetricValueType.Unsigned, 4294967295, 0.001, 0, "km", "Całkowity przebieg pojazdu", "", "130,{EXT_},131");
            Add(telemetricsInfo, 0, 32, "{desc}CAN Fuel/Energy Used 1", ETelemetricValueType.Unsigned, 4294967295, 0.01, 0, "L, kg, kWh", "Zużycie paliwa/energii ze źródła podstawowego (jednostka dostępna w parametrze 198)\r\nL - paliwa płynne\r\nkg - CNG\r\nkWh - energia elektryczna", "", "132,{EXT_},133");
            Add(telemetricsInfo, 0, 32, "{desc}CAN Fuel/Energy Used 2", ETelemetricValueType.Unsigned, 4294967295, 0.01, 0, "L, kg, kWh", "Zużycie\u00A0paliwa/energii ze źródła alternatywnego (jednostka dostępna w parametrze 198)\r\nL - paliwa płynne\r\nkg - CNG\r\nkWh - energia elektryczna", "", "134,{EXT_},135");
            Add(telemetricsInfo, 0, 32, "{desc}CAN Engine Work Time", ETelemetricValueType.Unsigned, 4294967295, 1, 0, "s", "Czas pracy silnika", "", "136,{EXT_},137");
            // The rows from here to ID 190 each list a single ID without a brace token, so {desc}
            // stays empty and each row makes one entry.
            Add(telemetricsInfo, 0, 32, "Gnss Odometer", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "km", "Przebieg", "", "138");
            Add(telemetricsInfo, 0, 32, "Seconds From Start", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "s", "Liczba sekund od startu urządzenia", "", "139");

            // Error value 0 is passed through to TelemetricValueInfo unchanged, the same as every
            // other argument.
            Add(telemetricsInfo, 0, 32, "Operator Code", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Kod operatora (MCC + MNC (trzy najmłodsze cyfry))", "", "140");

            Add(telemetricsInfo, 0, 32, "Cell Identity", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Numer komórki w sieci:\r\ndla sieci 4G - Enhanced CID", "", "141");

            // IDs 142 and 143 resolve to "CIN 1" and "CIN 2". Their descriptions name AIN 1 and
            // AIN 2, matching the FIN rows.
            Add(telemetricsInfo, 0, 32, "CIN\u00A0{lp}", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "", "Liczba impulsów na wejściu AIN\u00A0{lp}", "", "142,143");

            // A multiplier greater than 1 is stored just like the fractional ones.
            Add(telemetricsInfo, 0, 32, "CAN Air Used", ETelemetricValueType.Unsigned, UInt64.MaxValue, 100, 0, "g", "Skumulowana masa powietrza, która przepłynęła przez kolektor dolotowy", "", "189");

            Add(telemetricsInfo, 0, 32, "SelfDiagnostic Status", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "", "Status autodiagnostyki urządzenia\r\n<0 - autodiagnostyka nieuruchomiona lub niezakończona\r\n0 - autodiagnostyka zakończona sukcesem\r\n> 0 - autodiagnostyka zakończona błędem (poszczególne bity zawierają status poszczególnych modułów)", "", "190");

            // The four rows for ID 192 lie next to each other at shifts 0, 32, 64 and 80 with
            // widths 32, 32, 16 and 16. Together they span bits 0 to 95 of one parameter.
            Add(telemetricsInfo, 0, 32, "Latitude", ETelemetricValueType.Signed, 2147483647, 0.0000001, 0, "°", "Szerokość geograficzna / Latitude (dodatnie dla północy, ujemne dla południa)", "", "192");
            Add(telemetricsInfo, 32, 32, "Longitude", ETelemetricValueType.Signed, 2147483647, 0.0000001, 0, "°", "Długość geograficzna / Longitude (dodatnie dla wschodu, ujemne dla zachodu)", "", "192");
            Add(telemetricsInfo, 64, 16, "Speed", ETelemetricValueType.Unsigned, 65535, 0.1, 0, "km/h", "Prędkość", "", "192");
            Add(telemetricsInfo, 80, 16, "Course", ETelemetricValueType.Unsigned, 65535, 1, 0, "°", "Kurs (mierzony zgodnie z ruchem wskazówek zegara względem północy)", "", "192");

            // Four 64-bit fields at shifts 0, 64, 128 and 192 under ID 193, for 256 bits in all.
            // Their type is Signed_BE, not Signed.
            Add(telemetricsInfo, 0, 64, "iButton ID0", ETelemetricValueType.Signed_BE, 0, 1, 0, "", "Identyfikator pastylki iButton0 / tagu RFID0", "", "193");
            Add(telemetricsInfo, 64, 64, "iButton ID1", ETelemetricValueType.Signed_BE, 0, 1, 0, "", "Identyfikator pastylki iButton1 / tagu RFID1", "", "193");
            Add(telemetricsInfo, 128, 64, "iButton ID2", ETelemetricValueType.Signed_BE, 0, 1, 0, "", "Identyfikator pastylki iButton2 / tagu RFID2", "", "193");
            Add(telemetricsInfo, 192, 64, "iButton ID3", ETelemetricValueType.Signed_BE, 0, 1, 0, "", "Identyfikator pastylki iButton3 / tagu RFID3", "", "193");

            // A 128-bit VarChar field. Each driver ID row uses its own single ID, 194 or 196.
            Add(telemetricsInfo, 0, 128, "CAN/D8 Driver 1 ID", ETelemetricValueType.VarChar, UInt64.MaxValue, 1, 0, "", "Karta kierowcy 1 - numer identyfikacyjny\r\n0 znaków - dane niedostępne\r\n1 znak o wartości 0 - brak karty kierowcy\r\n16 znaków - numer identyfikacyjny", "", "194");
            Add(telemetricsInfo, 0, 128, "CAN/D8 Driver 2 ID", ETelemetricValueType.VarChar, UInt64.MaxValue, 1, 0, "", "Karta kierowcy 2 - numer identyfikacyjny\r\n0 znaków - dane niedostępne\r\n1 znak o wartości 0 - brak karty kierowcy\r\n16 znaków - numer identyfikacyjny", "", "196");

            // Packs nine small fields into IDs 198/199 at shifts 0, 4, 8, 12, 16, 24, 26, 28 and
            // 30, with widths of 4 or 2 bits. The descriptions refer to other rows by parameter
            // number.
            Add(telemetricsInfo, 0, 4, "{desc}CAN Fuel/Energy Used 1 Unit", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Jednostka i rozdzielczość zużycia 1 (parametr 132)\r\n0 - jednostka nieznana\r\n1 - 10 ml (np. paliwa płynne)\r\n2 - 10 gram (np. CNG)\r\n3 - 10 Wh (np. energia)", "", "198,{EXT_},199");
            Add(telemetricsInfo, 4, 4, "{desc}CAN Fuel/Energy Used 2 Unit", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Jednostka i rozdzielczość zużycia 2 (parametr 134)", "", "198,{EXT_},199");
            Add(telemetricsInfo, 8, 4, "{desc}CAN Fuel/Energy Level 1 Unit", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Jednostka i rozdzielczość poziomu paliwa/energii1 (parametr 76)\r\n0 - jednostka nieznana\r\n1 - 0.1 %\r\n2 - 0.1 L\r\n3 - 0.1 kg\r\n4 -\u00A00.01 bar", "", "198,{EXT_},199");
            Add(telemetricsInfo, 12, 4, "{desc}CAN Fuel/Energy Level 2 Unit", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Jednostka i rozdzielczość poziomu paliwa/energii 2 (parametr 78)", "", "198,{EXT_},199");
            Add(telemetricsInfo, 16, 4, "{desc}CAN AdBlue Level Unit", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Jednostka i rozdzielczość poziomu AdBlue\u00A0(parametr 80)\r\n0 - jednostka nieznana\r\n1 - 0.1 %\r\n2 - 0.1 L", "", "198,{EXT_},199");
            Add(telemetricsInfo, 24, 2, "{desc}CAN/D8 Driver 1 Work Data Source", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Źródło danych dla trybu pracy kierowcy 1 (parametr 20)\r\n0 - źródło danych nieznane\r\n1 - dane pochodzą z magistrali CAN\r\n2 - dane pochodzą z linii D8", "", "198,{EXT_},199");
            Add(telemetricsInfo, 26, 2, "{desc}CAN/D8 Driver 2 Work Data Source", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Źródło danych dla trybu pracy kierowcy 2 (parametr 22)", "", "198,{EXT_},199");
            // This row and the next have no {desc} marker. So IDs 198 and 199 both get the same
            // name, and only the ID tells them apart.
            Add(telemetricsInfo, 28, 2, "CAN/D8 Driver 1 Id Data Source", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Źródło danych dla identyfikatora kierowcy 1\u00A0(parametr 194)", "", "198,{EXT_},199");
            Add(telemetricsInfo, 30, 2, "CAN/D8 Driver 2 Id Data Source", ETelemetricValueType.Unsigned, 0, 1, 0, "", "Źródło danych dla identyfikatora kierowcy 2\u00A0(parametr 196)", "", "198,{EXT_},199");

            // ID 200 holds four fields at shifts 0, 16, 24 and 32 with widths 16, 8, 8 and 8.
            Add(telemetricsInfo, 0, 16, "Acceleration Intensity", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "(km/h)2", "Natężenie przyspieszania (zliczone od poprzedniego rekordu)", "", "200");
            Add(telemetricsInfo, 16, 8, "Max Acceleration", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.02, 0, "g", "Maksymalne przyspieszenie (od poprzedniego rekordu)", "", "200");
            Add(telemetricsInfo, 24, 8, "Max Deceleration", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.02, 0, "g", "Maksymalne zwalnianie/hamowanie (od poprzedniego rekordu)", "", "200");
            Add(telemetricsInfo, 32, 8, "Max Turning Acceleration", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.02, 0, "g", "Maksymalne przyspieszenie boczne (od poprzedniego rekordu)", "", "200");

            // Four 64-bit Hex entries. IDs 201 to 204 resolve to sensors 1 to 4.
            Add(telemetricsInfo, 0, 64, "1-Wire Sensor\u00A0{lp}\u00A0ID", ETelemetricValueType.Hex, 0, 1, 0, "", "ID czujnika\u00A0{lp}\u00A01-Wire", "", "201,202,203,204");

            // Each BLE row lists ten IDs, 211 to 220, with no brace token. So each row makes ten
            // entries numbered 1 to 10, and the seventeen BLE rows add 170 entries in all.
            Add(telemetricsInfo, 0, 1, "BLE\u00A0{lp}\u00A0RSSI Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość RSSI", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 1, 1, "BLE\u00A0{lp}\u00A0Temperature Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość temperatury", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 2, 1, "BLE\u00A0{lp}\u00A0Humidity Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość wilgotności", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 3, 1, "BLE\u00A0{lp}\u00A0Analog Input Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość wejścia analogowego", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 4, 1, "BLE\u00A0{lp}\u00A0DIN State Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy na pozycji 'DIN State' jest przesyłany stan wejścia binarnego", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 5, 1, "BLE\u00A0{lp}\u00A0DIN Counter Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość licznika impulsów (z wejścia DIN lub czujnika pola magnetycznego)", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 6, 1, "BLE\u00A0{lp}\u00A0Battery Level Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość poziomu baterii", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 7, 1, "BLE\u00A0{lp}\u00A0Battery Voltage Available", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Określa czy w dalszej części parametru przesyłana jest wartość napięcia na baterii", "", "211,212,213,214,215,216,217,218,219,220");
            // Bits 14 and 15 sit in the same 16-bit span as the availability bits at shifts 0 to
            // 7.
            Add(telemetricsInfo, 14, 1, "BLE\u00A0{lp}\u00A0DIN State", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Stan wejścia binarnego", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 15, 1, "BLE\u00A0{lp}\u00A0Low Battery", ETelemetricValueType.Bit, UInt64.MaxValue, 1, 0, "", "Bateria w czujniku bliska rozładowania", "", "211,212,213,214,215,216,217,218,219,220");
            // From shift 16 onward the fields follow one after another: RSSI at 16, temperature at
            // 24, humidity at 40, analog input at 48, counter at 64, battery level at 80 and
            // battery voltage at 88.
            Add(telemetricsInfo, 16, 8, "BLE\u00A0{lp}\u00A0RSSI", ETelemetricValueType.Signed, UInt64.MaxValue, 1, 0, "", "Moc odbieranego sygnału z czujnika", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 24, 16, "BLE\u00A0{lp}\u00A0Temperature", ETelemetricValueType.Signed, UInt64.MaxValue, 0.1, 0, "°C", "Wartość temperatury z czujnika", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 40, 8, "BLE\u00A0{lp}\u00A0Humidity", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "%", "Wartość wilgotności z czujnika", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 48, 16, "BLE\u00A0{lp}\u00A0Analog Input", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "V", "Wartość napięcia na wejściu analogowym", "", "211,212,213,214,215,216,217,218,219,220");
            // The counter uses width 15. The next field starts at shift 80, not at 79.
            Add(telemetricsInfo, 64, 15, "BLE\u00A0{lp}\u00A0DIN Counter", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "", "Wartość licznika impulsów\u00A0(z wejścia DIN lub czujnika pola magnetycznego)", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 80, 8, "BLE\u00A0{lp}\u00A0Battery Level", ETelemetricValueType.Unsigned, UInt64.MaxValue, 1, 0, "%", "Poziom baterii", "", "211,212,213,214,215,216,217,218,219,220");
            Add(telemetricsInfo, 88, 16, "BLE\u00A0{lp}\u00A0Battery Voltage", ETelemetricValueType.Unsigned, UInt64.MaxValue, 0.001, 0, "V", "Napięcie baterii", "", "211,212,213,214,215,216,217,218,219,220");

            // The last row makes ten 128-bit Hex entries. IDs 221 to 230 resolve to "ModBus
            // Registry 1" through "10".
            Add(telemetricsInfo, 0, 128, "ModBus Registry\u00A0{lp}", ETelemetricValueType.Hex, UInt64.MaxValue, 1, 0, "", "Wartość odczytanego rejestru/rejestrów ModBus", "", "221,222,223,224,225,226,227,228,229,230");
        }
    }
}
