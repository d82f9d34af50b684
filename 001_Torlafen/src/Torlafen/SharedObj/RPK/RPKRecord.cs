/*
 * Decodes one fixed 16-byte record from a larger frame buffer: a 4-byte seconds count from the
 * start of 2000 (UTC) and eight 12-bit input values packed into the next 12 bytes. Parse fills a
 * new instance, and the read-only properties expose the results; a zero timestamp marks the slot
 * as Empty.
 */
using System;

namespace Torlafen.SharedObj.RPK
{
    [Serializable]
    public class RPKRecord
    {
        public enum RecordStatus : byte
        {
            Empty=0, Normal=1, TimeStampFail=2
        }

        public const int RecordLen = 16;

        UInt32 mTimeSpan;     //timp in secunde de la 1 ian 2000.
        UInt16[] mInputs;     //8 inputs, 12bits (fiecare).
        RecordStatus mStatus;

        DateTime mRTCDate;  //Logical value.
        int mPosInFrame;

        public RPKRecord()
        {
            mTimeSpan = 0;
            mInputs = new UInt16[8];
            mPosInFrame = 0;
        }

        public static RPKRecord Parse(byte[] buff, UInt32 start)
        {
            // Reject a start that leaves fewer than 16 bytes; the caller gets null rather than a
            // partial record.
            if (start + RPKRecord.RecordLen > buff.Length)
                return null;

            RPKRecord rec = new RPKRecord();
            rec.mPosInFrame = (int)start;
            rec.mTimeSpan = DataIntepreter.AsUInt32Rev(buff, start);

            // An all-zero timestamp means an unused slot: the inputs stay zero and RTCDate keeps
            // its default value.
            if (rec.mTimeSpan == 0)
            {
                rec.mStatus = RecordStatus.Empty;
                return rec;
            }

            for (int i = 0; i < 8; i++)
                rec.mInputs[i] = DataIntepreter.AsUShort12Bits(buff, (uint)(start + 4 + i + i / 2), (i % 2) != 0);

            TimeSpan ts = TimeSpan.FromSeconds(rec.mTimeSpan);
            DateTime baseTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc); //1 ian 2000

            rec.mRTCDate = baseTime + ts;
            rec.mStatus = RecordStatus.Normal;

            return rec;
        }

        public UInt32 RecTimeSpan
        {
            get { return mTimeSpan; }
        }

        public UInt16[] Inputs
        {
            get { return mInputs; }
        }

        public DateTime RTCDate
        {
            get { return mRTCDate; }
        }
        
        public RecordStatus Status
        {
            get { return mStatus; }
        }

        public int PosInFrame
        {
            get { return mPosInFrame; }
        }

    }
}
