/*
 * Holds one SMS request and converts it to and from a byte layout: an 8-byte ID read as DateTime
 * ticks, one flag or state byte at offset 8, then zero-terminated single-byte strings. ParseData
 * and GetMessageBuff handle the full request (client ID, number, message), while ParseReply and
 * GetReply handle the short reply carrying the state and client ID. The type and the flag byte are
 * kept in step through SMSTypeToFlagMap, and the wait setters keep WaitEternity from being on
 * without WaitForReply. Static helpers normalise phone numbers and SMS text.
 */
using System.Collections.Generic;
using Torlafen.DataTypes;
using Torlafen.SharedObj;

namespace Torlafen.SMS
{
    public class SMSData
    {
        public const string AbroadNumberPrefix = "00";
        public const string PolandCode = "48";
        public const int PolandPhoneNumberLength = 9 ;

        /// <summary>
        /// This is 9 digits plus the 2-digit country code, so 11.
        /// </summary>
        public static int PolandPhoneNumberLengthWithAreaCode
        {
            get { return PolandPhoneNumberLength + PolandCode.Length; }
        }

        /// <summary>
        /// NormalizePhone returns null for this number and for GoprNumber, after any country prefix
        /// has been stripped.
        /// </summary>
        public const string WoprNumber = "601100100";
        public const string GoprNumber = "601100300";

        /// <summary>
        /// Bytes 0-7 hold the ID as a long, so byte 8 carries the flags in requests and the state
        /// in replies, and the strings start at byte 9.
        /// </summary>
        public const int FlagBytePosition = 8;

        long mID;
        string mClientID = "";
        string mMessage = "";
        string mNumber = "";
        SMSState mState;
        /// <summary>
        /// Each type sets its own flag bit, and ParseData maps the flags back to the first entry in
        /// enumeration order whose bits are all present.
        /// </summary>
        private static Dictionary<SMSType, SMSFlags> SMSTypeToFlagMap = new Dictionary<SMSType, SMSFlags>{
                                                                {SMSType.Alarm, SMSFlags.Alarm},
                                                                {SMSType.UserSMS, SMSFlags.UserSMS},
                                                                {SMSType.DriverReply, SMSFlags.DriverReply},
                                                                {SMSType.Notice, SMSFlags.Notice},
                                                                {SMSType.DeviceConfig, SMSFlags.DeviceConfig}};
        /// <summary>
        /// This value is only stored; no serialisation method here reads or writes it.
        /// </summary>
        bool mConfirmed;
        SMSType TypeValue;
        SMSFlags FlagValue;

        public SMSData(SMSType type)
        {
            SetType(type);
        }

        public SMSData(string nr, string msg, string clientID, long id, SMSType type)
        {
            mNumber = nr;
            mMessage = msg;
            mClientID = clientID;
            mID = id;
            SetType(type);
        }

        /// <summary>
        /// Wypełnia object na podstawie danych otrzymanych od klienta.
        /// </summary>
        /// <param name="buff">Dane od klienta</param>
        /// <returns>Czy się udało</returns>
        public bool ParseData(byte[] buff)
        {
            // Both 0 (incomplete) and -1 (rejected) give false, and a null buffer throws.
            return ParseData(buff, 0, buff.Length) > 0;
        }

        /// <summary>
        /// Returns the number of bytes consumed from offset, 0 if more data is needed, or -1 if the
        /// content is invalid. GetString compares absolute indexes with count, so count works as an
        /// end position in buff rather than as a length from offset.
        /// </summary>
        public int ParseData(byte[] buff, int offset, int count)
        {
            if (offset < 0 || buff.Length - offset < FlagBytePosition + 1)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.

            mID = DataIntepreter.AsLong(buff, (uint)offset);

            // The ID is compared as DateTime ticks and must lie within 15 days on either side of
            // the current UTC time, or the request is rejected with -1.
            if (mID < System.DateTime.UtcNow.AddDays(-15).Ticks ||
                mID > System.DateTime.UtcNow.AddDays(15).Ticks)
                return -1;

            FlagValue = (SMSFlags)buff[FlagBytePosition + offset];
            // A request that waits forever must also wait for a reply, so the missing WaitForReply
            // bit is added.
            if ((FlagValue & SMSFlags.WaitEternity) == SMSFlags.WaitEternity &&
                (FlagValue & SMSFlags.WaitForReply) == 0)
            {
                FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Information, "Korekta flag od klienta");
                SetSMSFlag(SMSFlags.WaitForReply, true);
            }

            // If no mapped flag is present, TypeValue keeps its current value.
            foreach (KeyValuePair<SMSType, SMSFlags> item in SMSTypeToFlagMap)
            {
                if ((FlagValue & item.Value) == item.Value)
                {
                    TypeValue = item.Key;
                    break;
                }
            }

            int ndx = FlagBytePosition + offset + 1;
            mClientID = GetString(buff, ref ndx, count);
            if (mClientID == null)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.
            mNumber = GetString(buff, ref ndx, count);
            if (mNumber == null)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.
            mMessage = GetString(buff, ref ndx, count);
            if (mMessage == null)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.
            // A null string means its terminator has not arrived yet, whereas an empty string
            // makes the whole request invalid.
            if (string.IsNullOrEmpty(mClientID) || string.IsNullOrEmpty(mNumber) || string.IsNullOrEmpty(mMessage))
                return -1;
            return ndx - offset;
        }

