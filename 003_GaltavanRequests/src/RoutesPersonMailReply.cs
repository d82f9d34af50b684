/*
 * The RoutesPersonMail reply holds only its result code. Its Serialize and Deserialize overrides
 * only call the base class, so the stream carries the base reply header and nothing more, and
 * Clone keeps ResultCode alone.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RoutesPersonMailReply : GaltavanReply
    {
        public RoutesPersonMailReply() : base(RequestType.RoutesPersonMail, ResultCodes.Ok){}
        public RoutesPersonMailReply(ResultCodes code) : base(RequestType.RoutesPersonMail, code){}
        public RoutesPersonMailReply Clone()
        {
            RoutesPersonMailReply rep = new RoutesPersonMailReply(ResultCode);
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
