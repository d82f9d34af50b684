/*
 * The DriversStats request declares no fields of its own, so Clone only needs to copy SessionID.
 */
using DataObjects;

namespace Galtavan.Requests
{
    public class DriversStatsRequest : GaltavanRequest
    {
        public DriversStatsRequest() : base(RequestType.DriversStats) { }
        public DriversStatsRequest Clone()
        {
            DriversStatsRequest req = new DriversStatsRequest();
            req.SessionID = SessionID ;
            return req;
        }
    }
}
