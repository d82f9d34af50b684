/*
 * Wraps a full RoutesRequest with mailing details: Email, Lang and the column indices in
 * VisibleCols. Serialize writes the outer header, then the embedded request with its own header,
 * then the two strings and the count-prefixed column list, and Deserialize reads them back in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesMailRequest : GaltavanRequest
    {
        public RoutesRequest RoutesRequest = new RoutesRequest();
        public string Email = "";
        public string Lang = "PL";
        public List<int> VisibleCols = new List<int>();
        public RoutesMailRequest() : base(RequestType.RoutesMail) { }
        public RoutesMailRequest Clone()
        {
            RoutesMailRequest r = new RoutesMailRequest();
            r.SessionID = SessionID;
            // RoutesRequest.Clone gives the copy its own request object with the same SessionID,
            // From, To and VehicleId.
            r.RoutesRequest = RoutesRequest.Clone();
            r.Email = Email;
            r.Lang = Lang;
            foreach(int c in VisibleCols)
                r.VisibleCols.Add(c);
            return r;
        }
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            RoutesRequest.Serialize(bw);
            bw.Write(Email);
            bw.Write(Lang);
            bw.Write(VisibleCols.Count);
            for (int i = 0; i < VisibleCols.Count; i++)
                bw.Write(VisibleCols[i]);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            RoutesRequest.Deserialize(br);
            Email = br.ReadString();
            Lang = br.ReadString();
            // Appends to VisibleCols. For columns [2, 5] the tail is a count of 2 followed by 2
            // and 5, which is 12 bytes.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
                VisibleCols.Add(br.ReadInt32());
        }
    }
}
