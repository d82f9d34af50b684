/*
 * Splits a TCP byte stream into TeltonikaFrame objects. Bytes from each call are appended to an
 * internal buffer, complete frames are cut out from the front and checked and parsed, and any
 * incomplete tail is kept for the next call. The IMEI from a header frame is remembered as
 * SerialNr and stamped on every frame built afterwards, together with the device subtype set
 * through SetDeviceSubtype. A diagnostic parser skips one byte at a time past anything it cannot
 * recognise, while a normal parser gives up.
 */
using Torlafen.SharedObj;
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public class TeltonikaFrameParser
    {
        private FrameBuffer FrameBuff = new FrameBuffer();
        public ulong SerialNr { get; private set; }
        public ETeltonikaSubtype DeviceSubtype { get; private set; }
        /// <summary>
        /// When true, unrecognised bytes and frames that fail the CRC are skipped one byte at a
        /// time instead of making ParseData return false.
        /// </summary>
        private readonly bool IsDiagnosticParser;

        #region Initialization
        public TeltonikaFrameParser() : this(false) { }

        public TeltonikaFrameParser(bool isDiagnosticParser)
        {
            IsDiagnosticParser = isDiagnosticParser;
            SerialNr = 0;
            DeviceSubtype = ETeltonikaSubtype.Default;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Returns false as soon as a normal parser meets bytes it cannot recognise or a frame
        /// fails the CRC. Frames found earlier in the same call stay in frameList, but the buffer
        /// is not trimmed in that case.
        /// </summary>
        public bool ParseData(byte[] buff, int dataLen, out List<TeltonikaFrame> frameList)
        {
            FrameBuff.AddData(buff, 0, dataLen);
            frameList = new List<TeltonikaFrame>();

            int frameStart = 0;
            // Scanning stops when 4 or fewer bytes remain after frameStart; they are kept until
            // more data arrives.
            while (frameStart < FrameBuff.Length - 4)
            {
                // Recognize: IMEI True
                if (FrameBuff.GetByte(frameStart) == 0x00 &&
                    FrameBuff.GetByte(frameStart + 1) == 0x0F &&
                    FrameBuff.GetByte(frameStart + 2) >= 0x30 &&
                    FrameBuff.GetByte(frameStart + 2) <= 0x39)
                {
                    // A header is 2 bytes plus a 15-digit IMEI; if it is not all here yet, wait
                    // for more data.
                    if (frameStart + (2 + 15) > FrameBuff.Length)
                        break;

                    var frame = GetFrame(FrameBuff.GetBytes(frameStart, 2 + 15));
                    if (frame != null)
                    {
                        frameList.Add(frame);
                        frameStart += 2 + 15;
                    }
                    else if (IsDiagnosticParser)
                        frameStart += 1;
                    else
                        return false;
                }
                // Recognize: start of AVL data Tcp
                else if (FrameBuff.GetByte(frameStart) == 0x00 &&
                         FrameBuff.GetByte(frameStart + 1) == 0x00 &&
                         FrameBuff.GetByte(frameStart + 2) == 0x00 &&
                         FrameBuff.GetByte(frameStart + 3) == 0x00)
                {
	                if (frameStart + 4 + 4 + 1 > FrameBuff.Length)
		                break;

                    // The top bit of the length is masked off. Adding 12 covers the 4-byte
                    // preamble, the 4-byte length and the 4-byte CRC, so a length field of 27
                    // gives a 39-byte frame.
                    int frameLen = ((FrameBuff.GetByte(frameStart + 4) & 0x7F) << 24) +
						            (FrameBuff.GetByte(frameStart + 5) << 16) +
						            (FrameBuff.GetByte(frameStart + 6) << 8) +
						            FrameBuff.GetByte(frameStart + 7) + 12;

                    if (frameLen + frameStart > FrameBuff.Length)
                        break;

                    var frame = GetFrame(FrameBuff.GetBytes(frameStart, frameLen));
                    if (frame != null)
                    {
                        frameList.Add(frame);
                        frameStart += frameLen;
                    }
                    else if (IsDiagnosticParser)
                        frameStart += 1;
                    else
                        return false;
                }
                else if (IsDiagnosticParser)
                    frameStart += 1;
                else
                    return false;
            }

            // Drops only the bytes consumed by complete or skipped frames, so a partial frame
            // stays at the front of the buffer.
            if (frameStart > 0)
                FrameBuff.RemoveData(frameStart);

            return true;
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Returns null only when the CRC check fails. A frame whose Status is not OK is still
        /// returned, and only a successfully parsed header updates SerialNr.
        /// </summary>
        private TeltonikaFrame GetFrame(byte[] frameBuff)
        {
            TeltonikaFrame record = new TeltonikaFrame(SerialNr, frameBuff, DeviceSubtype);

            // Check received record
            if (!record.CheckFrame())
                return null;
            // Create data packet
            record.Parse();
            if (record.Status == FrameStatus.OK)
            {
                if (record.FrameType == TeltonikaFrame.EFrameType.Header)
                    SerialNr = record.SerialNr;
            }

            return record;
        }

        public void SetDeviceSubtype(ETeltonikaSubtype subtype)
        {
            DeviceSubtype = subtype;
        }
        #endregion
    }
}
