// Stand-in for the fleet server's reports (driver statistics, the VAT mileage log),
// its mail sender, odometer counters, global settings, geocoder, map renderer, account
// registration and vehicle catalogues, e-toll and SENT-GEO switches and password change.
// Mail is not sent anywhere: what would go out (address, subject, attachment name and size) is
// written to the log and kept in Outbox(). Map images come from a renderer that is not here: the
// answer is a plain placeholder PNG of the size asked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

using DataObjects;
using Galtavan.Requests;
using Torlafen.DataTypes;

namespace GaltavanServer
{
    /// <summary>A mail the stand-in would have sent.</summary>
    public class SentMail
    {
        public string To = "", Subject = "", AttachmentName = "";
        public int AttachmentSize;
    }

    public partial class GaltavanServer
    {
        private readonly object ReportsLocker = new object();
        private readonly List<SentMail> Mails = new List<SentMail>();

        /// <summary>Mails "sent" so far, in order.</summary>
        public List<SentMail> Outbox() { lock (Mails) return Mails.ToList(); }

        /// <summary>Whether the binary API session is open.</summary>
        public bool SessionOpen(long sessionID) { lock (Sessions) return Sessions.ContainsKey(sessionID); }

        /// <summary>Open web API sessions of the login.</summary>
        public int WebSessionsOf(string login) { lock (WebSessions) return WebSessions.Values.Count(a => a.User.Login == login); }

