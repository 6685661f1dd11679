/*
 * Declares one shared Sql key for each common database operation. Every key is built from the
 * declaring type, a name equal to its field name, and a description of what the statement does.
 * Descriptions mention {0} where the provider's text takes a formatted argument, such as a schema
 * name, a query or a table name.
 */
using System;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Statements every provider offers under one name; each provider adds its own text for its
	/// database and versions (Sql.Add), and callers take the one fitting their connection.
	/// </summary>
	public static class CommonSql
	{
		/// <summary>
		/// {0} receives the database or schema name to switch to.
		/// </summary>
		public static readonly Sql ChangeCurrentDatabase = new Sql(typeof(CommonSql), "ChangeCurrentDatabase", "Make a database (schema) the current one; {0} is its name");
		/// <summary>
		/// {0} receives the whole query whose rows are counted.
		/// </summary>
		public static readonly Sql QueryRowCount = new Sql(typeof(CommonSql), "QueryRowCount", "Count the rows of a query; {0} is the query");
		public static readonly Sql TableRowCount = new Sql(typeof(CommonSql), "TableRowCount", "Count the rows of a table");
		public static readonly Sql SelectTableData = new Sql(typeof(CommonSql), "SelectTableData", "Select the data of a table");
		/// <summary>
		/// Limited variant of SelectTableData that reads only the first rows instead of the whole
		/// table.
		/// </summary>
		public static readonly Sql SelectTableDataLimited = new Sql(typeof(CommonSql), "SelectTableDataLimited", "Select the first rows of a table");
		/// <summary>
		/// {0} receives the name of the table to empty.
		/// </summary>
		public static readonly Sql TruncateTable = new Sql(typeof(CommonSql), "TruncateTable", "Remove every row of a table; {0} is its name");
		/// <summary>
		/// Top and bottom histograms form a pair: the most and the least frequent values of one
		/// column.
		/// </summary>
		public static readonly Sql ColumnHistogramTop = new Sql(typeof(CommonSql), "ColumnHistogramTop", "Most frequent values of a column");
		public static readonly Sql ColumnHistogramBottom = new Sql(typeof(CommonSql), "ColumnHistogramBottom", "Least frequent values of a column");
		public static readonly Sql ListSchemas = new Sql(typeof(CommonSql), "ListSchemas", "List the databases (schemas)");
		public static readonly Sql ListTables = new Sql(typeof(CommonSql), "ListTables", "List the tables of a schema");
		public static readonly Sql ListIndexes = new Sql(typeof(CommonSql), "ListIndexes", "List the indexes");
		public static readonly Sql ListProcedures = new Sql(typeof(CommonSql), "ListProcedures", "List the procedures");
		public static readonly Sql ListFunctions = new Sql(typeof(CommonSql), "ListFunctions", "List the functions");
		public static readonly Sql ListUsers = new Sql(typeof(CommonSql), "ListUsers", "List the users");
		/// <summary>
		/// Covers both users and roles, unlike ListUsers above.
		/// </summary>
		public static readonly Sql ListGrantees = new Sql(typeof(CommonSql), "ListGrantees", "List the users and roles that can be granted privileges");
		public static readonly Sql DescribeTableColumns = new Sql(typeof(CommonSql), "DescribeTableColumns", "List the columns of a table");
		public static readonly Sql DescribeIndexColumns = new Sql(typeof(CommonSql), "DescribeIndexColumns", "List the columns of an index");
		public static readonly Sql ObjectExists = new Sql(typeof(CommonSql), "ObjectExists", "Whether an object exists");
		public static readonly Sql TableManipulationPrivileges = new Sql(typeof(CommonSql), "TableManipulationPrivileges", "The privileges on a table");
		public static readonly Sql CreateToadDatabaseSql = new Sql(typeof(CommonSql), "CreateToadDatabaseSql", "Create the tool's own database");
		/// <summary>
		/// The Pre and Post statements switch debug compiling on and off around a compile. Each has
		/// a matching Param key for its parameters.
		/// </summary>
		public static readonly Sql PreCompileDebugMode = new Sql(typeof(CommonSql), "PreCompileDebugMode", "Switch compiling for debugging on");
		public static readonly Sql PreCompileDebugModeParam = new Sql(typeof(CommonSql), "PreCompileDebugModeParam", "Parameters of switching compiling for debugging on");
		public static readonly Sql PostCompileDebugMode = new Sql(typeof(CommonSql), "PostCompileDebugMode", "Switch compiling for debugging off");
		public static readonly Sql PostCompileDebugModeParam = new Sql(typeof(CommonSql), "PostCompileDebugModeParam", "Parameters of switching compiling for debugging off");
	}
}