        /// <summary>
        /// Reads bytes from start up to a zero byte, turning each byte into one char, and moves
        /// start past the terminator. It returns null if no zero byte appears before count.
        /// Example: the bytes 'A','B',0 with start 0 and count 3 give "AB" and start 3; with count
        /// 2 the second byte is the last one and null is returned. A zero at start gives an empty
        /// string.
        /// </summary>
        private string GetString(byte[] buff, ref int start, int count)
        {
            string text = "";
            int ndx;
            for (ndx = start; ndx < count; ndx++)
            {
                if (buff[ndx] == 0)
                    break;
                if (ndx == count - 1)
                    return null;
                text += ((char)buff[ndx]).ToString();
            }
            if (ndx >= count)
                return null;
            start = ndx + 1;
            return text;
        }

        public byte[] GetMessageBuff()
        {
            // The size is 9 header bytes plus the three strings and one terminator each. Example:
            // client "c1", number "600" and message "hi" give 9+2+3+2+3 = 19 bytes. The new array
            // is zero-filled, which supplies the terminators.
            byte[] buff = new byte[FlagBytePosition + 1 + mClientID.Length + mNumber.Length + mMessage.Length + 3];
            DataIntepreter.ToBuff(buff, 0, mID);
            buff[FlagBytePosition] = (byte)FlagValue;
            // The high bit of the flag byte is always set in outgoing requests.
            buff[FlagBytePosition] |= 0x80;
            int ndx = FlagBytePosition + 1;
            PutString(buff, mClientID, ref ndx);
            PutString(buff, mNumber, ref ndx);
            PutString(buff, mMessage, ref ndx);
            return buff;
        }

        public byte[] GetReply()
        {
            // The size is 9 header bytes plus the client ID and its terminator, and byte 8 carries
            // the state, not the flags.
            byte[] buff = new byte[FlagBytePosition + 1 + mClientID.Length + 1];
            DataIntepreter.ToBuff(buff, 0, mID);
            buff[FlagBytePosition] = (byte)mState;
            int ndx = FlagBytePosition + 1;
            PutString(buff, mClientID, ref ndx);
            return buff;
        }

        /// <summary>
        /// Writes each char truncated to its low byte, then skips one position so the zero already
        /// in the buffer acts as terminator; the caller must size buff for it.
        /// </summary>
        private void PutString(byte[] buff, string text, ref int ndx)
        {
            int buffPtr = ndx;
            for (int i = 0; i < text.Length; i++)
            {
                buff[buffPtr] = (byte)text[i];
                buffPtr++;
            }
            ndx = buffPtr + 1;
        }

        public bool ParseReply(byte[] buff)
        {
            return ParseReply(buff, 0, buff.Length) > 0;
        }

        /// <summary>
        /// Mirrors ParseData for the reply layout, with the same return values and the same ID
        /// window.
        /// </summary>
        public int ParseReply(byte[] buff, int offset, int count)
        {
            if (offset < 0 || buff.Length - offset < FlagBytePosition + 1)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.
            mID = DataIntepreter.AsLong(buff, (uint)offset);
            if (mID < System.DateTime.UtcNow.AddDays(-15).Ticks ||
                mID > System.DateTime.UtcNow.AddDays(15).Ticks)
                return -1;

            int ndx = FlagBytePosition + offset;
            mState = (SMSState)buff[ndx];
            ndx++;
            mClientID = GetString(buff, ref ndx, count);
            if (mClientID == null)
                return 0; //niedostateczna ilośc danych w wiadomości. Dotrzyma na kolejne odebranie danych.
            if (string.IsNullOrEmpty(mClientID))
                return -1;
            return ndx - offset;
        }

        /// <summary>
        /// Returns the cleaned number, or null if it is not accepted. It keeps only digits and
        /// strips a leading 0048, returns other 00 numbers whole when they have at least 10 digits,
        /// and otherwise accepts 9 digits or 11 digits, dropping a leading 48 from the latter.
        /// Example: "+48 601-234-567" becomes "48601234567" and then "601234567". A null phone
        /// throws.
        /// </summary>
        public static string NormalizePhone(string phone)
        {
            int phoneLength = 0;
            string temp = "";

            foreach (char ch in phone)
                if (ch >= '0' && ch <= '9')
                    temp += ch;

            if (temp.IndexOf("0048") == 0)
                temp = temp.Substring(4);

            if (temp.IndexOf(AbroadNumberPrefix) == 0)
            {
                // Four digits are counted as the 00 prefix and the country code, leaving at least
                // 6 for the rest.
                if ((temp.Length - 4) < 6)
                    return null;
                return temp;
            }
            else
            {
                phoneLength = temp.Length;
            }

            // An empty result has length 0 and ends here, so temp[0] below is never read on an
            // empty string.
            if ((phoneLength != PolandPhoneNumberLength) && (phoneLength != PolandPhoneNumberLengthWithAreaCode))
                return null;

            // An 11-digit number that does not start with 48 is kept whole and goes on to the
            // checks below.
            if (phoneLength == PolandPhoneNumberLengthWithAreaCode)
            {
                if (temp.IndexOf(PolandCode) == 0)
                    temp = temp.Substring(2);
            }

            if (temp == WoprNumber || temp == GoprNumber)
                return null;


            // Numbers starting with 0-4 or with 9 are refused.
            if ((temp[0] < '5') || (temp[0] == '9'))
                return null;

            return temp;
        }

