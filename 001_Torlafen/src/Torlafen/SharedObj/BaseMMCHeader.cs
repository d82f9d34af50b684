using System;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj
{
    /// <summary>
    /// Base class for info about data headers.
    /// </summary>
    public class BaseMMCHeader
    {
        public const int BUFFER_HEADER_SIZE1 = 1024;   // naglowek karty, dane zaczynaja sie za nim
        public const int BUFFER_HEADER_SIZE2 = 512;    // poczatek opisu urzadzenia w naglowku

        protected DeviceType mDevType;
        protected string mSerialNumberFull;
        protected byte[] mHeader;
        protected bool mIsLooped;
        protected long mStartPosition;

        public BaseMMCHeader()
        {
            mDevType = DeviceType.Unknown;
            mSerialNumberFull = "";
            mHeader = null;
            mIsLooped = false;
            // Data is assumed to start right after one 1024-byte header block.
            mStartPosition = BUFFER_HEADER_SIZE1;  // value should be calculatet based on base header position and size (depend on form)
        }

        public virtual bool SetHeaderBuff(byte[] buff)
        {
            // Only a header of exactly 1024 bytes is accepted. The array is kept by reference, not
            // copied.
            if (buff == null || buff.Length != BUFFER_HEADER_SIZE1)
            {
                return false;
            }

            mHeader = buff;
            return true;
        }

        public virtual bool Parse()
        {
            return mHeader != null;
        }

        /// <summary>
        /// Checks integrity of serial number and returns true if it is correct
        /// </summary>
        /// <param name="serNum">Full serial number without writing "SN:"</param>
        /// <returns>True if number is correct</returns>
        public static bool CheckSerialNumber(String serNum)
        {
            // At least 12 characters are needed: positions 0-5 and 6-10 are summed, and position
            // 11 holds the check character.
            if (serNum.Length < 12)
            {
                return false;
            }

            int sum = CalcCRC(serNum, 0, 6);
            int check = CalcCRC(serNum, 6, 11);

            // The check value is the base-36 digit of (sum of the first 6 chars minus sum of the
            // next 5) mod 36. For example, a result of 11 gives 'B' (11+55) and 7 gives '7'
            // (7+48). A negative difference leaves a negative remainder, which gives a character
            // no real check digit can match.
            sum = (sum - check) % 36;
            if (sum < 10)
            {
                sum += 48;
            }
            else
            {
                sum += 55;
            }

            char checkCh = (char)sum;

            return (serNum[11] == checkCh);
        }

        /// <summary>
        /// Return serial number of device with master number.
        /// </summary>
        /// <param name="fullNumber">Full serial number in form SN:AA-BB-CCCCCCC-D</param>
        /// <returns>Numeric value AA0CCCCCCC (hex)</returns>
        public static UInt32 GetSerialNumber(String fullNumber)
        {
            // Assumes the "SN:AA-BB-CCCCCCC-D" layout. AA goes into the top byte and chars 6-10
            // are added as a decimal number. For example "SN:12-..." gives 12<<24 plus that
            // number.
            String str = fullNumber.Substring(3, 2);
            int base1 = byte.Parse(str) << 24;
            str = fullNumber.Substring(6, 5);
            return (UInt32)(base1 + int.Parse(str));
        }

        private static int CalcCRC(string serNum, int start, int end)
        {
            int res = 0;
            for (int i = start; i < end; i++)
            {
                int ch = (int)serNum[i];

                // Characters below code 60 ('0'-'9') map to 0-9 and the rest to code-55, so 'A'
                // becomes 10. This assumes uppercase input.
                if (ch < 60)
                {
                    ch -= 48;
                }
                else
                {
                    ch -= 55;
                }

                res += ch;
            }

            return res;
        }

        public DeviceType DevType
        {
            get
            {
                return mDevType;
            }
        }

        public String SerialNumberFull
        {
            get
            {
                return mSerialNumberFull;
            }
        }

        public byte[] HeaderBuff
        {
            get
            {
                return mHeader;
            }
        }

        public bool IsLooped
        {
            get
            {
                return mIsLooped;
            }
        }

        public long StartPosition
        {
            get { return mStartPosition; }
        }
    }
}
