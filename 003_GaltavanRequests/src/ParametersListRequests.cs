/*
 * Requests the parameter list; it has no body beyond the shared request header.
 */
namespace Galtavan.Requests
{
	public class ParametersListRequests : GaltavanRequest
	{
		public ParametersListRequests():base(RequestType.ParametersList)
		{
		}
	}
}
