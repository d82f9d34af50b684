/*
 * Logout request with no body beyond the shared request header. Clone copies only SessionID.
 */
namespace Galtavan.Requests
{
	public class LogoutRequest : GaltavanRequest
	{
		public LogoutRequest():base(RequestType.Logout)
		{

		}
		public LogoutRequest Clone()
		{
			LogoutRequest req = new LogoutRequest();
			req.SessionID = this.SessionID;
			return req;
		}
	}
}
