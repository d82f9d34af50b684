using System;
using System.Linq;

namespace Torlafen.SharedObj
{
    /// <summary>
    /// Presents leftover ("old") bytes followed by a newly supplied buffer as one continuous range,
    /// so a record can straddle two card reads without copying first.
    /// </summary>
    public class BuffManager
    {
        private byte[] DataBuff;
        private int DataLen;
        private byte[] NewDataBuff;
        private int NewDataLen;

        public BuffManager()
        {
            // The initial capacity is one block. RemoveFirstBytes enlarges the buffer when the
            // remaining data needs more room.
            DataBuff = new byte[128 * 64];  // Size of block (defined by BlockSize class) for now it is 128 * 64 = 8192
            DataLen = 0;

            NewDataBuff = null;
            NewDataLen = 0;
        }

        /// <summary>
        /// Sets reference on new buffer and its size. New buffer is parsed as move data with element size 3 or 2 bytes.
        /// Function "RemoveFirst..." moves bytes from new data buffer to old, parse them and sets pointer to new buffer as null.
        /// </summary>
        /// <param name="buff">New buffer containing data from memory card</param>
        /// <param name="dataLen">Amount of parsed data</param>
        public void SetNewData(byte[] buff, int dataLen)
        {
            // The caller's array is kept by reference and must not change until RemoveFirstBytes
            // has copied it.
            NewDataBuff = buff;
            NewDataLen = dataLen;
        }

        public byte GetByte(int index)
        {
            if (index < DataLen)
            {
                return DataBuff[index];
            }
            else
            {
                // Indexes past DataLen go into the new buffer. This needs SetNewData to have been
                // called, or it throws on null.
                return NewDataBuff[index - DataLen];
            }
        }

        /// <summary>
        /// Gets fragment of buffer. May be returned from old, new or from both buffers.
        /// </summary>
        /// <param name="startIndex">Start index</param>
        /// <param name="length">Length</param>
        /// <returns></returns>
        public byte[] GetBuff(int startIndex, int length)
        {
            // A request running past the combined length returns null instead of a partial buffer.
            if (startIndex + length > (DataLen + NewDataLen))
            {
                return null;
            }

            byte[] buff = new byte[length];

            if (startIndex < DataLen)
            {
                if (DataLen - startIndex >= length)
                {
                    Array.Copy(DataBuff, startIndex, buff, 0, length);
                }
                else
                {
                    Array.Copy(DataBuff, startIndex, buff, 0, DataLen - startIndex);
                    Array.Copy(NewDataBuff, 0, buff, DataLen - startIndex, length - (DataLen - startIndex));
                }
            }
            else
            {
                Array.Copy(NewDataBuff, startIndex - DataLen, buff, 0, length);
            }

            return buff;
        }

        public int GetLength()
        {
            return DataLen + NewDataLen;
        }

        /// <summary>
        /// Remves first n bytes (count) from buffers and sets new length of old buffer. New buffer is set to null.
        /// </summary>
        /// <param name="count">Number of bytes to remove</param>
        public void RemoveFirstBytes(int count)
        {
            // Removal reaches into the new buffer, so only its tail is kept as the old data. count
            // must not exceed GetLength(), or newBuffSize goes negative.
            if (count > DataLen)
            {
                int newBuffSize = NewDataLen - (count - DataLen);
                if (newBuffSize > DataBuff.Length)
                {
                    DataBuff = new byte[newBuffSize];
                }

                Array.Copy(NewDataBuff, count - DataLen, DataBuff, 0, newBuffSize);
                DataLen = newBuffSize;
            }
            else
            {
                byte[] buff = DataBuff; // checking if buffer needs to be larger
                // This enlarges the buffer whenever any new data arrives, which also keeps the
                // copy below within bounds when DataBuff is smaller than the result.
                if (DataLen - count + NewDataLen > DataLen)
                {
                    buff = new byte[DataLen - count + NewDataLen];
                }

                // When buff is DataBuff itself the old bytes move left in place. Array.Copy
                // handles the overlap correctly.
                Array.Copy(DataBuff, count, buff, 0, DataLen - count);
                DataLen -= count;

                Array.Copy(NewDataBuff, 0, buff, DataLen, NewDataLen);
                DataLen += NewDataLen;

                DataBuff = buff;
            }

            // After this call all data lives in the old buffer and the caller's array is released,
            // so SetNewData must come before the next read of new bytes.
            NewDataLen = 0;
            NewDataBuff = null;
        }

        public void Clear()
        {
            // Lengths are reset but the arrays are kept, so the buffer is reused without new
            // allocations.
            DataLen = 0;
            NewDataLen = 0;
        }
    }
}
