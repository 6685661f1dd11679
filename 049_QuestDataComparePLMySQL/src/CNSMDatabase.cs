/*
 * Reads the schema of one MySQL database through Connection and turns it into the object model, in
 * two passes. FillDBDataSet runs the queries for version, engines, table status, views, per-table
 * indexes, columns and CREATE TABLE text, and triggers. It stores each result as a DataTable named
 * after an SQLDataTables value, all in one DataSet. FillDBModel reads those tables back by the
 * same names and builds engines, tables, views, columns, indexes, foreign keys and triggers,
 * attaching each to its owner by name through the m_itreecoll collections. Both passes share
 * ServerVersion and one ICommandProgress, and most failures on one query or one row are logged and
 * skipped instead of ending the read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// Connection, Name, ServerVersion, InitEntity, s_sParentColName and the m_itreecoll
    /// collections used here belong to the Database base; these two overrides fill them from a
    /// MySQL server.
    /// </summary>
    public class CNSMDatabase : Database
    {
        /// <summary>
        /// Queries the server and returns a DataSet of raw results, limited to the objects in
        /// ObjectList when it has any. An exception that escapes the per-query handlers disconnects
        /// and is rethrown. Progress grows by 1, 10, about 45 spread over tables and views, 3 and
        /// 1, so about 60 in all.
        /// </summary>
        protected override DataSet FillDBDataSet(PL.Progress.ICommandProgress plProgress, List<DatabaseObject> ObjectList)
        {
        
            #region MySQL
            // Filter text with a {0} placeholder for the name column, so one condition serves SHOW
            // TABLE STATUS, the views query and the triggers query, each with its own column; it
            // stays empty when ObjectList is null or empty, and then the whole schema is read.
            string sWhere=string.Empty;

            if (ObjectList != null && ObjectList.Count > 0)
            {
                sWhere += "(";
                bool bTmpBool = false;
                foreach (DatabaseObject tmpObj in ObjectList)
                {
                    if(bTmpBool)
                    {
                        sWhere+= " OR " ;
                    }

                    // Single quotes are doubled so each name stays inside its literal. Example:
                    // names "a" and "o'b" build "( ( {0} = 'a') OR  ( {0} = 'o''b')) ", which the
                    // table query later formats into "( ( name = 'a') OR  ( name = 'o''b')) ".
                    sWhere+=" ( {0} = '" + tmpObj.ObjectName.Replace("'","''") + "')";
                    bTmpBool=true;
                }

                sWhere += ") ";
            }

            DataTable dtTmpLocal;
            // Collects every result table; FillDBModel finds each one by its TableName, so the
            // names assigned below are what links the two methods.
            DataSet dsDatabase = new DataSet("DB");
            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));
            string sTmpQuery;

            List<string> TablesList;
            string columnName;
            int i;
            List<string> ViewsList;
            int j;
            decimal seekProgress;
            DataTable dtCols;
            DataTable dtIndexes;
            DataTable dtCreateQuery;
            decimal addSeek;
            string sShowCreateQuery;
            int n;
            DataTable dtTmpCreateQuery;
            
            try 
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Connecting"));
                plProgress.CurrentStep = 0;
                Settings.LogInfo(Settings.Log__ReadingServerParameters);
                sTmpQuery = @"SELECT VERSION()";
                // The first cell of the first row becomes ServerVersion, and the version checks
                // further down decide which of the later queries run.
                dtTmpLocal = Connection.ExecuteQuery(sTmpQuery);
                dtTmpLocal.TableName = SQLDataTables.ServerParameters.ToString();
                dsDatabase.Tables.Add(dtTmpLocal);
                if (dtTmpLocal.Rows.Count > 0) ServerVersion.Value = dtTmpLocal.Rows[0][0].ToString();

                Settings.LogInfo(string.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));
                // The engine list is read only when ServerVersion compares at or above 4.1.2; a
                // failing SHOW ENGINES is swallowed and leaves no Engines table, so FillDBModel
                // then builds no engines from it.
                if (ServerVersion.CompareTo("4.1.2") >= 0)
                {
                    plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Engines"));
                    Settings.LogInfo(Settings.Log__ReadingEngines);
                    try
                    {
                        sTmpQuery = @"SHOW ENGINES";
                        dtTmpLocal = Connection.ExecuteQuery(sTmpQuery);
                        dtTmpLocal.TableName = SQLDataTables.Engines.ToString();
                        dsDatabase.Tables.Add(dtTmpLocal);
                    }
                    catch
                    {
                    }
                }

                plProgress.CurrentIndex++;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;
                Settings.LogInfo(Settings.Log__ReadingTables);
                // SHOW TABLE STATUS has no FROM clause, so it lists the connection's current
                // database; views appear in it too, with a null engine.
                sTmpQuery = @"SHOW TABLE STATUS";
                if (!string.IsNullOrEmpty(sWhere))
                {
                    // The filter is filled in with the name column of SHOW TABLE STATUS and
                    // attached as a WHERE clause.
                    sTmpQuery += " WHERE " + string.Format(sWhere, "name");
                }
                dtTmpLocal = Connection.ExecuteQuery(sTmpQuery);
                dtTmpLocal.TableName = SQLDataTables.Tables.ToString();
                dsDatabase.Tables.Add(dtTmpLocal);

                #region Getting list of Tables
                Settings.LogInfo(Settings.Log__ReadingTables_Dict);
                TablesList = new List<string>();
                columnName = "ENGINE";
                // Servers that report the engine in a TYPE column instead of ENGINE are read
                // through that column; FillDBModel makes the same check.
                if(! dtTmpLocal.Columns.Contains("ENGINE")) columnName ="TYPE";
                for (i = 0; i < dtTmpLocal.Rows.Count; i++)
                {
                    // Only rows with a non-null engine count as tables, so views get no index or
                    // CREATE TABLE queries.
                    if ((dtTmpLocal.Rows[i][columnName]) != DBNull.Value)
                    {
                        TablesList.Add((string)dtTmpLocal.Rows[i]["NAME"]);
                    }
                }
                #endregion
                #region Getting list of Views
                ViewsList = new List<string>();
                try
                {
                    // Views are read only when ServerVersion compares strictly above "5"; the
                    // inner handler and the outer empty catch both keep a failure here from
                    // stopping the read, leaving ViewsList empty or partial.
                    if (ServerVersion.CompareTo("5") > 0)
                    {
                        plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                        plProgress.CurrentStep = 8;
                        Settings.LogInfo(Settings.Log__ReadingViews);
                        try
                        {
                                // Unlike SHOW TABLE STATUS, this query names the schema
                                // explicitly, with Name quote-escaped the same way as the filter
                                // values.
                                sTmpQuery = string.Format(@"
SELECT
`table_catalog`,
`table_name`,
`check_option`,
`is_updatable`

FROM `information_schema`.`views`
WHERE `table_schema` = '{0}'
", Name.Replace("'", "''"));
                            if (!string.IsNullOrEmpty(sWhere))
                            {
                                // Here the filter is joined with AND to the schema condition,
                                // using the table_name column.
                                sTmpQuery+=" AND " + string.Format(sWhere, "table_name");
                            }
                            dtTmpLocal = Connection.ExecuteQuery(sTmpQuery);
                            dtTmpLocal.TableName = SQLDataTables.Views.ToString();
                            dsDatabase.Tables.Add(dtTmpLocal);
                            for (j = 0; j < dtTmpLocal.Rows.Count; j++)
                            {
                                // ViewsList drives the per-view SHOW COLUMNS calls below; views
                                // get columns only, no index or CREATE TABLE query.
                                ViewsList.Add((string)dtTmpLocal.Rows[j]["table_name"]);
                            }

                        }
                        catch (Exception e) {
                            Settings.LogWarning(Settings.Log__ReadingError);
                            Settings.LogInfo(sTmpQuery);
                            Settings.LogException(e);
                        }
                    }
                }
                catch { }
                #endregion

                plProgress.CurrentIndex = plProgress.CurrentIndex + 10;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_ColsIndxsCnstrs"));
                Settings.LogInfo(Settings.Log__ReadingColsIndxsCnstrs);

                // seekProgress is a decimal running total, so fractional steps per object are not
                // lost.
                seekProgress = plProgress.CurrentIndex;
                dtCols=null;
                dtIndexes=null;
                dtCreateQuery = null;
                addSeek = 0;
                if(TablesList.Count > 0 || ViewsList.Count > 0)
                {   
                    // Example: 9 tables and 6 views give 45/15 = 3 per object; 7 objects give
                    // about 6.43, and because the int cast is applied to the running total, the
                    // bar still gains about 45 after the last one.
                    addSeek = (decimal)45/(TablesList.Count + ViewsList.Count);//from 35 to 80
                }

                if (TablesList.Count > 0)
                {
                    sShowCreateQuery = @"SHOW CREATE TABLE `{0}`";
                    for (n = 0; n < TablesList.Count; n++)
                    {
                        dtTmpCreateQuery = null;
                        //// List Indexes
                        GetIndexes(TablesList[n], ref dtIndexes);

                        //// List Columns
                        GetColumns(TablesList[n], ref dtCols);

                        // Showing SQL CREATE TABLE query.
                        sTmpQuery = string.Format(sShowCreateQuery, TablesList[n].Replace("`", "``"));
                        try
                        {
                            // The first successful SHOW CREATE TABLE result becomes the shared
                            // table; later results are appended row by row, so every table's
                            // statement ends up in one CreateTable DataTable laid out like that
                            // first result.
                            if (dtCreateQuery == null)
                            {
                                dtCreateQuery = Connection.ExecuteQuery(sTmpQuery);
                                dtCreateQuery.TableName = SQLDataTables.CreateTable.ToString();
                            }
                            else
                            {
                                // Rows are copied by ItemArray, which expects each later result to
                                // have the same columns in the same order as the first.
                                dtTmpCreateQuery = Connection.ExecuteQuery(sTmpQuery);
                                for (int jQu = 0; jQu < dtTmpCreateQuery.Rows.Count; jQu++)
                                    dtCreateQuery.Rows.Add(dtTmpCreateQuery.Rows[jQu].ItemArray);
                            }
                        }
                        catch (Exception e) 
                        {
                            // A failing table loses only its CREATE TABLE row; the indexes and
                            // columns gathered above stay and the loop goes on.
                            Settings.LogWarning(Settings.Log__ReadingError);
                            Settings.LogInfo(sTmpQuery);
                            Settings.LogException(e);
                        }

                        // Progress moves once per table whether or not its queries succeeded.
                        seekProgress += addSeek;
                        plProgress.CurrentIndex =(int) seekProgress;
                    }
                }

                if (ViewsList.Count > 0)
                {
                    foreach (string viewName in ViewsList)
                    {
                        // GetColumns stamps each view column with the view name, just as it does
                        // for tables.
                        GetColumns(viewName, ref dtCols);

                        seekProgress += addSeek;
                        plProgress.CurrentIndex = (int)seekProgress;
                    }
                }

                // Each shared table is added only if at least one query filled it, so FillDBModel
                // checks for null before reading any of them.
                if (dtIndexes != null) dsDatabase.Tables.Add(dtIndexes);
                if (dtCols != null) dsDatabase.Tables.Add(dtCols);
                if (dtCreateQuery != null) dsDatabase.Tables.Add(dtCreateQuery);
                plProgress.CurrentIndex = plProgress.CurrentIndex + 3;

                #region Triggers
                // Triggers are read only when ServerVersion compares at or above 5.0.10; a failure
                // is logged and leaves no Triggers table.
                if (ServerVersion.CompareTo("5.0.10") >= 0)
                {
                    plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                    plProgress.CurrentStep = 11;
                    Settings.LogInfo(Settings.Log__ReadingTriggers);
                    try
                    {
                        string sExtractTrigger = @"
SELECT *
FROM `information_schema`.`triggers`
WHERE `trigger_schema` = '{0}'
" ;

                        sTmpQuery = string.Format(sExtractTrigger, Name.Replace("'", "''"));
                        if (!string.IsNullOrEmpty(sWhere))
                        {
                            // The filter matches triggers by the table they fire on, not by
                            // trigger name.
                            sTmpQuery += " AND " + string.Format(sWhere, "EVENT_OBJECT_TABLE");
                        }
                        dtTmpLocal = Connection.ExecuteQuery(sTmpQuery);
                        dtTmpLocal.TableName = SQLDataTables.Triggers.ToString();
                        dsDatabase.Tables.Add(dtTmpLocal);
                    }
                    catch (Exception ex)
                    {
                        Settings.LogWarning(Settings.Log__ReadingError);
                        Settings.LogInfo(sTmpQuery);
                        Settings.LogException(ex);
                    }
                }
                #endregion
                
                // Last progress step of this method.
                plProgress.CurrentIndex = plProgress.CurrentIndex + 1;
                #region Catch threads/exceptions
            }
            catch (System.Threading.ThreadAbortException)
            {//Обработка  завершения нити
                
                // A thread abort disconnects and is rethrown without logging and without touching
                // the progress step.
                Connection.Disconnect();
                throw;
            }
            catch (Exception te)
            {//Обработка любой другой ошибки
                // Any other error disconnects, resets the progress step, logs and rethrows, so the
                // caller never gets a partial DataSet.
                Connection.Disconnect();
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(te);
                throw;
            }
            #endregion

            // Reached only when nothing escaped; parts whose own query failed were logged above
            // and are simply missing from the DataSet.
            Settings.LogInfo(Settings.Log__ReadingCompleted);
            
            return dsDatabase;
            #endregion
        }
        //that function could works when tables and columns was extracted
        private void GetColumns(string objectName, ref DataTable columns)
        {
            string sCommand;

            // Backticks inside the name are doubled so it stays one quoted identifier.
            sCommand = string.Format(@"SHOW COLUMNS FROM `{0}`", objectName.Replace("`", "``"));
            try
            {
                // The first call creates the shared table from its result and appends the
                // owner-name column last; later calls reach the same table through the ref
                // parameter.
                if (columns == null)
                {
                    columns = Connection.ExecuteQuery(sCommand);
                    columns.Columns.Add(s_sParentColName, typeof (string));
                    //// Sets the owner of the columns list.
                    for (int rowIndex = 0; rowIndex < columns.Rows.Count; rowIndex++)
                    {
                        // Each row of this first result is stamped with the table or view name,
                        // which FillDBModel uses to find the column's parent.
                        columns.Rows[rowIndex][s_sParentColName] = objectName;
                    }
                    columns.TableName = SQLDataTables.ColsIndxsCnstrs.ToString();
                }
                else
                {
                    DataTable tmpTable = Connection.ExecuteQuery(sCommand);
                    // One buffer is reused for every row; its last slot is the owner column, which
                    // holds because that column was appended after the query's own columns.
                    object[] rowValues = new Object[columns.Columns.Count];
                    for (int rowIndex = 0; rowIndex < tmpTable.Rows.Count; rowIndex++)
                    {
                        for (int lColumnIdx = 0; lColumnIdx < tmpTable.Columns.Count; lColumnIdx++)
                        {
                            rowValues[lColumnIdx] = tmpTable.Rows[rowIndex][lColumnIdx];
                        }

                        // The owner name goes in the last slot; Rows.Add copies the values into a
                        // new row, so refilling the buffer for the next row leaves earlier rows
                        // unchanged.
                        rowValues[rowValues.Length-1] = objectName;
                        columns.Rows.Add(rowValues);
                    }
                }
            }
            catch (Exception e) 
            {
                // A failing query loses only this object's columns; the caller carries on with the
                // next object.
                Settings.LogWarning(Settings.Log__ReadingError);
                Settings.LogInfo(sCommand);
                Settings.LogException(e);
            }
        }
        //that function could works when tables and columns was extracted
        private void GetIndexes(string objectName, ref DataTable indexes)
        {
            string sCommand;

            // Same backtick escaping as GetColumns.
            sCommand = string.Format(@"SHOW INDEX FROM `{0}`", objectName.Replace("`", "``"));
            try
            {
                // Same first-call pattern as GetColumns but with no owner column added, because
                // SHOW INDEX rows already carry their TABLE name.
                if(indexes == null)
                {
                    indexes = Connection.ExecuteQuery(sCommand);
                    indexes.TableName = SQLDataTables.ColIndxsCnstrsIndexes.ToString();
                }
                else
                {
                    DataTable tmpTable = Connection.ExecuteQuery(sCommand);
                    for (int rowIndex = 0; rowIndex < tmpTable.Rows.Count; rowIndex++)
                    {
                        // Rows are appended per table in the server's order, which keeps the rows
                        // of each key next to each other; the index grouping in FillDBModel
                        // depends on that.
                        indexes.Rows.Add(tmpTable.Rows[rowIndex].ItemArray);
                    }
                }
            }
            catch (Exception e)
            {
                Settings.LogWarning(Settings.Log__ReadingError);
                Settings.LogInfo(sCommand);
                Settings.LogException(e);
            }
        }
        /// <summary>
        /// Builds the model from the DataSet FillDBDataSet returned. Order matters because later
        /// steps look up earlier results by name: engines before tables, tables and views before
        /// columns, columns before indexes, indexes before spatial marking, and table engines
        /// before foreign keys. Progress grows by 1, 4, 2, 12, 8, 6 and 7, which is 40 in all.
        /// </summary>
        protected override void FillDBModel(DataSet dsDatabase, PL.Progress.ICommandProgress plProgress)
        {
            #region Extracting Sever's parameters
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Parameters"));
            plProgress.CurrentStep = 0;
            Settings.LogInfo(Settings.Log__ExtractingParameters);
            DataTable tmpDataTable;
            // ServerVersion is set again from the stored result when it has a row; with no table
            // or no rows the current value is kept.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.ServerParameters.ToString()];
            if (tmpDataTable != null && tmpDataTable.Rows.Count > 0)
                ServerVersion.Value = (tmpDataTable.Rows[0][0]).ToString();

            Settings.LogInfo(string.Format(ResStrHelper.GetResString("Log_Server_Version"), ServerVersion.Value));
            #endregion

            #region Extracting Engines
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Engines"));
            plProgress.CurrentStep = 0;
            Settings.LogInfo(Settings.Log__ExtractingEngines);
            tmpDataTable = dsDatabase.Tables[SQLDataTables.Engines.ToString()];
            CNSMEngine TmpEngine;
            if (tmpDataTable != null)
            {
                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        // The engine is added before SUPPORT and COMMENT are read, so a row
                        // failing on those still leaves the engine registered by name; an empty
                        // SUPPORT string throws on its first character and is logged.
                        TmpEngine = new CNSMEngine();
                        InitEntity(TmpEngine, (string)tmpDataTable.Rows[i]["ENGINE"]);
                        m_itreecollServerEngines.Add(TmpEngine);
                        // SUPPORT values starting with 'Y', and the default engine's marker, count as supported.
                        TmpEngine.Supported = ((string)tmpDataTable.Rows[i]["SUPPORT"])[0] == 'Y' || string.Equals((string)tmpDataTable.Rows[i]["SUPPORT"], "DEFAULT", StringComparison.OrdinalIgnoreCase);
                        TmpEngine.Comment = (string)tmpDataTable.Rows[i]["COMMENT"];
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion
            plProgress.CurrentIndex = plProgress.CurrentIndex +1;

            #region Extracting Tables
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;
            Settings.LogInfo(Settings.Log__ExtractingTables);
            // No null check here: FillDBDataSet either adds this table or throws.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.Tables.ToString()];
            // Each alternative captures the digits after one option name, so one match fills
            // exactly one named group. Example: "max_rows=100 avg_row_length=50 pack_keys=1" sets
            // MaxRows 100, AvgRowLength 50 and PackKeys 1; a non-numeric value such as
            // pack_keys=DEFAULT is not matched and leaves that property unchanged.
            System.Text.RegularExpressions.Regex tableOptionsRegex = new System.Text.RegularExpressions.Regex(@"(?<=min_rows=)(?<min_rows>[\d]+)|(?<=max_rows=)(?<max_rows>[\d]+)|(?<=avg_row_length=)(?<avg_row_length>[\d]+)|(?<=pack_keys=)(?<pack_keys>[\d]+)|(?<=checksum=)(?<checksum>[\d]+)|(?<=delay_key_write=)(?<delay_key_write>[\d]+)", System.Text.RegularExpressions.RegexOptions.Compiled);
            CNSMTable TmpTable;
            CNSMEngine TmpServerEngine;

            for (int i = 0; i < tmpDataTable.Rows.Count; i++)
            {
                try
                {
                    //Table with column`s ENGINE==DBNull.Value is a view
                    if (tmpDataTable.Columns.Contains("ENGINE") && tmpDataTable.Rows[i]["ENGINE"] ==  DBNull.Value) continue;

                    TmpTable = new CNSMTable();
                    InitEntity(TmpTable, (string)tmpDataTable.Rows[i]["NAME"]);
                    TmpTable.Parent = this;
                    // The table joins m_itreecollTables before its other fields are read, so a
                    // later failure on this row still leaves it in the model with the fields set
                    // so far.
                    m_itreecollTables.Add(TmpTable);

                    if(tmpDataTable.Rows[i]["AUTO_INCREMENT"]!=DBNull.Value)
                    {
                        TmpTable.AutoIncrement = Convert.ToInt32(tmpDataTable.Rows[i]["AUTO_INCREMENT"]);
                    }

                    // With an ENGINE column the engine is looked up by name among those built from
                    // SHOW ENGINES; with only a TYPE column, a new engine marked supported is
                    // created for each table.
                    if (tmpDataTable.Columns.Contains("ENGINE"))
                        TmpTable.Engine = (CNSMEngine)m_itreecollServerEngines[(string)tmpDataTable.Rows[i]["ENGINE"]];
                    else
                    {
                        TmpServerEngine = new CNSMEngine();
                        InitEntity(TmpServerEngine, (string)tmpDataTable.Rows[i]["TYPE"]);
                        TmpServerEngine.Supported = true;
                        m_itreecollServerEngines.Add(TmpServerEngine);
                        TmpTable.Engine = TmpServerEngine;
                    }
                    

                    if (tmpDataTable.Rows[i]["AUTO_INCREMENT"] != DBNull.Value)
                    {
                        TmpTable.AutoIncrement = Convert.ToInt32(tmpDataTable.Rows[i]["AUTO_INCREMENT"]);
                    }

                    if (tmpDataTable.Rows[i]["ROW_FORMAT"] != DBNull.Value)
                    {
                        TmpTable.RowFormat = (string)tmpDataTable.Rows[i]["ROW_FORMAT"];
                    }

                    // CREATE_OPTIONS is cast to string with no DBNull check, so a null value
                    // throws and the row is logged after the table is already added.
                    TmpTable.CreateOptions = (string)tmpDataTable.Rows[i]["CREATE_OPTIONS"];
                    foreach (System.Text.RegularExpressions.Match mtMatch in tableOptionsRegex.Matches(TmpTable.CreateOptions))
                    {
                        if (mtMatch.Groups["min_rows"].Success)
                        {
                            TmpTable.MinRows = Convert.ToInt32(mtMatch.Groups["min_rows"].Value);
                        }
                        if (mtMatch.Groups["max_rows"].Success)
                        {
                            TmpTable.MaxRows = Convert.ToInt32(mtMatch.Groups["max_rows"].Value);
                        }
                        if (mtMatch.Groups["avg_row_length"].Success)
                        {
                            TmpTable.AvgRowLength = Convert.ToInt32(mtMatch.Groups["avg_row_length"].Value);
                        }
                        if (mtMatch.Groups["pack_keys"].Success)
                        {
                            TmpTable.PackKeys = Convert.ToInt32(mtMatch.Groups["pack_keys"].Value);
                        }
                        if (mtMatch.Groups["checksum"].Success)
                        {
                            TmpTable.Checksum = Convert.ToInt32(mtMatch.Groups["checksum"].Value);
                        }
                        if (mtMatch.Groups["delay_key_write"].Success)
                        {
                            TmpTable.DelayKeyWrite = Convert.ToInt32(mtMatch.Groups["delay_key_write"].Value);
                        }
                    }
                    // COMMENT is read last, so a failure here keeps every option parsed above.
                    TmpTable.Comment = (string)tmpDataTable.Rows[i]["COMMENT"];
                }
                catch (Exception e)
                {
                    Settings.LogWarning(Settings.Log__ExtractionError);
                    Settings.LogDataRow(tmpDataTable.Rows[i]);
                    Settings.LogException(e);
                }
            }
            #endregion

            plProgress.CurrentIndex = plProgress.CurrentIndex + 4;

            #region Extracting Views
            // This table exists only if the views query ran and succeeded.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.Views.ToString()];
            if (tmpDataTable != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ExtractingViews);
                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        CNSMView TmpView = new CNSMView();
                        // Only the name is taken here; view columns are attached in the columns
                        // section by owner name.
                        InitEntity(TmpView, (string)tmpDataTable.Rows[i]["TABLE_NAME"]);
                        TmpView.Parent = this;
                        m_itreecollViews.Add(TmpView);
                        
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion
            plProgress.CurrentIndex = plProgress.CurrentIndex +2;

            #region Extracting columns
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Columns"));
            Settings.LogInfo(Settings.Log__ExtractingColumns);

            // Maps the leading word of the SHOW COLUMNS type text to MySQLDataType; a type name
            // missing from this table yields null from the Hashtable lookup.
            Hashtable xTypesLinks = new Hashtable();
            xTypesLinks.Add("tinyint", MySQLDataType.Tinyint);
            xTypesLinks.Add("smallint", MySQLDataType.Smallint);
            xTypesLinks.Add("int", MySQLDataType.Int);
            xTypesLinks.Add("bigint", MySQLDataType.Bigint);
            xTypesLinks.Add("double", MySQLDataType.Double);
            xTypesLinks.Add("float", MySQLDataType.Float);
            xTypesLinks.Add("decimal", MySQLDataType.Decimal);
            xTypesLinks.Add("date", MySQLDataType.Date);
            xTypesLinks.Add("time", MySQLDataType.Time);
            xTypesLinks.Add("timestamp", MySQLDataType.Timestamp);
            xTypesLinks.Add("datetime", MySQLDataType.Datetime);
            xTypesLinks.Add("char", MySQLDataType.Char);
            xTypesLinks.Add("varchar", MySQLDataType.Varchar);
            xTypesLinks.Add("tinyblob", MySQLDataType.Tinyblob);
            xTypesLinks.Add("blob", MySQLDataType.Blob);
            xTypesLinks.Add("mediumblob", MySQLDataType.Mediumblob);
            xTypesLinks.Add("longblob", MySQLDataType.Longblob);
            xTypesLinks.Add("tinytext", MySQLDataType.Tinytext);
            xTypesLinks.Add("text", MySQLDataType.Text);
            xTypesLinks.Add("mediumtext", MySQLDataType.Mediumtext);
            xTypesLinks.Add("longtext", MySQLDataType.Longtext);
            xTypesLinks.Add("enum", MySQLDataType.Enum);
            xTypesLinks.Add("set", MySQLDataType.Set);
            xTypesLinks.Add("geometry", MySQLDataType.Geometry);
            xTypesLinks.Add("point", MySQLDataType.Point);
            xTypesLinks.Add("linestring", MySQLDataType.Linestring);
            xTypesLinks.Add("polygon", MySQLDataType.Polygon);
            xTypesLinks.Add("multipoint", MySQLDataType.Multipoint);
            xTypesLinks.Add("multilinestring", MySQLDataType.Multilinestring);
            xTypesLinks.Add("multipolygon", MySQLDataType.Multipolygon);
            xTypesLinks.Add("geometrycollection", MySQLDataType.Geometrycollection);
            xTypesLinks.Add("mediumint", MySQLDataType.Mediumint);
            xTypesLinks.Add("year", MySQLDataType.Year);
            xTypesLinks.Add("bit", MySQLDataType.Bit);



            CNSMColumn TmpColumn;
            string OwnerName;

            tmpDataTable = dsDatabase.Tables[SQLDataTables.ColsIndxsCnstrs.ToString()];
            if (tmpDataTable != null)
            {
                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        TmpColumn = new CNSMColumn();
                        InitEntity(TmpColumn, (string)tmpDataTable.Rows[i]["FIELD"]);

                        // The owner name is the value GetColumns stamped into its extra column.
                        OwnerName = (string)tmpDataTable.Rows[i][s_sParentColName];
                        
                        // Tables are tried first, then views; a column whose owner is in neither
                        // is still built but attached nowhere.
                        CNSMTable TmpTableOwner = (CNSMTable)m_itreecollTables[OwnerName];
                        if (TmpTableOwner != null)
                        {
                            TmpColumn.Parent = TmpTableOwner;
                            TmpTableOwner.Columns.Add(TmpColumn.Name, TmpColumn);
                        }
                        else
                        {
                            CNSMView TmpViewOwner = (CNSMView)m_itreecollViews[OwnerName];
                            if (TmpViewOwner != null)
                            {
                                TmpColumn.Parent = TmpViewOwner;
                                TmpViewOwner.Columns.Add(TmpColumn.Name, TmpColumn);
                            }
                        }

                        TmpColumn.Datatype = (string)tmpDataTable.Rows[i]["TYPE"];

                        try
                        {
                            // Splits the type text into word tokens. Example: "decimal(10,2)
                            // unsigned" gives decimal, 10, 2, unsigned, so XType Decimal,
                            // Precision 10 and, if the type is scaled, Scale 2; "int(11)" sets
                            // Precision 11 only when IsPrecise holds for it. Any failure in this
                            // parse is swallowed and leaves the fields as they were.
                            System.Text.RegularExpressions.MatchCollection tmpCollection =
                                System.Text.RegularExpressions.Regex.Matches(TmpColumn.Datatype, @"[\w\d]+",
                                                                             System.Text.RegularExpressions.RegexOptions.Compiled
                                                                             );
                            // An empty type string gives no tokens and leaves XType unchanged.
                            if (tmpCollection.Count > 0)
                            {
                                TmpColumn.XType = (MySQLDataType)xTypesLinks[tmpCollection[0].Value];
                                if (TmpColumn.IsPrecise && tmpCollection.Count > 1)
                                {
                                    TmpColumn.Precision = Convert.ToInt32(tmpCollection[1].Value);
                                    if (TmpColumn.IsScaled && tmpCollection.Count > 2)
                                    {
                                        TmpColumn.Scale = Convert.ToInt32(tmpCollection[2].Value);
                                    }
                                }
                            }
                        }
                        catch { }
                        // "YES" gives true; "NO" and an empty string give false.
                        TmpColumn.IsNullable = ((string)tmpDataTable.Rows[i]["NULL"]).Length > 0 && ((string)tmpDataTable.Rows[i]["NULL"])[0] == 'Y';
                        // Timestamp columns have their type text reset to plain "timestamp" and
                        // their DEFAULT is not copied; other columns copy DEFAULT when it is not
                        // null.
                        if(TmpColumn.XType == MySQLDataType.Timestamp){
                            TmpColumn.Datatype="timestamp";
                        }else if (tmpDataTable.Rows[i]["DEFAULT"] != System.DBNull.Value)
                        {
                            TmpColumn.DataDefault = (string)tmpDataTable.Rows[i]["DEFAULT"];
                        }

                        // такой столбец может быть в таблицах, создающихся в 5.1 и при выполнении некоторых действий
                        if (tmpDataTable.Rows[i]["EXTRA"] != System.DBNull.Value)
                        {
                            // Extra is copied only when the server returned a value.
                            TmpColumn.Extra = (string)tmpDataTable.Rows[i]["EXTRA"];
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion
            plProgress.CurrentIndex = plProgress.CurrentIndex + 12;

            #region Extracting indexes
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Indexes"));
            Settings.LogInfo(Settings.Log__ExtractingIndexes);
            // Rows arrive in the order GetIndexes appended them: table by table, with each key's
            // columns on consecutive rows.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.ColIndxsCnstrsIndexes.ToString()];
            if (tmpDataTable != null)
            {
                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        CNSMIndex TmpIndex = new CNSMIndex();
                        InitEntity(TmpIndex, (string)tmpDataTable.Rows[i]["KEY_NAME"]);
                        // Type is chosen in priority order: the name PRIMARY, then INDEX_TYPE
                        // FULLTEXT when that column exists, then NON_UNIQUE false for unique; any
                        // other index keeps the type a new CNSMIndex has.
                        if (TmpIndex.Name == "PRIMARY")
                        {// this index is PRIMARY
                            TmpIndex.Type = MySQLIndexType.Primary;
                        }
                        else if (tmpDataTable.Columns.Contains("INDEX_TYPE") && ((string)tmpDataTable.Rows[i]["INDEX_TYPE"] == "FULLTEXT"))
                        {
                            TmpIndex.Type = MySQLIndexType.Fulltext;
                        }
                        else if (Convert.ToBoolean(tmpDataTable.Rows[i]["NON_UNIQUE"]) == false)
                        {
                            TmpIndex.Type = MySQLIndexType.Unique;
                        }
                        // The owner is found by the row's TABLE value among the tables already in
                        // the model.
                        CNSMTable TmpTableOwner = (CNSMTable)m_itreecollTables[(string)tmpDataTable.Rows[i]["TABLE"]];
                        if (TmpTableOwner != null)
                        {
                            TmpTableOwner.Indexes.Add(TmpIndex.Name, TmpIndex);
                            if (TmpIndex.Type == MySQLIndexType.Primary) TmpTableOwner.PrimaryKey = TmpIndex;
                            TmpIndex.Parent = TmpTableOwner;
                        }

                        // i steps back so the do-while starts on the current row; it then takes
                        // following rows while KEY_NAME and TABLE stay the same, and the outer for
                        // moves past the last one. Example: rows PRIMARY(id), ix(a), ix(b), then
                        // the next table's PRIMARY. The first pass uses row 0, the second rows 1
                        // and 2 and ends at i = 2, so the for resumes at row 3.
                        i--;
                        do
                        {
                            ++i;
                            // Columns are found by name in the owner table, which is why the
                            // columns section has to run first.
                            TmpColumn = (CNSMColumn)TmpTableOwner.Columns[(string)tmpDataTable.Rows[i]["COLUMN_NAME"]];
                            TmpColumn.HasIndex = true;
                            // Only indexes typed Unique mark their columns Unique; primary key
                            // columns get IsInPrimaryKey instead.
                            if (TmpIndex.Type == MySQLIndexType.Unique) TmpColumn.Unique = true;
                            if (TmpIndex.Type == MySQLIndexType.Primary) TmpColumn.IsInPrimaryKey = true;
                            // SEQ_IN_INDEX is the key, so column order within the index follows
                            // the server's sequence numbers.
                            TmpIndex.IndexedColumns.Add(Convert.ToInt32(tmpDataTable.Rows[i]["SEQ_IN_INDEX"]), TmpColumn);
                        }
                        while (
                                (i + 1) < tmpDataTable.Rows.Count
                                &&
                                TmpIndex.Name == ((string)tmpDataTable.Rows[i + 1]["KEY_NAME"])
                                &&
                                ((string)tmpDataTable.Rows[i]["TABLE"]) == ((string)tmpDataTable.Rows[i + 1]["TABLE"])
                              );
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion
            plProgress.CurrentIndex = plProgress.CurrentIndex +8;

            #region Extracting constraints
            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Foreign_Keys"));
            Settings.LogInfo(Settings.Log__ExtractingForeign_Keys);
            // Each CreateTable row pairs a table name with its full CREATE TABLE text, from which
            // merge options, spatial keys and foreign keys are read.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.CreateTable.ToString()];
            CNSMIndex TmpIndex2;
            if (tmpDataTable != null)
            {
                // Captures each name between "SPATIAL KEY `" and the next backtick, so SPATIAL KEY
                // `g_idx` (`g`) gives g_idx.
                System.Text.RegularExpressions.Regex FulltextIndexes = new System.Text.RegularExpressions.Regex(@"(?<=SPATIAL KEY `).+?(?=`)", System.Text.RegularExpressions.RegexOptions.Compiled);
                // The dot does not cross line ends, so each match is one line of the CREATE TABLE
                // text, holding one constraint clause.
                System.Text.RegularExpressions.Regex ForeignKeysRegex = new System.Text.RegularExpressions.Regex(@"CONSTRAINT.*FOREIGN KEY.*REFERENCES.*", System.Text.RegularExpressions.RegexOptions.Compiled);
                // Takes the text after UNION= up to and including the first ")" when a TYPE= or
                // ENGINE= option comes before it, so ENGINE=... UNION=(`t1`,`t2`) gives
                // (`t1`,`t2`).
                System.Text.RegularExpressions.Regex mergeTablesRegex = new System.Text.RegularExpressions.Regex(@"(?<=(TYPE|ENGINE)=.*UNION=).*?\)", System.Text.RegularExpressions.RegexOptions.Compiled);
                // Takes the text after INSERT_METHOD= up to and including the next space, so
                // "INSERT_METHOD=LAST " gives "LAST " with its trailing space.
                System.Text.RegularExpressions.Regex mergeMethodRegex = new System.Text.RegularExpressions.Regex(@"(?<=(TYPE|ENGINE)=.*INSERT_METHOD=).*? ", System.Text.RegularExpressions.RegexOptions.Compiled);


                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        CNSMTable TmpTableOwner = (CNSMTable)m_itreecollTables[(string)tmpDataTable.Rows[i]["TABLE"]];
                        // CREATE TABLE rows for tables not in the model are skipped.
                        if (TmpTableOwner == null) continue;
						
						// searching merge table information
						System.Text.RegularExpressions.Match match;
						match = mergeTablesRegex.Match((string)tmpDataTable.Rows[i]["CREATE TABLE"]);
						if (match.Success && match.Value != null && match.Value.Length > 0)
							TmpTableOwner.UnionExtension = match.Value;
						match = mergeMethodRegex.Match((string)tmpDataTable.Rows[i]["CREATE TABLE"]);
						if (match.Success && match.Value != null && match.Value.Length > 0)
							TmpTableOwner.InsertMethod = match.Value;
						

                        System.Text.RegularExpressions.MatchCollection Matches = FulltextIndexes.Matches((string)tmpDataTable.Rows[i]["CREATE TABLE"]);
                        foreach (System.Text.RegularExpressions.Match match1 in Matches)
                        {
                            try
                            {
                                TmpIndex2 = (CNSMIndex)TmpTableOwner.Indexes[match1.Value];
                                // A spatial key with no matching index from SHOW INDEX is logged
                                // alone; other keys and the rest of this row still go on.
                                if (TmpIndex2 == null) throw new ApplicationException("Can`t find spatial key.");
                                TmpIndex2.Type = MySQLIndexType.Spatial;
                            }
                            catch (Exception e)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogDataRow(tmpDataTable.Rows[i]);
                                Settings.LogInfo(match1.Value);
                                Settings.LogException(e);
                            }
                        }

                        // Foreign keys are read only for tables whose engine reports
                        // SupportForeignKeys; the merge and spatial data above are read for every
                        // table in the model.
                        if (TmpTableOwner.Engine == null || !TmpTableOwner.Engine.SupportForeignKeys) continue;

                        CNSMConstraint TmpConstraint;
                        System.Text.RegularExpressions.MatchCollection ValuesMatches;
                        CNSMColumn TmpColumn2;
                        int iTmpCount;
                        Matches = ForeignKeysRegex.Matches((string)tmpDataTable.Rows[i]["CREATE TABLE"]);    

                        foreach (System.Text.RegularExpressions.Match match2 in Matches)
                        {
                            try
                            {
                                // Tokens are backticked names and ")" characters. Example:
                                // CONSTRAINT `fk_a` FOREIGN KEY (`a`, `b`) REFERENCES `p` (`x`)
                                // gives fk_a, a, b, ")", p, x, ")". Token 0 is the constraint
                                // name, and the tokens from 1 up to the first ")" are the local
                                // columns.
                                ValuesMatches = System.Text.RegularExpressions.Regex.Matches(match2.Value, @"(?<=`)\w+?(?=`)|\)", System.Text.RegularExpressions.RegexOptions.Compiled);

								iTmpCount = 0;
								
								TmpConstraint = new CNSMConstraint();
								InitEntity(TmpConstraint, ValuesMatches[iTmpCount].Value);
                                TmpConstraint.SetType(SQLObject.CT_CF);
                                TmpConstraint.Parent = TmpTableOwner;
                                // The constraint is registered before its columns are resolved, so
                                // if a column lookup throws it stays in KeysForeign with the
                                // columns found so far.
                                TmpTableOwner.KeysForeign.Add(TmpConstraint.Name, TmpConstraint);

                                iTmpCount = 1;
                                do
                                {
                                    TmpColumn2 = (CNSMColumn)TmpTableOwner.Columns[ValuesMatches[iTmpCount].Value];
                                    if (TmpColumn2 == null) throw new ApplicationException(string.Format("Can not find indexed column. FKey name is `{0}`. Columns name is `{1}", TmpConstraint.Name, ValuesMatches[iTmpCount].Value));
                                    TmpColumn2.IsInForeignKey = true;
                                    TmpConstraint.IndexedColumns.Add(TmpColumn2);
                                    iTmpCount++;
                                }
                                while (ValuesMatches[iTmpCount].Value[0] != ')');

                                // The whole matched line is stored as the constraint text.
                                TmpConstraint.ConstraintText = match2.Value;
                            }
                            catch (Exception e)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogDataRow(tmpDataTable.Rows[i]);
                                Settings.LogInfo(match2.Value);
                                Settings.LogException(e);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion
            plProgress.CurrentIndex = plProgress.CurrentIndex + 6;

            #region Triggers
            // This table exists only if the server version allowed the trigger query and it
            // succeeded.
            tmpDataTable = dsDatabase.Tables[SQLDataTables.Triggers.ToString()];
            if (tmpDataTable != null)
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Triggers"));
                plProgress.CurrentStep = 11;
                Settings.LogInfo(Settings.Log__ExtractingTriggers);
                for (int i = 0; i < tmpDataTable.Rows.Count; i++)
                {
                    try
                    {
                        CNSMTrigger TmpTrigger = new CNSMTrigger();
                        // Only string columns are cast, so a null in any of these throws and the
                        // whole trigger row is logged and skipped.
                        InitEntity(TmpTrigger, (string)tmpDataTable.Rows[i]["TRIGGER_NAME"]);
                        TmpTrigger.EventManipulation=(string)tmpDataTable.Rows[i]["EVENT_MANIPULATION"];
                        TmpTrigger.ActionStatement=(string)tmpDataTable.Rows[i]["ACTION_STATEMENT"];
                        TmpTrigger.ActionTiming=(string)tmpDataTable.Rows[i]["ACTION_TIMING"];
                        TmpTrigger.ActionStatement=(string)tmpDataTable.Rows[i]["ACTION_STATEMENT"];
                        TmpTrigger.ActionOrientation=(string)tmpDataTable.Rows[i]["ACTION_ORIENTATION"];
                        string sTmpOwner = (string)tmpDataTable.Rows[i]["EVENT_OBJECT_TABLE"];
                        // Triggers are attached by the table they fire on; a trigger whose table
                        // is not in the model is built but attached nowhere.
                        CNSMTable TmpTableOwner = (CNSMTable)m_itreecollTables[sTmpOwner];
                        if (TmpTableOwner != null)
                        {
                            TmpTrigger.Parent = TmpTableOwner;
                            TmpTableOwner.Triggers.Add(TmpTrigger.Name, TmpTrigger);
                        }
                    }
                    catch (Exception e)
                    {
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogDataRow(tmpDataTable.Rows[i]);
                        Settings.LogException(e);
                    }
                }
            }
            #endregion

            // Last of the 40 progress steps this method adds.
            plProgress.CurrentIndex = plProgress.CurrentIndex + 7;
            Settings.LogInfo(Settings.Log__ExtractingCompleted);
        }
    }
}
