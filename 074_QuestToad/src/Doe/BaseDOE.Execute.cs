using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Db;
using Quest.Toad.Doe.Base;
using Quest.Toad.Exceptions;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Grid;
using Quest.Toad.Grouping;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>BaseDoeForm is identical to a DialogForm, but contain extra information and events</summary>
	public partial class BaseDoeForm
	{
		private ScriptInfo executionScriptInfo;

		private System.Collections.Generic.List<Quest.Toad.Db.CommandResult> executionResults;

		private System.Exception excLastErrorShown;

		private DevExpress.XtraEditors.ProgressBarBaseControl executionProgressBar;

		#region Properties
		
		/// <summary>
		/// Gets a value indicating whether the execution is currently running
		/// </summary>
		/// <value><c>true</c> if execution is running; otherwise, <c>false</c>.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsExecuting
		{
			get
			{ 
				// Int32.MinValue in the total task count means "idle". ClearExecution restores it.
				return ExecutionAllTasksCount != Int32.MinValue; 	// HINT: See ClearExecution
			}
		}

		#region ExecutionScriptEngine and ExecutionScriptInfo
		
		/// <summary>
		/// The script engine used for the current execution.
		/// </summary>
		/// <value>The execution script engine.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected Quest.Toad.Db.ScriptEngine ExecutionScriptEngine
		{
			get { return this.executionScriptEngine; }
			set { this.executionScriptEngine = value; }
		}

		Quest.Toad.Db.ScriptEngine executionScriptEngine;

		/// <summary>
		/// The engine of the group execution page.
		/// </summary>
		/// <value>The group execution script engine.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private GroupExecuteEngine GroupExecutionScriptEngine
		{
			// Valid only when the group execution page exists.
			get { return this.groupExecutionPageControl.ExecuteEngine; }
		}

		/// <summary>
		/// The script info of the current execution.
		/// </summary>
		/// <value>The execution script info.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected ScriptInfo ExecutionScriptInfo
		{
			get { return this.executionScriptInfo; }
			set { this.executionScriptInfo = value; }
		}

		/// <summary>
		/// The results of the current execution.
		/// </summary>
		/// <value>The execution results.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected System.Collections.Generic.List<CommandResult> ExecutionResults
		{
			get { return this.executionResults; }
			set { this.executionResults = value; }
		}
		#endregion
		#region Counter properties
		/// <summary>
		/// The total number of tasks that has to be executed.
		/// </summary>
		/// <value>The execution all tasks count.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected int ExecutionAllTasksCount
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return this._nExecutionAllTasksCount;}
			[System.Diagnostics.DebuggerStepThrough()]
			private set {this._nExecutionAllTasksCount = value;}
		}
		/// <summary>
		/// All three counters start at Int32.MinValue. Execute sets completed and failed to 0
		/// before running.
		/// </summary>
		private int _nExecutionAllTasksCount = System.Int32.MinValue;

		/// <summary>
		/// The number of tasks already completed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected int ExecutionTasksCompletedCount
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return this._nExecutionTasksCompletedCount;}
			[System.Diagnostics.DebuggerStepThrough()]
			private set {this._nExecutionTasksCompletedCount = value;}
		}
		private int _nExecutionTasksCompletedCount = System.Int32.MinValue;

		/// <summary>
		/// The number of failed tasks.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected int ExecutionTasksFailedCount
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return this._nExecutionTasksFailedCount;}
			[System.Diagnostics.DebuggerStepThrough()]
			private set {this._nExecutionTasksFailedCount = value;}
		}
		private int _nExecutionTasksFailedCount = System.Int32.MinValue;
		#endregion
		#region LastErrorShown
		/// <summary>
		/// The last error shown in FormExecuteExceptionHandler.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected System.Exception LastErrorShown
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return this.excLastErrorShown;}
			[System.Diagnostics.DebuggerStepThrough()]
			private set {this.excLastErrorShown = value;}
		}
		#endregion
		#endregion
		#region methods
		/// <summary>
		/// Return the script that should be executed by this DOE.  This
		/// method must be overriden - the implementation in this class
		/// returns null.
		/// </summary>
		/// <returns></returns>
		public virtual ScriptInfo GetScript()
		{
			return null;
		}
		#region UpdateScript
		/// <summary>
		/// Regenerates the preview. DoEvents lets the "Generating" text paint, but the form may be
		/// closed or cancelled during it, hence the checks after.
		/// </summary>
		private void UpdateScript()
		{
			using (new Busy())
			{
				SimpleButton okBtn = this.buttonPanelControl.Buttons[0];
				okBtn.Enabled = false;
				showSqlPageControl.Script = Global.GetString(typeof(BaseDoeForm), "-- Generating script...");
				Application.DoEvents();
				if (this.IsDisposed == false)
				{
					this.lastScriptInfo = this.GetScript();
					if (this.IsDisposed == false && this.DialogResult != DialogResult.Cancel)
					{
						if (this.lastScriptInfo != null)
						{
							this.CheckErrors(this.lastScriptInfo);

							ScriptInfo info = this.lastScriptInfo;
							// An empty script text is replaced by an explanation. Both
							// explanations are comment-only, so the OK button ends up disabled.
							if (System.String.IsNullOrEmpty(info.ToString()))
							{
								if (this.lastScriptInfo.Errors.Count > 0)
								{
									showSqlPageControl.Script = Global.GetString(typeof(BaseDoeForm), "-- Errors encountered generating script\n-- Select items in the error list to the left");
								}
								else
								{
									showSqlPageControl.Script = Global.GetString(typeof(BaseDoeForm), "-- No changes detected");
								}
							}
							else
							{
								showSqlPageControl.Script = ScriptModifier(info).ToString();
							}
						}
						else
						{
							showSqlPageControl.Script = null;
						}
					}
				}
				// OK is enabled only when the preview holds a statement that is not a comment.
				okBtn.Enabled = !BaseDoeForm.CheckScriptEmpty(showSqlPageControl.Script);
			}
		}
		#endregion

		/// <summary>
		/// Allows modification of script just before the script is displayed or executed.
		/// </summary>
		/// <remarks>The default implementation returns the original script. Overrides can
		/// return a completely different script if they need to.</remarks>
		/// <param name="originalScript">The script that was originally generated.</param>
		/// <returns>The modified script.</returns>
		protected virtual ScriptInfo ScriptModifier(ScriptInfo originalScript)
		{
			return originalScript;
		}

		/// <summary>
		///  Check that the ScriptInfo passed doesn't contain any error (if so display them in the Error list)
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		protected bool CheckErrors(ScriptInfo info)
		{
			ImageListBoxItem[] validationList = new ImageListBoxItem[info.Errors.Count];
			for (int i = 0; i < info.Errors.Count; i++)
			{
				ScriptError err = info.Errors[i];
				// Each error becomes a list item drawn with image 199 of the shared image list.
				validationList[i] = new ImageListBoxItem(err, 199);		//199 it is a small image of a warning sign
			}
			bool isError = info.Errors.Count > 0;

			if (validationList.Length > 0)
			{ // if validationList has some failures, the error list panel is added to the bottom of the page list.
				// Each call builds a new error panel and list, replacing the panel shown before.
				this.errorList = this.FormCheckScriptHandler(validationList);
				this.errorList.Click += new System.EventHandler(this.errorList_SelectedValueChanged);
			}
			else
			{ // else the error panel is removed from the form.
				if (this.errorPanel != null)
				{
					this.errorDetailsToolTip.HideHint();
				}
				this.RemoveInfoControl();
			}
			// Returns true only when the script has no errors.
			return !isError;
		}

		private void errorList_SelectedValueChanged(object sender, System.EventArgs e)
		{
			ImageListBoxItem item = errorList.SelectedItem as ImageListBoxItem;
			ScriptError scriptError = (item == null ? null : item.Value) as ScriptError;
			if (scriptError != null)
			{
				// Each error context is offered first to SelectErrorContext handlers. Only
				// unhandled contexts are navigated by the code below.
				for (int contextIndex = 0; contextIndex < scriptError.Context.Count; contextIndex++)
				{
					ErrorContext context = scriptError.Context[contextIndex];

					SelectErrorContextArgs args = new SelectErrorContextArgs(context, scriptError);
					this.OnSelectErrorContext(this, args);
					if (!args.Handled)
					{
						DoePageControl page = args.Context.Control as DoePageControl;
						if (page != null)
						{
							this.ActivePage = page;
						}
						else
						{
                            Control control = args.Context.Control;
                            Control parent;
                            if (control.CanSelect)
							{
								control.Select();
							}
							else
							{
								parent = control.Parent;
								if (control.Parent == null)
								{
									if (control.CanFocus)
									{
										control.Focus();
									}
								}
								else
								{
									parent.SelectNextControl(control, true, true, true, false);
								}
							}

							ToadGridControl grid = control as ToadGridControl;
							DevExpress.XtraGrid.GridControl gridToControl;
							if (grid != null)
							{
								gridToControl = grid.GridControl;
							}
							else
							{
								gridToControl = control as DevExpress.XtraGrid.GridControl;
							}
							if (gridToControl != null)
							{
								DevExpress.XtraGrid.Views.Grid.GridView gridView = gridToControl.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
								if (gridView != null)
								{
									object extraContext = args.Context.ExtraContext;
									// An int context is a data source row index and is converted
									// to a grid row handle. Any other value is matched against the
									// visible row objects.
									if (extraContext is int)
									{
										int handle = gridView.GetRowHandle((int) extraContext);
										gridView.SelectRow(handle);
										gridView.FocusedRowHandle = handle;
									}
									else
									{
										for (int i = 0; i < gridView.RowCount; i += 1)
										{
											if (gridView.GetRow(gridView.GetVisibleRowHandle(i)).Equals(extraContext))
											{
												gridView.SelectRow(gridView.GetVisibleRowHandle(i));
												gridView.FocusedRowHandle = gridView.GetVisibleRowHandle(i);
												break;
											}
										}
									}
								}
							}
							else
							{
								DevExpress.XtraTreeList.TreeList tree = control as DevExpress.XtraTreeList.TreeList;
								if (tree != null)
								{
									tree.SetFocusedNode((DevExpress.XtraTreeList.Nodes.TreeListNode) args.Context.ExtraContext);
								}
								else
								{
									LivePropertyGrid propertyGrid = control as LivePropertyGrid;
									if (propertyGrid != null)
									{
										GlobalizedObject global = propertyGrid.SelectedObject as GlobalizedObject;
										if (global != null)
										{
											foreach (ImageListBoxItem otherItem in this.errorList.Items)
											{
												ScriptError otherError = otherItem.Value as ScriptError;
												// Sibling errors that point at the same property
												// grid path are marked invalid on the object as
												// well, so they all show together.
												string[] sames = SameContext(scriptError.Context, otherError.Context, propertyGrid);
												if (sames != null && sames.Length > 0)
												{
													foreach (string same in sames)
													{
														global.InvalidValue(same, new Quest.Toad.Exceptions.IgnoredException(otherError.Description), sames);
													}
												}
											}
										}
										// For a property grid, the extra context must be the
										// property name.
										propertyGrid.SelectedProperty = (string) context.ExtraContext;
									}
									else
									{
										ImageListBoxControl listControl = control as ImageListBoxControl;
										if (listControl != null)
										{
											// For an image list box, the extra context must be an
											// int item index.
											listControl.SelectedIndex = (int) args.Context.ExtraContext;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>This method displays the list of errors caused by form validation before script execution.</summary>
		/// <param name="formValidationList">the error list to be displayed in the error list control</param>
		private DevExpress.XtraEditors.ImageListBoxControl FormCheckScriptHandler(DevExpress.XtraEditors.Controls.ImageListBoxItem[] formValidationList)
		{
			this.RemoveInfoControl();
			// Image 2 is the warning sign. There is no short text, so the panel shows the icon
			// only.
			this.errorPanel = this.CreateInformationalPanel(this.largeImages.Images[2], string.Empty);

			DevExpress.XtraEditors.ImageListBoxControl errorListControl = new DevExpress.XtraEditors.ImageListBoxControl();

			errorListControl.ImageList = Quest.Toad.Util.Global.ImageList;
			errorListControl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

			errorListControl.Items.AddRange(formValidationList);
			if (errorListControl.ItemHeight == 0)
			{
				errorListControl.ItemHeight = 18;
			}
			// The list is capped at 4 rows plus 4 pixels, as in SetSelectPagePanelItem.
			errorListControl.Height = Math.Min(errorListControl.Items.Count, 4) * errorListControl.ItemHeight + 4;
			errorListControl.Width = errorPanel.Width;

			errorListControl.Location = new System.Drawing.Point(0, errorPanel.Height);

			errorListControl.ToolTipController = this.toolTip;
			errorListControl.ShowToolTips = true;
			errorListControl.SelectionMode = System.Windows.Forms.SelectionMode.One;
			errorListControl.TabStop = false;
			errorListControl.SelectedIndex = -1;
			errorListControl.BackColor = this.SelectPageList.BackColor;
			errorListControl.BorderStyle = BorderStyles.NoBorder;
			this.errorPanel.Height = this.errorPanel.Height + errorListControl.Height;
			errorListControl.Parent = errorPanel;
			this.AddToTheBottomOf(this.selectPageBorderPanel, this.errorPanel);

			string shortDescription = "Errors Detected";
			string longDescription = "Form validation failed with errors listed below";
			// Controls[0] is the icon label added first by CreateInformationalPanel.
			DevExpress.XtraEditors.LabelControl errorInfoLabel = this.errorPanel.Controls[0] as DevExpress.XtraEditors.LabelControl;
			this.FormToolTipOnInformationalPanel(errorInfoLabel, shortDescription, longDescription);
			return errorListControl;
		}

		
		/// <summary> This method handles the exception that occurred when executing the database script of the dialog. The information will be displayed on the informational panel.</summary>
		protected virtual void FormExecuteExceptionHandler(Exception exc)
		{
			//Don't show informational messages
			if (exc is InformationException)
			{
				return;
			}

			if (this.Visible && this.IsHandleCreated && this.IsDisposed == false)
			{
				// Only the first error of an execution is shown. ClearExecution resets
				// LastErrorShown so the next run can show its own.
				if (this.LastErrorShown == null)
				{
					this.LastErrorShown = exc;
					this.StopProgressBar();
					string shortDescription = exc is DatabaseException ? Global.GetString(typeof(BaseDoeForm), "Database Error") : Global.GetString(typeof(BaseDoeForm), "Exception Occurred");
					this.errorPanel = this.CreateInformationalPanel(this.largeImages.Images[0], shortDescription);

					// Clicking the error icon rethrows the exception, so it reaches the
					// application's exception handling and its full details can be opened.
					this.errorPanel.Controls[0].MouseClick += delegate(object sender, MouseEventArgs e) { throw exc; };
					this.AddToTheBottomOf(this.selectPageBorderPanel, this.errorPanel);
					string longDescription = exc.Message;
					string exceptionShortText = exc.InnerException == null ? exc.Message : exc.InnerException.Message;
					exceptionShortText = Global.GetString(typeof(BaseDoeForm), "{0} (click to open)", exceptionShortText);
					DevExpress.XtraEditors.LabelControl errorInfoLabel = this.errorPanel.Controls[0] as DevExpress.XtraEditors.LabelControl;
					this.FormToolTipOnInformationalPanel(errorInfoLabel, longDescription, exceptionShortText);
				}
			}
			else
			{
				// When the form cannot show the error, the exception goes back to the caller.
				throw exc;
			}
		}

		/// <summary> Execute script, usually generated by the script generator.</summary>
		public virtual bool Execute()
		{
			if (this.IsExecuting)
			{
				// Only one execution may run at a time. Cancel it or let it finish before
				// executing again.
				throw new InvalidOperationException(String.Format("'{0}' does not support call of Execute() while the previous script execution has not completed yet.", this.GetType().Name));
			}

			using (Busy busy = new Busy())
			{
				this.errorDetailsToolTip.HideHint();
				this.ExecutionTasksCompletedCount= this.ExecutionTasksFailedCount = 0;

				ScriptInfo info;
				// The cached script is reused only when it is being previewed and caching is on.
				// Otherwise it is generated again, which may dispose the form.
				if (this.showSqlPage && this.ActivePage == this.showSqlPageControl && this.ScriptCashing)
				{
					info = this.lastScriptInfo;
				}
				else
				{
					this.lastScriptInfo = info = this.GetScript();
					if (this.IsDisposed)
					{
						return false;
					}
				}

				bool bResult = false;
				bool result = bResult;
				if (info != null && CheckErrors(info))
				{
					string script = info.ToString();
					// Nothing runs for an empty or comment-only script, or when CheckOnExecute
					// declines.
					if (!CheckScriptEmpty(script) && CheckOnExecute(info))
					{
						if (this.IsUtility)
						{
							// A utility run counts as one task, and success means ExecuteUtility
							// reported at least one pending job.
							this.ExecutionAllTasksCount = 1;
							if (this.ExecuteUtility(info) > 0)
							{
								bResult = true;
								result = bResult;
							}
							this.ExecutionTasksCompletedCount = this.ExecutionAllTasksCount;
						}
						else
						{
							// Group execution uses no script engine. A null engine forces the
							// background path.
							this.executionScriptEngine = this.GroupExecuteEnabled ? null : this.CreateScriptEngine();

							bool bIsBackgroundExecute = this.executionScriptEngine == null || this.allowBackgroundExecute;

							this.executionScriptInfo = this.ScriptModifier(info);
							script = this.executionScriptInfo.ToString();

							this.DisableUI();

							bool bThrowExceptionOccured = false;
							try
							{
								// Pending work on the engine's connection is committed first, so
								// the script starts in a clean transaction.
								if (this.executionScriptEngine != null && this.executionScriptEngine.DbConnection != null)
								{
									this.executionScriptEngine.Connection.CommitConnection(this.executionScriptEngine.DbConnection);
								}

								if (bIsBackgroundExecute)
								{
									if (this.executionScriptEngine == null)
									{
										this.GroupExecutionScriptEngine.Status -= this.BackgroundGroupExecutionStatus;
										this.GroupExecutionScriptEngine.Status += this.BackgroundGroupExecutionStatus;
										this.GroupExecutionScriptEngine.Finished -= this.BackgroundGroupExecutionFinished;
										this.GroupExecutionScriptEngine.Finished += this.BackgroundGroupExecutionFinished;
										// The group page returns how many scripts it started. 0
										// means none, and Execute reports failure.
										this.ExecutionAllTasksCount = this.groupExecutionPageControl.BackgroundExecuteScript(script);
										if (this.ExecutionAllTasksCount > 0)
										{
											this.FormProgressBarStartHandler(Global.GetString(typeof(BaseDoeForm), "Group Executing"));
											// Progress runs in steps per script: with S steps and
											// 3 scripts, the maximum is 3*S.
											int iSteps = GroupExecuteStatusEventArgs.ScriptExecutionCommonStepsNumber;
											this.UpdateProgressBar(
												iSteps * this.ExecutionTasksCompletedCount,
												iSteps * this.ExecutionAllTasksCount
												);
										}
									}
									else
									{
										this.executionScriptEngine.CommandExecuted += this.BackgroundCommandExecuted;
										this.executionScriptEngine.ExecutionFinished += this.BackgroundExecutionFinished;
										this.executionScriptEngine.BackgroundExecuteScript(script);
										this.ExecutionAllTasksCount = 1;
									}
									bResult = this.ExecutionAllTasksCount > 0;
									if (bResult)
									{
										this.StartProgressBar();
									}
								}
								else
								{
									System.Collections.Generic.List<CommandResult> results = this.executionScriptEngine.ExecuteScript(script);
									this.ExecutionAllTasksCount = 1;
									if (!this.HandleScriptExecution(this.executionScriptEngine, this.executionScriptInfo, results))
									{
										this.ExecutionTasksFailedCount += 1;
									}
									bResult = this.ExecutionTasksFailedCount == 0;
									result = bResult;
								}
							}
							catch
							{
								bThrowExceptionOccured = true;
								this.ScriptFailed(this.executionScriptEngine);
								throw;
							}
							finally
							{
								// State is cleared on failure, on an exception or after a synchronous
								// run. If a background run started, the UI stays disabled until the
								// finished handler re-enables it.
								if (!bResult || bThrowExceptionOccured || !bIsBackgroundExecute)
								{
									this.ClearExecution();
								}
								if (bIsBackgroundExecute && !bResult || !bIsBackgroundExecute || bThrowExceptionOccured)
								{
									this.EnableUI();
								}
							}
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// This method should be override to implement utility check and utility execution
		/// </summary>
		/// <param name="info">The ScriptInfo generated by GetScript()</param>
		/// <returns>Return the number of utility jobs pending (should be 1 usually)</returns>
		protected virtual int ExecuteUtility(ScriptInfo info)
		{
			return 0;
		}

		protected virtual bool CheckOnExecute(ScriptInfo info)
		{
			return true;
		}

		/// <summary>
		///   Returns a new script engine for the connection with auto-commit turned off.
		/// </summary>
		/// <returns></returns>
		protected virtual ScriptEngine CreateScriptEngine()
		{
			// Auto-commit is off. ScriptSuccessfull commits and ScriptFailed rolls back.
			return new ScriptEngine((Connection) this.Connection, this.Connection.Db(ConnectionType.Default))
				   { AutoCommit = AutoCommitEnum.Off };
		}

		protected virtual void BackgroundGroupExecutionFinished(object sender, GroupExecuteFinishedEventArgs e)
		{
			int stepsRate = GroupExecuteStatusEventArgs.ScriptExecutionCommonStepsNumber;
			// The extra step shows the final script as begun before results are handled.
			this.UpdateProgressBar(stepsRate * this.ExecutionTasksCompletedCount + 1, stepsRate * this.ExecutionAllTasksCount);
			// A connection that fails before its databases run finishes once for all of them, and
			// each of its databases counts in the total.
			GroupExecuteConnection target = e.Target as GroupExecuteConnection;
			if (target != null && target.Databases.Count > 1)
				this.ExecutionTasksCompletedCount += target.Databases.Count - 1;
			this.executionResults = e.Results;
			this.BackgroundExecutionFinished(this.GroupExecutionScriptEngine, this.executionScriptInfo, this.executionResults);
		}

		protected virtual void BackgroundGroupExecutionStatus(object sender, GroupExecuteStatusEventArgs e)
		{
			this.IncrementProgressBar();
		}

		protected virtual void BackgroundCommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			this.UpdateProgressBar(((ScriptEngine) sender).FinishedSteps + 1, ((ScriptEngine) sender).TotalSteps);

			if (this.executionResults == null)
			{
				this.executionResults = new System.Collections.Generic.List<CommandResult>();
			}

			// Results are cloned because the engine may reuse the event's result object.
			this.executionResults.Add((CommandResult) e.Result.Clone());

			if (e.Result.Exception != null)
			{
				// The first failing command stops the rest of the script.
				e.Cancel = true;
			}
		}

		protected virtual void BackgroundExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			this.BackgroundExecutionFinished(this.executionScriptEngine, this.executionScriptInfo, this.executionResults ?? new System.Collections.Generic.List<CommandResult>());
		}

		/// <summary>Handles the result of the script engine execution with possible exceptions.</summary>
		/// <param name="engine">The script execution engine.</param>
		/// <param name="script">The script information which was used for script execution.</param>
		/// <param name="results">The script execution results.</param>
		/// <returns><c>true</c> in successful execution, <c>false</c> otherwise.</returns>
		protected virtual bool HandleScriptExecution(Quest.Toad.Db.ScriptEngine engine, ScriptInfo script, System.Collections.Generic.List<Quest.Toad.Db.CommandResult> results)
		{
			bool bRetVal =  this.HandleScriptExecution<Quest.Toad.Db.ScriptEngine>(engine, script, results);
			return bRetVal;
		}

		/// <summary>
		/// Allows translation of a command result exception.
		/// </summary>
		/// <param name="result">Represents, command result.</param>
		protected virtual void TranslateResultException(CommandResult result)
		{
		}

		/// <summary>
		/// Runs once per finished script. The last one either closes the form or re-enables the UI.
		/// </summary>
		private void BackgroundExecutionFinished<T>(T engine, ScriptInfo script, System.Collections.Generic.List<Quest.Toad.Db.CommandResult> results)
		where T : Quest.Toad.Db.IScriptExecuteEngine
		{
			// we need to remember whether we closed the dialog so that we know later whether the execution should be cleared.
			bool closed = false;
			try
			{
				// execute actions indicated by the script and its result.
				if (!this.HandleScriptExecution(engine, script, results))
				{
					this.ExecutionTasksFailedCount += 1;
				}

				// if we have completed everything and have encountered some errors, let the errors show.
				if (this.ExecutionTasksCompletedCount >= this.ExecutionAllTasksCount && this.ExecutionTasksFailedCount > 0)
				{
					this.ClearProgressBar();
				}
				// Cancellation is reported as an InformationException, which
				// FormExecuteExceptionHandler ignores.
				if (engine.IsCancelled)
				{
					throw new InformationException(Global.GetString(typeof(BaseDoeForm), "User cancellation"));
				}
				// if everything is complete and successful, close the dialog with a success message.
				if (this.ExecutionTasksCompletedCount >= this.ExecutionAllTasksCount && this.ExecutionTasksFailedCount == 0)
				{
					this.StopProgressBar();
					this.DelayNotifyAndCloseOnSuccess();
					closed = true;
				}
			}
			catch (Exception exc)
			{
				this.HandleScriptExecutionException(engine, exc);
			}
			finally
			{
				// The UI is re-enabled only after the last task or on cancel. A successful close
				// clears state in its own posted call.
				if (this.ExecutionTasksCompletedCount >= this.ExecutionAllTasksCount || engine.IsCancelled)
				{
					this.EnableUI();

					if (!closed)
					{
						this.ClearExecution();

						// switch to the Group Exec page if enabled for accessibility of any possible errors encountered. 
						if (this.GroupExecuteEnabled)
						{
							this.ActivePage = this.groupExecutionPageControl;
						}
					}
				}
			}
		}
		private bool HandleScriptExecution<T>(T engine, ScriptInfo script, System.Collections.Generic.List<Quest.Toad.Db.CommandResult> results)
		where T : Quest.Toad.Db.IScriptExecuteEngine
		{
			bool? success = null;
			try
			{
				// Stops at the first failed result. Empty results leave success unset: they count
				// as success, but nothing is committed.
				foreach (Quest.Toad.Db.CommandResult result in results)
				{
					if (result.Exception != null)
					{	// handle exceptions encountered during execution in the results.
						this.HandleScriptExecutionException(engine, result.Exception);
						success = false;
						break;
					}
					else
					{
						success = true;
					}
				}

				if (success.HasValue && success.Value)
				{
					// handle the success.
					if (engine is GroupExecuteEngine)
					{
						this.ScriptSuccessfull(engine as GroupExecuteEngine, results);
					}
					else
					{
						this.ScriptSuccessfull(engine as ScriptEngine, results);
					}
				}
			}
			finally
			{
				// the counter is advanced regardless of whether execution is cancelled,
				// so we can determine when it's the last script.
				this.ExecutionTasksCompletedCount += 1;
			}

			// notify only if we are not cancelling execution, and only once.
			if (this.ExecutionTasksCompletedCount >= this.ExecutionAllTasksCount && !engine.IsCancelled)
			{
				this.NotifyDBObjectAlert(script.NotificationInfo);
			}
			// Only an actual failure returns false.
			return !success.HasValue || success.Value;
		}
		/// <summary>
		/// Handles an exception encountered during script execution.
		/// </summary>
		/// <typeparam name="T">The type of the engine.</typeparam>
		/// <param name="engine">The engine.</param>
		/// <param name="exc">The exc.</param>
		private void HandleScriptExecutionException<T>(T engine, System.Exception exc)
		where T : Quest.Toad.Db.IScriptExecuteEngine
		{
			if (engine is GroupExecuteEngine)
			{
				this.ScriptFailed(engine as GroupExecuteEngine);
			}
			else
			{
				this.ScriptFailed(engine as ScriptEngine);
			}
			FormExecuteExceptionHandler(exc);
		}
		private void NotifyDBObjectAlert(NotificationInfoCollection notificationInfoCol)
		{
			foreach (NotificationInfo info in notificationInfoCol)
			{
				Quest.Toad.Notification.NotificationManager.DBObjectAlert(this, info.Trl, info.Activity, info.CreateStatement, info.AlterStatement, info.Data);
				if (info.ExtraTrlCount > 0)
				{
					foreach (Quest.Toad.Trl.ITrl tl in info.ExtraTrls)
					{
						Quest.Toad.Notification.NotificationManager.DBObjectAlert(this, tl, info.Activity, (System.Xml.XmlElement) null);
					}
				}
			}
		}

		/// <summary>
		/// Clears the generic execution state fields.
		/// </summary>
		protected void ClearExecution()
		{
			// Unhooks the group engine and disposes the single script engine. The counters go back
			// to MinValue, so IsExecuting becomes false.
			this.Cursor = Cursors.Default;

			if (this.groupExecutionPageControl != null && this.GroupExecutionScriptEngine != null)
			{
				this.GroupExecutionScriptEngine.Status -= this.BackgroundGroupExecutionStatus;
				this.GroupExecutionScriptEngine.Finished -= this.BackgroundGroupExecutionFinished;
			}
			if (this.executionScriptEngine != null)
			{
				this.executionScriptEngine.Dispose();
				this.executionScriptEngine = null;
			}

			this.executionScriptInfo = null;
			this.executionResults = null;
			this.LastErrorShown = null;
			this.ExecutionTasksFailedCount	
				= this.ExecutionTasksCompletedCount 
				= this.ExecutionAllTasksCount 
				= System.Int32.MinValue;	// HINT: See property IsExecuting
		}

		/// <summary>
		/// Notifies success and closes the form asynchronously.
		/// </summary>
		private void DelayNotifyAndCloseOnSuccess()
		{
			// Posted so the current handler unwinds before the success message and the close.
			Quest.Toad.Util.Global.BeginInvoke(new Action(delegate
				 {
					 this.ClearExecution();
					 if (!this.IsUtility)
					 {	// if not utility, create success indicator
						 NotifySuccess();
					 }
					 // OK is set before Close so the caller sees a successful result.
					 this.DialogResult = DialogResult.OK;
					 this.Close();
				 }
				));
		}

		protected void StartProgressBar(string ShortText)
		{
			this.FormProgressBarStartHandler(ShortText);
		}

		protected void StartProgressBar()
		{
			this.FormProgressBarStartHandler(string.Empty);
		}
		protected virtual void UpdateProgressBar(int finishedSteps, int totalSteps)
		{
			if (!this.KeepMarqueeBar)
			{
				DevExpress.XtraEditors.ProgressBarControl p = this.executionProgressBar as DevExpress.XtraEditors.ProgressBarControl;
				if (p == null)
				{
					// The first determinate update replaces the marquee bar, whose control is then
					// disposed.
					p = this.AddProgressBarOnInfoControl<DevExpress.XtraEditors.ProgressBarControl>(this.errorPanel);
					this.ClearProgressBar();
					this.executionProgressBar = p;
				}
				p.Properties.Maximum = totalSteps;
				p.Position = finishedSteps;
			}
		}
		private void ClearProgressBar()
		{
			if (this.executionProgressBar != null)
			{
				this.executionProgressBar.Dispose();
			}
		}
		protected void StopProgressBar()
		{
			this.RemoveInfoControl();
			this.executionProgressBar = null;
		}
		protected void IncrementProgressBar()
		{
			if (!this.KeepMarqueeBar)
			{
				DevExpress.XtraEditors.ProgressBarControl p = this.executionProgressBar as DevExpress.XtraEditors.ProgressBarControl;
				if (p != null)
				{
					// The position never passes the maximum: with a maximum of 10, position 10
					// stays 10.
					this.UpdateProgressBar(System.Math.Min(p.Position + 1, p.Properties.Maximum), p.Properties.Maximum);
				}
			}
		}
		private void FormProgressBarStartHandler(string message)
		{
			this.RemoveInfoControl();
			string shortDescription = string.IsNullOrEmpty(message) ? "Executing" : message;
			if (this.errorPanel != null)
			{
				this.EraseControlOnForm(this.errorPanel);
			}
			this.errorPanel = this.CreateInformationalPanel(this.largeImages.Images[3], shortDescription);
			// Execution starts with a marquee bar, which the first UpdateProgressBar call
			// replaces.
			this.executionProgressBar = this.AddProgressBarOnInfoControl<DevExpress.XtraEditors.MarqueeProgressBarControl>(this.errorPanel);
			this.AddToTheBottomOf(this.selectPageBorderPanel, this.errorPanel);
		}

		/// <summary> Called after a script is executed with no errors to perform connection commits.</summary>
		/// <param name="engine"> The engine that finished execution.</param>
		/// <param name="results"> The results of script execution.</param>
		protected virtual void ScriptSuccessfull(ScriptEngine engine, System.Collections.Generic.List<CommandResult> results)
		{
			this.ScriptSuccessfull(engine);
		}
		protected virtual void ScriptSuccessfull(GroupExecuteEngine engine, System.Collections.Generic.List<CommandResult> results)
		{
			this.ScriptSuccessfull(engine);
		}
		protected virtual void ScriptSuccessfull(ScriptEngine engine)
		{
			try
			{
				// The connection is released even if the commit throws.
				this.Connection.CommitConnection(engine.DbConnection);
			}
			finally
			{
				this.Connection.Release(engine.DbConnection);
			}
		}
		protected virtual void ScriptSuccessfull(GroupExecuteEngine engine)
		{
		}

		protected virtual void NotifySuccess()
		{
			if (this.IsCreate)
			{
				Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DatabaseObjectCreated,
														Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
														Global.ApplicationTitle,
														Global.GetString(typeof(BaseDoeForm), "{0} successfully created", this.DatabaseType));
			}
			else if (this.IsUtility)
			{
				Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DatabaseMessages,
														Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
														Global.ApplicationTitle,
														Global.GetString(typeof(BaseDoeForm), "{0} successfully performed", this.DatabaseType));
			}
			else if (this.IsTransfer)
			{
				Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DatabaseMessages,
														Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
														Global.ApplicationTitle,
														Global.GetString(typeof(BaseDoeForm), "{0} successfully transferred", this.DatabaseType));
			}
			else
			{
				Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DatabaseObjectCreated,
														Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
														Global.ApplicationTitle,
														Global.GetString(typeof(BaseDoeForm), "{0} successfully altered", this.DatabaseType));
			}
		}

		protected virtual void NotifyCancelled()
		{
			Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DatabaseObjectCreated,
																Quest.Toad.Gui.Confirmations.ConfirmationButtons.OK,
																Global.ApplicationTitle,
																Global.GetString(typeof(BaseDoeForm), "Execution cancelled"));
		}

		/// <summary> Called after a script execution failed.</summary>
		/// <param name="engine"> The engine that executed the script.</param>
		protected virtual void ScriptFailed(GroupExecuteEngine engine)
		{
		}
		protected virtual void ScriptFailed(ScriptEngine engine)
		{
			if (engine != null)
			{
				try
				{
					// The connection is released even if the rollback throws.
					this.Connection.RollbackConnection(engine.DbConnection);
				}
				finally
				{
					this.Connection.Release(engine.DbConnection);
				}
			}
		}

		/// <summary>   
		///        Regenerates the script when the properties of a registered object are updated.
		/// </summary>      
		/// <param name="sender"></param>        
		/// <param name="e"></param>         
		private void ObjectPropertiesUpdated(object sender, EventArgs e)
		{
			// The script is rebuilt only while it is being previewed. Execute builds it again when
			// needed.
			if (this.ActivePage == this.showSqlPageControl)
			{	// regenerate the SQL only if the SQL page is active.
				this.UpdateScript();
			}
		}
		#endregion
	}

}
