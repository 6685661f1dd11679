/*
 * Finds rows in a MySQL table that repeat exactly across every column and lets the user edit them
 * in a grid. The edits are written back to the real table. GetDuplicateRows builds the column
 * lists once, then BuildTempTable copies each duplicate set into the session temporary table
 * duptable2, which gets a surrogate key. RetrieveDupTempRows loads that table and prepares insert
 * and update commands for it. On posting, the handler applies grid edits to duptable2, deletes
 * every affected set from the real table, and reinserts duptable2's rows. Refresh is blocked while
 * edits are pending, because rebuilding the temporary tables would discard them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Trl;


namespace Quest.Toad.MySQL
{
    public sealed class MySQLDuplicatesEditForm : TableDuplicatesEditForm
    {
        #region Declarations and Constructor

        /// <summary>
        /// Reads and writes duptable2, not the real table. It is replaced on each retrieval.
        /// </summary>
        ToadDataAdapter dupsAdapter;
        FastTable resultTable;
        string dbName;
        string dupsTable;

        /// <summary>
        /// These builders are filled once by GetColumnLists and reused by every later statement.
        /// aliasColumnList prefixes columns with a., and the two where clauses compare columns
        /// null-safely.
        /// </summary>
        StringBuilder aliasColumnList;
        StringBuilder allColumnList;
        StringBuilder groupColumnList;
        StringBuilder groupSelectColumnList;
        StringBuilder whereClause;
        StringBuilder whereClauseAlt;

        MySQLConnection connection;
        /// <summary>
        /// The number of rows loaded, later increased to number new grid rows.
        /// </summary>
        int rowCount = 0;

        public MySQLDuplicatesEditForm()
            : base()
        {
            aliasColumnList = new StringBuilder();
            allColumnList = new StringBuilder();
            groupColumnList = new StringBuilder();
            groupSelectColumnList = new StringBuilder();
            whereClause = new StringBuilder();
            whereClauseAlt = new StringBuilder();

            this.toadGridControl1.CustomPostChanges += new ToadGridControl.CustomPostChangesHandler(this.toadGridControl1_CustomPostChanges);
        }
        #endregion

        public static void ShowForm(object sender, ITrl[] targetTrls)
        {
            MySQLDuplicatesEditForm dupForm = new MySQLDuplicatesEditForm();
            // Only the first selected table is examined.
            dupForm.GetDuplicateRows(targetTrls[0]);

            if (dupForm.rowCount > 0)
            {
                Global.MainForm.AddDocument(dupForm);
            }
            else
            {
                ConfirmationForm.Show(Global.GetString(typeof(MySQLDuplicatesEditForm), "No duplicate records found"), new ConfParam[0]);
            }
        }

        protected override int GetDuplicateRows(ITrl table)
        {
            // Uses the application's current connection, and all later statements in this form run
            // on it.
            connection = Global.CurrentConnection as MySQLConnection;

            // Initialize variables
            TrlScheme scheme = connection.Scheme;
            // Database and table names are quoted only when the scheme says they need it. The
            // quoted forms are what the SQL strings below embed.
            dbName = scheme.NeedsQuoteInSql(connection, table.Parser.Schema) ? scheme.Quote(connection, table.Parser.Schema, false) : table.Parser.Schema;
            dupsTable = scheme.NeedsQuoteInSql(connection, table.Parser.DatabaseObject) ? scheme.Quote(connection, table.Parser.DatabaseObject, true) : table.Parser.DatabaseObject;

            // Grid rows are keyed by the surrogate id that BuildTempTable adds to duptable2.
            KeyColumn = "DupPrimaryID";

            Caption = Global.GetString(typeof(MySQLDuplicatesEditForm), "{0} - {1}", Caption, table.Parser.DatabaseObject);

            // Must run before BuildTempTable, whose GROUP BY and join conditions come from these
            // lists.
            GetColumnLists(table);

            BuildTempTable();

            // Retrieve rows and return count
            rowCount = RetrieveDupTempRows();
            return rowCount;
        }

        private void ExecuteNonQuery(string sql, params object[] param)
        {
            // Sends the statement through the adapter's select command, so it executes immediately
            // without returning rows.
            ToadDataAdapter adapter = connection.Adapter(sql, param);
            adapter.DbDataAdapter.SelectCommand.ExecuteNonQuery();
        }

        // Override so you don't have use the sql grid and its custom command builder
        protected override void toadGridControl1_CustomPostChanges(object sender,
            ToadGridControl.CustomPostChangesEventArgs args)
        {
            FastTable ft = toadGridControl1.DataSource as FastTable;

            try
            {
                // duptable2 is the source of truth for all the sets shown. Only the rows of those
                // sets in the real table are touched.
                if (ft != null && ft.HasChanges && dupsAdapter != null)
                {
                    // duptable takes the rows duptable2 holds before this post. Those are the rows
                    // the real table holds for these sets, so they are the ones to replace.
                    ExecuteNonQuery("DROP TEMPORARY TABLE IF EXISTS duptable");
                    // Grouping by every column leaves one row per distinct value set. For example,
                    // three copies of (1,'x') collapse to a single (1,'x').
                    ExecuteNonQuery("CREATE TEMPORARY TABLE duptable SELECT " + allColumnList.ToString() +
                        " FROM duptable2 GROUP BY " + groupColumnList.ToString());

                    // First update the temp table
                    dupsAdapter.Update(ft);

                    // get added and modified changes
                    DataTable dt = ft.GetChanges(new DefaultFastConversion());
                    // have to do this before delete because it will cause modified
                    // rows to add, change their DupPrimaryID, which we have to prevent
                    ft.AcceptChanges();

                    // then remove added/modified changes from temp table
                    if (dt != null)
                    {
                        FastRow fr;
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows that are now saved leave the grid. Deleted rows already
                            // vanished when changes were accepted.
                            if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                            {
                                fr = ft.FindFirstRow("DupPrimaryID", dr["DupPrimaryID"]);
                                if (fr != null)
                                {
                                    ft.Rows.Remove(fr);
                                    ft.AcceptChanges();
                                }
                            }
                        }
                    }

                    IDbConnection conn = connection.Db(ConnectionType.Long);

                    ExecuteNonQuery("COMMIT");
                    ExecuteNonQuery("START TRANSACTION");

                    // delete data from dups table
                    ExecuteNonQuery("DELETE " + dupsTable + " FROM " + dupsTable + " INNER JOIN duptable" +
                        " ON " + whereClauseAlt.ToString());

                    // remove duptable data
                    ExecuteNonQuery("DROP TEMPORARY TABLE IF EXISTS duptable");

                    // replace dups table data with modified data
                    ExecuteNonQuery("INSERT INTO " + dupsTable + " SELECT " + allColumnList.ToString() +
                        " FROM duptable2");
                    ExecuteNonQuery("COMMIT");

                    connection.CommitConnection(conn);
                }
            }
            catch (Exception ex)
            {
                // A failed rollback is ignored, so that the original exception is the one
                // reported.
                try
                {
                    ExecuteNonQuery("ROLLBACK");
                }
                catch (Exception)
                {
                }
                if (ft != null)
                {
                    // Puts the grid back to its pre-post state, because the database statements
                    // did not complete.
                    ft.RejectChanges();
                }
                NotificationManager.Exception(this, ex);
            }

            btnRefresh.Enabled = true;
            // Stops the grid from running its own posting logic after this handler.
            args.Handled = true;
        }

        protected override void btnRefresh_click(object sender, EventArgs e)
        {
            BuildTempTable();

            // Retrieve rows and set count
            rowCount = RetrieveDupTempRows();
        }

        private void resultTable_RowChanged(object sender, FastRowChangedArgs e)
        {
            // Refresh rebuilds the temporary tables, which would lose unposted edits, so it is
            // allowed only when nothing is pending.
            if (resultTable.HasChanges)
            {
                btnRefresh.Enabled = false;
            }
            else
            {
                btnRefresh.Enabled = true;
            }

            if (e.Operation == FastRowChangedArgs.RowOperation.RowAdd && 
                e.OldRow == null &&
                e.NewRow[resultTable.Columns.IndexOf("DupPrimaryID")] == null)
            {
                // Gives a new grid row a local key one above the current count. For example, with
                // 5 rows loaded, the first added row gets 6. The insert command leaves this column
                // out, so the server assigns its own id.
                e.NewRow[resultTable.Columns.IndexOf("DupPrimaryID")] = (long)(++rowCount);
            }
        }

        #region Utility methods

        private void GetColumnLists(ITrl table)
        {
            // Initialize variables
            TrlScheme scheme = connection.Scheme;

            // Retrieve columns
            TableTrl tableTrl = new TableTrl(table.Parser.ToString(), connection);
            string columnName;
            foreach (Trl.ColumnTrl column in tableTrl.GetColumnTrls())
            {
                // Quoted names are used throughout, so the generated SQL accepts columns with
                // reserved words or special characters.
                columnName = scheme.NeedsQuoteInSql(connection, column.Name) ? scheme.Quote(connection, column.Name, true) : column.Name;

                // aliasColumnList and allColumnList grow together, so one length check places both
                // separators. The same holds for the four lists checked next.
                if (aliasColumnList.Length > 0)
                {
                    aliasColumnList.Append(", ");
                    allColumnList.Append(", ");
                }
                if (groupColumnList.Length > 0)
                {
                    groupSelectColumnList.Append(", ");
                    groupColumnList.Append(", ");
                    whereClause.Append(" and ");
                    whereClauseAlt.Append(" and ");
                }
                aliasColumnList.Append("a." + columnName);
                allColumnList.Append(columnName);
                groupSelectColumnList.Append(columnName);
                groupColumnList.Append(columnName);
                // Plain = is never true when either side is NULL, so the extra clause makes two
                // NULLs match. For column c this gives "(a.c = b.c or (b.c is null and a.c is
                // null))".
                whereClause.Append("(a." + columnName + " = b." + columnName +
                    " or (b." + columnName + " is null and a." + columnName + " is null))");
                whereClauseAlt.Append("(duptable." + columnName + " = " + dupsTable + "." + columnName +
                    " or (" + dupsTable + "." + columnName + " is null and duptable." + columnName + " is null))");
            }
        }

        /// <summary>
        /// Order matters: the surrogate key is added after duptable2 is filled, so every copy gets
        /// a distinct number.
        /// </summary>
        private void BuildTempTable()
        {
            ExecuteNonQuery("USE " + dbName);
            ExecuteNonQuery("DROP TEMPORARY TABLE IF EXISTS duptable");
            ExecuteNonQuery("DROP TEMPORARY TABLE IF EXISTS duptable2");

            // Get duplicate rows into temp table, then from that get all rows in
            //  all the duplicate sets
            ExecuteNonQuery("CREATE TEMPORARY TABLE duptable SELECT * FROM " + dupsTable +
                " GROUP BY " + groupColumnList.ToString() +
                " HAVING count(*) > 1");
            ExecuteNonQuery("COMMIT");

            // Joining the table back to those sets brings in every copy. Three identical rows give
            // one duptable row but three duptable2 rows.
            ExecuteNonQuery("CREATE TEMPORARY TABLE duptable2 SELECT " + aliasColumnList.ToString() +
                " FROM " + dupsTable + " a, duptable b WHERE " + whereClause.ToString());

            //Add an auto-incrementing primary key
            ExecuteNonQuery("COMMIT");
            // The copies are otherwise indistinguishable, so this key is what lets the grid update
            // or delete a single one.
            ExecuteNonQuery("ALTER TABLE duptable2 ADD dupprimaryid INT UNSIGNED NOT NULL " +
                "AUTO_INCREMENT, ADD PRIMARY KEY (dupprimaryid)");

            ExecuteNonQuery("COMMIT");
        }
 
        private int RetrieveDupTempRows()
        {
            // Fill fasttable from duptable2
            resultTable = new FastTable();
            dupsAdapter = connection.Adapter("SELECT * FROM duptable2 ORDER BY " + groupColumnList.ToString());
            dupsAdapter.Fill(resultTable);

            // Set up the appropriate fields first(all the columns must already exist in the table)
            resultTable.Columns["DupPrimaryID"].Caption = "";
            // Marks the column that CreateInsertCommand leaves out of the INSERT.
            resultTable.Columns["DupPrimaryID"].ExtendedProperties["AutoInc"] = true;

            // The first time through, create a command builder and create insert/update commands
            if (dupsAdapter.DbDataAdapter.InsertCommand == null)
            {
                CreateInsertCommand(resultTable);
                CreateUpdateCommand(resultTable);
            }
            // The database results of these commands are not copied back into the grid rows.
            dupsAdapter.DbDataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.None;
            dupsAdapter.DbDataAdapter.UpdateCommand.UpdatedRowSource = UpdateRowSource.None;

            // Set the grid to the data
            toadGridControl1.Connection = connection;
            toadGridControl1.DataSource = resultTable;
            toadGridControl1.Adapter = dupsAdapter;

            toadGridControl1.CustomPostChanges += new ToadGridControl.CustomPostChangesHandler(this.toadGridControl1_CustomPostChanges);

            resultTable.RowChanged += new FastRowChangedHandler(resultTable_RowChanged);

            return resultTable.Rows.Count;
         }

        private void CreateInsertCommand(FastTable resultTable)
        {
            StringBuilder valueList = new StringBuilder();
            StringBuilder columnList = new StringBuilder();
            int id = 1;

            IDbConnection conn = dupsAdapter.DbDataAdapter.SelectCommand.Connection;
            dupsAdapter.DbDataAdapter.InsertCommand = conn.CreateCommand();

            TrlScheme scheme = connection.Scheme;

            // Add parameters and strings
            for (int index = 0; index < resultTable.Columns.Count; ++index)
            {
                if (!resultTable.Columns[index].ExtendedProperties.ContainsKey("AutoInc"))
                {
                    IDbDataParameter p = dupsAdapter.DbDataAdapter.InsertCommand.CreateParameter();
                    p.ParameterName = "@P" + (id++).ToString();
                    p.SourceColumn = resultTable.Columns[index].ColumnName;
                    p.SourceVersion = DataRowVersion.Current;

                    if (valueList.Length > 0)
                    {
                        valueList.Append(", ");
                        columnList.Append(", ");
                    }
                    else
                    {
                        valueList.Append("(");
                        columnList.Append("(");
                    }

                    columnList.Append(scheme.NeedsQuoteInSql(connection, resultTable.Columns[index].ColumnName) ? scheme.Quote(connection, resultTable.Columns[index].ColumnName, true) : resultTable.Columns[index].ColumnName);

                    if (!p.ParameterName.StartsWith("@"))
                    {
                        valueList.Append("@");
                    }

                    valueList.Append(p.ParameterName);

                    dupsAdapter.DbDataAdapter.InsertCommand.Parameters.Add(p);
                }
            }
            valueList.Append(")");
            columnList.Append(")");

            // Set command text
            dupsAdapter.DbDataAdapter.InsertCommand.CommandText = "INSERT INTO duptable2 " + columnList.ToString() +
                " VALUES " + valueList.ToString();
        }

        private void CreateUpdateCommand(FastTable resultTable)
        {
            int id = 1;
            StringBuilder sb1 = new StringBuilder();
            IDbConnection conn = dupsAdapter.DbDataAdapter.SelectCommand.Connection;
            dupsAdapter.DbDataAdapter.UpdateCommand = conn.CreateCommand();

            TrlScheme scheme = connection.Scheme;

            // Add parameters and strings
            for (int index = 0; index < resultTable.Columns.Count; ++index)
            {
                if (resultTable.Columns[index].ColumnName != "dupprimaryid")
                {
                    IDbDataParameter p = dupsAdapter.DbDataAdapter.UpdateCommand.CreateParameter();
                    p.ParameterName = "@P" + (id++).ToString();
                    p.SourceColumn = resultTable.Columns[index].ColumnName;
                    p.SourceVersion = DataRowVersion.Current;

                    if (sb1.Length > 0)
                    {
                        sb1.Append(", ");
                    }

                    sb1.Append(scheme.NeedsQuoteInSql(connection, resultTable.Columns[index].ColumnName) ? scheme.Quote(connection, resultTable.Columns[index].ColumnName, true) : resultTable.Columns[index].ColumnName);
                    sb1.Append(" = ");
                    if (!p.ParameterName.StartsWith("@"))
                    {
                        sb1.Append("@");
                    }
                    sb1.Append(p.ParameterName);

                    dupsAdapter.DbDataAdapter.UpdateCommand.Parameters.Add(p);
                }
            }

            IDbDataParameter p2 = dupsAdapter.DbDataAdapter.UpdateCommand.CreateParameter();
            // After the loop, id is one past the last SET parameter, so the key parameter takes
            // the next number.
            p2.ParameterName = "@P" + id.ToString();
            p2.DbType = DbType.Int64;
            p2.SourceColumn = "dupprimaryid";
            p2.SourceVersion = DataRowVersion.Current;

            dupsAdapter.DbDataAdapter.UpdateCommand.Parameters.Add(p2);

            // Set command text
            dupsAdapter.DbDataAdapter.UpdateCommand.CommandText = "UPDATE duptable2 SET " + sb1.ToString() +
                " WHERE DupPrimaryID = @P" + id.ToString();

        }

        #endregion
    }
}
