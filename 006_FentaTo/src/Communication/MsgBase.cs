/*
 * Turns message objects into bytes and back by reflection. Initialize scans assemblies for MsgBase
 * subclasses and maps each one's public static uint ClassID to its type; Deserialize needs that
 * map, Serialize does not. A message is written as its 4-byte ClassID and then every public field
 * whose name starts with S_, each preceded by a marker byte: 0 for a value, 1 for null. Nested
 * messages recurse, and other field types go through their own public Serialize and Deserialize
 * methods, as MsgList provides. Remove drops consumed bytes from the front of a receive buffer.
 */
using System;
using FentaTo.Log;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Security.Authentication;
using System.Collections.Generic;

namespace FentaTo.Communication
{
    public class MsgBase
    {
        /// <summary>
        /// Maps each ClassID to its message type; Deserialize reads it to pick the type to create.
        /// </summary>
        static Dictionary<uint, Type> CommClassList = new Dictionary<uint, Type>();

        public static void Initialize(params Assembly[] asembliesWithMsgClasses)
        {
            // Only on the first call is MsgBase's own assembly appended, so that call registers
            // the built-in messages below. Array.Resize builds a new array, so the caller's array
            // is left as it was.
            if (CommClassList.Count == 0)
            { 
                Array.Resize(ref asembliesWithMsgClasses, asembliesWithMsgClasses.Length + 1);

                asembliesWithMsgClasses[asembliesWithMsgClasses.Length - 1] = Assembly.GetAssembly(typeof(MsgBase));
            }

            foreach (var asm in asembliesWithMsgClasses)
            {
                Type[] ClassTypes = asm.GetTypes();
                foreach(Type Ctype in ClassTypes)
                {
                    if (Ctype.IsSubclassOf(typeof(MsgBase)))
                    {
                        //Try to read field ClassID
                        FieldInfo finfo = Ctype.GetField("ClassID");

                        if (finfo == null)
                        {
                            Logs.Log(Logs.LogLevel.Error, $"MsgBase.Initialize: No ClassID in class '{Ctype.Name}'");
                            continue;
                        }

                        // The unboxing cast needs the field to be declared exactly as uint; an int
                        // field would throw here.
                        uint ClassID = (uint)finfo.GetValue(null);

                        // The first type registered for an id keeps it. Calling Initialize again
                        // with an assembly already scanned logs a duplicate for each of its
                        // messages.
                        if (CommClassList.ContainsKey(ClassID))
                        {
                            Logs.Log(Logs.LogLevel.Error, $"MsgBase.Initialize: Duplicate ClassID in class '{Ctype.Name}'");
                            continue;
                        }

                        CommClassList.Add(ClassID, Ctype);

                        var classFields = Ctype.GetFields();
                    }
                }
            }

            Logs.Log(Logs.LogLevel.Information, $"MsgBase.Initialized: {CommClassList.Count} CommunicationClass on list");
        }

        /// <summary>
        /// Whether a reply message reports its request as accepted; messages that are no reply say no.
        /// </summary>
        public virtual bool RequestAccepted()
        {
            return false;
        }

        public static bool IsInitialized
        {
            get
            {
                return CommClassList.Count > 0;
            }
        }

