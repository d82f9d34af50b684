/*
 * Decodes one binary record from a tracker into nullable fields. Parse reads a fixed header with
 * the UTC date and time at bytes 7 to 12, a status word, longitude and latitude in millionths of a
 * degree, maximum speed in tenths and distance in metres. ParseParams then walks tagged parameters
 * from byte 29, and ParseParam stores each value by its ID and returns its width so the walk can
 * step to the next one. Values absent from a record stay null. Any exception, such as an unknown
 * ID, a bad date or reading past the buffer, makes Parse return null.
 */
using System;

namespace Torlafen.SharedObj.GosafeTK
{
    /// <summary>
    /// Gosafe21AF(TK) record mapper
    /// </summary>
    public class GosafeTKRecord
    {
        private DateTime mRTCDate;
        private EStatusFlags? mStatusFlags;
        private float? mLongitude;
        private float? mLatitude;
        private float? mAltitude;
        private ushort? mDirection;
        private double? mDistance;
        private float? mMaxSpeed;
        private float? mCurrentSpeed;
        private byte? mSatelitesCount;
        private byte? mGSMLevel;

        /// <summary>
        /// The fixed-size arrays are indexed by parameter ID minus the first ID of its range, so ID
        /// 0x2C lands in mIns[2].
        /// </summary>
        private bool?[] mIns = new bool?[16];
        private bool?[] mOuts = new bool?[8];
        private ushort?[] mAnalogs = new ushort?[16];
        private uint?[] mCounters = new uint?[5];
        private long?[] mRFID = new long?[2];

        /// <summary>
        /// IDs 0x59 to 0x6B fill slots 0 to 18. Values 1, 2, 4 or 8 bytes wide are all widened to
        /// ulong.
        /// </summary>
        private ulong?[] mCans = new ulong?[22];

        private bool?[] mRS = new bool?[4];
        private ushort?[] mFuelProbeAct = new ushort?[4];
        private ushort?[] mFuelProbeAvg = new ushort?[4];
        private ushort?[] mFuelProbeTemp = new ushort?[4];
        private byte?[] mFuelProbeMove = new byte?[2];

        [Flags]
        public enum EStatusFlags : ushort
        {
            PowerOn = 0x01,
            BatteryOk = 0x02,
            BatCharge = 0x04,
            GPS = 0x08,
            GPRS = 0x10,
            TCPIP = 0x20,
            Roaming = 0x40,
        }

        #region Constructor
        public GosafeTKRecord()
        {

        }
        #endregion


        #region Public Props
        public DateTime RTCDate { get { return mRTCDate; } }
        public EStatusFlags? StatusFlags { get { return mStatusFlags; } }
        public float? Longitude { get { return mLongitude; } }
        public float? Latitude { get { return mLatitude; } }
        public float? Altitude { get { return mAltitude; } }
        public ushort? Direction { get { return mDirection; } }
        public double? Distance { get { return mDistance; } }
        public float? MaxSpeed { get { return mMaxSpeed; } }
        public float? CurrentSpeed { get { return mCurrentSpeed; } }
        public byte? SatelitesCount { get { return mSatelitesCount; } }
        public byte? GSMLevel { get { return mGSMLevel; } }

        public bool?[] Ins { get { return mIns; } }
        public bool?[] Outs { get { return mOuts; } }
        public ushort?[] Analogs { get { return mAnalogs; } }
        public uint?[] Counters { get { return mCounters; } }
        public long?[] RFID { get { return mRFID; } }

        public ulong?[] Cans { get { return mCans; } }

        public bool?[] RS { get { return mRS; } }
        public ushort?[] FuelProbeAct { get { return mFuelProbeAct; } }
        public ushort?[] FuelProbeAvg { get { return mFuelProbeAvg; } }
        public ushort?[] FuelProbeTemp { get { return mFuelProbeTemp; } }
        public byte?[] FuelProbeMove { get { return mFuelProbeMove; } }
        #endregion


