/*
 * Turns the separator-split fields of a G626 text message into one position or cell record. Parse
 * picks the field layout from the frame type chosen by G626Frame. It returns null when the chosen
 * parser throws or finds too few fields. Coordinates of 361 mean no position, and an RTCDate of
 * DateTime.MinValue means the device time could not be read.
 */
using System;
using System.Text;
using System.Globalization;

namespace Torlafen.SharedObj.G626
{
    public class G626Record
    {
        /// <summary>
        /// Writes each byte as two upper-case hex digits, so 0x1A, 0x05 gives "1A05".
        /// </summary>
        public static string GetHEX(byte[] buff, int offset, int count)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < count; ++i)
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
        private float? mSpeed;
        private bool? mMovement;
        private ulong? mDistance;
        private bool mSOS;

        public static G626Record Parse(G626Frame.FrameType frType, string[] strs, DateTime createTime)
        {
            G626Record rec = new G626Record();
            rec.mCreateTime = createTime;

            switch (frType)
            {
                case G626Frame.FrameType.TXTGps:                    
                    if (!ParseTXTGps(strs, rec))
                        rec = null;
                    break;
                case G626Frame.FrameType.TXTCll:
                    if (!ParseTXTCll(strs, rec))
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
        private static bool ParseTXTGps(string[] strs, G626Record rec)
        {
            // At least 15 fields are needed because the highest index read is strs[14].
            if (strs.Length < 15)
                return false;

            try
            {
                // en-US formatting makes '.' the decimal point whatever the current culture is.
                NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;

                try
                {
                    // The date comes from strs[9] as day, month and two-digit year (plus 2000),
                    // and the time from strs[3] as HHMMSS, so "134502" gives 13:45:02. A bad value
                    // leaves MinValue instead of failing the record.
                    rec.mRTCDate = new DateTime(int.Parse(strs[9].Substring(4, 2)) + 2000,
                                                int.Parse(strs[9].Substring(2, 2)),
                                                int.Parse(strs[9].Substring(0, 2)),
                                                int.Parse(strs[3].Substring(0, 2)),
                                                int.Parse(strs[3].Substring(2, 2)),
                                                int.Parse(strs[3].Substring(4, 2)));
                }
                catch
                {
                    rec.mRTCDate = DateTime.MinValue;
                }

                // "V" in strs[4] means no fix. 361 lies outside every valid degree range, so it
                // marks the coordinates as absent, while distance and SOS are still read.
                if (strs[4] == "V")
                {
                    rec.mLatitude = 361.0f;
                    rec.mLongitude = 361.0f;
                    rec.mSpeed = null;
                    rec.mDirection = null;
                }
                else
                {
                    // Convert to float
                    rec.mLatitude = float.Parse(strs[5].Substring(1), numFormat);
                    rec.mLongitude = float.Parse(strs[6].Substring(1), numFormat);

                    // Each coordinate field starts with its hemisphere letter, followed by decimal
                    // degrees. S and W negate the value, so "S12.5" becomes -12.5.
                    if (strs[5].Substring(0, 1) == "S")
                        rec.mLatitude = -rec.mLatitude;
                    if (strs[6].Substring(0, 1) == "W")
                        rec.mLongitude = -rec.mLongitude;

                    // Speed must be an integer and direction must fit a ushort. Anything else
                    // throws, and the record is dropped.
                    rec.mSpeed = (float)int.Parse(strs[7]);
                    rec.mDirection = ushort.Parse(strs[8]);
                }
                rec.mDistance = (ulong)uint.Parse(strs[14]);
                // SOS is set only for the exact text "100" in strs[11].
                rec.mSOS = (strs[11] == "100");

                return true;
            }
            catch
            {
                return false;
            }
        }
        private static bool ParseTXTCll(string[] strs, G626Record rec)
        {
            // Cell frames carry no coordinates. Thirteen fields cover the highest index read,
            // strs[12].
            if (strs.Length < 13)
                return false;

            try
            {
                NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;

                try
                {
                    // Time and date share strs[3] as HHMMSSDDMMYY: characters 0-5 are the time and
                    // 6-11 the date.
                    rec.mRTCDate = new DateTime(int.Parse(strs[3].Substring(10, 2)) + 2000,
                                                int.Parse(strs[3].Substring(8, 2)),
                                                int.Parse(strs[3].Substring(6, 2)),
                                                int.Parse(strs[3].Substring(0, 2)),
                                                int.Parse(strs[3].Substring(2, 2)),
                                                int.Parse(strs[3].Substring(4, 2)));
                }
                catch
                {
                    rec.mRTCDate = DateTime.MinValue;
                }

                rec.mLatitude = 361.0f;
                rec.mLongitude = 361.0f;
                rec.mSpeed = null;
                rec.mDirection = null;

                rec.mDistance = (ulong)uint.Parse(strs[12]);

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
        public float? Speed { get { return mSpeed; } }
        public bool? Movement { get { return mMovement; } }
        public ulong? Distance { get { return mDistance; } }
        public bool SOS { get { return mSOS; } }
    }
}
