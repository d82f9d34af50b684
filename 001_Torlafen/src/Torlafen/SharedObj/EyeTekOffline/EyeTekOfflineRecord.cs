/*
 * Holds one 32-byte record read from an offline device and turns its raw bytes into values.
 * Decrypt undoes the per-record byte coding over a whole buffer, given how many records the buffer
 * holds. Parse reads one record at a given offset, using the layout that Decrypt writes. The
 * header's RFID flag decides whether bytes 12 and 13 are read as direction or as RFID. Scaled
 * values (voltages, temperature, degrees and hundredths) are computed in Parse or in the getters
 * from the raw fields.
 */
using System;

namespace Torlafen.SharedObj.EyeTekOffline
{
    /// <summary>
    /// Записи полученны с устройств EyeTekOffline
    /// </summary>
    [Serializable]
    public class EyeTekOfflineRecord
    {
        /// <summary>
        /// Длинна записи 32 байта
        /// </summary>
        public const int RecordLen = 32;
        /// <summary>
        /// Статус записи, которая была получена, смотреть разделы "Признак окончания памяти" и "Признак актуальной записи"
        /// </summary>
        public enum RecordStatus: byte
        {
            /// <summary>
            /// Запись пустая или кончилась память
            /// </summary>
            Empty = 0,
            /// <summary>
            /// Первая запись, после сброса
            /// </summary>
            ResetRecord = 1,
            /// <summary>
            /// Нормальная запись
            /// </summary>
            Normal = 2,
            /// <summary>
            /// Актуальная запись
            /// </summary>
            Latest = 3
        }

        /// <summary>
        /// Состояние датчиков, смотреть раздел "Признак ошибки состояния"
        /// </summary>
        [Flags]
        public enum DevErrStatus: byte
        {
            /// <summary>
            /// Ошибка памяти в устройстве
            /// </summary>
            InnerMemory  = 2,       
            /// <summary>
            /// Ошибка памяти внешней карты
            /// </summary>
            OuterMemory  = 4,
            /// <summary>
            /// Карта не отформатирована под тренд управление
            /// </summary>
            CardFormat   = 8,
            /// <summary>
            /// Карта вынута
            /// </summary>
            CardEject    = 16,
            /// <summary>
            /// Низкий уровень заряда батареи
            /// </summary>
            BatteryLevel = 32
        }
        /// <summary>
        /// Seconds since 2000-01-01 UTC, as stored in record bytes 0 to 3; RTCDate is derived from
        /// this value.
        /// </summary>
        private uint mTimeSpan;
        private int mLongitude;
        private int mLatitude;
        private UInt16 mDirection;
        private UInt16 mSpeed;
        private UInt16 mRFID;
        /// <summary>
        /// Eight 12-bit values taken from bytes 16 to 27; inputs 5, 6 and 7 feed the main voltage,
        /// battery voltage and temperature.
        /// </summary>
        private UInt16[] mInputs;
        private byte mSatelites;
        private bool mIgnition;
        private byte mFiller;
        private RecordStatus mStatus;
        private DevErrStatus mErrors;
        private DateTime mRTCDate;
        private double mMainVoltage;
        private double mBatteryVoltage;
        private double mInnerTemperature;
        /// <summary>
        /// Offset in the buffer where the record starts; it is set even for empty records.
        /// </summary>
        private int mPosInFrame;

        /// <summary>
        /// These defaults remain for any field that Parse does not read. An Empty record keeps all
        /// of them. A record read without RFID keeps mRFID at 0, and one read with RFID keeps
        /// mDirection at 36100.
        /// </summary>
        public EyeTekOfflineRecord()
        {
            mInputs = new UInt16[8];
            mSatelites = 0;
            mSpeed = 0;
            mIgnition = false;
            mFiller = 0;
            mTimeSpan = 0;
            mRFID = 0;

            mLatitude = 1299600000;
            mLongitude = 1299600000;
            mDirection = 36100;
            mStatus = RecordStatus.Empty;
            mMainVoltage = 0;
            mBatteryVoltage = 0;
            mInnerTemperature = 0;
            mErrors = 0;
            mPosInFrame = 0;
        }

