/*
 * Asks for a RepVatMail report for one VehicleId between From and To, sent to Email in language
 * Lang. The fields follow the base header in a fixed order, and Deserialize reads them in the same
 * order.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RepVatMailRequest : GaltavanRequest
    {
        public RepVatMailRequest() : base(RequestType.RepVatMail) { }
        public RepVatMailRequest Clone()
        {
            RepVatMailRequest req = new RepVatMailRequest();
            req.SessionID = SessionID;
            req.From = From;
            req.To = To;
            req.VehicleId = VehicleId;
            req.Email = Email;
            req.Lang = Lang;
            return req;
        }
        public int From;
        public int To;
        public int VehicleId;
        public string Email = "";
        public string Lang = "PL" ;

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            bw.Write(VehicleId);
            // BinaryWriter length-prefixes each string, which lets ReadString find where Email
            // ends and Lang begins.
            bw.Write(Email);
            bw.Write(Lang);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            // Reads three 4-byte ints and then the two strings, in the order Serialize wrote them.
            From = br.ReadInt32();
            To = br.ReadInt32();
            VehicleId = br.ReadInt32();
            Email = br.ReadString();
            Lang = br.ReadString();
        }
    }
}
