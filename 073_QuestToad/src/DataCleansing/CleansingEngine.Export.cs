/*
 * Sends cleansed query results into the local storage database and from there to the export
 * targets the user asked for. Export and ExportRefresh reset run state, prepare the source adapter
 * and local table, decide how update statements are written and then fill the adapter. Each
 * fetched row passes through a PrePostProcess handler that cleanses it and passes it on. When the
 * fill ends, adapter_Done releases the connection and runs ProcessDBTotals and ProcessExportTypes,
 * either inline under automation or on a new thread followed by the UI thread. exportCancel is
 * checked throughout to stop early, and errors collects failure messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Quest.FastData;
using Quest.Toad.DataCleansing.CleansingControls.Duplicates;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Exceptions;
using Quest.Toad.Plugin;
using Quest.Toad.ImportExport;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Global = Quest.Toad.Util.Global;
using Provider = Quest.Toad.Db.Provider;
using Quest.Toad.DataReport;
using Quest.Toad.PivotGrid;
using Quest.Toad.Notification;
using static Quest.Toad.ImportExport.OneClickActions;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.DataCleansing
{
    using Grouping = Quest.Toad.DataCleansing.Utilities.Grouping;
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// Runs every FindDuplicates action against the table already saved in local storage,
        /// building its SQL text from the key columns. DupAction 0 reads one row for each key group
        /// that occurs more than once, deletes every row with those keys and inserts the read rows
        /// back, leaving one row per key. DupAction 1 reads every row whose keys occur more than
        /// once, deletes those rows and hands the read rows to ExportToCsv.
        /// </summary>
        private void CheckForDuplicatesInLocalStorageTable()
        {
            var localConnection = this.GetLocalStorageConnection();
            var selectBuilder = new StringBuilder();
            string selectStatement = string.Empty;
            var adapter = (IFastDataAdapter)null;
            FastTable ft = null;
            // en-US formatting keeps decimals written with '.' in the SQL literals whatever the
            // current culture is.
            NumberFormatInfo numberFormat = new CultureInfo("en-US").NumberFormat;

            foreach (var action in this.actionsList)
            {
                if (this.exportCancel)
                {
                    break;
                }

                if (action.CleansingType == CleansingTypes.FindDuplicates)
                {
                    this.accumulatorCurrent = this.accumulatorTotal + 1;

                    List<string> columns = ((DuplicateOptions)action.Options).KeyColumns;
                    int dupAction = ((DuplicateOptions)action.Options).DupAction;

                    string keyColumns = string.Empty;
                    foreach (var keyColumn in columns)
                    {
                        string columnName = keyColumn;
                        if (columnName.Contains(" "))
                        {
                            columnName = "`" + columnName + "`";
                        }

                        keyColumns += columnName + ", ";
                    }
                    // Names containing a space are wrapped in backticks. For example, the keys
                    // Name and Zip Code build "Name, `Zip Code`, ", and trimming leaves "Name,
                    // `Zip Code`".
                    keyColumns = keyColumns.Trim().TrimEnd(',');

                    if (dupAction == 0) //for action 'Overwrite duplicates with latest values'
                    {
                        selectBuilder.Length = 0;
                        // The GROUP BY with HAVING COUNT(*) > 1 returns one row for each
                        // duplicated key combination; which row of the group comes back is left to
                        // the local database.
                        selectBuilder.Append(
                            string.Format(
                                numberFormat,
                                "SELECT * FROM {0} GROUP BY {1} HAVING COUNT(*) > 1",
                                localConnection.Scheme.Quote(localConnection, this.exportActions.DatabaseName, true) + "." +
                                localConnection.Scheme.Quote(localConnection, this.exportActions.TableName, true),
                                keyColumns));

                        ft = new FastTable();
                        adapter = localConnection.Adapter(selectBuilder.ToString(), null);
                        // Cancellation is checked after the adapter is made but before Fill, so a
                        // cancelled run sends no query.
                        if (this.exportCancel)
                        {
                            break;
                        }

                        adapter.Fill(ft);
                        action.RowsProcessed = ft.Rows.Count;
                        action.ApplySummary = string.Format("{0} duplicates found.", action.RowsProcessed);
                    }

                    if (dupAction == 1) //for action 'Export to CSV and delete duplicates from local storage'
                    {
                        // {0} is the key list used for ORDER BY, {1} is the quoted database.table
                        // used for both aliases D1 and D2, and {2} is the per-key match. A row is
                        // returned when two or more rows, itself included, share all its keys.
                        selectStatement = "SELECT * FROM {1} D1 WHERE (SELECT COUNT(*) FROM {1} D2 WHERE {2}) > 1 ORDER BY {0}";
                        string whereCondition = string.Empty;
                        foreach (string keyColumn in columns)
                        {
                            string columnName = keyColumn;
                            if (columnName.Contains(" "))
                            {
                                columnName = "`" + columnName + "`";
                            }

                            // The IS NULL pair makes NULL keys compare as equal, so two rows with
                            // NULL in the same key column count as duplicates.
                            whereCondition += "(D1." + columnName + " = D2." + columnName + " OR (D1." + columnName + " IS NULL AND D2." + columnName + " IS NULL)) AND ";
                        }

                        // Drops the AND left after the last key; one key Id gives "(D1.Id = D2.Id
                        // OR (D1.Id IS NULL AND D2.Id IS NULL))".
                        whereCondition = whereCondition.Trim().TrimEnd('A', 'N', 'D');
                        selectStatement = string.Format(numberFormat, selectStatement, keyColumns, localConnection.Scheme.Quote(localConnection, this.exportActions.DatabaseName, true) + "." + localConnection.Scheme.Quote(localConnection, this.exportActions.TableName, true), whereCondition);
                        adapter = localConnection.Adapter(selectStatement.ToString(), null);
                        ft = new FastTable();
                        if (this.exportCancel)
                        {
                            break;
                        }

                        adapter.Fill(ft);
                        action.RowsProcessed = ft.Rows.Count;
                        action.ApplySummary = string.Format("{0} duplicates found.", action.RowsProcessed);
                    }

                    // Holds the rows read above so that ExportToCsv can still write them after
                    // they are deleted from the table.
                    var results = new CommandResult(localConnection, adapter, ft);

                    // Each row read is deleted by its key values. For DupAction 0 this removes
                    // every copy of each duplicated key. For DupAction 1, later rows with the same
                    // key delete nothing more.
                    foreach (FastRow fr in ft)
                    {
                        if (this.exportCancel)
                        {
                            break;
                        }

                        string deletestatment = "DELETE FROM " +
                                                localConnection.Scheme.Quote(localConnection, this.exportActions.DatabaseName, true) + "." +
                                                localConnection.Scheme.Quote(localConnection, this.exportActions.TableName, true) +
                                                " WHERE ";
                        foreach (string key in columns)
                        {
                            if (this.exportCancel)
                            {
                                break;
                            }

                            string columnName = null;
                            int index = ft.Columns.IndexOf(key);
                            if (key.Contains(" "))
                            {
                                columnName = "`" + key + "`";
                            }
                            else
                            {
                                columnName = key;
                            }

                            var tableValue = string.Empty;
                            // DBNull becomes NULL and is matched with IS NULL below, since "=
                            // NULL" matches no row in SQL.
                            if (fr[index].GetType() == typeof(DBNull))
                            {
                                tableValue = "NULL";
                            }
                            else
                            {
                                tableValue = string.Format(numberFormat, "{0}", fr[index]);
                                // Non-numeric values have backslash and single quote escaped with
                                // a backslash and are then quoted, so O'Brien becomes 'O\'Brien'.
                                if (!Connection.IsNumericType(ft.Columns[index].DataType, this.connection))
                                {
                                    tableValue = tableValue.Replace(@"\", @"\\").Replace("'", @"\'");
                                    tableValue = "'" + tableValue + "'";
                                }

                                // A date-time value replaces the quoted text with the yyyy-MM-dd
                                // HH:mm:ss form, so the literal does not depend on culture.
                                if (Connection.IsDateTime(ft.Columns[index].DataType, this.connection))
                                {
                                    DateTime dt = (DateTime)fr[index];
                                    tableValue = "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                }
                            }

                            if (tableValue == "NULL")
                            {
                                deletestatment = deletestatment + columnName + " IS NULL and ";
                            }
                            else
                            {
                                deletestatment = deletestatment + columnName + " = " + tableValue + " and ";
                            }
                        }

                        if (this.exportCancel)
                        {
                            break;
                        }

                        // Removes the " and" left after the last key condition.
                        deletestatment = deletestatment.Trim().TrimEnd('a', 'n', 'd');

                        localConnection.Execute(deletestatment, null);
                    }

                    // All deletes are committed together before any row is inserted again,
                    // including when cancellation stopped the loop partway.
                    localConnection.Commit();

                    if (this.exportCancel)
                    {
                        break;
                    }

                    if (dupAction == 0)  //action == 'Overwrite duplicates with latest values'
                    {
                        // Puts back each row the GROUP BY query returned, so each duplicated key
                        // ends with exactly one row.
                        foreach (FastRow fr in ft)
                        {
                            if (this.exportCancel)
                            {
                                break;
                            }

                            // insert the record back
                            string line = "INSERT INTO " +
                                         localConnection.Scheme.Quote(localConnection, this.exportActions.DatabaseName, true) + "." +
                                         localConnection.Scheme.Quote(localConnection, this.exportActions.TableName, true) +
                                         " VALUES ( ";

                            foreach (FastColumn fc in ft.Columns)
                            {
                                if (this.exportCancel)
                                {
                                    break;
                                }

                                int index = ft.Columns.IndexOf(fc.ColumnName);
                                var value = string.Empty;

                                if (fr[index].GetType() == typeof(DBNull))
                                {
                                    value = "NULL";
                                }
                                else
                                {
                                    // The same NULL, quoting, escaping and date rules as in the
                                    // delete statement are applied here to every column, not just
                                    // the keys.
                                    value = string.Format(numberFormat, "{0}", fr[index]);

                                    if (!Connection.IsNumericType(ft.Columns[index].DataType, this.connection))
                                    {
                                        value = value.Replace(@"\", @"\\").Replace("'", @"\'");
                                        value = "'" + value + "'";
                                    }

                                    if (Connection.IsDateTime(ft.Columns[index].DataType, this.connection))
                                    {
                                        DateTime dt = (DateTime)fr[index];
                                        value = "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                    }
                                }

                                line = line + value + ", ";
                            }

                            if (this.exportCancel)
                            {
                                break;
                            }

                            // Removes the ", " after the last value before the closing parenthesis
                            // is added.
                            line = line.Trim().TrimEnd(',');
                            line += ")";
                            localConnection.Execute(line, null);
                        }

                        localConnection.Commit();

                        if (this.exportCancel)
                        {
                            break;
                        }
                    }

                    if (dupAction == 1) //for action 'export to csv'
                    {
                        // The CSV export uses the rows captured before the delete, so the
                        // duplicates are written even though they are gone from the table.
                        ExportToCsv(action, results);
                    }
                }
            }
        }

        /// <summary>
        /// Errors are recorded in errors and reported but not rethrown, so the remaining
        /// FindDuplicates actions still run.
        /// </summary>
        private void ExportToCsv(CleansingAction action, CommandResult results)
        {
            try
            {
                // Builds the export command as XML text and parses it, so malformed text fails
                // here and is caught below.
                var xmlString = this.BuildExportCommand(action);
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);
                OneClickActions.ExportToCsvForDataCleansing(xmlDocument, results, this.usedByAutomation);
            }
            catch (Exception ex)
            {
                this.errors.Add(ex.Message);
                NotificationManager.Exception(this, ex);
            }
        }

        private string BuildExportCommand(CleansingAction action)
        {
            var localConnection = this.GetLocalStorageConnection();

            // The export path is split; a path C:\out\dups.csv gives the name dups and the folder
            // C:\out. These fill exportToCsvResults together with the local storage location.
            string result = string.Format(exportToCsvResults, Path.GetFileNameWithoutExtension(((DuplicateOptions)action.Options).ExportFileName),
                                          Path.GetDirectoryName(((DuplicateOptions)action.Options).ExportFileName), localConnection.TypeTrl.Location);

            return result;
        }

        /// <summary>
        /// Connect to the bundled local storage database and return its connection;
        /// </summary>
        private IConnection GetLocalStorageConnection()
        {
            // A failure to connect is swallowed; the connection below is taken from
            // LocalStorage.LocalStorage.Provider either way.
            var provider = Provider.Instance("Local Storage");
            if (provider != null)
            {
                try
                {
                    provider.ConnectToBundledDatabase(true);
                }
                catch
                {
                }
            }

            IConnection localConnection = LocalStorage.LocalStorage.Provider.Connection;
            return localConnection;
        }

        /// <summary>
        /// Apply all the steps to the dataset;
        /// </summary>
        public void ApplyAll(CleansingAction action)
        {
            // Adds the action if it has options and is not already listed, tells listeners, then
            // resets and reapplies every action from the first, so the result reflects the whole
            // list in order.
            try
            {
                this.errors.Clear();

                if (action.Options != null && !this.actionsList.Contains(action))
                {
                    lock (this.ActionsList) { this.actionsList.Add(action); }
                }

                if (this.actionListChanged != null)
                {
                    actionListChanged();
                }

                // Accumulators are cleared so that aggregate values are computed again from
                // scratch on this pass.
                Accumulators.Clear();
                foreach (CleansingAction currentAction in this.actionsList)
                {
                    currentAction.RestRows();
                    this.apply(currentAction);
                }
            }
            catch (Exception ex)
            {
                // On failure the action is taken out of the list again, listeners are told, and
                // the exception is rethrown. The troubleshoot dialog appears only in interactive
                // runs on the UI thread.
                this.errors.Add(ex.Message);
                if (!Global.BatchMode && !usedByAutomation && !Global.InvokeRequired)
                {
                    TroubleshootForm tf = new TroubleshootForm();
                    tf.ErrorText = ex.Message;
                    tf.TroubleshootText = (string)ex.Data["troubleshoot"];
                    tf.ShowDialog();
                }

                lock (this.ActionsList) { this.actionsList.Remove(action); }
                if (this.actionListChanged != null)
                {
                    actionListChanged();
                }

                throw ex;
            }
            // Reached only when every action applied without throwing.
            this.ProcessTotals();
        }

        /// <summary>
        /// Information about how the user has specified the export to be handled by local storage;
        /// </summary>
        public ExportActions ExportActions
        {
            get { return this.exportActions; }
            set { this.exportActions = value; }
        }

        /// <summary>
        /// Event that is raised when the export is finished. 
        /// </summary>
        public event EventHandler ExportDone
        {
            add { this.exportdone += value; }
            remove { this.exportdone -= value; }
        }

        public void Export()
        {
            try
            {
                if (this.exportActions != null)
                {
                    // Resets per-run state first. Order matters: SetUpStorage needs exportActions
                    // and builds the tables, DetermineWhenToProcessUpdates opens the update file,
                    // and only then does ExecuteDataCleansing start the fill.
                    this.exportCancel = false;
                    this.errors.Clear();
                    this.primaryKeys.Clear();
                    this.ClearRowCounters();
                    this.SetUpStorage();
                    this.DetermineWhenToProcessUpdates();
                    this.ExecuteDataCleansing();
                }
                else
                {
                    throw new Exception("No local storage table has been saved.");
                }
            }
            catch (Exception exc)
            {
                this.errors.Add(exc.Message);

                // Interactive runs show the message and return normally; automation rethrows so
                // that the caller sees the failure.
                if (!Global.BatchMode && !this.usedByAutomation)
                {
                    ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, Global.ApplicationTitle, Global.GetString(typeof(CleansingEngine), exc.Message));
                }

                if (this.usedByAutomation)
                {
                    throw exc;
                }
            }
        }

        public void ExportRefresh()
        {
            try
            {
                if (this.exportActions != null)
                {
                    // Stays true for the whole refresh and is cleared in finally, whether the
                    // refresh succeeds or fails.
                    this.settingUpRefresh = true;
                    this.exportCancel = false;
                    this.errors.Clear();
                    this.primaryKeys.Clear();
                    this.ClearRowCounters();
                    this.SetUpStorageRefresh();
                    this.DetermineWhenToProcessUpdates();
                    this.ExecuteDataCleansingRefresh();
                }
                else
                {
                    throw new Exception("No local storage table has been saved.");
                }
            }
            catch (Exception exc)
            {
                this.errors.Add(exc.Message);

                if (!Global.BatchMode && !usedByAutomation)
                {
                    ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, Global.ApplicationTitle, Global.GetString(typeof(CleansingEngine), exc.Message));
                }

                if (this.usedByAutomation)
                {
                    throw exc;
                }

                // Unlike Export, non-automation refresh failures still end in an exception, an
                // IgnoredException, after the message is shown.
                throw new IgnoredException();
            }
            finally
            {
                this.settingUpRefresh = false;
            }
        }

        public void ExportHelper(string databaseName, bool isSnapshot, string tableName, bool truncate)
        {
            var actionList = new List<ExportType>();
            actionList.Add(ExportType.LocalStorage);
            var exportAction = LocalStorageAction.Add;
            // A snapshot always uses Snapshot. Otherwise an existing database and table give
            // Replace and anything else gives Add; a table already present in that database
            // therefore gives Replace.
            if (isSnapshot)
            {
                exportAction = LocalStorageAction.Snapshot;
            }
            else
            {
                exportAction = LocalStorage.LocalStorage.DatabaseExists(databaseName, true) && LocalStorage.LocalStorage.ObjectExists("TABLE", databaseName, tableName) ? LocalStorageAction.Replace : LocalStorageAction.Add;
            }

            this.ExportActions = new ExportActions(actionList, exportAction, databaseName, tableName, truncate, string.Empty, String.Empty);
            this.Export();
        }

        public void ExportHelper(string saveToLocation)
        {
            var actionList = new List<ExportType>();
            actionList.Add(ExportType.Csv);

            // A CSV-only export still goes through a local table, temp in database temp, created
            // by SetUpStorage with truncate on.
            this.ExportActions = new ExportActions(actionList, LocalStorageAction.Add, "temp", "temp", true, saveToLocation, null);
            this.Export();
        }

        /// <summary>
        /// Clear the row counts;. Allows for the call to update them as we go instead of only on completion;
        /// </summary>
        private void ClearRowCounters()
        {
            // Counts are reset before the fill so they can be updated as rows arrive rather than
            // only at the end.
            foreach (CleansingAction action in this.actionsList)
            {
                action.RestRows();
            }
        }

        /// <summary>
        /// Deterimine if we need to process the individual rows and whether to wait until the data is fully downloaded;
        /// </summary>
        private void DetermineWhenToProcessUpdates()
        {
            //is the user wants an update statement group;
            foreach (ExportType type in this.exportActions.ExportRequests)
            {
                switch (type)
                {
                    case ExportType.Updates:
                        {
                            this.processUpdates = true;
                            break;
                        }
                }

                // The scan stops at the first Updates request.
                if (this.processUpdates)
                {
                    break;
                }
            }

            // Without an Updates request, no update file is opened and the row-by-row timing is
            // not decided.
            if (!this.processUpdates)
                return;

            //If there are calculation functions, let's make sure that we wait till the data is fully downloaded to process the statements
            //this would be inefficient to generate the statements at the same time as downloading the table.
            foreach (CleansingAction action in this.actionsList)
            {
                if (this.processUpdatesAtEnd)
                {
                    break;
                }

                switch (action.CleansingType)
                {
                    case CleansingTypes.FindDuplicates:
                        {
                            this.processUpdatesAtEnd = true;
                            break;
                        }
                    case CleansingTypes.AddColumn:
                        {
                            // For AddColumn the options are a string list whose second entry holds
                            // the expression.
                            this.processUpdatesAtEnd = this.isAccumatorFunction((string)((List<string>)action.Options)[1]);
                            break;
                        }
                    case CleansingTypes.AddGroup:
                        {
                            var groups = (Grouping[])action.Options;
                            foreach (Grouping group in groups)
                            {
                                this.processUpdatesAtEnd = this.isAccumatorFunction(group.GroupExpression);
                                if (this.processUpdatesAtEnd)
                                {
                                    break;
                                }
                            }
                            break;
                        }
                    case CleansingTypes.Filter:
                        {
                            this.processUpdatesAtEnd = false;
                            break;
                        }
                    case CleansingTypes.FindAndReplace:
                        {
                            this.processUpdatesAtEnd = false;
                            break;
                        }
                }
            }

            if (this.streamWriter != null)
            {
                this.streamWriter.Close();
            }

            // Any writer from an earlier run is closed first. The update file is overwritten
            // rather than appended, and it is wrapped with TextWriter.Synchronized so that writes
            // from the fill thread and later steps are serialized.
            this.streamWriter = TextWriter.Synchronized(new StreamWriter(this.ExportActions.ExportUpdateFile, false, Encoding.Default));
        }

        /// <summary>
        /// Does the given input string have anything to do with an accumlator function taht has to wait until the query is done.
        /// </summary>
        /// <param name="whereCondition"></param>
        private bool isAccumatorFunction(string whereCondition)
        {
            // This is only a prefix check with the culture-sensitive StartsWith, so "Sum(Price)"
            // and "Variance(x)" both return true, while "Upper(Name)" or "sum(Price)" return
            // false.
            var result = whereCondition.StartsWith("Avg") ||
                   whereCondition.StartsWith("ColM") ||
                   whereCondition.StartsWith("Count") ||
                   whereCondition.StartsWith("Cume") ||
                   whereCondition.StartsWith("Sum") ||
                   whereCondition.StartsWith("GeometricMean") ||
                   whereCondition.StartsWith("Var") ||
                   whereCondition.StartsWith("Varp") ||
                   whereCondition.StartsWith("StdDev") ||
                   whereCondition.StartsWith("StdDevp") ||
                   whereCondition.StartsWith("Median") ||
                   whereCondition.StartsWith("Mode");
            return result;
        }

        /// <summary>
        /// Do up some local storage tables so that we can start slapping the data in there;
        /// </summary>
        private void SetUpStorage()
        {
            if (this.connection == null)
            {
                // When no connection is set, one is resolved from ConnectTrl, but only if its
                // scheme says it needs one.
                var scheme = Trl.TrlScheme.SchemeHandler(Trl.TrlParser.GetScheme(this.ConnectTrl));
                this.connection = scheme.NeedConnection ? Trl.TrlScheme.ResolveConnection(this.ConnectTrl, true) : null;
            }

            // The tag is released here only on failure; on success the adapter keeps using it and
            // adapter_Done releases the select connection.
            var tag = this.connection.Db(ConnectionType.ProviderAndRef);
            List<FastTable> fastTable;
            try
            {
                if (this.CurrentSchema == null)
                {
                    this.CurrentSchema = connection.LastSchema;
                }
                // Connections that are not heterogeneous are switched to CurrentSchema, which
                // falls back to the connection's last schema.
                if (!this.connection.Capabilities.Heterogeneous)
                {
                    this.connection.ChangeSchema(tag,
                                                 this.CurrentSchema);
                }

                var prms = (object[])null;
                // Automation and batch runs use the stored bind parameters; interactive runs get
                // them from Global.StatementParameters for this SQL.
                if (this.usedByAutomation || Global.BatchMode)
                {
                    prms = this.bindParams;
                }
                else
                {
                    prms = Global.StatementParameters((Connection)this.connection,
                                                      this.sql);
                }

                this.adapter = this.connection.AdapterSpecialExecute(tag,
                                                                     this.sql,
                                                                     prms);
                // Only the column layout is read here, and the first table returned becomes the
                // conversion table.
                fastTable = this.adapter.FillSchema();

            }
            catch (Exception exc)
            {
                this.connection.Release(tag);
                throw exc;
            }

            this.conversionTable = fastTable[0];
            this.AddExecuteColumns();
            // A new destination table is built from the query schema only for CSV, Visualize,
            // QuickExport or ExportWizard requests, or under automation or batch mode; otherwise
            // destinationTable keeps the table it already holds.
            if (this.exportActions.ExportRequests.Contains(ExportType.Csv) || this.exportActions.ExportRequests.Contains(ExportType.Visualize) || this.exportActions.ExportRequests.Contains(ExportType.QuickExport) || this.exportActions.ExportRequests.Contains(ExportType.ExportWizard) || this.usedByAutomation || Global.BatchMode)
            {
                this.destinationTable = Quest.FastData.SystemDatatypeConversion.DatatypeCreateFastTable(this.conversionTable);
            }

            FastTable backGroundTable = conversionTable.Clone();

            // When replacing a table that has fewer columns than the query now returns, the extra
            // trailing columns are cut from the conversion table. With 5 destination and 7 query
            // columns, index 5 is removed twice, leaving 5.
            if (this.destinationTable.Columns.Count < this.conversionTable.Columns.Count && this.exportActions.LocalStorageAction == LocalStorageAction.Replace)
            { 
                while (backGroundTable.Columns.Count != this.destinationTable.Columns.Count)
                {
                    backGroundTable.Columns.RemoveAt(this.destinationTable.Columns.Count);
                }
                this.conversionTable = backGroundTable;
            }
            var provider = Provider.Instance("Local Storage");
            if (provider != null)
            {
                try
                {
                    provider.ConnectToBundledDatabase(true);
                }
                catch
                {
                }
            }

            if (String.IsNullOrEmpty(this.exportActions.DatabaseName) || String.IsNullOrEmpty(this.exportActions.TableName))
            {
                throw new Exception("There is no name for local database or table. Please specify.");
            }

            // Quick export and the wizard always write into the fixed database named here, under
            // the table name that CreateObject returns.
            if (this.exportActions.ExportRequests.Contains(ExportType.QuickExport) || this.exportActions.ExportRequests.Contains(ExportType.ExportWizard))
            {
                this.exportActions.DatabaseName = "_TOADLS";
                this.exportActions.TableName = LocalStorage.LocalStorage.Provider.CreateObject(this.connection, this.destinationTable, string.Empty);
            }
            else if (this.exportActions.LocalStorageAction == LocalStorageAction.Replace)
            {
                // Replace without truncate leaves the existing table as it is and fills into it.
                if (this.exportActions.Truncate)
                {
                    LocalStorage.LocalStorage.Provider.CreateObject(this.exportActions.DatabaseName,
                                                    this.exportActions.TableName,
                                                    this.connection,
                                                    this.destinationTable,
                                                    true,
                                                    LocalStorageAction.Replace);
                }
            }
            else
            {
                // Add and Snapshot create the table with the requested truncate flag and action.
                LocalStorage.LocalStorage.Provider.CreateObject(this.exportActions.DatabaseName,
                                                this.exportActions.TableName,
                                                this.connection,
                                                this.destinationTable,
                                                this.exportActions.Truncate,
                                                this.exportActions.LocalStorageAction);
            }
        }

        /// <summary>
        /// Handle the refresh setup of the local storage;
        /// </summary>
        private void SetUpStorageRefresh()
        {
            if (this.connection == null)
            {
                var scheme = Trl.TrlScheme.SchemeHandler(Trl.TrlParser.GetScheme(this.ConnectTrl));
                this.connection = scheme.NeedConnection ? Trl.TrlScheme.ResolveConnection(this.ConnectTrl, true) : null;
            }

            // Same source preparation as SetUpStorage. Here, though, any failure becomes an
            // InformationException that names the connection and the SQL, and the existing local
            // table and destinationTable are reused without being created again.
            var tag = this.connection.Db(ConnectionType.ProviderAndRef);
            List<FastTable> fastTable;
            try
            {
                if (this.CurrentSchema == null)
                {
                    this.CurrentSchema = connection.LastSchema;
                }
                if (!this.connection.Capabilities.Heterogeneous)
                {
                    this.connection.ChangeSchema(tag,
                                                 this.CurrentSchema);
                }

                var prms = (object[])null;
                if (this.usedByAutomation || Global.BatchMode)
                {
                    prms = this.bindParams;
                }
                else
                {
                    prms = Global.StatementParameters(this.connection,
                                                      this.sql);
                }

                this.adapter = this.connection.AdapterSpecialExecute(tag,
                                                                     this.sql,
                                                                     prms);
                fastTable = this.adapter.FillSchema();
            }
            catch
            {
                this.connection.Release(tag);
                throw new InformationException(Global.GetString(typeof(CleansingEngine), "There was an error during refresh; Make sure that the following query is still valid for {0}:{1}", this.connection.Description, this.sql));
            }

            this.conversionTable = fastTable[0];
            this.AddExecuteColumns();
            FastTable backGroundTable = conversionTable.Clone();

            if (this.destinationTable.Columns.Count < this.conversionTable.Columns.Count && this.exportActions.LocalStorageAction == LocalStorageAction.Replace)
            {
                while (backGroundTable.Columns.Count != this.destinationTable.Columns.Count)
                {
                    backGroundTable.Columns.RemoveAt(this.destinationTable.Columns.Count);
                }
                this.conversionTable = backGroundTable;
            }
        }

        /// <summary>
        /// Excute the data cleansing code and actions that the user has specified; Non-Silent mode; silent mode being used for automation and run via command line;
        /// </summary>
        private void ExecuteDataCleansing()
        {
            processingExport = true;
            Accumulators.Clear();
            currentExport = null;
            // The local table fill starts only once the adapter reports its schema; currentExport
            // keeps the background fill that BackgroundFillObject returns.
            this.adapter.SchemaReady += new FastTableHandler((sender, args) =>
            {
                this.currentExport = LocalStorage.LocalStorage.Provider.BackgroundFillObject(this.exportActions.DatabaseName, this.exportActions.TableName, this.destinationTable, this, true);
            });


            this.adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(this.adapter_PrePostProcess);
            // Automation fills synchronously and calls adapter_Done directly. Interactive runs
            // fill in the background and reach adapter_Done through the Done event.
            if (this.usedByAutomation)
            {
                this.adapter.Fill();
                this.adapter_Done(this.adapter, new EventArgs());
                return;
            }

            this.adapter.Done += new EventHandler(this.adapter_Done);
            this.adapter.FillBackground();
        }

        /// <summary>
        /// Execute the refresh action we have for the data here. Not silent mode;
        /// </summary>
        private void ExecuteDataCleansingRefresh()
        {
            // Refresh does not subscribe to SchemaReady, so no new local table fill starts; rows
            // go only to the PrePostProcess listeners.
            this.processingExport = true;
            Accumulators.Clear();
            this.currentExport = null;
            this.adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(this.adapter_PrePostProcess_Refresh);
            this.adapter.Done += new EventHandler(this.adapter_Done);
            this.adapter.FillBackground();
        }
        /// <summary>
        /// Called during the conversion to destination table stage; Apply the cleansing actions to the row that we are reading in;
        /// </summary>
        private void adapter_PrePostProcess(object sender, ToadDataAdapter.PrePostProcessArgs args)
        {
            // Each raw row is converted to destinationTable types and cleansed. The raw row and
            // the cleansed row together feed the update statement.
            object[] row = this.CleanseRow((object[])SystemDatatypeConversion.DatatypeLoadFastRow(this.destinationTable, conversionTable, (object[])args.Data));

            this.GenerateUpdateStatement((object[])args.Data, row);
            ToadDataAdapter.PrePostProcessArgs e = new ToadDataAdapter.PrePostProcessArgs(row, this.destinationTable);
            // Listeners may replace or clear e.Data. If CleanseRow returned null, listeners are
            // skipped and nothing is added.
            if (this.PrePostProcess != null && row != null)
            {
                this.PrePostProcess((object)this, e);
            }

            if ((object[])e.Data != null)
            {
                this.destinationTable.AddRowAccepted((object[])e.Data);
            }

            args.Data = null;
        }

        /// <summary>
        /// Called during the conversion to destination table stage; Apply the cleansing actions to the row that we are reading in;
        /// </summary>
        private void adapter_PrePostProcess_Refresh(object sender, ToadDataAdapter.PrePostProcessArgs args)
        {
            object[] row = this.CleanseRow((object[])SystemDatatypeConversion.DatatypeLoadFastRow(this.destinationTable, this.conversionTable, (object[])args.Data));
            this.GenerateUpdateStatement((object[])args.Data, row);
            ToadDataAdapter.PrePostProcessArgs e = new ToadDataAdapter.PrePostProcessArgs(row, this.destinationTable);

            //This event handler can be null for a very short period of time on a refresh, so wait for it
            for (int i = 0; this.PrePostProcess == null && i < 5000; i += 100)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (PrePostProcess == null)
            {
                this.adapter.PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(this.adapter_PrePostProcess_Refresh);
                this.adapter.Done -= new EventHandler(this.adapter_Done);
                this.adapter.Cancel();
                NotificationManager.Exception(this, new InformationException("Error in processing Refresh"));
                return;
            }
            // Unlike the first fill, the refresh does not add the row to destinationTable itself;
            // the listeners receive it.
            if (this.PrePostProcess != null && row != null)
            {
                this.PrePostProcess((object)this, e);
            }

            args.Data = null;
        }
        /// <summary>
        /// Called when the adapter is done running the query; Process totals and export types;
        /// </summary>
        private void adapter_Done(object sender, EventArgs e)
        {
            ((ToadDataAdapter)sender).PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(this.adapter_PrePostProcess);
            ((ToadDataAdapter)sender).PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(this.adapter_PrePostProcess_Refresh);
            ((ToadDataAdapter)sender).Done -= new EventHandler(this.adapter_Done);
            // Done is raised before the connection is released and before the cancel check, so it
            // fires for cancelled fills too.
            if (this.Done != null)
            {
                this.Done((object)this, EventArgs.Empty);
            }

            if (this.adapter.DbDataAdapter != null)
            {
                this.adapter.Connection.Release(this.adapter.DbDataAdapter.SelectCommand.Connection);
            }

            // A cancelled fill drops the exportdone listeners so no completion event fires, clears
            // processingExport and throws to signal the cancel.
            if (((ToadDataAdapter)sender).Cancelled)
            {
                this.exportdone = null;
                this.processingExport = false;
                throw new InformationException("Export canceled by user.");
            }

            // Under automation, totals, export types, Notify and exportdone all run inline on the
            // caller's thread.
            if (this.usedByAutomation)
            {
                this.ProcessDBTotals();
                if (this.exportCancel)
                {
                    this.exportdone = null;
                    this.processingExport = false;
                    throw new InformationException("Export canceled by user.");
                }

                this.ProcessExportTypes();
                this.Notify();
                if (this.exportdone != null)
                {
                    this.exportdone((object)this, EventArgs.Empty);
                }

                this.processingExport = false;
                return;
            }

            // Interactive runs compute the totals on a new thread, so this callback returns
            // quickly; finishExport then follows through Global.Invoke.
            var eventThread = Plugin.Plugin.CreateThread(this.ProcessDBTotalsBackground);
            eventThread.Start();
        }

        /// <summary>
        /// When the process totals is being run in the background, we use this instead; Similar to the above function;
        /// </summary>
        private void ProcessDBTotalsBackground()
        {
            try
            {
                this.ProcessDBTotals();
                Util.Global.Invoke(new EventHandler(this.finishExport), this, new EventArgs());
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex);
            }
        }

        private void finishExport(object sender, EventArgs args)
        {
            // The same cancel handling as the automation path, checked after totals and before any
            // export type runs.
            if (this.exportCancel)
            {
                this.exportdone = null;
                this.processingExport = false;
                throw new InformationException("Export canceled by user.");
            }
            this.ProcessExportTypes();
            this.Notify();
            if (this.exportdone != null)
            {
                this.exportdone((object)this, EventArgs.Empty);
            }

            this.processingExport = false;
        }

        /// <summary>
        /// Find out what export types the user has selected and handle them all;
        /// </summary>
        private void ProcessExportTypes()
        {
            // Requests are handled in list order; a type not covered by the switch is ignored.
            foreach (ExportType t in this.exportActions.ExportRequests)
            {
                switch (t)
                {
                    case ExportType.LocalStorage:
                        {
                            this.AcknowledgeSaveToLocalStorage();
                            break;
                        }
                    case ExportType.Csv:
                        {
                            this.ExporttoCsv();
                            break;
                        }
                    case ExportType.Updates:
                        {
                            this.GenerateUpdatestatements();
                            break;
                        }
                    case ExportType.Visualize:
                        {
                            this.FinishVisualization();
                            break;
                        }
                    case ExportType.Report:
                        {
                            // Report, Chart and Pivot all open a document on the exported local
                            // table.
                            this.FinishDocument(t);
                            break;
                        }
                    case ExportType.Chart:
                        {
                            this.FinishDocument(t);
                            break;
                        }
                    case ExportType.Pivot:
                        {
                            this.FinishDocument(t);
                            break;
                        }
                    case ExportType.QuickExport:
                        {
                            this.FinishQuickExport();
                            break;
                        }
                    case ExportType.ExportWizard:
                        {
                            this.FinishExportWizard();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Start a new Document for Pivot, Chart and report;
        /// </summary>
        /// <param name="type"></param>
        private void FinishDocument(ExportType type)
        {
            // Builds a TABLE reference to the exported local table, makes its connection the
            // current connection, then opens the chart or report designer or the pivot grid on it.
            var provider = Provider.Instance("Local Storage");
            if (provider != null)
            {
                try
                {
                    provider.ConnectToBundledDatabase(true);
                }
                catch
                {
                }
            }

            IConnection localStorage = LocalStorage.LocalStorage.Provider.Connection;
            var scheme = (Trl.TrlScheme)LocalStorage.LocalStorage.Provider.Connection.Scheme;
            Trl.ITrl trl = scheme.ImplementTrl("TABLE", this.ExportActions.DatabaseName, this.ExportActions.TableName, "", "", localStorage);
            var trls = new Trl.ITrl[1] { trl };
            // Changing Global.CurrentConnection affects the rest of the application, not only the
            // document opened here.
            Global.CurrentConnection = Trl.TrlScheme.ResolveConnection(trl.ToString(), true);
            switch (type)
            {
                case ExportType.Chart:
                    {
                        ReportDesignerForm.DesignChart(this, trls);
                        break;
                    }
                case ExportType.Report:
                    {
                        ReportDesignerForm.DesignReport(this, trls);
                        break;
                    }
                case ExportType.Pivot:
                    {
                        PivotGridForm.AnalyzeTable(this, trls);
                        break;
                    }
            }
        }

    }
}
