namespace Galtavan.Requests
{
	/// <summary>
	/// An empty IDs list asks for every record; otherwise only the records with these ids.
	/// </summary>
	public class AreasListRequest : IdsListRequest
	{
		public AreasListRequest():base(RequestType.AreasList)
		{
		}
	}
}
