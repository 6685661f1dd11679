/*
 * Adds the scripts that bracket a data synchronisation. They disable and re-enable all triggers,
 * and turn foreign-key checking off and back on for the table's own enabled keys and for enabled
 * keys of other tables that reference it. They also drop and then recreate its primary keys,
 * unique constraints and unique indexes. The scripts read KeysForeign, FKeysFrom and Indexes, so
 * those must be filled before the scripts are requested.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// SQL Server table: its indexes, foreign keys (its own and those that reference it) and triggers.
    /// </summary>
    public class MSSQLTable : MSSQLObjectWithColumns
    {
        private DictionaryList m_itreecollKeysForeign;
        /// <summary>
        /// The list object itself never changes; entries are added through the FKeysFrom getter,
        /// since nothing in this class adds to it.
        /// </summary>
        private readonly List<MSSQLConstraint> m_fKeysFrom = new List<MSSQLConstraint>();

        public DictionaryList KeysForeign
        {
            get { return m_itreecollKeysForeign; }
        }

        /// <summary>
        /// Foreign keys of other tables that reference this one
        /// </summary>
        public List<MSSQLConstraint> FKeysFrom
        {
            get { return m_fKeysFrom; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollKeysForeign = new DictionaryList(SQLObject.KeysForeign, true);
        }

        /// <summary>
        /// The schema (Parent) and table name, each already quoted, joined by a dot; every script
        /// below uses it.
        /// </summary>
        private string FullNameQuoted
        {
            get { return Parent.NameQuoted + "." + NameQuoted; }
        }

        public override List<string> ScriptDisableTriggers()
        {
            // A single statement covers every trigger on the table.
            return new List<string> { "DISABLE TRIGGER ALL ON " + FullNameQuoted + ";" };
        }

        public override List<string> ScriptEnableTriggers()
        {
            return new List<string> { "ENABLE TRIGGER ALL ON " + FullNameQuoted + ";" };
        }

        /// <summary>
        /// The table's own foreign keys and those referencing it stop being checked; enabled ones are checked again after.
        /// </summary>
        public override List<string> ScriptDisableForeignKeys()
        {
            List<string> result = new List<string>();
            // Each statement names the table that owns the key, which for a referencing key is the
            // other table, so the cast requires every key's Parent to be an MSSQLTable.
            foreach (MSSQLConstraint key in foreignKeys())
                result.Add("ALTER TABLE " + ((MSSQLTable)key.Parent).FullNameQuoted + " NOCHECK CONSTRAINT " + key.NameQuoted + ";");
            return result;
        }

        public override List<string> ScriptEnableForeignKeys()
        {
            List<string> result = new List<string>();
            foreach (MSSQLConstraint key in foreignKeys())
                result.Add("ALTER TABLE " + ((MSSQLTable)key.Parent).FullNameQuoted + " WITH CHECK CHECK CONSTRAINT " + key.NameQuoted + ";");
            return result;
        }

        private List<MSSQLConstraint> foreignKeys()
        {
            List<MSSQLConstraint> keys = new List<MSSQLConstraint>();
            // Disabled keys are skipped in both lists, so a key that was off before the
            // synchronisation stays off after it.
            foreach (MSSQLConstraint key in KeysForeign)
                if (key.IsEnabled)
                    keys.Add(key);
            // Keys owned by this table are skipped here because its own keys come from
            // KeysForeign; a key that appears in both lists is therefore scripted only once.
            keys.AddRange(FKeysFrom.FindAll(key => key.IsEnabled && key.Parent != this));
            return keys;
        }

        /// <summary>
        /// Primary keys, unique constraints and unique indexes are dropped, to be created again after.
        /// </summary>
        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            List<string> result = new List<string>();
            foreach (MSSQLIndex index in Indexes)
                if (index.Type != MSSQLIndexType.Standart)
                    generateScriptDropPrimaryKeyIndex(result, index);
            return result;
        }

        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            List<string> result = new List<string>();
            foreach (MSSQLIndex index in Indexes)
                if (index.Type != MSSQLIndexType.Standart)
                    generateScriptCreatePrimaryKeyIndex(result, index);
            return result;
        }

        protected void generateScriptDropPrimaryKeyIndex(List<string> result, MSSQLIndex index)
        {
            // Primary keys and unique constraints are constraints and must be dropped through
            // ALTER TABLE; other unique indexes are dropped with DROP INDEX ... ON the table.
            if (index.IsPrimaryKey || index.IsUniqueKey)
                result.Add("ALTER TABLE " + FullNameQuoted + " DROP CONSTRAINT " + index.NameQuoted + ";");
            else
                result.Add("DROP INDEX " + index.NameQuoted + " ON " + FullNameQuoted + ";");
        }

        protected void generateScriptCreatePrimaryKeyIndex(List<string> result, MSSQLIndex index)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder included = new StringBuilder();
            // Columns listed in IncludedColumns go to the INCLUDE list; the rest become key
            // columns with their sort order. For example, A descending, B, and included C give (A
            // DESC, B ASC) INCLUDE (C), with each name in quoted form.
            foreach (MSSQLColumn column in index.IndexedColumns)
            {
                if (index.IncludedColumns.ContainsKey(column.Name))
                    included.Append(included.Length > 0 ? ", " : string.Empty).Append(column.NameQuoted);
                else
                    columns.Append(columns.Length > 0 ? ", " : string.Empty).Append(column.NameQuoted).Append(column.Desc ? " DESC" : " ASC");
            }
            string clustered = index.IsClustered ? "CLUSTERED" : "NONCLUSTERED";
            StringBuilder sql = new StringBuilder();
            // Constraint syntax takes no INCLUDE or WHERE, so those clauses are added only for
            // unique indexes.
            if (index.IsPrimaryKey || index.IsUniqueKey)
                sql.AppendFormat("ALTER TABLE {0} ADD CONSTRAINT {1} {2} {3} ({4})", FullNameQuoted, index.NameQuoted,
                    index.IsPrimaryKey ? "PRIMARY KEY" : "UNIQUE", clustered, columns);
            else
            {
                // This branch always writes UNIQUE, because only non-Standart indexes that are not
                // constraints reach it.
                sql.AppendFormat("CREATE UNIQUE {0} INDEX {1} ON {2} ({3})", clustered, index.NameQuoted, FullNameQuoted, columns);
                if (included.Length > 0)
                    sql.AppendFormat(" INCLUDE ({0})", included);
                if (!string.IsNullOrEmpty(index.Filer))
                    sql.Append(" WHERE ").Append(index.Filer);
            }
            // ALLOW_ROW_LOCKS and ALLOW_PAGE_LOCKS are the negations of the Disallow flags, so
            // DisallowPageLock true writes ALLOW_PAGE_LOCKS = OFF.
            sql.AppendFormat(" WITH (PAD_INDEX = {0}, STATISTICS_NORECOMPUTE = {1}, IGNORE_DUP_KEY = {2}, ALLOW_ROW_LOCKS = {3}, ALLOW_PAGE_LOCKS = {4}",
                onOff(index.IndexPadding), onOff(index.StatsNoRecompute), onOff(index.IgnoreDuplKeys), onOff(!index.DisallowRowLock), onOff(!index.DisallowPageLock));
            // A fill factor of 0 leaves FILLFACTOR out, which keeps the server default.
            if (index.FillFactor > 0)
                sql.Append(", FILLFACTOR = ").Append(index.FillFactor);
            sql.Append(")");
            // Without a file group, SQL Server places the index in its default location.
            if (!string.IsNullOrEmpty(index.FileGroup))
                sql.Append(" ON ").Append(Quote(index.FileGroup));
            result.Add(sql.Append(";").ToString());
        }

        private static string onOff(bool value)
        {
            return value ? "ON" : "OFF";
        }
    }
}
