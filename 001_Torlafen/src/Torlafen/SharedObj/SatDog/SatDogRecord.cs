/*
 * Decodes the payload of SatDog DBMsg, LocationMsg and AlarmMsg frames into one record of time,
 * sensor, GPS and input/output values. Fields are addressed in half-bytes (nibbles) counted from
 * byte 3 of the frame; each Get helper copies the requested nibbles into the shared TransformBuff
 * and reads a number from it. Parse picks the layout by frame kind and returns null when any step
 * throws. Each layout ends with a GPS block, and a GPS time more than 90 seconds away from the
 * device clock replaces both coordinates with 361.
 */
using System;

namespace Torlafen.SharedObj.SatDog
{
    public class SatDogRecord
    {
        /// <summary>
        /// Scratch space shared by every Get call. Each call clears and overwrites it, so a value
        /// must be taken before the next call.
        /// </summary>
        static byte[] TransformBuff = new byte[16];

        //Version 1 parameters
        DateTime mCreateTime;

        DateTime mRTCDate;     //Real Time Clock
        DateTime mGPSDate;     //GPS Date
        short? mFuel;       //Impulses from flow sensors
        uint? mDistanceGPS; //m
        uint? mDistanceVeh; //m
        ushort? mSpeedVeh;   //km/h
        ushort? mRotation;   //RPM
        short[] mTemperatures; //°C x 2 
        byte? mIn;         //bits 0-0 - input A1; 1-1 - input A2 
        byte? mOut;        //1 binary outputs O1
        float mVoltage;    //Voltage
        ulong? mRFID;       //ID RFID
        double mLongitude; // °
        double mLatitude;  // °
        ushort mSpeedGPS;   //km/h
        float mDirection;  //degrees 
        ushort mSatelitesCount; //number of satellites

        public static SatDogRecord Parse(SatDogFrame.FrameType frType, byte[] buff, DateTime createTime)
        {
            SatDogRecord sr = new SatDogRecord();
            sr.mCreateTime = createTime;

            switch (frType)
            {
                case SatDogFrame.FrameType.DBMsg:
                    if (!ParseDBMsg(buff, sr))
                        sr = null;
                    break;
                case SatDogFrame.FrameType.LocationMsg:
                    if (!ParseLocationMsg(buff, sr))
                        sr = null;
                    break;
                case SatDogFrame.FrameType.AlarmMsg:
                    if (!ParseAlarmMsg(buff, sr))
                        sr = null;
                    break;
                default:
                    sr = null;
                    break;
            }

            return sr;
        }

        static bool ParseDBMsg(byte[] buff, SatDogRecord rec)
        {
            try
            {
                // Nibbles 2 and 3 hold the number of temperature readings, and every field after
                // them shifts by two nibbles per reading.
                int HBDataLen = (int)GetULong(buff, 2, 2);

                rec.mRTCDate = ParseTime(buff, 4);    //Real Time Clock  
                rec.mFuel = (short)(GetShort(buff, 19)); //Impulses from flow sensors  
                rec.mDistanceGPS = (uint)GetULong(buff, 31, 6);  //m  
                rec.mDistanceVeh = (uint)GetULong(buff, 41, 6);  //m  
                rec.mSpeedVeh = (ushort)GetULong(buff, 51, 2);    //km/h  
                rec.mRotation = (ushort)GetULong(buff, 53, 4);    //RPM  

                rec.mTemperatures = new short[HBDataLen];
                for (int i = 0; i < HBDataLen; i++)
                {
                    rec.mTemperatures[i] = GetSignedByte(buff, 57 + 2 * i);
                }
                // With two readings, the temperatures sit at 57 and 59 and this offset is 61. That
                // puts In at 61, Out at 63, voltage at 64, RFID at 70 and the GPS block at 82.
                int HB20ALM2Offset = 57 + HBDataLen * 2;
                rec.mIn = (byte)GetULong(buff, HB20ALM2Offset, 2);      //bits 0-0 - input A1; 1-1 - input A2  
                rec.mOut = (byte)GetULong(buff, HB20ALM2Offset + 2, 1);  //1 binary outputs O1  
                // A raw value of 1000 gives 1000*2.8/77.824 + 0.7, about 36.68.
                rec.mVoltage = (float)(GetULong(buff, HB20ALM2Offset + 3, 3) * 2.8 / 77.824 + 0.7); //Voltage  
                rec.mRFID = GetULong(buff, HB20ALM2Offset + 9, 12);   //ID RFID 

                ParseGPS(rec, buff, HB20ALM2Offset + 21);

                // validate RTC Date based on GPS date
                if (rec.mGPSDate > DateTime.MinValue)
                {
                    // When the two clocks differ by more than 90 seconds, the coordinates become
                    // 361, which lies outside any valid degree range.
                    if (Math.Abs((rec.mRTCDate - rec.mGPSDate).TotalSeconds) > 90)
                    {
                        rec.mLatitude = 361;
                        rec.mLongitude = 361;
                    }
                }
                    
            }
            catch
            {
                // Out-of-range date parts and indexes past the buffer end land here and make Parse
                // return null.
                return false;
            }
            return true;
        }

