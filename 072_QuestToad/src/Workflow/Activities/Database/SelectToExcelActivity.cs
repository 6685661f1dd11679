/*
 * Runs a SQL script on a database connection and writes the result sets to an Excel, CSV, HTML
 * table or other file type, then stores the exported row total in the first workflow variable; a
 * drop-down property editor for picking pivot grid files follows it. Execute chooses the
 * connection, connects, picks the target file, calls BuildCommand to format the export command
 * string, and runs an ExportEngine synchronously. BuildCommand reads fileNameRes and the open
 * connection and writes the sql and bindVars fields, so it must run after both are set. When the
 * row count variable appears in the file name or suffix, the export goes to a temporary file that
 * is moved to its final name once the count is known. Cancel, reached through the background task
 * interface, stops the engine held in the exportEngine field.
 */
using System.Workflow.ComponentModel.Compiler;
namespace Quest.Toad.Workflow.Activities.Database
{
	#region Designer Generated Code

	#region Using directives

	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.Web;
	using Quest.Toad.Util;
	using Quest.Toad.Automation;
	using Quest.Toad.Workflow.UI;
	using System.Workflow.ComponentModel;
	using System.Workflow.ComponentModel.Design;
	using System.Workflow.ComponentModel.Serialization;
	using System.Workflow.Runtime;
	using System.Workflow.Activities;

	#endregion

    /// <summary>
    /// Activity for OracleSelectToExcel
    /// </summary>
    /// <preliminary/>

    #endregion

    [ActivityValidator(typeof(SelectToExcelActivityValidator))]
    [InstanceNameBase("File_")]
    [Designer(typeof(SelectToExcelActivityDesigner))]
	[Snippet(typeof(SelectToExcelActivitySnippet))]
	[System.ComponentModel.ToolboxItem(typeof(DatabaseToolBoxItem))]
	[ToolBoxOrder(1)]
    [Description("Execute a SQL script and export results to a file")]
	[ToolboxBitmap(typeof(SelectToExcelActivity), "SelectToExcel.SelectToExcelActivityImage.png")]
	[ToolboxCaption(typeof(SelectToExcelActivity), "Select to File")]
	public sealed class SelectToExcelActivity : BaseRowCountActivity, IAttachment, IDatabaseActivity
		, Quest.Toad.Processing.IBackgroundTaskExtended
    {
        #region Private variables

        #region GENERATED

        /// <summary>
        /// Backing field for Connection; the ConnectionDescription setter writes through it, so it
        /// must be non-null before that setter runs, which the constructor ensures.
        /// </summary>
        private DatabaseConnectionActivity dBConnectionActivity;
        /// <summary>
        /// Holds a relative path (see the ExcelFileName setter) that may contain #name#
        /// placeholders; Execute resolves it before exporting.
        /// </summary>
        private string excelFileName;
        private bool linkFile;
        /// <summary>
        /// When LinkFile is true this holds a relative path to a script file; otherwise it holds
        /// the SQL text itself.
        /// </summary>
        private string sqlScript;
        /// <summary>
        /// Embedded copy of the script, passed to GetSql and to the XQuery check in place of the
        /// text when LinkFile is true.
        /// </summary>
        private string sqlScriptEmbed;
        /// <summary>
        /// Passed to GenerateSuffixBasedFileName; a row count placeholder here also switches
        /// Execute to the temporary file route.
        /// </summary>
        private string suffix;
        #endregion GENERATED

        /// <summary>
        /// Final SQL text, written by BuildCommand after variable substitution and parameter
        /// processing; Execute logs it only after BuildCommand has run.
        /// </summary>
        private string				sql;
        /// <summary>
        /// Path the export engine writes to: a temporary file or the resolved final path, and after
        /// a row count export, the final path again.
        /// </summary>
        private string				fileNameRes;
        private Automation.ToadWorkflowService service;
        /// <summary>
        /// Bind values produced by ProcessParameters in BuildCommand and converted into engine
        /// parameters in Execute.
        /// </summary>
        private object[] bindVars;
        /// <summary>
        /// Export settings read by BuildCommand; the Overwrite, FileType and ExcelFileName setters
        /// push their values into this object.
        /// </summary>
        private ImportExport.ExcelExportInstanceOptions exportInstanceOptions;
        private bool overwrite;
        private Automation.FileTypes fileType;
        /// <summary>
        /// Created at the start of each Execute and disposed either in its finally block or by
        /// Cancel, whichever comes first.
        /// </summary>
        private Quest.Toad.Processing.BackgroundProcess process;
        /// <summary>
        /// Kept in a field so that Cancel and the finally block of Execute can reach the engine of
        /// the export in progress.
        /// </summary>
        private ImportExport.ExportEngine exportEngine;
        private ConnectionDescription connectionDescription;

        #endregion                

        #region Constructors

		/// <summary>
		/// Assigns the fields directly instead of going through the property setters, so the export
		/// options receive the overwrite flag and format type explicitly at the end.
		/// </summary>
		public SelectToExcelActivity() 
		{
            excelFileName = String.Empty;                            
            sqlScript = String.Empty;                            
            sqlScriptEmbed = String.Empty;                            
            suffix = String.Empty;   
            sql = String.Empty;
            fileNameRes = String.Empty;
            exportInstanceOptions = new ImportExport.ExcelExportInstanceOptions();
            overwrite = true;
            fileType = Automation.FileTypes.ExcelFile;
            // GENERATED
            this.Connection = new DatabaseConnectionActivity();	
            // Needed because the fields were set without the Overwrite and FileType setters, which
            // would otherwise do this sync.
            exportInstanceOptions.FileOverwrite = overwrite;
            exportInstanceOptions.FormatSettings.FormatType = (ImportExport.FileFormatType)fileType;
            
         }

		#endregion

        #region Overriden Methods

        #region Execution

        /// <summary>
        /// Always returns Closed; every failure, including the ApplicationExceptions thrown below,
        /// goes to HandleException instead of leaving the method.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // The activity's type name is written to the action log only in batch mode.
            if (Global.BatchMode)
            { ActionManagement.ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null); }
            service = executionContext.GetService<Automation.ToadWorkflowService>();

