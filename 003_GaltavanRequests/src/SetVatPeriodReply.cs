/*
 * The SetVatPeriod reply carries only a result code. Its overrides just call the base Serialize
 * and Deserialize, so nothing follows the base reply header, and Clone copies ResultCode.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class SetVatPeriodReply : GaltavanReply
    {
        public SetVatPeriodReply() : base(RequestType.SetVatPeriod, ResultCodes.Ok){}
        public SetVatPeriodReply(ResultCodes code) : base(RequestType.SetVatPeriod, code){}
        public SetVatPeriodReply Clone()
        {
            SetVatPeriodReply rep = new SetVatPeriodReply(ResultCode);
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
