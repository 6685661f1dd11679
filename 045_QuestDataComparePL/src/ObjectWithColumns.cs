/*
 * Serves as the base for database objects with columns that turns synchronization contexts into
 * INSERT, UPDATE and DELETE text written to a ScriptKeeper. Inserts run in two stages:
 * PrepareInserts builds and caches the column header and field count, CanScriptInset checks that
 * count, and ScriptInsert then writes the cached header followed by one row's values. UPDATE and
 * DELETE are built from context.Fields and context.Keys, with a WHERE clause made from the keys.
 * Every value goes through the abstract ConvertDataToSQLString. Conversion failures are collected
 * and written as a block comment after the statement, so one bad value does not stop the script.
 * Subclasses shape the output through the include filters, StatementDelimiter, ScriptLOBS and the
 * before/after hooks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// Base object for DB objects having columns
    /// </summary>
    [Serializable]
    public abstract class ObjectWithColumns : DatabaseEntity
    {
        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        private ObjectWithColumnsPair m_PairObject;
        /// <summary>
        /// Number of columns in the cached insert header. PrepareInserts resets and recomputes it,
        /// and CanScriptInset reads it.
        /// </summary>
        private int m_fieldCountForInsert;
        /// <summary>
        /// Full insert prefix ending in "VALUES (", so ScriptInsert only has to append values and
        /// the closing parenthesis.
        /// </summary>
        private string m_insertHeader;
        #region Fields

        // Columns collection
        protected DictionaryList m_itreecollColumns;

        #endregion

        /// <summary>
        /// Validates user filter text for this object, returning false with the reason in
        /// errorMessage.
        /// </summary>
        public abstract bool CheckCustomFilter(string filterText, out string errorMessage);

        /// <summary>
        /// Gets/sets the m_PairObject for this instance.
        /// </summary>
        public ObjectWithColumnsPair PairObject
        {
            get { return m_PairObject; }
            set { m_PairObject = value; }
        }

        /// <summary>
        /// Gets the container for this instance.
        /// </summary>
        public Database Container
        {
            // A direct cast: a Parent that is not a Database throws InvalidCastException. A null
            // Parent yields null here, and ContainerName then throws.
            get { return (Database)this.Parent; }
        }

        /// <summary>
        /// Gets the ContainerName for this instance.
        /// </summary>
        public string ContainerName
        {
            get { return Container.Name; }
        }

        /// <summary>
        /// Gets the Columns for this instance.
        /// </summary>
        public DictionaryList Columns
        {
            // Null until OnCreated has created the collection.
            get { return m_itreecollColumns; }
        }

        /// <summary>
        /// Each before/after hook returns an empty string here, so nothing is emitted around a
        /// batch unless a subclass overrides it.
        /// </summary>
        public virtual string ScriptBeforeInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return string.Empty;
        }

        public virtual string ScriptAfterInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return string.Empty;
        }

        public virtual string ScriptBeforeUpdates(SyncContext context, DataCompareOptions.SynchOptions syncOptions, List<string> columnList)
        {
            return string.Empty;
        }

        public virtual string ScriptAfterUpdates(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return string.Empty;
        }

        public virtual string ScriptBeforeDeletes(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return string.Empty;
        }

        public virtual string ScriptAfterDeletes(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return string.Empty;
        }

        internal void PrepareInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk)
        {
            // Reset so that a count left over from an earlier context cannot make CanScriptInset
            // answer for the wrong column set.
            m_fieldCountForInsert = 0;
            StringBuilder fields = new StringBuilder();
            // Script this:
            // INSERT INTO [dbo].[MyTable] ([MyIntColumn], [MyNvarcharColumn])
            // VALUES (2, N'qq')
            foreach (SyncContext.SyncField sf in context.Fields)
            {
                // Uses the same filter and Fields order as ScriptInsert. If the two ever differ,
                // the header columns and the VALUES list stop lining up.
                if (ShouldIncludeColumnIntoInsert(syncOptions, sf.TargetColumn))
                {
                    fields.Append(sf.TargetColumn.NameQuoted);
                    fields.Append(", ");
                    m_fieldCountForInsert++;
                }
            }
            // Drops the trailing ", ", for example "[A], [B], " becomes "[A], [B]". With no
            // included column nothing is removed and the header gets empty parentheses.
            if (m_fieldCountForInsert > 0)
                fields.Remove(fields.Length - 2, 2);

            string dbSQ = syncOptions.SchemaQualify ? this.Parent.NameQuoted + '.' : string.Empty;
            // With dbSQ "[dbo].", name "[MyTable]" and fields "[A], [B]", this yields "INSERT INTO
            // [dbo].[MyTable] ([A], [B])", a newline, then "VALUES (".
            m_insertHeader = string.Format("INSERT INTO {0}{1} ({2}){3}VALUES (", dbSQ, this.NameQuoted, fields.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Ignores its arguments and only reflects the most recent PrepareInserts call, so that
        /// call must come first for the same context and options.
        /// </summary>
        public bool CanScriptInset(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            return m_fieldCountForInsert > 0;
        }

        /// <summary>
        /// Relies on m_insertHeader from PrepareInserts. Called without it, the header written
        /// would be null or would belong to an earlier context.
        /// </summary>
        public virtual void ScriptInsert(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk)
        {
            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;

            // Script this:
            // INSERT INTO [dbo].[MyTable] ([MyIntColumn], [MyNvarcharColumn])
            // VALUES (2, N'qq')

            //Build the SQL - if this method called there is column to include
            
            sk.Write(m_insertHeader);

            bool hasFieldsBefore = false;
            foreach (SyncContext.SyncField sf in context.Fields)
            {
                if (ShouldIncludeColumnIntoInsert(syncOptions, sf.TargetColumn))
                {
                    // Writes a separator before every value except the first.
                    if (hasFieldsBefore)
                        sk.Write(", ");
                    hasFieldsBefore = true;
                    ScriptValue(sf.TargetColumn, sf.Value, sk, ref hasErrors, errors);
                }
            }

            // Closes the VALUES list. StatementDelimiter is empty unless a subclass supplies one.
            sk.Write(")" + this.StatementDelimiter + Environment.NewLine);

            // LOB handling runs after the statement is terminated, and its conversion errors join
            // the same error block.
            ScriptLOBS(context, syncOptions, sk, ref hasErrors, errors);
            writeErrors(sk, hasErrors, errors);
        }

        protected virtual bool ShouldIncludeColumnIntoInsert(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            return true;
        }

        /// <summary>
        /// Checks only the column filter, not cell status, so it can return true even for a row
        /// whose cells are all Equal.
        /// </summary>
        public bool CanScriptUpdate(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            foreach (SyncContext.SyncField sf in context.Fields)
            {
                if (ShouldIncludeColumnIntoUpdate(syncOptions, sf.TargetColumn))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void ScriptUpdate(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk)
        {
            // Script this:
            // UPDATE [dbo].[MyTable] SET [MyIntColumn] = 13, [MyNvarcharColumn] = N'TTT' WHERE [MyIntColumn] = 12 AND [MyNvarcharColumn] = N'ZZZ'

            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;

            //Build the SQL - if this method called there is column to include
            sk.Write("UPDATE ");
            if (syncOptions.SchemaQualify)
                sk.Write(this.Parent.NameQuoted + ".");
            sk.Write(this.NameQuoted);
            sk.Write(" SET ");
            bool hasFieldsBefore = false;
            foreach (SyncContext.SyncField sf in context.Fields)
            {
                ObjectColumn col = sf.TargetColumn;
                // Only changed cells go into SET. For example, with A Equal and B different, the
                // output is "SET [B] = ...".
                if (sf.Value.Status != CellEquality.Equal &&
                    sf.Value.Status != CellEquality.NotCompared &&
                    ShouldIncludeColumnIntoUpdate(syncOptions, col))
                {
                    if (hasFieldsBefore)
                        sk.Write(", ");
                    hasFieldsBefore = true;
                    sk.Write(this.Quote(col.Name));
                    sk.Write(" = ");
                    ScriptValue(col, sf.Value, sk, ref hasErrors, errors);
                }
            }


            // The WHERE clause terminates the UPDATE statement, so anything ScriptLOBS writes
            // follows it as separate text.
            ScriptWhere(context, syncOptions, sk, ref hasErrors, errors);

            ScriptLOBS(context, syncOptions, sk, ref hasErrors, errors);
            writeErrors(sk, hasErrors, errors);
        }
        
        protected virtual bool ShouldIncludeColumnIntoUpdate(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            return true;
        }

        /// <summary>
        /// True when at least one key column passes the WHERE filter, meaning the DELETE would get
        /// at least one condition.
        /// </summary>
        public bool CanScriptDelete(SyncContext context, DataCompareOptions.SynchOptions syncOptions)
        {
            foreach (SyncContext.SyncField sf in context.Keys)
            {
                if (ShouldIncludeColumnIntoWhere(syncOptions, sf.TargetColumn))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void ScriptDelete(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk)
        {
            // Script this:
            // DELETE FROM [dbo].[MyTable] WHERE [MyIntColumn] = 12 AND [MyNvarcharColumn] = N'ZZZ'

            //Build the SQL - if this method called there is column to include
            sk.Write("DELETE FROM ");
            if (syncOptions.SchemaQualify)
                sk.Write(this.Parent.NameQuoted + ".");
            sk.Write(this.NameQuoted);

            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;

            ScriptWhere(context, syncOptions, sk, ref hasErrors, errors);

            writeErrors(sk, hasErrors, errors);
        }

        /// <summary>
        /// Overriding in descendant
        /// </summary>
        protected virtual void ScriptLOBS(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
        {
        }

        protected void ScriptWhere(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
        {
            ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, true);
        }

        /// <summary>
        /// Passing false for ternimateStatement leaves the statement open, so a caller can append
        /// more before the delimiter and newline.
        /// </summary>
        protected void ScriptWhere(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors, bool ternimateStatement)
        {
            sk.Write(" WHERE ");

            bool hasFieldsBefore = false;
            foreach (SyncContext.SyncField sf in context.Keys)
            {
                ObjectColumn col = sf.TargetColumn;
                if (ShouldIncludeColumnIntoWhere(syncOptions, col))
                {
                    if (hasFieldsBefore)
                        sk.Write(" AND ");
                    hasFieldsBefore = true;
                    sk.Write(this.Quote(col.Name));
                    // A key holding DBNull gets "IS" instead of "=", because "= NULL" never
                    // matches in SQL. The null value itself is rendered by ConvertDataToSQLString.
                    sk.Write(sf.Value.Value != DBNull.Value ? " = " : " IS ");
                    ScriptValue(col, sf.Value, sk, ref hasErrors, errors);
                }
            }

            if(ternimateStatement)
            {
                sk.Write(this.StatementDelimiter);
                sk.Write(Environment.NewLine);
            }

        }

        protected virtual bool ShouldIncludeColumnIntoWhere(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            return true;
        }

        /// <summary>
        /// GetValue turns DBNull into null before conversion. Thread aborts and out-of-memory are
        /// rethrown. Any other exception is recorded with the column name and sets hasErrors, and
        /// whatever the converter already wrote stays in the script.
        /// </summary>
        protected void ScriptValue(ObjectColumn targetColumn, Cell cell, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
        {
            object data = GetValue(cell);
            try
            {
                ConvertDataToSQLString(data, targetColumn, sk);
            }
            catch (System.Threading.ThreadAbortException) //We are interrupted
            {
                throw;
            }
            catch (OutOfMemoryException) //Cannot do nothing in this case
            {
                throw;
            }
            catch (Exception ex)
            {
                string stringValue = data != null ? data.ToString() : "NULL";
                // Caps the quoted value at 100 characters. A 250-character value is logged as its
                // first 100 characters followed by "...".
                if (stringValue.Length > 100)
                    stringValue = stringValue.Substring(0, 100) + "...";
                errors.Append(Environment.NewLine);
                errors.AppendFormat("{0} | Column: {1} | Value: {2}", ex.Message, targetColumn.Name, stringValue);
                hasErrors = true;
            }
        }

        /// <summary>
        /// Does nothing when no error occurred. Otherwise it wraps the collected messages, each
        /// already starting on a new line, in a SQL block comment followed by a blank line.
        /// </summary>
        private void writeErrors(ScriptKeeper sk, bool hasErrors, StringBuilder errors)
        {
            if (hasErrors)
            {
                sk.WriteStatement();
                sk.Write("/*Next errors occured during scripting this statement:");
                sk.Write(errors.ToString());
                sk.Write("*/" + Environment.NewLine + Environment.NewLine);
            }
        }

        /// <summary>
        /// Written after each statement, empty by default. Subclasses override it to supply their
        /// terminator.
        /// </summary>
        protected virtual string StatementDelimiter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// This method a cell to object or null if cell.Value is DB null
        /// </summary>
        protected static object GetValue(Cell data)
        {
            // Maps DBNull to null so converters and error messages see a plain null.
            return (data.Value is DBNull) ? null : data.Value;
        }

        /// <summary>
        /// Get the list of statements to disable triggers on this entity
        /// </summary>
        public virtual List<string> ScriptDisableTriggers()
        {
            // Each trigger, primary-key and foreign-key list is empty by default, so callers get
            // no statements unless a subclass overrides that list.
            return new List<string>();
        }

        /// <summary>
        /// Get the list of statements to enable triggers on this entity
        /// </summary>
        public virtual List<string> ScriptEnableTriggers()
        {
            return new List<string>();
        }

        /// <summary>
        /// Get the list of statements to drop primary key indexes on this entity
        /// </summary>
        public virtual List<string> ScriptDropPrimaryKeyIndexes()
        {
            return new List<string>();
        }

        /// <summary>
        /// Get the list of statements to create primary key indexes on this entity
        /// </summary>
        public virtual List<string> ScriptCreatePrimaryKeyIndexes()
        {
            return new List<string>();
        }

        /// <summary>
        /// Get the list of statements to disable foreign keys on this entity
        /// </summary>
        public virtual List<string> ScriptDisableForeignKeys()
        {
            return new List<string>();
        }

        /// <summary>
        /// Get the list of statements to enable foreign keys on this entity
        /// </summary>
        public virtual List<string> ScriptEnableForeignKeys()
        {
            return new List<string>();
        }

        /// <summary>
        /// Builds a query that counts records, given a where clause.
        /// </summary>
        public abstract String GetQueryForRecordCount(String whereClause);
        /// <summary>
        /// Writes one value as SQL text for the target column, and may throw, which ScriptValue
        /// catches.
        /// </summary>
        protected abstract void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk);

        public override void OnCreated()
        {
            // Columns exists only after this runs, so any access to it before OnCreated sees null.
            m_itreecollColumns = new DictionaryList(Enumerators.SQLObject.Columns, true);
            base.OnCreated();
        }

    } //ObjectWithColumns
}
