/*
 * Asks for active cars between From and To, tagged with IdRequest. Serialize writes the base
 * header and then From, To and IdRequest, and Deserialize reads them back in that same order.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class ActiveCarsRequest : GaltavanRequest
    {
        public ActiveCarsRequest() : base(RequestType.GetActiveCars) { }
        public ActiveCarsRequest Clone()
        {
            ActiveCarsRequest r = new ActiveCarsRequest();
            r.SessionID = SessionID;
            r.From = From;
            r.To = To;
            r.IdRequest = IdRequest;
            return r;
        }
        public int From;
        public int To;
        public long IdRequest;
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            bw.Write(IdRequest);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            // After the header the body is 4 + 4 + 8 = 16 bytes, and reordering these reads would
            // shift every later field.
            From = br.ReadInt32();
            To = br.ReadInt32();
            IdRequest = br.ReadInt64();
        }
    }
}