        static bool ParseLocationMsg(byte[] buff, SatDogRecord rec)
        {
            try
            {
                // LocationMsg has no count field, so its offsets are fixed: time at 2, inputs at
                // 11, outputs at 13, voltage at 14 and the GPS block at 18.
                rec.mRTCDate = ParseTime(buff, 2);    //Real Time Clock
                rec.mIn = (byte)GetULong(buff, 11, 2);    //bits 0-0 - input A1; 1-1 - input A2 
                rec.mOut = (byte)GetULong(buff, 13, 1);    //1 binary output O1  
                rec.mVoltage = (float)(GetULong(buff, 14, 3) * 2.8 / 77.824 + 0.7); //Voltage  

                ParseGPS(rec, buff, 18);

                // validate RTC Date based on GPS date
                if (rec.mGPSDate > DateTime.MinValue)
                {
                    if (Math.Abs((rec.mRTCDate - rec.mGPSDate).TotalSeconds) > 90)
                    {
                        rec.mLatitude = 361;
                        rec.mLongitude = 361;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        static bool ParseAlarmMsg(byte[] buff, SatDogRecord rec)
        {
            try
            {
                // AlarmMsg keeps only time, voltage and the GPS block, at fixed nibbles 4, 13 and
                // 16.
                rec.mRTCDate = ParseTime(buff, 4);      //Real Time Clock
                rec.mVoltage = (float)(GetULong(buff, 13, 3) * 2.8 / 77.824 + 0.7);  //Voltage

                ParseGPS(rec, buff, 16);

                // validate RTC Date based on GPS date
                if (rec.mGPSDate > DateTime.MinValue)
                {
                    if (Math.Abs((rec.mRTCDate - rec.mGPSDate).TotalSeconds) > 90)
                    {
                        rec.mLatitude = 361;
                        rec.mLongitude = 361;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        static void ParseGPS(SatDogRecord rec, byte[] buff, int hbIndex)
        {
            rec.mGPSDate = ParseTimeGPS(buff, hbIndex + 1);
            uint uVal = (uint)GetULong(buff, hbIndex + 10, 4);
            uint fracVal = (uint)GetULong(buff, hbIndex + 14, 5);
            // Four nibbles hold degrees*100 plus whole minutes, and five more hold the minute
            // fraction in units of 1/100000. For example, 4530 and 50000 give 45 + 30.5/60, about
            // 45.5083.
            rec.mLatitude = ((uVal / 100 + (uVal % 100 + fracVal / 100000.0) / 60.0));
            // A set low bit in the following nibble negates the value.
            if ((GetULong(buff, hbIndex + 19, 1) & 1) > 0)
                rec.mLatitude = -rec.mLatitude;

            uVal = (uint)GetULong(buff, hbIndex + 20, 4);
            fracVal = (uint)GetULong(buff, hbIndex + 24, 5);

            rec.mLongitude = ((uVal / 100 + (uVal % 100 + fracVal / 100000.0) / 60.0));
            if ((GetULong(buff, hbIndex + 29, 1) & 1) > 0)
                rec.mLongitude = -rec.mLongitude;

            rec.mSpeedGPS = (ushort)GetULong(buff, hbIndex + 38, 2);  //km/h  
            // Direction is a three-nibble integer stored as a float.
            rec.mDirection = GetULong(buff, hbIndex + 40, 3);  //degrees 
            rec.mSatelitesCount = (ushort)GetULong(buff, hbIndex + 43, 2);    //number of satellites
        }

        static DateTime ParseTime(byte[] buff, int hbIndex)
        {
            int day = (int)GetULong(buff, hbIndex, 2);
            int month = (int)GetULong(buff, hbIndex + 2, 1);
            int hours = (int)GetULong(buff, hbIndex + 3, 2);
            int minutes = (int)GetULong(buff, hbIndex + 5, 2);
            int sec = (int)GetULong(buff, hbIndex + 7, 2);

            // The layout has no year, so it comes from the local clock. A month more than one
            // ahead of the current month is taken as last year, so month 12 read in January gets
            // the previous year.
            int year = DateTime.Now.Year;
            if (month > DateTime.Now.Month + 1) //sectiunea aceasta rezolva data gresita
                year--; //20 Mai 2013

            // Month uses a single nibble, so the values 13 to 15 make this throw; the result has
            // Unspecified Kind.
            return new DateTime(year, month, day, hours, minutes, sec);
        }

        static DateTime ParseTimeGPS(byte[] buff, int hbIndex)
        {
            // Follows the same rules as ParseTime, except that the GPS layout puts hours, minutes
            // and seconds before day and month.
            int hours = (int)GetULong(buff, hbIndex, 2);
            int minutes = (int)GetULong(buff, hbIndex + 2, 2);
            int sec = (int)GetULong(buff, hbIndex + 4, 2);
            int day = (int)GetULong(buff, hbIndex + 6, 2);
            int month = (int)GetULong(buff, hbIndex + 8, 1);

            int year = DateTime.Now.Year;
            if (month > DateTime.Now.Month + 1) //sectiunea aceasta rezolva data gresita
                year--; //20 Mai 2013

            return new DateTime(year, month, day, hours, minutes, sec);
        }

        static void FillTransformBuff(byte[] buff, int hbIndex, int hbLength)
        {
            Array.Clear(TransformBuff, 0, TransformBuff.Length);

            // Even nibble offsets start on a byte boundary, so whole bytes are copied, and an odd
            // final nibble keeps only the low half of its byte. Bytes 0x34 and 0x12 at positions 3
            // and 4, read as 4 nibbles from offset 0, give 0x34, 0x12, which reads as 0x1234.
            if (hbIndex % 2 == 0)
            {
                int i = 0;
                for (; i < hbLength - 1; i += 2)
                {
                    TransformBuff[i / 2] = buff[3 + (hbIndex + i) / 2];
                }

                if (hbLength % 2 == 1)
                    TransformBuff[i / 2] = (byte)(buff[3 + (hbIndex + i) / 2] & 0x0F);
            }
            else
            {
                // Odd offsets start on a high nibble, so each output byte joins the high half of
                // one byte with the low half of the next. From 0x34, 0x12, two nibbles at offset 1
                // give 0x03 + 0x20 = 0x23.
                int i = 0;
                for (; i < hbLength - 1; i += 2)
                {
                    TransformBuff[i / 2] = (byte)(buff[3 + (hbIndex + i) / 2] >> 4);
                    TransformBuff[i / 2] += (byte)(buff[3 + (hbIndex + i + 1) / 2] << 4);
                }

                if (hbLength % 2 == 1)
                    TransformBuff[i / 2] = (byte)(buff[3 + (hbIndex + i) / 2] >> 4);
            }
        }

        static ulong GetULong(byte[] buff, int hbIndex, int hbLength)
        {
            FillTransformBuff(buff, hbIndex, hbLength);

            // BitConverter uses the machine byte order, so on little-endian hardware the first
            // nibble read is the least significant; only the first 16 nibbles reach the result.
            return BitConverter.ToUInt64(TransformBuff, 0);
        }

        static int GetInt(byte[] buff, int hbIndex)
        {
            // Eight nibbles read as a signed 32-bit value.
            FillTransformBuff(buff, hbIndex, 8);

            return BitConverter.ToInt32(TransformBuff, 0);
        }

        static Int16 GetShort(byte[] buff, int hbIndex)
        {
            // Four nibbles read as a signed 16-bit value, so 0xFFFF gives -1.
            FillTransformBuff(buff, hbIndex, 4);

            return BitConverter.ToInt16(TransformBuff, 0);
        }

        static Int16 GetSignedByte(byte[] buff, int hbIndex)
        {
            FillTransformBuff(buff, hbIndex, 2);
            // Two nibbles taken as a two's-complement byte, so 0xFE gives (256-254)*-1 = -2.
            if (TransformBuff[0] <= 127)
                return TransformBuff[0];
            else
                return (Int16)((256 - TransformBuff[0]) * -1);
        }

        #region regular properties.
        public DateTime CreateTime
        {
            get { return mCreateTime; }
        }
        public DateTime RTCDate
        {
            get { return mRTCDate; }
        }
        public DateTime GPSDate
        {
            get { return mGPSDate; }
        }
        public short? Fuel
        {
            get { return mFuel; }
        }
        public uint? DistanceGPS
        {
            get { return mDistanceGPS; }
        }
        public uint? DistanceVeh
        {
            get { return mDistanceVeh; }
        }
        public ushort? SpeedVeh
        {
            get { return mSpeedVeh; }
        }
        public ushort? Rotation
        {
            get { return mRotation; }
        }
        public short[] Temperatures
        {
            get { return mTemperatures; }
        }
        public byte? In
        {
            get { return mIn; }
        }
        public byte? Out
        {
            get { return mOut; }
        }
        public float Voltage
        {
            get { return mVoltage; }
        }
        public ulong? RFID
        {
            get { return mRFID; }
        }
        public double Longitude
        {
            get { return mLongitude; }
        }
        public double Latitude
        {
            get { return mLatitude; }
        }
        public float SpeedGPS
        {
            get { return mSpeedGPS; }
        }
        public float Direction
        {
            get { return mDirection; }
        }
        public ushort SatelitesCount
        {
            get { return mSatelitesCount; }
        }
        #endregion
    }
}
