/*
 * Sends a query result or a set of selected objects to an external analysis application by driving
 * that application's local HTTP server. A public starter packs its arguments into
 * DecisionPointParameters and runs DecisionPointIntegrationStarterCommon on a new thread. That
 * routine checks the registry install, starts or reuses the server, asks the user on the UI thread
 * where to save, posts a dataset definition, polls the refresh job to completion, binds the
 * dataset to a new view and then stops the server. Each server call is a form-encoded POST to a
 * localhost endpoint whose JSON reply carries an ActionResult field. The shared fields tie these
 * steps together: regKey must be set before the registry reads, currentlyExistingProcess decides
 * whether the server is stopped and whether the dialog appends or saves, and logs carries the
 * refresh log to the error dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Quest.FastData;

using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Settings;
using Quest.Toad.SupportBundle;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.DecisionPointIntegration
{
    public partial class DecisionPointIntegrationManager : IBackgroundTask
    {
        /// <summary>
        /// Set to true by StartDecisionPoint when a running server is found through its marker
        /// file. After that, StopDecisionPoint leaves the server running, open workbooks are listed
        /// for appending, and the closing message reports an append instead of offering to open the
        /// file.
        /// </summary>
        private bool currentlyExistingProcess = false;

        /// <summary>
        /// Registry subkey under HKLM that holds the install's Version and InstallDir values;
        /// SetUpRegKey fills it, and CheckTDP2Installation and FetchDecisionPointPath open it, so
        /// it must be set before either of them runs.
        /// </summary>
        private string regKey;
        /// <summary>
        /// Refresh log text from the last polled job, written in the finally blocks of the two
        /// Execute methods so it is filled in even when polling throws; the catch in
        /// DecisionPointIntegrationStarterCommon attaches it to the error dialog when it is
        /// non-empty.
        /// </summary>
        private string logs;
        /// <summary>
        /// Asks the server for the folder where new workbooks go by default and returns the reply's
        /// ActionResult as a string; this request sends no body. A reply that is not JSON, or that
        /// lacks ActionResult, makes this throw, and the caller's catch turns that into an error
        /// dialog.
        /// </summary>
        private string GetDefaultSavePath(string serverPort)
        {
            JObject result = null;
            string requestUrl = string.Format("http://localhost:{0}/GetWorkBookDefaultStorePath.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string output = reader.ReadToEnd();
                    result = JObject.Parse(output);

                    return result["ActionResult"].ToString();
                }
            }
        }
        /// <summary>
        /// Asks the server for the next unused workbook name inside savePath and returns
        /// ActionResult; the caller prefills the dialog's save location with this value.
        /// </summary>
        private string GetDefaultSaveName(string serverPort, string savePath)
        {
            JObject result = null;
            string requestUrl = string.Format("http://localhost:{0}/GetWorkBookNextUniqueName.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("DirPath=");
            parameters.Append(HttpUtility.HtmlEncode(savePath));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point Default Save Name Fetch: {0}", parameters.ToString());

            // The body is converted as ASCII, and ContentLength is set to that exact byte count
            // before the same bytes are written to the request stream below.
            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string output = reader.ReadToEnd();
                    result = JObject.Parse(output);

                    return result["ActionResult"].ToString();
                }
            }
        }
        /// <summary>
        /// The workbooks the running server has open: file name, path.
        /// </summary>
        private Dictionary<string, string> FindExistingFiles(string serverPort)
        {
            // Each ActionResult entry is a full path, but the key is only its file name, so two
            // open workbooks with the same name in different folders collapse to one entry and the
            // later path wins. For example, C:\a\Sales and D:\Sales both map to key Sales with
            // value D:\Sales.
            string requestUrl = string.Format("http://localhost:{0}/GetOpenWorkBooks.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            Dictionary<string, string> files = new Dictionary<string, string>();
            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    JObject result = JObject.Parse(reader.ReadToEnd());
                    foreach (JToken file in JArray.Parse(result["ActionResult"].ToString()))
                        files[Path.GetFileName(file.ToString())] = file.ToString();
                }
            }
            return files;
        }
        /// <summary>
        /// Creates a view of a fixed type with an empty name in the workbook at savePath and
        /// returns the name the server reports in Params.ViewName. When ActionResult equals the
        /// fixed comparison value, an empty string is returned instead, and BindDefaultView then
        /// receives that as the view name.
        /// </summary>
        private string CreateNewDefaultView(string serverPort, string savePath)
        {
            JObject result = null;
            string requestUrl = string.Format("http://localhost:{0}/CreateView.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("FilePath=");
            parameters.Append(HttpUtility.HtmlEncode(savePath));
            parameters.Append("&ViewType=");
            parameters.Append(HttpUtility.HtmlEncode("DimensionalBrowser"));
            parameters.Append("&ViewName=");
            parameters.Append(HttpUtility.HtmlEncode(string.Empty));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point Default Save Name Fetch: {0}", parameters.ToString());

            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string output = reader.ReadToEnd();
                    result = JObject.Parse(output);

                    string boolREsult = result["ActionResult"].ToString();
                    if (boolREsult != "00000000-0000-0000-0000-000000000000")
                    {
                        return result["Params"]["ViewName"].ToString();
                    }
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Binds the named dataset to the view in the workbook and returns ActionResult parsed as a
        /// bool; a value other than True or False makes bool.Parse throw. The caller throws on
        /// false, so a failed bind also reaches the error dialog.
        /// </summary>
        private bool BindDefaultView(string serverPort, string savePath, string defaultView, string datasetName)
        {
            JObject result = null;
            string requestUrl = string.Format("http://localhost:{0}/BindDatasetToView.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("FilePath=");
            parameters.Append(HttpUtility.HtmlEncode(savePath));
            parameters.Append("&ViewName=");
            parameters.Append(HttpUtility.HtmlEncode(defaultView));
            parameters.Append("&DatasetName=");
            parameters.Append(HttpUtility.HtmlEncode(datasetName));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point Default Save Name Fetch: {0}", parameters.ToString());

            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    string output = reader.ReadToEnd();
                    result = JObject.Parse(output);

                    return bool.Parse(result["ActionResult"].ToString());
                };
            }
        }
        /// <summary>
        /// Picks the registry path by OS bitness: on 64-bit Windows the path includes the
        /// Wow6432Node segment, otherwise it uses the plain Software path.
        /// </summary>
        private void SetUpRegKey()
        {
            if (ToadEnvironment.IsOS64Bit())
                regKey = @"Software\Wow6432Node\LorleFen\Toad Decision Point\";
            else
                regKey = @"Software\LorleFen\Toad Decision Point\";
        }

        /// <summary>
        /// Entry point for exporting an SQL statement. trls stays null, so the common routine uses
        /// sql, conn and fast directly and names the dataset from the current time. The work runs
        /// on a new thread, so this returns before the export finishes.
        /// </summary>
        public void DecisionPointIntegrationStarter(string sql, IConnection conn, FastTable fast, string schema)
        {
            DecisionPointParameters tparams = new DecisionPointParameters(null, sql, conn, fast, schema);

            var t = Plugin.Plugin.CreateThread(DecisionPointIntegrationStarterCommon);
            t.Start(tparams);
        }

        /// <summary>
        /// Entry point for exporting selected objects. Only trls is set, so the common routine
        /// builds a SELECT from them and takes the connection, schema and dataset name from
        /// trls[0]; sender is not used.
        /// </summary>
        public void DecisionPointIntegrationStarter(object sender, ITrl[] trls)
        {
            DecisionPointParameters tparams = new DecisionPointParameters(trls, null, null, null, null);

            var t = Plugin.Plugin.CreateThread(DecisionPointIntegrationStarterCommon);
            t.Start(tparams);
        }

        /// <summary>
        /// Carries a starter's arguments through the single object argument of Start. Either trls
        /// is set, or sql, connection, fast and schema are set, and the other side stays null.
        /// </summary>
        class DecisionPointParameters
        {
            public ITrl[] trls;
            public string sql;
            public IConnection connection;
            public FastTable fast;
            public string schema;

            public DecisionPointParameters(ITrl[] trls, string sql, IConnection connection, FastTable fast, string schema)
            {
                this.trls = trls;
                this.sql = sql;
                this.connection = connection;
                this.fast = fast;
                this.schema = schema;
            }
        }

        /// <summary>
        /// Runs on the worker thread, and the order of steps matters. The registry key is set, the
        /// install is checked, the server is started or found, the user picks a target, the dataset
        /// is exported and bound, and only then is the server stopped. Any exception is shown in a
        /// dialog, and the finally block stops a server this run started while port is still set.
        /// </summary>
        private void DecisionPointIntegrationStarterCommon(object parms)
        {
            string port = string.Empty;
            string dpPath = string.Empty;
            // Must run before the two registry reads below, which both open regKey.
            SetUpRegKey();

            if (!CheckTDP2Installation())
            {
                Global.BeginInvoke(new Action(() =>
                {
                    ConfirmationForm.Show("Can not send data. Please ensure that Toad Decision Point is correctly installed and is 1.1 or above");
                }));
                return;
            }

            dpPath = FetchDecisionPointPath();
            // An empty install path ends the run without a message, before any server is started.
            if (String.IsNullOrEmpty(dpPath))
                return;

            BackgroundProcess bp = null;
            try
            {
                JObject serverResult = StartDecisionPoint(dpPath);

                // The server's settings JSON must contain ServerPort, whether it came from the
                // start output or from the marker file. port is set here so the finally block
                // knows a server may need stopping.
                port = serverResult["ServerPort"].ToString();

                Dictionary<string, string> existingFiles = null;

                // Only a server that was already running can have workbooks open, so the list is
                // fetched only in that case. Otherwise existingFiles stays null, which the dialog
                // code guards against by checking currentlyExistingProcess first.
                if (currentlyExistingProcess)
                {
                    existingFiles = FindExistingFiles(port);
                }

                // Wraps this manager, an IBackgroundTask, in a BackgroundProcess that lives until
                // the finally block disposes it.
                bp = new BackgroundProcess(this);

                ITrl[] trls = ((DecisionPointParameters)parms).trls;
                string sql = ((DecisionPointParameters)parms).sql;

                IConnection connection = ((DecisionPointParameters)parms).connection;
                FastTable fast = ((DecisionPointParameters)parms).fast;

                string schemaOut = ((DecisionPointParameters)parms).schema;
                // The schema falls back in order: the given schema, then the first trl's parser
                // schema, then the connection's last schema. It is used only as DatabaseName in
                // the refreshable dataset definition.
                if (String.IsNullOrEmpty(schemaOut) && trls != null)
                    schemaOut = trls[0].Parser.Schema;
                else if(String.IsNullOrEmpty(schemaOut) && trls == null)
                {
                    schemaOut = connection.LastSchema;
                }

                string fileToSave = null;
                DecisionPointType exportType = DecisionPointType.STATIC_DATA;
                string dsnName = null;
                string username = null;
                string password = null;

                // Both lookups run on the worker thread before the dialog opens, so a server error
                // here ends the run before the user is asked anything.
                string defaultSavePath = GetDefaultSavePath(port);
                string defaultSaveName = GetDefaultSaveName(port, defaultSavePath);

                // The dialog runs on the UI thread. The code after this call reads the locals the
                // dialog sets, so it relies on this call completing the dialog before it returns.
                Global.Invoke(new Action(() =>
                {
                    using (DecisionPointIntegrationForm f = new DecisionPointIntegrationForm())
                    {
                        // With a reused server that has open workbooks, saving a new file is
                        // disabled and the user picks a workbook to append to; otherwise the
                        // server's suggested name is prefilled.
                        if (currentlyExistingProcess && existingFiles.Count > 0)
                        {
                            f.Control.DisableSave = true;
                            f.Control.ExisitingFiles = existingFiles;
                        }
                        else
                        {
                            f.Control.SaveLocation = defaultSaveName;
                        }

                        DialogResult result = f.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            // The same condition decides which control value becomes the target,
                            // so it must match the condition used to set up the dialog above.
                            if (currentlyExistingProcess && existingFiles.Count > 0)
                            {
                                fileToSave = f.Control.ExistingFileToAppend;
                            }
                            else
                            {
                                fileToSave = f.Control.SaveLocation;
                            }

                            exportType = f.Control.ExportType;
                            dsnName = f.Control.DSNLocation;
                            username = f.Control.Username;
                            password = f.Control.Password;
                        }
                    }
                }));

                // Export cancelled
                if (string.IsNullOrEmpty(fileToSave))
                    return;

                string exportSql = string.Empty;
                // Object exports carry no SQL, so a SELECT statement is generated from the trls
                // into buff.
                if (String.IsNullOrEmpty(sql))
                {
                    StringBuilder buff = new StringBuilder();
                    BrowserCallbackActions.GenerateSelectStatement(buff, trls);
                    exportSql = buff.ToString();
                }
                else
                    exportSql = sql;

                // Trimming first lets a semicolon followed by whitespace be found, and only one
                // semicolon is removed. For example, "SELECT 1 ;" becomes "SELECT 1 " and "x;;"
                // becomes "x;".
                exportSql = exportSql.Trim();
                if (exportSql.EndsWith(";"))
                    exportSql = exportSql.Substring(0, exportSql.Length - 1);

                // Dataset label
                string dataSetName = string.Empty;
                // Object exports use the first trl's name. SQL exports get a fixed prefix plus the
                // local time in year_month_day_hour_minute_second form, with the hour on the
                // 12-hour clock.
                if (trls != null)
                    dataSetName = trls[0].Name;
                else
                    dataSetName = "SQLfromTDP_" + DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss");

                // STATIC_DATA writes the rows to a CSV file that the server imports. Any other
                // type gives the server an ODBC query that it runs itself, using the DSN and
                // credentials from the dialog.
                if (exportType == DecisionPointType.STATIC_DATA)
                {
                    ExecuteStaticDataDataset(
                        trls,
                        exportSql,
                        connection,
                        fast,
                        fileToSave,
                        port,
                        dataSetName);
                }
                else
                {
                    ExecuteRefreshableQueryDataset(
                        trls,
                        exportSql,
                        connection,
                        fast,
                        fileToSave,
                        port,
                        dataSetName,
                        schemaOut,
                        dsnName,
                        username,
                        password);
                }

                // The view is created and the dataset bound to it only after the export job has
                // finished. If binding reports false, the thrown exception goes to the catch and
                // its dialog.
                string defaultView = CreateNewDefaultView(port, fileToSave);
                if (!BindDefaultView(port, fileToSave, defaultView, dataSetName))
                    throw new Exception(Global.GetString(typeof(DecisionPointIntegrationManager), "Error when atttempting to bind dataset to {0}", defaultView));

                // Clearing port after this explicit stop keeps the finally block from sending a
                // second stop.
                StopDecisionPoint(dpPath, port);
                port = string.Empty;

                // Offer to open Decision Point now that the data has been exported
                StartDecisionPointWithFile(dpPath, fileToSave);
            }
            catch (Exception exc)
            {
                // When the refresh log was captured, it is passed along with the message as
                // ConfExtra; otherwise only the message is shown.
                NotificationManager.PreProcessException(exc);

                if (!String.IsNullOrEmpty(logs))
                {
                    Global.BeginInvoke(new Action(() =>
                    {
                        ConfirmationForm.Show(exc.Message, new ConfExtra(logs));
                    }));
                }
                else
                {
                    Global.BeginInvoke(new Action(() =>
                    {
                        ConfirmationForm.Show(exc.Message);
                    }));
                }
            }
            finally
            {
                if (bp != null)
                    bp.Dispose();

                // Stops the server only when one was started and the explicit stop above did not
                // run, such as when an exception was thrown after the port was read.
                // StopDecisionPoint itself does nothing for a reused server.
                if (!String.IsNullOrEmpty(dpPath) && !String.IsNullOrEmpty(port))
                    StopDecisionPoint(dpPath, port);
            }
        }

        /// <summary>
        /// Builds an ODBC dataset definition, posts it with RefreshNow true so the server runs the
        /// query itself, then polls until the job reports success or failure. The connection comes
        /// from trls[0] when trls is set; otherwise it comes from the connection argument, with
        /// fast supplying the column types.
        /// </summary>
        private void ExecuteRefreshableQueryDataset(ITrl[] trls, string sql, IConnection connection, FastTable fast, string fileToSave, string serverPort,
            string datasetName, string schema, string dsnName, string username, string password)
        {
            string jsonDef = string.Empty;
            if (trls != null)
            {
                jsonDef = CreateJSONDefODBC(trls[0].Connection, datasetName, null, dsnName, sql, schema, username, password);
            }
            else
            {
                jsonDef = CreateJSONDefODBC(connection, datasetName, fast, dsnName, sql, schema, username, password);
            }

            // A job id of -1 means there is nothing to poll, and the method returns without
            // setting logs.
            string jobNumber = PostDataset(serverPort, jsonDef, fileToSave, true, "ODBC");
            if (jobNumber != "-1")
            {
                bool complete = false;

                try
                {
                    // CheckRefresh returns false while the job is running, returns true on success
                    // and throws on failure, so the loop ends in one of those two ways. Each
                    // request is sent as soon as the previous reply arrives.
                    while (!complete)
                    {
                        complete = CheckRefresh(serverPort, jobNumber);
                    }
                }
                catch (Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    // Runs on both success and failure, so the server's log for the job is always
                    // kept in logs for the error dialog. If FetchLogging itself throws here, that
                    // exception replaces the one from polling.
                    if (trls != null)
                    {
                        logs = FetchLogging(serverPort, jobNumber, trls[0].Connection, dsnName);
                    }
                    else
                    {
                        logs = FetchLogging(serverPort, jobNumber, connection, dsnName);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the query result to a temporary CSV in the application data directory, posts a
        /// FILE dataset whose definition points at that file, and polls the import job. The CSV is
        /// deleted before the export and again in finally, and that last deletion only happens
        /// after polling ends, so the server can still read the file while it imports.
        /// </summary>
        private void ExecuteStaticDataDataset(ITrl[] trls, string sql, IConnection connection, FastTable fast, string fileToSave, string serverPort,
            string datasetName)
        {
            // A single fixed file name is used for every export, so any file already at this path
            // is replaced.
            string tempFilePath = Path.Combine(Global.ApplicationDataDirectory, "temp.csv");

            try
            {
                string jsonDef = string.Empty;
                if (trls != null)
                {
                    jsonDef = CreateJSONDefCSV(trls[0].Connection, datasetName, null, tempFilePath, sql);
                }
                else
                {
                    jsonDef = CreateJSONDefCSV(connection, datasetName, fast, tempFilePath, sql);
                }

                // Export configuration template with four placeholders: the file name, the
                // directory, the connection type location and the SQL inside CDATA. Its comma
                // delimiter, double-quote character and header row match the settings in
                // CreateJSONDefCSV, and the name temp with extension csv matches tempFilePath, so
                // the server reads the file back in the same format it was written.
                string export =
                    "<ExportList>" +
                        "<Quest.Toad.ImportExport.ExportEngine>" +
                            @"<FileConfiguration ExcelFile=""False"" Clipboard=""False"" FileFormatType=""CommaSeperatedValues"" FileName=""{0}"" FileOverwrite=""True"" FileSuffix="""" FileDirectory=""{1}"" FileExtension=""csv"" Delimiter="","" QuoteChar=""&quot;"" HeaderRow=""True"" AlwaysQuoteString=""True"" RowsIncrement=""5000"" LineFeed=""Windows"" Width=""50"" TableScript=""False"" IncludeSQL=""False"" AppendDelimiterAtEnd=""False"" UseCurrentLocale=""False"" SchemaAppend=""False"" Encoding=""Unicode (UTF-8)"" BlockInsert=""False"" BlockInsertValue=""500"" IdentityInsert=""False"" Overwrite=""False"" OnlyQuoteWhenNeeded=""False"" UpperKeywords=""False"" ExcelUseOpen=""True"" AddExcelWorksheetsAsNeeded=""True"" HeaderBackColor=""LightGray"" ExcelAutoFitColumns=""True"" ExcelBeforeExportMacros="""" ExcelAfterExportMacros="""" ExcelAtType=""ActiveCell"" ExcelAtLocation="""" ClearWorksheet=""True"" AppendTimeStampToNamedWorksheet=""False"" AppendExistingAccessTable=""False"" SingleAccessTableName="""" AccessRecreate=""False"" AccessTruncate=""False""/>" +
                            @"<Queries ConnectionTypeTrl=""{2}"">" +
                                @"<Query DefaultSchema=""""><![CDATA[{3}]]></Query>" +
                            "</Queries>" +
                            "<Options/>" +
                        "</Quest.Toad.ImportExport.ExportEngine>" +
                    "</ExportList>";

                // Removing a leftover file first keeps rows from an earlier run out of this
                // import.
                if(File.Exists(tempFilePath))
                    File.Delete(tempFilePath);

                // For SQL exports the IConnection is cast to the concrete Connection to reach
                // TypeTrl; object exports use trls[0].Connection instead.
                string typeTrlLocation = trls != null ? trls[0].Connection.TypeTrl.Location : ((Quest.Toad.Db.Connection)connection).TypeTrl.Location;
                // A literal ]]> in the SQL would end the CDATA section early, so it is split
                // across two sections. For example, a]]>b becomes a]]]]><![CDATA[>b, which XML
                // reads back as a]]>b. A null sql stays null, and string.Format then inserts it as
                // empty.
                string cdataSql = sql == null ? null : sql.Replace("]]>", "]]]]><![CDATA[>");
                // The directory and the type location go into XML attributes, so they are escaped
                // here; the SQL relies on the CDATA split above instead.
                string exportXml = string.Format(export, "temp", System.Security.SecurityElement.Escape(Global.ApplicationDataDirectory), System.Security.SecurityElement.Escape(typeTrlLocation), cdataSql);
                DebugLogging.Debug("DecisionPointIntegration", "CSV export command: {0}", exportXml);
                DebugLogging.Debug("DecisionPointIntegration", "JSON table definition: {0}", jsonDef);
                DebugLogging.Debug("DecisionPointIntegration", "File to export dataset to: {0}", fileToSave);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(exportXml);

                // Query object built from the default schema, the SQL and the connection; it is
                // passed on only when no FastTable was given.
                QueryTrl trl = new QueryTrl(trls != null ? trls[0].Connection.DefaultSchema : ((Quest.Toad.Db.Connection)connection).DefaultSchema, sql,
                    trls != null ? trls[0].Connection : connection);

                // With no FastTable the export runs the query. With a FastTable, the export is
                // requested as a table source and no query object is passed.
                if (fast == null)
                {
                    OneClickActions.ExportToCsvForDecisionPoint(doc, ExportSourceType.Query, trl);
                }
                else
                {
                    OneClickActions.ExportToCsvForDecisionPoint(doc, ExportSourceType.Table, null);
                }

                // The JSON definition names tempFilePath, so the server imports the CSV written
                // just above.
                string jobNumber = PostDataset(serverPort, jsonDef, fileToSave, true, "FILE");
                if (jobNumber != "-1")
                {
                    bool complete = false;

                    try
                    {
                        while (!complete)
                        {
                            complete = CheckRefresh(serverPort, jobNumber);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        if (trls != null)
                        {
                            // File datasets use no DSN, so only the connection line heads the log.
                            logs = FetchLogging(serverPort, jobNumber, trls[0].Connection, null);
                        }
                        else
                        {
                            logs = FetchLogging(serverPort, jobNumber, connection, null);
                        }
                    }
                }
            }
            finally
            {
                if(File.Exists(tempFilePath))
                    File.Delete(tempFilePath);
            }
        }

        /// <summary>
        /// Builds the text shown with an error: a line with the connection type, a DSN line when
        /// dsn is non-empty, then one line per server log entry with its create_time and log_msg.
        /// Each line is also written to the debug log.
        /// </summary>
        private string FetchLogging(string serverPort, string jobNumber, IConnection conn, string dsn)
        {
            StringBuilder resultLog = new StringBuilder();
            string connectionInUse = Global.GetString(typeof(DecisionPointIntegrationManager), "The current connection is {0}", conn.Type);
            DebugLogging.Debug("DecisionPointIntegration", connectionInUse);
            resultLog.AppendLine(connectionInUse);

            if (!String.IsNullOrEmpty(dsn))
            {
                string dsnInUse = Global.GetString(typeof(DecisionPointIntegrationManager), "The dsn used is {0}", dsn);
                DebugLogging.Debug("DecisionPointIntegration", dsnInUse);
                resultLog.AppendLine(dsnInUse);
            }


            JObject result = null;

            string requestUrl = string.Format("http://localhost:{0}/RefreshProgressLogs.d", serverPort);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("RefreshJobId=");
            parameters.Append(HttpUtility.HtmlEncode(jobNumber));
            parameters.Append("&FromRow=");
            parameters.Append(HttpUtility.UrlEncode(string.Empty));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point refresh log parameters: {0}", parameters.ToString());

            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
            {
                string output = reader.ReadToEnd();
                result = JObject.Parse(output);
            }

            // ActionResult holds a JSON array as a string. Each element must be an object with
            // create_time and log_msg, or this loop throws.
            JArray wrapper = JArray.Parse(result["ActionResult"].ToString());
            foreach (JObject o in wrapper)
            {
                string newLog = null;

                newLog = Global.GetString(typeof(DecisionPointIntegrationManager), "Decision Point refresh log output- {0}: {1}", o["create_time"].ToString(), o["log_msg"].ToString());
                DebugLogging.Debug("DecisionPointIntegration", newLog);
                resultLog.AppendLine(newLog);
            }
         
            return resultLog.ToString();
        }

        /// <summary>
        /// Sends one status request for the job. The reply's ActionResult is upper-cased before
        /// comparing, so Success and success both count as SUCCESS; any status other than SUCCESS
        /// or FAILED returns false.
        /// </summary>
        private bool CheckRefresh(string port, string jobNumber)
        {
            JObject result = null;

            string requestUrl = string.Format("http://localhost:{0}/RefreshJobStatus.d", port);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("RefreshJobId=");
            parameters.Append(HttpUtility.HtmlEncode(jobNumber));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point check refresh parameters: {0}", parameters.ToString());

            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
            {
                string output = reader.ReadToEnd();
                result = JObject.Parse(output);

                DebugLogging.Debug("DecisionPointIntegration", "Decision Point check refresh output: {0}", output);
            }

            string status = result["ActionResult"].ToString().ToUpper();
            if (status == "SUCCESS")
                return true;
            else if(status == "FAILED")
                throw new Exception(Global.GetString(typeof(DecisionPointIntegrationManager), "Decision Point Export has failed"));
            
            return false;
        }

        /// <summary>
        /// Tells the user the export is done. For a reused server it only shows an append message
        /// with the file's name. Otherwise it asks whether to launch the application with the new
        /// file.
        /// </summary>
        private void StartDecisionPointWithFile(string path, string fileToSave)
        {
            Action del;

            if (currentlyExistingProcess)
            {
                del = delegate
                {
                    ConfirmationForm.Show(Global.ApplicationTitle, Global.GetString(typeof(DecisionPointIntegrationManager),
                        "Dataset has been appended to {0}", Path.GetFileName(fileToSave)));
                };

                Global.BeginInvoke(del);
            }
            else
            {
                del = delegate
                {
                    if (ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(DecisionPointIntegrationManager),
                        "The dataset has been exported to Decision Point. Do you want to open it now?")) == DialogResult.Yes)
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();

                        // The path is passed in quotes so a path with spaces stays one argument;
                        // when the file does not exist, the application starts with no arguments.
                        if (File.Exists(fileToSave))
                        {
                            startInfo.Arguments = @"""" + fileToSave + @"""";
                        }

                        startInfo.WorkingDirectory = Path.GetDirectoryName(path);
                        startInfo.FileName = path;
                        startInfo.UseShellExecute = false;
                        startInfo.RedirectStandardOutput = true;

                        Process newProcess = new System.Diagnostics.Process();
                        newProcess.StartInfo = startInfo;

                        bool result = newProcess.Start();

                        DebugLogging.Debug("DecisionPointIntegration", "Start opening file: {0}. started={1}", fileToSave, result);
                    }
                };

                // The yes/no prompt and the process start both run through Global.Invoke.
                Global.Invoke(del);
            }
        }

        /// <summary>
        /// Fills an ODBC dataset definition with the DSN, the credentials, the schema as database
        /// name, an empty table name and the query. It then adds the column types and returns the
        /// definition serialized as JSON.
        /// </summary>
        private string CreateJSONDefODBC(IConnection connection, string name, FastTable table, string dsnName, string sql, string schema, string username, string password)
        {
            Connection conn = (Connection)connection;
            DataSetConfigJsonODBC defJSON = new DataSetConfigJsonODBC();
            defJSON.DSNName = dsnName;
            defJSON.UserName = username;
            defJSON.Password = password;
            defJSON.DatabaseName = schema;
            defJSON.TableName = string.Empty;
            defJSON.QueryString = sql;
            defJSON.DataSetName = name;

            PopulateJSONColumns(defJSON, connection, table, sql);

            // Both writers are flushed before the stream is rewound, so every buffered character
            // is in ms when it is read back.
            JsonSerializer jSon = new JsonSerializer();
            using (MemoryStream ms = new MemoryStream())
            {
                using (TextWriter tw = new StreamWriter(ms))
                {
                    using (JsonWriter writer = new JsonTextWriter(tw))
                    {
                        jSon.Serialize(writer, defJSON);
                        writer.Flush();
                        tw.Flush();
                        ms.Position = 0;

                        using (StreamReader reader = new StreamReader(ms))
                        {
                            string output = reader.ReadToEnd();
                            return output;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a CSV dataset definition that points at filepath, using a comma delimiter,
        /// double-quote quoting, quote stripping and a header row to match the export settings. It
        /// then adds the column types and returns the definition as JSON.
        /// </summary>
        private string CreateJSONDefCSV(IConnection connection, string name, FastTable table, string filepath, string sql)
        {
            Connection conn = (Connection)connection;
            DataSetConfigJsonCSV defJSON = new DataSetConfigJsonCSV();
            defJSON.FilePath = filepath;
            defJSON.Password = string.Empty;
            defJSON.Delimiter = ",";
            defJSON.QuoteCharacter = "\"";
            defJSON.StripQuotes = true;
            defJSON.IsContainsHeading = true;
            defJSON.DataSetName = name;

            PopulateJSONColumns(defJSON, connection, table, sql);

            JsonSerializer jSon = new JsonSerializer();
            using (MemoryStream ms = new MemoryStream())
            {
                using (TextWriter tw = new StreamWriter(ms))
                {
                    using (JsonWriter writer = new JsonTextWriter(tw))
                    {
                        jSon.Serialize(writer, defJSON);
                        writer.Flush();
                        tw.Flush();
                        ms.Position = 0;

                        using (StreamReader reader = new StreamReader(ms))
                        {
                            string output = reader.ReadToEnd();
                            return output;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a column list to input and returns the same object. Column types come from table;
        /// when it is null, the SQL is run through an adapter only to fill its schema. Numeric and
        /// integer columns map to Numeric, date/time columns to Date and all others to String, each
        /// with its name in brackets as the expression: AMOUNT becomes AMOUNT, Numeric, [AMOUNT].
        /// </summary>
        private DataSetConfigJson PopulateJSONColumns(DataSetConfigJson input, IConnection connection, FastTable table, string sql)
        {
            DataSetConfigJson jsonDef = input;

            Connection conn = (Connection)connection;

            // A database connection is taken from conn here and handed back with Release in
            // finally on every path.
            IDbConnection icon = conn.Db();
            ToadDataAdapter adapter = null;

            try
            {
                FastTable fast = null;

                if (table == null)
                {
                    // Retrieve the parent query to use to build the table on Decision Point
                    conn.ChangeSchema(icon, conn.DefaultSchema);
                    adapter = conn.AdapterSpecialExecute(icon, sql, null);
                    List<FastTable> fastTable = adapter.FillSchema();

                    // Only the first result table's columns are used; an empty list throws here.
                    fast = fastTable[0];
                }
                else
                {
                    fast = table;
                }

                List<DataSetConfigJson.DataSetColumn> columns = new List<DataSetConfigJson.DataSetColumn>();
                foreach (FastColumn fastColumn in fast.Columns)
                {
                    if (Connection.IsNumericColumn(fastColumn, conn) || Connection.IsIntegerColumn(fastColumn, conn))
                    {
                        columns.Add(new DataSetConfigJson.DataSetColumn(fastColumn.ColumnName, "Numeric", "[" + fastColumn.ColumnName + "]"));
                    }
                    else if (Connection.IsDateTimeColumn(fastColumn, conn))
                    {
                        columns.Add(new DataSetConfigJson.DataSetColumn(fastColumn.ColumnName, "Date", "[" + fastColumn.ColumnName + "]"));
                    }
                    else
                    {
                        columns.Add(new DataSetConfigJson.DataSetColumn(fastColumn.ColumnName, "String", "[" + fastColumn.ColumnName + "]"));
                    }
                }

                jsonDef.Columns = columns;
            }
            finally
            {
                if(adapter != null)
                    adapter.Dispose();

                conn.Release(icon);
            }

            return jsonDef;
        }

        /// <summary>
        /// Returns false when the registry key is missing. When the key exists, any Version other
        /// than exactly 1.0 counts as a usable install, and 1.0 is refused.
        /// </summary>
        private bool CheckTDP2Installation()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);

            if (key == null)
            {
                return false;
            }

            string decisionPointVers = key.GetValue("Version").ToString();
            if (decisionPointVers != "1.0")
                return true;

            return false;
        }

        /// <summary>
        /// Returns InstallDir, which the rest of the code uses as the executable path itself: its
        /// directory becomes the working directory, and the path is run directly.
        /// </summary>
        private string FetchDecisionPointPath()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);

            string installPath = key.GetValue("InstallDir").ToString();

            return installPath;
        }

        /// <summary>
        /// Finds or starts the local server and returns its settings JSON. If a marker file with a
        /// fixed prefix exists in a fixed folder under the temp directory, a server is already
        /// running: the first match is read as JSON and currentlyExistingProcess is set. Otherwise
        /// the executable is started with -httpstart and its first output line is parsed as JSON.
        /// </summary>
        private JObject StartDecisionPoint(string path)
        {
            string searchPath = Path.Combine(Environment.GetEnvironmentVariable("temp"), @"LorleFen\Toad Decision Point");

            string[] files = null;
            if (Directory.Exists(searchPath))
            {
                files = Directory.GetFiles(searchPath, "TDPAppServer_*");
            }

            if (files == null || files.Length == 0)
            {
                // Start a new server and read its settings from the output
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.Arguments = "-httpstart";
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
                startInfo.FileName = path;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;

                Process newProcess = Process.Start(startInfo);
                // Waits at most 3000 ms for the launcher to exit, then reads one line; ReadLine
                // blocks until a line arrives or the output ends.
                newProcess.WaitForExit(3000);
                newProcess.StandardOutput.BaseStream.Flush();

                string output = newProcess.StandardOutput.ReadLine();
                JObject result = JObject.Parse(output);

                DebugLogging.Debug("DecisionPointIntegration", "Decision Point webserver start output: {0}", output);

                return result;
            }
            else
            {
                // Server already exists - read the existing server's settings
                currentlyExistingProcess = true;

                string file = files[0];

                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (StreamReader reader = new StreamReader(fs))
                {
                    string json = reader.ReadToEnd();
                    JObject result = JObject.Parse(json);

                    return result;
                }
            }
        }

        /// <summary>
        /// Leaves a reused server running. Otherwise it runs the executable with -httpstop and the
        /// port, waits at most 3000 ms and logs the first output line.
        /// </summary>
        private void StopDecisionPoint(string path, string port)
        {
            if (currentlyExistingProcess)
            {
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = string.Format("-httpstop -p:{0}", port);
            startInfo.WorkingDirectory = Path.GetDirectoryName(path);
            startInfo.FileName = path;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;

            Process newProcess = Process.Start(startInfo);
            newProcess.WaitForExit(3000);
            newProcess.StandardOutput.BaseStream.Flush();

            string output = newProcess.StandardOutput.ReadLine();

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point webserver stop output: {0}", output);
        }

        /// <summary>
        /// Posts a dataset definition to the workbook and returns ActionResult. If ActionResult
        /// parses as a bool and is false, the server's Params.Message is thrown as an exception.
        /// Any other value, such as a job id, is returned unchanged, and the callers treat -1 as no
        /// job to poll.
        /// </summary>
        private string PostDataset(string port, string jsonDef, string fileName, bool refreshNow, string exportType)
        {
            string requestUrl = string.Format("http://localhost:{0}/AddDatasetFact.d", port);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder parameters = new StringBuilder("FilePath=");
            parameters.Append(HttpUtility.HtmlEncode(fileName));
            parameters.Append("&DataSourceType=");
            parameters.Append(HttpUtility.UrlEncode(exportType));
            parameters.Append("&TDPDataSet=");
            // These offsets let the debug log replace the definition with a placeholder, so the
            // JSON, which for ODBC holds the user name and password, is not written to the log.
            int definitionStart = parameters.Length;
            parameters.Append(HttpUtility.UrlEncode(jsonDef));
            int definitionEnd = parameters.Length;
            parameters.Append("&RefreshNow=");
            parameters.Append(HttpUtility.UrlEncode(refreshNow.ToString()));

            DebugLogging.Debug("DecisionPointIntegration", "Decision Point post dataset parameters: {0}",
                parameters.ToString(0, definitionStart) + "[dataset definition]" + parameters.ToString(definitionEnd, parameters.Length - definitionEnd));

            byte[] encodedParams = Encoding.ASCII.GetBytes(parameters.ToString());
            request.ContentLength = encodedParams.Length;

            using (Stream stream = request.GetRequestStream())
                stream.Write(encodedParams, 0, encodedParams.Length);

            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
            {
                string output = reader.ReadToEnd();

                DebugLogging.Debug("DecisionPointIntegration", "Decision Point post dataset output: {0}", output);
                JObject result = JObject.Parse(output);

                bool boolReturn = false;
                bool parsed = bool.TryParse(result["ActionResult"].ToString(), out boolReturn);
                if (parsed)
                {
                    if (boolReturn == false)
                    {
                        throw new Exception(result["Params"]["Message"].ToString());
                    }
                }

                return result["ActionResult"].ToString();
            }
        }

        #region IBackgroundTask Members

        /// <summary>
        /// Text shown for this task while its BackgroundProcess is alive.
        /// </summary>
        public string Description
        {
            get { return Global.GetString(typeof(DecisionPointIntegrationManager), "Sending data to Decision Point..."); }
        }

        /// <summary>
        /// The export cannot be cancelled, and Cancel below does nothing.
        /// </summary>
        public bool CanCancel
        {
            get { return false; }
        }

        /// <summary>
        /// Both step counts are -1 because no progress steps are tracked.
        /// </summary>
        public int TotalSteps
        {
            get { return -1; }
        }

        /// <summary>
        /// Always true, so the task counts as running for as long as it exists.
        /// </summary>
        public bool Processing
        {
            get { return true; }
        }

        public int FinishedSteps
        {
            get { return -1; }
        }

        public void Cancel()
        {
        }

        #endregion
    }
}
