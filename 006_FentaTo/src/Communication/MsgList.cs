/*
 * A typed list of messages that serializes as a 4-byte item count followed by each message in full
 * MsgBase form, ClassID included. MsgBase.Serialize and Deserialize reach it through these public
 * methods when a message has a field of this type.
 */
using System.Collections.Generic;

namespace FentaTo.Communication
{
    public class MsgList<T> : List<T> where T: MsgBase, new()
    {
        public MsgList()
        { }

        public MsgList(int capacity) : base(capacity)
        { }

        public MsgList(IEnumerable<T> collection) : base(collection)
        { }

        public int Serialize(ref byte[] buff, int offset)
        {
            int serLen = 0;

            serLen += BitConverterEx.GetBytes(this.Count, buff, offset + serLen);

            foreach (var m in this)
                serLen += m.Serialize(ref buff, offset + serLen);

            return serLen;
        }

        /// <summary>
        /// Appends to whatever the list already holds and returns the bytes consumed; two MSG_Time
        /// items take 4 + 17 + 17 = 38 bytes. The cast to T throws if a stored ClassID names a type
        /// that is not a T.
        /// </summary>
        public int Deserialize(byte[] buff, int offset)
        {
            int serLen = 0;

            int count = System.BitConverter.ToInt32(buff, offset + serLen);
            serLen += 4;

            for (int i = 0; i < count; i++)
            {
                int objLen;
                T obj =  (T)MsgBase.Deserialize(buff, offset + serLen, out objLen);

                serLen += objLen;

                this.Add(obj);
            }

            return serLen;
        }
    }
}
