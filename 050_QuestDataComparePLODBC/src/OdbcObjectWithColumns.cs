/*
 * Builds count queries, tests user filters and writes fetched values as SQL literals for a table
 * or view reached over ODBC. CheckCustomFilter runs the query from GetQueryForRecordCount with the
 * filter applied, and ConvertDataToSQLString writes each value into the script. Indexes is null
 * until OnCreated has run.
 */
using System;
using System.Globalization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// Table or view of an ODBC data source; values are scripted as standard SQL literals and ODBC
    /// date-time escapes.
    /// </summary>
    public class OdbcObjectWithColumns : ObjectWithColumns
    {
        private DictionaryList m_itreecollIndexes;

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
            // Qualifies the name with the parent's quoted name, e.g. SELECT COUNT(*) FROM "S"."T";
            // a null or empty whereClause adds no WHERE.
            string query = "SELECT COUNT(*) FROM " + Parent.NameQuoted + "." + NameQuoted;
            if (!string.IsNullOrEmpty(whereClause))
                query += " WHERE " + whereClause;
            return query;
        }

        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(filterText))
                return true;
            try
            {
                // Runs the full filtered count; any error the data source raises is caught and its
                // message returned, while an empty filter passes without a query.
                Connection.ExecuteQuery(GetQueryForRecordCount(filterText));
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;
        }

        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
            // bool is tested before the invariant default so it writes 1 or 0, not True or False;
            // quotes in strings and Guid text are doubled, so it's becomes 'it''s'; {ts '…'} keeps
            // milliseconds while {t '…'} keeps whole seconds only; the default keeps a point, 1.5
            // rather than 1,5.
            if (data == null)
                sk.Write("NULL");
            else if (data is string || data is Guid)
                sk.Write("'" + data.ToString().Replace("'", "''") + "'");
            else if (data is bool)
                sk.Write((bool)data ? "1" : "0");
            else if (data is DateTime)
                sk.Write("{ts '" + ((DateTime)data).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'}");
            else if (data is TimeSpan)
                sk.Write("{t '" + ((TimeSpan)data).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture) + "'}");
            else if (data is byte[])
            {
                // The bytes go through ScriptKeeper's byte-array Write between X' and '.
                sk.Write("X'");
                sk.Write((byte[])data);
                sk.Write("'");
            }
            else
                sk.Write(Convert.ToString(data, CultureInfo.InvariantCulture));
        }
    }
}
