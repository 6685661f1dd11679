using Quest.Toad.Db;

namespace Quest.Toad.Util
{
	/// <summary>
	/// A document that takes and gives SQL text (the SQL editor, the query builder), on its
	/// connection and database.
	/// </summary>
	public interface ISqlDocument
	{
		IConnection Connection { get; }

		string SelectedDatabase { get; set; }

		/// <summary>Inserts the SQL at the cursor.</summary>
		bool ReceiveSql(string sql);

		/// <summary>Inserts the SQL and puts the cursor at the start of the document.</summary>
		bool ReceiveSqlResetCursor(string sql);

		/// <summary>The document's SQL.</summary>
		string SendSql();

		IConnection SetConnection(IConnection connection);
	}
}
