/*
 * Asks for the routes of one VehicleId between From and To. The body after the base header is
 * three 4-byte ints, written and read in the same order.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesRequest : GaltavanRequest
    {
        /// <summary>
        /// A limit of 7 that callers can check a range against. This class stores From and To
        /// unchecked.
        /// </summary>
        public const int MaxDaysRange = 7;
        public RoutesRequest() : base(RequestType.Routes) { }
        public RoutesRequest Clone()
        {
            RoutesRequest req = new RoutesRequest();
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
