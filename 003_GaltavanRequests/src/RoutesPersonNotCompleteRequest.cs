/*
 * Asks for RoutesPersonNC data for one person between From and To, identified by IdPerson and
 * RFID. It can be built from a RoutesPersonRequest, and it copies that request's fields one by
 * one.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    public class RoutesPersonNotCompleteRequest : GaltavanRequest
    {
        public RoutesPersonNotCompleteRequest() : base(RequestType.RoutesPersonNC) { }
        /// <summary>
        /// Takes SessionID, From, To, IdPerson and RFID from r. r must not be null, because the
        /// first field access would throw.
        /// </summary>
        public RoutesPersonNotCompleteRequest(RoutesPersonRequest r) : base(RequestType.RoutesPersonNC) 
        {
            SessionID = r.SessionID;
            From = r.From;
            To = r.To;
            IdPerson = r.IdPerson ;
            RFID = r.RFID;
        }
        public RoutesPersonNotCompleteRequest Clone()
        {
            RoutesPersonNotCompleteRequest req = new RoutesPersonNotCompleteRequest();
            req.SessionID = SessionID;
            req.From = From;
            req.To = To;
            req.IdPerson = IdPerson ;
            req.RFID = RFID ;
            return req;
        }
        public int From;
        public int To;
        public int IdPerson;
        public long RFID ;
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            // IdPerson is written before RFID here, the reverse of RoutesPersonRequest. The body
            // is therefore 4 + 4 + 4 + 8 = 20 bytes, in this order.
            bw.Write(IdPerson) ;
            bw.Write(RFID);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            From = br.ReadInt32();
            To = br.ReadInt32();
            IdPerson = br.ReadInt32() ;
            RFID = br.ReadInt64();
        }
    }
}