        /// <summary>
        /// Returns the number of bytes written from offset. buff is passed by ref because
        /// CheckAndResize may replace it with a larger array, and the caller must keep the array it
        /// gets back. The ClassID is written before any resize, so buff must already have 4 bytes
        /// free at offset. Fields are ordered by MetadataToken, so both ends need the same class
        /// definition to see the same field order.
        /// </summary>
        public int Serialize(ref byte[] buff, int offset)
        {
            Type cType = this.GetType();

            FieldInfo ClassIdFinfo = cType.GetField("ClassID");

            if (ClassIdFinfo == null)
                throw new Exception("ClassID not set for class: " + cType.Name);

            uint ClassID = (uint)ClassIdFinfo.GetValue(null);

            int serLen = BitConverterEx.GetBytes(ClassID, buff, offset);

            //Get ordered fields
            var classFields = cType.GetFields().Where(f => f.Name.IndexOf("S_") == 0).OrderBy(f => f.MetadataToken).ToArray();

            //Iterate throught fields
            foreach (FieldInfo finfo in classFields)
            {
                // This keeps at least 30 spare bytes ahead of each field. That covers the marker
                // plus the largest fixed-size value, DateTime at 12 bytes. Strings and byte arrays
                // resize again for their own length.
                CheckAndResize(ref buff, offset + serLen, 30);

                Object val = finfo.GetValue(this);

                // Value-type fields are boxed and so are never null. Only strings, arrays and
                // reference-type fields can take the null marker.
                if (val != null)
                {
                    buff[offset + serLen] = 0;
                    serLen++;

                    if (finfo.FieldType == typeof(bool))
                        serLen += BitConverterEx.GetBytes((bool)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(byte))
                    {
                        //0011 - byte
                        buff[offset + serLen] = (byte)val;
                        serLen++;
                    }
                    else if (finfo.FieldType == typeof(short))
                        serLen += BitConverterEx.GetBytes((short)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(ushort))
                        serLen += BitConverterEx.GetBytes((ushort)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(int))
                        serLen += BitConverterEx.GetBytes((int)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(uint))
                        serLen += BitConverterEx.GetBytes((uint)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(long))
                        serLen += BitConverterEx.GetBytes((long)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(ulong))
                        serLen += BitConverterEx.GetBytes((ulong)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(float))
                        serLen += BitConverterEx.GetBytes((float)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(double))
                        serLen += BitConverterEx.GetBytes((double)val, buff, offset + serLen);
                    else if (finfo.FieldType == typeof(DateTime))
                    {
                        // A DateTime takes 12 bytes, 8 of Ticks and then 4 of Kind, so Local, Utc
                        // and Unspecified survive the round trip.
                        serLen += BitConverterEx.GetBytes(((DateTime)val).Ticks, buff, offset + serLen);
                        serLen += BitConverterEx.GetBytes((int)((DateTime)val).Kind, buff, offset + serLen);
                    }
                    else if (finfo.FieldType == typeof(string))
                    {
                        //0100 - str
                        string str = (string)val;

                        // This makes room for the whole UTF-8 text plus 30 spare bytes, which also
                        // covers the zero terminator.
                        CheckAndResize(ref buff, offset + serLen, Encoding.UTF8.GetByteCount(str) + 30);

                        serLen += Encoding.UTF8.GetBytes(str, 0, str.Length, buff, offset + serLen);

                        // Strings are zero-terminated rather than length-prefixed. UTF-8 produces
                        // a zero byte only for U+0000, so the reader finds the end at the first
                        // zero.
                        buff[offset + serLen] = 0x00; // end
                        serLen++;
                    }
                    else if (finfo.FieldType == typeof(byte[]))
                    {
                        //0101 - Bytes
                        byte[] arr = (byte[])val;

                        CheckAndResize(ref buff, offset + serLen, arr.Length + 30);

                        // Byte arrays carry a 4-byte length prefix, so an empty array takes the
                        // marker plus 4 bytes and reads back as an empty array rather than null.
                        serLen += BitConverterEx.GetBytes(arr.Length, buff, offset + serLen);
                        Array.Copy(arr, 0, buff, offset + serLen, arr.Length);
                        serLen += arr.Length;
                    }
                    else if (finfo.FieldType.IsSubclassOf(typeof(MsgBase)))
                    {
                        //Try to serialize object
                        serLen += ((MsgBase)val).Serialize(ref buff, offset + serLen);
                    }
                    else
                    {
                        //Try to find: public int Serialize(ref byte[] buff, int offset);
                        MethodInfo mi = finfo.FieldType.GetMethod("Serialize");
                        if (mi != null)
                        {
                            // The found method takes buff by ref. Reflection writes the possibly
                            // resized array back into args, so args[0] is copied back to buff
                            // after the call.
                            object[] args = new object[] { buff, offset + serLen };

                            serLen += (int)mi.Invoke(val, args);
                            buff = (byte[])args[0];
                        }
                        else
                            throw new Exception("Unexcepted field type: " + finfo.Name);
                    }

                }
                else
                {
                    // A null field takes only this one byte and has no payload.
                    buff[offset + serLen] = 0x01; // null
                    serLen++;
                }
            }

            return serLen;
        }

