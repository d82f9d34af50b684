/*
 * Tests small helpers: the observer registry that reports watched values as JSON, RSA text
 * signing, the Base64 password helper, the command-line argument parser and a weak event. The
 * observer registry is shared by the whole process. The observer test therefore picks each entry
 * out of the "observators" array by its ID, not by its position. The weak-event test removes a
 * handler through a new delegate made from the same method, so handlers must be matched by target
 * and method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using FentaTo.Observer;
using FentaTo.Signature;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FentaTo.Tests
{
    public class MiscTests
    {
        [Fact]
        public void ObserverStateIsJsonOfEveryObserver()
        {
            // Constructing the observer registers it under id 9101 with owner 4.
            var speed = new Observer<int>(9101, "speed", 4) { Value = 88 };
            // The returned List stays watched, so the two items added below show up as ItemCount
            // 2.
            List<string> plates = ObserverManager.CreateListWithObserver<string>(9102, "plates", 4);
            plates.Add("WA 1");
            plates.Add("KR 2");
            ObserverManager.AddObjectObserver(new object(), 9103, "session", 5);

            JArray all = (JArray)JObject.Parse(ObserverManager.GetObserversState())["observators"];
            JToken s = all.Single(o => (int)o["ID"] == 9101);
            JToken l = all.Single(o => (int)o["ID"] == 9102);
            JToken obj = all.Single(o => (int)o["ID"] == 9103);

            Assert.Equal("speed", (string)s["Name"]);
            Assert.Equal((int)ObserverTypes.Variable, (int)s["Type"]);
            Assert.Equal(4, (int)s["Owner"]);
            // Values are reported as strings, so the int 88 reads as "88".
            Assert.Equal("88", (string)s["Value"]);
            Assert.Equal(2, (int)l["List"]["ItemCount"]);
            Assert.Equal("System.String", (string)l["List"]["ObjectType"]);
            Assert.Equal((int)ObserverTypes.Object, (int)obj["Type"]);
            // An object observer reports no Value.
            Assert.Null(obj["Value"]);
            // The state of one observer equals its entry in the full array; an unknown id gives
            // null.
            Assert.Equal(JObject.Parse(ObserverManager.GetObserverState(9101)).ToString(), s.ToString());
            Assert.Null(ObserverManager.GetObserverState(9199));
        }

        [Fact]
        public void SignatureVerifiesOnlyTheSignedText()
        {
            RSAParameters priv, pub;
            // A fresh 1024-bit key; the private and public-only parameters are exported separately
            // so each side can be tested alone.
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                priv = rsa.ExportParameters(true);
                pub = rsa.ExportParameters(false);
            }
            string text = "Pojazd WA 12345, przebieg 120000 km";

            string sign = new RSASignature(priv).Sign(text);

            Assert.True(new RSASignature(pub).Verify(text, sign));
            // Adding a single character to the text makes verification fail.
            Assert.False(new RSASignature(pub).Verify(text + ".", sign));
            // Signing needs the private parameters, so a public-only key throws
            // CryptographicException.
            Assert.Throws<CryptographicException>(() => new RSASignature(pub).Sign(text));
        }

        [Fact]
        public void PasswordsRoundTripThroughBase64()
        {
            string enc = PsswdSupport.Encrypt("tajne123");
            // The default result equals Base64 of the ASCII bytes of the text.
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("tajne123")), enc);
            Assert.Equal("tajne123", PsswdSupport.Decrypt(enc));
            // With true on both sides, text with non-ASCII letters comes back unchanged.
            Assert.Equal("zażółć", PsswdSupport.Decrypt(PsswdSupport.Encrypt("zażółć", true), true));
            // Input that is not Base64 gives an empty string instead of throwing.
            Assert.Equal("", PsswdSupport.Decrypt("not base64!"));
            Assert.Equal("", PsswdSupport.Encrypt(""));
        }

        [Fact]
        public void ArgumentsAreReadAsIdsWithOptionalValues()
        {
            var ap = new ArgumentsParser('-');
            // A token that starts with '-' is an id, and a following token without the prefix is
            // its value. -verbose and -debug have no value, so they read as "", which gives 4 ids.
            ap.Parse(new[] { "-port", "1715", "-verbose", "-host", "127.0.0.1", "-debug" });

            Assert.Equal(4, ap.ArgumentsCount);
            Assert.Equal("1715", ap["-port"]);
            Assert.Equal("127.0.0.1", ap.GetValue("-host"));
            Assert.Equal("", ap["-verbose"]);
            Assert.Equal("", ap["-debug"]);
            Assert.Equal("x", ap.GetValue("-missing", "x"));
            Assert.True(ap.ArgumentsDefined(new[] { "-port", "-host" }));
            Assert.False(ap.Exists("-missing"));
        }

        [Fact]
        public void ArgumentsParserRefusesValuesWithoutAnId()
        {
            // A value before any id throws a plain Exception, and a repeated id throws
            // ArgumentException.
            Assert.Throws<Exception>(() => new ArgumentsParser('/').Parse(new[] { "value", "/a" }));
            Assert.Throws<ArgumentException>(() => new ArgumentsParser('/').Parse(new[] { "/a", "1", "/a", "2" }));
        }

        public class Listener
        {
            public List<object> Got = new List<object>();
            public void OnEvent(object sender, EventArgs e) { Got.Add(sender); }
        }

        static int StaticCalls;
        static void OnStatic() { StaticCalls++; }

        [Fact]
        public void WeakEventCallsItsHandlersUntilRemoved()
        {
            var ev = new WeakEvent<EventHandler>();
            var a = new Listener();
            var b = new Listener();
            ev.AddHandler(a.OnEvent);
            ev.AddHandler(b.OnEvent);

            ev.Raise("first", EventArgs.Empty);
            // A new delegate built from the same target and method removes a's handler, so b alone
            // gets "second".
            ev.RemoveHandler(new EventHandler(a.OnEvent));
            ev.Raise("second", EventArgs.Empty);

            Assert.Equal(new object[] { "first" }, a.Got);
            Assert.Equal(new object[] { "first", "second" }, b.Got);

            // A static handler has no target, and it must still be added, called once and removed.
            var plain = new WeakEvent<Action>();
            StaticCalls = 0;
            plain.AddHandler(OnStatic);
            plain.Raise();
            plain.RemoveHandler(OnStatic);
            plain.Raise();
            Assert.Equal(1, StaticCalls);
        }
    }
}
