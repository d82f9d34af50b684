/*
 * Finds by reflection every concrete message type derived from MsgBase that has a ClassID field.
 * It fills each public instance S_ field of a message with a non-default value, recursing into
 * nested messages and MsgList items. The message is serialized and read back through
 * MsgBase.Deserialize, and the result is compared field by field. MsgInitialization.Initialize
 * runs first in each test.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using FentaTo.Communication;
using Shared.Communication3;
using Xunit;

namespace Torlafen.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// The ClassID field is the filter for message types that can be looked up on
        /// deserialization.
        /// </summary>
        static readonly Type[] Messages = typeof(MsgInitialization).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(MsgBase)) && !t.IsAbstract && t.GetField("ClassID") != null).ToArray();

        /// <summary>
        /// GetFields without flags returns only public fields, so private state is neither filled
        /// nor compared.
        /// </summary>
        static FieldInfo[] SFields(Type t) => t.GetFields().Where(f => f.Name.StartsWith("S_") && !f.IsStatic).ToArray();

        // Gives every S_ field a value that differs from its default.
        static object Fill(Type t, int seed)
        {
            if (t == typeof(bool)) return true;
            if (t == typeof(byte)) return (byte)(seed + 1);
            if (t == typeof(short)) return (short)-(seed + 2);
            if (t == typeof(ushort)) return (ushort)(seed + 3);
            if (t == typeof(int)) return -(seed + 4);
            if (t == typeof(uint)) return (uint)(seed + 5);
            // The unary minus binds before the shift: seed 0 gives -6 << 33 = -51539607552, a
            // value that needs the upper four bytes and the sign.
            if (t == typeof(long)) return -(long)(seed + 6) << 33;
            if (t == typeof(ulong)) return (ulong)(seed + 7) << 40;
            if (t == typeof(float)) return seed + 0.5f;
            if (t == typeof(double)) return seed + 0.25;
            if (t == typeof(DateTime)) return new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(seed);
            // The non-ASCII letter checks that strings keep characters outside ASCII.
            if (t == typeof(string)) return "wartość " + seed;
            if (t == typeof(byte[])) return new byte[] { 1, (byte)seed, 255 };
            if (t.IsSubclassOf(typeof(MsgBase))) return FillMsg(t, seed);
            // Lists get two items with different seeds, so both the count and the order are
            // checked.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MsgList<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                list.Add(FillMsg(t.GetGenericArguments()[0], seed + 1));
                list.Add(FillMsg(t.GetGenericArguments()[0], seed + 2));
                return list;
            }
            throw new NotSupportedException(t.FullName);
        }

        static object FillMsg(Type t, int seed)
        {
            object msg = Activator.CreateInstance(t);
            int i = seed;
            foreach (var f in SFields(t))
                f.SetValue(msg, Fill(f.FieldType, ++i));
            return msg;
        }

        static void AssertSame(object expected, object actual, string path)
        {
            if (expected is MsgBase)
            {
                // Nested messages must come back as the same concrete type before their fields are
                // compared.
                Assert.IsType(expected.GetType(), actual);
                foreach (var f in SFields(expected.GetType()))
                    AssertSame(f.GetValue(expected), f.GetValue(actual), path + "." + f.Name);
            }
            else if (expected is IList && !(expected is byte[]))
            {
                var e = (IList)expected; var a = (IList)actual;
                Assert.True(e.Count == a.Count, path);
                for (int i = 0; i < e.Count; i++) AssertSame(e[i], a[i], path + "[" + i + "]");
            }
            else
                Assert.True(Equals(expected, actual) || (expected is byte[] && ((byte[])expected).SequenceEqual((byte[])actual)), path);
        }

        [Fact]
        public void EveryRegisteredMessage_RoundTripsThroughMsgBase()
        {
            MsgInitialization.Initialize();
            // The lower bound catches a filter or assembly change that silently finds few message
            // types.
            Assert.True(Messages.Length > 100);
            foreach (Type t in Messages)
            {
                var msg = (MsgBase)FillMsg(t, 0);
                // The 16-byte buffer is passed by ref so that Serialize can replace it when the
                // message does not fit.
                byte[] buff = new byte[16];
                int len = msg.Serialize(ref buff, 0);
                object back = MsgBase.Deserialize(buff, 0, out int read);
                // The byte count written must equal the count read, or a message would shift the
                // next one in a stream.
                Assert.True(len == read, t.Name);
                AssertSame(msg, back, t.Name);
            }
        }

        [Fact]
        public void TelemetricFrame_AndRecalcAggregReply_KeepTheirValues()
        {
            MsgInitialization.Initialize();
            // DevType is not an S_ field, so this test checks separately that it survives.
            var frame = new MSG_TelemetricFrame { DevType = Torlafen.DataTypes.DeviceType.Teltonika2021, S_DeviceSN = 123456789 };
            frame.S_TelemetricValues = new MsgList<MSG_TelemetricValue>
            {
                new MSG_TelemetricValue { S_ID = -7, S_DValue = 52.25, S_ValueType = MSG_TelemetricValue.ETeleValueType.Signed },
                new MSG_TelemetricValue { S_ID = 240, S_BValue = true, S_ValueType = MSG_TelemetricValue.ETeleValueType.Bit },
            };
            byte[] buff = new byte[16];
            frame.Serialize(ref buff, 0);
            var back = (MSG_TelemetricFrame)MsgBase.Deserialize(buff, 0, out int _);
            Assert.Equal(Torlafen.DataTypes.DeviceType.Teltonika2021, back.DevType);
            Assert.Equal(2, back.S_TelemetricValues.Count);
            Assert.Equal(52.25, back.S_TelemetricValues[0].S_DValue);
            Assert.Equal(MSG_TelemetricValue.ETeleValueType.Signed, back.S_TelemetricValues[0].S_ValueType);
            Assert.True(back.S_TelemetricValues[1].S_BValue);

            // Fill always sets bools to true, so this checks that false survives as well.
            var reply = new MSG_RecalcAggregReply { S_Accepted = false };
            buff = new byte[16];
            reply.Serialize(ref buff, 0);
            Assert.False(((MSG_RecalcAggregReply)MsgBase.Deserialize(buff, 0, out int _)).S_Accepted);
        }
    }
}
