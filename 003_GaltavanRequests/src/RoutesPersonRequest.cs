/*
 * Asks for one person's routes between From and To, keyed by RFID and IdPerson. The body after the
 * base header is From, To, RFID and IdPerson, which is 4 + 4 + 8 + 4 = 20 bytes.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesPersonRequest : GaltavanRequest
    {
        /// <summary>
        /// A limit of 14 that callers can compare a request range against. This class stores From
        /// and To as given and checks nothing.
        /// </summary>
        public const int MaxDaysRange = 14;
        public RoutesPersonRequest() : base(RequestType.RoutesPerson) { }
        public RoutesPersonRequest Clone()
        {
            RoutesPersonRequest req = new RoutesPersonRequest();
            req.SessionID = SessionID;
            req.From = From;
            req.To = To;
            req.RFID = RFID;
            req.IdPerson = IdPerson;
            return req;
        }
        public int From;
        public int To;
        public long RFID;
        public int IdPerson;
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            bw.Write(RFID);
            bw.Write(IdPerson) ;
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            From = br.ReadInt32();
            To = br.ReadInt32();
            RFID = br.ReadInt64();
            IdPerson = br.ReadInt32();
        }
    }
}
