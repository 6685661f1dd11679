/*
 * Shared base for Oracle tables and views: it owns their constraint and trigger lists, builds the
 * schema-qualified COUNT query, test-runs user filters against it, and writes fetched values as
 * Oracle literals in the generated script. The lists exist only after OnCreated has run.
 */
using System;
using System.Globalization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Table or view of an Oracle schema; values are scripted as Oracle literals.
    /// </summary>
    public class OracleObjectWithColumns : ObjectWithColumns
    {
        private DictionaryList m_itreecollConstraints;
        private DictionaryList m_itreecollTriggers;

        public DictionaryList Constraints
        {
            get { return m_itreecollConstraints; }
        }

        public DictionaryList Triggers
        {
            get { return m_itreecollTriggers; }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollConstraints = new DictionaryList(SQLObject.Constraints, true);
            m_itreecollTriggers = new DictionaryList(SQLObject.TREEITEM_TRIGGERS, true);
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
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
                // The parentheses keep an OR inside the filter from escaping the added condition,
                // e.g. a = 1 OR b = 2 becomes (a = 1 OR b = 2) AND 1 = 0; the server still parses
                // and checks the filter, but no row can match. An empty filter passes without a
                // query, and any error's message is returned.
                Connection.ExecuteQuery(GetQueryForRecordCount("(" + filterText + ") AND 1 = 0"));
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
            // When data is a DateTime, targetColumn must be an OracleColumn: a DATE column gets
            // TO_DATE with whole seconds, and any other gets TO_TIMESTAMP with seven fraction
            // digits. A TimeSpan of 1 day 2:03:04.5 writes INTERVAL '1 02:03:04.5000000' DAY TO
            // SECOND. Quotes in strings and Guid text are doubled, bool writes 1 or 0, and the
            // default uses the invariant culture so 1.5 never becomes 1,5.
            if (data == null)
                sk.Write("NULL");
            else if (data is string || data is Guid)
                sk.Write("'" + data.ToString().Replace("'", "''") + "'");
            else if (data is DateTime)
                sk.Write(((OracleColumn)targetColumn).DataType == OracleDataTypes.DATE
                    ? "TO_DATE('" + ((DateTime)data).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "', 'YYYY-MM-DD HH24:MI:SS')"
                    : "TO_TIMESTAMP('" + ((DateTime)data).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "', 'YYYY-MM-DD HH24:MI:SS.FF')");
            else if (data is TimeSpan)
                sk.Write("INTERVAL '" + ((TimeSpan)data).ToString(@"d\ hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture) + "' DAY TO SECOND");
            else if (data is byte[])
            {
                // The bytes go through ScriptKeeper's byte-array Write inside HEXTORAW('…').
                sk.Write("HEXTORAW('");
                sk.Write((byte[])data);
                sk.Write("')");
            }
            else if (data is bool)
                sk.Write((bool)data ? "1" : "0");
            else
                sk.Write(Convert.ToString(data, CultureInfo.InvariantCulture));
        }
    }
}
