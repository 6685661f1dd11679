using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Quest.Toad.Db;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// What the query builder writes differently per database: function lists, join keywords,
	/// table names, aliases, date literals and CREATE ... AS statements. This base writes ANSI
	/// SQL; a database's engine is found through the facility "Database:X/Engine:X". Marked
	/// Serializable because filters carry their engine when a query is saved.
	/// </summary>
	[Serializable]
	public class SqlEngine
	{
		private static readonly string[] aggregates = { "COUNT", "SUM", "AVG", "MIN", "MAX" };

		/// <summary>
		/// Scalar function templates, arguments between dollar signs.
		/// </summary>
		public virtual ArrayList ScalarFunctions(IConnection connection)
		{
			return new ArrayList(new string[] {
				"ABS($X$)", "CASE WHEN $condition$ THEN $value1$ ELSE $value2$ END", "CAST($expr$ AS $type$)",
				"CHAR_LENGTH($str$)", "COALESCE($value1$,$value2$)", "CURRENT_DATE", "CURRENT_TIME",
				"CURRENT_TIMESTAMP", "EXTRACT($field$ FROM $date$)", "LOWER($str$)", "NULLIF($expr1$,$expr2$)",
				"POSITION($substr$ IN $str$)", "SUBSTRING($str$ FROM $pos$ FOR $len$)", "TRIM($str$)", "UPPER($str$)" });
		}

		/// <summary>
		/// The aggregate choices of the criteria grid for a column; sums and averages only for
		/// columns whose values are not quoted in SQL, that is numbers.
		/// </summary>
		public virtual ArrayList AggregateFunctions(IConnection connection, bool useQuotes)
		{
			ArrayList list = new ArrayList();
			list.Add("<none>");
			if (!useQuotes)
			{
				list.Add("Sum");
				list.Add("Avg");
			}
			list.Add("Min");
			list.Add("Max");
			list.Add("Count");
			list.Add("Count Distinct");
			return list;
		}

		/// <summary>
		/// The format an aggregate choice writes the column with: "Sum" gives "SUM({0})", "Count
		/// Distinct" gives "COUNT(DISTINCT {0})", and none gives "{0}".
		/// </summary>
		public string AggregateFunctionDisplayToSql(IConnection connection, string display)
		{
			string text = (display ?? string.Empty).Trim();
			if (text.Length == 0 || text == "<none>")
				return "{0}";
			if (text.Contains("{0}"))
				return text;
			string[] words = text.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string name = words[0].ToUpperInvariant();
			return words.Length > 1 ? string.Format("{0}({1} {{0}})", name, words[1].ToUpperInvariant()) : name + "({0})";
		}

		/// <summary>
		/// True when the expression calls an aggregate function.
		/// </summary>
		public virtual bool ContainsAggregateFunction(IConnection connection, string expression)
		{
			if (string.IsNullOrEmpty(expression))
				return false;
			foreach (string name in aggregates)
			{
				if (Regex.IsMatch(expression, @"\b" + name + @"\s*\(", RegexOptions.IgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The join keyword of a relation type; no type gives the comma between unrelated join
		/// groups.
		/// </summary>
		public virtual string ConvertRelationType(RelationType type)
		{
			switch (type)
			{
				case RelationType.InnerJoin:
					return "INNER JOIN";
				case RelationType.LeftJoin:
					return "LEFT OUTER JOIN";
				case RelationType.RightJoin:
					return "RIGHT OUTER JOIN";
				case RelationType.FullJoin:
					return "FULL OUTER JOIN";
				default:
					return ",";
			}
		}

		/// <summary>
		/// The table's name as SQL writes it, quoted for the given scheme.
		/// </summary>
		public virtual string BuildTableName(TableObject tableObject, ITrlScheme quotingScheme)
		{
			ITrl trl = tableObject.Tag as ITrl;
			if (trl == null)
				return tableObject.Name;
			ITrlScheme scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl.Location));
			return scheme.GetObjectName(trl, quotingScheme ?? scheme);
		}

		/// <summary>
		/// A column's alias as it follows the column: " AS alias".
		/// </summary>
		public virtual string GetColumnAlias(IConnection connection, ITrlScheme quotingScheme, string alias)
		{
			return " AS " + GetAlias(connection, quotingScheme, alias);
		}

		public virtual string GetAlias(IConnection connection, ITrlScheme quotingScheme, string alias)
		{
			return SqlBuilder.QuoteAlias(connection, quotingScheme, alias);
		}

		/// <summary>
		/// A date and time literal.
		/// </summary>
		public virtual string FormatDateTime(IConnection connection, DateTime value, string format = null)
		{
			return "'" + value.ToString(string.IsNullOrEmpty(format) ? "yyyy-MM-dd HH:mm:ss" : format, CultureInfo.InvariantCulture) + "'";
		}

		/// <summary>
		/// Tables in no join, written before the joins, with a comma after them when joins follow.
		/// </summary>
		public virtual string OrphanTables(ArrayList orphans, bool joinsFollow, IConnection connection)
		{
			StringBuilder result = new StringBuilder();
			foreach (TableObject table in orphans)
			{
				string name = SqlBuilder.GetTableNamePostfixAlias(table, connection);
				if (string.IsNullOrEmpty(name))
					continue;
				if (result.Length > 0)
					result.Append(", ");
				result.Append(name);
			}
			if (result.Length > 0 && joinsFollow)
				result.Append(",");
			return result.ToString();
		}

		public virtual bool IsCreateTableAsSupported(IConnection connection)
		{
			return false;
		}

		public virtual string GetCreateTableAsStatement(IConnection connection, string sql)
		{
			if (!IsCreateTableAsSupported(connection))
				return string.Empty;
			return string.Format("CREATE TABLE NewTable AS\n{0}", sql);
		}

		public virtual string GetCreateTableAsStatement(SelectClauses clauses, IConnection connection)
		{
			if (!IsCreateTableAsSupported(connection))
				return string.Empty;
			return string.Format("CREATE TABLE NewTable AS\nSELECT {0}{1}FROM {2} {3} {4} {5} {6}", clauses.DistinctClause, clauses.ColumnsClause,
				clauses.TablesClause, clauses.WhereClause, clauses.GroupByClause, clauses.HavingClause, clauses.OrderByClause).Trim();
		}

		public virtual string GetCreateViewAsStatement(string sql)
		{
			return string.Format("CREATE VIEW NewView AS\n{0}", sql);
		}

		/// <summary>
		/// A column as a filter or calculation names it: table (alias) and column, or the
		/// expression of a calculated column. Names are quoted for the given connection, else for
		/// the column's own.
		/// </summary>
		public static string GetQualifiedColumnName(ColumnObject columnObject, IConnection connection)
		{
			if (columnObject == null)
				return string.Empty;
			string expression = columnObject.Tag as string;
			if (expression != null)
				return expression;
			if (connection == null)
			{
				ITrl trl = columnObject.Table == null ? null : columnObject.Table.Tag as ITrl;
				if (trl != null)
					connection = trl.Connection;
			}
			string column = SqlBuilder.GetColumnName(columnObject, connection == null ? null : connection.Scheme);
			if (columnObject.Table == null)
				return column;
			return SqlBuilder.GetTableName(columnObject.Table, connection) + "." + column;
		}
	}
}
