/*
 * Turns the ASCII body of a STEPP Txt01 frame into a record of clock time, position, speed and
 * eight flag bits. Parse returns null unless the text splits into exactly eight fields with the
 * expected lengths. Direction, distance and analog values are not in the text, so they are set to
 * zero.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Torlafen.SharedObj.Stepp
{
    public class SteppRecord
    {
        [Flags]
        public enum FlagType : byte
        {
            In0 = 0x01, In1 = 0x02, In2 = 0x04, In3 = 0x08, In4 = 0x10, In5 = 0x20, Bat = 0x40, Ignition = 0x80
        }

        //Record parameters.
        DateTime mCreateTime;

        DateTime mRTCDate;
        float mLongitude;
        float mLatitude;
        ushort mDirection;
        double mDistance;
        float mSpeed;
        FlagType mFlags;

        ushort[] mAnalogs = new ushort[2];

        /// <summary>
        /// Writes two uppercase hex digits per byte, so 0x0A, 0xFF gives "0AFF"; the range must lie
        /// inside buff.
        /// </summary>
        public static string GetHEX(byte[] buff, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.AppendFormat("{0:X2}", buff[i + offset]);
            }
            return sb.ToString();
        }

        public static SteppRecord Parse(SteppFrame.FrameType frType, byte[] buff, DateTime createTime)
        {
            SteppRecord sr = new SteppRecord();
            sr.mCreateTime = createTime;

            if (frType == SteppFrame.FrameType.Txt01)
            {
                if (!ParseTxt01(buff, sr))
                    sr = null;
            }
            else
                sr = null;

            return sr;
        }

        static bool ParseTxt01(byte[] buff, SteppRecord rec)
        {
            try
            {
                // Uses a fixed en-US format with user overrides off, so a dot is the decimal
                // separator whatever the machine's culture.
                System.Globalization.NumberFormatInfo numInfo = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

                string sDate, sTime;
                string txt = Encoding.ASCII.GetString(buff);
                // Each match is a run of characters other than ';', CR and LF, so an empty field
                // between two separators is not counted and shifts the later fields.
                Regex re = new Regex(@"[^;\r\n]+");
                MatchCollection mCol = re.Matches(txt);

                if (mCol.Count != 8)
                    return false;

                if (mCol[0].ToString().Length != 2)
                    return false;

                sDate = mCol[1].ToString();
                if (sDate.Length != 10)
                    return false;

                sTime = mCol[2].ToString();
                if (sTime.Length != 8)
                    return false;

                // Day, month and year come from characters 0-1, 3-4 and 6-9 of the date, and
                // hours, minutes and seconds from 0-1, 3-4 and 6-7 of the time. The separators are
                // not checked, and invalid values throw into the catch.
                rec.mRTCDate = new DateTime(int.Parse(sDate.Substring(6, 4)), int.Parse(sDate.Substring(3, 2)),
                  int.Parse(sDate.Substring(0, 2)), int.Parse(sTime.Substring(0, 2)), int.Parse(sTime.Substring(3, 2)),
                  int.Parse(sTime.Substring(6, 2)));

                sDate = mCol[3].ToString();
                if (sDate.Length != 1)
                    return false;
                // A one-character fix field: "0" means no position, and both coordinates then
                // become 361.
                bool validPos = sDate != "0";

                sDate = mCol[4].ToString();
                sTime = mCol[5].ToString();
                if (validPos)
                {
                    rec.mLatitude = float.Parse(sDate, numInfo);
                    rec.mLongitude = float.Parse(sTime, numInfo);

                    // A reported 0,0 position is also treated as missing.
                    if (rec.mLatitude == 0 && rec.mLongitude == 0)
                    {
                        rec.mLatitude = 361f;
                        rec.mLongitude = 361f;
                    }
                }
                else
                {
                    rec.mLatitude = 361f;
                    rec.mLongitude = 361f;
                }

                sDate = mCol[6].ToString();
                // A value of 10 in the text gives 36.
                rec.mSpeed = float.Parse(sDate, numInfo) * 3.6f; //m/s to km/h

                sDate = mCol[7].ToString();
                if (sDate.Length != 8)
                    return false;

                // Character k of the eight-character field becomes bit k, and any character other
                // than '0' counts as set, so "10000001" gives In0 | Ignition (0x81).
                byte chk = (byte)(sDate[7] != '0' ? 1 : 0);
                for (int i = 1; i < 8; i++)
                {
                    chk = (byte)((chk << 1) + (sDate[7 - i] != '0' ? 1 : 0));
                }
                rec.mFlags = (FlagType)chk;
            }
            catch
            {
                return false;
            }

            //Others
            rec.mDirection = 0;
            rec.mDistance = 0;
            rec.mAnalogs[0] = 0;
            rec.mAnalogs[1] = 0;

            return true;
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
        public float Longitude
        {
            get { return mLongitude; }
        }
        public float Latitude
        {
            get { return mLatitude; }
        }
        public ushort Direction
        {
            get { return mDirection; }
        }
        public double Distance
        {
            get { return mDistance; }
        }
        public float Speed
        {
            get { return mSpeed; }
        }
        public FlagType Alarms
        {
            get { return mFlags; }
        }
        public ushort[] Analogs
        {
            get { return mAnalogs; }
        }
        #endregion

    }
}
