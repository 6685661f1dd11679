/*
 * Holds a table's or view's index and trigger lists and turns compared rows into T-SQL. It decides
 * which columns appear in INSERT, UPDATE and WHERE clauses, wraps inserts in IDENTITY_INSERT when
 * identity values are written, counts rows, tests custom filters and writes each value as a
 * literal. The index and trigger lists are created in OnCreated, so they are null until that has
 * run.
 */
using System;
using DataCompareOptions = Quest.DataCompare.PL.DataCompareOptions;
using System.Globalization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Table or view of SQL Server; values are scripted as T-SQL literals.
    /// </summary>
    public class MSSQLObjectWithColumns : ObjectWithColumns
    {
        private DictionaryList m_itreecollIndexes;
        private DictionaryList m_itreecollTriggers;

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public DictionaryList Triggers
        {
            get { return m_itreecollTriggers; }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);
            m_itreecollTriggers = new DictionaryList(SQLObject.Triggers, true);
        }

        /// <summary>
        /// Identity values are written as they are, so inserts set IDENTITY_INSERT around them
        /// unless identity columns are left out.
        /// </summary>
        private bool insertsIdentity(DataCompareOptions.SynchOptions syncOptions)
        {
            // With IgnoreIdentity set, identity columns are left out of inserts, so the server
            // generates their values and no IDENTITY_INSERT is needed.
            if (syncOptions.IgnoreIdentity)
                return false;
            // One identity column is enough; the cast requires every column to be an MSSQLColumn.
            foreach (MSSQLColumn column in Columns)
                if (column.Identity)
                    return true;
            return false;
        }

        public override string ScriptBeforeInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            // The schema (Parent) and table names are joined with a dot. ScriptAfterInserts writes
            // the matching OFF line and uses the same test, so an ON line is never written without
            // its OFF.
            return insertsIdentity(syncOptions) ? "SET IDENTITY_INSERT " + Parent.NameQuoted + "." + NameQuoted + " ON;" + Environment.NewLine : string.Empty;
        }

        public override string ScriptAfterInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return insertsIdentity(syncOptions) ? "SET IDENTITY_INSERT " + Parent.NameQuoted + "." + NameQuoted + " OFF;" + Environment.NewLine : string.Empty;
        }

        /// <summary>
        /// Identity and computed columns can't be updated; computed and timestamp columns can't be inserted.
        /// </summary>
        protected override bool ShouldIncludeColumnIntoInsert(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            MSSQLColumn column = (MSSQLColumn)targetCol;
            // Identity columns are inserted unless IgnoreIdentity is set, matching the
            // IDENTITY_INSERT lines; computed and timestamp columns are always left for the server
            // to fill.
            return !column.IsComputed && !column.IsTypeTimestamp() && !(column.Identity && syncOptions.IgnoreIdentity);
        }

        protected override bool ShouldIncludeColumnIntoUpdate(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            MSSQLColumn column = (MSSQLColumn)targetCol;
            // Identity columns are skipped here regardless of IgnoreIdentity.
            return !column.IsComputed && !column.IsTypeTimestamp() && !column.Identity;
        }

        protected override bool ShouldIncludeColumnIntoWhere(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            // Rows are located only by columns that MSSQLColumn accepts as keys, so blob, text,
            // ntext and xml values never appear in a WHERE clause.
            return targetCol.CanUseAsKeyColumn();
        }
        protected override string StatementDelimiter
        {
            get { return ";"; }
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
            // COUNT_BIG returns bigint, so counts beyond the int range are still returned.
            string query = "SELECT COUNT_BIG(*) FROM " + Parent.NameQuoted + "." + NameQuoted;
            if (!string.IsNullOrEmpty(whereClause))
                query += " WHERE " + whereClause;
            return query;
        }

        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            // An empty filter is accepted without a round trip to the server.
            if (string.IsNullOrEmpty(filterText))
                return true;
            try
            {
                // TOP 0 makes the server parse and bind the filter against the table while
                // returning no rows; any error, such as an unknown column, is caught below and its
                // message handed back.
                Connection.ExecuteNonQuery("SELECT TOP 0 * FROM " + Parent.NameQuoted + "." + NameQuoted + " WHERE " + filterText);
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
            // String literals get the N prefix for Unicode and doubled quotes, so O'Neil becomes
            // N'O''Neil'. DateTime keeps milliseconds, and DateTimeOffset keeps seven fractional
            // digits plus its offset, both in invariant culture. Other types fall back to
            // Convert.ToString with invariant culture, so 1.5m is written as 1.5 whatever the
            // local decimal separator. Each specific type is tested before that fallback, which
            // would otherwise write a bool as True.
            if (data == null)
                sk.Write("NULL");
            else if (data is string)
                sk.Write("N'" + ((string)data).Replace("'", "''") + "'");
            else if (data is Guid)
                sk.Write("'" + data + "'");
            else if (data is bool)
                sk.Write((bool)data ? "1" : "0");
            else if (data is DateTime)
                sk.Write("'" + ((DateTime)data).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
            else if (data is DateTimeOffset)
                sk.Write("'" + ((DateTimeOffset)data).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture) + "'");
            else if (data is TimeSpan)
                sk.Write("'" + ((TimeSpan)data).ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture) + "'");
            else if (data is byte[])
            {
                // Binary data is written as 0x followed by whatever ScriptKeeper writes for the
                // byte array.
                sk.Write("0x");
                sk.Write((byte[])data);
            }
            else
                sk.Write(Convert.ToString(data, CultureInfo.InvariantCulture));
        }
    }
}
