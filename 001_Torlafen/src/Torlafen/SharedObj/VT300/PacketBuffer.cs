/*
 * Base for buffers that rebuild one packet from received byte chunks: a subclass's SplitData fills
 * mBuffer and advances fromPos until mDataLen reaches the buffer's length.
 */
using System;

namespace Torlafen.SharedObj.VT300
{
    abstract class PacketBuffer
    {
        protected int mDataLen;
        protected byte[] mBuffer;

        public PacketBuffer()
        {
            mBuffer = null;
            mDataLen = 0;
        }

        public abstract bool SplitData(byte[] data, int dataLen, ref int fromPos);

        /// <summary>
        /// Kiểm tra gói dữ liệu đã đủ chưa
        /// </summary>
        public bool Completed
        {
            get
            {
                // False before a subclass allocates mBuffer, so a packet with no header yet never
                // counts as complete.
                return mBuffer != null && mDataLen == mBuffer.Length;
            }
        }

        public byte[] Buffer
        {
            get
            {
                return mBuffer;
            }
        }
    }
}
