/*
 * Generates DB2 DDL statements that drop and recreate a table's primary keys, unique constraints,
 * indexes and foreign keys, returning each statement as a separate string in a list. The key and
 * index methods read both the constraint collection, skipping foreign keys, and the index
 * collection; the two foreign-key methods read only foreign-key constraints through the
 * Constraints property. Every method adds one blank-line entry before its first statement, so an
 * empty list means there was nothing to script. Table and index names are qualified with the
 * parent's quoted name.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using System;
using System.Collections.Generic;
using System.Text;

namespace Quest.DataCompare.PLDB2
{
    internal class CNSDB2Table : CNSDB2ObjectWithColumns
    {
        /// <summary>
        /// Exposes the constraint collection that the foreign-key scripting methods iterate; the
        /// key and index methods read the backing field directly.
        /// </summary>
        public DictionaryList Constraints
        {
            get
            {
                return m_itreecollConstraints;
            }
        }

        /// <summary>
        /// Reports this object as a table to the shared comparison code.
        /// </summary>
        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }
        /// <summary>
        /// Builds drop statements for non-foreign-key constraints first, then one DROP INDEX per
        /// index, so constraints come before indexes in the returned list.
        /// </summary>
        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            var retval = new List<string>();
            // A single flag shared by both loops, so only one blank separator entry is added, even
            // when both constraints and indexes exist.
            bool retChange = true;
            foreach (CNSDB2Constraint item in m_itreecollConstraints)
            {
                if (item.ConstraintType != SQLObject.ForeignKey)
                {
                    if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                    var script = new StringBuilder();

                    script.Append("ALTER TABLE " + this.Parent.NameQuoted + "." + NameQuoted);
                    // An unnamed primary key is dropped with DROP PRIMARY KEY, while an unnamed
                    // unique constraint is dropped with DROP UNIQUE followed by its quoted name.
                    if (item.Unnamed)
                    {
                        script.Append(" DROP ");
                        if (item.ConstraintType == SQLObject.PrimaryKey)
                            script.Append("PRIMARY KEY");
                        else
                            script.Append("UNIQUE " + item.NameQuoted);
                    }
                    else
                    {
                        
                        script.Append(" DROP CONSTRAINT " + item.NameQuoted);
                    }
                    // Each statement ends with a semicolon and a newline, so the list entries can
                    // be concatenated directly into a script.
                    retval.Add(script.ToString() + ";" + Environment.NewLine);
                }
            }

            // Every index is dropped whatever its type, including those typed as primary or unique
            // keys.
            foreach (CNSDB2Index item in m_itreecollIndexes)
            {
                if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                var script = new StringBuilder();
                script.Append("DROP INDEX " + this.Parent.NameQuoted + "." + item.NameQuoted);
                retval.Add(script.ToString() + ";" + Environment.NewLine);
            }
            return retval;
        }
        /// <summary>
        /// Emits the reverse of the drop script: indexes are created first, then the
        /// non-foreign-key constraints are added with ALTER TABLE.
        /// </summary>
        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            var retval = new List<string>();
            bool retChange = true;

            //Scripts out all Indexes
            foreach (CNSDB2Index item in m_itreecollIndexes)
            {
                if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                var script = new StringBuilder();
                // Primary key, unique key and unique index types all become CREATE UNIQUE INDEX,
                // and only plain indexes are created without UNIQUE.
                if (item.Type == DB2IndexType.Index)
                {
                    script.Append("CREATE INDEX " + this.Parent.NameQuoted + "." + item.NameQuoted);
                    script.Append(" ON " + this.Parent.NameQuoted + "." + this.NameQuoted);
                }
                else if (item.Type == DB2IndexType.UniqueIndex || item.Type == DB2IndexType.PrimaryKey || item.Type == DB2IndexType.UniqueKey)
                {
                    script.Append("CREATE UNIQUE INDEX " + this.Parent.NameQuoted + "." + item.NameQuoted);
                    script.Append(" ON " + this.Parent.NameQuoted + "." + this.NameQuoted);
                    
                }
                else if (item.Type == DB2IndexType.UniqueWhereNotNull)
                {
                    script.Append("CREATE UNIQUE WHERE NOT NULL INDEX " + this.Parent.NameQuoted + "." + item.NameQuoted);
                    script.Append(" ON " + this.Parent.NameQuoted + "." + this.NameQuoted);
                }

                script.Append(" (");
                foreach (CNSDB2Column it in item.Columns)
                {
                    script.Append(it.NameQuoted + ", ");
                }
                // Strips the trailing comma and space after the last column; for columns A and B,
                // "A, B, " becomes "A, B".
                script.Remove(script.Length - 2, 2);
                script.Append(");" + Environment.NewLine);
                retval.Add(script.ToString());
            }

            //scripts Other Constraints
            foreach (CNSDB2Constraint item in m_itreecollConstraints)
            {
                
                // Foreign keys are excluded here because ScriptEnableForeignKeys creates them.
                if (item.ConstraintType != SQLObject.ForeignKey)
                {
                    if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                    var script = new StringBuilder();
                    script.Append("ALTER TABLE " + this.Parent.NameQuoted + "." + NameQuoted);
                    // Any non-foreign-key constraint that is not a unique key is written as a
                    // primary key.
                    if (item.ConstraintType == SQLObject.UniqueKey)
                    {
                        if (item.Unnamed)
                            script.Append(" ADD UNIQUE ");
                        else
                            script.Append(" ADD CONSTRAINT " + item.NameQuoted + " UNIQUE ");
                    }
                    else
                    {
                        if (item.Unnamed)
                            script.Append(" ADD PRIMARY KEY ");
                        else
                            script.Append(" ADD CONSTRAINT " + item.NameQuoted + " PRIMARY KEY ");
                    }
                    script.Append("(");
                    foreach (CNSDB2Column colitem in item.Columns)
                    {
                        script.Append(colitem.NameQuoted + ", ");
                    }
                    // Removes the final ", " in the same way as the index column list above.
                    script.Remove(script.Length - 2, 2);
                    script.Append(");" + Environment.NewLine);
                    retval.Add(script.ToString());
                }
            }
            return retval;
        }
        /// <summary>
        /// Foreign keys are disabled by dropping them outright, and ScriptEnableForeignKeys
        /// rebuilds them from the stored constraint metadata.
        /// </summary>
        public override List<string> ScriptDisableForeignKeys()
        {
            var retval = new List<string>();
            bool retChange = true;
            foreach (CNSDB2Constraint item in Constraints)
            {
                if (item.ConstraintType == SQLObject.ForeignKey)
                {
                    if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                    string script = string.Format("ALTER TABLE {0}.{1} DROP CONSTRAINT {2};" + Environment.NewLine, this.Parent.NameQuoted, NameQuoted, item.NameQuoted);
                    retval.Add(script);
                }
            }
            return retval;
        }
        /// <summary>
        /// Recreates each foreign key with its column lists, its delete rule, its update rule where
        /// the server allows one, and its enforcement and optimisation settings.
        /// </summary>
        public override List<string> ScriptEnableForeignKeys()
        {
            var retval = new List<string>();
            bool retChange = true;


            foreach (CNSDB2Constraint item in Constraints)
            {
                if (item.ConstraintType == SQLObject.ForeignKey)
                {
                    if (retChange) { retval.Add(new StringBuilder().AppendLine().ToString()); retChange = false; }
                    var script = new StringBuilder();

                    script.Append("ALTER TABLE " + Parent.NameQuoted + "." + NameQuoted + " ADD CONSTRAINT ");
                    script.Append(item.Name + " FOREIGN KEY (");
                    for (int i = 0; i < item.Columns.Count; i++)
                    {
                        script.Append(((CNSDB2Column)item.Columns[i]).NameQuoted);
                        // Appends a separator after every column except the last; with three
                        // columns, indexes 0 and 1 get ", " and index 2 gets none.
                        if (i <= item.Columns.Count - 2)
                            script.Append(", ");
                    }
                    // The referenced schema, table and column names are appended as delimited
                    // identifiers.
                    script.Append(") REFERENCES " + Quote(item.RefTableSchemaName) + "." + Quote(item.RefTableName) + "(");
                    for (int i = 0; i < item.RefColumns.Count; i++)
                    {
                        script.Append(Quote(Convert.ToString(item.RefColumns[i])));
                        if (i <= item.Columns.Count - 2)
                            script.Append(", ");
                    }
                    script.Append(") ");
                    script.Append("ON DELETE ");
                    // Any delete rule other than NoAction, Cascade or Restrict is written as SET
                    // NULL.
                    if (item.fkOnDelete == ForeignKeyOnDelete.NoAction)
                        script.Append("NO ACTION ");
                    else if (item.fkOnDelete == ForeignKeyOnDelete.Cascade)
                        script.Append("CASCADE ");
                    else if (item.fkOnDelete == ForeignKeyOnDelete.Restrict)
                        script.Append("RESTRICT ");
                    else
                        script.Append("SET NULL ");

                    // The ON UPDATE clause is left out entirely when the connection reports a z/OS
                    // server; otherwise NoAction maps to NO ACTION and every other value to
                    // RESTRICT.
                    if (((CNSDB2Connection)Connection).ServerOSType != ServerOS.zOS)
                    {
                        script.Append("ON UPDATE ");
                        if (item.fkOnUpdate == ForeignKeyOnUpdate.NoAction)
                            script.Append("NO ACTION ");
                        else
                            script.Append("RESTRICT ");
                    }

                    // Enforcement and query optimisation are always written explicitly.
                    if (item.Enforced)
                        script.Append("ENFORCED ");
                    else
                        script.Append("NOT ENFORCED ");
                    if (item.EnableQueryOpt)
                        script.Append("ENABLE QUERY OPTIMIZATION ");
                    else
                        script.Append("DISABLE QUERY OPTIMIZATION ");

                    // Each clause ends with a trailing space, so the semicolon follows a space, as
                    // in "... DISABLE QUERY OPTIMIZATION ;".
                    script.Append(";" + Environment.NewLine);
                    retval.Add(script.ToString());
                }
            }
            return retval;
        }
    }
}
