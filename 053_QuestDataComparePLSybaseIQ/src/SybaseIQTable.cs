/*
 * Extends the Sybase IQ column object with foreign-key and trigger collections. It scripts the
 * statements that drop and restore foreign keys and primary keys, and that switch trigger firing,
 * around a sync. Each Script method returns one statement string per matching item, or an empty
 * list when nothing matches. Each disable or drop method and its matching enable or create method
 * read the same collections, so those collections must not change between the two calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
namespace Quest.DataCompare.PLSybaseIQ {
    public class SybaseIQTable : SybaseIQObjectWithColumns
    {
        private DictionaryList m_itreecollForeignKeys;
        private DictionaryList m_itreecollTriggers;
        public DictionaryList ForeignKeys
        {
            get { return m_itreecollForeignKeys; }
        }
        public DictionaryList Triggers
        {
            get { return m_itreecollTriggers; }
        }

        #region Overrides
        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            // Both collections exist before base initialisation, which creates the index
            // collection.
            m_itreecollForeignKeys = new DictionaryList(SQLObject.SybaseIQForeignKey);
            m_itreecollTriggers = new DictionaryList(SQLObject.Triggers);
            base.OnCreated();
        }

        public override List<string> ScriptDisableForeignKeys()
        {
            List<string> list = new List<string>();
            // Every entry must be a SybaseIQForeignKey, or the foreach cast throws. For example,
            // owner dbo and table orders give "ALTER TABLE dbo.orders DROP FOREIGN KEY " followed
            // by the key's FullName and ";".
            foreach (SybaseIQForeignKey fk in ForeignKeys)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ALTER TABLE ");
                sb.Append(fk.ReferencingOwner + "." + fk.ReferencingTableName);
                sb.Append(" DROP FOREIGN KEY ");
                sb.Append(fk.FullName);
                sb.Append(";");
                sb.Append(Environment.NewLine);

                list.Add(sb.ToString());
            }
            return list;
        }

        public override List<string> ScriptEnableForeignKeys()
        {
            List<string> list = new List<string>();
            foreach (SybaseIQForeignKey fk in ForeignKeys)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ALTER TABLE ");
                // Owner and table are joined unquoted, while the key name uses NameQuoted here.
                sb.Append(fk.ReferencingOwner + "." + fk.ReferencingTableName);
                sb.Append(" ADD FOREIGN KEY ");
                sb.Append(fk.NameQuoted);
                sb.Append(" (");
                // Column names are joined with ", " and the trailing separator is removed, so a
                // and b give "(a, b)". Each list needs at least one column.
                foreach (string col in fk.ReferencingColumns)
                {
                    sb.Append(col);
                    sb.Append(", ");
                }
                //remove last 2 spaces and ','
                sb.Remove(sb.Length - 2, 2);
                sb.Append(")");
                sb.Append(Environment.NewLine);

                // The REFERENCES part starts on a new line and lists the referenced columns in the
                // same way.
                sb.Append(" REFERENCES ");
                sb.Append(fk.ReferencedOwner + "." + fk.ReferencedTableName);
                sb.Append(" (");
                foreach (string col in fk.ReferencedColumns)
                {
                    sb.Append(col);
                    sb.Append(", ");
                }
                //remove last 2 spaces and ','
                sb.Remove(sb.Length - 2, 2);
                sb.Append(");");
                sb.Append(Environment.NewLine);

                list.Add(sb.ToString());
            }
            return list;
        }
        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            List<string> list = new List<string>();
            foreach (SybaseIQIndex index in Indexes)
            {
                // Only primary-key indexes produce a statement, one for each such index. No key
                // name is needed.
                if (index.OnPrimaryKey)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("ALTER TABLE ");
                    sb.Append(FullName);
                    sb.Append(" DELETE primary key ");
                    sb.Append(";");
                    sb.Append(Environment.NewLine);

                    list.Add(sb.ToString());
                }
            }
            return list;
        }

        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            List<string> list = new List<string>();
            foreach (SybaseIQIndex index in Indexes)
            {
                if (index.OnPrimaryKey)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("ALTER TABLE ");
                    sb.Append(FullName);
                    sb.Append(" ADD primary key ");
                    sb.Append("(");
                    // Values must be SybaseIQColumn objects. They follow the SortedList key order
                    // and are written unquoted, so keys 1 and 2 for columns a and b give "(a, b)".
                    foreach (SybaseIQColumn col in index.IndexedColumns.Values)
                    {
                        sb.Append(col.Name);
                        sb.Append(", ");
                    }
                    //remove last 2 spaces and ','
                    sb.Remove(sb.Length - 2, 2);
                    sb.Append(")");
                    sb.Append(";");
                    sb.Append(Environment.NewLine);

                    list.Add(sb.ToString());
                }
            }
            return list;
        }

        public override List<string> ScriptDisableTriggers()
        {
            return scriptTriggers(false);
        }
        public override List<string> ScriptEnableTriggers()
        {
            return scriptTriggers(true);
        }

        private List<string> scriptTriggers(bool enable)
        {
            List<string> list = new List<string>();
            // A single database-wide FIRE_TRIGGERS statement is emitted only when the table has at
            // least one trigger, however many it has.
            if (Triggers.Values.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                if (enable)
                {
                    sb.Append("SET OPTION FIRE_TRIGGERS = ON;");
                }
                else
                {
                    // The disable script carries an SQL comment line stating that only a user with
                    // DBA authority can set FIRE_TRIGGERS.
                    sb.Append("-- FIRE_TRIGGERS controls whether triggers are fired in the database. Only a user with DBA authority can set this option.");
                    sb.Append(Environment.NewLine);
                    sb.Append("SET OPTION FIRE_TRIGGERS = OFF;");
                }
                sb.Append(Environment.NewLine);
                list.Add(sb.ToString());
            }
            return list;
        }

        #endregion
    }
}