        #region Pars Logic
        /// <summary>
        /// Returns null instead of throwing for any malformed input. Partly decoded records are
        /// never returned.
        /// </summary>
        public static GosafeTKRecord Parse(byte[] buff)
        {
            try
            {
                GosafeTKRecord rec = new GosafeTKRecord();

                // Time part
                rec.mRTCDate = new DateTime(buff[7] + 2000, buff[8], buff[9], buff[10], buff[11], buff[12], DateTimeKind.Utc);

                // Odredjivanje statusa snimljenog paketa
                // 2-byte
                rec.mStatusFlags = (EStatusFlags)BitConverterEx.ToUInt16(buff, 13);


                // Odredjivanje Longitude sa snimljenog paketa 4-byte
                rec.mLongitude = (float)((float)BitConverterEx.ToInt32(buff, 15) / 1000000.0);
                // A raw value of 20123456 becomes 20.123456. A magnitude above 360 is replaced by
                // 361, the same out-of-range marker for an invalid position used by the other
                // record type.
                if (Math.Abs(rec.mLongitude.Value) > 360)
                    rec.mLongitude = 361;

                // Odredjivanje Latitude sa snimljenog paketa 4-byte
                rec.mLatitude = (float)((float)BitConverterEx.ToInt32(buff, 19) / 1000000.0);
                if (Math.Abs(rec.mLatitude.Value) > 360)
                    rec.mLatitude = 361;

                // Maximalna brzina u km/h 2-byte
                rec.mMaxSpeed = BitConverterEx.ToUInt16(buff, 23) / 10.0f;

                // Zavrseni put u K metara 4-byte
                // 4E B4 0x4EB4 = 20148, 20148/1000=20.148 km
                rec.mDistance = BitConverterEx.ToUInt32(buff, 25) / 1000.0;

                // An exception thrown while walking the parameters reaches the catch below, so the
                // whole record is dropped.
                ParseParams(buff, rec);

                return rec;
            }
            catch 
            {

            }

            return null;
        }

        private static void ParseParams(byte[] buff, GosafeTKRecord rec)
        {
            // Parameters run until exactly one byte is left, and that last byte is never read as a
            // parameter. With 35 bytes, ID 0x26 at 29 moves i to 31 and ID 0x25 moves it to 34,
            // which stops the loop. If a width overshoots that point, later reads go past the
            // buffer and Parse catches the exception.
            int i = 29;
            while (buff.Length - i != 1)
            {
                byte ID = buff[i];
                int n = ParseParam(ID, buff, i + 1, rec);

                i += n + 1;
            }
        }

