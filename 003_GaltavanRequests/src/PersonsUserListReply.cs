namespace Galtavan.Requests
{
	/// <summary>
	/// Ids of the records the logged user may see.
	/// </summary>
	public class PersonsUserListReply : IdsListReply
	{
		public PersonsUserListReply():base(RequestType.PersonsUserList)
		{
		}
	}
}
