/*
 * Reply to a chart mail request that carries only the request type and a result code; it has no
 * serialization override of its own, so its wire form is whatever the base reply writes.
 */
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Posle grafikon planetive
    /// </summary>
    public class SendChartParamsMailReply : GaltavanReply
    {
        #region LIFECIKLUS

        public SendChartParamsMailReply() : base(RequestType.SendChartParamsMail, ResultCodes.Ok)
        {
        }

        public SendChartParamsMailReply(ResultCodes code) : base(RequestType.SendChartParamsMail, code)
        {
        }

        public SendChartParamsMailReply Clone()
        {
            return new SendChartParamsMailReply(ResultCode);
        }

        #endregion
    }
}
