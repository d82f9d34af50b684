/*
 * Holds the eight configuration bytes sent to an online device and copies them to and from a byte
 * array in one fixed order. The order is EngineOn_MeasInt (2 bytes), EngineOn_SendMul,
 * EngineOff_MeasInt (2 bytes), EngineOff_SendMul, AlarmFlags and AlarmNeg.
 */
using System;

namespace Torlafen.SharedObj.EyeTekOnline
{

    [Serializable]
    public class EyeTekOnlineConfigData
    {
        /// <summary>
        /// Matches the number of bytes that ToFrame writes and Parse reads: offsets 0 to 7 from the
        /// start position.
        /// </summary>
        public const int ConfigDataSize = 8;
        public UInt16 EngineOn_MeasInt;
        public UInt16 EngineOff_MeasInt;
        public byte EngineOn_SendMul;
        public byte EngineOff_SendMul;
        public byte AlarmFlags;
        public byte AlarmNeg;

        public EyeTekOnlineConfigData()
        {
            EngineOn_MeasInt = 0;
            EngineOff_MeasInt = 0;
            EngineOn_SendMul = 0;
            EngineOff_SendMul = 0;
            AlarmFlags = 0;
            AlarmNeg = 0;
        }

        /// <summary>
        /// Writes bytes pos through pos+7, so frame must have 8 bytes from pos onward.
        /// GetConfigFrame passes 2, which fills bytes 2 to 9 of its 11-byte frame.
        /// </summary>
        public void ToFrame(ref byte[] frame, uint pos)
        {
            DataIntepreter.ToBuffRev(frame, pos, EngineOn_MeasInt);
            pos += 2;
            frame[pos] = EngineOn_SendMul;
            pos++;
            DataIntepreter.ToBuffRev(frame, pos, EngineOff_MeasInt);
            pos += 2;
            frame[pos] = EngineOff_SendMul;
            pos++;
            frame[pos] = AlarmFlags;
            pos ++;
            frame[pos] = AlarmNeg;
        }

        /// <summary>
        /// Reads the fields in the same order that ToFrame writes them; data must hold 8 bytes from
        /// startPos onward.
        /// </summary>
        public static EyeTekOnlineConfigData Parse(byte[] data, uint startPos)
        {
            EyeTekOnlineConfigData ecd = new EyeTekOnlineConfigData();
            ecd.EngineOn_MeasInt = DataIntepreter.AsUInt16Rev(data, startPos);
            startPos += 2;
            ecd.EngineOn_SendMul = data[startPos];
            startPos++;
            ecd.EngineOff_MeasInt = DataIntepreter.AsUInt16Rev(data, startPos);
            startPos += 2;
            ecd.EngineOff_SendMul = data[startPos];
            startPos++;
            ecd.AlarmFlags = data[startPos];
            startPos++;
            ecd.AlarmNeg = data[startPos];
            startPos++;
            return ecd;
        }
    }

}
