/*
 * Checks that each request and reply survives being written with a UTF-8 BinaryWriter and read
 * back into a freshly built object of the same class. Bytes runs a Serialize method into a memory
 * stream and returns the bytes. Read runs a Deserialize method over those bytes and asserts that
 * the reader stopped exactly at the end, so a field that is written but never read fails the test.
 * The two RoundTrip overloads chain these helpers for requests and for replies, and RoundTripTests
 * reuses Bytes and Read. Some tests also check raw bytes at fixed offsets: a request starts with a
 * 4-byte type followed by an 8-byte session id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DataObjects;
using Galtavan.Requests;
using Torlafen.DataTypes;
using Xunit;

namespace GaltavanRequests.Tests
{
    /// <summary>
    /// Requests and replies written as the transport writes them (UTF-8 BinaryWriter) and read
    /// back into a fresh object, the whole stream consumed.
    /// </summary>
    public class MessagesRoundTripTests
    {
        /// <summary>
        /// Takes the message's Serialize method as a delegate, so one helper serves every message
        /// class, and returns the whole stream content through ToArray.
        /// </summary>
        internal static byte[] Bytes(Action<BinaryWriter> serialize)
        {
            var ms = new MemoryStream();
            serialize(new BinaryWriter(ms, Encoding.UTF8));
            return ms.ToArray();
        }

        /// <summary>
        /// Returns the same object it was given, now filled, so callers keep its static type.
        /// Reading too little fails the Position check below. Reading too much makes the
        /// BinaryReader throw inside deserialize.
        /// </summary>
        internal static T Read<T>(byte[] data, T into, Action<BinaryReader> deserialize)
        {
            var ms = new MemoryStream(data);
            deserialize(new BinaryReader(ms, Encoding.UTF8));
            Assert.Equal(ms.Length, ms.Position);
            return into;
        }

        /// <summary>
        /// Deserialize is bound to the target object rather than to req, so the source instance is
        /// only ever written, never read into.
        /// </summary>
        static T RoundTrip<T>(GaltavanRequest req, T into) where T : GaltavanRequest
        {
            return Read(Bytes(req.Serialize), into, into.Deserialize);
        }

        /// <summary>
        /// The reply twin of the overload above; it is needed because requests and replies derive
        /// from separate base classes.
        /// </summary>
        static T RoundTrip<T>(GaltavanReply rep, T into) where T : GaltavanReply
        {
            return Read(Bytes(rep.Serialize), into, into.Deserialize);
        }

        [Fact]
        public void HeadersCarryTypeWithSessionOrResultCode()
        {
            // BinaryWriter writes little-endian, and BitConverter reads in the machine's byte
            // order. With both little-endian, offset 0 holds the Int32 request type and offset 4
            // holds the Int64 session id.
            byte[] req = Bytes(new LogoutRequest { SessionID = 0x0102030405060708L }.Serialize);
            Assert.Equal((int)RequestType.Logout, BitConverter.ToInt32(req, 0));
            Assert.Equal(0x0102030405060708L, BitConverter.ToInt64(req, 4));

            // The target starts as Unknown with result None, so both asserted values can only
            // match if they are read from the stream.
            var rep = RoundTrip(new GaltavanReply(RequestType.EtollActivation, ResultCodes.NoPrivilage), new GaltavanReply(RequestType.Unknown, ResultCodes.None));
            Assert.Equal(RequestType.EtollActivation, rep.Type);
            Assert.Equal(ResultCodes.NoPrivilage, rep.ResultCode);
        }

        [Fact]
        public void LoginReplyOkCarriesTheUserAndRefusedDoesNot()
        {
            // No result code is passed here, yet the reply reads back as Ok. The default
            // constructor therefore yields Ok, while the read target below starts at None.
            var ok = new LoginReply
            {
                SessionID = 77, LastChange = 5000, StatusInterval = 30, ApiClientActualVersio = 4, IsProVersion = true,
                UserData = new User { IdUser = 1, IdOwner = 2, UserLevel = EUserRightLevel.usrClient, Name = "Jan", LastName = "Nowak", Permissions = EPermissions.Vehicles, Login = "jn" }
            };
            var r = RoundTrip(ok, new LoginReply(ResultCodes.None));
            Assert.Equal(ResultCodes.Ok, r.ResultCode);
            // Boxed comparison: 77L and the int literals must match the field types exactly,
            // because object equality compares the boxed types too.
            Assert.Equal(new object[] { 77L, 5000, 30, 4, true }, new object[] { r.SessionID, r.LastChange, r.StatusInterval, r.ApiClientActualVersio, r.IsProVersion });
            Assert.Equal("jn", r.UserData.Login);
            Assert.Equal(EUserRightLevel.usrClient, r.UserData.UserLevel);
            Assert.Equal(EPermissions.Vehicles, r.UserData.Permissions);

            // A refused login still carries the client version and status interval, but not the
            // user or session data.
            var refused = new LoginReply(ResultCodes.BL_UserNotFound) { ApiClientActualVersio = 4, StatusInterval = 10 };
            byte[] data = Bytes(refused.Serialize);
            // The refused reply writes fewer bytes than the accepted one, because the user block
            // is left out when the code is not Ok.
            Assert.True(data.Length < Bytes(ok.Serialize).Length);
            var into = new LoginReply();
            Read(data, into, into.Deserialize);
            Assert.Equal(ResultCodes.BL_UserNotFound, into.ResultCode);
            // The fresh LoginReply keeps a null UserData and a zero LastChange, because neither is
            // in the stream for a refused login.
            Assert.Null(into.UserData);
            Assert.Equal(0, into.LastChange);
            // The version still arrives even though the user data is skipped.
            Assert.Equal(4, into.ApiClientActualVersio);
        }

        [Fact]
        public void RoutesRequestAndReply()
        {
            var req = new RoutesRequest { SessionID = 9, From = 100, To = 200, VehicleId = 7 };
            var r = RoundTrip(req, new RoutesRequest());
            Assert.Equal(new object[] { RequestType.Routes, 9L, 100, 200, 7 }, new object[] { r.Type, r.SessionID, r.From, r.To, r.VehicleId });

            // The not-complete variant has the same body under its own type.
            var nc = new RoutesNotCompleteRequest(req);
            // The copy constructor takes over the route fields and only the type written at offset
            // 0 changes.
            byte[] ncData = Bytes(nc.Serialize);
            Assert.Equal((int)RequestType.RoutesNC, BitConverter.ToInt32(ncData, 0));
            var rnc = new RoutesRequest();
            // A plain RoutesRequest reads the NC bytes without complaint and reports Type
            // RoutesNC. The type is taken from the stream, not fixed by the class.
            Read(ncData, rnc, rnc.Deserialize);
            Assert.Equal(new object[] { RequestType.RoutesNC, 9L, 100, 200, 7 }, new object[] { rnc.Type, rnc.SessionID, rnc.From, rnc.To, rnc.VehicleId });
        }

        [Fact]
        public void RoutesReplyWithSegments()
        {
            // Segments are a list on the reply. The test expects count and order to survive and
            // each segment's own fields to travel with it.
            var rep = new RoutesReply();
            rep.Segments.Add(new RouteSegment { IdSegment = 1, StartTime = 10, StopTime = 20, Length = 1.5f, AddressStart = "A", AddressStop = "B" });
            // This second segment leaves the addresses unset, so the writer and reader must handle
            // such a segment and stay aligned with the stream length.
            rep.Segments.Add(new RouteSegment { IdSegment = 2, RFID = 55, TurnsCnt = 3 });
            var r = RoundTrip(rep, new RoutesReply(ResultCodes.None));
            Assert.Equal(ResultCodes.Ok, r.ResultCode);
            Assert.Equal(2, r.Segments.Count);
            Assert.Equal("B", r.Segments[0].AddressStop);
            Assert.Equal(1.5f, r.Segments[0].Length);
            Assert.Equal(55L, r.Segments[1].RFID);
            Assert.Equal(3, r.Segments[1].TurnsCnt);
        }

        [Fact]
        public void ParamsValuesReplyWithEveryValueKind()
        {
            // Times is a list shared by all parameters here: 100 and 160 are the sample times used
            // by the value lists below.
            var rep = new ParamsValuesReply();
            rep.Times.AddRange(new[] { 100, 160 });
            var i = new IntValuesOfParam(1); i.Values.AddRange(new[] { 5, 6 });
            var l = new LongValuesOfParam(2); l.Values.AddRange(new[] { 7L, 8L });
            var loc = new LocationValuesOfParam(3); loc.Longitude.AddRange(new[] { 21000000, 21000001 }); loc.Latitude.AddRange(new[] { 52000000, 52000001 });
            var b = new BinaryValuesOfParam(4); b.Values.Add(new BinValue { From = 100, To = 160, Value = true });
            var rf = new RFIDValuesOfParam(5); rf.Values.Add(new RFIDValue { From = 100, To = 160, Value = 12345, IdDriver = 3 });
            var s = new ShortValuesOfParam(6); s.Values.AddRange(new short[] { -1, 2 });
            // All six value kinds sit in one list of the base type ValuesOfParam. The read side
            // must rebuild each one as its concrete class, so the stream carries a kind for every
            // entry.
            rep.Values.AddRange(new ValuesOfParam[] { i, l, loc, b, rf, s });

            var r = RoundTrip(rep, new ParamsValuesReply());
            Assert.Equal(new[] { 100, 160 }, r.Times);
            // Compares the runtime class of each entry in order, which proves both the kind marker
            // and the order of the list.
            Assert.Equal(new[] { typeof(IntValuesOfParam), typeof(LongValuesOfParam), typeof(LocationValuesOfParam), typeof(BinaryValuesOfParam), typeof(RFIDValuesOfParam), typeof(ShortValuesOfParam) },
                         r.Values.ConvertAll(v => v.GetType()).ToArray());
            Assert.Equal(new[] { 5, 6 }, ((IntValuesOfParam)r.Values[0]).Values);
            Assert.Equal(new[] { 7L, 8L }, ((LongValuesOfParam)r.Values[1]).Values);
            Assert.Equal(new[] { 52000000, 52000001 }, ((LocationValuesOfParam)r.Values[2]).Latitude);
            Assert.True(((BinaryValuesOfParam)r.Values[3]).Values[0].Value);
            Assert.Equal(3, ((RFIDValuesOfParam)r.Values[4]).Values[0].IdDriver);
            Assert.Equal(new short[] { -1, 2 }, ((ShortValuesOfParam)r.Values[5]).Values);
            // The id passed to the constructor (6) comes back through the base-class IDParam
            // property.
            Assert.Equal(6, r.Values[5].IDParam);
        }

        [Fact]
        public void RepVatRequestAndReply()
        {
            // Lang is a string at the end of the body. "EN" surviving shows the string length
            // prefix and the UTF-8 reader agree.
            var req = RoundTrip(new RepVatRequest { SessionID = 3, From = 1, To = 2, VehicleId = 7, Lang = "EN" }, new RepVatRequest());
            Assert.Equal(new object[] { 3L, 1, 2, 7, "EN" }, new object[] { req.SessionID, req.From, req.To, req.VehicleId, req.Lang });

            var rep = new RepVatReply();
            // Four CounterState values with double readings; 1000.5 checks that the fraction is
            // kept and not cut to an integer.
            rep.StartPeriod = new CounterState { Time = 10, Value = 1000.5 };
            rep.EndPeriod = new CounterState { Time = 20, Value = 1200 };
            rep.StartEvidence = new CounterState { Time = 5, Value = 900 };
            rep.EndEvidence = new CounterState { Time = 25, Value = 1300 };
            rep.Records.Add(new RepVatRecord { IdEvent = 1, RouteTarget = "Klient", Distance = 12.5f, Odometer = 1012.5 });
            // This record sets only the id and RouteFrom, so the unset strings and numbers must
            // still round-trip without shifting the fields after them.
            rep.Records.Add(new RepVatRecord { IdEvent = 2, RouteFrom = "Baza" });
            var r = RoundTrip(rep, new RepVatReply());
            Assert.Equal(new object[] { 10, 1000.5, 20, 1200.0, 5, 900.0, 25, 1300.0 },
                         new object[] { r.StartPeriod.Time, r.StartPeriod.Value, r.EndPeriod.Time, r.EndPeriod.Value, r.StartEvidence.Time, r.StartEvidence.Value, r.EndEvidence.Time, r.EndEvidence.Value });
            Assert.Equal(2, r.Records.Count);
            Assert.Equal("Klient", r.Records[0].RouteTarget);
            Assert.Equal("Baza", r.Records[1].RouteFrom);
        }

        [Fact]
        public void RepVatModRecRequestMergesTwoRecordsOfOneDay()
        {
            // Both records fall on the same day, eight hours after the time base plus 100 days,
            // and are converted with the same helper the records use.
            DateTime day = Tools.UTCStart.AddDays(100).AddHours(8);
            var first = new RepVatRecord { IdEventDesc = 11, IdWorker = 1, RouteStart = Tools.ToMyCarTime(day), RouteStop = Tools.ToMyCarTime(day.AddHours(1)), RouteFrom = "Baza", RouteTo = "Klient", RouteTarget = "Serwis", Distance = 10 };
            var second = new RepVatRecord { IdEventDesc = 12, IdWorker = 2, RouteStart = Tools.ToMyCarTime(day.AddHours(2)), RouteStop = Tools.ToMyCarTime(day.AddHours(3)), RouteFrom = "Klient", RouteTo = "Magazyn", RouteTarget = "Dostawa", Distance = 5 };

            // ModType All is an enum value that is later checked to come back after serialization.
            var req = new RepVatModRecRequest { IdMeasureObject = 7, ModType = FModRecordType.All };
            // Order of the arguments does not matter: the earlier record gives the start.
            Assert.True(req.LinkRecords(second, first));
            // Trace of the merge with arguments (second, first). The distance is 10 + 5 = 15.
            // Start time, FromDesc "Baza", IdWorker 1 and RouteTarget "Serwis" come from the
            // earlier record. Stop time and ToDesc "Magazyn" come from the later one.
            // IdDescription is -1. The old description ids follow argument order, not time order:
            // IdDescOld1 is 12, from the first argument, and IdDescOld2 is 11.
            Assert.Equal(new object[] { 15f, first.RouteStart, second.RouteStop, "Baza", "Magazyn", 1, "Serwis", -1, 12, 11 },
                         new object[] { req.RecDesc.Distance, req.RecDesc.StartTime, req.RecDesc.StopTime, req.RecDesc.FromDesc, req.RecDesc.ToDesc, req.RecDesc.IdWorker, req.RecDesc.RouteTarget, req.RecDesc.IdDescription, req.IdDescOld1, req.IdDescOld2 });

            // The merged description travels inside the request, so the round trip checks the
            // nested RecDesc too.
            var r = RoundTrip(req, new RepVatModRecRequest());
            Assert.Equal(FModRecordType.All, r.ModType);
            Assert.Equal("Magazyn", r.RecDesc.ToDesc);
            Assert.Equal(11, r.IdDescOld2);

            var nextDay = new RepVatRecord { RouteStart = Tools.ToMyCarTime(day.AddDays(1)) };
            // A record on the next day cannot be merged; LinkRecords returns false.
            Assert.False(new RepVatModRecRequest().LinkRecords(first, nextDay));
        }

        [Fact]
        public void RepEcoRequestAndReply()
        {
            // ReqType is a nested enum, and the request carries two separate id lists for vehicles
            // and persons.
            var req = new RepEcoRequest { SessionID = 4, From = 10, To = 20, ReqType = RepEcoRequest.EcoRequestType.Persons };
            req.VehiclesIDs.AddRange(new[] { 1, 2 });
            req.PersonsIDs.Add(9);
            var r = RoundTrip(req, new RepEcoRequest());
            Assert.Equal(new object[] { 4L, 10, 20, RepEcoRequest.EcoRequestType.Persons }, new object[] { r.SessionID, r.From, r.To, r.ReqType });
            Assert.Equal(new[] { 1, 2 }, r.VehiclesIDs);
            Assert.Equal(new[] { 9 }, r.PersonsIDs);

            // The reply has two record lists. One record sets every counter, including double
            // fields such as 0.1 and 0.12, to check each type's width.
            var rep = new RepEcoReply();
            rep.VehiclesRecords.Add(new RepEcoRecord { IdVehicle = 7, RoutesCount = 3, BrakingCnt = 2, TurnsCnt = 1, SpeedLimitCnt = 4, RoutesTime = 3600, RoutesLen = 150.5, MaxSpeed = 130, AvgDeceleration = 0.1, AvgAcceleration = 0.12, OverSpeedLen = 5, AccIntensitySum = 3000 });
            // Records left at defaults must still round-trip and keep their place in the list.
            rep.PersonsRecords.Add(new RepEcoRecord { IdVehicle = 8 });
            rep.PersonsRecords.Add(new RepEcoRecord { IdVehicle = 9, RoutesLen = 1 });
            var rr = RoundTrip(rep, new RepEcoReply());
            RepEcoRecord v = Assert.Single(rr.VehiclesRecords);
            Assert.Equal(new object[] { 7, 3, 2, 1, 4, 3600, 150.5, 130.0, 0.1, 0.12, 5.0, 3000.0 },
                         new object[] { v.IdVehicle, v.RoutesCount, v.BrakingCnt, v.TurnsCnt, v.SpeedLimitCnt, v.RoutesTime, v.RoutesLen, v.MaxSpeed, v.AvgDeceleration, v.AvgAcceleration, v.OverSpeedLen, v.AccIntensitySum });
            // The order of the person records is preserved: 8 before 9.
            Assert.Equal(new[] { 8, 9 }, rr.PersonsRecords.ConvertAll(p => p.IdVehicle).ToArray());
        }

        [Fact]
        public void GlobalConfigReadAndSave()
        {
            // The XML is carried as one string field of the config object.
            var cfg = new GlobalConfig { IdGlobalConfig = 1, IdConfigType = 2, IdOwner = 3, ConfigXml = "<ReportVAT><Mail>a@b.pl</Mail></ReportVAT>" };

            // Both requests write the session a second time after the header.
            byte[] read = Bytes(new GlobalCfgReadRequest { SessionID = 5, GlobalConfigType = 2 }.Serialize);
            // 4 + 8 + 8 + 4 = 24 bytes: the Int32 type, the Int64 session, the Int64 session
            // again, then the Int32 config type. The request has no other content.
            Assert.Equal(4 + 8 + 8 + 4, read.Length);
            var rr = new GlobalCfgReadRequest();
            Read(read, rr, rr.Deserialize);
            Assert.Equal(new object[] { 5L, 2 }, new object[] { rr.SessionID, rr.GlobalConfigType });

            // The save request repeats the session too, and carries the whole config object after
            // it.
            var save = RoundTrip(new GlobalCfgSaveRequest { SessionID = 5, Config = cfg }, new GlobalCfgSaveRequest());
            Assert.Equal(5L, save.SessionID);
            Assert.Equal(cfg.ConfigXml, save.Config.ConfigXml);

            // The read target starts with None, so Ok must come from the stream. The three ids and
            // the XML follow it.
            var rep = RoundTrip(new GlobalCfgReadReply { Config = cfg }, new GlobalCfgReadReply(ResultCodes.None));
            Assert.Equal(new object[] { ResultCodes.Ok, 1, 2, 3, cfg.ConfigXml }, new object[] { rep.ResultCode, rep.Config.IdGlobalConfig, rep.Config.IdConfigType, rep.Config.IdOwner, rep.Config.ConfigXml });
        }

        [Fact]
        public void PasswordChangeSendsBothPasswordsAsBase64()
        {
            // The new password has non-ASCII letters, to check that the Base64 step survives
            // multi-byte UTF-8 text.
            var req = new PasswordChangeRequest { SessionID = 1, Login = "jan", OldPsswd = "abc", NewPsswd = "Größe#1" };
            byte[] data = Bytes(req.Serialize);
            // Skips the 12-byte header (4-byte type plus 8-byte session). The first string after
            // it is compared with fixed Base64 text, so the old password is not written as plain
            // text.
            var br = new BinaryReader(new MemoryStream(data, 12, data.Length - 12), Encoding.UTF8);
            Assert.Equal("YWJj", br.ReadString());
            var r = RoundTrip(req, new PasswordChangeRequest());
            Assert.Equal("abc", r.OldPsswd);
            // Reading decodes both passwords back to the original text, including the non-ASCII
            // characters.
            Assert.Equal("Größe#1", r.NewPsswd);
            Assert.Equal("jan", r.Login);
            // A new request starts with an empty old password rather than null.
            Assert.Equal("", new PasswordChangeRequest().OldPsswd);
        }

        [Fact]
        public void RoutesMailRequestCarriesTheNestedRequestWithItsOwnHeader()
        {
            // The outer request and the nested RoutesRequest get different sessions (2 and 3) so
            // that each must be read from its own header.
            var req = new RoutesMailRequest { SessionID = 2, Email = "a@b.pl", Lang = "EN" };
            req.RoutesRequest.SessionID = 3;
            req.RoutesRequest.VehicleId = 7;
            req.VisibleCols.AddRange(new[] { 0, 5 });
            // Reading back through the outer request also reads the nested request's header and
            // body. The stream-end check in Read covers both.
            var r = RoundTrip(req, new RoutesMailRequest());
            Assert.Equal(new object[] { 2L, 3L, 7, "a@b.pl", "EN" }, new object[] { r.SessionID, r.RoutesRequest.SessionID, r.RoutesRequest.VehicleId, r.Email, r.Lang });
            Assert.Equal(new[] { 0, 5 }, r.VisibleCols);

            // A 100000-byte attachment checks that a large byte array is written with its length
            // and read back whole.
            var mail = new SendMailRequest { Email = "x@y.pl", Subject = "S", MailBody = "B", AttachmentName = "r.pdf", Attachment = new byte[100000] };
            // Marks the last byte, so a truncated read would show up as a wrong value or a wrong
            // length.
            mail.Attachment[99999] = 42;
            var rm = RoundTrip(mail, new SendMailRequest());
            Assert.Equal(100000, rm.Attachment.Length);
            Assert.Equal(42, rm.Attachment[99999]);
            // A request with no attachment reads back null, not an empty array, so the stream
            // tells null and empty apart.
            Assert.Null(RoundTrip(new SendMailRequest(), new SendMailRequest()).Attachment);
        }
    }
}
