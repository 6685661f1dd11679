/*
 * Receives batches of query rows into the browsing grid, gates the toolbar data-cleansing commands
 * on loaded data, reports this form as a background task, and works out which SQL to re-run from
 * the controls that host a source grid. An adapter's PausingRead callbacks deliver intermediate
 * batches and Done delivers the last one; both fill SourceData first, then append converted rows
 * through engine into the grid's FastTable. The Done handler unhooks all four adapter events and
 * always releases the connection and clears currentAdapter and isPausedForExclusiveReadlock. The
 * post-action handlers run after engine work and clear the shared et, eu, er and es fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using System.Data;
using Quest.Toad.Trl;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.ScriptResults;
using Quest.Toad.Exceptions;

namespace Quest.Toad.DataCleansing
{
    public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// Final callback of a load; it unhooks every adapter handler first so no late callback
        /// reaches a closed or disposed form, even when a later step throws.
        /// </summary>
        void sqlAdapter_Done(object sender, EventArgs e)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;
            adapter.SchemaReady -= new FastTableHandler(sqlAdapter_SchemaReady);
            adapter.PausingRead -= new FastTableHandler(sqlAdapter_PausingRead);
            adapter.PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
            adapter.Done -= new EventHandler(sqlAdapter_Done);

            try
            {
                // Work goes on only for a live, uncancelled form, except that a pause for an
                // exclusive read lock always lets the fetched rows through.
                if ((!IsDisposed && !adapter.Cancelled) || isPausedForExclusiveReadlock)
                {
                    // On a failed command the connection is released, the form is closed and
                    // disposed, and the exception is rethrown; the finally block still runs after
                    // the throw.
                    if (adapter.CommandResult.Exception != null)
                    {
                        if (adapter.DbDataAdapter != null)
                        {
                            adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
                        }

                        Close();
                        Dispose();

                        throw adapter.CommandResult.Exception;
                    }

                    // A null Tag means no result set came back; batch mode turns that into an
                    // InformationException, while interactive mode only shows a confirmation after
                    // the form is gone.
                    if (adapter.Tag == null)
                    {
                        if (adapter.DbDataAdapter != null)
                        {
                            adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
                        }

                        Close();
                        Dispose();

                        if (!Global.BatchMode)
                        {
                            ConfirmationForm.Show(Confirmations.NoResultsReturned, "No result set to show", "Query produced no result set.");
                        }
                        else
                        {
                            throw new InformationException("Query produced no result set.");
                        }
                        return;
                    }
                    else
                    {
                        // Assigns the whole table when it is the only batch. With
                        // InitialQueryFetch = 500: RowsRead 120 is below 500, so the table becomes
                        // SourceData; ReadRows 502 with RowsRead 500 also does; RowsRead 1200
                        // appends the rows to the existing grid data instead.
                        if ((adapter.RowsRead < Global.Settings.InitialQueryFetch) || ((adapter.ReadRows == Global.Settings.InitialQueryFetch + 2 && (adapter.RowsRead == Global.Settings.InitialQueryFetch)) || isPausedForExclusiveReadlock))
                        {
                            SourceData = ((FastTable)adapter.Tag);
                        }
                        else
                        {
                            FastTable fetchedTable = (FastTable)adapter.Tag;
                            foreach (FastRow r in fetchedTable.Rows)
                            {
                                // The buffer is sized to columns.Count, so a fetched row must not
                                // carry more values than that.
                                object[] ia = new object[columns.Count];

                                // engine records the raw row before conversion, because the
                                // conversion reads engine.GetOriginalTable().
                                engine.AddRows(r.ItemArray, fetchedTable);
                                r.ItemArray.CopyTo(ia, 0);

                                (outputGrid.DataSource as FastTable).AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(engine.GetOriginalTable(), fetchedTable, ia));
                            }
                            // Emptying the batch table keeps rows already moved into the grid from
                            // being held twice.
                            fetchedTable.Clear();
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including the rethrown exception, so the select connection
                // goes back to the pool whatever the outcome.
                if (adapter.DbDataAdapter != null)
                {
                    adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
                }

                if (!IsDisposed)
                {
                    outputGrid.ForceReadAll = false;
                    outputGrid.PopupMenu.BeforePopup -= PopupMenu_BeforePopup_Hide;
                }
                // Set after the reset above, so a read-lock pause leaves the grid forced to read
                // everything on its next fetch.
                if (isPausedForExclusiveReadlock)
                {
                    outputGrid.ForceReadAll = true;
                }
                currentAdapter = null;
                isPausedForExclusiveReadlock = false;
            }
        }

        /// <summary>
        /// Called each time the adapter pauses between batches. The first pause, at exactly
        /// InitialQueryFetch rows, seeds SourceData; later pauses append converted rows, as the
        /// Done handler does.
        /// </summary>
        void sqlAdapter_PausingRead(object sender, FastTableArgs args)
        {
            ToadDataAdapter adapter = (ToadDataAdapter)sender;

            if (adapter.RowsRead == Global.Settings.InitialQueryFetch)
            {
                SourceData = (args.Table);
                args.Table.Clear();
                // The popup-hiding hook comes off once the first page is shown, so the grid menu
                // is usable while later rows stream in.
                outputGrid.PopupMenu.BeforePopup -= PopupMenu_BeforePopup_Hide;

                return;
            }

            foreach (FastRow r in args.Table.Rows)
            {
                object[] ia = new object[columns.Count];

                engine.AddRows(r.ItemArray, (FastTable)args.Table);
                r.ItemArray.CopyTo(ia, 0);

                (outputGrid.DataSource as FastTable).AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(engine.GetOriginalTable(), (FastTable)args.Table, ia));
            }

            // Cleared so the next pause hands over only its new rows.
            args.Table.Clear();
        }

        /// <summary>
        /// Runs DoExecuteAll only when the grid still owns an adapter; otherwise the request does
        /// nothing.
        /// </summary>
        private void outputGrid_ReadAllRows(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (outputGrid.Adapter != null)
            {
                DoExecuteAll();
            }
        }

        /// <summary>
        /// Every command button first checks SourceData, because the engine commands need the
        /// loaded rows; the histogram also refuses to run while editorChanged() reports that the
        /// SQL no longer matches the loaded data.
        /// </summary>
        private void histoButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }

            if (editorChanged())
            {
                ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
            }
            else
            {
                outputGrid.bbiHistogramDialog_ItemClick(sender, e);
            }
        }

        /// <summary>
        /// Same SourceData guard as the other buttons, then starts the duplicate search, whose
        /// result is shown by postDuplicatesHandler.
        /// </summary>
        private void dupeButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }
            FindDuplicates();
        }

        private void groupButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }
            AddGroup();
        }

        private void calcButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }
            AddColumn();
        }

        private void filterButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }
            FilterData();
        }

        private void findReplaceButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SourceData == null)
            {
                ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
                return;
            }
            FindAndReplace();
        }

        private void btnSql_Click_1(object sender, EventArgs e)
        {
            SqlVisible = !SqlVisible;
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            DupeVisible = !DupeVisible;
        }

        #region IBackgroundTask Members

        /// <summary>
        /// The text follows CanCancel, so once Cancel has been called the task reports that the
        /// original table is being restored.
        /// </summary>
        public string Description
        {
            get
            {
                if (CanCancel)
                    return Global.GetString(typeof(DataBrowsingForm), "Processing Rule...");
                else
                    return Global.GetString(typeof(DataBrowsingForm), "Canceling processing and restoring original table; A refresh or reexecute is recommended.");
            }
        }

        public bool CanCancel
        {
            get
            {
                // Turns false for good after Cancel sets stopBackground.
                return (!stopBackground);
            }
        }

        public int TotalSteps
        {
            get
            {
                // -1 with a fixed FinishedSteps of 1 gives a progress display no real step count.
                return (-1);
            }
        }

        public bool Processing
        {
            get
            {
                return (true);
            }
        }

        public int FinishedSteps
        {
            get
            {
                return (1);
            }
        }

        /// <summary>
        /// Sets both flags so the form and the engine's current action each see the stop request.
        /// </summary>
        public void Cancel()
        {
            stopBackground = true;
            engine.StopCurrentAction = true;
        }

        #endregion

        #region ILoadData Members

        /// <summary>
        /// Builds the SQL for this form from a source grid. Any TableDataViewControl ancestor gives
        /// its SQL, and then the grid's own adapter does. A ScriptResultsGridControl ancestor
        /// overrides both with its command, default schema and bound parameters. The result runs
        /// through feedSql when parameters exist, and otherwise is assigned to Sql.
        /// </summary>
        public new void LoadData(IDataSourceControl grid)
        {
            Control c = ((ToadGridControl)grid).Parent;
            string s = null;

            object[] parameters = null;

            while (string.IsNullOrEmpty(s) && c != null)
            {
                if (c is TableDataViewControl)
                {
                    TableDataViewControl dv = (TableDataViewControl)c;
                    DataTabShowTrl trl = (DataTabShowTrl)dv.GetTrl;

                    // ReadRows is set to -1 before the adapter is built; the adapter serves only
                    // to read its SQL text and is disposed at once.
                    trl.ReadRows = -1;
                    IDbConnection connection = trl.Connection.Db();
                    try
                    {
                        ToadDataAdapter adapter = trl.CreateAdapter(connection);

                        ((FastTable)grid.DataSource).ExtendedProperties["SQL"] = (adapter.Connection.Capabilities.Heterogeneous || adapter.Connection.Type.Equals("Cloud Database")) ? adapter.OriginalSql : adapter.DbDataAdapter.SelectCommand.CommandText; ;

                        adapter.Dispose();
                    }
                    finally
                    {
                        // The connection is released even if building the adapter fails.
                        trl.Connection.Release(connection);
                    }
                }
                c = c.Parent;
            }

            // Heterogeneous and "Cloud Database" connections keep the adapter's OriginalSql;
            // others use the command text actually sent.
            if (grid.Adapter != null & string.IsNullOrEmpty(s))
            {
                ((FastTable)grid.DataSource).ExtendedProperties["SQL"] = (grid.Connection.Capabilities.Heterogeneous || grid.Connection.Type.Equals("Cloud Database")) ? ((ToadDataAdapter)grid.Adapter).OriginalSql : grid.Adapter.DbDataAdapter.SelectCommand.CommandText;
            }

            this.Connection = grid.Connection;

            c = ((ToadGridControl)grid).Parent;
            // The walk goes on to the top of the parent chain, so when several
            // ScriptResultsGridControl ancestors exist the outermost one's values are the ones
            // kept.
            while (c != null)
            {
                if (c is ScriptResultsGridControl)
                {
                    ((FastTable)grid.DataSource).ExtendedProperties["SQL"] = ((ScriptResultsGridControl)c).CommandResult.Command;
                    engine.CurrentSchema = ((ScriptResultsGridControl)c).CommandResult.DefaultSchema;

                    if (((ScriptResultsGridControl)c).CommandResult.Adapter != null)
                    {
                        // The array takes its size from the select command's parameter count, so
                        // the fallback loop below fills exactly that many slots.
                        parameters = new object[((ScriptResultsGridControl)c).CommandResult.Adapter.DbDataAdapter.SelectCommand.Parameters.Count];
                        try
                        {
                            ((ScriptResultsGridControl)c).CommandResult.Adapter.DbDataAdapter.SelectCommand.Parameters.CopyTo(parameters, 0);
                        }
                        catch
                        {
                            // If a direct copy of the collection fails, each parameter is cloned
                            // through the connection into the same array.
                            int count = 0;
                            IDataParameterCollection tparams = ((ScriptResultsGridControl)c).CommandResult.Adapter.DbDataAdapter.SelectCommand.Parameters;
                            foreach (IDataParameter param in tparams)
                            {
                                parameters[count] = ((ScriptResultsGridControl)c).CommandResult.Connection.CloneParameter(param);
                                count++;
                            }
                        }
                    }
                }
                c = c.Parent;
            }

            // parameters stays null unless a script-results ancestor had an adapter.
            if (parameters == null)
            {
                Sql = ((FastTable)grid.DataSource).ExtendedProperties["SQL"].ToString();
            }
            else
            {
                feedSql(((FastTable)grid.DataSource).ExtendedProperties["SQL"].ToString(), parameters);
            }
        }
        #endregion

        /// <summary>
        /// Identical to postRedoHandler: clears et and eu and sets inUndoRedo back to false.
        /// </summary>
        private void postUndoHandler(object sender, EventArgs e)
        {
            et = null;
            eu = null;
            inUndoRedo = false;
        }

        private void postRedoHandler(object sender, EventArgs e)
        {
            et = null;
            eu = null;
            inUndoRedo = false;
        }

        /// <summary>
        /// Same work as postOpenHandler2: clears eu and et and drops the isOpening flag.
        /// </summary>
        private void postOpenHandler(object sender2, EventArgs e2)
        {
            eu = null;
            et = null;
            if (isOpening)
            {
                isOpening = false;
            }
        }

        private void postOpenHandler2(object sender2, EventArgs e2)
        {
            eu = null;
            et = null;

            if (isOpening)
            {
                isOpening = false;
            }
        }

        /// <summary>
        /// The four postActionHandler variants do the same thing: show the grid again, re-enable
        /// the tree list, and clear er, es and et.
        /// </summary>
        private void postActionHandler(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;
        }

        private void postActionHandler2(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;
        }

        private void postActionHandler3(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;
        }

        private void postActionHandler4(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;
        }

        /// <summary>
        /// Does the same as postDuplicatesHandler2. It restores the grid and tree list and binds
        /// engine.DuplicatesTable, even when that is null. The label reads "3 Duplicates Found" for
        /// three rows, and plain "Duplicates" for a null or empty table.
        /// </summary>
        private void postDuplicatesHandler(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;

            duplicatesGrid.DataSource = engine.DuplicatesTable;

            if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
            {
                toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
            }
            else
            {
                toadLabel1.Text = "Duplicates";
            }

            // The duplicates panel opens whether or not any duplicates were found.
            DupeVisible = true;
        }

        private void postDuplicatesHandler2(object sender, EventArgs e)
        {
            outputGrid.Visible = true;
            toadTreeList1.Enabled = true;

            er = null;
            es = null;
            et = null;

            duplicatesGrid.DataSource = engine.DuplicatesTable;

            if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
            {
                toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
            }
            else
            {
                toadLabel1.Text = "Duplicates";
            }

            DupeVisible = true;
        }
    }
}
