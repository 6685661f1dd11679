using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Xml.Serialization;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Workflow;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// ExecuteToEditorActivity class
	/// </summary>
	[Designer(typeof (ExecuteToEditorActivityDesigner))]
	[ToolboxCaption(typeof(ExecuteToEditorActivity), "Select to Editor with Results")]
	[ToolboxBitmap(typeof(ExecuteToEditorActivity), "ExecuteToEditor.ExecuteToEditorActivityImage.png")]
	[SnippetAttribute(typeof(ExecuteToEditorActivitySnippet))]
	[Description("Execute a SQL script and save results as Toad Editor file (.tef)")]
	[InstanceNameBase("To_Editor_")]
	[ToolboxItem(typeof(DatabaseToolBoxItem))]
	[ToolBoxOrder(3)]
	[ActivityValidator(typeof (ExecuteToEditorActivityValidator))]
	public sealed class ExecuteToEditorActivity : BaseRowCountActivity, IAttachment, IBackgroundTaskExtended, IDatabaseActivity
	{
		private DatabaseConnectionActivity dBConnectionActivity;
		private bool linkFile;
		private string _editorFileName = string.Empty;
		private string _sqlScript = string.Empty;
		private string _sqlScriptEmbed = string.Empty;

		private string _suffix = string.Empty;
		private string generatedResultFileName = string.Empty;
		private bool _appendResults;

		private ToadWorkflowService service;
		private BackgroundProcess process;
		private int rows = 0;
		private string sql = string.Empty;
		private object[] bindVars = null;

		private bool cancelled = false;
		private ConnectionDescription connectionDescription;



		/// <summary>
		/// Initializes new intance of ExecuteToEditorActivity class
		/// </summary>
		public ExecuteToEditorActivity()
		{
            Connection = new DatabaseConnectionActivity();
		}

		/// <summary>
		/// Counts the rows, executes the script, and generates the result,
		/// and stores it in the result-variable.
		/// </summary>
		/// <param name="executionContext">The context for executing the activity</param>
		/// <returns>Returns success/failure result code</returns>
		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
      if (Global.BatchMode)
        ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);

			service = executionContext.GetService<ToadWorkflowService>();
			process = new BackgroundProcess(this);

			ActivityExecutionStatus result = ActivityExecutionStatus.Executing;

			try
			{
				string databaseUser = string.Empty;
				string databaseName = string.Empty;

				// This changes the process-wide current directory for all code in the process, not
				// only for this activity.
				if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
				{
					Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
				}


				// A parent connection activity takes precedence over the configured description.
				// Assigning Connection replaces connectionDescription through the setter.
				if (Parent != null && Parent is DatabaseConnectionActivity)
				{
					Connection = Parent as DatabaseConnectionActivity;
				}
				else if (Connection != null
					&& ConnectionDescription != null
					&& !string.IsNullOrEmpty(ConnectionDescription.Description))
				{
					Connection.Connection = ConnectionDescription;
				}

			  // The XQuery check runs only in the analysts application. It receives the script
			  // name and the text that will actually run.
			  if (MapValidation.IsAnalystsApp())
			  {
			    bool checked_IsOneClickConnect = false;
          Connection.IsXQueryConnection = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(SqlScript, LinkFile
            ? SqlScriptEmbed : SqlScript, ref checked_IsOneClickConnect);
			  }

				// A failed connection raises an exception that is handled by the catch below like
				// any other failure.
				if (Connection.Connect(service, null) == false)
				{
					throw new ApplicationException(Global.GetString(GetType(), "Connection failed"));
				}

				// An empty editor file name skips execution entirely. The activity still closes
				// and Variables[0] is left unchanged.
				if (!string.IsNullOrEmpty(EditorFileName))
				{
					if (LinkFile == false)
					{
						// Without a linked file, SqlScript is passed as both arguments. With a
						// linked file, the embedded text is the second argument instead.
						sql = BindVariableCheck.GetSql(SqlScript, SqlScript);
					}
					else
					{
						sql = BindVariableCheck.GetSql(SqlScript, SqlScriptEmbed);
					}
					// Get the script text, and bind variable list according to the source type
					sql = BindVariableCheck.SubstituteVarsAndCheck(this, sql);
					// ProcessParameters may rewrite sql through the ref parameter. The rewritten
					// text is what gets executed and saved.
					bindVars = BindVariableCheck.ProcessParameters(this, SqlFunction.EvaluateParameters(Connection.DatabaseConnection, sql), ref sql);


					using (ScriptEngine engine = new ScriptEngine(Connection.DatabaseConnection, ConnectionType.Standard))
					{
						service.LogVerboseMessage(487, Global.GetString(GetType(), "Executing script: {0}", SqlScript));

                        engine.CommandExecuted += engine_CommandExecuted;
						List<CommandResult> lstResults = engine.ExecuteScript(sql, bindVars);
						FastTable table;
						foreach(CommandResult res in lstResults)
						{
						  table = res.Result as FastTable;
						  if (table != null)
						  {
						    service.LogVerboseMessage(487,
						      Global.GetString(GetType(), "Query returned {0} rows", table.Rows.Count));
						    // Counts only result sets that are FastTables. Other command results
						    // add nothing to the total.
						    rows += table.Rows.Count;
						  }
						}
						// Variables[0] must exist; it receives the summed row count of all tables,
						// for example 10 + 5 = 15 for two queries.
						Variables[0].Variable_ObjectValue = rows;
						service.LogVerboseMessage(487, Global.GetString(GetType(), "Totally, script returned {0} rows", Variables[0].Variable_ObjectValue));

						// save script execution results to editor file
						generatedResultFileName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, EditorFileName));
						generatedResultFileName = BindVariableCheck.GenerateSuffixBasedFileName(this, generatedResultFileName, Suffix);

						service.LogMessage(487, Global.GetString(GetType(), "Creating document {0}", generatedResultFileName));
						{
							// Check locked files
							if (IsFileLocked(generatedResultFileName))
							{
								string message = Global.GetString(GetType(), "Automation could not export {0} because the file was locked. If the file is open in Toad, close it before running this script again.",
									Path.GetFileName(generatedResultFileName));
								throw new ApplicationException(message);
							}

							int totalrows = 0;

							if (AppendResults)
							{
								List<CommandResult> lstExistingResults = null;
								// Check if editor file exsit, if exist, lstExistingResults get existing results
								if(File.Exists(generatedResultFileName))
								{
									// A separate connection is taken to read the existing file and
									// is always released, even if OpenFile throws.
									IDbConnection connClone = Connection.DatabaseConnection.Db(ConnectionType.Standard);
									try
									{
										ToadEditorFormat.OpenFile(Connection.DatabaseConnection, connClone, generatedResultFileName, out lstExistingResults, out databaseUser, out databaseName, null);
									}
									finally
									{
										Connection.DatabaseConnection.Release(connClone);
									}
								}

								// A missing file, or one that yields no results, gives an empty
								// list, so appending behaves like a plain save.
								if (lstExistingResults == null)
								{
									lstExistingResults = new List<CommandResult>();
								}

								// We also need to get total rows here.
								if (lstResults != null)
								{
									foreach (CommandResult res in lstResults)
									{
										table = res.Result as FastTable;
										if (table != null)
										{
											totalrows += table.Rows.Count;
										}
									}
									// Add current results to the existing ones
									lstExistingResults.AddRange(lstResults);
								}

								// From here on lstResults holds the combined list, and SaveFile
								// writes all of it.
								lstResults = lstExistingResults;
							}

							// Accumulate rows of each query wihtin the same editor file
							totalrows += rows;
							// totalrows is only logged and is not stored in any variable.
							service.LogVerboseMessage(487, Global.GetString(GetType(), "Editor file accumulated {0} rows", totalrows));

							service.LogMessage(487, Global.GetString(GetType(), "Script execution complete"));

							// save script execution results to editor file
							service.LogVerboseMessage(487, Global.GetString(GetType(), "Saving file: {0}", generatedResultFileName));

							ToadEditorFormat.SaveFile(generatedResultFileName, sql, Connection.DatabaseConnection, lstResults, null);

							// Items[0] must exist; it receives the final generated path, including
							// the suffix.
							Items[0].FileName = generatedResultFileName;

							// Script execution log
							service.LogMessage(487, Global.GetString(GetType(), "Created document <link>"), Path.GetFileName(generatedResultFileName), generatedResultFileName, service.OpenFile);
						}
					}
				}
			}
			catch (Exception ex)
			{
			    HandleException(ex, service);
   		  }
			finally
			{
				// Cancel may already have disposed and cleared process, hence the null check.
				if (process != null)
				{
					process.Dispose();
					process = null;
				}

  	    // The status is always Closed, even after an exception, because failures are reported
  	    // through HandleException rather than a faulted status.
  	    result = ActivityExecutionStatus.Closed;
			}

			return result;
		}

        /// <summary>
        /// Called when this instance is closed
        /// </summary>
        /// <param name="provider"></param>
        protected override void OnClosed(IServiceProvider provider)
        {
            // close the connection
            Connection.CloseConnection();
        }

        void engine_CommandExecuted(object sender, ScriptEngineEventArgs args)
        {
            if (args.Result != null && args.Result.Exception != null)
            {
                if (args.Result.Command != null)
                {
                    service.LogMessage(330, Global.GetString(GetType(), "Execution SQL: {0}", args.Result.Command));
                }

                service.LogMessage(330, Global.GetString(GetType(), "Executing rollback"));

                // only execute rollback if there is a connection
                if (Connection.DatabaseConnection != null)
                {
                    Connection.DatabaseConnection.Rollback();
                }

                // Throwing here propagates out of ExecuteScript into the catch in Execute. The
                // rollback runs first so partial work is undone before the failure is reported.
                throw args.Result.Exception;
            }

            if (cancelled)
            {
                service.LogMessage(330, Global.GetString(GetType(), "Execution cancelled"));
            }
            else
            {
                service.LogVerboseMessage(487, Global.GetString(GetType(), "Executed: {0}", args.Result.Command));
            }
        }

		/// <summary>
		/// Returns current snippet type
		/// </summary>
		/// <returns></returns>
		public override Type SnippetType()
		{
			return typeof (ExecuteToEditorActivitySnippet);
		}

		/// <summary>
		/// Ensures that the file is not locked before the script is executed,
		/// so that saving the results does not fail later on.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		private static bool IsFileLocked(string file)
		{
			// If the file doesn't already exist, then it can't be locked
			if (!File.Exists(file))
				return false;

			try
			{
                // Opening with FileShare.None succeeds only if no other handle is open. Only
                // IOException counts as locked; other exceptions, such as access denied, propagate
                // to the caller.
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

		#region Properties

		/// <summary>
		/// Database connection description
		/// </summary>
		[PropertyOrder(1)]
		[Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Please specify connection to use with SQL script or Query Builder file.")]
		[DisplayName("Connection Description")]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [Browsable(true)]
	  public ConnectionDescription ConnectionDescription
		{
			get { return connectionDescription; }
			set
			{
				connectionDescription = value;
				// Pushes the description into the current Connection. The constructor always
				// creates one, so Connection is non-null at this point.
				Connection.Connection = connectionDescription;
			}
		}

		/// <summary>
		/// property for link file to support edc
		/// </summary>
		[PropertyOrder(2)]
		[Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Link SQL file?")]
		[DisplayName("Link SQL File")]
		[Browsable(true)]
		public bool LinkFile
		{
			get { return linkFile; }
			set { linkFile = value; }
		}

		/// <summary>
		/// SQL script name
		/// </summary>
		[PropertyOrder(3)]
		[Category("SQL Script")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Please specify SQL script or Query Builder file.")]
		[DisplayName("SQL")]
        [Editor(typeof(SelectSqlScriptEditor), typeof(UITypeEditor))]
        [Browsable(true)]
		public string SqlScript
		{
			get { return _sqlScript; }
			// LinkFile is read at the moment of assignment, so the stored path is made relative
			// only if LinkFile was already true. The order in which the two properties are set
			// therefore matters.
			set { _sqlScript = LinkFile ? ToadFile.GenerateRelativePath(value) : value; }
		}

		/// <summary>
		/// SQL script embed...
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(false)]
		public string SqlScriptEmbed
		{
			get { return _sqlScriptEmbed; }
			set { _sqlScriptEmbed = value; }
		}

		/// <summary>
		/// Editor file name that is used as output file
		/// </summary>
    [PropertyOrder(4)]
    [Category("Execute")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Please specify output editor file name.")]
		[DisplayName("Editor File")]
    [Editor(typeof (SelectFileEditor), typeof (UITypeEditor))]
		[Browsable(true)]
		public string EditorFileName
		{
			get { return _editorFileName; }
			set { _editorFileName = ToadFile.GenerateRelativePath(value); }
		}

		/// <summary>
		/// File name suffix
		/// </summary>
    [PropertyOrder(5)]
    [Category("Execute")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("Please specify file suffix. Suffix is used to generate unique name.")]
		[DisplayName("Suffix")]
    [Editor(typeof (SuffixPropertyEditor), typeof (UITypeEditor))]
		[Browsable(true)]
		public string Suffix
		{
			get { return _suffix; }
			set { _suffix = value; }
		}

	    /// <summary>
	    /// AppendResults flag
	    /// </summary>
	    [PropertyOrder(6)]
      [Category("Execute")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	    [Description("Please specify if the result set is to be added to exisitng file or save only the current result set.")]
      [DisplayName("Append Results?")]
      [Browsable(true)]
      public bool AppendResults
	    {
	      get { return _appendResults; }
	      set { _appendResults = value; }
	    }
		#endregion

		#region IBackgroundTask Members

		#region Invisible for design

		/// <summary>
		/// Description for the activity
		/// </summary>
		protected override string GetItemDescription()
		{
			// Shows only the file part of the editor file name, with no directory.
			return Name + ": " + Path.GetFileName(EditorFileName);
		}

		/// <summary>
		/// Activity icon index
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int ActivityIcon
		{
			get
			{
				return 12;
			}
		}
		#endregion

	    #region IDatabaseActivity
      /// <summary>
      /// Reference to DB connection
      /// </summary>
      [Browsable(false)]
	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public DatabaseConnectionActivity Connection
	    {
	      get { return dBConnectionActivity; }
	      set
	      {
	        // Assigning a connection also overwrites connectionDescription with that connection's
	        // description, so a later read of ConnectionDescription reflects the new connection. A
	        // null value throws here.
	        dBConnectionActivity = value; connectionDescription = dBConnectionActivity.Connection;
	      }
	    }
	    #endregion

	    /// <summary>
		/// Indicates wether background job wrapper should dispose the task on it's finish
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisposeOnFinished
		{
			get { return true; }
		}

		/// <summary>
		/// This is a visible task and you see it in the background job list
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get { return true; }
		}

		/// <summary>
		/// File name of the script
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FileName
		{
			get { return string.Empty; }
		}
		

		/// <summary>
		/// This property indicates wether the task item can be clicked
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanClicked
		{
			get { return true; }
		}

		/// <summary>
		/// User has clicked the task item in the background job list
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void TaskClicked()
		{
			// Clicking the task in the background job list cancels it.
			Cancel();
		}

		/// <summary>
		/// This property indicates wether a task can be cancelled
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCancel
		{
			get { return true; }
		}



		/// <summary>
		/// Total number of steps, zero means not steps
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TotalSteps
		{
			// Zero tells the job list that this task reports no step progress.
			get { return 0; }
		}


    /// <summary>
    /// Description for the process
    /// </summary>
    string IBackgroundTask.Description
    {
      get { return Description; }
    }

		/// <summary>
		/// This property indicates wether this task has an answer for us or not
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Processing
		{
			get { return true; }
		}


		/// <summary>
		/// Number of done steps
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FinishedSteps
		{
			get { return 0; }
		}


		/// <summary>
		/// Cancels the background task
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void Cancel()
		{
			try
			{
				// The flag is set before cancelling the connection so that the command handler
				// logs the cancellation instead of the executed command.
				cancelled = true;

				if (Connection.DatabaseConnection != null)
				{
					Connection.DatabaseConnection.Cancel();
				}

				if (process != null)
				{
					process.Dispose();
					process = null;
				}
			}
			catch
			{
				//nobody cares
			}
		}
		#endregion
	}
}
