using System.Collections.Generic;
using System.Linq;

namespace Torlafen.SharedObj.Gosafe
{
    /// <summary>
    /// Splits a growing byte stream into frames; bytes of an incomplete frame stay buffered so the
    /// next ParseData call can finish it.
    /// </summary>
    public class GosafeFrameMgr
    {
        //Fields
        BuffManager BuffMgr;
        ulong SerialNr;
        int ParseErrorCount;
        public int GPSErrorCount;

        //Construction
        public GosafeFrameMgr()
        {
            BuffMgr = new BuffManager();
            SerialNr = 0;
            ParseErrorCount = 0;
            GPSErrorCount = 0;
        }

        //Methods
        public int ParseData(byte[] buff, int dataLen, out List<GosafeFrame> frameList)
        {
            // New data is appended to what was left over from the previous call, so a frame split
            // across two reads is still found.
            BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<GosafeFrame>();

            int buffLen = BuffMgr.GetLength();
            for (int n = 0; n < buffLen; n++)
            {
                // Text frames start with "*HQ" and end with '#'; at least 26 bytes from the '*'
                // are needed before the type can be told.
                if (BuffMgr.GetByte(n) == (byte)'*') //likely an ascii (H02) frame detected, lets check other charecters
                {
                    // Keeps the buffer from the '*' onwards and stops, so this frame is retried
                    // once more bytes arrive.
                    if (n + 25 >= buffLen) //not enough data to determine if it is a V1, AnalogI5, header0 ;
                    {
                        BuffMgr.RemoveFirstBytes(n);
                        return ParseErrorCount;
                    }
                    if ((BuffMgr.GetByte(n + 1) != (byte)'H') || (BuffMgr.GetByte(n + 2) != (byte)'Q')) //check chars
                        continue;

                    //get frame data buffer
                    //search for end of frame (#)
                    int endPos = 0;
                    // The '#' search starts past the fixed header, so a '#' in the first 25 bytes
                    // never ends the frame.
                    for (int i = n + 25; i < buffLen; i++)
                    {
                        if (BuffMgr.GetByte(i) == (byte)'#')
                        {
                            endPos = i;
                            break;
                        }
                    }
                    // Position 0 can never be a real end here, because the search starts at n +
                    // 25.
                    if (endPos == 0) //end of frame not found, nothing to parse, wait for new data
                    {
                        BuffMgr.RemoveFirstBytes(n);
                        return ParseErrorCount;
                    }
                    //copy the frame buff
                    byte[] frBuff = BuffMgr.GetBuff(n, endPos - n + 1);
                    if (frBuff == null) //somthing wrong, cancel buff
                    {
                        BuffMgr.RemoveFirstBytes(n);
                        return ParseErrorCount;
                    }
                    // The returned count is reset to 0 by any OK frame, so it holds consecutive
                    // failures, not a total.
                    GosafeFrame frame = GetFrame(frBuff, ref ParseErrorCount); //if an error detected it will modify "status"

                    frameList.Add(frame);
                    if ((frame.FrType == GosafeFrame.FrameType.V1))
                    {
                        if (frame.Record != null)
                        {
                            // Latitude of 360 or more together with alarm bit 0x200000 counts as a
                            // GPS fault; any other record resets the run count.
                            if (frame.Record.Latitude >= 360f && (frame.Record.Alarms.Value & GosafeRecord.FlagType.Engine) > 0)
                                GPSErrorCount++;
                            else GPSErrorCount = 0;
                        }
                    }
                    // A header frame ends a run of GPS faults.
                    if ((frame.FrType == GosafeFrame.FrameType.Header)) //reset gps counter for acceptable frames) 
                        GPSErrorCount = 0;
                    //set next pos:
                    if (frame.Status == FrameStatus.OK)
                        n = endPos; //move to end of frame

                }
                else
                    if (BuffMgr.GetByte(n) == (byte)'$') //likely Bin01 frame, check chars
                    {
                        // Binary frames are a fixed 48 bytes, so a start within the last 47 bytes
                        // is kept for the next call.
                        if (n + 48 > buffLen) //not enough data to determine if it is a bin frame left in buffer
                        {
                            BuffMgr.RemoveFirstBytes(n);
                            return ParseErrorCount;
                        }
                        byte chr = BuffMgr.GetByte(n + 1);
                        if (chr == 150 || chr == 151 || chr == 119) //yes likely binary 
                        {
                            // A non-zero byte at offset 16 means the '$' was not a frame start;
                            // scanning goes on at the next byte.
                            if (BuffMgr.GetByte(n + 16) != 0) //check byte 16, should be null
                                continue;

                            //frame length is 48
                            byte[] frameDataBuff = BuffMgr.GetBuff(n, 48);
                            if (frameDataBuff == null) //somthing wrong, cancel buff
                            {
                                BuffMgr.RemoveFirstBytes(n);
                                return ParseErrorCount;
                            }
                            GosafeFrame frame = GetFrame(frameDataBuff, ref ParseErrorCount);
                            frameList.Add(frame);
                            if (frame.Record != null)
                            {
                                // Same GPS fault rule as for text V1 frames.
                                if (frame.Record.Latitude >= 360f && (frame.Record.Alarms.Value & GosafeRecord.FlagType.Engine) > 0)
                                    GPSErrorCount++;
                                else GPSErrorCount = 0;
                            }

                            //set next pos:
                            if (frame.Status == FrameStatus.OK)
                                n += 48 - 1; //move to end of frame (-1 for n++ from loop
                        }

                    }
                    else if (BuffMgr.GetByte(n) == (byte)'Y')
                    {
                        // Same 48-byte layout check as '$' frames; 'Y' frames skip the GPS fault
                        // counter.
                        if (n + 48 > buffLen) //not enough data to determine if it is a bin frame left in buffer
                        {
                            BuffMgr.RemoveFirstBytes(n);
                            return ParseErrorCount;
                        }
                        byte chr = BuffMgr.GetByte(n + 1);
                        if (chr == 150 || chr == 151 || chr == 119) //most likely frame, check byte 16 is null
                        {
                            if (BuffMgr.GetByte(n + 16) != 0) //check byte 16, should be null
                                continue;

                            //frame length is 48
                            byte[] frameDataBuff = BuffMgr.GetBuff(n, 48);
                            if (frameDataBuff == null) //somthing wrong, cancel buff
                            {
                                // The bytes from n onwards are kept for the next call.
                                BuffMgr.RemoveFirstBytes(n);
                                return ParseErrorCount;
                            }
                            GosafeFrame frame = GetFrame(frameDataBuff, ref ParseErrorCount);
                            frameList.Add(frame);
                            //set next pos:
                            if (frame.Status == FrameStatus.OK)
                                n += 48 - 1; //move to end of frame (-1 for n++ from loop
                        }

                    }
            } //for

            //remove buffer:
            BuffMgr.RemoveFirstBytes(buffLen);
            return ParseErrorCount;

        }

