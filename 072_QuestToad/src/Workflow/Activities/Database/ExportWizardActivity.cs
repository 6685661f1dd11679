/*
 * Runs a saved export wizard template as an automation step. It resolves the template path, reads
 * the template XML, optionally checks the template's SQL for X-Query, and rewrites the
 * FileConfiguration node into a command string for ExportEngine. It can swap in the automation
 * connection and logs the per-query results with a link to each file. Execute must set
 * generatedExportTemplate before ExtractSql and BuildCommand run, because both load it whenever
 * embedded XML is not used. GenerateReportName reads the same FileConfiguration attributes for the
 * designer label, but it uses the unsubstituted ExportTemplate and ignores the suffix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Quest.Toad.Workflow.UI;
using Quest.Toad.ImportExport;
using Quest.Toad.Notification;
using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using Quest.Toad.Map;
using System.Xml.Serialization;
using Quest.Toad.Properties;
using System.Drawing;
using StatusObject = Quest.Toad.ImportExport.StatusObject;


namespace Quest.Toad.Workflow.Activities.Database
{
    [ActivityValidator(typeof(ExportWizardActivityValidator)),
    Designer(typeof(ExportWizardActivityDesigner)),
    SnippetAttribute(typeof(ExportWizardActivitySnippet)),
    Description("Export data using Export Wizard. Provides more output options than Select to File activity."),
    ToolBoxOrder(4),
    ToolboxCaption(typeof(ExportWizardActivity), "Export Wizard"),
    ToolboxItem(typeof(DatabaseToolBoxItem)),
    ToolboxBitmap(typeof(ExportWizardActivity), "ExportWizard.ExportWizardActivityImage.png"),
    Quest.Toad.Workflow.UI.InstanceNameBase("Export_"),
    ]
    public sealed class ExportWizardActivity : BaseActivity, IAttachment, IDatabaseActivity
    {
        /// <summary>
        /// Backing field for Connection. The constructor fills it, and the ConnectionDescription
        /// setter writes through to it, so it must be non-null before that setter runs.
        /// </summary>
        private DatabaseConnectionActivity dBConnectionActivity;
        private ConnectionDescription connectionDescription;
        private string exportTemplate = String.Empty;
        private string exportTemplateXml = string.Empty;
        /// <summary>
        /// Absolute template path produced during Execute after variable substitution. ExtractSql
        /// and BuildCommand load it whenever the embedded ExportTemplateXml is not used.
        /// </summary>
        private string generatedExportTemplate = string.Empty;
        private bool useAutomationConnection = true;

        public ExportWizardActivity()
        {
            Connection = new DatabaseConnectionActivity();
        }

        /// <summary>
        /// The returned status is always Closed, because the finally block sets it. Failures,
        /// including a reported export error, go to HandleException instead of escaping, unless
        /// HandleException itself throws. When ExportTemplate is empty, the activity closes without
        /// exporting.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
            {
                Quest.Toad.ActionManagement.ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            ExportEngine export = null;
            ActivityExecutionStatus status = ActivityExecutionStatus.Executing;
            ToadWorkflowService wfService = executionContext.GetService<ToadWorkflowService>();

            try
            {
                #region Use connection
                // This changes the process-wide current directory to the script's folder. Later
                // relative file access, such as a QueryFile path opened in ExtractSql, then
                // resolves against the script's folder.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }

                // A parent connection activity takes precedence. Otherwise a ConnectionDescription
                // with a non-empty Description is pushed into the activity's own connection.
                if (Parent != null && Parent is DatabaseConnectionActivity)
                    Connection = Parent as DatabaseConnectionActivity;
                else if (Connection != null && ConnectionDescription != null && !string.IsNullOrEmpty(ConnectionDescription.Description))
                    Connection.Connection = ConnectionDescription;
                #endregion

                if (!String.IsNullOrEmpty(ExportTemplate))
                {
                    // Variables are substituted into the stored relative path, and the result is
                    // made absolute. This value must be set before ExtractSql and BuildCommand
                    // below.
                    generatedExportTemplate = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, ExportTemplate));

                    bool log = AutomationLogging.LogLevel == LoggingLevelEnum.Verbose;
                    wfService.LogMessage(487, Global.GetString(GetType(), "Running export template {0}", generatedExportTemplate));

                    #region Figure XQuery Connection
                    // Only in the analyst application, the combined SQL of all template queries is
                    // scanned to flag the connection as X-Query. That flag then excludes the
                    // automation-connection swap below.
                    if (Quest.Toad.Map.MapValidation.IsAnalystsApp())
                    {
                        var sql = ExtractSql();

                        bool xqueryInExpressions = false;
                        Connection.IsXQueryConnection = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(sql, sql, ref xqueryInExpressions);
                    }
                    #endregion

                    // Builds the command from the template with the output file name and suffix
                    // rewritten. It can throw on an invalid suffix, which is then handled by the
                    // catch block.
                    string command = BuildCommand();

                    // The template's own connection is replaced only when all of these hold: the
                    // user opted in, the connection is not X-Query, and a connection with a
                    // non-empty Trl is set. If that connection cannot be found, an exception is
                    // thrown instead of falling back to the template's connection.
                    if (UseAutomationConnection && Connection != null && !Connection.IsXQueryConnection && Connection.Connection != null
                        && !String.IsNullOrEmpty(Connection.Connection.Trl))
                    {
                        if (Connection.Connection.GetNode(Connection.Connection) == null)
                            throw new Exception(string.Format("Connection {0} is not available", Connection.Connection.Description));

                        command = Quest.Toad.ImportExport.ValidateConnection.ReplaceConnection(command, Connection.Connection.Trl);
                        wfService.LogMessage(487, Global.GetString(this.GetType(), "Excuting export using connection {0}", Connection.Connection.Description));
                    }
                    else if (Connection.IsXQueryConnection)
                        wfService.LogMessage(487, Global.GetString(this.GetType(), "Executing export using X-Query connection"));
                    else
                    {
                        wfService.LogMessage(487, Global.GetString(this.GetType(), "Executing export using connection in template"));
                    }

                    export = new ExportEngine(command, log);
                    export.UseCurrentConnection = false;

                    var exportedItems = new List<StatusObject>();
                    // ExportEngine fills this list with one status object per exported query, and
                    // the loop below reads it. The finally block clears the list.
                    export.OuterExportedList = exportedItems;

                    if (log)
                    {
                        export.Verbose = true;
                        wfService.LogMessage(487, Global.GetString(GetType(), "Beginning export: {0}", command));
                    }

                    // The export runs synchronously on this thread, so the results and log file
                    // are complete when this call returns.
                    export.BeginExportNotInThread(EntryPointType.Automation);

                    if (log)
                    {
                        // The verbose log file is attached to the workflow output here, because
                        // the finally block deletes it afterwards.
                        wfService.AppendFile(CompositeImageManager.CompositeImageIndex(31, 206), export.LogFileName);    
                    }

                    foreach (StatusObject o in export.OuterExportedList)
                    {
                        if (Convert.ToInt32(o.StatusAttemptedCount) > 0)
                        {
                            wfService.LogMessage(487, Global.GetString(this.GetType(), "Attempted to export {0} rows.", o.StatusAttemptedCount));
                        }

                        // A success count of 0 still passes the check against -1. So an export
                        // that wrote no rows but produced a file still logs the success message
                        // and the file link.
                        if (Convert.ToInt32(o.StatusSuccessCount) > -1 && !String.IsNullOrEmpty(o.StatusFileName))
                        {
                            wfService.LogMessage(487, Global.GetString(this.GetType(), "Successfully exported {0} rows.", o.StatusSuccessCount));
                            wfService.LogMessage(487, Global.GetString(this.GetType(), "Export Finished, click <link> to view file."), Path.GetFileName(o.StatusFileName), o.StatusFileName, new OutputLinkHandler(wfService.OpenFile));
                        }
                    }

                    // An export error is rethrown as an ApplicationException carrying only the
                    // original message, so it goes through the same HandleException path as other
                    // failures.
                    if (export.HadError && export.ExportException != null)
                        throw new ApplicationException(export.ExportException.Message);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, wfService);
            }
            finally
            {
                if (export != null && export.OuterExportedList != null)
                    export.OuterExportedList.Clear();

                if (export != null && !String.IsNullOrEmpty(export.LogFileName))
                    export.DeleteLog(export.LogFileName);
                status = ActivityExecutionStatus.Closed;
            }
            return status;
        }

        /// <summary>
        /// Concatenates the SQL of every query in the template, with no separator. A Query element
        /// contributes its first child's text, and a QueryFile element contributes the full
        /// contents of the file named by its FilePath attribute. For example, two Query elements
        /// holding "select 1" and "select 2" yield "select 1select 2". Returns an empty string when
        /// the template has neither a Queries node nor a QueryFiles node.
        /// </summary>
        private string ExtractSql()
        {
            var sql = String.Empty;

            System.Xml.XmlDocument xDoc = null;
            if (ToadFile.UseEmbeddedSql && !String.IsNullOrEmpty(ExportTemplateXml))
            {
                xDoc = ToadFile.LoadXml(ExportTemplateXml);
            }
            else
            {
                xDoc = ToadFile.LoadXml(generatedExportTemplate);
            }

            //handle SQL statements
            XmlNode queryNode = xDoc.SelectSingleNode("//Queries");
            // This falls back to the QueryFiles container when no Queries node exists.
            if (queryNode == null)
                queryNode = xDoc.SelectSingleNode("//QueryFiles"); // 5.1 templates

            if (queryNode != null)
            {
                // loop through queries
                foreach (XmlNode query in queryNode.ChildNodes)
                {
                    switch (query.Name)
                    {
                        case "Query":
                            {
                                var xmlNode = query.ChildNodes[0];

                                sql += xmlNode.InnerText;
                            }
                            break;
                        case "QueryFile":
                            {
                                var xmlAttribute = query.Attributes.GetNamedItem("FilePath");

                                using (var sr = new StreamReader(xmlAttribute.Value))
                                {
                                    sql += sr.ReadToEnd();
                                }
                            }
                            break;
                    }
                }
            }

            return sql;
        }

        /// <summary>
        /// Loads the template XML, rewrites the FileName and FileSuffix attributes of its
        /// FileConfiguration node, and returns the whole modified document as the ExportEngine
        /// command. It also writes the expected output path into Items[0].FileName, so Items must
        /// hold at least one entry. FileName is optional. FileDirectory, FileExtension and
        /// FileSuffix are read directly and are expected to exist.
        /// </summary>
        private string BuildCommand()
        {
            string strOutput = string.Empty;

            System.Xml.XmlDocument xDoc = null;
            if (ToadFile.UseEmbeddedSql && !String.IsNullOrEmpty(ExportTemplateXml))
            {
                xDoc = ToadFile.LoadXml(ExportTemplateXml);
            }
            else
            {
                xDoc = ToadFile.LoadXml(generatedExportTemplate);
            }

            XmlElement root = xDoc.DocumentElement;
            var fileConfigurationNode = root.SelectSingleNode("//FileConfiguration");

            string fileName = string.Empty;
            XmlUtil.TryGetAttribute(xDoc, "//FileConfiguration", "FileName", ref fileName);
            string fileDirectory = fileConfigurationNode.Attributes.GetNamedItem("FileDirectory").Value;
            string fileExtension = fileConfigurationNode.Attributes.GetNamedItem("FileExtension").Value;
            string fileSuffix = fileConfigurationNode.Attributes.GetNamedItem("FileSuffix").Value;

            //Data export uses fixed date formats without seconds when generate file in automation
            //In export wizard - users can choose three options for date suffix format: none, yyyy-mm-dd, yyyy-mm-dd hh-mm-ss
            //So for the date format without seconds, I need to change it to new format string - Date('YYYY-MM-DD') with single quotation
            if (fileSuffix.Equals("yyyy-MM-dd"))
                fileSuffix = "Date('YYYY-MM-DD')";
            else if (fileSuffix.Equals("yyyy-MM-dd HH-mm-ss"))
                fileSuffix = "DateTime('YYYY-MM-DD HH-MI-SS')";

            // For example, FileDirectory "C:\out", FileName "sales" and FileExtension "xlsx" give
            // "C:\out\sales.xlsx" before GenerateFullPath resolves it.
            string fullPath = ToadFile.GenerateFullPath(Path.Combine(fileDirectory, fileName + '.' + fileExtension));

            //change file properties for automation run
            if (!string.IsNullOrEmpty(fileName))
            {
                fileConfigurationNode.Attributes.GetNamedItem("FileName").Value = Path.GetFileNameWithoutExtension(fullPath);
            }

            if (!String.IsNullOrEmpty(fileSuffix))
            {
                // The suffix is evaluated and rejected if it contains characters that are invalid
                // in a file name. An empty suffix skips both steps and is written back as empty.
                fileSuffix = BindVariableCheck.EvaluateMacroExpression(this, fileSuffix);

                //verify suffix does not contain invalid file name chars
                string exception;
                if (BindVariableCheck.ContainsInvalidFileNameChars("File suffix", fileSuffix, out exception))
                {
                    throw new Exception(exception);
                }
            }

            fileConfigurationNode.Attributes.GetNamedItem("FileSuffix").Value = fileSuffix;

            //change filename to generated name in the activity items
            Items[0].FileName = Path.Combine(Path.GetDirectoryName(fullPath),
                Path.GetFileNameWithoutExtension(fullPath) + fileSuffix + Path.GetExtension(fullPath));

            strOutput = xDoc.OuterXml;

            return strOutput;
        }

        [Browsable(true),
         PropertyOrder(1),
         Description("Please specify Export template file."),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         Category("Export"),
         Editor(typeof(SelectExportTemplateEditor), typeof(UITypeEditor)),
         DisplayName("Export Template")]
        public string ExportTemplate
        {
            get
            {
                return exportTemplate;
            }
            // Stored relative to the script path and turned back into an absolute path only in
            // Execute.
            set
            {
                exportTemplate = ToadFile.GenerateRelativePath(value);
            }
        }
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
   
        public string ExportTemplateXml
        {
            get
            {
                return exportTemplateXml;
            }
            set
            {
                exportTemplateXml = value;
            }
        }
        [Browsable(true),
         Category("Export"),
         Description("Please specify if the Automation script connection is to be used instead of Export template connection (if different)."),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         PropertyOrder(2),
         DisplayName("Use Automation Connection?")]
        public bool UseAutomationConnection
        {
            get
            {
                return useAutomationConnection;
            }
            set
            {
            	useAutomationConnection = value;
            }
        }

        [Category("Export"),
        Description("Please specify what Automation connection is to be used instead of Export template connection (if any)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DisplayName("Connection Description"),
        Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor)),
        Browsable(true),
        PropertyOrder(3)]
        public ConnectionDescription ConnectionDescription
        {
            get
            {
                return connectionDescription;
            }
            // The value is also copied into the current Connection. Execute copies it again when
            // there is no parent connection activity.
            set
            {
                connectionDescription = value;
                dBConnectionActivity.Connection = connectionDescription;
            }
        }

        /// <summary>
        /// For example, "Export_1: sales.xlsx". The text is empty when the report name cannot be
        /// derived.
        /// </summary>
        protected override string GetItemDescription()
        {

            string filename = GenerateReportName();

            //return only the file name + the child activities
            if (!String.IsNullOrEmpty(filename))
                return Name + ": " + Path.GetFileName(filename);
            else
                return String.Empty;
        }

        /// <summary>
        /// Returns the directory, file name and extension from the template's FileConfiguration,
        /// without the suffix, and without the variable substitution Execute applies. Any failure,
        /// such as a missing template or attribute, is swallowed and yields an empty string.
        /// </summary>
        public string GenerateReportName()
        {
            string strOutput = string.Empty;

            try
            {
                System.Xml.XmlDocument xDoc = null;
                if (ToadFile.UseEmbeddedSql && !String.IsNullOrEmpty(ExportTemplateXml))
                {
                    xDoc = ToadFile.LoadXml(ExportTemplateXml);
                }
                else
                {
                    xDoc = ToadFile.LoadXml(ExportTemplate);
                }

                XmlElement root = xDoc.DocumentElement;

                var detailsNode = root.SelectSingleNode("//FileConfiguration");

                string fileName = string.Empty;
                XmlUtil.TryGetAttribute(xDoc, "//FileConfiguration", "FileName", ref fileName);
                string fileDirectory = detailsNode.Attributes.GetNamedItem("FileDirectory").Value;
                string fileExtension = detailsNode.Attributes.GetNamedItem("FileExtension").Value;
                strOutput = Path.Combine(fileDirectory, fileName + '.' + fileExtension);
            }
            catch { } //ignore exceptions

            return strOutput;
        }

        #region BaseActivity Overrides
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon
        {
            get
            {
                return 13;
            }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DatabaseConnectionActivity Connection
        {
            get
            {
                return dBConnectionActivity;
            }

            set
            {
                dBConnectionActivity = value;
            }
        }
        #endregion

        public override Type SnippetType()
        {
            return typeof(ExportWizardActivitySnippet);
        }

        static bool IsFileLocked(string file)
        {
            if (!File.Exists(file))
                return false;

            try
            {
                using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