        /// <summary>
        /// Reads one message starting at offset and reports in objSize how many bytes it took,
        /// ClassID included, so callers can step to the next message. The ClassID must have been
        /// registered by Initialize, or UnknownClassIDException is thrown. Activator.CreateInstance
        /// needs a public parameterless constructor.
        /// </summary>
        public static object Deserialize(byte[] buff, int offset, out int objSize)
        {
            uint ClassID = BitConverter.ToUInt32(buff, offset);

            Type objType;
            if (!CommClassList.TryGetValue(ClassID, out objType))
                throw new UnknownClassIDException(ClassID);

            Object obj = Activator.CreateInstance(objType);

            // Starts at 4 because the ClassID bytes are already consumed.
            int serLen = 4;

            Type cType = obj.GetType();

            //Get ordered fields
            var classFields = cType.GetFields().Where(f => f.Name.IndexOf("S_") == 0).OrderBy(f => f.MetadataToken).ToArray();

            //Iterate throught fields
            foreach (FieldInfo finfo in classFields)
            {
                // Any marker other than 1 is read as a present value; the writer only ever emits 0
                // for that case.
                if (buff[offset + serLen] == 0x01)
                {
                    //Is null value
                    serLen++;
                    continue;
                }
                else
                    serLen++;

                if (finfo.FieldType == typeof(bool))
                {
                    finfo.SetValue(obj, BitConverter.ToBoolean(buff, offset + serLen));
                    serLen++;
                }
                else if (finfo.FieldType == typeof(byte))
                {
                    finfo.SetValue(obj, buff[offset + serLen]);
                    serLen++;
                }
                else if (finfo.FieldType == typeof(short))
                {
                    finfo.SetValue(obj, BitConverter.ToInt16(buff, offset + serLen));
                    serLen += 2;
                }
                else if (finfo.FieldType == typeof(ushort))
                {
                    finfo.SetValue(obj, BitConverter.ToUInt16(buff, offset + serLen));
                    serLen += 2;
                }
                else if (finfo.FieldType == typeof(int))
                {
                    finfo.SetValue(obj, BitConverter.ToInt32(buff, offset + serLen));
                    serLen += 4;
                }
                else if (finfo.FieldType == typeof(uint))
                {
                    finfo.SetValue(obj, BitConverter.ToUInt32(buff, offset + serLen));
                    serLen += 4;
                }
                else if (finfo.FieldType == typeof(long))
                {
                    finfo.SetValue(obj, BitConverter.ToInt64(buff, offset + serLen));
                    serLen += 8;
                }
                else if (finfo.FieldType == typeof(ulong))
                {
                    finfo.SetValue(obj, BitConverter.ToUInt64(buff, offset + serLen));
                    serLen += 8;
                }
                else if (finfo.FieldType == typeof(float))
                {
                    finfo.SetValue(obj, BitConverter.ToSingle(buff, offset + serLen));
                    serLen += 4;
                }
                else if (finfo.FieldType == typeof(double))
                {
                    finfo.SetValue(obj, BitConverter.ToDouble(buff, offset + serLen));
                    serLen += 8;
                }
                else if (finfo.FieldType == typeof(DateTime))
                {
                    long ticks = BitConverter.ToInt64(buff, offset + serLen);
                    serLen += 8;

                    int kind = BitConverter.ToInt32(buff, offset + serLen);
                    serLen += 4;

                    finfo.SetValue(obj, new DateTime(ticks, (DateTimeKind)kind));
                }
                else if (finfo.FieldType == typeof(string))
                {
                    //0100 - str

                    int len = 0;
                    // This scans to the zero terminator written by Serialize; adding len + 1 skips
                    // past the terminator too.
                    while (buff[offset + serLen + len] != 0x00)
                        len++;

                    string str = Encoding.UTF8.GetString(buff, offset + serLen, len);
                    finfo.SetValue(obj, str);

                    serLen += len + 1;
                }
                else if (finfo.FieldType == typeof(byte[]))
                {
                    //0101 - Bytes

                    int len = BitConverter.ToInt32(buff, offset + serLen);
                    // The declared length must fit in what remains after the 4-byte prefix. With a
                    // 20-byte buffer and the prefix at position 10, at most 6 bytes are accepted.
                    if (len < 0 || len > buff.Length - (offset + serLen + 4))
                        throw new ArgumentOutOfRangeException("len", "Invalid byte array length in field: " + finfo.Name);
                    byte[] obytes = new byte[len];

                    Array.Copy(buff, offset + serLen + 4, obytes, 0, len);

                    finfo.SetValue(obj, obytes);

                    serLen += len + 4;
                }
                else if (finfo.FieldType.IsSubclassOf(typeof(MsgBase)))
                {
                    int len = 0;
                    // A nested message carries its own ClassID, so the recursive call reads it and
                    // reports its full size, which is added to serLen.
                    finfo.SetValue(obj, MsgBase.Deserialize(buff, offset + serLen, out len));

                    serLen += len;
                }
                else
                {
                    //Try to find: public int Deserialize(byte[] buff, int offset);
                    MethodInfo mi = finfo.FieldType.GetMethod("Deserialize");
                    if (mi != null)
                    {
                        // The child is created and stored in the field first, then fills itself
                        // from the buffer. Its Deserialize returns the bytes consumed, as
                        // MsgList.Deserialize does.
                        Object child = Activator.CreateInstance(finfo.FieldType);
                        finfo.SetValue(obj, child);

                        serLen += (int)mi.Invoke(child, new object[] { buff, offset + serLen });
                    }
                    else
                        throw new Exception("Unexcepted field type: " + finfo.Name);
                }


            }