        /// <summary>
        /// Replaces Polish diacritic letters with plain ASCII letters one for one, so the length
        /// does not change, then cuts the text to its first 159 characters. A null text throws.
        /// </summary>
        public static string NormalizeSMS(string text)
        {
            char[] newText = text.ToCharArray() ;
            for (int i = 0; i < newText.Length; i++)
            {
                switch (text[i])
                {
                    case 'ą':
                        newText[i] = 'a';
                        break;
                    case 'ć':
                        newText[i] = 'c';
                        break;
                    case 'ę':
                        newText[i] = 'e';
                        break;
                    case 'ł':
                        newText[i] = 'l';
                        break;
                    case 'ń':
                        newText[i] = 'n';
                        break;
                    case 'ó':
                        newText[i] = 'o';
                        break;
                    case 'ś':
                        newText[i] = 's';
                        break;
                    case 'ź':
                        newText[i] = 'z';
                        break;
                    case 'ż':
                        newText[i] = 'z';
                        break;
                    case 'Ą':
                        newText[i] = 'A';
                        break;
                    case 'Ć':
                        newText[i] = 'C';
                        break;
                    case 'Ę':
                        newText[i] = 'E';
                        break;
                    case 'Ł':
                        newText[i] = 'L';
                        break;
                    case 'Ń':
                        newText[i] = 'N';
                        break;
                    case 'Ó':
                        newText[i] = 'O';
                        break;
                    case 'Ś':
                        newText[i] = 'S';
                        break;
                    case 'Ź':
                        newText[i] = 'Z';
                        break;
                    case 'Ż':
                        newText[i] = 'Z';
                        break;

                }
            }


            string returnCleared =  new string(newText);
            if (returnCleared.Length > 159) returnCleared = returnCleared.Remove(159);
            return returnCleared;
        }

        public override string ToString()
        {
            // Shows at most 50 characters of the message, with the state as a Polish label.
            return string.Format("{0}: {1} - {2}", Number, TrimMessage(Message), GetStatusStr(State));
        }

        private string TrimMessage(string msg)
        {
            if (msg.Length > 50)
                return msg.Substring(0, 50);
            return msg;
        }

        private string GetStatusStr(SMSState state)
        {
            switch (state)
            {
                case SMSState.New:
                    return "wysyłanie";
                case SMSState.Sended:
                    return "wysłany";
                case SMSState.Error:
                    return "błąd";
                case SMSState.Readed:
                    return "odczytany";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Only adds the type's flag bit and never clears other bits, and a type missing from the
        /// map sets no flag.
        /// </summary>
        private void SetType(SMSType type)
        {
            if (SMSTypeToFlagMap.ContainsKey(type))
                SetSMSFlag(SMSTypeToFlagMap[type], true);
            TypeValue = type;
        }

        private void SetSMSFlag(SMSFlags flag, bool set)
        {
            if (set)
                FlagValue |= flag;
            else
                FlagValue = (SMSFlags)((byte)FlagValue & (byte)~(byte)flag);
        }

        public long ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public string ClientID
        {
            get { return mClientID; }
            set { mClientID = value; }
        }

        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }

        public string Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }

        public SMSState State
        {
            get { return mState; }
            set { mState = value; }
        }

        /// <summary>
        /// Clearing WaitForReply also clears WaitEternity, so WaitEternity is never left on without
        /// it.
        /// </summary>
        public bool WaitForReply
        {
            get { return (FlagValue & SMSFlags.WaitForReply) == SMSFlags.WaitForReply; }
            set
            {
                SetSMSFlag(SMSFlags.WaitForReply, value);
                if (!value)
                    SetSMSFlag(SMSFlags.WaitEternity, false);
            }
        }

        public bool Confirmed
        {
            get { return mConfirmed; }
            set { mConfirmed = value; }
        }

        /// <summary>
        /// Setting WaitEternity turns WaitForReply on first, while clearing it leaves WaitForReply
        /// as it was.
        /// </summary>
        public bool WaitEternity
        {
            get { return (FlagValue & SMSFlags.WaitEternity) == SMSFlags.WaitEternity; }
            set
            {
                if (value)
                    if (!WaitForReply)
                        SetSMSFlag(SMSFlags.WaitForReply, true);
                SetSMSFlag(SMSFlags.WaitEternity, value);
            }
        }

        /// <summary>
        /// This is read-only and is set by the constructors or by ParseData from the flag byte.
        /// </summary>
        public SMSType Type
        {
            get
            {
                return TypeValue;
            }
        }
    }
}
