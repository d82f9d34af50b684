/*
 * Rebuilds one VT300 packet from chunks. It first collects a 4-byte header, possibly over several
 * calls. It then requires the 0x2424 marker, reads the total length from bytes 2 and 3, and
 * allocates that buffer with the header copied in.
 */
using System;

namespace Torlafen.SharedObj.VT300
{
    class VT300PacketBuffer : PacketBuffer
    {
        private byte[] mHeader;
        private int mHeaderLen;

        public VT300PacketBuffer()
        {
            mHeader = new Byte[4];
        }


        public override bool SplitData(byte[] data, int dataLen, ref int fromPos)
        {
            int offLen, datalen1;
            if (mHeaderLen < 4)
            {
                // Copies the smaller of the bytes available and the header bytes still missing;
                // e.g. 1 held and 10 available copies 3.
                offLen = dataLen - fromPos > 4 - mHeaderLen ? 4 - mHeaderLen : dataLen - fromPos;
                for (int i = 0; i < offLen; i++)
                {
                    mHeader[mHeaderLen++] = data[fromPos++];
                }

                if (mHeaderLen < 4)
                {
                    return true;
                }

                if (DataIntepreter.AsUInt16(mHeader, 0) != 0x2424)
                {
                    return false;
                }

                datalen1 = DataIntepreter.AsUInt16(mHeader, 2);
                // The length counts the header, so a value below 4 is rejected.
                if (datalen1 < 4)
                {
                    return false;
                }

                mBuffer = new byte[datalen1];
                for (int i = 0; i < 4; i++)
                {
                    mBuffer[mDataLen++] = mHeader[i];
                }
            }

            // Copies only up to the packet end, leaving fromPos at the next packet's first byte.
            datalen1 = dataLen - fromPos > mBuffer.Length - mDataLen ? mBuffer.Length - mDataLen : dataLen - fromPos;

            for (int i = 0; i < datalen1; i++)
            {
                mBuffer[mDataLen++] = data[fromPos++];
            }

            return true;
        }
    }
}
