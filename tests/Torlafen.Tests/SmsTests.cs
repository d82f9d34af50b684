/*
 * Builds SMS request frames, parses them back and checks the reply, frames that are cut off, too
 * old or empty, and phone and text normalisation. ParseData returns the bytes used on success, 0
 * when more data is needed, and -1 for a frame it refuses. Its result decides whether a caller
 * waits or drops the frame.
 */
using System;
using Torlafen.DataTypes;
using Torlafen.SMS;
using Xunit;

namespace Torlafen.Tests
{
    public class SmsTests
    {
        [Fact]
        public void SMSData_RequestFrameAndReply_BuiltAndParsed()
        {
            // The ID is a tick count from now, since a frame whose ID is 20 days old is refused
            // below.
            long id = DateTime.UtcNow.Ticks;
            var sms = new SMSData("601234567", "Pojazd WX1234 w strefie", "client-7", id, SMSType.Notice);
            sms.WaitEternity = true;
            byte[] frame = sms.GetMessageBuff();

            // 8-byte ID, flag byte, then "client-7\0601234567\0Pojazd...\0".
            Assert.Equal(9 + 9 + 10 + 24, frame.Length);
            // WaitForReply and FullMessage appear in the flags without being set here;
            // WaitEternity comes from the property.
            Assert.Equal((byte)(SMSFlags.Notice | SMSFlags.WaitForReply | SMSFlags.WaitEternity | SMSFlags.FullMessage), frame[8]);

            // The type given here is replaced by the one read from the frame's flags.
            var parsed = new SMSData(SMSType.Unknow);
            Assert.Equal(frame.Length, parsed.ParseData(frame, 0, frame.Length));
            Assert.Equal(id, parsed.ID);
            Assert.Equal("client-7", parsed.ClientID);
            Assert.Equal("601234567", parsed.Number);
            Assert.Equal("Pojazd WX1234 w strefie", parsed.Message);
            Assert.Equal(SMSType.Notice, parsed.Type);
            Assert.True(parsed.WaitForReply);
            Assert.True(parsed.WaitEternity);

            // The reply carries the ID, the state and the client id back to the sender.
            parsed.State = SMSState.Sended;
            byte[] reply = parsed.GetReply();
            var answer = new SMSData(SMSType.Unknow);
            Assert.True(answer.ParseReply(reply));
            Assert.Equal(id, answer.ID);
            Assert.Equal(SMSState.Sended, answer.State);
            Assert.Equal("client-7", answer.ClientID);
        }

        [Fact]
        public void SMSData_ParseData_IncompleteOldOrEmptyFramesAreNotAccepted()
        {
            byte[] frame = new SMSData("601234567", "tekst", "c1", DateTime.UtcNow.Ticks, SMSType.Alarm).GetMessageBuff();
            var sms = new SMSData(SMSType.Unknow);
            // Cut before the last terminator: wait for more data.
            Assert.Equal(0, sms.ParseData(frame, 0, frame.Length - 1));
            // Cut just after the flag byte or after the first string's terminator.
            Assert.Equal(0, sms.ParseData(frame, 0, 9));
            // 12 is the 9-byte head plus "c1" and its terminator.
            Assert.Equal(0, sms.ParseData(frame, 0, 12));
            // Five bytes is shorter than the ID and flag byte alone.
            Assert.Equal(0, sms.ParseData(new byte[5], 0, 5));

            byte[] old = new SMSData("601234567", "tekst", "c1", DateTime.UtcNow.AddDays(-20).Ticks, SMSType.Alarm).GetMessageBuff();
            // An old ID gives -1, so the frame is dropped rather than waited on.
            Assert.Equal(-1, sms.ParseData(old, 0, old.Length));

            byte[] noText = new SMSData("601234567", "", "c1", DateTime.UtcNow.Ticks, SMSType.Alarm).GetMessageBuff();
            // An empty message text is refused in the same way.
            Assert.Equal(-1, sms.ParseData(noText, 0, noText.Length));
        }

        [Fact]
        public void SMSData_NormalizePhone_AndNormalizeSMS()
        {
            // Both the +48 and 0048 prefixes are removed, leaving nine digits; other country codes
            // keep the leading 00.
            Assert.Equal("601234567", SMSData.NormalizePhone("+48 601-234-567"));
            Assert.Equal("601234567", SMSData.NormalizePhone("0048 601 234 567"));
            Assert.Equal("00441234567890", SMSData.NormalizePhone("00 44 1234 567 890"));
            // Rescue numbers are refused.
            Assert.Null(SMSData.NormalizePhone("601 100 100"));
            Assert.Null(SMSData.NormalizePhone("+48 601 100 300"));
            // Landlines (first digit below 5), 9xx numbers and wrong lengths are refused.
            Assert.Null(SMSData.NormalizePhone("22 123 45 67"));
            Assert.Null(SMSData.NormalizePhone("901234567"));
            Assert.Null(SMSData.NormalizePhone("6012345"));

            // Polish letters become their plain ASCII letters.
            Assert.Equal("Zazolc gesla jazn", SMSData.NormalizeSMS("Zażółć gęślą jaźń"));
            // Longer texts are cut to 159 characters.
            Assert.Equal(159, SMSData.NormalizeSMS(new string('x', 200)).Length);
        }
    }
}
