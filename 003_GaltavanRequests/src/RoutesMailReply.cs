/*
 * The RoutesMail reply adds no fields. Its Serialize and Deserialize overrides only call the base
 * versions, so the stream holds just the base reply header, and Clone copies only ResultCode.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesMailReply : GaltavanReply
    {
        public RoutesMailReply() : base(RequestType.RoutesMail, ResultCodes.Ok){}
        public RoutesMailReply(ResultCodes code) : base(RequestType.RoutesMail, code){}
        public RoutesMailReply Clone()
        {
            RoutesMailReply rep = new RoutesMailReply(ResultCode);
            return rep;
        }
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
        }

    }
}
