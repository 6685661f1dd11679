/*
 * Holds SQL text that can be read and replaced, plus the connection it was created for.
 */
namespace Quest.Toad.Db {
  public class DynamicSqlArgs {
    private string sql;
    public readonly IConnection Connection;

    public string Sql {
      get { return sql; }
      set { sql = value; }
    }

    internal DynamicSqlArgs(IConnection connection) {
      this.Connection = connection;
    }
  }
}
