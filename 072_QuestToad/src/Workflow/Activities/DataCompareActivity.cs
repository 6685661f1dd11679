/*
 * Runs a Toad Data Compare project as a workflow activity and publishes what it produces. Execute
 * refreshes a DataCompareEngine built from the project file, exports the summary report, writes
 * detail reports to a folder and writes a sync script, which it can then execute. The detail
 * reports and the script are only produced when differences exist. DataCompareEngine is a
 * reflection wrapper over an engine type loaded from a separate assembly. The ProjectFileName
 * setter and the lazy DataCompareEngineInstance getter share one cached engine, which Execute
 * disposes and clears at the end so the next run builds a fresh one. Output paths are stored on
 * Items: index 0 for the report, and index 1 for the script, which the SyncScriptName setter adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Text;
using System.Workflow.ComponentModel.Compiler;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// These attributes register the activity with the toolbox, designer, snippet and validator,
	/// and make generated instance names start with "Compare_Data_".
	/// </summary>
	[ToolboxBitmap(typeof(DataCompareActivity), "DataCompare.DataCompareActivityImage.png")]
	[ToolboxItem(typeof(DatabaseToolBoxItem))]
	[ToolBoxOrder(10)]
	[ToolboxCaption(typeof(DataCompareActivity), "Compare Data")]
	[SnippetAttribute(typeof(DataCompareActivitySnippet))]
	[Designer(typeof(DataCompareActivityDesigner))]
	[ActivityValidator(typeof(DataCompareActivityValidator))]
	[Description("Execute a Toad Data Compare project file (.dcp) and publish output file (report)")]
	[InstanceNameBase("Compare_Data_")]	
    public sealed class DataCompareActivity : BaseActivity, IAttachment, IBackgroundTaskExtended
	{
		/// <summary>
		/// Stored as a relative path. The lazy engine getter reads it to build the engine.
		/// </summary>
		private string projectFileName=String.Empty;
		private string resultFileName = String.Empty;
		private string detailReportsFolder = String.Empty;
        private string syncScriptName = String.Empty;
        private string suffix = String.Empty;
		/// <summary>
		/// Defaults to true. It controls whether an existing report file or sync script is deleted
		/// or causes an exception.
		/// </summary>
		private bool overwrite=true;
        private bool executeSyncScript;
        private bool deleteSyncScript;
		private ToadWorkflowService service;
		/// <summary>
		/// The summary report from the current run. ExportReport reads its PDF export options, and
		/// the finally block in Execute disposes it.
		/// </summary>
		private XtraReport report;				// Data Compare report
		/// <summary>
		/// Created fresh on each Execute call with this activity as its task, and disposed in the
		/// finally block.
		/// </summary>
		private BackgroundProcess process;
        /// <summary>
        /// The cached engine. It is set eagerly by the ProjectFileName setter or lazily by the
        /// DataCompareEngineInstance getter, and is cleared after each Execute.
        /// </summary>
        private DataCompareEngine dataCompareEngineInstance;

        #region execute
        /// <summary>
        /// Runs the steps in order: refresh, summary report, detail reports, then sync script with
        /// optional execution. Any exception goes to HandleException instead of propagating from
        /// here, and the method returns Closed in every case.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)			
        {
            // In batch mode, the run is logged as "Automation." plus the activity type name.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            process = new BackgroundProcess(this);
            // The workflow service is used for all log messages and as the open-file handler
            // behind the log links.
            service = executionContext.GetService<ToadWorkflowService>();
           
            DataCompareEngine engine = null;

            try
            {                												
				// The engine is copied into a local so the finally block can dispose it. If no
				// project file exists, the getter returns null and the Refresh call throws, which
				// the catch block passes to HandleException.
				engine = DataCompareEngineInstance;
                // Refreshes the engine before any report or difference check, so both reflect
                // current data.
                DataCompareEngineInstance.Refresh();

                // Generate compare report
                if (!string.IsNullOrEmpty(this.resultFileName))
                {
                    // The summary report is only built when ResultFileName is set. Its exported
                    // path, or an empty string on failure, becomes the first attachment's file.
                    this.report = engine.GenerateReport();
                    if (this.report != null)
                    {
                        // Export report to specific file
                        Items[0].FileName = ExportReport(this.report, ResultFileName);
                    }
                }

                // Read once after the refresh. This flag gates both the detail reports and the
                // sync script, but not the summary report.
                bool hasAnyDifferences = engine.HasAnyDifferences;

                // Generate data compare detail reports
                bool generateDetailReports = !String.IsNullOrEmpty(this.detailReportsFolder);

                // A folder is set but there is nothing to report, so the only action is a debug
                // log entry.
                if (!hasAnyDifferences && generateDetailReports)
                {
                    service.LogMessage((int)ToadMessageId.Debug, "No difference found, so there's no detail reports generated.");
                }
                else if (generateDetailReports)
                {
                    service.LogMessage((int)ToadMessageId.Debug, "Exporting data compare detail report(s) to Excel");

                    // Callback for each detail report. The path is the folder plus "\report_", the
                    // report's DisplayName and ".xls", so folder C:\out and name ORDERS give
                    // C:\out\report_ORDERS.xls. ExportReport then applies bind variables, the full
                    // path and the suffix. When the engine passes an exception, the report is
                    // logged as failed instead of exported.
                    Action<XtraReport, Exception> reportAction =
                        (dataReport, ex) =>
                        {
                            String reportFile = this.DetailReportsFolder + @"\report_" + dataReport.DisplayName + @".xls";
                            service.LogMessage((int)ToadMessageId.Debug, Global.GetString(this.GetType(), "Exporting data compare detail report: {0}", reportFile));

                            if (ex == null)
                            {
                                this.ExportReport(dataReport, reportFile);
                            }
                            else
                            {
                                service.LogMessage((int)ToadMessageId.Exception, Global.GetString(GetType(), "Unable to export data compare detail report: {0} ({1})", reportFile, ex.Message));
                            }
                        };

                    // The returned list is ignored here, because all output happens inside the
                    // callback.
                    engine.GenerateDataReports(reportAction);
                    // The log entry shows the folder name and links to the full folder path.
                    service.LogMessage((int)ToadMessageId.Debug, Global.GetString(this.GetType(), "Data Compare detail report(s) finished, click <link> to view file(s).")
                        , Path.GetFileName(this.DetailReportsFolder), this.DetailReportsFolder, service.OpenFile);
                }
                
                // Generate Data compare Synchronization script
				bool generateSyncScript = !String.IsNullOrEmpty(this.SyncScriptName);
                // Without differences, no script is generated and no file is touched.
                if (!hasAnyDifferences && generateSyncScript)
                {
                    service.LogMessage((int)ToadMessageId.Debug, "No difference found, so no need to generate synchronization script.");
                }
                else if(generateSyncScript)
                {
                    // Throws before any file work if the target cannot be synchronized.
                    // TargetServer supplies the server text for the message.
                    if (!engine.IsCurrentTargetSupportsSync)
                    {
                        throw new Exception(Global.GetString(GetType(), "Current synchronization target server ({0}) does not support synchronization. Cannot generate new sync script.", this.TargetServer));
                    }

                    // Path resolution matches ExportReport: bind variables are substituted, the
                    // path is made full, then the suffix is applied.
                    string syncScript = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, this.SyncScriptName));

                    syncScript = BindVariableCheck.GenerateSuffixBasedFileName(this, syncScript, this.Suffix);
                    // An existing script is deleted only when Overwrite is true. Otherwise the
                    // exception skips writing and executing the script.
                    if (File.Exists(syncScript))
                    {
                        if (Overwrite)
                        {
                            File.Delete(syncScript);
                        }
                        else
                        {
                            throw new Exception(Global.GetString(GetType(), "Sync script {0} exists and Overwrite is not checked. Cannot generate new sync script.", syncScript));
                        }
                    }
                    
                    // Because any existing file was deleted just above, OpenOrCreate creates a new
                    // file here. The stream stays open until the end of the block, including while
                    // the script is executed.
                    using (Stream stream = new FileStream(syncScript, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        service.LogMessage((int)ToadMessageId.Debug, "Generating synchronization script");
						// The script is written as UTF-8.
						engine.GenerateSyncScript(stream, Encoding.UTF8);
						// Sets the second attachment, which the SyncScriptName setter added when
						// the name was set.
						Items[1].FileName=syncScript;
                        service.LogMessage((int)ToadMessageId.Debug, Global.GetString(GetType(), "Data Compare synchronization script generated, click <link> to view file.")
                            , Path.GetFileName(syncScript), syncScript, service.OpenFile);

                        if (this.ExecuteSyncScript)
                        {
                            service.LogMessage((int)ToadMessageId.Debug, "Executing synchronization script");
                            // The flags are fixed: abort on error, and keep the script file after
                            // success.
                            string error = engine.ExecuteSyncScript(true, false);
                            
                            // A null or empty result means success. Any other text is logged and
                            // rethrown as an ApplicationException, which the catch below handles.
                            if (String.IsNullOrEmpty(error))
                            {
                                service.LogMessage((int)ToadMessageId.Debug, "Synchronization script was executed successfully.");
                            }
                            else
                            {
                                service.LogMessage((int)ToadMessageId.Debug, "Execution error: " + error);
                                throw new ApplicationException(Global.GetString(GetType(), error));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure above, including the deliberate throws, ends up here.
                HandleException(ex, service);
            }
            finally
            {
                // Cleanup runs on success and on failure alike. Clearing DataCompareEngineInstance
                // after disposal makes the next run's getter build a new engine from the project
                // file.
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
                if (report != null)
                {
                    report.Dispose();
                    report = null;
                }
                if (engine != null)
                {
                    engine.Dispose();
                    engine = null;
                    DataCompareEngineInstance = null;
                }
            }
            return ActivityExecutionStatus.Closed;
        }

		/// <summary>
		/// Returns the same snippet type named in the class attribute.
		/// </summary>
		public override Type SnippetType()
		{
			return typeof(DataCompareActivitySnippet);
		}
		/// <summary>
		/// Resolves the target path, handles an existing file according to Overwrite, and exports
		/// in the format picked from the extension. Returns the full path written, or an empty
		/// string if anything failed and HandleException returned.
		/// </summary>
		private string ExportReport(XtraReport dcReport, string reportFileName)
		{
			string generatedFile = string.Empty;
			try
			{
				string fileName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, reportFileName));
				fileName = BindVariableCheck.GenerateSuffixBasedFileName(this, fileName, this.Suffix);
				if (File.Exists(fileName))
				{
					if (Overwrite)
					{
						File.Delete(fileName);
					}
					else
					{
						throw new Exception(Global.GetString(GetType(), "File {0} exists and Overwrite is not checked. Cannot generate report.", fileName));
					}
				}

                // ToUpper makes the match case-insensitive, so "diff.Pdf" matches ".PDF".
                switch (Path.GetExtension(fileName).ToUpper())
				{
                    case ".PDF":
						// The PDF options come from the summary report field, not from the
						// dcReport argument.
						var pdfOptions = report.ExportOptions.Pdf;
						dcReport.ExportToPdf(fileName, pdfOptions);
						break;
                    case ".XLS":
						dcReport.ExportToXls(fileName);
						break;
                    case ".XLSX":
						// XLSX export uses TextExportMode.Text. XLS uses the default options.
						var xlsxOptions = new XlsxExportOptions(TextExportMode.Text);
						dcReport.ExportToXlsx(fileName, xlsxOptions);
						break;
					// Any other extension, such as ".csv", throws. The catch below handles it, and
					// the method returns an empty string.
					default:
						throw new Exception(Global.GetString(GetType(), "Unknown file extension: {0}", Path.GetExtension(fileName)));
				}
				
				// Only set after the export call returns, so a failed export leaves the result
				// empty.
				generatedFile = fileName;
				service.LogMessage((int)ToadMessageId.Debug, Global.GetString(GetType(), "Data Compare report finished, click <link> to view file.")
						, Path.GetFileName(fileName), fileName, service.OpenFile);
			}
			catch (Exception exc)
			{
				HandleException(exc, service);
			}

			return generatedFile;
		}
		#endregion

        #region Activity Properties
        /// <summary>
        /// Gets or sets full or partial path to project file (.dcp).
        /// </summary>
        [PropertyOrder(1)]
        [Browsable(true)]
        [Category("Comparing")]
        [DisplayName("Data Compare Project")]
        [Description("Please specify Data Compare project file")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(DataCompareProjectPropertyEditor), typeof(UITypeEditor))]
        public string ProjectFileName
        {
            get { return this.projectFileName; }
            set
            {
                // The relative form is stored. An engine is built right away if that path exists,
                // otherwise the cache is cleared. File.Exists resolves a relative path against the
                // current directory.
                this.projectFileName = ToadFile.GenerateRelativePath(value);
                if (!String.IsNullOrEmpty(this.projectFileName)
                    && File.Exists(this.projectFileName))
                {
                    this.dataCompareEngineInstance = new DataCompareEngine(this.projectFileName);
                }
                else
                {
                    this.dataCompareEngineInstance = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets full or partial path to file where report with result of comparison should be generated.
        /// </summary>
        [PropertyOrder(2)]
        [Browsable(true)]
        [Category("Comparing")]
        [DisplayName("Save Report As")]
        [Description("Please specify result file name")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(ReportPropertyEditor), typeof(UITypeEditor))]
        public string ResultFileName
        {
            get { return this.resultFileName; }
            // Stored as a relative path. GetItemDescription uses its file name.
            set { this.resultFileName = ToadFile.GenerateRelativePath(value); }
        }

        /// <summary>
        /// Gets or sets file sufix. Suffix can be used for generation of unique file names.
        /// </summary>
        [PropertyOrder(3)]
        [Browsable(true)]
        [Category("Comparing")]
        [DisplayName("Suffix")]
        [Description("Please specify file suffix. Suffix is used to generate unique name")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
        public string Suffix
        {
            get { return this.suffix; }
            // Passed to GenerateSuffixBasedFileName for the report, detail report and sync script
            // paths.
            set { this.suffix = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether destination file can be overwritten.
        /// </summary>
        [PropertyOrder(4)]
        [Browsable(true)]
        [Category("Comparing")]
        [DisplayName("Overwrite?")]
        [Description("True if destination file can be overwritten; otherwise, False")]
        public bool Overwrite
        {
            get { return this.overwrite; }
            set { this.overwrite = value; }
        }
		

        /// <summary>
        /// Gets or sets full or partial path to folder where detail reports should be generated.
        /// Set it to null or empty string if you dont' want to generate detail reports.
        /// </summary>
        [PropertyOrder(6)]
        [Browsable(true)]
        [Category("Comparing")]
        [DisplayName("Object Reports Folder")]
        [Description("Please specify compare detail files folder")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SelectFolderEditor), typeof(UITypeEditor))]
        public string DetailReportsFolder
        {
            get { return this.detailReportsFolder; }
            // Stored as given, unlike the other paths, which are made relative. Execute uses it to
            // build detail report paths.
            set { this.detailReportsFolder = value; }
        }
                
        /// <summary>
        /// Gets or sets full or partial path to file where synchronization script should be written to.
        /// </summary>
        [PropertyOrder(8)]
        [Browsable(true)]
        [Category("Synchronization")]
        [DisplayName("Synchronization Script")]
        [Description("Please specify Synchronization script name")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SynchronizationScriptPropertyEditor), typeof(UITypeEditor))]
        public string SyncScriptName
        {
			get { return this.syncScriptName; }
			set
			{
                // Keeps the second attachment item in step with the name. For Name
                // "Compare_Data_1" and "C:\s\sync.sql", its description becomes "Compare_Data_1:
                // sync.sql".
                this.syncScriptName = ToadFile.GenerateRelativePath(value);

				// Clearing the name does not remove the item. Only its description is reset to the
				// activity name followed by ": ".
				if(String.IsNullOrEmpty(this.syncScriptName))
				{
					if(Items.Count == 2)
					{
						this.Items[1].Description = this.Name + ": ";
					}
				}
				else
				{
                    string fileDescription = this.Name + ": " + Path.GetFileName(syncScriptName);
					// When only the report item exists, the script item is appended, so it becomes
					// Items[1].
					if(Items.Count == 1)
					{
                        Items.Add(new FileDescription { Description = fileDescription });
					}
					else // == 2
					{
                        Items[1].Description = fileDescription;
					}
				}
			}
        }

        /// <summary>
        /// Gets or sets value indicating whether Synchronization script should be executed immediatelly.
        /// </summary>
        [PropertyOrder(9)]
        [Browsable(true)]
        [Category("Synchronization")]
        [DisplayName("Execute Script?")]
        [Description("True if you want to execute Synchronization script immediately; otherwise, false")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ExecuteSyncScript
        {
            // Checked by Execute only after the script file has been written.
            get { return executeSyncScript; }
            set { executeSyncScript = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether Synchronization script should be deleted when succesfully executed.
        /// </summary>
        [PropertyOrder(10)]
        [Browsable(false)]
        [Category("Synchronization")]
        [DisplayName("Delete Script?")]
        [Description("True if you want to delete script after successful execution; otherwise, false")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool DeleteSyncScript
        {
            // Hidden from the property grid but still serialized.
            get { return deleteSyncScript; }
            set { deleteSyncScript = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SourceServer
        {
            // Returns empty text when there is no project file. Reading this property can create
            // the engine through the lazy getter.
            get
            {
                if (DataCompareEngineInstance == null)
                {
                    return String.Empty;
                }
                return this.DataCompareEngineInstance.SourceServerDisplayText;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TargetServer
        {
            // Used in the error message when the target cannot be synchronized. Otherwise it
            // behaves like SourceServer.
            get
            {
                if (DataCompareEngineInstance == null)
                {
                    return String.Empty;
                }
                return this.DataCompareEngineInstance.TargetServerDisplayText;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataCompareEngine DataCompareEngineInstance
        {
            get 
			{ 
				// Builds the engine on first use. A missing file returns null without caching
				// anything, so later calls try again.
				if (this.dataCompareEngineInstance == null)
				{
					if (!String.IsNullOrEmpty(this.projectFileName)
						&& File.Exists(this.projectFileName))
					{
						this.dataCompareEngineInstance = new DataCompareEngine(this.projectFileName);
					}
					else
					{
						return null;
					}
				}
				return this.dataCompareEngineInstance;
			}
            // Execute uses the setter to drop the disposed engine.
            set { this.dataCompareEngineInstance = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether the synchronization should be generated.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool GenerateSyncScript { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool GenerateDetailReports { get; set; }		
	
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataCompareSyncOptions SyncOptions { get; set; }
	#endregion

	#region IAttachment Members
		/// <summary>
		/// Description of the first attachment, built from the activity name and the report file
		/// name, for example "Compare_Data_1: diff.pdf".
		/// </summary>
		protected override string GetItemDescription()
		{
			return Name + ": " + Path.GetFileName(this.ResultFileName);
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisposeOnFinished
		{
			// Always true.
			get
			{
				return true;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Visible
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FileName
		{
			get
			{
				// Always empty. The produced file paths are kept on Items instead.
				return string.Empty;
			}	
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool CanClicked
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void TaskClicked()
		{
			// Clicking the task calls Cancel, which only shows a warning.
			Cancel();
		}
	#endregion

	#region IBackgroundTaskExtended Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCancel
		{
			get
			{
				// Reported as cancellable, but Cancel does not stop the work.
				return true;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int TotalSteps
		{
			get
			{
				// Zero total and finished steps, so progress cannot be measured.
				return 0;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Processing
		{
			get
			{
				return true;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int FinishedSteps
		{
			get
			{
				return 0;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void Cancel()
		{
			// cancelling compare or sync process not supported yet
			ConfirmationForm.Show(SystemIcons.Warning, Global.GetString(GetType(), "Data Compare activity cannot be cancelled."));
		}

		/// <summary>
		/// Explicit interface member that returns the activity's own Description.
		/// </summary>
		string IBackgroundTask.Description
		{
			get
			{
				return Description;
			}
		}
	#endregion

        /// <summary>
        /// Forwards each member to an engine object created through reflection. The type,
        /// constructor, properties and methods are resolved once, when the type is initialized.
        /// </summary>
        public sealed class DataCompareEngine : IDisposable
        {
            private const string DllName = "Quest.Schema.Common.ComparePlugin.dll";
            private static readonly ConstructorInfo EngineTypeConstructor;

            /// <summary>
            /// Runs once per process. If any lookup throws, for example because GetType returned
            /// null and the next call fails on it, every later use of this type throws
            /// TypeInitializationException.
            /// </summary>
            static DataCompareEngine()
            {
                Assembly assembly = Global.AssemblyLoader.GetAssembly("ToadDataCompareAndSync.dll", true);
                Type engineType = assembly.GetType("DataCompareAndSync.Plugin.DataCompareEngine");
                EngineTypeConstructor = engineType.GetConstructor(new Type[] { typeof(string) });
                hasAnyDifferencesProperty = engineType.GetProperty("HasAnyDifferences");
                sourceServerDisplayTextProperty = engineType.GetProperty("SourceServerDisplayText");
                targetServerDisplayTextProperty = engineType.GetProperty("TargetServerDisplayText");
                isSyncForwardProperty = engineType.GetProperty("IsSyncForward");
                isCurrentTargetSupportsSync = engineType.GetProperty("IsCurrentTargetSupportsSync");
                refreshMethod = engineType.GetMethod("Refresh");
                generateReportMethod = engineType.GetMethod("GenerateReport");
                // The exact parameter types pick the intended overload.
                generateDataReportsMethod = engineType.GetMethod("GenerateDataReports", new Type[] { typeof(Action<XtraReport, Exception>) });
                generateSyncScriptMethod = engineType.GetMethod("GenerateSyncScript", new Type[] { typeof(Stream), typeof(Encoding) });
                executeSyncScriptMethod = engineType.GetMethod("ExecuteSyncScript");
                showSyncOptionsDialogMethod = engineType.GetMethod("ShowSyncOptionsDialog");

                configureDataCompareMethod = engineType.GetMethod("ConfigureDataCompare");
                disposeMethod = engineType.GetMethod("Dispose");
            }

            public DataCompareEngine(string projectFile)
            {
                // The engine type's constructor takes the project file path. Exceptions thrown by
                // that constructor arrive wrapped in TargetInvocationException.
                this.engine = EngineTypeConstructor.Invoke(new Object[] { projectFile });
            }

            public bool HasAnyDifferences
            {
                get
                {
                    return (bool)hasAnyDifferencesProperty.GetValue(this.engine, null);
                }
            }

            public string SourceServerDisplayText
            {
                get
                {
                    // Collapses " . " into ".", so "HOST . SCHEMA" becomes "HOST.SCHEMA".
                    return ((string)sourceServerDisplayTextProperty.GetValue(this.engine, null)).Replace(" . ", ".");
                }
            }

            public string TargetServerDisplayText
            {
                get
                {
                    return ((string)targetServerDisplayTextProperty.GetValue(this.engine, null)).Replace(" . ", ".");
                }
            }

            public bool IsSyncForward
            {
                get
                {
                    return (bool)isSyncForwardProperty.GetValue(this.engine, null);
                }
            }

            public bool IsCurrentTargetSupportsSync
            {
                get
                {
                    return (bool)isCurrentTargetSupportsSync.GetValue(this.engine, null);
                }
            }


            public void Refresh()
            {
                refreshMethod.Invoke(this.engine, null);
            }

            public XtraReport GenerateReport()
            {
                return (XtraReport)generateReportMethod.Invoke(this.engine, null);
            }

            public List<XtraReport> GenerateDataReports(Action<XtraReport, Exception> reportAction)
            {
                // The engine also calls reportAction itself, which Execute relies on instead of
                // this return value.
                return (List<XtraReport>)generateDataReportsMethod.Invoke(this.engine,
                    new Object[] { reportAction });
            }

            public void GenerateSyncScript(Stream stream, Encoding streamEncoding)
            {
                generateSyncScriptMethod.Invoke(this.engine,
                    new Object[] { stream, streamEncoding });
            }

            public string ExecuteSyncScript(bool abortOnError, bool deleteScriptFileOnSuccess)
            {
                // The engine's returned string is the error text, and empty means success to the
                // caller.
                return (string)executeSyncScriptMethod.Invoke(this.engine,
                    new Object[] { abortOnError, deleteScriptFileOnSuccess });
            }

            public void ShowSyncOptionsDialog(Control parent, Action<bool> onFinished)
            {
                showSyncOptionsDialogMethod.Invoke(this.engine, new Object[] { parent, onFinished });
            }

            public static void ConfigureDataCompare(string filePath, Control parent, Action<string> onFinished)
            {
                // The null target means this maps to a static method on the engine type.
                configureDataCompareMethod.Invoke(null, new Object[] { filePath, parent, onFinished });
            }

            public void Dispose()
            {
                // Forwards to the engine's own Dispose. Nothing here blocks a second call.
                disposeMethod.Invoke(this.engine, null);
            }

            private static readonly PropertyInfo hasAnyDifferencesProperty;
            private static readonly PropertyInfo sourceServerDisplayTextProperty;
            private static readonly PropertyInfo targetServerDisplayTextProperty;
            private static readonly PropertyInfo isSyncForwardProperty;
            private static readonly PropertyInfo isCurrentTargetSupportsSync;

            private static readonly MethodInfo refreshMethod;
            private static readonly MethodInfo generateReportMethod;
            private static readonly MethodInfo generateDataReportsMethod;
            private static readonly MethodInfo generateSyncScriptMethod;
            private static readonly MethodInfo executeSyncScriptMethod;
            private static readonly MethodInfo showSyncOptionsDialogMethod;

            private static readonly MethodInfo configureDataCompareMethod;
            private static readonly MethodInfo disposeMethod;
            /// <summary>
            /// Typed as object because the engine type is known only through reflection.
            /// </summary>
            private readonly object engine;
        }
    }		
}
