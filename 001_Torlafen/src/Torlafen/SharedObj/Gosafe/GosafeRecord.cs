/*
 * Decodes one Gosafe device frame into position, speed, alarm flags and analog values. Parse
 * chooses the decoder from the frame type: fixed-offset ASCII for V1, analog text layouts for
 * AnalogI5, and packed-decimal binary for Bin01 and Bin02, which share one decoder. Each decoder
 * reports failure by returning false, and Parse then returns null. Fields a layout does not carry
 * stay null, and missing coordinates are set to 361.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace Torlafen.SharedObj.Gosafe
{
    public class GosafeRecord
    {
        /// <summary>
        /// Bit positions of the 32-bit status word after the decoders invert it, so a flag is set
        /// when the device sent that bit as 0. A raw word of 0xFFFFFFFE becomes 0x00000001, which
        /// is TempAlarm only.
        /// </summary>
        [Flags]
        public enum FlagType : uint
        {
            TempAlarm           = 1,
            ThreeMistake        = (1<<1),
            GPRSBAlarm          = (1<<2),
            ImmobilizerOn       = (1<<3),
            BatteryFail         = (1<<4),
            PositiveTrigger1    = (1<<5),
            PositiveTrigger2    = (1<<6),
            NegativeTrigger1    = (1<<7),
            GPSFail             = (1<<8),
            UN4                 = (1<<9),
            UN3                 = (1<<10),
            PowerFail           = (1<<11),
            BatteryFail2        = (1<<12),
            GPSAntenaOpen       = (1<<13),
            GPSAntenaSC         = (1<<14),
            NegativeTrigger2    = (1<<15),
            DoorOpen            = (1<<16),
            Disarm              = (1<<17),
            ACCOff              = (1<<18),
            UN2                 = (1<<19),
            UN1                 = (1<<20),
            Engine              = (1<<21),
            UserAlarm           = (1<<22),
            OverSpeed           = (1<<23),
            Alarm               = (1<<24),
            RobAlarm            = (1<<25),
            OverSpeedAlarm      = (1<<26),
            EngineStart         = (1<<27),
            GeoFenceBreakIn     = (1<<28),
            GPSAntenaOpenAlarm  = (1<<29),
            GPSAntenaSCAlarm    = (1<<30),
            GeoFenceBreakOut    = (1u<<31),   
        }
        /// <summary>
        /// Writes each byte as two upper-case hex digits. The binary decoder uses this to read
        /// packed-decimal bytes: 0x23 becomes "23" and parses as the number 23.
        /// </summary>
        public static string GetHEX(byte[] buff, int offset, int count)
        {
            StringBuilder str = new StringBuilder();
            for(int i=0; i<count; ++i)
            {
                str.AppendFormat("{0:X2}", buff[i + offset]);
            }
            return str.ToString();
        }
        // S2
        private DateTime mCreateTime;
        private DateTime mRTCDate;
        private float mLongitude;
        private float mLatitude;
        private ushort? mDirection;
        private double? mDistance;
        private float? mSpeed;
        /// <summary>
        /// Null for AnalogI5 frames, which carry no status word.
        /// </summary>
        private FlagType? mFlags;
        /// <summary>
        /// True only for AnalogI5 layouts that fill analog slots. V1 and binary frames set it false
        /// even though they also fill slots 0 to 4.
        /// </summary>
        private bool mIsAnalogs;
        /// <summary>
        /// Eight slots. V1 and binary frames fill slots 0-4, AD2; and TAD1 fill 0-3, and ADX; fills
        /// up to all eight. Unfilled slots stay null.
        /// </summary>
        private ushort?[] mAnalogs = new ushort?[8];
        /// <summary>
        /// Filled only by the ADX; layout, from mask bits 16 and 17.
        /// </summary>
        private long?[] mRFID = new long?[2];
        private ushort? mFrequency;
        private ushort? mCounter;
        /// <summary>
        /// The whole ADX; availability mask, including the bits below 8 that map to no slot.
        /// </summary>
        private uint? mAnalogInfo;
        public static GosafeRecord Parse(GosafeFrame.FrameType frType, byte[] buff, DateTime createTime)
        {
            GosafeRecord rec = new GosafeRecord();
            rec.mCreateTime = createTime;

            switch(frType)
            {
                case GosafeFrame.FrameType.V1:
                    if(!ParseV1(buff, rec))
                        rec = null;
                    break;
                case GosafeFrame.FrameType.AnalogI5:
                    if (!ParseAnalogI5(buff, rec, createTime))
                        rec = null;
                    break;
                case GosafeFrame.FrameType.Bin01:
                    if (!ParseBin01(buff, rec))
                        rec = null;
                    break;
                // Bin02 is decoded with the same layout as Bin01.
                case GosafeFrame.FrameType.Bin02:
                    if(!ParseBin01(buff, rec))
                        rec = null;
                    break;
                default:
                    rec = null;
                    break;
            }
            return rec;
        }
        public void SetRTCDate(DateTime date)
        {
            mRTCDate = date;
        }
        // Record 1 (Serial device)
        private static bool ParseV1(byte[] buff, GosafeRecord rec)
        {
            try
            {
                NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;

                try
                {
                    // The date comes from ASCII offsets 63-68 as DDMMYY (year plus 2000) and the
                    // time from 18-23 as HHMMSS. A bad value leaves MinValue rather than failing
                    // the record.
                    rec.mRTCDate = new DateTime(int.Parse(ASCIIEncoding.ASCII.GetString(buff, 67, 2)) + 2000,
                                                int.Parse(ASCIIEncoding.ASCII.GetString(buff, 65, 2)),
                                                int.Parse(ASCIIEncoding.ASCII.GetString(buff, 63, 2)),
                                                int.Parse(ASCIIEncoding.ASCII.GetString(buff, 18, 2)),
                                                int.Parse(ASCIIEncoding.ASCII.GetString(buff, 20, 2)),
                                                int.Parse(ASCIIEncoding.ASCII.GetString(buff, 22, 2)));
                }
                catch
                {
                    rec.mRTCDate = DateTime.MinValue;
                }

                // Offset 25 holds the fix flag. 'V' means no fix, so position, speed, direction
                // and distance are left unset.
                if (buff[25] == 'V')
                {
                    rec.mLatitude = 361.0f;
                    rec.mLongitude = 361.0f;
                    rec.mSpeed = null;
                    rec.mDirection = null;
                    rec.mDistance = null;
                }
                else
                {
                    // Each coordinate is degrees plus minutes over 60, so degrees "48" and minutes
                    // "30.0000" give 48.5. Longitude uses three degree digits at offset 39.
                    rec.mLatitude = float.Parse(ASCIIEncoding.ASCII.GetString(buff, 27, 2), numFormat) +
                                    float.Parse(ASCIIEncoding.ASCII.GetString(buff, 29, 7), numFormat) / 60.0f;

                    rec.mLongitude = float.Parse(ASCIIEncoding.ASCII.GetString(buff, 39, 3), numFormat) +
                                    float.Parse(ASCIIEncoding.ASCII.GetString(buff, 42, 7), numFormat) / 60.0f;

                    // Hemisphere letters sit at offsets 37 and 50; S and W negate the value.
                    if (buff[37] == 'S')
                        rec.mLatitude = -rec.mLatitude;
                    if (buff[50] == 'W')
                        rec.mLongitude = -rec.mLongitude;

                    // The speed text is scaled by 1.852, so 10 becomes 18.52. The distance text at
                    // offset 82 is scaled by 0.51444 and divided by 1000, so 1000 becomes 0.51444.
                    rec.mSpeed = float.Parse(ASCIIEncoding.ASCII.GetString(buff, 52, 6), numFormat) * 1.852f;
                    rec.mDirection = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 59, 3));
                    rec.mDistance = double.Parse(ASCIIEncoding.ASCII.GetString(buff, 82, 13), numFormat) * 0.51444 / 1000.0;
                }

                // Four hex pairs at offsets 70, 72, 74 and 76 are combined with the pair at 76 as
                // the top byte. "01020304" read from 70 gives 0x04030201 before inversion.
                uint statusWord = (uint)((uint.Parse(ASCIIEncoding.ASCII.GetString(buff, 76, 2), NumberStyles.AllowHexSpecifier) << 24) +
                                       (uint.Parse(ASCIIEncoding.ASCII.GetString(buff, 74, 2), NumberStyles.AllowHexSpecifier) << 16) +
                                       (uint.Parse(ASCIIEncoding.ASCII.GetString(buff, 72, 2), NumberStyles.AllowHexSpecifier) << 8) +
                                       (uint.Parse(ASCIIEncoding.ASCII.GetString(buff, 70, 2), NumberStyles.AllowHexSpecifier)));
                statusWord = ~statusWord;
                rec.mFlags = (FlagType)statusWord;

                // Five four-digit hex values at offsets 96-115. These are parsed even when there
                // is no fix.
                rec.mAnalogs[0] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 96, 4), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[1] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 100, 4), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[2] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 104, 4), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[3] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 108, 4), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[4] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 112, 4), NumberStyles.AllowHexSpecifier);
                rec.mIsAnalogs = false;

                return true;
            }
            catch
            {
                return false;
            }
        }
        // Record 2 (Red Box)
        private static bool ParseAnalogI5(byte[] buff, GosafeRecord rec, DateTime createTime)
        {
            try
            {
                // The frame carries only a time, so the date comes from createTime in UTC. Unlike
                // the other decoders, a bad time here fails the whole record.
                rec.mRTCDate = new DateTime(createTime.ToUniversalTime().Year,
                                            createTime.ToUniversalTime().Month,
                                            createTime.ToUniversalTime().Day,
                                            int.Parse(ASCIIEncoding.ASCII.GetString(buff, 18, 2)),
                                            int.Parse(ASCIIEncoding.ASCII.GetString(buff, 20, 2)),
                                            int.Parse(ASCIIEncoding.ASCII.GetString(buff, 22, 2)));
                // Moves the result to the day closest to createTime. With createTime at 23:50 UTC
                // and a device time of 00:05, the first guess is 23 h 45 min earlier, so one day
                // is added. The opposite case subtracts a day.
                if( (createTime.ToUniversalTime() - rec.mRTCDate) > TimeSpan.FromHours(12.0) )
                    rec.mRTCDate = rec.mRTCDate.AddDays(1);
                if( (rec.mRTCDate - createTime.ToUniversalTime()) > TimeSpan.FromHours(12.0) )
                    rec.mRTCDate = rec.mRTCDate.AddDays(-1);

                rec.mLatitude = 361.0f;
                rec.mLongitude = 361.0f;
                rec.mSpeed = null;
                rec.mDirection = null;
                rec.mDistance = null;
                rec.mFlags = null;

                // Four characters at offset 34 select the analog layout. Any other text leaves the
                // analog slots empty, and the record still succeeds.
                string str = ASCIIEncoding.ASCII.GetString(buff, 34, 4);

                if( str == "AD2;" )
                {
                        // AD2; values are taken from the end of the frame, four hex digits each
                        // and five bytes apart, at offsets Length-23, -18, -13 and -8.
                        rec.mAnalogs[0] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, buff.Length - 23, 4), NumberStyles.AllowHexSpecifier);
                        rec.mAnalogs[1] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, buff.Length - 18, 4), NumberStyles.AllowHexSpecifier);
                        rec.mAnalogs[2] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, buff.Length - 13, 4), NumberStyles.AllowHexSpecifier);
                        rec.mAnalogs[3] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, buff.Length - 8, 4), NumberStyles.AllowHexSpecifier);

                        rec.mIsAnalogs = true;
                }
                else if( str == "TAD1" )
                {
                    rec.mAnalogs[0] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 39, 4), NumberStyles.AllowHexSpecifier);
                    rec.mAnalogs[1] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 44, 4), NumberStyles.AllowHexSpecifier);

                    // A third value that starts with '-' is stored as ushort.MaxValue instead of
                    // being parsed.
                    string tempStr = ASCIIEncoding.ASCII.GetString(buff, 49, 4);
                    if (tempStr[0] != '-')
                        rec.mAnalogs[2] = ushort.Parse(tempStr, NumberStyles.AllowHexSpecifier);
                    else
                        rec.mAnalogs[2] = ushort.MaxValue;

                    rec.mAnalogs[3] = ushort.Parse(ASCIIEncoding.ASCII.GetString(buff, 54, 4), NumberStyles.AllowHexSpecifier);

                    rec.mIsAnalogs = true;
                }
                else if ( str == "ADX;")
                {
                    // Five hex digits at offset 38 form the availability mask. From bit 8 upward,
                    // each set bit claims the next parsed value in order.
                    uint availabilityMask = uint.Parse(ASCIIEncoding.ASCII.GetString(buff, 38, 5), NumberStyles.AllowHexSpecifier);

                    string entry = "";
                    ulong[] analogVals = new ulong[12];
                    int analogValCount = 0;
                    // Only entries terminated by ';' are stored, at most 12. Text after the last
                    // ';' before '#' is discarded.
                    for (int i = 44; i < buff.Length; ++i)
                    {
                        if (buff[i] == '#' || analogValCount >= 12)
                            break;
                        if (buff[i] == ';')
                        {
                            // Entries are read as hex. An empty entry between two ';' throws and
                            // fails the record.
                            analogVals[analogValCount++] = ulong.Parse(entry, NumberStyles.AllowHexSpecifier);
                            entry = "";
                        }
                        else
                            entry += ((char)buff[i]).ToString();
                    }

                    // Bits 8-15 map to analog slots 0-7, bits 16 and 17 to the two RFID values,
                    // bit 18 to Frequency and bit 19 to Counter. Mask 0x00300 sets bits 8 and 9,
                    // so the first value goes to slot 0 and the second to slot 1. The twelve bits
                    // tested match the twelve stored entries, so the index never runs past the
                    // array, and a set bit with no parsed entry takes 0.
                    int currAnalogVal = 0;
                    uint currBit = 0x100;

                    for (int i = 0; i < 8; ++i)
                    {
                        if ((availabilityMask & currBit) > 0)
                            rec.mAnalogs[i] = (ushort)analogVals[currAnalogVal++];
                        currBit <<= 1;
                    }
                    if ((availabilityMask & currBit) > 0)
                        rec.mRFID[0] = (long)analogVals[currAnalogVal++];
                    currBit <<= 1;

                    if ((availabilityMask & currBit) > 0)
                        rec.mRFID[1] = (long)analogVals[currAnalogVal++];
                    currBit <<= 1;

                    if ((availabilityMask & currBit) > 0)
                        rec.mFrequency = (ushort)analogVals[currAnalogVal++];
                    currBit <<= 1;

                    if ((availabilityMask & currBit) > 0)
                        rec.mCounter = (ushort)analogVals[currAnalogVal++];
                    currBit <<= 1;

                    rec.mIsAnalogs = true;
                    rec.mAnalogInfo = availabilityMask;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        // Record 3 and 4 (Binary)
        private static bool ParseBin01(byte[] buff, GosafeRecord rec)
        {
            try
            {
                try
                {
                    // Each byte is packed decimal: its hex text is parsed as a decimal number, so
                    // 0x23 gives 23. The time is in bytes 6-8 and the date in bytes 9-11. A byte
                    // with a digit A-F throws and leaves MinValue.
                    rec.mRTCDate = new DateTime(int.Parse(GetHEX(buff, 11, 1)) + 2000,
                                                int.Parse(GetHEX(buff, 10, 1)),
                                                int.Parse(GetHEX(buff, 9, 1)),
                                                int.Parse(GetHEX(buff, 6, 1)),
                                                int.Parse(GetHEX(buff, 7, 1)),
                                                int.Parse(GetHEX(buff, 8, 1)));
                }
                catch
                {
                    rec.mRTCDate = DateTime.MinValue;
                }

                // Byte 21 holds the flag bits: 0x02 set means a valid fix, 0x04 clear means south
                // and 0x08 clear means west.
                if ((buff[21] & 0x02) == 0)
                {
                    rec.mLatitude = 361.0f;
                    rec.mLongitude = 361.0f;
                    rec.mSpeed = null;
                    rec.mDirection = null;
                    rec.mDistance = null;
                }
                else
                {

                    // Byte 12 is degrees, and bytes 13-15 are six digits of minutes times 10000.
                    // Dividing by 600000 therefore turns "300000" into 0.5 degrees.
                    rec.mLatitude = float.Parse(GetHEX(buff, 12, 1)) +
                                    float.Parse(GetHEX(buff, 13, 3)) / 600000;
                    // Longitude digits straddle bytes. Bytes 17-18 give four digits, of which the
                    // first three are degrees. The minutes start at the low digit of byte 18 and
                    // run six digits into the high digit of byte 21, leaving byte 21's low digit
                    // for the flag bits.
                    rec.mLongitude = float.Parse(GetHEX(buff, 17, 2).Remove(3)) +
                                    float.Parse(GetHEX(buff, 18, 4).Substring(1,6)) / 600000;


                    if ((buff[21] & 0x04) == 0)
                        rec.mLatitude = -rec.mLatitude;
                    if ((buff[21] & 0x08) == 0)
                        rec.mLongitude = -rec.mLongitude;

                    // Byte 23 is split: its high digit ends the three-digit speed and its low
                    // digit starts the three-digit direction. Bytes 22-24 of 0x01, 0x23, 0x45 give
                    // speed 12 (scaled to 22.224) and direction 345.
                    rec.mSpeed = float.Parse(GetHEX(buff, 22, 2).Remove(3)) * 1.852f;
                    
                    rec.mDirection = ushort.Parse(GetHEX(buff, 23, 2).Substring(1, 3));
                    // Bytes 31-35 give ten digits and byte 36 two more in hundredths. Both are
                    // scaled by 0.51444, and the sum is then divided by 1000.
                    rec.mDistance = double.Parse(GetHEX(buff, 31, 5)) * 0.51444 +
                                    double.Parse(GetHEX(buff, 36, 1)) * 0.51444 * 0.01;
                    rec.mDistance /= 1000.0;
                }

                // BitConverter reads bytes 25-28 in the machine's byte order, and the word is then
                // inverted as in V1.
                uint statusWord = BitConverter.ToUInt32(buff, 25);
                statusWord = ~statusWord;
                rec.mFlags = (FlagType)statusWord;
                
                // Analogs are read as the hex value of two bytes, not as packed decimal, so bytes
                // 0x01, 0x2C give 300.
                rec.mAnalogs[0] = ushort.Parse(GetHEX(buff, 37, 2), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[1] = ushort.Parse(GetHEX(buff, 39, 2), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[2] = ushort.Parse(GetHEX(buff, 41, 2), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[3] = ushort.Parse(GetHEX(buff, 43, 2), NumberStyles.AllowHexSpecifier);
                rec.mAnalogs[4] = ushort.Parse(GetHEX(buff, 45, 2), NumberStyles.AllowHexSpecifier);
                rec.mIsAnalogs = false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public DateTime CreateTime { get { return mCreateTime; } }
        public DateTime RTCDate { get { return mRTCDate; } }
        public float Longitude { get { return mLongitude; } }
        public float Latitude { get { return mLatitude; } }
        public ushort? Direction { get { return mDirection; } }
        public double? Distance { get { return mDistance; } }
        public float? Speed { get { return mSpeed; } }
        public FlagType? Alarms { get { return mFlags; } }
        /// <summary>
        /// Returns the record's own array, so changes a caller makes show in the record.
        /// </summary>
        public ushort?[] Analogs { get { return mAnalogs; } }
        public bool IsAnalogs { get { return mIsAnalogs; } }
        //!!not analog
        public long?[] RFID { get { return mRFID; } }
        //!!not analog
        public ushort? Frequency { get { return mFrequency; } }
        //!!not analog
        public ushort? Counter { get { return mCounter; } }
        //!!not analog
        public uint? AnalogInfo { get { return mAnalogInfo; } }
    }
}