        /// <summary>
        /// Returns null when fewer than 32 bytes remain after start. For an Empty status byte it
        /// returns an object with only status and position set. Otherwise it returns a fully read
        /// record.
        /// </summary>
        public static EyeTekOfflineRecord Parse(byte[] buff, uint start, bool widthRFID)
        {
            if ((start + RecordLen) > buff.Length)
            {
                return null;
            }
            EyeTekOfflineRecord rec = new EyeTekOfflineRecord();
            // The status byte at offset 28 is read before anything else, so an Empty byte ends the
            // read early.
            rec.mStatus = (RecordStatus)buff[start + 28];
            rec.mPosInFrame = (int)start;
            if (rec.mStatus == RecordStatus.Empty)
            {   // конец информации. Не нужно работать дальше.
                return rec;
            }
            // Bytes 0 to 3 hold the time; latitude (4 to 7) and longitude (8 to 11) are read as
            // signed values.
            rec.mTimeSpan = DataIntepreter.AsUInt32Rev(buff, start);
            rec.mLatitude = DataIntepreter.AsInt32Rev(buff, start + 4);
            rec.mLongitude = DataIntepreter.AsInt32Rev(buff, start + 8);
            //за рефЫД и Курс отвечают одни и те же байты. В зависимости от начикия карты RFID, нужно выбирать одно или другое
            if (!widthRFID)    
            {
                rec.mDirection = DataIntepreter.AsUInt16Rev(buff, start + 12);
            }
            else
            {
                rec.mRFID = DataIntepreter.AsUInt16Rev(buff, start + 12);
            }
            // Speed is in hundredths at bytes 14 and 15, so SpeedF gives 12.5 for a raw 1250.
            rec.mSpeed = DataIntepreter.AsUInt16Rev(buff, start + 14);
            // Byte 29 is the satellite count. Byte 30 packs ignition into bit 0 and the
            // DevErrStatus flags into bits 1 to 5, which is why the mask 0x3E covers the enum
            // values 2 to 32. Byte 31 is kept as Filler.
            rec.mSatelites = buff[start + 29];

            rec.mIgnition = ((buff[start + 30] & (0x01)) == 0x01);
            rec.mErrors = (DevErrStatus)(buff[start + 30] & (byte)(0x3E));
            rec.mFiller = buff[start + 31];
            // Each pair of inputs shares three bytes: input i starts at offset 16 + i + i/2, so
            // inputs 2 and 3 start at 19 and 20. The last argument is true for odd i.
            for (int i = 0; i < 8; i++)
            {
                rec.mInputs[i] = DataIntepreter.AsUShort12Bits(buff, (uint)(start + 16 + (i + i / 2)), (i % 2 != 0));
            }


            // A raw time of 86400 seconds gives 2000-01-02 00:00 UTC.
            TimeSpan ts = TimeSpan.FromSeconds(rec.mTimeSpan);
            DateTime start2000 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            rec.mRTCDate = start2000 + ts;

            // The two voltages scale inputs 5 and 6 by fixed factors. The temperature formula uses
            // input 7; when input 7 is 0, the double division gives infinity and the result comes
            // out as -273.15.
            rec.mMainVoltage = rec.mInputs[5] * 0.007882625498670212;
            rec.mBatteryVoltage = rec.mInputs[6] * 0.001220703125;
            rec.mInnerTemperature = 4200.0 / (Math.Log(229376.0 / (100 * rec.mInputs[7])) + 14.086869025658228) - 273.15;

            return rec;
        }
        /// <summary>
        /// Расшифровка буфера, для этого нужно знать кол-во записей в нем
        /// </summary>
        /// <param name="dest">В какой буфер нужно расшифровать</param>
        /// <param name="source">Какой буфер нужно расшифровать</param>
        /// <param name="recCnt">Кол-во записей в буфере</param>
        public static void Decrypt(ref byte[] dest, byte[] source, uint recCnt)
        {
            // Throws ArgumentNullException if either buffer is null. Throws ArgumentException if
            // dest is shorter than source or if recCnt records would not fit in source. With
            // recCnt 0, nothing is written.
            if (source == null || dest == null)
            {
                throw new ArgumentNullException("One of buffers ar null!");
            }
            if (dest.Length < source.Length)
            {
                throw new ArgumentException("Destination buffer is too small!");
            }
            if (recCnt * EyeTekOfflineRecord.RecordLen > source.Length)
            {
                throw new ArgumentException("Parametes ins't agree");
            }
            // Each record is decoded on its own at offset i*32, so record 2 starts at 64; dest
            // bytes after recCnt*32 are left as they were.
            for (int i = 0; i < recCnt; i++)
            {
                int ofs = i * EyeTekOfflineRecord.RecordLen;
                // The steps form a chain. Each dest byte is the XOR of one source byte with dest
                // bytes already written for the same record, starting from source bytes 26 and 27.
                // Reordering the lines therefore changes the result. All 32 dest positions are
                // written exactly once.
                dest[ofs + 28] = (byte)((byte)(source[ofs + 26]) ^ (byte)(source[ofs + 27]));
                dest[ofs + 15] = (byte)(dest[ofs + 28] ^ (byte)(source[ofs + 4]));
                dest[ofs + 11] = (byte)(dest[ofs + 15] ^ (byte)(source[ofs + 0]));
                dest[ofs + 9] = (byte)(dest[ofs + 11] ^ (byte)(source[ofs + 5]));
                dest[ofs + 30] = (byte)(dest[ofs + 9] ^ (byte)(source[ofs + 9]));
                dest[ofs + 12] = (byte)(dest[ofs + 30] ^ (byte)(source[ofs + 7]));
                dest[ofs + 24] = (byte)(dest[ofs + 12] ^ (byte)(source[ofs + 6]));
                dest[ofs + 5] = (byte)(dest[ofs + 24] ^ (byte)(source[ofs + 21]));
                dest[ofs + 29] = (byte)(dest[ofs + 5] ^ (byte)(source[ofs + 13]));
                dest[ofs + 23] = (byte)(dest[ofs + 29] ^ (byte)(source[ofs + 30]));
                dest[ofs + 4] = (byte)((byte)(dest[ofs + 23] ^ dest[ofs + 29]) ^ (byte)(source[ofs + 18]));
                dest[ofs + 19] = (byte)((byte)(dest[ofs + 4] ^ dest[ofs + 11]) ^ (byte)(source[ofs + 14]));
                dest[ofs + 7] = (byte)(dest[ofs + 19] ^ (byte)(source[ofs + 10]));
                dest[ofs + 0] = (byte)(dest[ofs + 7] ^ (byte)(source[ofs + 20]));
                dest[ofs + 1] = (byte)(dest[ofs + 0] ^ (byte)(source[ofs + 19]));
                dest[ofs + 27] = (byte)(dest[ofs + 1] ^ (byte)(source[ofs + 8]));
                dest[ofs + 10] = (byte)(dest[ofs + 27] ^ (byte)(source[ofs + 27]));
                dest[ofs + 20] = (byte)(dest[ofs + 19] ^ (byte)(source[ofs + 12]));
                dest[ofs + 26] = (byte)(dest[ofs + 20] ^ (byte)(source[ofs + 23]));
                dest[ofs + 16] = (byte)(dest[ofs + 26] ^ (byte)(source[ofs + 3]));
                dest[ofs + 13] = (byte)(dest[ofs + 16] ^ (byte)(source[ofs + 31]));
                dest[ofs + 18] = (byte)(dest[ofs + 13] ^ (byte)(source[ofs + 11]));
                dest[ofs + 8] = (byte)(dest[ofs + 18] ^ (byte)(source[ofs + 1]));
                dest[ofs + 2] = (byte)(dest[ofs + 8] ^ (byte)(source[ofs + 25]));
                dest[ofs + 3] = (byte)(dest[ofs + 2] ^ (byte)(source[ofs + 15]));
                dest[ofs + 14] = (byte)((byte)(dest[ofs + 3] ^ dest[ofs + 18]) ^ (byte)(source[ofs + 2]));
                dest[ofs + 6] = (byte)((byte)(dest[ofs + 14] ^ dest[ofs + 23]) ^ (byte)(source[ofs + 28]));
                dest[ofs + 25] = (byte)((byte)(dest[ofs + 6] ^ dest[ofs + 30]) ^ (byte)(source[ofs + 24]));
                dest[ofs + 31] = (byte)((byte)(dest[ofs + 24] ^ dest[ofs + 15]) ^ (byte)(source[ofs + 22]));
                dest[ofs + 22] = (byte)(dest[ofs + 31] ^ (byte)(source[ofs + 17]));
                dest[ofs + 17] = (byte)((byte)(dest[ofs + 22] ^ dest[ofs + 4]) ^ (byte)(source[ofs + 16]));
                dest[ofs + 21] = (byte)(dest[ofs + 17] ^ (byte)(source[ofs + 29]));
            }
        }

