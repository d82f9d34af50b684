/*
 * The RepVatMail reply carries only its result code. It therefore inherits Serialize and
 * Deserialize from GaltavanReply, and Clone copies just ResultCode.
 */
namespace Galtavan.Requests
{
    public class RepVatMailReply : GaltavanReply
    {
        public RepVatMailReply() : base(RequestType.RepVatMail, ResultCodes.Ok){}
        public RepVatMailReply(ResultCodes code) : base(RequestType.RepVatMail, code){}
        public RepVatMailReply Clone()
        {
            RepVatMailReply rep = new RepVatMailReply(ResultCode);
            return rep;
        }

    }
}
