/*
 * Cuts G626 text frames out of incoming bytes and parses each one into a G626Frame. New bytes go
 * into a BuffManager, and ParseData scans it for '*GS' starts and '#' ends. GetFrame parses each
 * slice and locks the manager to the first serial number seen in an OK frame. When a frame is cut
 * short, only the bytes before its '*' are removed.
 */
using System.Collections.Generic;

namespace Torlafen.SharedObj.G626
{
    public class G626FrameMgr
    {
        private BuffManager BuffMgr;
        private ulong SerialNr;

        public G626FrameMgr()
        {
            BuffMgr = new BuffManager();
            SerialNr = 0;
        }
        // Parse
        public int ParseData(byte[] buff, int dataLen, out List<G626Frame> frameList)
        {
            BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<G626Frame>();
            int length = BuffMgr.GetLength();

            for (int p = 0; p < length; ++p)
            {
                if (BuffMgr.GetByte(p) == '*')
                {
                    // A start needs at least 17 bytes from '*' before its end is searched for.
                    // With fewer, scanning stops until the next call.
                    if (p + 16 >= length)
                    {
                        BuffMgr.RemoveFirstBytes(p);
                        return 0;
                    }
                    if (BuffMgr.GetByte(p + 1) == 'G' && BuffMgr.GetByte(p + 2) == 'S')
                    {
                        int endIndex = 0;
                        // The '#' end is searched for from p + 16 onward. endIndex 0 means none
                        // was found, because a real end is never below 16.
                        for(int i=p+16; i<length; ++i)
                        {
                            if(BuffMgr.GetByte(i) == '#')
                            {
                                endIndex = i;
                                break;
                            }
                        }
                        if( endIndex == 0 )
                        {
                            BuffMgr.RemoveFirstBytes(p);
                            return 0;
                        }
                        // The slice includes both '*' and '#', so '*' at 5 and '#' at 40 give 36
                        // bytes.
                        byte[] buffP = BuffMgr.GetBuff(p, endIndex - p + 1);
                        if (buffP == null)
                        {
                            BuffMgr.RemoveFirstBytes(p);
                            return 0;
                        }
                        
                        G626Frame frame = GetFrame(buffP);

                        frameList.Add(frame);

                        // Only an OK frame skips past its '#'. Otherwise scanning resumes at p + 1
                        // and can find a '*' inside the rejected slice. Frames of every status are
                        // still returned.
                        if (frame.Status == FrameStatus.OK)
                            p = endIndex;
                    }
                }
            }
            // Remove tested bytes
            BuffMgr.RemoveFirstBytes(length);
            return 0;
        }
        private G626Frame GetFrame(byte[] frameBuff)
        {
            G626Frame frame = new G626Frame();

            frame.SetData(frameBuff);
            frame.Parse();

            if (frame.Status == FrameStatus.OK)
            {
                // Once a serial is known, an OK frame with a different serial is marked WrongSN
                // and given the locked serial.
                if (SerialNr > 0 && SerialNr != frame.SerialNr)
                {
                    frame.Status = FrameStatus.WrongSN;
                    frame.SerialNr = SerialNr;
                }
                if (SerialNr == 0)
                {
                    SerialNr = frame.SerialNr;
                }
            }
            return frame;
        }
        public ulong SerialNumber { get { return SerialNr; } }
    }
}
