namespace Galtavan.Requests
{
	/// <summary>
	/// Ids of the records the logged user may see.
	/// </summary>
	public class UserOrgUnitsReply : IdsListReply
	{
		public UserOrgUnitsReply():base(RequestType.UserOrgUnits)
		{
		}
	}
}
