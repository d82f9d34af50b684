/*
 * Does for a person what RoutesMailRequest does for a vehicle: it wraps a RoutesPersonRequest with
 * Email, Lang and the VisibleCols column list. The embedded request writes its own header and
 * fields between the outer header and the mail fields, and Deserialize must read them in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesPersonMailRequest : GaltavanRequest
    {
        public RoutesPersonRequest RoutesPersonRequest = new RoutesPersonRequest();
        public string Email = "";
        public string Lang = "PL";
        public List<int> VisibleCols = new List<int>();
        public RoutesPersonMailRequest() : base(RequestType.RoutesPersonMail) { }
        public RoutesPersonMailRequest Clone()
        {
            RoutesPersonMailRequest r = new RoutesPersonMailRequest();
            r.SessionID = SessionID;
            // Copies the inner request through RoutesPersonRequest.Clone, which carries over
            // SessionID, From, To, RFID and IdPerson.
            r.RoutesPersonRequest = RoutesPersonRequest.Clone();
            r.Email = Email;
            r.Lang = Lang;
            foreach (int c in VisibleCols)
                r.VisibleCols.Add(c);
            return r;
        }
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            RoutesPersonRequest.Serialize(bw);
            bw.Write(Email);
            bw.Write(Lang);
            bw.Write(VisibleCols.Count);
            for (int i = 0; i < VisibleCols.Count; i++)
                bw.Write(VisibleCols[i]);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            RoutesPersonRequest.Deserialize(br);
            Email = br.ReadString();
            Lang = br.ReadString();
            // Reads the count and then that many ints, appending them to VisibleCols. A count of 0
            // leaves the list unchanged.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
                VisibleCols.Add(br.ReadInt32());
        }
    }
}
