/*
 * Edit, file, connection and execute commands for the SQL editor document. Clipboard, undo, find
 * and print calls go to the control picked in UpdateStatus. That is the focused child control, or
 * a proxy for it, falling back to the main editorControl. Opening a file dispatches on its
 * extension, then checks the connection, reparses and runs the shared post-save steps that saving
 * also uses. The Connection setter keeps the form, editorControl and script map in step and
 * remembers the previous connection and its connect options for CanHandle. Execution goes through
 * scriptManager, or through the group execution control in group-execute mode, and VerifySql runs
 * its own ScriptEngine that is rolled back when it finishes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.Products.SyntaxEditor;
using ActiproSoftware.UIStudio.Dock;

using DevExpress.XtraBars;

using Quest.Toad.ActionManagement;
using Quest.Toad.Debugger;
using Quest.Toad.Debugger.Trace;
using Quest.Toad.Db;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Exceptions;
using Quest.Toad.Grouping;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.QueryBuilder;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.SqlScript;
using Quest.Toad.WebBrowser;


using Debug=System.Diagnostics.Debug;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// A Connection-Aware Document that allows them to type SQL
	/// commands directly in and execute them against the current connection.
	/// </summary>
	public sealed partial class EditorForm : ActionDocument, ISqlDocument, IBarPublisher, IDocumentRecovery, ISettingsEventSink, IFocusEventSink, IConnectionHintExtender, IEditControlEx, IEditControlExecute, IDocumentAutoCommit
	{

		#region Properties

		public string SelectedDatabase
		{
			get
			{
				// A null field reads as empty. An empty field falls back to the connection's
				// LastSchema, so with schema "HR" and no explicit choice the getter returns "HR".
				// With no connection it returns the empty string.
				if (selectedDatabase == null)
				{
					return string.Empty;
				}
				if (selectedDatabase.Length == 0 && Connection != null)
				{
					return Connection.LastSchema ?? string.Empty;
				}
				return selectedDatabase;
			}
			set
			{
				// When this editor is the active document, the value goes through the toolbar
				// combo and DatabaseChange instead of the field, which is only written in the
				// inactive branch followed by a reparse.
				if (Global.MainForm.ActiveDocument == this)
				{
					ActionBarDatabases.Text = value;
					DatabaseChange();
				}
				else
				{
					selectedDatabase = value;
					Parse();
				}
			}
		}
		#endregion

		public override bool CanClose
		{
			get
			{
				// Each check runs only if the previous one still allows closing. First the
				// debug-session prompt (Yes also halts debugging), then the script manager's
				// cancel prompt, and only then is the explain plan closed.
				var canClose = base.CanClose;

				if (canClose)
				{
					if (EditorState == EditorStateEnum.Debugging)
					{
						var dialogResult = ConfirmationForm.Show(Confirmations.DebugCloseEditor, ConfirmationButtons.YesNo, SystemIcons.Question, Global.GetString(typeof(EditorForm), "Halt Debug Session"), Global.GetString(typeof(EditorForm), "The editor is in use by the current debugging session.\r\nHalt the debugging session and close the editor?"));
						canClose = (dialogResult == DialogResult.Yes);

						if (canClose)
						{
							DebugMediator.HaltDebugging();
						}
					}

					if (canClose)
						canClose = scriptManager.AskCancel(false);

					if (canClose && scriptResultsControl != null)
					{
						scriptResultsControl.CloseExplainPlan();
					}
				}

				return canClose;
			}

		}

		public string EditorText
		{
			get
			{
				return Editor.Document.Text;
			}
		}

		public string EditorSelectedText
		{
			get
			{
				return Editor.SelectedView.SelectedText;
			}
		}

		/// <summary>
		/// Inserts the designated template into the currently active editor.
		/// </summary>
		/// <param name="template"></param>
		public void InsertTemplate(string template)
		{
			editorControl.InsertTemplate(template);
			Editor.Focus();
		}

		/// <summary>
		/// inserts and expands the specified snippet
		/// </summary>
		/// <param name="shortcut"></param>
		public void InsertSnippet(string shortcut)
		{
			editorControl.InsertSnippet(shortcut);
			Editor.Focus();
		}

		public void InsertSnippet(ActiproSoftware.SyntaxEditor.CodeSnippet snippet)
		{
			Editor.IntelliPrompt.CodeSnippets.Activate(snippet);
			Editor.Focus();
		}

		public bool RunFromCursor
		{
			get
			{
				return runFromCursor;
			}

			set
			{
				runFromCursor = value;
			}
		}

		public CommandResult CommandResult
		{
			get
			{
				return commandResult;
			}
		}

		public override string ToString()
		{
			return "EditorForm " + ShortDisplayFileName;
		}

		public override void UpdateStatus()
		{
			if (IsDisposed) return;

			// Choose the target for edit commands: the found control if it implements
			// IEditControl, otherwise its proxy, otherwise editorControl; when the form itself is
			// found, editorControl is used directly.
			var control = EditControlProxy.FindEditControl(this);
			if (control != this)
			{
				editControl = control as IEditControl;
				if (control != null && editControl == null)
				{
					editControl = EditControlProxy.FindProxy(control);
				}
				if (editControl == null)
				{
					editControl = editorControl;
				}
			}
			else
			{
				editControl = editorControl;
			}
			editControl.UpdateStatus();

			CanCut = editControl.CanCut;
			CanCopy = editControl.CanCopy;
			CanPaste = editControl.CanPaste;
			CanDelete = editControl.CanDelete;
			CanUndo = editControl.CanUndo;
			CanRedo = editControl.CanRedo;
			CanFind = editControl.CanFind;
			CanSelectAll = editControl.CanSelectAll;
			// An unnamed document can always be saved; a named one only when modified. Save As
			// asks editorControl, not the focused control.
			CanSaveFile = string.IsNullOrEmpty(FileName) || IsModified;
			CanSaveFileAs = editorControl.CanSaveFileAs;
			CanPrint = editControl.CanPrint;

			// If the ScriptMapControl is focused, turn on the Refresh button.  Otherwise, set it according to what the EditorControl says.
			if (m_scriptMap.Focused)
				CanRefresh = true;
			else
				CanRefresh = editControl.CanRefresh;
		}

		public override string FileName
		{
			get
			{
				// Before editorControl exists the name reads as null and assignments are dropped.
				if (editorControl == null) return null;
				return editorControl.FileName;
			}
			set
			{
				if (editorControl != null)
				{
					editorControl.FileName = value;
				}
			}
		}

		public override bool IsModified
		{
			get
			{
				// Group-execution changes count only while the group execute tool is active.
				return editorControl.IsModified || (toolGroupExecute.Active && groupExecutionControl1 != null && groupExecutionControl1.IsModified);
			}
			set
			{
				editorControl.IsModified = value;

				if (toolGroupExecute.Active && groupExecutionControl1 != null)
				{
					groupExecutionControl1.IsModified = value;
				}
			}
		}

		private void Document_TextChanged(object sender, ActiproSoftware.SyntaxEditor.DocumentModificationEventArgs e)
		{
			// Any document modification marks the text as changed for debugging; only the
			// IsDebugModified setter clears it.
			isDebugModified = true;
		}

		public bool IsDebugModified
		{
			get
			{
				return isDebugModified;
			}

			set
			{
				isDebugModified = value;
			}
		}

		public override void DoCut()
		{
			if (editControl != null)
			{
				editControl.DoCut();
			}
		}

		public override void DoCopy()
		{
			if (editControl != null)
			{
				editControl.DoCopy();
			}
		}

		public override void DoPaste()
		{
			if (editControl != null)
			{
				editControl.DoPaste();
			}
		}

		public override void DoDelete()
		{
			if (editControl != null)
			{
				editControl.DoDelete();
			}
		}

		#region High Performance Mode
		public bool HighPerformanceMode
		{
			get { return EditorControl.HighPerformanceMode; }
			set { 
					EditorControl.HighPerformanceMode = value;
					SetPanelModeVisibility();
			}
		}

		private void SetPanelModeVisibility()
		{
			// The mode panel shows if any of trace, group execute, high performance or
			// heterogeneous mode applies.
			panelMode.Visible = traceTrl != null || EditorInGroupExecuteMode || HighPerformanceMode || Heterogeneous;
		}
		#endregion

		// This opens the file in the editor.
		public override void DoFileOpen(string file)
		{
			// Since this method is the method used when files are openned via normal means, check to see if we should use high performance mode
			if (EditorSettings.Instance.UseHighPerformanceMode)
			{
				HighPerformanceMode = (EditorControl.FileSize(file) > EditorSettings.Instance.LargeFileSize);
			}

			var extension = Path.GetExtension(file).ToUpper();
			// Query files are handled wholly by OpenMicrosoftQueryFile and skip the connection
			// poll, parse and post-save steps below.
			if (extension == ".DQY")
			{
				OpenMicrosoftQueryFile(file);
				return;
			}

			if (extension == ".TEF")
			{
				ToadEditorFormat.OpenFile(file, this);
			}
			else if (extension == ".TSM")
			{
				editorControl.LoadString(SqlBuilder.ExtractSqlFromTsmFile(file));
			}
			else
			{
				// The NonSqlModeEnabled setter also assigns null to Connection whatever the value,
				// for XML and for every other extension in this branch.
				NonSqlModeEnabled = extension == ".XML";
				editorControl.DoFileOpen(file);
			}

			// Connection may have been closed and not handled, we need to make sure things are cleaned up.
			var connected = false;
			// A poll that throws is reported and treated as disconnected; a disconnected
			// connection is then cleared through ConnectionClosedHandler.
			var connection = (Connection)Connection;
			if (connection != null)
			{
				try
				{
					connected = connection.Poll(true, false);
				}
				catch (DatabaseException dbex)
				{
					NotificationManager.PreProcessException(dbex);
				}
				if (!connected)
				{
					ConnectionClosedHandler(this, new ConnectionEventArgs(connection));
				}
			}

			updateFileStatus();
			Parse();

			postSaveProcessing();
		}

		private void OpenMicrosoftQueryFile(string file)
		{
			// The file is read as four lines: a signature that must be "XLODBC", a version that
			// must be "1", a non-empty server and a non-empty query. Only the first query line is
			// loaded, and the server line is only checked.
			string server;

            string buffer;
            string odbc;
			string query;

			try
			{
				TextReader stream = new StreamReader(file);

				buffer = stream.ReadLine();
				odbc = stream.ReadLine();
				server = stream.ReadLine();
				query = stream.ReadLine();
				stream.Close();
			}
			catch (Exception ex)
			{
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error,
					Global.GetString(typeof(EditorForm), "Error: Database Query File"),
					Global.GetString(typeof(EditorForm), "An error ocurred opening the file \"{0}\":\r\n\r\n{1}\r\n\r\nIt cannot be opened", Path.GetFileName(file), ex.Message));
				return;
			}

			if (buffer != @"XLODBC" || odbc != @"1" ||
				server == null || server.Length == 0 ||
				query == null || query.Length == 0)
			{
				// if not a valid, expected query file, don't do anything
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning,
											Global.GetString(typeof(EditorForm), "Invalid Database Query File"),
											Global.GetString(typeof(EditorForm), "The file {0} is not a valid Microsoft Database Query file and will not be opened", Path.GetFileName(file)));
				return;
			}

			if (EditorSettings.Instance.UseHighPerformanceMode)
			{
				// The size test here compares the query's character count with LargeFileSize.
				HighPerformanceMode = (query.Length > EditorSettings.Instance.LargeFileSize);
			}

			editorControl.LoadString(query);
		}

		public override void DoFileSave(string file)
		{
			// A read-only target goes to the main form's Save As instead. A document tied to a
			// SqlScriptTrl is saved the same way but also raises a Saved notification for its
			// database object.
			if (EditorControl.FileIsReadOnly(file))
			{
				Global.MainForm.SaveFileAs(Global.MainForm.CurrentEditControl);
				return;
			}
			if (DatabaseObjectTrl is SqlScriptTrl)
			{
				DoFileSaveAs(file);

				//Alert the activity mediator that this object has been saved
				Quest.Toad.Notification.NotificationManager.DBObjectAlert(this, databaseObjectTrl, Notification.ObjectActivity.Saved);

				return;
			}
			DoFileSaveAs(file);
		}

		// This saves the current file.
		public override void DoFileSaveAs(string file)
		{
			try
			{
				// The extension test ignores case, so ".TEF" and ".tef" both use ToadEditorFormat.
				if (String.Compare(Path.GetExtension(file), ".tef", true) == 0)
				{
					ToadEditorFormat.SaveFile(file, this, true);
				}
				else
				{
					editorControl.DoFileSaveAs(file);
				}
				// The modified flag and recovery file are cleared only after the write succeeded.
				IsModified = false;
				Global.DocumentRecoveryManager.DeleteRecoveryFile(this);
			}
			catch (UnauthorizedAccessException ex)
			{
				ConfirmationForm.Show(ConfirmationButtons.OK,
					SystemIcons.Error,
					Global.GetString(typeof(EditorForm), "Access Denied"),
					ex.Message);

				// After showing the error, IgnoredException is thrown so the caller stops and the
				// parse, post-save and project manager steps below are skipped.
				throw new IgnoredException();
			}
			Parse();

			postSaveProcessing();

			updateFileStatus();

			// Add this file to the project manager.
			DocumentGroupMonitor.AddFileToProjectManager(file, Global.GetString(typeof(EditorForm), "Auto Save Queries"));
		}

		// this is used on regular file open as well as save operations.
		private void postSaveProcessing()
		{
			// Documents bound to a SqlScriptTrl return here and skip the caption and command
			// result updates.
			if (DatabaseObjectTrl is SqlScriptTrl)
			{
				return;
			}
			// A database script that now has a file name is detached from its database object and
			// reparsed as a plain file.
			if (DatabaseScript && FileName.Length > 0)
			{
				DatabaseScript = false;
				DatabaseObjectTrl = null;
				DocumentContext = "";
				Parse();
			}

			Global.MainForm.UpdateEditControlCaption(this);

			if (commandResult != null)
			{
				// Keeps the command result's file name in step with the renamed or reopened file.
				commandResult.FileName = FileName;
			}
		}

		// This undoes the last operation.
		public override void DoUndo()
		{
			if (editControl != null)
			{
				editControl.DoUndo();
			}
		}

		// This redoes the last undo.
		public override void DoRedo()
		{
			if (editControl != null)
			{
				editControl.DoRedo();
			}
		}

		public override void DoFind()
		{
			if (editControl != null)
			{
				editControl.DoFind();
			}
		}

		public override void DoFindNext()
		{
			if (editControl != null)
			{
				editControl.DoFindNext();
			}
		}

		public override void DoRefresh()
		{
			// If the scriptmap has focus, do a parse on it.  Otherwise, let the EditorControl handle it as it sees fit.
			if (m_scriptMap.Focused)
					Parse();
			else
			{
				if (editControl != null)
				{
					editControl.DoRefresh();
				}
			}
		}

		// This selects all the text.
		public override void DoSelectAll()
		{
			if (editControl != null)
			{
				editControl.DoSelectAll();
			}
		}

		// This does the printing.
		public override void DoPrint(bool prompt)
		{
			// editControl is null until UpdateStatus has run, so printing falls back to
			// editorControl.
			if (editControl != null)
			{
				editControl.DoPrint(prompt);
			}
			else
			{
				editorControl.DoPrint(prompt);
			}
		}

		// Prints a print preview document for the document's contents.
		public override void DoPrintPreview()
		{
			if (editControl != null)
			{
				editControl.DoPrintPreview();
			}
			else
			{
				editorControl.DoPrintPreview();
			}
		}

		public override System.Drawing.Printing.PrintDocument GetPrintDocument()
		{
			if (editControl != null)
			{
				return editControl.GetPrintDocument();
			}
			else
			{
				return editorControl.GetPrintDocument();
			}
		}

		public string AutoRecoveryFileName
		{
			get
			{
				return autoRecoveryFileName;
			}
			set
			{
				autoRecoveryFileName = value;
			}
		}

		public void SaveAutoRecoveryFile(string file)
		{
			editorControl.SaveAutoRecoveryFile(file);
		}

		public void LoadAutoRecoveryFile(string file)
		{
			editorControl.LoadAutoRecoveryFile(file);
			// Only loading records the recovery file name; saving one does not.
			this.autoRecoveryFileName = file;
		}

		public override void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
			// In group execute mode only the remembered previous connection is forgotten.
			// Otherwise the form reacts only when its own connection closed.
			if (EditorInGroupExecuteMode)
			{
				if (e.Connection == lastConnection)
				{
					lastConnection = null;
				}
			}
			else
			{
				if (Connection == e.Connection)
				{
					Connection = null;
					base.ConnectionClosedHandler(sender, e);
				}
			}
		}

		public override void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			if (!EditorInGroupExecuteMode)
			{
				base.ConnectionChangedHandler(sender, e);
				// When the form has no connection and accepts the new one, only editorControl and
				// the results control adopt it. The Connection setter is bypassed, so
				// lastConnection and the script map stay as they were.
				if (Connection == null && CanHandle(e.Connection))
				{
					editorControl.Connection = e.Connection;
					if (scriptResultsControl != null)
					{
						scriptResultsControl.UpdateConnection(e.Connection);
					}
					RefreshCodeTrls();
				}
			}
		}

		#region Heterogeneous Persistent Property

		public bool NonSqlModeEnabled
		{
			get
			{
				return m_nonSqlModeEnabled;
			}

			set
			{
				// If the value has changed, set it
				if (m_nonSqlModeEnabled != value)
				{
					// Connection is cleared and the group execute and embedded results views are
					// hidden even when the value is unchanged.
					m_nonSqlModeEnabled = value;
				}

				// Clear the connection
				Connection = null;

				// Reset Sql* toolbar.
				ShowGroupExecute = false;
				ShowEmbeddedScriptResults = false;
			}
		}

		#endregion

		private IConnection GetLastConnection()
		{
			if (!NonSqlModeEnabled)
			{
				// Returns the previous connection, else the global current one; in non-SQL mode it
				// returns null.
				return lastConnection ?? Global.CurrentConnection;
			}

			return null;
		}

		public override Quest.Toad.Db.IConnection Connection
		{
			get { return base.Connection; }
			set
			{
				// Assignments are ignored while disposing. In non-SQL mode every holder is set to
				// null whatever value is passed. Otherwise the old connection is kept in
				// lastConnection before it is replaced.
				if (!IsDisposing && !IsDisposed)
				{
					if (NonSqlModeEnabled)
					{
						lastConnection = null;
						base.Connection = null;
						editorControl.Connection = null;
						m_scriptMap.Connection = null;
					}
					else
					{
						lastConnection = base.Connection;
						base.Connection = value;
						editorControl.Connection = Connection;
						m_scriptMap.Connection = value;
					}

					if (value != null)
					{
						// Connect options are remembered from any non-null value and are not
						// cleared by a null assignment, so CanHandle can still match a reconnect.
						lastConnectMediator = value.ConnectOptions;
					}

					SetPanelModeVisibility();
				}
			}
		}

		public override bool CanHandle(IConnection connection)
		{
			// Accepts a null connection, any connection once editorControl has one, or, when the
			// form has none, any connection whose options match the remembered ones. With no
			// options remembered, any connection is accepted.
			return connection == null || editorControl.Connection != null || (Connection == null && (lastConnectMediator == null || connection.ConnectOptions.IsEqual(lastConnectMediator)));
		}

		//Check if the currently selected connection is the same as this EditorForm in terms of the UI menu items, ie, not heterogeneous
		public override bool CanHandleUI(IConnection connection)
		{
			//for now, make sure heterogeneous connections don't have the debug menu toolbar. (Because this replaces the existing toolbar)
			if (Heterogeneous) return false;
			return true;
		}

		public void MakeUppercase()
		{
			Editor.SelectedView.RaiseEditCommand(new Commands.ChangeCaseCommand(CharacterCasing.Upper));
		}

		public void MakeLowercase()
		{
			Editor.SelectedView.RaiseEditCommand(new Commands.ChangeCaseCommand(CharacterCasing.Lower));
		}

		public void CommentLines()
		{
			Editor.SelectedView.RaiseEditCommand(new Commands.CommentLinesCommand());
		}

		public void UncommentLines()
		{
			Editor.SelectedView.RaiseEditCommand(new Commands.UncommentLinesCommand());
		}

		public void CycleClipboardRing()
		{
			editorControl.DoCycleClipboardRing();
		}

		public void CycleClipboardRingReverse()
		{
			editorControl.DoCycleClipboardRingReverse();
		}

		public static void CycleClipboardRingUpdate(BarItem item)
		{
			// The cycle commands are enabled only when the clipboard ring holds entries.
			item.Enabled = (ClipboardRing.ClipboardRing.Count > 0);
		}

		public void CancelRunningQuery()
		{
			if (EditorInGroupExecuteMode)
			{
				groupExecutionControl1.Cancel();
			}
			else
			{
				scriptManager.Cancel();
			}
		}

		public void CancelRunningQueryUpdate(BarItem item)
		{
			if (EditorInGroupExecuteMode)
			{
				item.Enabled = !GroupExecuteIdle;
			}
			else
			{
				// This update also drives the progress timer: a running script with the timer off
				// starts execution tracking. The timer and the item then follow IsAlive, and the
				// current-query caption is cleared once it stops.
				if (scriptManager.IsAlive && !timer1.Enabled)
				{
					StartExecution();
				}

				timer1.Enabled = item.Enabled = scriptManager.IsAlive;

				// in case it didn't update at least one more tick after the scriptmanager finished.
				if (!timer1.Enabled)
				{
					bsiCurrentQuery.Caption = null;
				}
			}
		}

		public void SendToAutomationDelegate(BarItem item)
		{
			item.Enabled = executeEnabled();
		}

		public void SendSqlToAutomationTour()
		{
			ActionEntry entry = ActionManager.GetActionByName("Automation.SendSqlToAutomationTour");
			// Runs only when the automation action exists and is licensed; BeginSql is found by
			// reflection as a static method taking a string and an IConnection.
			if (entry != null && !entry.NotLicensed)
			{
                Type t = entry.Invoker.ActionType;
                MethodInfo m = t.GetMethod("BeginSql",
                                            BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.ExactBinding,
                                            null,
                                            new Type[] { typeof(string), typeof(IConnection) }, null);

			    String work = EditorText;
                // A selection is sent as is. Otherwise, with a connection, each chunk that is not
                // a terminator overwrites work, so the last statement's trimmed text is sent.
                // Without a connection the whole text is sent.
                if (EditorSelectedText.Length > 0)
                    work = EditorSelectedText;
                else if (Connection != null)
                {
                    foreach (IParserChunk chunk in ((Connection)Connection).Parser.Chunks(work))
                    {
                        switch (chunk.ChunkType)
                        {
                            case Quest.QP5.ChunkTypes.SingleSemicolon:
                            case Quest.QP5.ChunkTypes.DoubleSemicolons:
                            case Quest.QP5.ChunkTypes.ForwardSlashOnOneLine:
                            case Quest.QP5.ChunkTypes.DblSingleSemicolons:
                                break;
                            default:
                                {
                                    work = chunk.Text.Trim();
                                    break;
                                }
                        }
                    }
                }

                m.Invoke(null, new object[] {work, Connection});
			}
		}

		public void ExecuteSqlStatement()
		{
			if (IsSqlFile)
			{
				// SQL files need a connection or group execute mode. Web browser files are saved
				// first and opened in the browser only if the save succeeded.
				if (!EditorHasConnection() && !EditorInGroupExecuteMode) return;
				SetSmartItem("SmartSqlStatement");

				DoExecuteSqlStatement();

				toolResults.Activate(false);
			}
			else
			{
				if (IsWebBrowserFile && ForceSave())
				{
					Toad.WebBrowser.BrowserForm.Open(VirtualRootPath(FileName));
				}
			}
		}

		public void ExecutePassThrough()
		{
			// The unchunk flag is set before the script path runs. The smart item is recorded
			// afterwards, replacing the SmartSqlScript item that ExecuteSqlScript sets, even if
			// that call returned early.
			if (Connection != null)
				Connection.UseUnChunkParser = true;
			ExecuteSqlScript();
			this.SetSmartItem("SmartPassThrough");
		}

		public void CheckSyntax()
		{
			// A message appears only when the parse succeeds.
			if (Parse(true, true))
			{
				ConfirmationForm.Show(Confirmations.SyntaxCheckSuccessful, SystemIcons.Information, Global.GetString(typeof(EditorForm), "Syntax Check"), Global.GetString(typeof(EditorForm), "Syntax check completed successfully"));
			}
		}

		/// <summary>
		/// Execute the current statement without reading rows and roll it back, to validate that
		/// the syntax of the statement is correct.
		/// </summary>
		public void VerifySql()
		{
			if (Connection != null)
			{
				// Builds a separate engine on a script-type database connection with autocommit
				// off, zero rows read and no background adapter, running only CurrentStatement.
				// Nothing happens without a connection.
				var engine = new ScriptEngine(Connection, Connection.Db(ConnectionType.Script));
				engine.AutoCommit = AutoCommitEnum.Off;
				engine.DefaultSchema = this.SelectedDatabase;
				engine.ReadRows = 0;
				engine.ForceNoBackgroundAdapter = true;
				engine.PreCommandExecuted += this.engine_PreCommandExecuted;
				engine.CommandExecuted += this.engine_CommandExecuted;
				engine.ExecutionFinished += this.engine_ExecutionFinished;
				engine.BackgroundExecuteScript(CurrentStatement);
			}
		}

		private void engine_PreCommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			var result = e.Result;
			var adapter = result.Adapter as ToadDataAdapter;
			if( adapter != null ) {
				// Sets the post-processed data to null so the verification keeps no rows.
				adapter.PrePostProcess += (object s, ToadDataAdapter.PrePostProcessArgs args) => {
					// don't do anything.
					args.Data = null;
				};
			}
		}

		private void engine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			// Rolls back and releases the engine's own database connection, so verified statements
			// leave no changes.
			Connection.RollbackConnection(((ScriptEngine)sender).DbConnection);
			Connection.Release(((ScriptEngine)sender).DbConnection);
		}

		private void engine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			// if the result is a FastTable, we will get heinous memory leaks.
			if (e.Result.Result is FastData.FastTable)
			{
				// FastTable results are replaced by a success message, and the results control is
				// created on first use.
				e.Result.Result = ScriptEngine.SuccessMessage();
			}
			if (scriptResultsControl == null)
			{
				CreateScriptResultControl();
			}
			AddCommandResult(scriptResultsControl, e.Result);
		}

		private bool ForceSave()
		{
			// A never-saved file opens the main form's save flow and succeeds only if it ends
			// named and unmodified. A modified named file is saved directly and reports success
			// unless the save throws. An unmodified file needs nothing.
			if (IsModified || FileName.Length == 0)
			{
				// Never been saved... deal with it.
				if (FileName.Length == 0)
				{
					Global.MainForm.SaveFile(this);
					return (!IsModified && FileName.Length > 0);
				}
				DoFileSave(FileName);
				return true;
			}
			return true;
		}

		public void ExecuteSqlStatementUpdate(BarItem item)
		{
			// The item is also disabled while the script map has focus.
			item.Enabled = executeEnabled() && !m_scriptMap.Focused;
		}

		private bool executeEnabled()
		{
			return this.IsWebBrowserFile || (IsSqlFile && EditorHasText && !EditorIsDebugging() && (EditorHasConnection() || GroupExecuteIdle));
		}

		// This executes the script.
		public void ExecuteSqlScript()
		{
			// Nothing runs without a connection or group execute mode, or while code completion is
			// showing. A selection runs as a single statement instead of the whole script.
			if ((!EditorHasConnection() && !EditorInGroupExecuteMode) || editorControl.ShowingCodeComplation)
				return;
			SetSmartItem("SmartSqlScript");
			if (Editor.SelectedView.Selection.Length > 0)
			{
				DoExecuteSqlStatement();
			}
			else
			{
				DoExecuteSqlScript();
			}
			toolResults.Activate(false);
		}

		public void ExecuteSqlScriptUpdate(BarItem item)
		{
			if (item == null)
			{
				return;
			}
			item.Enabled = IsSqlFile && EditorHasText && !EditorIsDebugging() && (EditorHasConnection() || GroupExecuteIdle);
		}

		public void UseCLP()
		{
			// Toggles the flag that UseCLPUpdate shows as the item's pressed state.
			_useCLP = !_useCLP;
		}
		public void UseCLPUpdate(BarItem item)
		{
			var barItem = (ActionControlItem)item;
			barItem.Down = _useCLP;
			item.Enabled = IsSqlFile && EditorHasText && !EditorIsDebugging() && (EditorHasConnection() || GroupExecuteIdle);
		}

		public void ExecuteScriptExternal()
		{
			if (Connection.ExternalExecutionCommand.Length > 0)
			{
				bool canContinue = true;

				// A modified script is run only if the user agrees to save and the save succeeds;
				// declining cancels the run.
				if (IsModified)
				{
					canContinue = false;
					if (ConfirmationForm.Show(Confirmations.SaveExecuteScriptExternal, ConfirmationButtons.YesNo, SystemIcons.Question, Global.GetString(typeof(EditorForm), "Execute in {0}", Connection.ExternalExecutionCaption), Global.GetString(typeof(EditorForm), "Save script and run in {0}?", Connection.ExternalExecutionCaption)) == DialogResult.Yes)
					{
						canContinue = ForceSave();
					}
				}

				if (canContinue)
				{
					SetSmartItem("SmartScriptSqlPlus");
					// System variables are replaced first, then {0} becomes the file name; for
					// example parameters "@{0}" with file C:\a.sql give "@C:\a.sql".
					string parameters = EditorControl.ReplaceSystemVars(Connection.ExternalExecutionCommandParameters, Connection);

					try
					{
						Process.Start(Connection.ExternalExecutionCommand, string.Format(parameters, FileName));
					}
					catch
					{
						// Any failure to start the process shows this one generic message.
						ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(EditorForm), "Error executing external command.\nPlease check the command and make sure it is valid"));
					}
				}
			}
		}

		public void ExecuteSmart()
		{
			BarItem item = ActualSmartExecutionItem();
			// Clicks whichever smart execution item is current, if there is one.
			if (item != null) item.PerformClick();
		}
	}
}