        /// <summary>
        /// Returns the payload width so the caller can step over the ID byte and its payload. IDs
        /// that are recognised but not stored, such as 0x00, 0x20 or 0x22, are still skipped by
        /// their width.
        /// </summary>
        private static int ParseParam(byte id, byte[] buff, int startIdx, GosafeTKRecord rec)
        {
            switch (id)
            {
                // Time count - 4-byte
                case 0x00:
                    return 4;

                // Odometar prelaska u metrima 4-bajta. 
                case 0x20: return 4;

                // Status informacija 2-bajta.
                case 0x21:
                    // This value replaces the status word read from the fixed header.
                    rec.mStatusFlags = (EStatusFlags)BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                // Kontrolna veza informacije uređaja kao RTC podaci 4-bajta. 
                case 0x22: return 4;
                // Kontrolna veza informacije uređaja kao RTC podaci 4-bajta. 
                case 0x23: return 4;
                // Indikator kontrolnog linka operacije 2-bajta.
                case 0x24: return 2;

                // Brzina GPS: 2 bajta, vrednost / 10.
                case 0x25:
                    rec.mCurrentSpeed = BitConverterEx.ToUInt16(buff, startIdx) / 10.0f;
                    return 2;

                // Broj satelita korišćenih za pozicioniranje 1 - bajt.
                case 0x26:
                    rec.mSatelitesCount = buff[startIdx];
                    return 1;

                // GPS visina podacima 2 bajta.
                case 0x27:
                    float alt = BitConverterEx.ToUInt16(buff, startIdx);
                    // Raw values of 32767 and above leave Altitude null, so a reading with the top
                    // bit set is never stored.
                    if (alt < 32767) // najveci bit je oznaka da je visina pozitivna ili negativna
                        rec.mAltitude = alt;
                    return 2;

                // GPS informacije pravca podataka 2 bajta.
                // Informacije GPS pravcu, ista kao standardna GPRMC pravila predavanje protokola, 
                // ali ovo opseg podataka 0 ~ 359, drugi deo podataka je 0.
                case 0x28:
                    rec.mDirection = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                case 0x29:
                    return 4;

                // Digitalni ulaz stanja IN1-IN16 1-byte.
                case 0x2A:
                case 0x2B:
                case 0x2C:
                case 0x2D:
                case 0x2E:
                case 0x2F:
                case 0x30:
                case 0x31:
                case 0x32:
                case 0x33:
                case 0x34:
                case 0x35:
                case 0x36:
                case 0x37:
                case 0x38:
                case 0x39:
                    // Any nonzero byte counts as on. ID 0x2A gives input 0 and 0x39 gives input
                    // 15.
                    rec.mIns[id - 0x2A] = buff[startIdx] > 0;
                    return 1;

                // Analogni ulaz AI1-AI16 2-byte.
                case 0x3A:
                case 0x3B:
                case 0x3C:
                case 0x3D:
                case 0x3E:
                case 0x3F:
                case 0x40:
                case 0x41:
                case 0x42:
                case 0x43:
                case 0x44:
                case 0x45:
                case 0x46:
                case 0x47:
                case 0x48:
                case 0x49:
                    // ID 0x3A fills mAnalogs[0], up to 0x49 filling mAnalogs[15].
                    rec.mAnalogs[id - 0x3A] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                // Brojaci impulsa 4-byte.
                case 0x4A:
                case 0x4B:
                case 0x4C:
                case 0x4D:
                case 0x4E:
                    rec.mCounters[id - 0x4A] = BitConverterEx.ToUInt32(buff, startIdx);
                    return 4;

                // RFID ulaz je kod 8-byte.
                case 0x4F:
                case 0x50:
                    rec.mRFID[id - 0x4F] = BitConverterEx.ToInt64(buff, startIdx);
                    return 8;

                // Digitalni izlaz, status izlaza 1-byte.
                case 0x51:
                case 0x52:
                case 0x53:
                case 0x54:
                case 0x55:
                case 0x56:
                case 0x57:
                case 0x58:
                    rec.mOuts[id - 0x51] = buff[startIdx] > 0;
                    return 1;

                // CAN vrednosti
                case 0x59:
                case 0x5A:
                    // All CAN IDs share one array offset by 0x59, so 0x59 goes to slot 0 and 0x6B
                    // to slot 18. Each ID's byte width is fixed by its case.
                    rec.mCans[id - 0x59] = buff[startIdx];
                    return 1;

                case 0x5B:
                case 0x5C:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt32(buff, startIdx);
                    return 4;

                case 0x5D:
                case 0x5E:
                case 0x5F:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                case 0x60:
                    rec.mCans[id - 0x59] = buff[startIdx];
                    return 1;

                case 0x61:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt32(buff, startIdx);
                    return 4;

                case 0x62:
                case 0x63:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                case 0x64:
                case 0x65:
                    rec.mCans[id - 0x59] = buff[startIdx];
                    return 1;

                case 0x66:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                case 0x67:
                case 0x68:
                    rec.mCans[id - 0x59] = BitConverterEx.ToUInt64(buff, startIdx);
                    return 8;

                case 0x69:
                case 0x6A:
                case 0x6B:
                    rec.mCans[id - 0x59] = buff[startIdx];
                    return 1;

                // These IDs are skipped by their 4-byte width and their values are not kept.
                case 0x6C:
                case 0x6D:
                case 0x6E:
                    return 4;

                // Indikator GSM signal 1-byte.
                case 0x6F:
                    rec.mGSMLevel = buff[startIdx];
                    return 1;

                case 0x70:
                case 0x71:
                    return 2;

                // RS status 1-byte.
                case 0x72:
                case 0x73:
                case 0x74:
                case 0x75:
                    rec.mRS[id - 0x72] = buff[startIdx] > 0;
                    return 1;

                // Sonda goriva, trenutna vrednost 2-byte.
                case 0x76:
                case 0x77:
                case 0x78:
                case 0x79:
                    rec.mFuelProbeAct[id - 0x76] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                // Sonda goriva, prosecna vrednost 2-byte.
                case 0x7A:
                case 0x7B:
                case 0x7C:
                case 0x7D:
                    rec.mFuelProbeAvg[id - 0x7A] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                // Sonda goriva, temperatura 2-byte.
                case 0x7E:
                case 0x7F:
                case 0x80:
                case 0x81:
                    rec.mFuelProbeTemp[id - 0x7E] = BitConverterEx.ToUInt16(buff, startIdx);
                    return 2;

                // Sonda goriva, pomeranje 1-byte.
                case 0x82:
                case 0x83:
                    rec.mFuelProbeMove[id - 0x82] = buff[startIdx];
                    return 1;

                default:
                    // An unknown ID has no known width, so parsing cannot continue. Parse catches
                    // this exception and returns null.
                    throw new Exception(string.Format("Wrong param ID [{0}]", id));
            }
        }

        #endregion
    }
}
