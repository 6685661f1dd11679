/*
 * Scripts the ASE statements that surround data synchronization for one table. It drops and
 * re-adds the table's foreign keys, drops and re-creates primary key and unique constraints from
 * its indexes, and enables or disables its triggers. Each method returns one statement per
 * matching item, ending in a semicolon and newline. A collection with no matching items gives an
 * empty list. The foreign key and trigger collections are created in OnCreated before base
 * initialization, which also creates the index collection the constraint methods read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseTable : SybaseAseObjectWithColumns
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

        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            // Both collections must exist before any scripting method runs, since each method
            // enumerates them without a null check.
            m_itreecollForeignKeys = new DictionaryList(SQLObject.SQLServerForeignKey);
            m_itreecollTriggers = new DictionaryList(SQLObject.Triggers);
            base.OnCreated();
        }

        /// <summary>
        /// Disables foreign keys by dropping each one with ALTER TABLE ... DROP CONSTRAINT. The
        /// statement targets the referencing table named by the constraint, qualified as
        /// database.owner.table; ScriptEnableForeignKeys rebuilds the same constraints.
        /// </summary>
        public override List<string> ScriptDisableForeignKeys()
        {
            List<string> script = new List<string>();
            StringBuilder sb;
            foreach (SybaseAseForeignKey currentConstraint in ForeignKeys)
            {
                sb = new StringBuilder();
                sb.Append("ALTER TABLE ");
                sb.Append(currentConstraint.ReferencingDatabaseName + "." + currentConstraint.ReferencingOwner + "." + currentConstraint.ReferencingTableName);
                sb.Append(" DROP CONSTRAINT ");
                sb.Append(currentConstraint.NameQuoted);
                sb.Append(";");
                sb.Append(Environment.NewLine);

                script.Add(sb.ToString());
            }

            return script;
        }

        /// <summary>
        /// Re-creates each foreign key from its stored metadata. For columns a and b referencing x
        /// and y, the statement reads ALTER TABLE db.owner.child ADD CONSTRAINT name FOREIGN KEY
        /// (a, b) REFERENCES db.owner.parent (x, y); with a line break before REFERENCES.
        /// </summary>
        public override List<string> ScriptEnableForeignKeys()
        {
            List<string> script = new List<string>();
            StringBuilder statementText;
            foreach (SybaseAseForeignKey constraint in ForeignKeys)
            {
                statementText = new StringBuilder();
                statementText.Append("ALTER TABLE ");
                statementText.Append(constraint.ReferencingDatabaseName + "." + constraint.ReferencingOwner + "." + constraint.ReferencingTableName);
                statementText.Append(" ADD CONSTRAINT ");
                statementText.Append(constraint.NameQuoted);
                statementText.Append(" FOREIGN KEY (");
                foreach (string referencingColumn in constraint.ReferencingColumns)
                {
                    statementText.Append(referencingColumn);
                    statementText.Append(", ");
                }
                // Removes the ", " after the last column; the constraint is expected to list at
                // least one column for this trim to work.
                statementText.Remove(statementText.Length - 2, 2);
                statementText.Append(")");
                statementText.Append(Environment.NewLine);
                statementText.Append(" REFERENCES ");
                statementText.Append(constraint.ReferencedDatabaseName + "." + constraint.ReferencedOwner + "." + constraint.ReferencedTableName);
                statementText.Append(" (");
                foreach (string referencedColumn in constraint.ReferencedColumns)
                {
                    statementText.Append(referencedColumn);
                    statementText.Append(", ");
                }
                statementText.Remove(statementText.Length - 2, 2);
                statementText.Append(");");
                statementText.Append(Environment.NewLine);
                script.Add(statementText.ToString());
            }

            return script;
        }

        /// <summary>
        /// Only indexes backing a primary key or unique constraint are dropped, by constraint name
        /// on this table's FullName; plain indexes are left in place.
        /// </summary>
        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            List<string> script = new List<string>();
            foreach (SybaseAseIndex currentIndex in Indexes)
            {
                if (currentIndex.OnPrimaryKey || currentIndex.OnUniqueConstraint)
                {
                    StringBuilder buffer = new StringBuilder();
                    buffer.Append("ALTER TABLE ");
                    buffer.Append(FullName);
                    buffer.Append(" DROP CONSTRAINT ");
                    buffer.Append(currentIndex.NameQuoted);
                    buffer.Append(";");
                    buffer.Append(Environment.NewLine);
                    script.Add(buffer.ToString());
                }
            }

            return script;
        }

        /// <summary>
        /// Re-creates the constraints dropped by ScriptDropPrimaryKeyIndexes. PRIMARY KEY wins over
        /// UNIQUE when both flags are set, and IsClustered picks CLUSTERED or NONCLUSTERED.
        /// </summary>
        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            List<string> script = new List<string>();
            StringBuilder sb;
            foreach (SybaseAseIndex currentIndex in Indexes)
            {
                if (currentIndex.OnUniqueConstraint || currentIndex.OnPrimaryKey)
                {
                    sb = new StringBuilder();
                    sb.Append("ALTER TABLE ");
                    sb.Append(FullName);
                    sb.Append(" ADD CONSTRAINT ");
                    sb.Append(currentIndex.NameQuoted);

                    if (currentIndex.OnPrimaryKey)
                    {
                        sb.Append(" PRIMARY KEY ");
                    }
                    else
                    {
                        sb.Append(" UNIQUE ");
                    }

                    if (currentIndex.IsClustered)
                    {
                        sb.Append("CLUSTERED ");
                    }
                    else
                    {
                        sb.Append("NONCLUSTERED ");
                    }

                    sb.Append("(");
                    // Columns come from the index's SortedList values, so they appear in key order
                    // and by their unquoted names.
                    foreach (SybaseAseColumn col in currentIndex.IndexedColumns.Values)
                    {
                        sb.Append(col.Name);
                        sb.Append(", ");
                    }

                    sb.Remove(sb.Length - 2, 2);
                    sb.Append(")");
                    sb.Append(Environment.NewLine);

                    // The WITH clause carries FILLFACTOR when it is positive, otherwise
                    // MAX_ROWS_PER_PAGE. RESERVEPAGEGAP is added unless it is the -1 set by
                    // SybaseAseIndex.OnCreated. FillFactor 80 with gap 4 gives "WITH
                    // FILLFACTOR=80, RESERVEPAGEGAP=4;". The defaults 0 and -1 with MaxRowsPerPage
                    // 0 give "WITH MAX_ROWS_PER_PAGE=0;".
                    sb.Append(" WITH ");
                    if (currentIndex.FillFactor > 0)
                    {
                        sb.Append(string.Format("FILLFACTOR={0}", currentIndex.FillFactor));
                    }
                    else
                    {
                        sb.Append(string.Format("MAX_ROWS_PER_PAGE={0}", currentIndex.MaxRowsPerPage));
                    }

                    if (currentIndex.ReservePageGap != -1)
                    {
                        sb.Append(string.Format(", RESERVEPAGEGAP={0}", currentIndex.ReservePageGap));
                    }

                    sb.Append(";");
                    sb.Append(Environment.NewLine);
                    script.Add(sb.ToString());
                }
            }
            return script;
        }

        public override List<string> ScriptDisableTriggers()
        {
            return scriptTriggers(false);
        }

        public override List<string> ScriptEnableTriggers()
        {
            return scriptTriggers(true);
        }

        /// <summary>
        /// Emits ALTER TABLE &lt;table&gt; ENABLE TRIGGER &lt;trigger&gt;, or the DISABLE form, for
        /// every trigger in the collection's values, naming each by its FullName.
        /// </summary>
        private List<string> scriptTriggers(bool enable)
        {
            List<string> script = new List<string>();
            StringBuilder buffer;
            foreach (SybaseAseTrigger currentTrigger in Triggers.Values)
            {
                buffer = new StringBuilder();
                buffer.Append("ALTER TABLE ");
                buffer.Append(FullName);
                if (enable)
                {
                    buffer.Append(" ENABLE ");
                }
                else
                {
                    buffer.Append(" DISABLE ");
                }

                buffer.Append("TRIGGER ");
                buffer.Append(currentTrigger.FullName);
                buffer.Append(";");
                buffer.Append(Environment.NewLine);
                script.Add(buffer.ToString());
            }

            return script;
        }

    }
}
