/*
 * Reply to a mail-with-attachment request that holds only the request type and a result code; its
 * wire form is the base reply's.
 */
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Posle datoteko po elektronski pošti navedenim naslovom
    /// </summary>
    public class SendMailReply : GaltavanReply
    {
        #region LIFECIKLUS

        public SendMailReply() : base(RequestType.SendMail, ResultCodes.Ok)
        {
        }

        public SendMailReply(ResultCodes code) : base(RequestType.SendMail, code)
        {
        }

        public SendMailReply Clone()
        {
            return new SendMailReply(ResultCode);
        }

        #endregion
    }
}
