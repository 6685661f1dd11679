using System.Collections.Generic;
using System.Data;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// A query to export, as a trl of type QUERY: its schema is the schema the query runs in
	/// and its object the SQL, whose text is also the trl's name.
	/// </summary>
	public class QueryTrl : BaseTrl
	{
		private readonly List<IDataParameter> parameters;
		private readonly string schemaUsed;

		public QueryTrl(string schema, string sql, IConnection connection)
			: this(schema, sql, null, connection)
		{
		}

		public QueryTrl(string schema, string sql, List<IDataParameter> parameters, IConnection connection)
			: base(Location(schema, sql, connection), connection)
		{
			this.parameters = parameters;
			schemaUsed = schema;
			Name = sql;
		}

		private static string Location(string schema, string sql, IConnection connection)
		{
			TrlParser parser = connection != null ? new TrlParser(connection.TypeTrl) : new TrlParser();
			parser.Type = "QUERY";
			parser.Schema = schema;
			parser.DatabaseObject = sql;
			return parser.Trl;
		}

		/// <summary>The query's bind parameters.</summary>
		public List<IDataParameter> Parameters
		{
			get { return parameters; }
		}

		/// <summary>The schema the query is run in; empty for the connection's current one.</summary>
		public string SchemaUsed
		{
			get { return schemaUsed; }
		}

		/// <summary>The object whose data the query reads, when it reads one.</summary>
		public ITrl OriginatingTrl { get; set; }

		/// <summary>The query joins data of several connections.</summary>
		public bool IsXQuery { get; set; }
	}
}