        //Internal logic

        GosafeFrame GetFrame(byte[] frameBuff, ref int parseErrorCount)
        {
            // Parses one frame and tracks the logger serial number seen first.
            GosafeFrame frame = new GosafeFrame();
            frame.SetData(frameBuff);
            frame.Parse();
            //init of serial number, each gosafe logger has it's own serial number, init the parser with first number received
            if (frame.Status != FrameStatus.OK)
            {
                // Corrupted and RTC-error frames are not counted as parse errors.
                if (frame.Status != FrameStatus.Corrupted && frame.Status != FrameStatus.FrameRTCError)
                    parseErrorCount++;
            }
            else //frame is ok, check for serial number error:
            {
                parseErrorCount = 0;
                // After the first good frame fixes SerialNr, any other number marks the frame
                // WrongSN and its serial is overwritten with the known one.
                if (SerialNr > 0 && SerialNr != frame.SerialNr) //if there is a missmatch in sn, it's an error! (it's most likely a wrong frame type
                {
                    parseErrorCount++;
                    frame.Status = FrameStatus.WrongSN;
                    frame.SerialNr = SerialNr;
                }
                if (SerialNr == 0)
                    SerialNr = frame.SerialNr;

            }
            return frame;
        }
        //Properties
        public ulong SerialNumber { get { return SerialNr; } }
    }
}
