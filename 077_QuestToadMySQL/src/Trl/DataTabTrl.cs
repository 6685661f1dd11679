/*
 * The data adapter for a MySQL table's data tab is built here. When a DataFilterInfo is applied,
 * its SQL is run as is or turned into a count. Without one, a select is built from one of the
 * static templates: a COUNT, a plain SELECT *, or a SELECT * with a LIMIT. Both paths clear
 * OriginalSql and turn on SpoolResults on the adapter.
 */
using System;
using System.Data;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Filter;
using Quest.Toad.MySQL.Filter;
using System.Globalization;

namespace Quest.Toad.MySQL.Trl
{
	public class DataTabTrl : DataTabShowTrl
	{
		public DataTabTrl(ITrlParser parser, IConnection connection, string helpFile, string helpTopic) :
			base(parser, connection, helpFile, helpTopic)
		{
		}

		public DataTabTrl(string location, IConnection connection, string helpFile, string helpTopic) :
			base(location, connection, helpFile, helpTopic)
		{
		}
		protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
		{
			DataFilterInfo dfi = filterInfo as DataFilterInfo;
			string sql;
			// A filter counts as applied only when it is a DataFilterInfo and is not marked
			// Unfiltered. Any other FilterInfo falls through to the plain table path.
			if (dfi != null && !dfi.Unfiltered)
			{
				sql = dfi.Sql;
				if (countOnly)
				{
					if (dfi.CustomSql)
					{
						// In this case, sql is already a select and we're wrapping it
						// with a count(*) since we don't want to re-execute the user's query
						sql = string.Format(CommonSql.QueryRowCount.String(Connection), dfi.Sql);
					}
					else
					{
						// Generated filter SQL is rewritten by PrepareCountAndExtraColumns rather
						// than wrapped in a count query.
						sql = PrepareCountAndExtraColumns(sql, true);
					}
				}
				ToadDataAdapter tda = (ToadDataAdapter)Connection.Adapter(connection, sql);
				tda.OriginalSql = null;
				tda.SpoolResults = true;
				return tda;
			}

			// The object name comes from the connection's scheme and is substituted unquoted into
			// the templates.
			string tableName = Connection.Scheme.GetObjectName(this, Connection.Scheme);

			Sql sqlFormat;
			object[] sqlArgs;

			// Count mode takes precedence, so a row limit never applies to a count.
			if (countOnly)
			{
				sqlFormat = tableRowCount;
				sqlArgs = new object[] { tableName };
			}
			else if (Connection.Capabilities.ExclusiveReadLock && ReadRows > 0)
			{
				// For example, ReadRows 500 on table t gives SELECT * FROM t LIMIT 500. The
				// invariant culture keeps the number free of group separators. The limit is used
				// only when the connection reports ExclusiveReadLock.
				sqlFormat = selectTableDataLimited;
				sqlArgs = new object[] { tableName, ReadRows.ToString(CultureInfo.InvariantCulture) };
			}
			else
			{
				sqlFormat = selectTableData;
				sqlArgs = new object[] { tableName };
			}

			ToadDataAdapter tableAdapter = (ToadDataAdapter)Connection.Adapter(connection, sqlFormat.String(Connection), sqlArgs);
			tableAdapter.OriginalSql = null;
			tableAdapter.SpoolResults = true;
			return tableAdapter;
		}

		private static readonly Sql tableRowCount = new Sql(typeof(DataTabTrl), "TableRowCount", "Get the row count for a table",
			"SELECT COUNT(1) FROM {{Unquote(?)}}", "MySQL", "0.0");

		private static readonly Sql selectTableData = new Sql(typeof(DataTabTrl), "SelectTableData", "Select data from table",
			"SELECT * FROM {{Unquote(?)}}", "MySQL", "0.0");
		private static readonly Sql selectTableDataLimited = new Sql(typeof(DataTabTrl), "SelectTableDataLimited",
			"Select data from table with a row limit", "SELECT * FROM {{Unquote(?)}} LIMIT {{Unquote(?)}}", "MySQL", "0.0");
	}
}
