/*
 * Asks for RoutesNC data for one VehicleId between From and To, and it can be built straight from
 * a RoutesRequest. Its body after the base header is three 4-byte ints, 12 bytes in all.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    public class RoutesNotCompleteRequest : GaltavanRequest
    {
        public RoutesNotCompleteRequest() : base(RequestType.RoutesNC) { }
        /// <summary>
        /// Copies SessionID, From, To and VehicleId from r so that this request targets the same
        /// vehicle and range. r must not be null, because the first field access would throw.
        /// </summary>
        public RoutesNotCompleteRequest(RoutesRequest r) : base(RequestType.RoutesNC) 
        {
            SessionID = r.SessionID;
            From = r.From;
            To = r.To;
            VehicleId = r.VehicleId;
        }
        public RoutesNotCompleteRequest Clone()
        {
            RoutesNotCompleteRequest req = new RoutesNotCompleteRequest();
            req.SessionID = SessionID;
            req.From = From;
            req.To = To;
            req.VehicleId = VehicleId;
            return req;
        }
        public int From;
        public int To;
        public int VehicleId;
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            bw.Write(VehicleId);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            From = br.ReadInt32();
            To = br.ReadInt32();
            VehicleId = br.ReadInt32();
        }
    }
}
