/*
 * Splits the bytes from one SatDog device into frames. ParseData appends new data to BuffMgr,
 * scans for the 0x44 start byte, cuts out each frame by its length byte, checks and parses it
 * through SatDogFrame, and keeps unconsumed bytes for the next call. The first OK frame with a
 * nonzero serial sets SerialNr, which is then stamped on every frame, so earlier frames get 0.
 */
using System.Collections.Generic;

namespace Torlafen.SharedObj.SatDog
{
    public class SatDogFrameMgr
    {
        BuffManager BuffMgr;
        ulong SerialNr;

        public SatDogFrameMgr()
        {
            BuffMgr = new BuffManager();
            SerialNr = 0;
        }

        public int GetConfirmFrame(uint frameNr, byte[] buff, int index)
        {
            buff[index] = 0x44;
            // Builds the same 5-byte reply as SatDogFrame.GetConfirmationFrame, using only the low
            // 8 bits of frameNr, and returns the count of bytes written.
            buff[index + 1] = (byte)((byte)frameNr | 0x80);
            buff[index + 2] = 0x00;
            SatDogFrame.CRCFletcher16(buff, index, 3, out buff[index + 3], out buff[index + 4]);
            return 5;
        }

        public bool ParseData(byte[] buff, int dataLen, out List<SatDogFrame> frameList)
        {
            bool allOk = true;

            BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<SatDogFrame>();

            int len = BuffMgr.GetLength();
            if (len <= 2)
                return true;

            for (int i = 0; i < len - 2; i++)
            {
                if (BuffMgr.GetByte(i) == 0x44)
                {
                    // Byte i+2 is the body length, and the frame adds 3 leading bytes and 2 check
                    // bytes, so a length of 40 gives a 45-byte frame.
                    int currFrameLen = BuffMgr.GetByte(i + 2) + 5;
                    byte[] frBuff = BuffMgr.GetBuff(i, currFrameLen);
                    if (frBuff == null)
                    {
                        // A null from GetBuff is treated as an incomplete frame: only the bytes
                        // before it are dropped, so it is tried again when more data arrives.
                        BuffMgr.RemoveFirstBytes(i);
                        return allOk;
                    }

                    SatDogFrame frame = GetFrame(frBuff, ref allOk);
                    if (frame != null)
                    {
                        frameList.Add(frame);
                        i += (currFrameLen - 1);
                    }
                }
            }
            // The last two bytes are kept, because a start byte there would not yet have its
            // length byte.
            BuffMgr.RemoveFirstBytes(len - 2);

            return allOk;
        }

        SatDogFrame GetFrame(byte[] frameBuff, ref bool allOk)
        {
            SatDogFrame frame = new SatDogFrame();
            frame.SetData(frameBuff);

            if (!frame.CheckFrame())
                return null;

            frame.Parse();
            if (frame.Status == FrameStatus.OK && SerialNr == 0)
                SerialNr = frame.SerialNr;

            //Set SN number
            frame.SerialNr = this.SerialNr;

            return frame;
        }

        public ulong SerialNumber
        {
            get { return SerialNr; }
        }

    }
}