            // Created before the try block so that the finally block can dispose it whatever the
            // outcome.
            process = new Quest.Toad.Processing.BackgroundProcess(this);

            ActivityExecutionStatus result = ActivityExecutionStatus.Executing;
            try
            {
                service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity)
                    , "Begin Export of {0}", Name));
                // ExcelFileName and a linked script are stored as relative paths, so switching the
                // current directory to the script's folder lets the file calls below resolve them
                // there.
                if (!string.IsNullOrEmpty(Workflow.UI.ToadFile.CurrentScriptPath))
                {
                    System.IO.Directory.SetCurrentDirectory(Workflow.UI.ToadFile.CurrentScriptPath);
                }
                // A DatabaseConnectionActivity parent takes priority over the activity's own
                // connection; otherwise the ConnectionDescription is applied only when its
                // Description text is non-empty.
                if (Parent != null && Parent is DatabaseConnectionActivity)
                {
                    this.Connection = Parent as DatabaseConnectionActivity;
                }
                else if (this.Connection != null && this.ConnectionDescription != null 
                    && !string.IsNullOrEmpty(this.ConnectionDescription.Description))
                {
                    this.Connection.Connection = this.ConnectionDescription;
                }

                // For a linked script the embedded text, not the file path, is passed as the
                // second argument to the XQuery check.
                if (Toad.Map.MapValidation.IsAnalystsApp())
                {
                    bool IsGetDataConnection = false;
                    this.Connection.IsXQueryConnection = Util.SqlCheck.CheckforXQuerySQL(SqlScript,
                        (this.LinkFile) ? this.SqlScriptEmbed : SqlScript, ref IsGetDataConnection);
                }
                                    
                // The connection must be open before BuildCommand, which evaluates parameters
                // against Connection.DatabaseConnection.
                if (!this.Connection.Connect(service, this))
                {
                    throw new ApplicationException(Global.GetString(this.GetType(), "Connection failed"));
                }
                // An empty file name skips the whole export: the activity closes without error and
                // the row count variable stays unchanged.
                if (!string.IsNullOrEmpty(this.ExcelFileName))
                {
                    bool verbose = Automation.AutomationLogging.LogLevel == Automation.LoggingLevelEnum.Verbose;
                    if (!verbose)
                    {
                        service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity)
                            , "Begin Export"));                        
                    }
                    string errormsg;
                    // An existing file that cannot be opened exclusively stops the run before any
                    // SQL executes; a missing file counts as not locked.
                    if (IsFileLocked(ExcelFileName))
                    {
                        errormsg = Global.GetString(typeof(SelectToExcelActivity),
                            "Automation could not export {0} because the file was locked. "
                            + "If the file is open in Toad or Excel, close it before running this script again"
                            , Path.GetFileName(ExcelFileName));
                        throw new ApplicationException(errormsg);
                    }

                    string Command;
                    // The final name depends on the row count, which is unknown until the export
                    // ends, so the engine first writes to a temporary file. A fresh temporary file
                    // cannot be appended to, so Excel with Overwrite false is rejected here.
                    if (RowCountVarIsUsed)
                    {
                        if (!Overwrite && this.FileType == Automation.FileTypes.ExcelFile)
                        {
                            throw new ApplicationException(Global.GetString(typeof(SelectToExcelActivity),
                                "It is not possible to append existing Excel file and at the same time customize "
                                + "it with the RowCount variable"));
                        }
                        // Path.GetTempFileName creates an empty file with a unique name and
                        // returns its full path.
                        this.fileNameRes = Path.GetTempFileName();
                    }
                    else
                    {
                        // Without a row count placeholder, the final name is known now: variables
                        // are substituted, the path is made absolute and the suffix is applied.
                        this.fileNameRes = ToadFile.GenerateFullPath(
                            BindVariableCheck.SubstituteVarsAndCheck(this, ExcelFileName));
                        this.fileNameRes = BindVariableCheck.GenerateSuffixBasedFileName(this, this.fileNameRes, this.Suffix);
                    }
                    // BuildCommand reads fileNameRes, so it has to come after the branch above.
                    Command = BuildCommand();

                    service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity)
                       , "SQL to execute: {0}", sql));
                    this.exportEngine = new ImportExport.ExportEngine(Command, verbose);
                    exportEngine.Parameters = BindVariableCheck.ConvertToListIDataParameters(this.bindVars);
                    // The engine fills this list during the export, and the code below treats each
                    // entry as one result set with its own file name and counts.
                    exportEngine.OuterExportedList = new System.Collections.Generic.List<Quest.Toad.ImportExport.StatusObject>();

                    if (verbose)
                    {
                        exportEngine.Verbose = true;
                    }
                    if (!verbose)
                    {
                        service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity)
                            , "Beginning export"));
                    }
                    // Runs on the calling thread, so the engine's counts and errors are available
                    // once this returns.
                    exportEngine.BeginExportNotInThread(ImportExport.EntryPointType.Automation);
                    if (verbose)
                    {
                        // In verbose mode the engine log is attached to the output before the
                        // finally block deletes it.
                        service.AppendFile(Controls.CompositeImageManager.CompositeImageIndex(31, 206), exportEngine.LogFileName);
                    }

                    // An abort with more than one result set for a non-Excel type becomes a
                    // warning, and only the first set is kept. Example: a CSV export producing
                    // three sets that aborts keeps set 0. Any other engine error is rethrown.
                    if (exportEngine.HadError && exportEngine.ExportException != null)
                    {
                        if (exportEngine.ExportException is ImportExport.WizardAbortException &&
                            exportEngine.OuterExportedList.Count > 1 && FileType != Automation.FileTypes.ExcelFile)
                        {
                            // The entries are copied before the list is cleared, so the first one
                            // can be put back as the only entry.
                            var tempDataSets = new System.Collections.Generic.List<Quest.Toad.ImportExport.StatusObject>();
                            tempDataSets.AddRange(exportEngine.OuterExportedList);
                            exportEngine.OuterExportedList.Clear();
                            exportEngine.OuterExportedList.Add(tempDataSets[0]);
                            service.LogMessage((int)LogOption.Warning, Global.GetString(typeof(SelectToExcelActivity),
                                "Export to {0} doesn't support exporting of more than one dataset. Only first "
                                + "dataset is going to be processed"
                                , Path.GetExtension(exportEngine.OuterExportedList[0].StatusFileName).Replace(".", string.Empty).Trim()));
                        }
                        else
                            throw new ApplicationException(exportEngine.ExportException.Message);
                    }
                    // An empty list leaves the row count variable, Items[0] and the file name
                    // untouched.
                    if (exportEngine.OuterExportedList.Count > 0)
                    {
                        System.Collections.Generic.List<Quest.Toad.ImportExport.StatusObject> resultsToProcess
                            = new System.Collections.Generic.List<Quest.Toad.ImportExport.StatusObject>();

                        // Excel exports keep every result set; other types with several sets keep
                        // only the last one. After the abort branch above there is just one entry,
                        // so that case always takes the first branch.
                        if (FileType == Automation.FileTypes.ExcelFile || exportEngine.OuterExportedList.Count == 1)
                        {
                            resultsToProcess.AddRange(exportEngine.OuterExportedList);
                        }
                        else
                        {
                            resultsToProcess.Add(exportEngine.OuterExportedList[exportEngine.OuterExportedList.Count - 1]);
                            service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity),
                                "There were {0} result sets generated. Only the last one is about to be processed."
                                , exportEngine.OuterExportedList.Count));
                        }
                        // Sums the success counts of the kept sets. Example: Excel with two sets
                        // exporting 10 and 5 rows gives 15, and the final log line adds " total".
                        int totalRowCount = 0;
                        foreach(var dataset in resultsToProcess)
                        {
                            // The attempted count is only logged, and only when positive; it does
                            // not affect the total.
                            if (Convert.ToInt32(dataset.StatusAttemptedCount) > 0)
                            {
                                service.LogMessage((int) LogOption.Information, Global.GetString(typeof (SelectToExcelActivity)
                                    , "Attempted to export {0} rows", dataset.StatusAttemptedCount));
                            }
                            // A success count of -1 or below is neither logged nor added, while 0
                            // is logged and added.
                            if (Convert.ToInt32(dataset.StatusSuccessCount) > -1)
                            {
                                service.LogMessage((int)LogOption.Information, Global.GetString(typeof(SelectToExcelActivity)
                                    , "Successfully exported {0} rows", dataset.StatusSuccessCount));
                                totalRowCount += Convert.ToInt32(dataset.StatusSuccessCount);
                            }
                        }
                        
                        // Variables[0] is the same variable whose #name# placeholder
                        // RowCountVarIsUsed looks for, so it must hold the total before the name
                        // is resolved below.
                        Variables[0].Variable_ObjectValue = totalRowCount;

                        // The same name resolution as the non-row-count branch, repeated now that
                        // Variables[0] holds the row total.
                        if (this.RowCountVarIsUsed)
                        {
                            fileNameRes = ToadFile.GenerateFullPath(
                                BindVariableCheck.SubstituteVarsAndCheck(this, ExcelFileName));
                            fileNameRes = BindVariableCheck.GenerateSuffixBasedFileName(this, fileNameRes, Suffix);
                            // An existing target is deleted when Overwrite is true; for non-Excel
                            // types without Overwrite the run fails. Excel without Overwrite
                            // cannot reach this point, because it was rejected before the export.
                            if (File.Exists(fileNameRes))
                            {
                                if (this.Overwrite) 
                                { 
                                    File.Delete(fileNameRes); 
                                }
                                else if (this.FileType != Quest.Toad.Automation.FileTypes.ExcelFile && File.Exists(fileNameRes))
                                {
                                    throw new ApplicationException(Global.GetString(typeof(SelectToExcelActivity),
                                        "The export file already exists and there is no property set to determine how to proceed. " + 
                                        "Please set the ‘Overwrite’ or ‘Suffix’ property\r\n{0}", fileNameRes)); 
                                }
                            }
                            // Only the first kept result's file is moved to the final name, even
                            // when an Excel export kept several sets.
                            File.Move(resultsToProcess[0].StatusFileName, fileNameRes);
                        }
						// Items[0] carries the exported path; the log line below uses it to build
						// the link that opens the file.
						Items[0].FileName = fileNameRes;
                        service.LogMessage((int) LogOption.Information,
                            Global.GetString(typeof (SelectToExcelActivity), "Export Finished, click <link> to view file"),
                            System.IO.Path.GetFileName(Items[0].FileName), Items[0].FileName, service.OpenFile);
                        service.LogMessage((int) LogOption.Information, Global.GetString(typeof (SelectToExcelActivity),
                            "Row count variable {0} set to {1} rows{2}",
                            Variables[0].Variable_Name,
                            Variables[0].Variable_ObjectValue,
                            resultsToProcess.Count > 1 ? " total" : String.Empty));
                    }
                }
            }
            catch (Exception ex)
            {
                // The service obtained at the start is passed along; if the failure happened
                // before GetService returned, it is still null.
                this.HandleException(ex, service);
            }
            finally
            {
                // The engine log is removed even after a failure, and after verbose mode has
                // attached it.
                if (exportEngine != null)
                    this.exportEngine.DeleteLog(exportEngine.LogFileName);
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
                
                // Set in finally, so the status is Closed on success, on a handled exception and
                // after a cancel alike.
                result = ActivityExecutionStatus.Closed;
            }

            return result;
        }

        /// <summary>
        /// When Execute took the parent's DatabaseConnectionActivity, Connection refers to that
        /// parent, so this closes the parent's connection.
        /// </summary>
        protected override void OnClosed(IServiceProvider provider)
        {
            Connection.CloseConnection();
        }

        public override Type SnippetType()
        {
            return typeof(SelectToExcelActivitySnippet);
        }
        #endregion
        #endregion

        #region Private methods
        /// <summary>
        /// Returns the export command text by formatting the ExportToExcel resource template with
        /// 19 arguments. It also writes the sql and bindVars fields as side effects, which Execute
        /// relies on afterwards.
        /// </summary>
        private string BuildCommand()
        {
            // Determine the file name
            string fullFileSpec = this.fileNameRes;
            // Name and folder come from fileNameRes; when the folder is empty, the script's folder
            // is used instead.
            string FileName = System.IO.Path.GetFileNameWithoutExtension(fullFileSpec);
            string FilePath = System.IO.Path.GetDirectoryName(Workflow.UI.ToadFile.GenerateFullPath(fullFileSpec));
            if (string.IsNullOrEmpty(FilePath))
                FilePath = Workflow.UI.ToadFile.CurrentScriptPath;
            // The extension comes from ExcelFileName, not fileNameRes, so a temporary-file export
            // still carries the configured type. Example: "report.csv" gives "csv", not "tmp".
            string Extension = System.IO.Path.GetExtension(ExcelFileName).Replace(".", string.Empty).Trim();

            // Not linked: SqlScript holds the text and is passed for both arguments. Linked:
            // SqlScript is the path and the embedded copy is the second argument.
            if (!this.LinkFile)
            {
                this.sql = BindVariableCheck.GetSql(this.SqlScript, this.SqlScript);
            }
            else
            {
                this.sql = BindVariableCheck.GetSql(this.SqlScript, this.SqlScriptEmbed);
            }

            // Variables are substituted first, then ProcessParameters extracts bind values and may
            // rewrite sql through its ref argument.
            this.sql = BindVariableCheck.SubstituteVarsAndCheck(this, sql);
            this.bindVars = BindVariableCheck.ProcessParameters(this,
                Db.SqlFunction.EvaluateParameters(this.Connection.DatabaseConnection, sql), ref sql);

            // The worksheet name may contain #name# placeholders, so it is substituted on each run
            // instead of being stored resolved.
            string WorksheetName = BindVariableCheck.SubstituteVarsAndCheck(this, this.exportInstanceOptions.FormatSettings.WorksheetName);
            string AdditionalInformation = String.Empty;
            // The arguments fill placeholders {0} to {18} by position, so any change to the
            // template must keep this order. Slot 4 is empty, Overwrite fills slots 5 and 7, and
            // slot 12 is true only for Excel. File name, path, connection type and schema are
            // HTML-encoded.
            AdditionalInformation = string.Format(SelectToExcelActivityResources.ExportToExcel,
                                                          FileType.ToString(),
                                                          HttpUtility.HtmlEncode(FileName),
                                                          HttpUtility.HtmlEncode(FilePath),
                                                          Extension,
                                                          String.Empty,
                                                          Overwrite.ToString(),
                                                          exportInstanceOptions.FormatSettings.HeaderRow.ToString(),
                                                          Overwrite.ToString(),
                                                          exportInstanceOptions.FormatSettings.ExcelAutoFitColumns.ToString(),
                                                          WorksheetName,
                                                          exportInstanceOptions.FormatSettings.Column,
                                                          exportInstanceOptions.FormatSettings.Row,
                                                          (FileType == Automation.FileTypes.ExcelFile).ToString(),
                                                          exportInstanceOptions.FormatSettings.HeaderBackColor,
                                                          exportInstanceOptions.ClearWorksheet.ToString(),
                                                          exportInstanceOptions.AppendTimeStampToNamedWorksheet.ToString(),
                                                          HttpUtility.HtmlEncode(this.dBConnectionActivity.DatabaseConnection.TypeTrl.ToString()),
                                                          HttpUtility.HtmlEncode(this.dBConnectionActivity.DatabaseConnection.DefaultSchema),
                                                          sql);
            return AdditionalInformation;
        }
        /// <summary>
        /// Tries to open the file for read-write with no sharing and closes it at once. An
        /// IOException means it is locked; other exceptions, such as access denied, propagate to
        /// Execute's catch.
        /// </summary>
        private static bool IsFileLocked(string file)
        {
            if (!File.Exists(file)) return false;
            try
            {
                (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)).Close();
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
        #endregion

        #region Properties

		/// <summary>
		/// The setter updates both the stored description and the connection activity's Connection,
		/// so the two stay in step at design time.
		/// </summary>
		[DisplayName("Connection Description")]
		[Browsable(true), Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
		[Description("Please specify connection to use with SQL script or Query Builder file.")]
		[PropertyOrder(1)]
		public ConnectionDescription ConnectionDescription
		{
			get
			{
				return this.connectionDescription;
			}
			set
			{
				this.dBConnectionActivity.Connection = this.connectionDescription = value;
			}
		}

		/// <summary>
		/// The SqlScript setter reads this flag when it runs, so its value at that moment decides
		/// whether the script is stored as a relative path.
		/// </summary>
		[Description("Link SQL file?")]
		[Browsable(true), Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Link SQL File")]
		[PropertyOrder(2)]
		public bool LinkFile
		{
			get
			{
				return linkFile;
			}
			set
			{
				this.linkFile = value;
			}
		}

		[Description("Please specify SQL script or Query Builder file.")]
		[DisplayName("SQL")]
		[PropertyOrder(3)]
		[Editor(typeof(SelectSqlScriptEditor), typeof(UITypeEditor))]
		[Browsable(true), Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string SqlScript
		{
			get
			{
				return sqlScript;
			}
			set
			{
				// With LinkFile true the value is treated as a file path and made relative;
				// otherwise it is stored as SQL text unchanged.
				this.sqlScript = (this.LinkFile) ? ToadFile.GenerateRelativePath(value) : value;
			}
		}

        /// <summary>
        /// Fixed icon index 17, hidden from the property grid and not serialized.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon { get { return 17; } }

		/// <summary>
		/// Hidden from the grid but serialized, so the embedded script is saved with the workflow.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string SqlScriptEmbed
		{
			get
			{
				return this.sqlScriptEmbed;
			}
			set
			{
				this.sqlScriptEmbed = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("File Type")]
        [TypeConverter(typeof(Automation.EnumDescriptionConverter))]
		[PropertyOrder(1)]
		[Description("Please specify export file type.")]
		[Browsable(true), Category("Export")]
        public Automation.FileTypes FileType
		{
			get
			{
                return fileType;
			}
			set
			{
				fileType = value;
				string Extension = Path.GetExtension(this.ExcelFileName);
				if (!string.IsNullOrEmpty(Extension) && Extension.IndexOf('#') == -1)
				{
					switch (fileType)
					{
                        case Automation.FileTypes.HtmlTable:
							// Assigning ExcelFileName runs its setter, which also refreshes the
							// file name and folder in the export options.
							this.ExcelFileName = Path.ChangeExtension(this.ExcelFileName, ".html");
							break;
                        case Automation.FileTypes.CommaSeperatedValues:
							this.ExcelFileName = Path.ChangeExtension(this.ExcelFileName, ".csv");
							break;
                        case Automation.FileTypes.ExcelFile:
                            this.ExcelFileName = Path.ChangeExtension(this.ExcelFileName, ".xlsx");
							break;
						// Other types keep the current extension but still update the format type
						// below.
						default:
							break;
					}
					// Inside the extension check, so when that check fails the format type in the
					// options keeps its previous value.
					exportInstanceOptions.FormatSettings.FormatType = (ImportExport.FileFormatType)fileType;
				}
			}
		}

		[PropertyOrder(2)]
		[Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
		[Description("Please specify export file name.")]
		[DisplayName("File Name")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true), Category("Export")]
		public string ExcelFileName
		{
			get
			{
				return excelFileName;
			}
			set
			{
				this.excelFileName = ToadFile.GenerateRelativePath(value);
                exportInstanceOptions.FileName = (!string.IsNullOrEmpty(value)) ? Path.GetFileNameWithoutExtension(value) : String.Empty;
                exportInstanceOptions.FileDirctory = (!string.IsNullOrEmpty(value)) ? Path.GetFullPath(value) : String.Empty;
			}
		}

		[Description("Please specify file suffix. Suffix is used to generate unique name.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Suffix")]
		[Category("Export")]
		[PropertyOrder(3)]
		[Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
		[Browsable(true)]
		public string Suffix
		{
			get
			{
				return this.suffix;
			}
			set
			{
				this.suffix = value;
			}
		}

		[DisplayName("Overwrite?")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true), Category("Export")]
		[Description("True if the destination file can be overwritten; otherwise, False")]
		[PropertyOrder(4)]
        public bool Overwrite
		{
			get
			{
				return this.overwrite;
			}
			set
			{
				this.overwrite = value;
				this.exportInstanceOptions.FileOverwrite = this.overwrite;
			}
		}

        /// <summary>
        /// Serialized so the format settings persist; assigning a new object replaces it without
        /// re-pushing the Overwrite or FileType values.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImportExport.ExcelExportInstanceOptions ExportInstanceOptions
        {
            get { return exportInstanceOptions; }
            set { exportInstanceOptions = value; }
        }

        /// <summary>
        /// True when "#" + Variables[0]'s name + "#" appears in the file name or the suffix;
        /// Variables must contain at least one entry. Example: a variable named RC is detected by
        /// "#RC#".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool RowCountVarIsUsed { get { return this.ExcelFileName.Contains("#" + this.Variables[0].Variable_Name + "#") ||
            this.Suffix.Contains("#" + this.Variables[0].Variable_Name + "#"); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public DatabaseConnectionActivity Connection
		{
			get { return dBConnectionActivity; }
			set { dBConnectionActivity = value; }
		}

		/// <summary>
		/// Example: an activity named File_1 exporting "out\data.xlsx" yields "File_1: data.xlsx".
		/// </summary>
		protected override string GetItemDescription()
		{
			return Name + ": " + System.IO.Path.GetFileName(this.ExcelFileName);
		}
		#endregion

		#region IAttachment Members
		
		/// <summary>
		/// Fixed attachment values; the exported path is exposed through Items[0] rather than
		/// FileName.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool DisposeOnFinished
		{
			get { return true; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get { return true; }
		}

		/// <summary>
		/// Always empty; the exported file's path is set on Items[0] by Execute.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string FileName { get { return string.Empty; } }
		#endregion

		#region IBackgroundTaskExtended Members

		/// <summary>
		/// Clicking the background task triggers TaskClicked, which cancels the export.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool CanClicked
		{
			get { return true; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public void TaskClicked()
		{
			this.Cancel();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool CanCancel
		{
			get { return true; }
		}

		/// <summary>
		/// Together with FinishedSteps, always 0, so no step progress is reported.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int TotalSteps
		{
			get { return 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Processing
		{
			get { return true; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FinishedSteps
		{
			get { return 0; }
		}

		/// <summary>
		/// Stops the engine if one exists and disposes the process. Setting process to null makes
		/// Execute's finally skip a second dispose.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void Cancel()
		{
			if (this.exportEngine != null)
			{
                this.exportEngine.Cancel();
			}

			if (this.process != null)
			{
				this.process.Dispose();
				this.process = null;
			}
		}

		/// <summary>
		/// Explicit interface member that returns the activity's own Description.
		/// </summary>
		string Quest.Toad.Processing.IBackgroundTask.Description
		{
			get { return this.Description; }
		}

		#endregion
	}

    /// <summary>
    /// Shows a drop-down whose first entry, "Browse...", opens a file dialog; when the project
    /// manager is on, the project's .tpg files are listed after it.
    /// </summary>
    public sealed class RefreshPivotReportEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so that the mouse click handler can close the drop-down that EditValue
        /// opened.
        /// </summary>
        private IWindowsFormsEditorService service = null;
        // Indicates whether the UITypeEditor provides a form-based (modal) dialog, 
        // drop down dialog, or no UI dialog box.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        /// <summary>
        /// Shows the list only when the current value is null or a string; any other value is
        /// returned unchanged. The project manager registration at the end runs in every case,
        /// using whichever FileDescription was last assigned, which may have an empty name.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, 
            System.IServiceProvider provider, object value)
        {
            FileDescription fileDescription = new FileDescription();
            if (value == null || value.GetType() == typeof(string))
            {
                // Access the Property Browser's UI display service
                service =
                    (IWindowsFormsEditorService)provider.
                    GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    DevExpress.XtraEditors.ImageListBoxControl fileListControl
                        = new DevExpress.XtraEditors.ImageListBoxControl();
                    fileListControl.ImageList = Util.Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(this.fileListControl_MouseClick);
                    // "Browse..." is always index 0, so a project file is chosen only when the
                    // selected index is above 0.
                    fileListControl.Items.Add("Browse...", 5);
                    fileListControl.SelectedIndex = -1;
                    if (Automation.AutomationSettings.Instance.UseProjectManager)
                    {
                        string[] fileList =
                            Quest.Toad.ProjectManager.ProjectManagerControl.GetProjectFileList(
                            new string[] { ".tpg" });
                        foreach (string file in fileList)
                        {
                            fileDescription = new FileDescription();
                            fileDescription.FileName = file;
                            fileListControl.Items.Add(fileDescription, Controls.CompositeImageManager.CompositeImageIndex(30, 206));
                        }
                    }
                    // Index 0 is preselected, so closing the drop-down without choosing another
                    // entry leaves "Browse..." selected and opens the file dialog.
                    fileListControl.SelectedIndex = 0;
                    // Display dropdown control
                    service.DropDownControl(fileListControl);
                    if (fileListControl.SelectedItem.ToString() == "Browse...")
                    {
                        fileDescription = GetToadPivotGridFile();
                        // A cancelled dialog returns an empty name, and the previous value is
                        // kept.
                        value = !string.IsNullOrEmpty(fileDescription.FileName) ? fileDescription.FileName : value;
                    }
                    else
                    {
                        if (fileListControl.SelectedIndex > 0)
                        {
                            // Project files were added as FileDescription items, so the chosen
                            // item's Value is read back as one and its path made relative.
                            fileDescription = fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescription;
                            value = ToadFile.GenerateRelativePath(fileDescription.FileName);
                        }
                    }
                }
            }
            if (Automation.AutomationSettings.Instance.UseProjectManager)
            {
                SelectFileEditor.AddToProjectManager(fileDescription.FileName);
            }
            return value;
        }
        /// <summary>
        /// Opens a dialog limited to existing .tpg files. It starts in the last used folder, or in
        /// the project manager directory when none is recorded. On OK it returns a relative path
        /// and records the absolute folder; on cancel it returns a FileDescription with no name.
        /// </summary>
        public static FileDescription GetToadPivotGridFile()
        {
            FileDescription fileDescription = new FileDescription();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = @"Select Toad Pivot Grid file name";
            openFileDialog.DefaultExt = "tpg";
            openFileDialog.Filter = "Toad Pivot Grid (*.tpg)|*.tpg";
            openFileDialog.CheckFileExists = true;
            openFileDialog.FileName = String.Empty;
            
            if (!string.IsNullOrEmpty(Automation.AutomationSettings.Instance.LastFileOpenPath))
            {
                openFileDialog.InitialDirectory = Automation.AutomationSettings.Instance.LastFileOpenPath;
            }
            else
            {
                openFileDialog.InitialDirectory = Toad.Settings.AnalystSettings.Instance.ProjectManagerDirectory;
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileDescription.FileName = ToadFile.GenerateRelativePath(openFileDialog.FileName);

                Automation.AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(openFileDialog.FileName);
            }
            return fileDescription;
        }
        /// <summary>
        /// Any click in the list closes the drop-down, so one click both selects an entry and
        /// commits it.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
                service.CloseDropDown();
        }
    }
}
