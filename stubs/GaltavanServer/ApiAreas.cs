// Part of the fleet server's stand-in (see GaltavanServer.cs): the area, trigger and alarm requests
// not served there: area entries, trigger notify flag, alarm lists, marking an alarm read and an
// alarm's parameters, answered from the data file.
using System.Collections.Generic;
using System.Linq;

using DataObjects;
using Galtavan.Requests;
using Torlafen.DataTypes;

namespace GaltavanServer
{
    public partial class GaltavanServer
    {
        /// <summary>An alarm's list: entering an area goes to Area, other alarms to Alerts; there are no notices.</summary>
        private static AlarmUserType ListOf(AlarmObj alarm)
        {
            return alarm.Type == TriggerType.alertEntryArea ? AlarmUserType.Area : AlarmUserType.Alerts;
        }

        partial void RegisterAreasApi()
        {
            ServerData d = Store.Data;

            // A route ending inside the area (the project's AreaTester) within From..To is an entry.
            On<AreaEntersRequest>((r, a) =>
            {
                Area area = Store.Select(d.Areas, x => x.IdArea, new List<int> { r.IdArea }).FirstOrDefault();
                if (area == null) return Refuse(RequestType.AreaEnters, ResultCodes.NotExists);
                return new AreaEntersReply
                {
                    AreaEnters = Store.Select(d.Routes, x => x.IdSegment, null)
                        .Where(s => a.Vehicles.Contains(s.IdVehicle) && s.StopTime >= r.From && s.StopTime <= r.To
                            && AreaTester.InArea(area, s.LatitudeStop, s.LongitudeStop))
                        .Select(s => new AreaEnter { IdVehicle = s.IdVehicle, IdPerson = s.IdDriver, RFID = s.RFID, RouteEnd = s.StopTime })
                        .ToList()
                };
            });

            On<ChangeTriggerNotifyRequest>((r, a) =>
            {
                Trigger t = Store.Select(Store.Triggers, x => x.IdTrigger, new List<int> { r.IdTrigger }).FirstOrDefault(x => x.IdPerson == a.User.IdPerson);
                if (t == null) return Refuse(RequestType.ChangeTriggerNotify, ResultCodes.UnknownTrigger);
                t = t.Clone();
                t.Notify = r.Notify;
                return Written(RequestType.ChangeTriggerNotify, Store.Mod(Store.Triggers, x => x.IdTrigger, CardFiles.Triggers, t));
            });

            // Alarms detected after TimeFrom (ms since 2000-01-01), of the list asked for.
            On<AlarmsListRequest>((r, a) => new AlarmsListReply
            {
                Alarms = Store.Select(d.Alarms, x => x.ID, null).Where(x => ListOf(x) == r.ListType && x.DetectTime > r.TimeFrom).Select(x => x.Clone()).ToList()
            });

            On<AlarmReadedRequest>((r, a) =>
            {
                AlarmObj alarm = Store.Select(d.Alarms, x => x.ID, new List<int> { r.IdAlarm }).FirstOrDefault();
                if (alarm == null) return Refuse(RequestType.AlarmReaded, ResultCodes.NotExists);
                alarm.Readed = true;
                return new AlarmReadedReply();
            });

            On<AlarmParamsRequest>((r, a) =>
            {
                if (!d.Alarms.Any(x => x.ID == r.IdAlarm)) return Refuse(RequestType.AlarmParams, ResultCodes.NotExists);
                List<AlarmParam> values;
                d.AlarmParams.TryGetValue(r.IdAlarm, out values);
                return new AlarmParamsReply { Params = values ?? new List<AlarmParam>() };
            });
        }
    }
}
