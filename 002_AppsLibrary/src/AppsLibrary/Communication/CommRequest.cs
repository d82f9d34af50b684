/*
 * Request whose stored request and reply objects are exposed as GaltavanRequest and GaltavanReply;
 * it starts in the Processing state.
 */
using Galtavan.Requests;

namespace AppsLibrary.Communication
{
    public class CommRequest : Request
    {
        public GaltavanRequest ARequest { get { return (GaltavanRequest)MRequestObj; } }
        public GaltavanReply AReply { get { return (GaltavanReply)MReplyObj; } }
        public CommRequest(GaltavanRequest aRequest, DResultFn resultFN, int timeoutSec)
            : base(aRequest, resultFN, timeoutSec)
        {
            MRProgress = ReqProgress.Processing;
        }
    }
}