            objSize = serLen;

            return obj;
        }

        /// <summary>
        /// When acOffset + lenNeed reaches the buffer length, buff grows to twice that end, and
        /// Array.Resize keeps the existing bytes. For example, with length 64, acOffset 40 and
        /// lenNeed 30, the sum is 70, so the array becomes 140 bytes.
        /// </summary>
        public static void CheckAndResize(ref byte[] buff, int acOffset, int lenNeed)
        {
            if (acOffset + lenNeed < buff.Length)
                return;

            Array.Resize(ref buff, (acOffset + lenNeed)* 2);
        }

        //Remove data from buff array, reduce DataCount accordianly.
        public static void Remove(byte[] buff, ref int DataCount, int bytesToRemove)
        {
            // Removing zero or a negative count leaves both the buffer and the count unchanged.
            if (bytesToRemove <= 0)
                return;

            // Removing as much as or more than the data held just sets the count to zero; the old
            // bytes stay but lie beyond DataCount. Otherwise, with DataCount 100 and 30 removed,
            // the remaining 70 bytes move to the front and DataCount becomes 70.
            if (DataCount - bytesToRemove <= 0)
            {
                //Remove Everything
                DataCount = 0;
            }
            else
            {
                //Shift byte array to remove decoded bytes
                Array.Copy(buff, bytesToRemove, buff, 0, DataCount - bytesToRemove);

                //Adjust "last" index in buffer.
                DataCount -= bytesToRemove;
            }

        }
    }

    /// <summary>
    /// Deserialize throws this when the leading id is not registered; ClassID holds the id that was
    /// read.
    /// </summary>
    public class UnknownClassIDException : Exception
    {
        public uint ClassID { get; set; }

        public UnknownClassIDException(uint classID) : base("Unexcepted ClassID: " + classID)
        {
            ClassID = classID;
        }
    }

    public class MSG_RsaPublicKey : MsgBase
    {
        /// <summary>
        /// Reflection finds ClassID by name as a public static uint, and the id must be unique
        /// among registered messages.
        /// </summary>
        public static uint ClassID = 0x0001;
        public string S_RsaPublicKey;
    }

    public class MSG_EncryptedSymetricKey : MsgBase
    {
        public static uint ClassID = 0x02;
        
        /// <summary>
        /// On the wire this is sent as the marker, a 4-byte length and the RSA-encrypted key bytes.
        /// </summary>
        public byte[] S_EncryptedKey;
    }

    public class MSG_Hello : MsgBase
    {
        /// <summary>
        /// The wire size is 4 (ClassID) + 1+4 (S_SrvVerssion) + 1+12 (S_SrvTime) = 22 bytes.
        /// </summary>
        public static uint ClassID = 0x10;

        public int S_SrvVerssion;
        public DateTime S_SrvTime;
    }

    public class MSG_Time : MsgBase
    {
        public static uint ClassID = 0x11;

        /// <summary>
        /// The wire size is 4 + 1 + 12 = 17 bytes.
        /// </summary>
        public DateTime S_Time;
    }
}
