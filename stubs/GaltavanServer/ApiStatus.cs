// Stand-in for the fleet server (see GaltavanServer.cs): the status group of its binary API -
// start/stop alarm, routes of a vehicle or a driver (complete and still driven), parameter
// values, speed limits and the vehicles active in a period, answered from the data file and
// filtered by the request's vehicle, person and period and by what the login may see.
using System;
using System.Collections.Generic;
using System.Linq;

using DataObjects;
using Galtavan.Requests;

namespace GaltavanServer
{
    public partial class GaltavanServer
    {
        partial void RegisterStatusApi()
        {
            ServerData d = Store.Data;

            // State Unknown only asks; any other state is set. The reply carries the state now.
            On<StartStopNotifyRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdVehicle)) return Refuse(RequestType.StartStopNotify, ResultCodes.VehicleNotFound);
                lock (d.StartStopNotify)
                {
                    if (r.State != StartStopNotifyState.Unknown) d.StartStopNotify[r.IdVehicle] = r.State;
                    StartStopNotifyState state;
                    return new StartStopNotifyReply { ActualState = d.StartStopNotify.TryGetValue(r.IdVehicle, out state) ? state : StartStopNotifyState.Disabled };
                }
            });

            On<RoutesRequest>((r, a) => !a.Vehicles.Contains(r.VehicleId) ? Refuse(RequestType.Routes, ResultCodes.VehicleNotFound)
                : new RoutesReply { Segments = InPeriod(d.Routes, s => s.IdVehicle == r.VehicleId, r.From, r.To) });
            On<RoutesNotCompleteRequest>((r, a) => !a.Vehicles.Contains(r.VehicleId) ? Refuse(RequestType.RoutesNC, ResultCodes.VehicleNotFound)
                : new RoutesReply { Type = RequestType.RoutesNC, Segments = InPeriod(d.OpenRoutes, s => s.IdVehicle == r.VehicleId, r.From, r.To) });

            // A driver's routes by person (one the login may see) or, with no person, by RFID card;
            // only on the login's vehicles.
            On<RoutesPersonRequest>((r, a) => r.IdPerson > 0 && !a.Persons.Contains(r.IdPerson) ? Refuse(RequestType.RoutesPerson, ResultCodes.NoPrivilage)
                : new RoutesPersonReply { Segments = InPeriod(d.Routes, s => DrivenBy(s, a, r.IdPerson, r.RFID), r.From, r.To) });
            On<RoutesPersonNotCompleteRequest>((r, a) => r.IdPerson > 0 && !a.Persons.Contains(r.IdPerson) ? Refuse(RequestType.RoutesPersonNC, ResultCodes.NoPrivilage)
                : new RoutesPersonReply { Type = RequestType.RoutesPersonNC, Segments = InPeriod(d.OpenRoutes, s => DrivenBy(s, a, r.IdPerson, r.RFID), r.From, r.To) });

            // The login's vehicles with a route starting in the period.
            On<ActiveCarsRequest>((r, a) => new ActiveCarsReply
            {
                IdRequest = r.IdRequest,
                Vehicles = a.Vehicles.Where(v => d.Routes.Concat(d.OpenRoutes).Any(s => s.IdVehicle == v && s.StartTime >= r.From && s.StartTime <= r.To)).ToList(),
            });

            On<SpeedLimitsRequest>((r, a) => !a.Vehicles.Contains(r.IdVehicle) ? Refuse(RequestType.SpeedLimits, ResultCodes.VehicleNotFound)
                : new SpeedLimitsReply { Limits = d.SpeedLimits.Where(l => l.IdVehicle == r.IdVehicle && l.Start >= r.From && l.Start <= r.To).OrderBy(l => l.Start).Select(l => l.Clone()).ToList() });

            // Values of the vehicle's asked parameters (all of them when none is asked) at each
            // recorded time in the period: the first time is absolute, the later ones are offsets
            // from it; a parameter with no value at a time keeps its previous one.
            On<ParamsValuesRequest>((r, a) =>
            {
                if (!a.Vehicles.Contains(r.IdVehicle)) return Refuse(RequestType.ParamsValues, ResultCodes.VehicleNotFound);
                List<int> ids = d.Parameters.Where(p => p.IdVehicle == r.IdVehicle && (r.IdParams.Count == 0 || r.IdParams.Contains(p.IdParam))).Select(p => p.IdParam).ToList();
                List<ParamValue> samples = d.ParamValues.Where(v => ids.Contains(v.IdParam) && v.Time >= r.From && v.Time <= r.To).ToList();
                List<int> times = samples.Select(v => v.Time).Distinct().OrderBy(t => t).ToList();
                var reply = new ParamsValuesReply();
                reply.Times = times.Select((t, i) => i == 0 ? t : t - times[0]).ToList();
                foreach (int id in ids)
                {
                    var values = new IntValuesOfParam(id);
                    int last = 0;
                    foreach (int t in times)
                    {
                        ParamValue v = samples.FirstOrDefault(x => x.IdParam == id && x.Time == t);
                        if (v != null) last = (int)v.Value;
                        values.Values.Add(last);
                    }
                    reply.Values.Add(values);
                }
                return reply;
            });
        }

        /// <summary>Copies of the segments that pass the filter and start within From..To, by start time.</summary>
        private static List<RouteSegment> InPeriod(List<RouteSegment> segments, Func<RouteSegment, bool> filter, int from, int to)
        {
            return segments.Where(s => filter(s) && s.StartTime >= from && s.StartTime <= to).OrderBy(s => s.StartTime).Select(s => s.Clone()).ToList();
        }

        private static bool DrivenBy(RouteSegment s, Account a, int idPerson, long rfid)
        {
            return a.Vehicles.Contains(s.IdVehicle) && (idPerson > 0 ? s.IdDriver == idPerson : s.RFID == rfid);
        }
    }
}
