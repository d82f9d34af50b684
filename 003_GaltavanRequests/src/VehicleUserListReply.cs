namespace Galtavan.Requests
{
	/// <summary>
	/// Ids of the records the logged user may see.
	/// </summary>
	public class VehicleUserListReply : IdsListReply
	{
		public VehicleUserListReply():base(RequestType.VehicleUserList)
		{
		}
	}
}
