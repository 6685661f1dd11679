/*
 * Finishes a cleansing run by handing the cleansed table in local storage to a one-click export,
 * the export wizard or a visualization action, and holds the per-row cleansing pipeline.
 * CleanseRow runs the configured actions on one row in list order, and each action's output
 * becomes the next action's input. Expressions become calculator input in PrepExpression, which
 * swaps bracketed column references for literal row values and registers accumulators.
 * EvalExpression then evaluates that text with Evaluant.Calculator. The finishing methods share
 * exportActions for the database and table names, and several pass a handler that drops the
 * temporary table once the export has finished with it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

using Quest.Toad.DataCleansing;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.QueryBuilder;
using static Quest.Toad.QueryBuilder.ReverseEngineerSql.ReverseEngineerSql;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.ImportExport;
using Quest.Toad.LocalStorage;
using Quest.Toad.Security;
using Quest.Toad.Notification;
using System.Runtime.Serialization.Formatters.Soap;
using Quest.Toad.Gui.Confirmations;

using Evaluant.Calculator;
using Evaluant.Calculator.Domain;

using System.Linq;
using Quest.FastData;

namespace Quest.Toad.DataCleansing {
    #region CleansingEngine
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection {
        #region Private Methods
        /// <summary>
        /// Builds a SELECT over the whole cleansed table in local storage and dispatches it to the
        /// one-click export named by exportActions.SendToArgs. A name that matches no case starts
        /// no export, and the cleanup handler is then never handed on.
        /// </summary>
        private void FinishQuickExport()
        {
            IConnection lsConnection = GetLocalStorageConnection();
            CommandResult exportCommand = new CommandResult();
            // The database and table names are each quoted by the connection's scheme before being
            // joined with a dot, so names with spaces or reserved words still form a valid
            // reference.
            exportCommand.Command = String.Format("SELECT * FROM {0}", lsConnection.Scheme.Quote(lsConnection, exportActions.DatabaseName, true) + "." + lsConnection.Scheme.Quote(lsConnection, exportActions.TableName, true));
            exportCommand.Connection = lsConnection;
            exportCommand.DefaultSchema = lsConnection.DefaultSchema;
            // Handed to the export so it can drop the temporary table when it is done; the
            // delegate reads the exportActions field when it runs, not when it is created.
            EventHandler cleanupTemp = new EventHandler(delegate(object sender, EventArgs e) 
            {
                lsConnection.Execute(String.Format("DROP TABLE {0}", lsConnection.Scheme.Quote(lsConnection, exportActions.DatabaseName, true) + "." + lsConnection.Scheme.Quote(lsConnection, exportActions.TableName, true)), null);
            });
            // Every case passes the same query and cleanup handler; only the target format or
            // layout differs between them.
            switch (exportActions.SendToArgs)
            {
                case "bbiExportExcelFile":
                    OneClickActions.ExportToExcelFileForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportCsvFile":
                    OneClickActions.ExportToCSVFileForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportHtmlFile":
                    OneClickActions.ExportToHTMLFileForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelInstance":
                    OneClickActions.ExportToExcelInstanceForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelActiveCell":
                    OneClickActions.ExportToExcelActiveForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelPivot":
                    OneClickActions.ExportToExcelPivotForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelPivotActiveCell":
                    OneClickActions.ExportToExcelPivotActiveForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelLink":
                    OneClickActions.ExportToExcelQueryForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelLinkActiveCell":
                    OneClickActions.ExportToExcelQueryActiveForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelLinkPivot":
                    OneClickActions.ExportToExcelQueryPivotForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportExcelLinkActivePivotActiveCell":
                    OneClickActions.ExportToExcelQueryPivotActiveForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExportInstanceNew":
                    OneClickActions.ExportToExcelActiveNewSheetForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExcelTranspose":
                    OneClickActions.ExportToExcelFileTransposeForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExcelInstanceTranspose":
                    OneClickActions.ExportToExcelInstanceTransposeForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExcelColumnChart":
                    OneClickActions.ExportToExcelInstanceColumnChartForCleansing(exportCommand, cleanupTemp);
                    break;
                case "bbiExcelPieChart":
                    OneClickActions.ExportToExcelInstancePieChartForCleansing(exportCommand, cleanupTemp);
                    break;
            }
        }
        /// <summary>
        /// Opens the export wizard over the cleansed local-storage table named in ExportActions,
        /// after first asking the local-storage provider to connect to its bundled database.
        /// </summary>
        private void FinishExportWizard()
        {
            Provider provider = Provider.Instance("Local Storage");
            if (provider != null)
            {
                // Any exception from connecting is ignored, so the code below goes on with
                // whatever connection the provider currently holds.
                try
                {
                    provider.ConnectToBundledDatabase(true);
                }
                catch { }
            }

            IConnection conn = LocalStorage.LocalStorage.Provider.Connection;
            TrlScheme scheme = (TrlScheme)LocalStorage.LocalStorage.Provider.Connection.Scheme;

            // The reference is built from the database and table names alone, with the remaining
            // parts passed as empty strings.
            ITrl table = scheme.ImplementTrl("TABLE", this.ExportActions.DatabaseName, this.ExportActions.TableName, "", "", conn);

            // Given to the wizard so it can drop the temporary table once it has finished
            // exporting it.
            EventHandler cleanupTemp = new EventHandler(delegate(object sender, EventArgs e)
            {
                conn.Execute(String.Format("DROP TABLE {0}", conn.Scheme.Quote(conn, exportActions.DatabaseName, true) + "." + conn.Scheme.Quote(conn, exportActions.TableName, true)), null);
            });
            ITrl[] tables = new ITrl[] { table };
            // When no table reference can be built, the wizard is not shown and the cleanup
            // handler is never handed on.
            if (table != null)
            {
                ExportWizard.ExportTablesForCleansing(this, tables, cleanupTemp);
            }
        }

        /// <summary>
        /// Passes the table named temp in the temp database of local storage to the
        /// Visualization.CreateStarSchema action, which is found by name and called through
        /// reflection.
        /// </summary>
        private void FinishVisualization()
        {
            Provider provider = Provider.Instance("Local Storage");
            if (provider != null)
            {
                try
                {
                    provider.ConnectToBundledDatabase(true);
                }
                catch { }
            }

            IConnection conn = LocalStorage.LocalStorage.Provider.Connection;
            TrlScheme scheme = (TrlScheme) LocalStorage.LocalStorage.Provider.Connection.Scheme;
            
            ITrl table = scheme.ImplementTrl("TABLE", "temp", "temp", "", "", conn);
            ITrl[] tables = new ITrl[] { table };
            if (table != null)
            {
                ActionManagement.ActionEntry action = ActionManagement.ActionManager.GetActionByName("Visualization.CreateStarSchema");
                // Nothing happens when that action is not registered or is not licensed.
                if (action != null && !action.NotLicensed)
                {
                    System.Type actionType = action.Invoker.ActionType;
                    // The lookup asks for a static method taking (object, ITrl[]) with exact
                    // parameter types; public and non-public methods, including inherited static
                    // ones, are accepted.
                    System.Reflection.MethodInfo methodCreate = actionType.GetMethod("CreateStarSchema", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy, null, new System.Type[] { typeof(object), typeof(ITrl[]) }, null);
                    // The method is static, so the target is null; this engine is passed as the
                    // first argument and the one-table array as the second.
                    methodCreate.Invoke(null, new object[] { this, tables });
                }
            }
        }
        /// <summary>
        /// Shows a completion confirmation only for an interactive run, meaning not batch mode and
        /// not automation, whose single export request is local storage.
        /// </summary>
        private void AcknowledgeSaveToLocalStorage()
        {
            if (!Global.BatchMode && !usedByAutomation && exportActions.ExportRequests.Count == 1 && (ExportType)exportActions.ExportRequests[0] == ExportType.LocalStorage)
            {
                TrlParser parser = new TrlParser(GetLocalStorageConnection().TypeTrl);
                parser.Schema = exportActions.DatabaseName;
                parser.DatabaseObject = exportActions.TableName;
                // When local storage can refresh this object, it is reported as a snapshot that
                // was refreshed; otherwise it is reported as a table that was exported.
                bool supportsSnapshot = LocalStorage.LocalStorage.Provider.CanRefreshObject(parser.Schema, parser.DatabaseObject);
                parser.Type = supportsSnapshot ? "SNAPSHOT" : "TABLE";
                string trl = parser.ToString();
                // The reference is built from the parser's text so the confirmation control can
                // point at the exported object.
                ITrl table = TrlScheme.CreateTrl(trl, GetLocalStorageConnection());
                LocalStorageConfirmationControl control = new LocalStorageConfirmationControl();
                control.Trl = table;
                // For a table named Orders without snapshot support, the message reads "Table
                // Orders was successfully exported to Local Storage."
                ConfirmationForm.Show(Confirmations.CleansingExportCompletedSummary, ConfirmationButtons.OK, SystemIcons.Exclamation, Global.ApplicationTitle, Global.GetString(this.GetType(), String.Format("{0} {1} was successfully {2} Local Storage.", (supportsSnapshot ? "Snapshot" : "Table"), parser.DatabaseObject, (supportsSnapshot ? "refreshed in" : "exported to"))), null, control);                
            }
        }

        // generate the update statement and execute
        private void GenerateUpdateStatement(object[] originalrow, object[] cleansedrow)
        {
            // Does nothing unless update processing is on; primary keys are looked up on the first
            // call and cached in primaryKeys for later rows.
            if (processUpdates)
            {
                //determine the primary keys
                if (primaryKeys.Count == 0)
                {
                    DeterminePrimaryKeys();
                }
                StringBuilder sbstatement = new StringBuilder();
                // The first table parsed from SQL is taken as the target, so SQL must name at
                // least one table for tables[0] to exist.
                TablesAndColumns tablecolsinfo = QueryBuilder.QueryBuilder.GetTablesAndColumns(Connection, SQL);
                List<TableName> tables = tablecolsinfo.Tables;
                Quest.Toad.QueryBuilder.TableName parsedtable = tables[0];
                string tableName = String.Empty;
                //check to see if the input is cleansed, if not then we need to generate a delete statement
                if (cleansedrow == null)
                {
                    // Without an owner the name is qualifier.name; with one it is
                    // qualifier.owner.name.
                    if (String.IsNullOrEmpty(parsedtable.Owner))
                    {
                        tableName = String.Format("{0}.{1}", parsedtable.Qualifier, parsedtable.Name);
                    }
                    else
                    {
                        tableName = String.Format("{0}.{1}.{2}",parsedtable.Qualifier, parsedtable.Owner, parsedtable.Name);
                    }
                    sbstatement.Append(String.Format("DELETE FROM {0} WHERE ", tableName));
                    foreach (string s in primaryKeys)
                    {
                        
                    }
                }
                if (cleansedrow != null)
                {
                    CompareRows(originalrow, cleansedrow);
                }
            }
        }

        /// <summary>
        /// Fills primaryKeys from the first table named in SQL, adding every column that the
        /// catalog marks as a primary key.
        /// </summary>
        private void DeterminePrimaryKeys()
        {
            TablesAndColumns tablecolsinfo = QueryBuilder.QueryBuilder.GetTablesAndColumns(Connection, SQL);
            List<TableName> tables = tablecolsinfo.Tables;
            Quest.Toad.QueryBuilder.TableName parsedtable = tables[0];
            TrlScheme scheme = Connection.Scheme;
            // Only the parsed table's name and owner are used to build the reference; the database
            // part is passed as null.
            ITrl table = scheme.ImplementTrl("TABLE", null, parsedtable.Name,"", parsedtable.Owner , Connection);
            foreach (ITrlColumn col in table.GetColumnTrls())
            {
                if (col.PrimaryKey)
                {
                    // The value stored is the DatabaseObject part of the column reference once it
                    // is parsed back by TrlParser.
                    TrlParser parser = new TrlParser((ITrl)col);
                    primaryKeys.Add(parser.DatabaseObject);
                }
            }
            // if the user didn't select the primary keys we can default to all columns
            if (primaryKeys.Count == 0)
            {

                // With no key columns found, every column is added, so rows are then matched on
                // all of their values.
                foreach (ITrlColumn col in table.GetColumnTrls())
                {
                    TrlParser parser = new TrlParser((ITrl)col);
                    primaryKeys.Add(parser.DatabaseObject);                   
                }
            }
        }

        /// <summary>
        /// Compares two rows position by position and returns false at the first differing value.
        /// The loop follows current's length, so objects must be at least as long. An empty current
        /// gives true.
        /// </summary>
        private static bool CompareRows(object[] current, object[] objects)
        {
            for (int i = 0; i < current.Length; i++)
            {
                if (!CompareValues(current[i], objects[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two nulls are equal and a null against a non-null is unequal; otherwise o1.Equals
        /// decides. For example, (null, null) gives true, (null, 5) gives false and (5, 5) gives
        /// true.
        /// </summary>
        private static bool CompareValues(object o1, object o2)
        {
            try
            {
                if ((o1 == null) != (o2 == null))
                {
                    return false;
                }
                if (o1 == null)
                {
                    return true;
                }
                return o1.Equals(o2);
            }
            catch (ArgumentOutOfRangeException)
            {
                //The .Equals may fail for values that wrap another value; in this case compare the wrapped values.
                return o1.GetType().GetProperty("Value").GetValue(o1, null).Equals(o2.GetType().GetProperty("Value").GetValue(o2, null));
            }
        }

        private void GenerateUpdatestatements()
        {
            if (processUpdates)
            {
            }
        }

        /// <summary>
        /// Writes the cleansed local-storage table to exportActions.ExportCsvFile by filling the
        /// exportToCsv template and passing the resulting XML settings to the one-click CSV export.
        /// </summary>
        private void ExporttoCsv()
        {
            IConnection lsConnection = GetLocalStorageConnection();

            // An existing file at that path is deleted first, so the export always starts with no
            // file in place.
            if (System.IO.File.Exists(exportActions.ExportCsvFile))
            {
                System.IO.File.Delete(exportActions.ExportCsvFile);
            }

            // The template's placeholders are {0} the file name without extension, {1} its folder,
            // {2} the local-storage location and {3} the SELECT. The name and folder are
            // XML-escaped because they land inside XML.
            string exportcsv = string.Format(exportToCsv,
                                            System.Security.SecurityElement.Escape(Path.GetFileNameWithoutExtension(exportActions.ExportCsvFile)),
                                            System.Security.SecurityElement.Escape(Path.GetDirectoryName(exportActions.ExportCsvFile)),
                                            lsConnection.TypeTrl.Location,
                                            String.Format("SELECT * FROM {0}", lsConnection.Scheme.Quote(lsConnection, exportActions.DatabaseName, true) + "." + lsConnection.Scheme.Quote(lsConnection, exportActions.TableName, true)));

            XmlDocument doc = new XmlDocument();
            // LoadXml throws if the filled template is not well-formed XML, and then no export
            // starts.
            doc.LoadXml(exportcsv);

            string source = String.Format("SELECT * FROM {0}", lsConnection.Scheme.Quote(lsConnection, exportActions.DatabaseName, true) + "." + lsConnection.Scheme.Quote(lsConnection, exportActions.TableName, true));
            // The same SELECT is wrapped in a query reference on the connection's default schema
            // and serves as the export's data source.
            QueryTrl trl = new QueryTrl(lsConnection.DefaultSchema, source, lsConnection);
            OneClickActions.ExportToCsvForDataCleansing(doc, ExportSourceType.Query, trl,usedByAutomation);
        }

        /// <summary>
        /// Raises Modified alerts first for the local-storage database and then for the table that
        /// received the cleansed rows; exceptions from the alerts are ignored.
        /// </summary>
        private void Notify()
        {
            TrlScheme scheme = (TrlScheme)LocalStorage.LocalStorage.Provider.Connection.Scheme;
            ITrl databasetrl = scheme.ImplementTrl("DATABASE", exportActions.DatabaseName, "", "", "", LocalStorage.LocalStorage.Provider.Connection);
            ITrl tabletrl = scheme.ImplementTrl("TABLE", exportActions.DatabaseName, exportActions.TableName, "", "", LocalStorage.LocalStorage.Provider.Connection);
            try
            {
                NotificationManager.DBObjectAlert(this, databasetrl, ObjectActivity.Modified, null);
                NotificationManager.DBObjectAlert(this, tabletrl, ObjectActivity.Modified, null);
            }
            catch { }
        }

        /// <summary>
        /// Applies one action to the whole table. RestRows is called on the action first, then the
        /// work is routed by CleansingType. FindDuplicates does nothing here, and an unlisted type
        /// throws.
        /// </summary>
        private void apply(CleansingAction action)
        {
            action.RestRows();
            switch (action.CleansingType)
            {
                case CleansingTypes.FindAndReplace :
                    ApplyFindAndReplace(action);
                    break;
                case CleansingTypes.Filter :
                    ApplyFilter(action);
                    break;
                case CleansingTypes.AddColumn :
                    AddColumn(action);
                    break;
                case CleansingTypes.AddGroup:
                    AddGroup(action);
                    break;                
                case CleansingTypes.FindDuplicates:
                    break;
                default :
                    throw new Exception("This acion type has not been impelemented.");
            }
        }

        /// <summary>
        /// Runs one row through each action in actionsList, feeding each action's output row into
        /// the next action; the returned row is the last output.
        /// </summary>
        private Object[] CleanseRow(Object[] newrow)
        {
            Object[] currentrow = newrow; 
            // foreach action in list of actions to be applied
            // evaluate each data item in the rows
            foreach (CleansingAction action in actionsList)
            {
                // Once an action returns null, later actions are skipped and null becomes the
                // result.
                if (currentrow != null)
                {
                    switch (action.CleansingType)
                    {
                        case CleansingTypes.FindDuplicates:
                            break;
                        case CleansingTypes.FindAndReplace:
                            currentrow = FindAndReplaceProcessRow(action, currentrow);
                            break;
                        case CleansingTypes.Filter:
                            currentrow = FilterRow(action, currentrow);
                            break;
                        case CleansingTypes.AddColumn:
                            // AddColumn's Options hold a list of strings whose first entry names
                            // the source column; that column's index is looked up again for every
                            // row.
                            string refcolumn = ((List<string>)action.Options)[0];
                            int colindexsource = GetColumnIndex(refcolumn);
                            currentrow = AddColumnToRow(action, currentrow, colindexsource);
                            break;
                        case CleansingTypes.AddGroup:
                            // AddGroup works from the action's own column, whose index is passed
                            // as the main column.
                            string maincolumn = action.Column;
                            int maincolindex = GetColumnIndex(maincolumn);
                            currentrow = AddGroupColumnToRow(action, currentrow, maincolindex);
                            break;
                        default:
                            throw new Exception("This acion type has not been impelemented.");
                    }
                }
            }
            

            // When updates are processed row by row rather than at the end, the untouched input
            // row and the final row are both passed on. A null final row takes the delete branch.
            if (processUpdates && !processUpdatesAtEnd)
            {
                GenerateUpdateStatement(newrow, currentrow);
            }
            return currentrow;
        }

        /// <summary>
        /// Calculator callback that resolves an identifier to the context row's value at the column
        /// of that name; tag must be an EvaluateContext.
        /// </summary>
        private object EvaluateIdentifier(object tag, string identifier)
        {
            EvaluateContext ctx = tag as EvaluateContext;

            int index = ctx.Table.Columns.IndexOf(identifier);

            // An unknown name throws an EvaluateException naming the identifier.
            if (index < 0)
            {
                throw new EvaluateException(Global.GetString(typeof(FastViewExpression), "Couldn't find identifier {0}", identifier));
            }

            return ctx.Row[index];
        }

        /// <summary>
        /// Rewrites Expression with row values through PrepExpression and evaluates the result. A
        /// calculator Value is returned as its Text, and any other result is returned as it is.
        /// </summary>
        private object EvalExpression(CleansingAction action, string Expression, object[] cleanserow)
        {
            object result = null;
            string strResult = string.Empty;
            List<string> vals = new List<string>();
            try
            {
                strResult = PrepExpression(action, Expression, cleanserow, out vals);
                Evaluant.Calculator.Expression calExpr = new Evaluant.Calculator.Expression(strResult);
                result = calExpr.Evaluate();

            }
            catch (Exception ex)
            {
                // Any failure, from preparing or from evaluating, is rethrown as a new Exception.
                // Its message holds the error, the expression as entered and as rewritten, and
                // troubleshooting tips are stored under the "troubleshoot" key of Data.
                StringBuilder message = new StringBuilder();
                StringBuilder troubleshoot = new StringBuilder();
                
                message.Append(Global.GetString(this.GetType(), "Expression Error: " + ex.Message));
                message.Append(Environment.NewLine);
                message.Append(Environment.NewLine);
                //regardless of the expression returned by the calculator component, it is not completely
                //accurate, since it doesn't list the parameter names.  User's should know the original expression
                //as they entered it and which parameters they used.
                message.Append(Global.GetString(this.GetType(), "Expression entered as: " + Expression));
                message.Append(Environment.NewLine);
                // strResult is still empty here when PrepExpression itself threw, because its
                // return value was never assigned.
                message.Append("Expression evaulated as :" + strResult);
               
                troubleshoot.Append(Global.GetString(this.GetType(), "- Check to make sure the expression is property formatted."));
                
                troubleshoot.Append(Environment.NewLine);
                troubleshoot.Append(Global.GetString(this.GetType(), "- Check to make sure selected columns match the expected data type for the formula used and that columns are the same type."));
                
                troubleshoot.Append(Environment.NewLine);
                troubleshoot.Append(Global.GetString(this.GetType(), "- If your expression contains constants, be sure to enclose words with single quotation marks and dates using the number sign symbol (#); for example, 'Male', #01/01/2011#."));
                
                troubleshoot.Append(Environment.NewLine);
                troubleshoot.Append(Global.GetString(this.GetType(), "- If using the characters ' and \\ in a constant, escape them by using \\' and \\\\, respectively."));
                
                Exception newEx = new Exception(message.ToString());
                newEx.Data.Add("troubleshoot", troubleshoot.ToString());
                throw newEx;
            }

            if (result is Evaluant.Calculator.Domain.Value)
            {
                return ((Evaluant.Calculator.Domain.Value)result).Text;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Replaces each bracketed column reference in Expression with that column's value from
        /// cleanserow, written as a calculator literal, and returns the rewritten text. vals
        /// receives the literals in order of appearance.
        /// </summary>
        private string PrepExpression(CleansingAction action, string Expression, object[] cleanserow, out List<string> vals)
        {
            bool notfirstacc = true;
            string parsedColumn = string.Empty;
            // en-US number formatting gives the same decimal point and NaN text on any machine
            // culture.
            NumberFormatInfo provider = new CultureInfo("en-US").NumberFormat;
            string origExpr = Expression;
            List<string> values = new List<string>();
            string pattern = "(?:\\[([^\\\\\\]]*(\\\\\\\\)*(\\\\\\])?)*\\])";
            string foundColumn = string.Empty;
            string changedExpr = origExpr;
            string varValue = string.Empty;
            int colindex = 0;

            // Expressions starting with one of these function names need an accumulator.
            // StartsWith is case-sensitive and also matches longer names, so Varp is already
            // caught by Var.
            bool hasaccumlator = Expression.StartsWith("Avg") ||
                         Expression.StartsWith("ColM") ||
                         Expression.StartsWith("Count") ||
                         Expression.StartsWith("Cume") ||
                         Expression.StartsWith("Sum") ||
                         Expression.StartsWith("GeometricMean") ||
                         Expression.StartsWith("Var") ||
                         Expression.StartsWith("Varp") ||
                         Expression.StartsWith("StdDev") ||
                         Expression.StartsWith("StdDevp") ||
                         Expression.StartsWith("Median") ||
                         Expression.StartsWith("Mode") ||
                         Expression.StartsWith("Rank") ||
                         Expression.StartsWith("RankAsc") ||
                         Expression.StartsWith("Moving") ||
                         Expression.StartsWith("Percentile");

            // The pattern finds bracketed tokens such as [Price], and GetColumnIndex later undoes
            // the backslash escapes inside them.
            Match newMatch = Regex.Match(Expression, pattern);
            // The body runs once even when the first match failed; the Success check inside then
            // skips it.
            do
            {
                if (newMatch.Groups[0].Success)
                {
                    // Strips the outer brackets, so [Price] becomes Price.
                    foundColumn = newMatch.Groups[0].Value.Remove(0, 1);
                    foundColumn = foundColumn.Remove(foundColumn.Length - 1, 1);
                    colindex = GetColumnIndex(foundColumn);
                    //current function uses a column as a parameter
                    if (colindex >= 0)
                    {
                        // A null or DBNull cell becomes an empty string here.
                        varValue = Convert.ToString(cleanserow[colindex], provider);

                        // An empty numeric cell becomes the quoted text 'NaN', so the calculator
                        // receives a literal instead of a gap.
                        if (ColumnIsNumeric(colindex) && String.IsNullOrEmpty(varValue))
                        {
                            varValue = "'" + Double.NaN.ToString(provider) + "'";
                        }
                        string datatype = string.Empty;
                        // The data type comes from inputTable, or else from conversionTable. With
                        // neither set, datatype stays empty and only the quoting of empty values
                        // below applies.
                        if (inputTable != null)
                            datatype = inputTable.Columns[colindex].DataType.Name.ToLower();
                        else if (conversionTable != null)
                            datatype = conversionTable.Columns[colindex].DataType.Name.ToLower();

                        if (datatype == "byte[]")//disallow LOB types from being used as parameters for expressions
                        {
                            throw new Exception("LOB-type values are not allowed in expressions");
                        } else if ((datatype == "single" || datatype == "double") && cleanserow[colindex] != null && !Convert.IsDBNull(cleanserow[colindex]))
                        {
                            // Single and double values are printed through decimal, which writes
                            // no exponent, and whole values get ".0" appended: 3 becomes 3.0,
                            // while 2.5 stays 2.5.
                            varValue = Convert.ToDecimal(cleanserow[colindex],provider).ToString(provider);
                            if(!varValue.Contains(provider.NumberDecimalSeparator))
                            {
                                varValue = String.Concat(varValue, ".0");
                            }
                        }
                        else if (datatype == "string")  
                        {  //need to escape all escape characters first
                            // Backslashes are doubled first so that the backslashes added next for
                            // \r, \n and quotes are not doubled again; it's becomes it\'s.
                            varValue = varValue.Replace("\\", "\\\\");

                            //need to escape carriage returns and newlines
                            varValue = varValue.Replace("\r", "\\r");
                            varValue = varValue.Replace("\n", "\\n");

                            varValue = varValue.Replace("'", "\\'");
                            
                        }
                        // Strings and empty values are wrapped in single quotes, and types whose
                        // name contains datetime are wrapped in # signs.
                        if (datatype == "string" || String.IsNullOrEmpty(varValue))
                        {
                            varValue = "'" + varValue + "'";
                        }
                        else if (datatype.Contains("datetime"))
                        {
                            varValue = "#" + varValue + "#";
                        }
                        // Only the first column found in an accumulator expression is kept as
                        // parsedColumn, the source column for CheckAccumlator.
                        if (hasaccumlator)
                        {
                            if (notfirstacc)
                            {
                                parsedColumn = foundColumn;
                                notfirstacc = false;
                            }
                        }
                        // Every occurrence of the same reference is replaced at once, but values
                        // still gains one entry for each match.
                        changedExpr = changedExpr.Replace("[" + foundColumn + "]", varValue);
                        values.Add(varValue);
                    }
                    else if (origExpr.StartsWith("BeginsWith") || 
                        origExpr.StartsWith("EndsWith") || 
                        origExpr.StartsWith("Contains"))
                    {                        
                        // For BeginsWith, EndsWith and Contains, a bracketed token that is not a
                        // column and matches one of these four forms is replaced by the single
                        // character inside it; [%] becomes %.
                        switch (newMatch.Groups[0].Value)
                        {
                            case @"[[]":
                                changedExpr = changedExpr.Replace(newMatch.Groups[0].Value, "[");
                                break;
                            case @"[]]":
                                changedExpr = changedExpr.Replace(newMatch.Groups[0].Value, "]");
                                break;
                            case @"[_]":
                                changedExpr = changedExpr.Replace(newMatch.Groups[0].Value, "_");
                                break;
                            case @"[%]":
                                changedExpr = changedExpr.Replace(newMatch.Groups[0].Value, "%");
                                break;
                        }
                    }
                }
                // Moves on to the next bracketed token; the loop ends when none remain.
                newMatch = newMatch.NextMatch();
            } while (newMatch.Success);

            //Need to initialize the accumlator if needed
            if (hasaccumlator && values.Count == 2)
            {
                // With exactly two column values, the second literal is the accumulator's
                // parameter, and colindex belongs to the last bracketed token matched.
                CheckAccumlator(action, colindex, values[1], parsedColumn);
            }
                //Accumlators without a column parameter
            else if (hasaccumlator && values.Count == 1)
            {
                // With a single column value, the accumulator is registered with no source column
                // index and an empty parameter.
                CheckAccumlator(action, -1, string.Empty, parsedColumn);
            }
            
            vals = values;
            return changedExpr;
              

        }

        /// <summary>
        /// Tests the column for the numerical data type
        /// </summary>
        /// <param name="index">index of the column in the originating column collection</param>
        /// <returns></returns>
        private bool ColumnIsNumeric(int index)
        {
            bool integral = false ;

            if (inputTable != null)
            {
                integral = (Connection.IsNumericType(inputTable.Columns[index].DataType, connection));
            }
            else
            {
                integral = (Connection.IsNumericType(conversionTable.Columns[index].DataType, connection));
            }
            return integral;
        }

        /// <summary>
        /// Undoes the escaping used inside brackets (\\ becomes \, \] becomes ]) and looks the name
        /// up in the first of inputTable, conversionTable or destinationTable that is set. Callers
        /// treat a negative result as not found, and with none of the three tables set the result
        /// is 0.
        /// </summary>
        private int GetColumnIndex(string colname)
        {
            string cleanedColName = colname.Replace("\\\\", "\\");
            cleanedColName = cleanedColName.Replace("\\]", "]");
            int index = 0;
            if (inputTable != null)
            {
                index = inputTable.Columns.IndexOf(cleanedColName);                
            }
            else if(conversionTable != null)
            {
               index = conversionTable.Columns.IndexOf(cleanedColName);
            }
            else if (destinationTable != null)
            {
                index = destinationTable.Columns.IndexOf(cleanedColName);
            }            
            return index;
        }
        
        /// <summary>
        /// Creates the accumulator object if it dosen't exsist
        /// </summary>
        /// <param name="action"></param>
        /// <param name="p"></param>
        private void CheckAccumlator(CleansingAction action, int colindex, string p, string sourceIndex)
        {
            // Strips the quoting that PrepExpression added, so the key holds the raw value:
            // 'it\'s' becomes it's. The unescaping runs in reverse order of the escaping, with
            // backslashes last.
            if (p.StartsWith(@"'") && p.EndsWith(@"'"))
            {
                p = p.Remove(0, 1);
                p = p.Remove(p.Length - 1, 1);

                //need to unescape escaped characters
                p = p.Replace("\\'", "'");
                
                p = p.Replace("\\n", "\n");
                p = p.Replace("\\r", "\r");
                p = p.Replace("\\\\", "\\");
            }
            else if (p.StartsWith(@"#") && p.EndsWith(@"#"))
            {
                // Date literals lose their surrounding # signs in the same way.
                p = p.Remove(0, 1);
                p = p.Remove(p.Length - 1, 1);
            }

            // The key joins the target column and the parameter with '*', so column Total with
            // parameter East gives Total*East. There is one accumulator per key, and a repeated
            // key keeps the existing accumulator.
            string key = action.Column + "*" + p;
            // CurrentColumn and SourceColumn are set on every call, even when the accumulator
            // already exists.
            Accumulators.CurrentColumn = action.Column;
            Accumulators.SourceColumn = sourceIndex;
            if (Accumulators.AccumulatorDictionary.Contains(key) == false)
            {
                Accumulators.Accumulator newAccumulator;
                // With a column index, the source column name comes from inputTable, or else from
                // conversionTable; a negative index gives an empty source name.
                if (colindex >= 0)
                {
                    if (inputTable != null)
                    {
                        newAccumulator = new Accumulators.Accumulator(action.Column, inputTable.Columns[colindex].ColumnName, p, 0);
                    }
                    else
                    {
                        newAccumulator = new Accumulators.Accumulator(action.Column, conversionTable.Columns[colindex].ColumnName, p, 0);
                    }
                }
                else
                {
                    newAccumulator = new Accumulators.Accumulator(action.Column, string.Empty, p, 0);
                }
                Accumulators.AccumulatorDictionary.Add(key, newAccumulator);
            }
        }

        /// <summary>
        /// this method will convert the a string into the expected data type
        /// for the specified column
        /// </summary>
        /// <param name="index">the index of the column with the expected data type</param>
        /// <param name="value">the value to be converted</param>
        /// <returns></returns>
        private object CreateVar(int index,string value)
        {
            object newvalue = null;
            // The type is read from inputTable, then destinationTable, then conversionTable,
            // whichever is set first.
            string datatype = null;
            if (inputTable != null)
            {
                datatype = inputTable.Columns[index].DataType.Name.ToLower();
            }
            else if(destinationTable != null)
            {
                datatype = destinationTable.Columns[index].DataType.Name.ToLower();
            }
            else if (conversionTable != null)
            {
                datatype = conversionTable.Columns[index].DataType.Name.ToLower();
            }
            
            // Empty or null input gives null for every type other than string; string columns get
            // the value back unchanged.
            if (datatype != "string" && String.IsNullOrEmpty(value))
            {
                return null;
            }
                // Conversions use the current culture, since no format provider is passed, and a
                // text that fails to parse throws a FormatException.
                switch (datatype)
                {
                    case "int":
                        newvalue = Convert.ToInt32(value);
                        break;
                    case "int32":
                        newvalue = Convert.ToInt32(value);
                        break;
                    case "int64":
                        newvalue = Convert.ToInt64(value);
                        break;
                    case "decimal":
                        newvalue = Convert.ToDecimal(value);
                        break;
                    case "byte":
                        newvalue = Convert.ToByte(value);
                        break;
                    case "sbyte":
                        newvalue = Convert.ToSByte(value);
                        break;
                    case "short":
                    case "int16":
                        newvalue = Convert.ToInt16(value);
                        break;
                    case "ushort":
                        newvalue = Convert.ToUInt32(value);
                        break;
                    case "uint":
                        newvalue = Convert.ToUInt16(value);
                        break;
                    case "long":
                        newvalue = Convert.ToInt32(value);
                        break;
                    case "ulong":
                        newvalue = Convert.ToInt32(value);
                        break;
                    case "uint16":
                        newvalue = Convert.ToUInt16(value);
                        break;
                    case "uint32":
                        newvalue = Convert.ToUInt32(value);
                        break;
                    case "uint64":
                        newvalue = Convert.ToUInt64(value);
                        break;
                    case "single":
                        newvalue = Convert.ToSingle(value);
                        break;
                    case "float":
                        newvalue = Convert.ToDouble(value);
                        break;
                    case "double":
                        newvalue = Convert.ToDouble(value);
                        break;
                    case "char":
                        newvalue = Convert.ToChar(value);
                        break;
                    case "string":
                        newvalue = Convert.ToString(value);
                        break;
                    case "bool":
                    case "boolean":
                        newvalue = Convert.ToBoolean(value);
                        break;
                    case "datetime":
                        newvalue = Convert.ToDateTime(value);
                        break;
                    case "object":
                        newvalue = (object)value;
                        break;
                    // A type name not listed here, or a null type when no table is set, throws.
                    default:
                        newvalue = (object)value;
                        throw new Exception("Data Type not found for CreateVar function");
                }
            return newvalue;
        }

        /// <summary>
        /// Applies a group action to every row. It adds the destination column, clones inputTable
        /// with Clone(true), and fills the clone row by row from the original through
        /// AddGroupColumnToRow.
        /// </summary>
        private void AddGroup(CleansingAction action)
        {
            // The index returned by AddColumnToTable is the one that AddGroupColumnToRow receives
            // for each row.
            int destinationlocation = AddColumnToTable(action);
            FastTable uncleansedTable;
            uncleansedTable = inputTable;
            inputTable = null;
            // inputTable is pointed at the new copy, while uncleansedTable keeps the original for
            // reading.
            inputTable = uncleansedTable.Clone(true);

            foreach (FastRow finputrow in uncleansedTable.Rows)
            {
                // A stop request breaks out of the loop, and the original table is restored below.
                if (stopCurrentAction)
                {
                    break;
                }
                // The values go into a new array before the action sees them.
                object[] inputrow = new object[finputrow.ItemArray.Count()];
                ((object[])finputrow.ItemArray).CopyTo(inputrow, 0);
                object[] cleansedrow = AddGroupColumnToRow(action, inputrow, destinationlocation);
                inputTable.AddRowAccepted(cleansedrow);

                string warning = null;
                // Memory is checked after every row. When it runs low, interactive runs show a
                // warning, then OutOfMemoryException ends the action.
                if (!ResourceCheck.MemoryResourcesOk(ref warning))
                {
                    if (!Global.BatchMode && !usedByAutomation)
                    {
                        ConfirmationForm.Show("WARNING: Running low on resources!", new ConfParam[0]);
                    }
                    throw new OutOfMemoryException();
                }
            }

            // When the loop completes, the original is disposed and the copy's changes are
            // accepted; after a stop, inputTable goes back to the original.
            if (!stopCurrentAction)
            {
                uncleansedTable.Dispose();
                inputTable.AcceptChanges();
            }
            else
            {
                inputTable = uncleansedTable;
            }
        }

        #endregion
    }
    #endregion
}
