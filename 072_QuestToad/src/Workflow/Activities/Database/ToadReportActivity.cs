/*
 * Runs one or more saved data report definitions against a database connection, merges their pages
 * into a single report and exports it to one file whose format follows the result file's
 * extension. Execute picks the connection, then ReportGenerated builds each report in turn, adds
 * up the row count in Variables[0], resolves the output path and applies the overwrite rule.
 * ExportReport then writes the file and records it in Items[0]. The two share the report and
 * generatedResultFileName fields, so ReportGenerated must run first. The background-task members
 * make the activity show as a running task whose cancel only warns and disposes the progress
 * process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Workflow.Activities;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.IO;
using System.Data;
using System.Text;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Automation;
using Quest.Toad.ActionManagement;
using Quest.Toad.DataReport;
using System.Windows.Forms;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using Quest.Toad.Processing;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Designer, toolbox, validation and snippet types are bound through these attributes, and new
    /// instances get names beginning with Report_.
    /// </summary>
    [Designer(typeof(ToadReportActivityDesigner))]
    [ToolboxItem(typeof(DatabaseToolBoxItem))]
    [ToolBoxOrder(6)]
    [ToolboxCaption(typeof(ToadReportActivity), "Toad Report")]
    [Quest.Toad.Workflow.UI.InstanceNameBase("Report_")]
    [Description("Execute one or more Toad Data Report files (.tdr) and publish output file (report)")]
    [ActivityValidator(typeof(ToadReportActivityValidator))]
    [ToolboxBitmapAttribute(typeof(ToadReportActivity), "ToadReport.ToadReportActivityImage.png")]
    [Snippet(typeof(ToadReportActivitySnippet))]
    public sealed class ToadReportActivity : BaseRowCountActivity, IAttachment, IDatabaseActivity, IBackgroundTaskExtended
    {      
        /// <summary>
        /// Backing field for Connection; Execute replaces it with the parent activity when this
        /// activity sits inside a DatabaseConnectionActivity.
        /// </summary>
        private DatabaseConnectionActivity dBConnectionActivity;
        /// <summary>
        /// Fetched from the execution context at the start of Execute and used for all logging; it
        /// is null before the first Execute.
        /// </summary>
        private ToadWorkflowService service;
        /// <summary>
        /// Assigned only while null, so it holds the first report built, and each later report adds
        /// its pages to it.
        /// </summary>
        private XtraReport report;
        /// <summary>
        /// Created anew by each Execute and disposed either in Execute's finally block or by
        /// Cancel.
        /// </summary>
        private BackgroundProcess process;
        private ConnectionDescription connectionDescription;
        /// <summary>
        /// Mirrors of the legacy single-file properties; their setters also write into entry 0 of
        /// reportFileNames.
        /// </summary>
        private string reportFileName = string.Empty;
        private string reportFileNameXml = string.Empty;
        /// <summary>
        /// The report definitions to run, in order; each entry carries a file name and optional
        /// embedded XML.
        /// </summary>
        private List<FileDescriptionXml> reportFileNames = new List<FileDescriptionXml>();
        private string resultFileName = string.Empty;
        private string _suffix = string.Empty;
        private bool overwrite = true;
        /// <summary>
        /// Full output path, written by ReportGenerated after variable and suffix substitution and
        /// read by ExportReport.
        /// </summary>
        private string generatedResultFileName = string.Empty;

        public ToadReportActivity()
        {
            // Creates a standalone connection so that Connection is never null when the
            // ConnectionDescription setter writes into it during deserialization or editing.
            Connection = new DatabaseConnectionActivity();
        }

        #region Internal methods

        /// <summary>
        /// Runs to completion synchronously and always returns Closed; any exception from
        /// generation or export goes to HandleException instead of faulting the workflow.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
                ActionInvoker.AppendLogEntry(string.Format("Automation.{0}", executionContext.Activity.GetType().Name), null);

            service = (ToadWorkflowService)executionContext.GetService(typeof(ToadWorkflowService));
            process = new BackgroundProcess(this);
            ActivityExecutionStatus result = ActivityExecutionStatus.Executing;
            try
            {
                // Making the script's folder the current directory lets relative report and result
                // paths resolve against it.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);

                // A parent connection activity takes priority; otherwise a description with
                // non-empty text is applied to the activity's own connection, and if neither
                // holds, Connection keeps its current settings.
                if ((Parent != null) && (Parent is DatabaseConnectionActivity))
                    Connection = Parent as DatabaseConnectionActivity;
                else if ((Connection != null) && (ConnectionDescription != null) && (!string.IsNullOrEmpty(ConnectionDescription.Description)))
                    Connection.Connection = ConnectionDescription;

                // ReportGenerated either returns true or throws, so export runs whenever
                // generation did not fail.
                if (ReportGenerated())
                {
                    ExportReport();
                }
            }
            catch (Exception exception)
            {
                HandleException(exception, service);
            }
            finally
            {
                // The process is disposed and cleared even after a failure, so a later Cancel
                // finds nothing left to dispose.
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
                // Set in finally so the status is Closed on success and on handled failure alike.
                result = ActivityExecutionStatus.Closed;
            }
            return result;
        }

        /// <summary>
        /// ReportGenerated already closes the connection; this closes it again when the workflow
        /// closes the activity.
        /// </summary>
        protected override void OnClosed(IServiceProvider provider)
        {
            Connection.CloseConnection();
        }

        public override Type SnippetType()
        {
            return typeof(ToadReportActivitySnippet);
        }


        /// <summary>
        /// Matches the signature of ReportForm.GenerateReport so that method can be passed to
        /// Global.Invoke, whose object result is cast back to Exception.
        /// </summary>
        private delegate Exception GenerateReportCallback(XtraReport report, Connection connection, PredefinedParameterCollection bindVars);
        /// <summary>
        /// Connects once per report file, builds the report and appends its pages to the first one,
        /// so all files end in one document. Row counts add up in Variables[0]: files with 10 and
        /// then 5 rows leave 15. Files rejected by ReportConnectionIsOK are skipped without error,
        /// and if every file is skipped Variables[0] is left as it was. The method then resolves
        /// the output path and enforces Overwrite; it returns true or throws.
        /// </summary>
        private bool ReportGenerated()
        {
            bool result = false;
            try
            {
                service.LogMessage(487, global::Quest.Toad.Util.Global.GetString(GetType(), "Started generating report"));

                int totalRows = 0;
                Exception exception = null;
                XtraReport savedReport = null;
                foreach (FileDescriptionXml reportFileName in ReportFileNames)
                {
                    exception = null;
                    // IsReportXQuery returns false, and so clears the flag, unless the
                    // analysts-app check passes.
                    Connection.IsXQueryConnection = IsReportXQuery(reportFileName);
                    if(!Connection.Connect(service))
                        throw new ApplicationException(Global.GetString(GetType(), "Connection failed"));

                    // XQuery reports bypass the platform match, since ReportConnectionIsOK
                    // compares against the relational provider type.
                    if (Connection.IsXQueryConnection || ReportConnectionIsOK(reportFileName))
                    {
                        exception = BuildReport(reportFileName.FileName, reportFileName.Xml, out savedReport);
                        // The exception returned by BuildReport wraps the real error, so its inner
                        // exception is the one thrown.
                        if (exception != null)
                            throw exception.InnerException;

                        totalRows = savedReport.RowCount;
                        // The document must be created before its pages exist to be copied into
                        // the first report.
                        savedReport.CreateDocument();

                        if (report == null)
                        {
                            report = savedReport;
                            // Continuous numbering makes the pages appended from later reports
                            // carry on from the first report's page count.
                            report.PrintingSystem.ContinuousPageNumbering = true;
                            Variables[0].Variable_ObjectValue = totalRows;
                        }
                        else
                        {
                            report.Pages.AddRange(savedReport.Pages);
                            Variables[0].Variable_ObjectValue = (int)Variables[0].Variable_ObjectValue + totalRows;
                        }
                    }
                }
                service.LogVerboseMessage(487, global::Quest.Toad.Util.Global.GetString(GetType(), "Row count set to {0} rows", Variables[0].Variable_ObjectValue));

                // Variables in the name are substituted before the relative path is made full, and
                // the suffix is applied to the full path.
                generatedResultFileName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, ResultFileName));
                generatedResultFileName = BindVariableCheck.GenerateSuffixBasedFileName(this, generatedResultFileName, Suffix);
                // File.Delete does nothing when the file is absent, so overwrite mode needs no
                // existence check.
                if (Overwrite)
                    File.Delete(generatedResultFileName);
                else if (File.Exists(generatedResultFileName))
                    throw new ApplicationException(global::Quest.Toad.Util.Global.GetString(GetType(), "File {0} exists", generatedResultFileName));

                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether or not an exception was thrown, so no connection stays open between
                // Execute and export.
                Connection.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Loads the report layout and its data set from the same source: the embedded XML when
        /// embedded SQL is enabled and present, otherwise the file. Each table's AdapterSQL has its
        /// variables substituted and its parameters evaluated, and the parameters from all tables
        /// are merged into one bind collection. GenerateReport runs through Global.Invoke, and its
        /// exception, or null on success, is returned rather than thrown.
        /// </summary>
        private Exception BuildReport(string reportFileName, string reportFileNameXml, out XtraReport report)
        {
            DataSet dataSet = new DataSet();
            if (ToadFile.UseEmbeddedSql && !string.IsNullOrEmpty(reportFileNameXml))
            {
                //use embedded sql from the saved report    
                report = ReportForm.OpenXmlReportForAutomation(reportFileNameXml);
                // The embedded XML is read as UTF-8 bytes, so characters outside ASCII are kept
                // as they were.
                byte[] buffer = Encoding.UTF8.GetBytes(reportFileNameXml);
                // ReadXml needs a stream here because the string holds XML content, not a path.
                MemoryStream memoryStream = new MemoryStream(buffer);
                dataSet.ReadXml(memoryStream);
            }
            else
            {
                report = ReportForm.OpenReportForAutomation(reportFileName);
                dataSet.ReadXml(reportFileName);
            }

            List<object> parameterObjects = new List<object>();
            string adapterSQL;
            foreach (DataTable table in dataSet.Tables)
            {
                // The adapter SQL is stored as an extended property on each table of the saved
                // report.
                adapterSQL = BindVariableCheck.SubstituteVarsAndCheck(this, (string)table.ExtendedProperties["AdapterSQL"]);
                parameterObjects.AddRange(BindVariableCheck.ProcessParameters(this, SqlFunction.EvaluateParameters(Connection.DatabaseConnection, adapterSQL), ref adapterSQL));
            }
            // One collection holds the bind variables of every table, so a report with two data
            // tables gets all parameters from both in a single call.
            PredefinedParameterCollection bindVars = BindVariableCheck.ConvertToPredefinedParameterCollection(parameterObjects.ToArray());
            GenerateReportCallback Callback = ReportForm.GenerateReport;
            return (Exception)Global.Invoke(Callback, report, Connection.DatabaseConnection, bindVars);
        }

        /// <summary>
        /// Used by the XQuery and platform checks; it prefers embedded XML under the same rule that
        /// BuildReport applies.
        /// </summary>
        private DataSet GetDataSet(FileDescriptionXml reportFileName)
        {
            //use embedded sql from the saved report
            if (ToadFile.UseEmbeddedSql && !string.IsNullOrEmpty(reportFileName.Xml))
                return ToadFile.LoadDataSet(reportFileName.Xml);

            return ToadFile.LoadDataSet(reportFileName.FileName);
        }

        /// <summary>
        /// Only in the analysts application is the report's query inspected; elsewhere the result
        /// is always false. The first table's SQL property wins over AdapterSQL, and a report with
        /// no tables is checked with an empty query. The export flag filled in by the check is
        /// discarded.
        /// </summary>
        private bool IsReportXQuery(FileDescriptionXml reportFileName)
        {
            if (MapValidation.IsAnalystsApp())
            {
                DataSet dataSet = GetDataSet(reportFileName);

                string query = string.Empty;
                if (dataSet.Tables.Count > 0)
                {
                    if (dataSet.Tables[0].ExtendedProperties.Contains("SQL"))
                        query = dataSet.Tables[0].ExtendedProperties["SQL"].ToString();
                    else if (dataSet.Tables[0].ExtendedProperties.Contains("AdapterSQL"))
                        query = dataSet.Tables[0].ExtendedProperties["AdapterSQL"].ToString();
                }

                bool bIsExport = false;
                Connection.IsXQueryConnection = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(query, query, ref bIsExport);
                return Connection.IsXQueryConnection;
            }
            return false;
        }

        /// <summary>
        /// A report names its platform in the data set's ConnectionType property. When that is
        /// missing or empty any connection is accepted; otherwise it must equal the current
        /// provider type ignoring case, so "abc" matches "ABC". A mismatch is logged and returns
        /// false, and the caller then skips the file instead of failing.
        /// </summary>
        private bool ReportConnectionIsOK(FileDescriptionXml reportFileName)
        {
            bool result = true;
            DataSet dataSet = GetDataSet(reportFileName);
            string connectionType = string.Empty;
            if (dataSet.ExtendedProperties.Contains("ConnectionType"))
                connectionType = dataSet.ExtendedProperties["ConnectionType"].ToString();

            string providerName = Connection.DatabaseConnection.Provider.Type;
            if ((!string.IsNullOrEmpty(connectionType)) && (!providerName.Equals(connectionType, StringComparison.InvariantCultureIgnoreCase)))
            {
                service.LogMessage(330, global::Quest.Toad.Util.Global.GetString(GetType(), "'{0}' report is specific to the {1} platform and cannot be run using the current connection",
                                                                                                                reportFileName.FileName, connectionType));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Chooses the export format from the result file's extension after upper-casing it, so
        /// "out.Pdf" and "out.pdf" both take the PDF case. Errors are handled here and not
        /// rethrown, so Execute still closes normally.
        /// </summary>
        private void ExportReport()
        {
            try
            {
                service.LogVerboseMessage(487, global::Quest.Toad.Util.Global.GetString(GetType(), "Exporting to {0}", ToadFile.GenerateFullPath(generatedResultFileName)));
                switch (Path.GetExtension(generatedResultFileName).ToUpper())
                {
                    case ".PDF":
                        // PDF export uses the options stored on the report itself; every other
                        // format uses the printing system's defaults.
                        PdfExportOptions pdfExportOptions = report.ExportOptions.Pdf;
                        report.PrintingSystem.ExportToPdf(ToadFile.GenerateFullPath(generatedResultFileName), pdfExportOptions);
                        break;

                    // Both .HTML and .HTM produce the same HTML export.
                    case ".HTML":
                        report.PrintingSystem.ExportToHtml(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;

                    case ".HTM":
                        report.PrintingSystem.ExportToHtml(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;

                    case ".XLS":
                        report.PrintingSystem.ExportToXls(ToadFile.GenerateFullPath(generatedResultFileName));      
                        break;

                    case ".XLSX":
                        report.PrintingSystem.ExportToXlsx(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;

                    case ".CSV":
                        report.PrintingSystem.ExportToCsv(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;

                    case ".RTF":
                        report.PrintingSystem.ExportToRtf(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;

                    case ".MHT":
                        report.PrintingSystem.ExportToMht(ToadFile.GenerateFullPath(generatedResultFileName));
                        break;
                }

                // Recording the output in the first item makes the generated file available as the
                // activity's attachment.
                Items[0].FileName = generatedResultFileName;

                // The log entry carries a link whose handler opens the full path through the
                // workflow service.
                service.LogMessage(487, global::Quest.Toad.Util.Global.GetString(GetType(), "Report Finished, click <link> to view file."),
                    Path.GetFileName(generatedResultFileName), ToadFile.GenerateFullPath(generatedResultFileName), new OutputLinkHandler(service.OpenFile));
            }
            catch (Exception exception)
            {
                HandleException(exception, service);
            }
        }

        #endregion

        #region Properties
       
        /// <summary>
        /// Legacy single-file property kept for serialization; setting it creates entry 0 when the
        /// list is empty and overwrites that entry's file name. The getter returns only the stored
        /// field, so it can differ from the list after the list is edited.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReportFileName
        {
            get { return reportFileName; }
            set 
            { 
                reportFileName = value;
                if (ReportFileNames.Count == 0)
                    ReportFileNames.Add(new FileDescriptionXml());
                ReportFileNames[0].FileName = value;
            }
        }

        /// <summary>
        /// Same pattern as ReportFileName, for the embedded XML of entry 0.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReportFileNameXml
        {
            get { return reportFileNameXml; }
            set
            {
                reportFileNameXml = value;
                if (ReportFileNames.Count == 0)
                    ReportFileNames.Add(new FileDescriptionXml());
                ReportFileNames[0].Xml = value;
            }
        }

        /// <summary>
        /// Hidden from serialization; the list is persisted through ReportFileNameList instead.
        /// </summary>
        [Browsable(true), PropertyOrder(1)]
        [Editor(typeof(WorkflowFileCollectionEditor), typeof(CollectionEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DisplayName("Toad Report files")]
        [Description("Please specify Toad Data Report files")]
        public List<FileDescriptionXml> ReportFileNames
        {
            get { return reportFileNames; }
            set { reportFileNames = value; }
        }

        //for backward compatibility
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FileDescriptionXml[] ReportFileNameList 
        {
            get { return reportFileNames.ToArray(); }
            set 
            {
                reportFileNames.Clear(); 
                reportFileNames.AddRange(value); 
            }
        }

        /// <summary>
        /// Stored as a relative path and turned back into a full path by ReportGenerated before
        /// use.
        /// </summary>
        [Browsable(true), PropertyOrder(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DisplayName("Save Report As")]
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        [Description("Please specify result file name")]
        public string ResultFileName
        {
            get { return resultFileName; }
            set { resultFileName = ToadFile.GenerateRelativePath(value); }
        }

        /// <summary>
        /// Passed to GenerateSuffixBasedFileName so that each run can produce a distinct output
        /// name.
        /// </summary>
        [Browsable(true), PropertyOrder(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
        [DisplayName("Suffix")]
        [Description("Please specify file suffix. Suffix is used to generate unique name.")]
        public string Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        /// <summary>
        /// When true, an existing output file is deleted before export; when false, an existing
        /// file makes generation throw.
        /// </summary>
        [Browsable(true), PropertyOrder(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DisplayName("Overwrite File")]
        [Description("Please specify if export file should be overwritten.")]
        public bool Overwrite
        {
            get { return overwrite; }
            set { overwrite = value; }
        }

        /// <summary>
        /// Shows only the file part of the result path, for example "Report_1: out.pdf".
        /// </summary>
        protected override string GetItemDescription()
        {
            return Name +": " + Path.GetFileName(ResultFileName);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon { get { return 10; } }


        /// <summary>
        /// The setter stores the description and pushes it into the current connection activity, so
        /// Connection must not be null at that point.
        /// </summary>
        [Browsable(true), PropertyOrder(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DisplayName("Connection Description")]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [Description("Please specify connection to use with SQL script or Query Builder file.")]
        public ConnectionDescription ConnectionDescription
        {
            get { return connectionDescription; }
            set { dBConnectionActivity.Connection = connectionDescription = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DatabaseConnectionActivity Connection
        {
            get { return dBConnectionActivity; }
            set { dBConnectionActivity = value; }
        }

        #endregion

        #region IBackGroundTask Members

        /// <summary>
        /// The background-task members below return fixed values; zero total and finished steps
        /// mean no step progress is reported.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeOnFinished { get { return true; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Visible { get { return true; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName { get { return string.Empty; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanClicked { get { return true; } }

        /// <summary>
        /// Clicking the task goes straight to Cancel.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void TaskClicked()
        {
            Cancel();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCancel { get { return true; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TotalSteps { get { return 0; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Processing { get { return true; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FinishedSteps { get { return 0; } }

        /// <summary>
        /// Shows a warning that reports cannot be cancelled, then disposes and clears the progress
        /// process. Any exception raised here is swallowed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void Cancel()
        {
            try
            {
                ConfirmationForm.Show(SystemIcons.Warning,
                    global::Quest.Toad.Util.Global.GetString(GetType(), "Toad Data Reports cannot be cancelled."));
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Explicit implementation that hands the activity's own Description to the background-task
        /// interface.
        /// </summary>
        string IBackgroundTask.Description
        {
            get { return Description; }
        }
        #endregion    
    }
}
