/*
 * Requests vehicle statuses with no body beyond the shared header; Clone copies only SessionID.
 */
namespace Galtavan.Requests
{
	public class VehiclesStatusRequest : GaltavanRequest
	{
		public VehiclesStatusRequest():base(RequestType.VehiclesStatus)
		{
		}

		public VehiclesStatusRequest Clone()
		{
			VehiclesStatusRequest rep = new VehiclesStatusRequest();
			rep.SessionID  = this.SessionID;
			return rep;
		}
	}
}
