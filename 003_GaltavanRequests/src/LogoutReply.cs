/*
 * Logout answer that carries only the shared reply header. Clone keeps the result code, and the
 * constructor sets the type.
 */
namespace Galtavan.Requests
{
	public class LogoutReply : GaltavanReply
	{
		public LogoutReply():base(RequestType.Logout, ResultCodes.Ok)
		{
		}

		public LogoutReply(ResultCodes code):base(RequestType.Logout, code)
		{
		}

		public LogoutReply Clone()
		{
			return new LogoutReply(this.ResultCode);
		}
	}
}
