namespace Torlafen.Cache
{
  using System.Data.SqlClient;

  using Torlafen.DataTypes;

  /// <summary>
  /// A cache that is told which records changed and reloads only those on the next refresh.
  /// </summary>
  public interface IMsgCache
  {
    void AddMessage(int index, ModTypes modyfi);
  }

  /// <summary>
  /// A cache that reads from MS SQL and can be handed a new connection.
  /// </summary>
  public interface IUseMsSql
  {
    void SetConnection(SqlConnection connection);
  }
}
