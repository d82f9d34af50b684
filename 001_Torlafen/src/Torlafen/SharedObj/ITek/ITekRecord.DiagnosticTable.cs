/*
 * Builds the static catalogue of diagnostic parameters that ITekRecord.Diagnostic keeps in two
 * shared maps. Initialize empties ParamsInfoByVer and registers one table under version 0, keyed
 * by each ParamInfo's Key. It fills that table with one entry per plain value, one per flag bit
 * (BitMask) and one per field inside a composite parameter (InStructOffset). It then empties
 * ParamsInfoByID and regroups every version 0 entry into lists by ParamID, so a flag word and its
 * bits, or a structure and its fields, come back together. ParamsInfoByID matches ParamsInfoByVer
 * only as it stood when Initialize last finished.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torlafen.SharedObj.ITek
{
    public partial class ITekRecord
    {
        public partial class Diagnostic
        {
            /// <summary>
            /// Załadowanie informacji o parametrach.
            /// </summary>
            public static void Initialize()
            {
                // Clearing first makes Initialize repeatable. Without it, a second call would
                // reach ParamsInfoByVer.Add(0, ...) with key 0 already present, and Dictionary.Add
                // throws ArgumentException on a duplicate key. Tables registered under any other
                // version before this call are dropped too, because only version 0 is rebuilt
                // below.
                ParamsInfoByVer.Clear();
                // This is the only version number registered in the shown code. ParamsInfoByVer
                // therefore ends with the single key 0, and the regrouping loop at the end runs
                // its outer body exactly once.
                int ver = 0;
                // The table is keyed by the uint ParamInfo.Key rather than by ParamID, because
                // many entries share a ParamID: a flag word and its bits, or a structure and its
                // fields. Every Add below is Dictionary.Add, which throws on a repeated key, so
                // Key must differ for every entry. One collision stops Initialize part way,
                // leaving ParamsInfoByVer[0] partly filled and ParamsInfoByID still holding what
                // an earlier call built.
                Dictionary<uint, ParamInfo> paramsInf = new Dictionary<uint, ParamInfo>();
                // The empty dictionary is registered before it is filled. Dictionary is a
                // reference type, so every later paramsInf.Add is visible through
                // ParamsInfoByVer[0] without a second registration step.
                ParamsInfoByVer.Add(ver, paramsInf);
                // IDs 1000 to 1007 are the only entries declared with Size 0. They cover receive
                // and record time, frame type, frame status and four GPS values. Their IDs sit far
                // above the 30 to 255 range used by almost all other entries, so they never share
                // a ParamsInfoByID list with those.
                ParamInfo pi = new ParamInfo
                {
                    ParamID = 1000,
                    Size = 0,
                    ShortInfo = "ReceiveTime",
                    Description = "Czas pobrania przez serwer"
                };
                // The local pi is reassigned to a freshly built ParamInfo before each Add.
                // Reassigning pi does not touch what was already stored under an earlier Key, so
                // each Add stores exactly the entry initialized just above it. The same
                // build-then-add pair repeats for every entry in the method.
                paramsInf.Add(pi.Key, pi);
                // RecordTime, the time the device took the measurement, gets its own ID, 1001.
                // ReceiveTime, the time the server fetched it, is 1000. The two time stamps of one
                // record therefore never share a ParamsInfoByID list.
                pi = new ParamInfo
                {
                    ParamID = 1001,
                    Size = 0,
                    ShortInfo = "RecordTime",
                    Description = "Czas wykonania pomiaru przez urządzenie"
                };
                paramsInf.Add(pi.Key, pi);
                // FrameType 1002 names the communication frame type as a single value; the table
                // lists no bit breakdown for it.
                pi = new ParamInfo
                {
                    ParamID = 1002,
                    Size = 0,
                    ShortInfo = "FrameType",
                    Description = "Typ ramki komunikacyjnej"
                };
                paramsInf.Add(pi.Key, pi);
                // Status 1003 describes the measurement frame as a whole. The bit-level status
                // flags are catalogued separately, under 1009 and under 33.
                pi = new ParamInfo
                {
                    ParamID = 1003,
                    Size = 0,
                    ShortInfo = "Status",
                    Description = "Status ramki pomiarowej"
                };
                paramsInf.Add(pi.Key, pi);
                // GPSLongitude and GPSLatitude (1004, 1005) carry Size 0. The Longitude and
                // Latitude entries at 34 and 35 carry Size 4. The two pairs share descriptions but
                // have distinct IDs, so a lookup by ParamID returns only one member of each pair.
                pi = new ParamInfo
                {
                    ParamID = 1004,
                    Size = 0,
                    ShortInfo = "GPSLongitude",
                    Description = "Długość geograficzna pozycji"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1005,
                    Size = 0,
                    ShortInfo = "GPSLatitude",
                    Description = "Szerokość geograficzna pozycji"
                };
                paramsInf.Add(pi.Key, pi);
                // GPSMaxSpeed 1006 has the same description as MaxSpeed 36 but Size 0 instead of
                // 2. The two are separate IDs.
                pi = new ParamInfo
                {
                    ParamID = 1006,
                    Size = 0,
                    ShortInfo = "GPSMaxSpeed",
                    Description = "Prędkość maksymalna"
                };
                paramsInf.Add(pi.Key, pi);
                // GPSOdometer 1007 is the Size 0 counterpart of Odometer 41, which is 4 bytes
                // wide. The descriptions differ, one naming GPS as the source, so the table keeps
                // both.
                pi = new ParamInfo
                {
                    ParamID = 1007,
                    Size = 0,
                    ShortInfo = "GPSOdometer",
                    Description = "Licznik kilometrów z GPS"
                };
                paramsInf.Add(pi.Key, pi);
                // FrameNR 1008 is the first entry in the 1000 range with a nonzero Size: 4 bytes,
                // or 32 bits of frame number.
                pi = new ParamInfo
                {
                    ParamID = 1008,
                    Size = 4,
                    ShortInfo = "FrameNR",
                    Description = "Numer ramki"
                };
                paramsInf.Add(pi.Key, pi);
                // The plain 1009 entry has no BitMask and describes the whole 2-byte flag word.
                // The twelve entries after it reuse ParamID 1009 and Size 2 and add one BitMask
                // each. ParamsInfoByID[0][1009] therefore ends up holding thirteen entries, the
                // word plus its twelve bits.
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    ShortInfo = "FStatusFlags",
                    Description = "Flagi statusowe"
                };
                paramsInf.Add(pi.Key, pi);
                // The masks under 1009 run 0x0001, 0x0002, 0x0004 and so on up to 0x0800, one
                // distinct bit per entry, so no two flags overlap. Worked example: a word of
                // 0x0825 has exactly the bits of SF_Power (0x0001), SF_Charging (0x0004), SF_TCP
                // (0x0020) and SF_PowerOFF (0x0800) set, and no other bit that this group names.
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0001,
                    ShortInfo = "SF_Power",
                    Description = "Zasilanie OK (U > 10V)"
                };
                // This Add succeeds only if the Key of the 0x0001 bit entry differs from the Key
                // of the bare 1009 word added just before. ParamID and Size are identical, so
                // BitMask is the only field left to tell them apart.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0002,
                    ShortInfo = "SF_Bat",
                    Description = "Bateria OK"
                };
                // SF_Bat takes bit 0x0002, next to SF_Power at 0x0001. Power and battery state are
                // independent bits, so both, either or neither can be set in one word.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0004,
                    ShortInfo = "SF_Charging",
                    Description = "Ładowanie baterii"
                };
                // SF_Charging at 0x0004 is a separate bit from SF_Bat at 0x0002. Whether the
                // battery is OK and whether it is charging are read from different bits of the
                // same word.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0008,
                    ShortInfo = "SF_GPS",
                    Description = "GPS OK"
                };
                // SF_GPS, SF_GPRS and SF_TCP take the consecutive bits 0x0008, 0x0010 and 0x0020.
                // Each link state is a separate flag rather than one combined value.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0010,
                    ShortInfo = "SF_GPRS",
                    Description = "GPRS OK"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0020,
                    ShortInfo = "SF_TCP",
                    Description = "Połączenie TCP z centrum"
                };
                // SF_TCP at 0x0020 flags the TCP connection to the centre and is the highest mask
                // of the group's low nibble pair 0x0010 to 0x0020.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0040,
                    ShortInfo = "SF_Roaming",
                    Description = "Roaming"
                };
                // SF_Roaming at 0x0040 and SF_GPRSPatch at 0x0080 fill the remaining bits of the
                // low byte. Every bit from 0x0001 to 0x0080 has a name under 1009.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0080,
                    ShortInfo = "SF_GPRSPatch",Description = "Reset GPRS - łata"
                };
                paramsInf.Add(pi.Key, pi);
                // SF_NoGPSAnt is the first mask above 0x00FF. From here on the flags live in the
                // high byte, so the word has to be read as 2 bytes, matching the Size 2 kept on
                // every 1009 bit entry.
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,BitMask = 0x0100,
                    ShortInfo = "SF_NoGPSAnt",Description = "Brak anteny GPS"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0200,
                    ShortInfo = "SF_GPSAntSC",
                    Description = "Zwarcie anteny GPS"
                };
                // SF_GPSAntSC at 0x0200 flags a shorted GPS antenna. SF_NoGPSAnt at 0x0100 flags a
                // missing one. The two antenna faults use separate bits.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0400,
                    ShortInfo = "SF_ECO",
                    Description = "Praca w trybie ECO"
                };
                // SF_ECO at 0x0400 marks work in ECO mode. It is one more independent flag in the
                // high byte.
                paramsInf.Add(pi.Key, pi);
                // SF_PowerOFF at 0x0800 is the highest mask named under 1009. Bits 0x1000 to
                // 0x8000 of the word have no entry, so a set bit there maps to no ShortInfo in
                // this table.
                pi = new ParamInfo
                {
                    ParamID = 1009,
                    Size = 2,
                    BitMask = 0x0800,
                    ShortInfo = "SF_PowerOFF",
                    Description = "Odcięcie zasilania (U <= 2.5V)"
                };
                paramsInf.Add(pi.Key, pi);
                // From here the IDs drop to the 30 to 255 range. SN and PhoneNr (30, 31) are 8
                // bytes each. The table records only that width, not how the digits are laid out
                // within those bytes.
                pi = new ParamInfo
                {
                    ParamID = 30,
                    Size = 8,
                    ShortInfo = "SN",
                    Description = "Numer seryjny - IMEI"
                };
                paramsInf.Add(pi.Key, pi);
                // PhoneNr 31 has the same 8-byte width as SN 30. The two are separate IDs, so each
                // one gets its own one-entry list in ParamsInfoByID.
                pi = new ParamInfo
                {
                    ParamID = 31,
                    Size = 8,
                    ShortInfo = "PhoneNr",
                    Description = "Numer telefonu karty SIM"
                };
                paramsInf.Add(pi.Key, pi);
                // RunTime 32 is a 4-byte count of seconds since the device started.
                pi = new ParamInfo
                {
                    ParamID = 32,
                    Size = 4,
                    ShortInfo = "RunTime",
                    Description = "Ilość sekund od uruchomienia"
                };
                paramsInf.Add(pi.Key, pi);
                // StatusFlags 33 repeats the 1009 layout exactly: a bare 2-byte word followed by
                // the same twelve masks, with the same ShortInfo and Description. ShortInfo is
                // therefore not unique across the table; SF_Power appears under both 1009 and 33.
                // Only ParamID together with BitMask separates such entries.
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    ShortInfo = "StatusFlags",
                    Description = "Flagi statusowe"
                };
                paramsInf.Add(pi.Key, pi);
                // The same Key rule holds as under 1009. This entry differs from the bare 33 word
                // only in BitMask, and from the 1009 SF_Power entry only in ParamID, so Key has to
                // reflect both fields for every Add here to succeed.
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0001,
                    ShortInfo = "SF_Power",
                    Description = "Zasilanie OK (U > 10V)"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0002,
                    ShortInfo = "SF_Bat",
                    Description = "Bateria OK"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {


                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0004,
                    ShortInfo = "SF_Charging",
                    Description = "Ładowanie baterii"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0008,
                    ShortInfo = "SF_GPS",
                    Description = "GPS OK"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0010,
                    ShortInfo = "SF_GPRS",
                    Description = "GPRS OK"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0020,
                    ShortInfo = "SF_TCP",
                    Description = "Połączenie TCP z centrum"
                };
                // SF_TCP under 33 uses 0x0020, the same mask as under 1009. A word read under
                // either ID yields the same flag names for the same bits.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2, 
                    BitMask = 0x0040,
                    ShortInfo = "SF_Roaming",
                    Description = "Roaming"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {

                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0080,
                    ShortInfo = "SF_GPRSPatch",
                    Description = "Reset GPRS - łata"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0100,
                    ShortInfo = "SF_NoGPSAnt",
                    Description = "Brak anteny GPS"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0200,
                    ShortInfo = "SF_GPSAntSC",
                    Description = "Zwarcie anteny GPS"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0400,
                    ShortInfo = "SF_ECO",
                    Description = "Praca w trybie ECO"
                };
                paramsInf.Add(pi.Key, pi);
                // SF_PowerOFF at 0x0800 closes the 33 group. ParamsInfoByID[0][33] ends up with
                // thirteen entries, the word plus twelve bits, mirroring 1009.
                pi = new ParamInfo
                {
                    ParamID = 33,
                    Size = 2,
                    BitMask = 0x0800,
                    ShortInfo = "SF_PowerOFF",
                    Description = "Odcięcie zasilania (U <= 2.5V)"
                };
                paramsInf.Add(pi.Key, pi);
                // Longitude 34 and Latitude 35 are 4 bytes each, unlike the Size 0 GPS position
                // entries at 1004 and 1005.
                pi = new ParamInfo
                {
                    ParamID = 34,
                    Size = 4,
                    ShortInfo = "Longitude",
                    Description = "Długość geograficzna pozycji"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 35,
                    Size = 4,
                    ShortInfo = "Latitude",
                    Description = "Szerokość geograficzna pozycji"
                };
                paramsInf.Add(pi.Key, pi);
                // MaxSpeed 36 and CurrentSpeed 37 are 2 bytes each, which gives each 65536
                // distinct raw values. The table stores no unit or scale for them.
                pi = new ParamInfo
                {
                    ParamID = 36,
                    Size = 2,
                    ShortInfo = "MaxSpeed",
                    Description = "Prędkość maksymalna"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 37,
                    Size = 2,
                    ShortInfo = "CurrentSpeed",
                    Description = "Aktualna prędkość"
                };
                paramsInf.Add(pi.Key, pi);
                // Sat 38 is a single byte, so the satellite count has 256 possible raw values (0
                // to 255).
                pi = new ParamInfo
                {
                    ParamID = 38,
                    Size = 1,
                    ShortInfo = "Sat",
                    Description = "Ilość satelitów"
                };
                paramsInf.Add(pi.Key, pi);
                // Altitude 39 and Direction 40 are both 2 bytes wide. Neither entry carries a unit
                // or scale here.
                pi = new ParamInfo
                {
                    ParamID = 39,
                    Size = 2,
                    ShortInfo = "Altitude",
                    Description = "Wysokość nad poziomem morza"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 40,
                    Size = 2,
                    ShortInfo = "Direction",
                    Description = "Kierunek ruchu"
                };
                paramsInf.Add(pi.Key, pi);
                // Odometer 41 is 4 bytes, the widest of the position and motion values in the 34
                // to 41 run.
                pi = new ParamInfo
                {
                    ParamID = 41,
                    Size = 4,
                    ShortInfo = "Odometer",
                    Description = "Licznik przejechanych kilometrów"
                };
                paramsInf.Add(pi.Key, pi);
                // D1_Ign starts eight one-byte binary inputs, D1 to D8, at IDs 42 to 49, one ID
                // each. Each input has its own ParamID rather than a bit in a shared word, which
                // is why none of these entries sets BitMask. Input n sits at ID 41 + n; for
                // example, D5 is 46.
                pi = new ParamInfo
                {
                    ParamID = 42,
                    Size = 1,
                    ShortInfo = "D1_Ign",
                    Description = "Wejście binarne 1 (stacyjka)"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 43,
                    Size = 1,
                    ShortInfo = "D2",
                    Description = "Wejście binarne 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 44,
                    Size = 1,
                    ShortInfo = "D3",
                    Description = "Wejście binarne 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 45,
                    Size = 1,
                    ShortInfo = "D4",
                    Description = "Wejście binarne 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 46,
                    Size = 1,
                    ShortInfo = "D5",
                    Description = "Wejście binarne 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 47,
                    Size = 1,
                    ShortInfo = "D6",
                    Description = "Wejście binarne 6"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 48,
                    Size = 1,
                    ShortInfo = "D7",
                    Description = "Wejście binarne 7"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 49,
                    Size = 1,
                    ShortInfo = "D8",
                    Description = "Wejście binarne 8"
                };
                paramsInf.Add(pi.Key, pi);
                // ED1 to ED6 (50 to 55) are external binary inputs laid out like D1 to D8: one
                // byte and one ID each, with EDn at ID 49 + n.
                pi = new ParamInfo
                {
                    ParamID = 50,
                    Size = 1,
                    ShortInfo = "ED1",
                    Description = "Zewnętrzne wejście binarne 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 51,
                    Size = 1,
                    ShortInfo = "ED2",
                    Description = "Zewnętrzne wejście binarne 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 52,
                    Size = 1,
                    ShortInfo = "ED3",
                    Description = "Zewnętrzne wejście binarne 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 53,
                    Size = 1,
                    ShortInfo = "ED4",
                    Description = "Zewnętrzne wejście binarne 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 54,
                    Size = 1,
                    ShortInfo = "ED5",
                    Description = "Zewnętrzne wejście binarne 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 55,
                    Size = 1,
                    ShortInfo = "ED6",
                    Description = "Zewnętrzne wejście binarne 6"
                };
                paramsInf.Add(pi.Key, pi);
                // MotionGPS 56 and MotionAccel 57 report motion from two sources, GPS and
                // accelerometer, as separate one-byte IDs, so both can be read side by side.
                pi = new ParamInfo
                {
                    ParamID = 56,
                    Size = 1,
                    ShortInfo = "MotionGPS",
                    Description = "Ruch na podstawie GPS"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 57,
                    Size = 1,
                    ShortInfo = "MotionAccel",
                    Description = "Ruch na podstawie akcelerometru"
                };
                paramsInf.Add(pi.Key, pi);
                // AN1 to AN13 take IDs 58 to 70 in order, 2 bytes each. The ID of input n is 57 +
                // n; for example, AN10 is 67 and AN13 is 70.
                pi = new ParamInfo
                {
                    ParamID = 58,
                    Size = 2,
                    ShortInfo = "AN1",
                    Description = "Wejście analogowe 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 59,
                    Size = 2,
                    ShortInfo = "AN2",
                    Description = "Wejście analogowe 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 60,
                    Size = 2,
                    ShortInfo = "AN3",
                    Description = "Wejście analogowe 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 61,
                    Size = 2,
                    ShortInfo = "AN4",
                    Description = "Wejście analogowe 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 62,
                    Size = 2,
                    ShortInfo = "AN5",
                    Description = "Wejście analogowe 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 63,
                    Size = 2,
                    ShortInfo = "AN6",
                    Description = "Wejście analogowe 6"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 64,
                    Size = 2,
                    ShortInfo = "AN7",
                    Description = "Wejście analogowe 7"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 65,
                    Size = 2,
                    ShortInfo = "AN8",
                    Description = "Wejście analogowe 8"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 66,
                    Size = 2,
                    ShortInfo = "AN9",
                    Description = "Wejście analogowe 9"
                };
                paramsInf.Add(pi.Key, pi);
                // AN10 at 67 follows AN9 at 66. Two-digit input numbers do not break the 57 + n
                // rule.
                pi = new ParamInfo
                {
                    ParamID = 67,
                    Size = 2,
                    ShortInfo = "AN10",
                    Description = "Wejście analogowe 10"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 68,
                    Size = 2,
                    ShortInfo = "AN11",
                    Description = "Wejście analogowe 11"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 69,
                    Size = 2,
                    ShortInfo = "AN12",
                    Description = "Wejście analogowe 12"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 70,
                    Size = 2,
                    ShortInfo = "AN13",
                    Description = "Wejście analogowe 13"
                };
                paramsInf.Add(pi.Key, pi);
                // FRQ1 to FRQ3 (71 to 73) are 2-byte frequency inputs. The counter inputs that
                // follow are wider.
                pi = new ParamInfo
                {
                    ParamID = 71,
                    Size = 2,
                    ShortInfo = "FRQ1",
                    Description = "Wejście częstotliwości 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 72,
                    Size = 2,
                    ShortInfo = "FRQ2",
                    Description = "Wejście częstotliwości 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 73,
                    Size = 2,
                    ShortInfo = "FRQ3",
                    Description = "Wejście częstotliwości 3"
                };
                paramsInf.Add(pi.Key, pi);
                // CNT1 to CNT5 (74 to 78) are 4 bytes each, twice the width of the frequency
                // inputs just above. CNTn sits at 73 + n.
                pi = new ParamInfo
                {
                    ParamID = 74,
                    Size = 4,
                    ShortInfo = "CNT1",
                    Description = "Wejście licznikowe 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 75,
                    Size = 4,
                    ShortInfo = "CNT2",
                    Description = "Wejście licznikowe 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 76,
                    Size = 4,
                    ShortInfo = "CNT3",
                    Description = "Wejście licznikowe 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 77,
                    Size = 4,
                    ShortInfo = "CNT4",
                    Description = "Wejście licznikowe 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 78,
                    Size = 4,
                    ShortInfo = "CNT5",
                    Description = "Wejście licznikowe 5"
                };
                paramsInf.Add(pi.Key, pi);
                // iBTN1 and iBTN2 (79, 80) are 8-byte values, the same width as SN, PhoneNr and
                // the ExternalID entries further down.
                pi = new ParamInfo
                {
                    ParamID = 79,
                    Size = 8,
                    ShortInfo = "iBTN1",
                    Description = "Pastylka DALLAS nr 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 80,
                    Size = 8,
                    ShortInfo = "iBTN2",
                    Description = "Pastylka DALLAS nr 2"
                };
                paramsInf.Add(pi.Key, pi);
                // OUT1 to OUT8 (81 to 88) are one-byte binary outputs, one ID each, with OUTn at
                // 80 + n.
                pi = new ParamInfo
                {
                    ParamID = 81,
                    Size = 1,
                    ShortInfo = "OUT1",
                    Description = "Wyjście binarne 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 82,
                    Size = 1,
                    ShortInfo = "OUT2",
                    Description = "Wyjście binarne 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 83,
                    Size = 1,
                    ShortInfo = "OUT3",
                    Description = "Wyjście binarne 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 84,
                    Size = 1,
                    ShortInfo = "OUT4",
                    Description = "Wyjście binarne 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 85,
                    Size = 1,
                    ShortInfo = "OUT5",
                    Description = "Wyjście binarne 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 86,
                    Size = 1,
                    ShortInfo = "OUT6",
                    Description = "Wyjście binarne 6"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 87,
                    Size = 1,
                    ShortInfo = "OUT7",
                    Description = "Wyjście binarne 7"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 88,
                    Size = 1,
                    ShortInfo = "OUT8",
                    Description = "Wyjście binarne 8"
                };
                paramsInf.Add(pi.Key, pi);
                // The first CAN block begins here. C1 to C22 map to IDs 89 to 110 in order, so
                // CANn sits at 88 + n; for example, C14_TachoSpeed is 102. Sizes vary per signal
                // from 1 to 19 bytes.
                pi = new ParamInfo
                {
                    ParamID = 89,
                    Size = 1,
                    ShortInfo = "C1_Ign",
                    Description = "CAN1 - stacyjka"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 90,
                    Size = 1,
                    ShortInfo = "C2_Eng",
                    Description = "CAN2 - silnik"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 91,
                    Size = 4,
                    ShortInfo = "C3_Odometer",
                    Description = "CAN3 - licznik kilometrów"
                };
                // C4_FuelUsed (92) is 4 bytes, while C5_FuelLevel (93) just below is 2. Total
                // consumption and current level are separate IDs of different width.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 92,
                    Size = 4,
                    ShortInfo = "C4_FuelUsed",Description = "CAN4 - całkowite zużycie paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 93,
                    Size = 2,
                    ShortInfo = "C5_FuelLevel",
                    Description = "CAN5 - poziom paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 94,
                    Size = 2,
                    ShortInfo = "C6_Speed",
                    Description = "CAN6 - prędkość"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 95,
                    Size = 2,
                    ShortInfo = "C7_Rotation",
                    Description = "CAN7 - obroty"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 96,
                    Size = 1,
                    ShortInfo = "C8_EngineTemp",
                    Description = "CAN8 - temperatura silnika"
                };
                paramsInf.Add(pi.Key, pi);
                // C9_TotalEngineTime (97) is 4 bytes, like the other cumulative totals C3_Odometer
                // and C4_FuelUsed.
                pi = new ParamInfo
                {
                    ParamID = 97,
                    Size = 4,
                    ShortInfo = "C9_TotalEngineTime",
                    Description = "CAN9 - całkowity czas pracy silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 98,
                    Size = 4,
                    ShortInfo = "C10_AirTemp",
                    Description = "CAN10 - temperatura powietrza w silniku"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 99,
                    Size = 2,
                    ShortInfo = "C11_Indicators",
                    Description = "CAN11 - sygnały z pojazdu"
                };
                // C11_Indicators (99) is a 2-byte value. Unlike the flag words at 1009, 33 and
                // 159, it has no BitMask entries, so ParamsInfoByID holds only this one entry for
                // 99.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 100,
                    Size = 1,
                    ShortInfo = "C12_Lights",
                    Description = "CAN12 - włączone światła"
                };
                // C12_Lights (100) and C13_Dors (101) are single bytes. Like C11, they get no
                // per-bit entries in this table.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 101,
                    Size = 1,
                    ShortInfo = "C13_Dors",
                    Description = "CAN13 - otwarte drzwi"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 102,
                    Size = 2,
                    ShortInfo = "C14_TachoSpeed",
                    Description = "CAN14 - prędkość pojazdu z tachografu"
                };
                paramsInf.Add(pi.Key, pi);
                // The driver identifiers C15 and C16 (103, 104) are the widest entries in the
                // table at 19 bytes each. The tachograph card IDs at 209 and 210 further down use
                // 9 bytes.
                pi = new ParamInfo
                {
                    ParamID = 103,
                    Size = 19,
                    ShortInfo = "C15_DriverID1",
                    Description = "CAN15 - ID kierowcy 1 z tachografu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 104,
                    Size = 19,
                    ShortInfo = "C16_DriverID2",
                    Description = "CAN16 - ID kierowcy 2 z tachografu"
                };
                paramsInf.Add(pi.Key, pi);
                // C17 and C18 (105, 106) are one-byte work modes, one for each of the two drivers
                // whose IDs are at 103 and 104.
                pi = new ParamInfo
                {
                    ParamID = 105,
                    Size = 1,
                    ShortInfo = "C17_Driver1Work",
                    Description = "CAN17 - tryb pracy kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 106,
                    Size = 1,
                    ShortInfo = "C18_Driver2Work",
                    Description = "CAN18 - tryb pracy kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 107,
                    Size = 1,
                    ShortInfo = "C19_VehicleMove",
                    Description = "CAN19 - ruch pojazdu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 108,
                    Size = 1,
                    ShortInfo = "C20_Gear",
                    Description = "CAN20 - aktualny bieg"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 109,
                    Size = 1,
                    ShortInfo = "C21_AccelPosition",
                    Description = "CAN21 - położenie pedału gazu"
                };
                paramsInf.Add(pi.Key, pi);
                // C22_FirmwareVersion at 110 ends the first CAN block. The numbering continues at
                // C23 only from ID 200.
                pi = new ParamInfo
                {
                    ParamID = 110,
                    Size = 1,
                    ShortInfo = "C22_FirmwareVersion",
                    Description = "CAN22 - wersja firmware CAN"
                };
                paramsInf.Add(pi.Key, pi);
                // GSMLevel 111 is one byte of GSM signal level.
                pi = new ParamInfo
                {
                    ParamID = 111,
                    Size = 1,
                    ShortInfo = "GSMLevel",
                    Description = "Poziom sygnału GSM"
                };
                paramsInf.Add(pi.Key, pi);
                // AccelometerValue 112 holds the current motion intensity. AccelometerMax 113
                // holds the maximum since the last measurement. Both are 2 bytes.
                pi = new ParamInfo
                {
                    ParamID = 112,
                    Size = 2,
                    ShortInfo = "AccelometerValue",
                    Description = "Natężenie ruchu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 113,
                    Size = 2,
                    ShortInfo = "AccelometerMax",
                    Description = "Maksymalne natężenie ruchu od ostatniego pomiaru"
                };
                paramsInf.Add(pi.Key, pi);
                // RS1 to RS4 (114 to 117) are one-byte latch inputs, with RSn at 113 + n.
                pi = new ParamInfo
                {
                    ParamID = 114,
                    Size = 1,
                    ShortInfo = "RS1",
                    Description = "Wejście przerzutnikowe 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 115,
                    Size = 1,
                    ShortInfo = "RS2",
                    Description = "Wejście przerzutnikowe 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 116,
                    Size = 1,
                    ShortInfo = "RS3",
                    Description = "Wejście przerzutnikowe 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 117,
                    Size = 1,
                    ShortInfo = "RS4",
                    Description = "Wejście przerzutnikowe 4"
                };
                paramsInf.Add(pi.Key, pi);
                // The three digital fuel probe levels take IDs 118 to 120, 2 bytes each. IDs 121
                // to 131 have no entry, so ParamsInfoByID[0] has no list for them and TryGetValue
                // on those keys returns false.
                pi = new ParamInfo
                {
                    ParamID = 118,
                    Size = 2,
                    ShortInfo = "DigitalFuelProbeLevel1",
                    Description = "Uśredniony poziom paliwa z sondy cyfrowej 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 119,
                    Size = 2,
                    ShortInfo = "DigitalFuelProbeLevel2",
                    Description = "Uśredniony poziom paliwa z sondy cyfrowej 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 120,
                    Size = 2,
                    ShortInfo = "DigitalFuelProbeLevel3",
                    Description = "Uśredniony poziom paliwa z sondy cyfrowej 3"
                };
                paramsInf.Add(pi.Key, pi);
                // PowerLevel 132 and AcuLevel 133 are 2-byte voltages. CPUTemp 134 after them is a
                // single byte.
                pi = new ParamInfo
                {
                    ParamID = 132,
                    Size = 2,
                    ShortInfo = "PowerLevel",
                    Description = "Zasilanie urządzenia"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 133,
                    Size = 2,
                    ShortInfo = "AcuLevel",
                    Description = "Napięcie akumulatora"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 134,
                    Size = 1,
                    ShortInfo = "CPUTemp",
                    Description = "Temperatura CPU"
                };
                paramsInf.Add(pi.Key, pi);
                // ExternalID1 to ExternalID5 (135 to 139) are 8 bytes each, with ExternalIDn at
                // 134 + n.
                pi = new ParamInfo
                {
                    ParamID = 135,
                    Size = 8,
                    ShortInfo = "ExternalID1",
                    Description = "Zewnętrzny identyfikator 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 136,
                    Size = 8,
                    ShortInfo = "ExternalID2",
                    Description = "Zewnętrzny identyfikator 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 137,
                    Size = 8,
                    ShortInfo = "ExternalID3",
                    Description = "Zewnętrzny identyfikator 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 138,
                    Size = 8,
                    ShortInfo = "ExternalID4",
                    Description = "Zewnętrzny identyfikator 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 139,
                    Size = 8,
                    ShortInfo = "ExternalID5",
                    Description = "Zewnętrzny identyfikator5"
                };
                paramsInf.Add(pi.Key, pi);
                // TempDS1 to TempDS5 (140 to 144) are one byte each. The same five sensors appear
                // again at 154 to 158 as 2-byte entries whose descriptions state a resolution of
                // 0.1. Each sensor therefore has two IDs of different width.
                pi = new ParamInfo
                {
                    ParamID = 140,
                    Size = 1,
                    ShortInfo = "TempDS1",
                    Description = "Czujnik temperatury DS1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 141,
                    Size = 1,
                    ShortInfo = "TempDS2",
                    Description = "Czujnik temperatury DS2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 142,
                    Size = 1,
                    ShortInfo = "TempDS3",
                    Description = "Czujnik temperatury DS3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 143,
                    Size = 1,
                    ShortInfo = "TempDS4",
                    Description = "Czujnik temperatury DS4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 144,
                    Size = 1,
                    ShortInfo = "TempDS5",
                    Description = "Czujnik temperatury DS5"
                };
                paramsInf.Add(pi.Key, pi);
                // GeneratingDataReason 145 is one byte giving why the frame was generated. The
                // table lists no named reason codes for it.
                pi = new ParamInfo
                {
                    ParamID = 145,
                    Size = 1,
                    ShortInfo = "GeneratingDataReason",
                    Description = "Powód wygenerowania ramki danych"
                };
                paramsInf.Add(pi.Key, pi);
                // Jamming 146 is 2 bytes wide.
                pi = new ParamInfo
                {
                    ParamID = 146,
                    Size = 2,
                    ShortInfo = "Jamming",
                    Description = "Zakłócenia"
                };
                paramsInf.Add(pi.Key, pi);
                // HDOP 147 is 2 bytes. The next entry is 149, so 148 has no list in
                // ParamsInfoByID[0].
                pi = new ParamInfo
                {
                    ParamID = 147,
                    Size = 2,
                    ShortInfo = "HDOP",
                    Description = "Współczynnik rozkładu widocznych satelitów"
                };
                paramsInf.Add(pi.Key, pi);
                // GsmOperatorCode 149 is 4 bytes. IDs 150 and 151 are skipped before ModeDriving
                // at 152.
                pi = new ParamInfo
                {
                    ParamID = 149,
                    Size = 4,
                    ShortInfo = "GsmOperatorCode",
                    Description = "Kod operatora GSM"
                };
                paramsInf.Add(pi.Key, pi);
                // ModeDriving 152 is a one-byte mode, business or private driving per its
                // description.
                pi = new ParamInfo
                {
                    ParamID = 152,
                    Size = 1,
                    ShortInfo = "ModeDriving",
                    Description = "Tryb jazdy: służbowa lub prywatna"
                };
                paramsInf.Add(pi.Key, pi);
                // AccelAxes 153 is 6 bytes for the instantaneous accelerometer reading. The table
                // gives no per-axis split, unlike the composite IDs above 230, which list each
                // field with InStructOffset.
                pi = new ParamInfo
                {
                    ParamID = 153,
                    Size = 6,
                    ShortInfo = "AccelAxes",
                    Description = "Wartość chwilowa czujnika przyśpieszenia"
                };
                paramsInf.Add(pi.Key, pi);
                // TempDS1_R01 to TempDS5_R01 take IDs 154 to 158, 2 bytes each. IDn here equals
                // the one-byte TempDSn ID plus 14; for example, DS3 moves from 142 to 156.
                pi = new ParamInfo
                {
                    ParamID = 154,
                    Size = 2,
                    ShortInfo = "TempDS1_R01",
                    Description = "Czujnik temperatury DS1 R=0.1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 155,
                    Size = 2,
                    ShortInfo = "TempDS2_R01",
                    Description = "Czujnik temperatury DS2 R=0.1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 156,
                    Size = 2,
                    ShortInfo = "TempDS3_R01",
                    Description = "Czujnik temperatury DS3 R=0.1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 157,
                    Size = 2,
                    ShortInfo = "TempDS4_R01",
                    Description = "Czujnik temperatury DS4 R=0.1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 158,
                    Size = 2,
                    ShortInfo = "TempDS5_R01",
                    Description = "Czujnik temperatury DS5 R=0.1"
                };
                paramsInf.Add(pi.Key, pi);
                // Exceedings 159 is the parent entry with no BitMask, and three bit entries follow
                // it. After this group the IDs jump to 200, leaving 160 to 199 empty.
                pi = new ParamInfo
                {
                    ParamID = 159,
                    Size = 2,
                    ShortInfo = "Exceedings",
                    Description = "Przekroczenia parametrów "
                };
                paramsInf.Add(pi.Key, pi);


                // The Exceedings bits are 0x01, 0x02 and 0x04: speed, engine speed and accelerator
                // above their thresholds. A value of 0x05 has the bits named EX_Speed and
                // EX_Accelerator set, while 0x02 alone names only EX_EngineSpeed.
                pi = new ParamInfo
                {
                    ParamID = 159,
                    Size = 1,
                    BitMask =  0x01 ,
                    ShortInfo = "EX_Speed",
                    Description = "Prędkość - powyżej progu"
                };
                // As under 1009 and 33, this bit entry shares its ParamID with the bare 159 word,
                // so its Key must differ through BitMask for the Add to succeed.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 159,
                    Size = 1,
                    BitMask = 0x02,
                    ShortInfo = "EX_EngineSpeed",
                    Description = "Obroty silnika - powyżej progu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 159,
                    Size = 1,
                    BitMask = 0x04,
                    ShortInfo = "EX_Accelerator",
                    Description = "Pedał gazu - powyżej progu"
                };
                // EX_Accelerator is the last of the three Exceedings bits, so
                // ParamsInfoByID[0][159] holds four entries.
                paramsInf.Add(pi.Key, pi);
                // The second CAN block starts. C23 to C26 (200 to 203) are 6-byte axle weight
                // values. Numbering from here puts CANn at 177 + n; for example, C27 is 204 and
                // C34 is 211.
                pi = new ParamInfo
                {
                    ParamID = 200,
                    Size = 6,
                    ShortInfo = "C23_AxleWeight",
                    Description = "CAN23 - nacisk na osie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 201,
                    Size = 6,
                    ShortInfo = "C24_AxleWeight",
                    Description = "CAN24 - nacisk na osie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 202,
                    Size = 6,
                    ShortInfo = "C25_AxleWeight",
                    Description = "CAN25 - nacisk na osie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 203,
                    Size = 6,
                    ShortInfo = "C26_AxleWeight",
                    Description = "CAN26 - nacisk na osie"
                };
                paramsInf.Add(pi.Key, pi);
                // The 4-byte entry at 204 is CAN27, following the 177 + n rule.
                pi = new ParamInfo
                {
                    ParamID = 204,
                    Size = 4,
                    ShortInfo = "C-27_TachoOdometer",Description = "CAN27 - przejechany dystans"
                };
                paramsInf.Add(pi.Key, pi);
                // C28 and C29 (205, 206) are 2-byte time-related values, one for each tachograph
                // driver.
                pi = new ParamInfo
                {
                    ParamID = 205,
                    Size = 2,
                    ShortInfo = "C28_TachoDriver1TimeRelated",Description = "CAN28 - zależność czasu na podstawie Tachometru"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 206,
                    Size = 2,
                    ShortInfo = "C29_TachoDriver2TimeRelated",Description = "CAN29 -zależność czasu na podstawie Tachometru"
                };
                paramsInf.Add(pi.Key, pi);
                // C30_OilTemp and C31_HydraulicOilTemp (207, 208) are single bytes.
                pi = new ParamInfo
                {
                    ParamID = 207,
                    Size = 1,
                    ShortInfo = "C30_OilTemp",
                    Description = "CAN30 - temperatura oleju"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 208,
                    Size = 1,
                    ShortInfo = "C31_HydraulicOilTemp",
                    Description = "CAN31 - tempetratura oleju hydraulicznego"
                };
                paramsInf.Add(pi.Key, pi);
                // C32 and C33 (209, 210) are 9-byte tachograph card identifiers, narrower than the
                // 19-byte driver IDs at 103 and 104.
                pi = new ParamInfo
                {
                    ParamID = 209,
                    Size = 9,
                    ShortInfo = "C32_Driver1ID",
                    Description = "CAN32 - identyfikator karty kierowcy z tachografu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 210,
                    Size = 9,
                    ShortInfo = "C33_Driver2ID",
                    Description = "CAN33 - identyfikator karty kierowcy z tachografu"
                };
                paramsInf.Add(pi.Key, pi);
                // C34_FuelUsedStops at 211 is the last entry before the InStructOffset structures.
                // IDs 212 to 230 have no entry.
                pi = new ParamInfo
                {
                    ParamID = 211,
                    Size = 2,
                    ShortInfo = "C34_FuelUsedStops",
                    Description = "CAN34 - zużycie paliwa na postojach"
                };
                paramsInf.Add(pi.Key, pi);
                // ParamIDs 231 to 238 are eight BLE structures with the same layout. Each has five
                // fields placed by InStructOffset: Type at 1, RSSI at 2 and battery level at 3,
                // each 1 byte, then temperature at 4 and humidity at 6, each 2 bytes. The fields
                // tile bytes 1 to 7 with no gap, since 4 + 2 = 6 and 6 + 2 = 8. No entry places a
                // field at offset 0.
                pi = new ParamInfo
                {
                    ParamID = 231,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                // Every field of 231 shares ParamID 231, and none sets BitMask, so InStructOffset
                // must make each Key unique; otherwise this second Add throws.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 231,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                // RSSI at offset 2 directly follows the one-byte Type at offset 1.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 231,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 231,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                // Temperature occupies offsets 4 and 5 and humidity 6 and 7. For both to fit, the
                // structure has to span at least 8 bytes counting offset 0.
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 231,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                // 232 repeats the 231 layout field for field. ShortInfo names such as BLE_Type
                // recur under every ID from 231 to 238, so a field name alone does not say which
                // BLE structure it belongs to; only ParamID does.
                pi = new ParamInfo
                {
                    ParamID = 232,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 232,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 232,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 232,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 232,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                // 233 is the third BLE structure, with the same five offsets 1, 2, 3, 4 and 6.
                pi = new ParamInfo
                {
                    ParamID = 233,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 233,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 233,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 233,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 233,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 234,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 234,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 234,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 234,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 234,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                // 235 is the fifth BLE structure. Its fields go into their own five-entry list
                // under key 235.
                pi = new ParamInfo
                {
                    ParamID = 235,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 235,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 235,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 235,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 235,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 236,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 236,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 236,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 236,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 236,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 237,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 237,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 237,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 237,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {

                    ParamID = 237,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                // 238 is the last BLE structure. Eight IDs of five fields each give forty BLE
                // entries, and each ParamsInfoByID list for 231 to 238 holds five.
                pi = new ParamInfo
                {
                    ParamID = 238,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "BLE_Type",
                    Description = "BLE - Typ"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 238,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "BLE_RSSI",
                    Description = "BLE - RSSI"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 238,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "BLE_BatLev",
                    Description = "BLE - BatteryLev"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 238,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "BLE_Temp",
                    Description = "BLE - Temperatura"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 238,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "BLE_Hum",
                    Description = "BLE - Wilgotność"
                };
                paramsInf.Add(pi.Key, pi);
                // ModBus1 to ModBus8 take IDs 240 to 247. Each lists a single 1-byte field at
                // offset 1, described as the first byte of the ModBus data. ID 239 has no entry.
                pi = new ParamInfo
                {
                    ParamID = 240,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus1",
                    Description = "Dane ModBus1 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 241,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus2",
                    Description = "Dane ModBus2 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 242,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus3",
                    Description = "Dane ModBus3 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 243,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus4",
                    Description = "Dane ModBus4 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 244,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus5",
                    Description = "Dane ModBus5 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 245,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus6",
                    Description = "Dane ModBus6 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 246,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus7",
                    Description = "Dane ModBus7 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 247,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ModBus8",
                    Description = "Dane ModBus8 - pierwszy bajt"
                };
                paramsInf.Add(pi.Key, pi);
                // 248 (TKTR) is a composite laid out by InStructOffset: three 1-byte fields at 1,
                // 2 and 3, then five 2-byte axle weights at 4 to 12, AdBlue at 14, a 4-byte engine
                // work time at 16 to 19, a 2-byte indicator word at 20 to 21 with five bit
                // entries, and a one-byte oil pressure at 22. Each offset equals the previous
                // offset plus its Size.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "TKTR_EngineOilTemp",
                    Description = "Temperatura oleju silnikowego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "TKTR_HydraulicOilTemp",
                    Description = "Temperatura oleju hydraulicznego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "TKTR_Torque",
                    Description = "Moment obrotowy"
                };
                paramsInf.Add(pi.Key, pi);
                // Axle weight n sits at offset 2 + 2n: axle 1 at 4, axle 3 at 8, axle 5 at 12,
                // each 2 bytes.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "TKTR_AxleWeight1",
                    Description = "Nacisk na oś 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "TKTR_AxleWeight2",
                    Description = "Nacisk na oś 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 8,
                    Size = 2,
                    ShortInfo = "TKTR_AxleWeight3",
                    Description = "Nacisk na oś 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 10,
                    Size = 2,
                    ShortInfo = "TKTR_AxleWeight4",
                    Description = "Nacisk na oś 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 12,
                    Size = 2,
                    ShortInfo = "TKTR_AxleWeight5",
                    Description = "Nacisk na oś 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 14,
                    Size = 2,
                    ShortInfo = "TKTR_AdBlueLevel",
                    Description = "Poziom AdBlue"
                };
                // AdBlue at 14 takes bytes 14 and 15, which brings the next field to 16.
                paramsInf.Add(pi.Key, pi);
                // EngineWorkTime is the only 4-byte field of 248, counted in minutes per its
                // description. Starting at 16, it ends at 19, which puts the indicator word at 20.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 16,
                    Size = 4,
                    ShortInfo = "TKTR_EngineWorkTime",
                    Description = "Całkowity czas pracy silnika [min.]"
                };
                paramsInf.Add(pi.Key, pi);
                // The indicator word at offset 20 is listed first bare and then once per bit. All
                // of these share ParamID 248, offset 20 and Size 2, so only BitMask separates
                // their Keys.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    ShortInfo = "TKTR_Indicators",
                    Description = "Wskaźniki"
                };
                paramsInf.Add(pi.Key, pi);
                // The indicator masks are 0x01 to 0x10, five single bits inside the 2-byte word at
                // 20. For example, a word of 0x0011 has the PowerTakeoff (0x01) and
                // CoolantTemperature (0x10) bits set.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x01,
                    ShortInfo = "TKTR_Ind_PowerTakeoff",
                    Description = "PTO przystawka mocy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x02,
                    ShortInfo = "TKTR_Ind_EngineOilLevel",
                    Description = "Poziom oleju"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x04,
                    ShortInfo = "TKTR_Ind_EngineOilTemperature",
                    Description = "Temperatura oleju w silniku"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x08,
                    ShortInfo = "TKTR_Ind_CoolantLevel",
                    Description = "Poziom płynu chłodzącego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x10,
                    ShortInfo = "TKTR_Ind_CoolantTemperature",
                    Description = "Temperatura płynu chłodzącego"
                };
                paramsInf.Add(pi.Key, pi);
                // Oil pressure at 22 is the last field. With seventeen entries,
                // ParamsInfoByID[0][248] holds the whole structure description in one list.
                pi = new ParamInfo
                {
                    ParamID = 248,
                    InStructOffset = 22,
                    Size = 1,
                    ShortInfo = "TKTR_EngineOilPressure",
                    Description = "Ciśnienie oleju w silniku"
                };
                paramsInf.Add(pi.Key, pi);
                // 249 (FMTR) repeats the 248 layout offset for offset, size for size and mask for
                // mask. Only the ParamID and the FMTR_ prefix on ShortInfo differ.
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "FMTR_EngineOilTemp",
                    Description = "Temperatura oleju silnikowego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "FMTR_HydraulicOilTemp",
                    Description = "Temperatura oleju hydraulicznego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "FMTR_Torque",
                    Description = "Moment obrotowy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "FMTR_AxleWeight1",
                    Description = "Nacisk na oś 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 6,
                    Size = 2,
                    ShortInfo = "FMTR_AxleWeight2",
                    Description = "Nacisk na oś 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 8,
                    Size = 2,
                    ShortInfo = "FMTR_AxleWeight3",
                    Description = "Nacisk na oś 3"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 10,
                    Size = 2,
                    ShortInfo = "FMTR_AxleWeight4",
                    Description = "Nacisk na oś 4"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 12,
                    Size = 2,
                    ShortInfo = "FMTR_AxleWeight5",
                    Description = "Nacisk na oś 5"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 14,
                    Size = 2,
                    ShortInfo = "FMTR_AdBlueLevel",
                    Description = "Poziom AdBlue"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 16,
                    Size = 4,
                    ShortInfo = "FMTR_EngineWorkTime",
                    Description = "Całkowity czas pracy silnika [min.]"
                };
                paramsInf.Add(pi.Key, pi);
                // As in 248, the bare indicator word at offset 20 is followed by its five bit
                // entries, so the 249 list also holds seventeen entries.
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    ShortInfo = "FMTR_Indicators",
                    Description = "Wskaźniki"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x01,
                    ShortInfo = "FMTR_Ind_PowerTakeoff",
                    Description = "PTO przystawka mocy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x02,
                    ShortInfo = "FMTR_Ind_EngineOilLevel",
                    Description = "Poziom oleju"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x04,
                    ShortInfo = "FMTR_Ind_EngineOilTemperature",
                    Description = "Temperatura oleju w silniku"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x08,
                    ShortInfo = "FMTR_Ind_CoolantLevel",
                    Description = "Poziom płynu chłodzącego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 20,
                    Size = 2,
                    BitMask = 0x10,
                    ShortInfo = "FMTR_Ind_CoolantTemperature",
                    Description = "Temperatura płynu chłodzącego"
                };
                paramsInf.Add(pi.Key, pi);
                // Oil pressure at 22 closes 249, exactly as in 248.
                pi = new ParamInfo
                {
                    ParamID = 249,
                    InStructOffset = 22,
                    Size = 1,
                    ShortInfo = "FMTR_EngineOilPressure",
                    Description = "Ciśnienie oleju w silniku"
                };
                paramsInf.Add(pi.Key, pi);
                // 250 (TKTA) is a driver structure. It has two 1-byte work modes at 1 and 2, then
                // driver 1's 8-byte ID at 3 to 10 and country byte at 11, then driver 2's 8-byte
                // ID at 12 to 19 and country byte at 20. Trace: 3 + 8 = 11, 11 + 1 = 12, 12 + 8 =
                // 20. That makes six entries in all.
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "TKTA_Driver1Work",
                    Description = "Tryb pracy kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "TKTA_Driver2Work",
                    Description = "Tryb pracy kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 3,
                    Size = 8,
                    ShortInfo = "TKTA_Driver1Id",
                    Description = "ID kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                // The country byte at 11 sits directly after the 8-byte ID that starts at 3, which
                // puts driver 2's block at 12.
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 11,
                    Size = 1,
                    ShortInfo = "TKTA_Driver1Country",
                    Description = "Kraj kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 12,
                    Size = 8,
                    ShortInfo = "TKTA_Driver2Id",
                    Description = "ID kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 250,
                    InStructOffset = 20,
                    Size = 1,
                    ShortInfo = "TKTA_Driver2Country",
                    Description = "Kraj kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                // 251 (FMTA) mirrors 250 exactly, under another ParamID and the FMTA_ prefix.
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "FMTA_Driver1Work",
                    Description = "Tryb pracy kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "FMTA_Driver2Work",
                    Description = "Tryb pracy kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 3,
                    Size = 8,
                    ShortInfo = "FMTA_Driver1Id",
                    Description = "ID kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 11,
                    Size = 1,
                    ShortInfo = "FMTA_Driver1Country",
                    Description = "Kraj kierowcy 1"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 12,
                    Size = 8,
                    ShortInfo = "FMTA_Driver2Id",
                    Description = "ID kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 251,
                    InStructOffset = 20,
                    Size = 1,
                    ShortInfo = "FMTA_Driver2Country",
                    Description = "Kraj kierowcy 2"
                };
                paramsInf.Add(pi.Key, pi);
                // 252 (TKST) is the largest composite. It has AccelPosition at 1 and a 2-byte
                // indicator word at 2 to 3 with sixteen bits. Then come 4-byte odometer and fuel
                // used at 4 and 8, and 2-byte fuel level, vehicle speed and engine speed at 12, 14
                // and 16. After those are a one-byte engine temperature at 18, the door byte at
                // 19, the light byte at 20 and the gear at 21. Last come the 2-byte second fuel
                // level and range at 22 and 24, ending at byte 25.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "TKST_AccelPosition",
                    Description = "Położenie pedału gazu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    ShortInfo = "TKST_Indicators",
                    Description = "Wskaźniki"
                };
                paramsInf.Add(pi.Key, pi);
                // The indicator masks under 252 cover all sixteen bits, 0x0001 to 0x8000, one
                // entry each, so every bit of the word has a name. For example, a word of 0xC000
                // has TKST_Ind_Ignition (0x4000) and TKST_Ind_EngineOn (0x8000) set.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0001,
                    ShortInfo = "TKST_Ind_Break",
                    Description = "Hamulec"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0002,
                    ShortInfo = "TKST_Ind_ParkingBreak",
                    Description = "Hamulec ręczny"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0004,
                    ShortInfo = "TKST_Ind_Clutch",
                    Description = "Sprzęgło"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0008,
                    ShortInfo = "TKST_Ind_AirConditioner",
                    Description = "Klimatyzacja"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0010,
                    ShortInfo = "TKST_Ind_DriverSeatBelt",
                    Description = "Pasy kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0020,
                    ShortInfo = "TKST_Ind_FuelReserve",
                    Description = "Rezerwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0040,
                    ShortInfo = "TKST_Ind_CruiseControl",
                    Description = "Tempomat"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0080,
                    ShortInfo = "TKST_Ind_PowerTakeoff",
                    Description = "PTO przystawka mocy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0100,
                    ShortInfo = "TKST_Ind_Webasto",
                    Description = "Webasto"
                };
                paramsInf.Add(pi.Key, pi);
                // Under 252, bit 0x0200 is TKST_Ind_ECarCharge. The 253 structure names the same
                // bit differently.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0200,
                    ShortInfo = "TKST_Ind_ECarCharge",
                    Description = "Ładowanie pojazdu elektrycznego"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0400,
                    ShortInfo = "TKST_Ind_BatteryCharge",
                    Description = "Ładowanie akumulatora"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0800,
                    ShortInfo = "TKST_Ind_OilPressure",
                    Description = "Ciśnienie oleju"
                };
                paramsInf.Add(pi.Key, pi);
                // TKST_Ind_EngineTemp at 0x1000 starts the upper nibble. Masks 0x1000 to 0x8000
                // need the second byte of the 2-byte word at offset 2 to 3.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,BitMask = 0x1000,
                    ShortInfo = "TKST_Ind_EngineTemp",
                    Description = "Temperatura silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x2000,
                    ShortInfo = "TKST_Ind_CheckEngine",
                    Description = "Kontrolka silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x4000,
                    ShortInfo = "TKST_Ind_Ignition",
                    Description = "Zapłon"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x8000,
                    ShortInfo = "TKST_Ind_EngineOn",
                    Description = "Włączony silnik"
                };
                paramsInf.Add(pi.Key, pi);
                // Odometer and FuelUsed are 4 bytes each, at 4 to 7 and 8 to 11, which is why
                // FuelLevel begins at 12.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 4,
                    Size = 4,
                    ShortInfo = "TKST_Odometer",
                    Description = "Przejechana odległość"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 8,
                    Size = 4,
                    ShortInfo = "TKST_FuelUsed",
                    Description = "Zużycie paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 12,
                    Size = 2,
                    ShortInfo = "TKST_FuelLevel",
                    Description = "Poziom paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                // VehicleSpeed at 14 and EngineSpeed at 16 are 2 bytes each, so EngineTemp starts
                // at 18 and takes one byte.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 14,
                    Size = 2,
                    ShortInfo = "TKST_VehicleSpeed",
                    Description = "Prędkość pojazdu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 16,
                    Size = 2,
                    ShortInfo = "TKST_EngineSpeed",
                    Description = "Obroty silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 18,
                    Size = 1,
                    ShortInfo = "TKST_EngineTemp",
                    Description = "Temperatura silnika"
                };
                paramsInf.Add(pi.Key, pi);
                // The door byte at 19 is named once bare and then once per bit. Masks 0x01 to 0x20
                // and 0x80 are listed. Mask 0x40 has no entry, so that bit names nothing in this
                // table.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    ShortInfo = "TKST_Doors",
                    Description = "Drzwi"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x01,
                    ShortInfo = "TKST_D_Driver",
                    Description = "Kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x02,
                    ShortInfo = "TKST_D_Passenger",
                    Description = "Pasażera"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x04,
                    ShortInfo = "TKST_D_RearLeft",
                    Description = "Tylne lewe"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x08,
                    ShortInfo = "TKST_D_RearRight",
                    Description = "Tylne prawe"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x10,
                    ShortInfo = "TKST_D_Trunk",
                    Description = "Bagażnik"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x20,
                    ShortInfo = "TKST_D_Hood",
                    Description = "Maska silnika"
                };
                paramsInf.Add(pi.Key, pi);
                // TKST_D_CentralLock uses 0x80, the top bit of the door byte, skipping 0x40.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x80,
                    ShortInfo = "TKST_D_CentralLock",
                    Description = "Centralny zamek"
                };
                paramsInf.Add(pi.Key, pi);
                // The light byte at 20 follows the same pattern. Masks 0x01 to 0x10 and 0x80 are
                // listed; 0x20 and 0x40 have none. A value of 0x82 has the bits named
                // TKST_L_ParkingHead and TKST_L_LowHead set.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    ShortInfo = "TKST_Lights",
                    Description = "Światła"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x01,
                    ShortInfo = "TKST_L_Emergency",
                    Description = "Awaryjne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x02,
                    ShortInfo = "TKST_L_LowHead",
                    Description = "Mijania"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x04,
                    ShortInfo = "TKST_L_HighHead",
                    Description = "Drogowe (długie)"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x08,
                    ShortInfo = "TKST_L_FrontFog",
                    Description = "Przednie przeciwmgielne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x10,
                    ShortInfo = "TKST_L_RearFog",
                    Description = "Tylne przeciwmgielne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x80,
                    ShortInfo = "TKST_L_ParkingHead",
                    Description = "Postojowe"
                };
                paramsInf.Add(pi.Key, pi);
                // CurrentGear at 21 is one byte and ends the part of the layout that 252 shares
                // with 253.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 21,
                    Size = 1,
                    ShortInfo = "TKST_CurrentGear",
                    Description = "Aktualny bieg"
                };
                paramsInf.Add(pi.Key, pi);
                // FuelLevel2 (22 to 23) and VehicleRange (24 to 25) are the two fields that 252
                // has and 253 lacks. With them, ParamsInfoByID[0][252] holds 42 entries, against
                // 40 for 253.
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 22,
                    Size = 2,
                    ShortInfo = "TKST_FuelLevel2",
                    Description = "Poziom paliwa 2 / gazu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 252,
                    InStructOffset = 24,
                    Size = 2,
                    ShortInfo = "TKST_VehicleRange",
                    Description = "Zasieg pojazdu"
                };
                paramsInf.Add(pi.Key, pi);
                // 253 (FMST) follows the 252 layout from offset 1 through the gear at 21 and stops
                // there. It also names bit 0x0200 of its indicator word differently.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "FMST_AccelPosition",
                    Description = "Położenie pedału gazu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    ShortInfo = "FMST_Indicators",
                    Description = "Wskaźniki"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0001,
                    ShortInfo = "FMST_Ind_Break",
                    Description = "Hamulec"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0002,
                    ShortInfo = "FMST_Ind_ParkingBreak",
                    Description = "Hamulec ręczny"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0004,
                    ShortInfo = "FMST_Ind_Clutch",
                    Description = "Sprzęgło"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0008,
                    ShortInfo = "FMST_Ind_AirConditioner",
                    Description = "Klimatyzacja"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0010,
                    ShortInfo = "FMST_Ind_DriverSeatBelt",
                    Description = "Pasy kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0020,
                    ShortInfo = "FMST_Ind_FuelReserve",
                    Description = "Rezerwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0040,
                    ShortInfo = "FMST_Ind_CruiseControl",
                    Description = "Tempomat"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0080,
                    ShortInfo = "FMST_Ind_PowerTakeoff",
                    Description = "PTO przystawka mocy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0100,
                    ShortInfo = "FMST_Ind_Webasto",
                    Description = "Webasto"
                };
                paramsInf.Add(pi.Key, pi);
                // Here 0x0200 is FMST_Ind_LiquidRefrigerant, while under 252 the same mask is
                // TKST_Ind_ECarCharge. The two indicator words cannot be read with one shared list
                // of names.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0200,
                    ShortInfo = "FMST_Ind_LiquidRefrigerant",
                    Description = "Płynny czynnik chłodniczy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0400,
                    ShortInfo = "FMST_Ind_BatteryCharge",
                    Description = "Ładowanie akumulatora"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x0800,
                    ShortInfo = "FMST_Ind_OilPressure",
                    Description = "Ciśnienie oleju"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,BitMask = 0x1000,
                    ShortInfo = "FMST_Ind_EngineTemp",
                    Description = "Temperatura silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x2000,
                    ShortInfo = "FMST_Ind_CheckEngine",
                    Description = "Kontrolka silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x4000,
                    ShortInfo = "FMST_Ind_Ignition",
                    Description = "Zapłon"
                };
                paramsInf.Add(pi.Key, pi);
                // FMST_Ind_EngineOn at 0x8000 completes the sixteen indicator bits of 253, the
                // same count as under 252.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 2,
                    Size = 2,
                    BitMask = 0x8000,
                    ShortInfo = "FMST_Ind_EngineOn",
                    Description = "Włączony silnik"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 4,
                    Size = 4,
                    ShortInfo = "FMST_Odometer",
                    Description = "Przejechana odległość"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 8,
                    Size = 4,
                    ShortInfo = "FMST_FuelUsed",
                    Description = "Zużycie paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 12,
                    Size = 2,
                    ShortInfo = "FMST_FuelLevel",
                    Description = "Poziom paliwa"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 14,
                    Size = 2,
                    ShortInfo = "FMST_VehicleSpeed",
                    Description = "Prędkość pojazdu"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 16,
                    Size = 2,
                    ShortInfo = "FMST_EngineSpeed",
                    Description = "Obroty silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 18,
                    Size = 1,
                    ShortInfo = "FMST_EngineTemp",
                    Description = "Temperatura silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    ShortInfo = "FMST_Doors",
                    Description = "Drzwi"
                };
                paramsInf.Add(pi.Key, pi);
                // Door bits under 253 use the same masks as under 252, including the unnamed 0x40.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x01,
                    ShortInfo = "FMST_D_Driver",
                    Description = "Kierowcy"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x02,
                    ShortInfo = "FMST_D_Passenger",
                    Description = "Pasażera"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x04,
                    ShortInfo = "FMST_D_RearLeft",
                    Description = "Tylne lewe"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x08,
                    ShortInfo = "FMST_D_RearRight",
                    Description = "Tylne prawe"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x10,
                    ShortInfo = "FMST_D_Trunk",
                    Description = "Bagażnik"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x20,
                    ShortInfo = "FMST_D_Hood",
                    Description = "Maska silnika"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 19,
                    Size = 1,
                    BitMask = 0x80,
                    ShortInfo = "FMST_D_CentralLock",
                    Description = "Centralny zamek"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    ShortInfo = "FMST_Lights",
                    Description = "Światła"
                };
                paramsInf.Add(pi.Key, pi);
                // Light bits under 253 repeat the 252 masks 0x01 to 0x10 and 0x80.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x01,
                    ShortInfo = "FMST_L_Emergency",
                    Description = "Awaryjne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x02,
                    ShortInfo = "FMST_L_LowHead",
                    Description = "Mijania"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x04,
                    ShortInfo = "FMST_L_HighHead",
                    Description = "Drogowe (długie)"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x08,
                    ShortInfo = "FMST_L_FrontFog",
                    Description = "Przednie przeciwmgielne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x10,
                    ShortInfo = "FMST_L_RearFog",
                    Description = "Tylne przeciwmgielne"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 20,
                    Size = 1,
                    BitMask = 0x80,
                    ShortInfo = "FMST_L_ParkingHead",
                    Description = "Postojowe"
                };
                paramsInf.Add(pi.Key, pi);
                // FMST_CurrentGear at offset 21 is the last 253 field.
                pi = new ParamInfo
                {
                    ParamID = 253,
                    InStructOffset = 21,
                    Size = 1,
                    ShortInfo = "FMST_CurrentGear",
                    Description = "Aktualny bieg"
                };
                paramsInf.Add(pi.Key, pi);
                // 254 (ED) holds three 1-byte driving extremes at offsets 1, 2 and 3 and a 2-byte
                // acceleration intensity at 4 to 5, four entries in all.
                pi = new ParamInfo
                {
                    ParamID = 254,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "ED_MaxAccelerating",
                    Description = "Maksymalne przyśpieszenie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 254,
                    InStructOffset = 2,
                    Size = 1,
                    ShortInfo = "ED_MaxDecelerating",
                    Description = "Maksymalne opóźnienie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 254,
                    InStructOffset = 3,
                    Size = 1,
                    ShortInfo = "ED_MaxAccelTurning",
                    Description = "Maksymalne przyśpieszenie na zakręcie"
                };
                paramsInf.Add(pi.Key, pi);
                pi = new ParamInfo
                {
                    ParamID = 254,
                    InStructOffset = 4,
                    Size = 2,
                    ShortInfo = "ED_AcceleratingIntensity",
                    Description = "Intensywność przyśpieszenia"
                };
                paramsInf.Add(pi.Key, pi);
                // 255 is the last catalogued ID. It lists a single field, Tires_Index1, one byte
                // at offset 1, so its ParamsInfoByID list has one entry.
                pi = new ParamInfo
                {
                    ParamID = 255,
                    InStructOffset = 1,
                    Size = 1,
                    ShortInfo = "Tires_Index1",
                    Description = "Indeks opony 1"
                };
                paramsInf.Add(pi.Key, pi);
                // ParamsInfoByID is emptied only after every version 0 entry has been added. If
                // any Add above had thrown, the previous grouping would still be in place. Without
                // this Clear, a second call would throw at ParamsInfoByID.Add(t, ...) for key 0.
                ParamsInfoByID.Clear();
                // The keys of ParamsInfoByVer are version numbers. Only 0 is present here, so this
                // loop builds exactly one inner map.
                foreach (int t in ParamsInfoByVer.Keys)
                {
                    // Each version gets its own map from ParamID to entries, keyed by ushort. IDs
                    // as high as 1009 need the 16-bit range, which a byte key could not hold.
                    Dictionary<ushort, List<ParamInfo>> lstPi = new Dictionary<ushort, List<ParamInfo>>();
                    // The empty map is registered before it is filled. Because it is a reference,
                    // the lists added below are reachable through ParamsInfoByID[t] straight away.
                    ParamsInfoByID.Add(t, lstPi);
                    // Values are walked in the dictionary's enumeration order. Dictionary leaves
                    // that order unspecified, so an entry's position within a ParamID list is not
                    // promised to match the order of the Adds above.
                    foreach (ParamInfo p in ParamsInfoByVer[t].Values)
                    {
                        List<ParamInfo> lst;
                        // TryGetValue returns the list for an ID already seen. On the first entry
                        // of a new ID it returns false, and a new list is created and registered.
                        // For 1009 that happens once, and the other twelve 1009 entries reach the
                        // existing list, giving thirteen.
                        if (!lstPi.TryGetValue(p.ParamID, out lst))
                        {
                            lst = new List<ParamInfo>();
                            // The list is stored in the map before anything is added to it, so the
                            // single lst.Add below serves both the first entry of an ID and every
                            // later one.
                            lstPi.Add(p.ParamID, lst);
                        }
                        // Each entry lands in exactly one list, the one for its own ParamID. The
                        // lists in ParamsInfoByID[t] therefore hold as many entries in total as
                        // ParamsInfoByVer[t] does.
                        lst.Add(p);
                    }
                }
            }
        }
    }
}