        partial void RegisterReportsApi()
        {
            ServerData d = Store.Data;

            // Reports
            On<DriversStatsRequest>((r, a) => new DriversStatsReply { Statistics = DriversStats(a) });
            On<RepVatHeaderRequest>((r, a) =>
            {
                var reply = new RepVatHeaderReply();
                ResultCodes rc = VatHeader(a, r.VehicleId, r.From, r.To, reply.StartPeriod, reply.EndPeriod, reply.StartEvidence, reply.EndEvidence);
                return rc == ResultCodes.Ok ? reply : Refuse(RequestType.RepVatHeader, rc);
            });
            On<RepVatRequest>((r, a) =>
            {
                var reply = new RepVatReply();
                ResultCodes rc = VatHeader(a, r.VehicleId, r.From, r.To, reply.StartPeriod, reply.EndPeriod, reply.StartEvidence, reply.EndEvidence);
                if (rc != ResultCodes.Ok) return Refuse(RequestType.RepVat, rc);
                reply.Records = VatRecords(r.VehicleId, r.From, r.To);
                return reply;
            });
            On<RepVatMailRequest>((r, a) =>
            {
                var header = new RepVatHeaderReply();
                ResultCodes rc = VatHeader(a, r.VehicleId, r.From, r.To, header.StartPeriod, header.EndPeriod, header.StartEvidence, header.EndEvidence);
                if (rc == ResultCodes.Ok && r.Email == "") rc = ResultCodes.DataFail;
                if (rc != ResultCodes.Ok) return Refuse(RequestType.RepVatMail, rc);
                string lang = VatReportConfig.Translator.ContainsKey(r.Lang) ? r.Lang : "PL";
                var cols = Enum.GetValues(typeof(VatReportConfig.Columns)).Cast<VatReportConfig.Columns>().ToList();
                var lines = new List<List<string>> { cols.Select(c => VatReportConfig.Names[lang][c]).ToList() };
                List<RepVatRecord> records = VatRecords(r.VehicleId, r.From, r.To);
                List<Person> persons = Store.Select(d.Persons, x => x.IdPerson, null);
                for (int i = 0; i < records.Count; i++)
                    lines.Add(VatReportConfig.GetColumnsVaues(cols, records[i], persons.FirstOrDefault(p => p.IdPerson == records[i].IdWorker), i + 1));
                lines.Add(VatReportConfig.GetSummaryVaues(cols, new RepVatRecord { Distance = (float)VatReportConfig.Summary(records) }));
                Mail(r.Email, VatReportConfig.Translator[lang][VatReportConfig.Words.MailSubject], "VAT_" + r.VehicleId + "_" + r.From + "_" + r.To + ".csv", Csv(lines));
                return new RepVatMailReply();
            });
            On<RepVatModRecRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdMeasureObject)) return Refuse(RequestType.RepVatRecMod, ResultCodes.VehicleNotFound);
                lock (ReportsLocker)
                {
                    VatRecDesc desc;
                    if (r.RecDesc.IdDescription == -1)
                    {
                        // A new description; a link of two records replaces their descriptions.
                        d.VatDescriptions.RemoveAll(x => x.Desc.IdDescription != -1 && (x.Desc.IdDescription == r.IdDescOld1 || x.Desc.IdDescription == r.IdDescOld2));
                        desc = r.RecDesc.Clone();
                        desc.IdDescription = d.VatDescriptions.Count == 0 ? 1 : d.VatDescriptions.Max(x => x.Desc.IdDescription) + 1;
                        d.VatDescriptions.Add(new VatDescription { IdVehicle = r.IdMeasureObject, Desc = desc });
                    }
                    else
                    {
                        desc = d.VatDescriptions.Where(x => x.IdVehicle == r.IdMeasureObject).Select(x => x.Desc).FirstOrDefault(x => x.IdDescription == r.RecDesc.IdDescription);
                        if (desc == null) return Refuse(RequestType.RepVatRecMod, ResultCodes.NotExists);
                        if ((r.ModType & FModRecordType.Worker) != 0) desc.IdWorker = r.RecDesc.IdWorker;
                        if ((r.ModType & FModRecordType.Target) != 0) desc.RouteTarget = r.RecDesc.RouteTarget;
                        if ((r.ModType & FModRecordType.Distance) != 0) desc.Distance = r.RecDesc.Distance;
                        if ((r.ModType & FModRecordType.From) != 0) desc.FromDesc = r.RecDesc.FromDesc;
                        if ((r.ModType & FModRecordType.To) != 0) desc.ToDesc = r.RecDesc.ToDesc;
                    }
                    return new RepVatModRecReply { IdDescription = desc.IdDescription };
                }
            });
            On<RepVatDelRecRequest>((r, a) =>
            {
                lock (ReportsLocker)
                    return Written(RequestType.RepVatDelRec, d.VatDescriptions.RemoveAll(x => x.Desc.IdDescription == r.IdDesc && a.Vehicles.Contains(x.IdVehicle)) > 0);
            });
            On<SetVatPeriodRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdMeasureObject)) return Refuse(RequestType.SetVatPeriod, ResultCodes.VehicleNotFound);
                lock (ReportsLocker)
                {
                    VatPeriod p = d.VatPeriods.FirstOrDefault(x => x.IdVehicle == r.IdMeasureObject);
                    if (p == null) d.VatPeriods.Add(p = new VatPeriod { IdVehicle = r.IdMeasureObject });
                    var state = new CounterState { Value = r.Value, Time = r.EppDate };
                    if (r.IsStart) p.Start = state; else p.End = state;
                }
                return new SetVatPeriodReply();
            });

            // Mail
            On<RoutesMailRequest>((r, a) =>
            {
                RoutesRequest q = r.RoutesRequest;
                if (!a.Vehicles.Contains(q.VehicleId)) return Refuse(RequestType.RoutesMail, ResultCodes.VehicleNotFound);
                if (r.Email == "") return Refuse(RequestType.RoutesMail, ResultCodes.DataFail);
                RoutesMail(r.Email, r.Lang, r.VisibleCols, "routes_" + q.VehicleId + ".csv", Routes(x => x.IdVehicle == q.VehicleId, q.From, q.To));
                return new RoutesMailReply();
            });
            On<RoutesPersonMailRequest>((r, a) =>
            {
                RoutesPersonRequest q = r.RoutesPersonRequest;
                if (r.Email == "") return Refuse(RequestType.RoutesPersonMail, ResultCodes.DataFail);
                RoutesMail(r.Email, r.Lang, r.VisibleCols, "routes_person_" + q.IdPerson + ".csv",
                    Routes(x => a.Vehicles.Contains(x.IdVehicle) && (x.IdDriver == q.IdPerson || (q.RFID != 0 && x.RFID == q.RFID)), q.From, q.To));
                return new RoutesPersonMailReply();
            });
            On<SendMailRequest>((r, a) =>
            {
                if (r.Email == "") return Refuse(RequestType.SendMail, ResultCodes.DataFail);
                Mail(r.Email, r.Subject, r.AttachmentName, r.Attachment ?? new byte[0]);
                return new SendMailReply();
            });
            On<SendChartParamsMailRequest>((r, a) =>
            {
                if (r.Email == "") return Refuse(RequestType.SendChartParamsMail, ResultCodes.DataFail);
                Mail(r.Email, r.Subject, "chart.png", r.Chart ?? new byte[0]);
                if (r.Legend != null) Mail(r.Email, r.Subject, "legend.png", r.Legend);
                return new SendChartParamsMailReply();
            });

            // Counters and settings
            On<VehicleCounterRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdVehicle)) return Refuse(RequestType.VehicleCounter, ResultCodes.VehicleNotFound);
                int now = Tools.ToMyCarTime(DateTime.UtcNow);
                double? value = CounterAt(r.IdVehicle, now);
                if (value == null) return Refuse(RequestType.VehicleCounter, ResultCodes.NotExists);
                return new VehicleCounterReply { Counter = new CounterState { Value = value.Value, Time = now } };
            });
            On<CounterSynchRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdVehicle)) return Refuse(RequestType.CounterSynch, ResultCodes.VehicleNotFound);
                lock (ReportsLocker)
                {
                    d.Counters.RemoveAll(x => x.IdVehicle == r.IdVehicle);
                    d.Counters.Add(new VehicleCounter { IdVehicle = r.IdVehicle, Value = r.Counter.Value, Time = r.Counter.Time });
                }
                return new CounterSynchReply();
            });
            On<GlobalCfgReadRequest>((r, a) =>
            {
                lock (ReportsLocker)
                {
                    // A type never saved reads as an empty configuration.
                    GlobalConfig c = d.GlobalConfigs.FirstOrDefault(x => x.IdConfigType == r.GlobalConfigType && x.IdOwner == a.User.IdOwner);
                    return new GlobalCfgReadReply { Config = c != null ? c.Clone() : new GlobalConfig { IdConfigType = r.GlobalConfigType, IdOwner = a.User.IdOwner } };
                }
            });
            On<GlobalCfgSaveRequest>((r, a) =>
            {
                lock (ReportsLocker)
                {
                    GlobalConfig c = r.Config.Clone();
                    c.IdOwner = a.User.IdOwner;
                    GlobalConfig old = d.GlobalConfigs.FirstOrDefault(x => x.IdConfigType == c.IdConfigType && x.IdOwner == c.IdOwner);
                    c.IdGlobalConfig = old != null ? old.IdGlobalConfig : (d.GlobalConfigs.Count == 0 ? 1 : d.GlobalConfigs.Max(x => x.IdGlobalConfig) + 1);
                    d.GlobalConfigs.Remove(old);
                    d.GlobalConfigs.Add(c);
                }
                return new GlobalCfgSaveReply();
            });

            // Geocoding and maps
            On<GeocodeRequest>((r, a) =>
            {
                Place p = d.Places.FirstOrDefault(x => Same(x.City, r.City) && (r.Street == "" || Same(x.Street, r.Street)) && (r.Zip == "" || x.Zip == r.Zip));
                if (p == null) return Refuse(RequestType.Geocode, ResultCodes.NotExists);
                return new GeocodeReply { Latitude = p.Latitude, Longitude = p.Longitude };
            });
            On<DegeocodeRequest>((r, a) =>
            {
                // The nearest place within about 1 km.
                Place p = d.Places.OrderBy(x => Dist2(x, r.Latitude, r.Longitude)).FirstOrDefault();
                if (p == null || Dist2(p, r.Latitude, r.Longitude) > 10000.0 * 10000.0) return Refuse(RequestType.Degeocode, ResultCodes.NotExists);
                return new DegeocodeReply { Address = p.Street + ", " + p.Zip + " " + p.City };
            });
            On<MapImageRequest>((r, a) =>
            {
                if (r.Width <= 0 || r.Height <= 0 || r.Width > MapImageRequest.MaxWith || r.Height > MapImageRequest.MaxHeight)
                    return Refuse(RequestType.MapImage, ResultCodes.DataFail);
                byte[] png = PlaceholderPng(r.Width, r.Height);
                Log("map {0}x{1} at {2},{3} zoom {4}", r.Width, r.Height, r.Latitude, r.Longitude, r.Zoom);
                return new MapImageReply { Map = png, MapSC = Tools.CalcSC(png) };
            });

            // Account and catalogues: registration needs no session.
            Open<CreateAccountRequest>(r =>
            {
                Log("api CreateAccount login={0} device={1}", r.Login, r.SerialNR);
                lock (d.Accounts) // as AddUser, which also adds accounts
                {
                    if (d.Accounts.Any(x => x.User.Login == r.Login)) return new CreateAccountReply { Result = ECreateAccountResult.NotUniqLogin };
                    Device dev = Store.Select(d.Devices, x => x.IdDevice, null).FirstOrDefault(x => x.SerialNR == r.SerialNR);
                    if (dev == null) return Refuse(RequestType.CreateAccount, ResultCodes.RP_DeviceNotExists);
                    var user = new User { IdUser = d.Accounts.Max(x => x.User.IdUser) + 1, Login = r.Login, Name = r.ClientName, UserLevel = EUserRightLevel.ClientAdmin };
                    d.Accounts.Add(new Account { Password = r.Password, User = user, Vehicles = new List<int> { dev.IdMeasureObject } });
                    return new CreateAccountReply { Result = ECreateAccountResult.OK };
                }
            });
            On<VehiclesMarksRequest>((r, a) => new VehiclesMarksReply { Marks = d.VehicleMarks.Select(x => x.Clone()).ToList() });
            On<VehicleModelsRequest>((r, a) => new VehicleModelsReply { Models = d.VehicleModels.Where(x => x.IdMark == r.IdMark).Select(x => x.Clone()).ToList() });

            // e-toll and SENT-GEO
            On<EtollActivationRequest>((r, a) => Switch(RequestType.EtollActivation, a, r.VehicleId, v => v.SendToEtoll = r.Activate));
            On<SentGeoActivationRequest>((r, a) => Switch(RequestType.SentGeoActivation, a, r.VehicleId, v => v.SentgeoActive = r.Activate));

            // Password
            On<PasswordChangeRequest>((r, a) =>
            {
                if (r.Login != a.User.Login || r.OldPsswd != a.Password) return Refuse(RequestType.PasswordChange, ResultCodes.AccessDenied);
                if (r.NewPsswd.Length < PasswordChangeRequest.MinPsswdLength) return Refuse(RequestType.PasswordChange, ResultCodes.USER_TOOSHORTPASS);
                a.Password = r.NewPsswd;
                return new PasswordChangeReply();
            });
        }

        #region Reports
        private List<RouteSegment> Routes(Func<RouteSegment, bool> which, int from, int to)
        {
            return Store.Select(Store.Data.Routes, x => x.IdSegment, null).Where(x => which(x) && x.StartTime >= from && x.StartTime <= to).OrderBy(x => x.StartTime).ToList();
        }

        /// <summary>Each driver's routes in four periods up to now: yesterday, 7, 30 and 90 days.</summary>
        private ClientDriversStats DriversStats(Account a)
        {
            DateTime utc = DateTime.UtcNow;
            int now = Tools.ToMyCarTime(utc), today = Tools.ToMyCarTime(utc.Date);
            var s = new ClientDriversStats { GenerateTime = now };
            Fill(s.Yestarday, a, today - 86400, today - 1);
            Fill(s.Week, a, now - 7 * 86400, now);
            Fill(s.Month, a, now - 30 * 86400, now);
            Fill(s.ThreeMonth, a, now - 90 * 86400, now);
            return s;
        }

        private void Fill(PeriodDriverStat period, Account a, int from, int to)
        {
            period.PeriodFrom = from;
            period.PeriodTo = to;
            foreach (var g in Routes(x => a.Persons.Contains(x.IdDriver), from, to).GroupBy(x => x.IdDriver))
                period.Stats.Add(new DriverStat
                {
                    IdPerson = g.Key, RFID = g.First().RFID, RouteCount = g.Count(), Length = g.Sum(x => x.Length),
                    OverFiftyLimit = g.Sum(x => x.OverFiftyLimit), OverTwentyLimit = g.Sum(x => x.OverTwentyLimit),
                });
        }

        /// <summary>
        /// The odometer at a time: the last reading (or the evidence start) plus the length of the
        /// routes ended between the reading and the time; null when the vehicle has neither.
        /// </summary>
        private double? CounterAt(int idVehicle, int time)
        {
            double value;
            int at;
            lock (ReportsLocker)
            {
                VehicleCounter c = Store.Data.Counters.FirstOrDefault(x => x.IdVehicle == idVehicle);
                VatPeriod p = Store.Data.VatPeriods.FirstOrDefault(x => x.IdVehicle == idVehicle && x.Start != null);
                if (c == null && p == null) return null;
                value = c != null ? c.Value : p.Start.Value;
                at = c != null ? c.Time : p.Start.Time;
            }
            double driven = Store.Select(Store.Data.Routes, x => x.IdSegment, null)
                .Where(x => x.IdVehicle == idVehicle && x.StopTime > Math.Min(at, time) && x.StopTime <= Math.Max(at, time)).Sum(x => (double)x.Length);
            return time >= at ? value + driven : value - driven;
        }

        private ResultCodes VatHeader(Account a, int idVehicle, int from, int to, CounterState startPeriod, CounterState endPeriod, CounterState startEvidence, CounterState endEvidence)
        {
            if (!a.Vehicles.Contains(idVehicle)) return ResultCodes.VehicleNotFound;
            VatPeriod p;
            lock (ReportsLocker) p = Store.Data.VatPeriods.FirstOrDefault(x => x.IdVehicle == idVehicle && x.Start != null);
            if (p == null) return ResultCodes.NoEvidencePeriod;
            startPeriod.Time = from;
            startPeriod.Value = CounterAt(idVehicle, from).Value;
            endPeriod.Time = to;
            endPeriod.Value = CounterAt(idVehicle, to).Value;
            startEvidence.Time = p.Start.Time;
            startEvidence.Value = p.Start.Value;
            if (p.End != null)
            {
                endEvidence.Time = p.End.Time;
                endEvidence.Value = p.End.Value;
            }
            return ResultCodes.Ok;
        }

        /// <summary>The vehicle's routes as log records; routes a description covers give its one record instead.</summary>
        private List<RepVatRecord> VatRecords(int idVehicle, int from, int to)
        {
            List<VatRecDesc> descs;
            lock (ReportsLocker) descs = Store.Data.VatDescriptions.Where(x => x.IdVehicle == idVehicle).Select(x => x.Desc.Clone()).ToList();
            var records = new List<RepVatRecord>();
            foreach (RouteSegment s in Routes(x => x.IdVehicle == idVehicle, from, to))
                if (!descs.Any(x => x.StartTime <= s.StartTime && s.StartTime <= x.StopTime))
                    records.Add(new RepVatRecord
                    {
                        IdEvent = s.IdSegment, IdWorker = s.IdDriver, RouteStart = s.StartTime, RouteStop = s.StopTime,
                        RouteFrom = s.AddressStart, RouteTo = s.AddressStop, Distance = s.Length,
                        LatitudeStart = s.LatitudeStart, LongitudeStart = s.LongitudeStart, LatitudeStop = s.LatitudeStop, LongitudeStop = s.LongitudeStop,
                        Odometer = CounterAt(idVehicle, s.StopTime) ?? 0,
                    });
            foreach (VatRecDesc x in descs.Where(x => x.StartTime >= from && x.StartTime <= to))
                records.Add(new RepVatRecord
                {
                    IdEventDesc = x.IdDescription, IdWorker = x.IdWorker, RouteStart = x.StartTime, RouteStop = x.StopTime,
                    RouteTarget = x.RouteTarget, RouteFrom = x.FromDesc, RouteTo = x.ToDesc, Distance = x.Distance,
                    Odometer = CounterAt(idVehicle, x.StopTime) ?? 0,
                });
            return records.OrderBy(x => x.RouteStart).ToList();
        }
        #endregion

        #region Mail, maps, switches
        private void Mail(string to, string subject, string attachmentName, byte[] attachment)
        {
            var m = new SentMail { To = to, Subject = subject, AttachmentName = attachmentName ?? "", AttachmentSize = attachment.Length };
            lock (Mails) Mails.Add(m);
            Log("mail to={0} subject=\"{1}\" attachment={2} ({3} bytes)", m.To, m.Subject, m.AttachmentName, m.AttachmentSize);
        }

        private void RoutesMail(string email, string lang, List<int> visibleCols, string attachmentName, List<RouteSegment> routes)
        {
            if (!RoutesPersonReportCfg.Translator.ContainsKey(lang)) lang = "PL";
            List<RoutesPersonReportCfg.Columns> cols = visibleCols.Count > 0 ? visibleCols.Cast<RoutesPersonReportCfg.Columns>().ToList()
                : Enum.GetValues(typeof(RoutesPersonReportCfg.Columns)).Cast<RoutesPersonReportCfg.Columns>().ToList();
            List<Vehicle> vehicles = Store.Select(Store.Data.Vehicles, x => x.IdMeasureObject, null);
            List<Person> persons = Store.Select(Store.Data.Persons, x => x.IdPerson, null);
            var lines = new List<List<string>> { cols.Select(c => RoutesPersonReportCfg.Names[lang][c]).ToList() };
            foreach (RouteSegment s in routes)
                lines.Add(RoutesPersonReportCfg.GetColumnsVaues(cols, s, vehicles.Where(v => v.IdMeasureObject == s.IdVehicle).Select(v => v.UniqName).FirstOrDefault() ?? "",
                    persons.FirstOrDefault(p => p.IdPerson == s.IdDriver)));
            Mail(email, RoutesPersonReportCfg.Translator[lang][RoutesPersonReportCfg.Words.MailSubject], attachmentName, Csv(lines));
        }

        private static byte[] Csv(List<List<string>> lines)
        {
            return Encoding.UTF8.GetBytes(string.Join("\r\n", lines.Select(l => string.Join(";", l.Select(v => "\"" + (v ?? "").Replace("\"", "\"\"") + "\"")))));
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static double Dist2(Place p, int latitude, int longitude)
        {
            double dLat = p.Latitude - latitude, dLon = p.Longitude - longitude;
            return dLat * dLat + dLon * dLon;
        }

        private static byte[] PlaceholderPng(int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.LightGray);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>Sets a vehicle's switch (a card file change of the vehicle).</summary>
        private GaltavanReply Switch(RequestType type, Account a, int idVehicle, Action<Vehicle> set)
        {
            Vehicle v = FindVehicle(idVehicle);
            if (v == null || !a.Vehicles.Contains(idVehicle)) return Refuse(type, ResultCodes.VehicleNotFound);
            set(v);
            return Written(type, Store.Mod(Store.Data.Vehicles, x => x.IdMeasureObject, CardFiles.Vehicle, v));
        }
        #endregion
    }
}
