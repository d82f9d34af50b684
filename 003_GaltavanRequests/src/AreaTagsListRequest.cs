namespace Galtavan.Requests
{
	/// <summary>
	/// An empty IDs list asks for every record; otherwise only the records with these ids.
	/// </summary>
	public class AreaTagsListRequest : IdsListRequest
	{
		public AreaTagsListRequest():base(RequestType.AreaTagsList)
		{
		}
	}
}