        public UInt32 RecTimeSpan { get { return mTimeSpan; } }
        public Int32 Longitude { get { return mLongitude; } }
        public Int32 Latitude { get { return mLatitude; } }
        public UInt16 Direction { get { return mDirection; } }
        /// <summary>
        /// RFID is widened to Int64 and is 0 for records read without RFID.
        /// </summary>
        public Int64 RFID { get { return mRFID; } }
        public UInt16 Speed { get { return mSpeed; } }
        /// <summary>
        /// Returns the record's own array, so changes made through it change the record.
        /// </summary>
        public UInt16[] Inputs { get { return mInputs; } }
        public byte Satelites { get { return mSatelites; } }
        public bool Ignition { get { return mIgnition; } }
        public byte Filler { get { return mFiller; } }
        public RecordStatus Status { get { return mStatus; } }
        public DateTime RTCDate { get { return mRTCDate; } }
        public double MainVoltage { get { return mMainVoltage; } }
        public double BatteryVoltage { get { return mBatteryVoltage; } }
        public double InnerTemperature { get { return mInnerTemperature; } }
        /// <summary>
        /// Coordinates divide the raw value by 3,600,000, so 198000000 gives 55.0.
        /// </summary>
        public double LongitudeD { get { return (double)mLongitude / 3600000; } }
        public double LatitudeD { get { return (double)mLatitude / 3600000; } }
        /// <summary>
        /// Direction is in hundredths, so a raw 9000 gives 90.0.
        /// </summary>
        public float DirectionF { get { return (float)(mDirection * 0.01); } }
        public float SpeedF { get { return (float)(mSpeed * 0.01); } }
        public DevErrStatus Errors { get { return mErrors; } }
        public int PosInFrame { get { return mPosInFrame; } }
    }

}
