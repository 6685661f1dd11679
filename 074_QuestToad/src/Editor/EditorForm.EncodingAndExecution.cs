/*
 * Connects the editor's toolbar and menu commands to their actions: macro pause and cancel,
 * character encoding, tool-window toggles, and running SQL as a single statement, a whole script
 * or an explain plan. Each command method has an "Idle" or "Update" partner that the bar framework
 * calls to refresh the button's enabled, checked and shortcut state. Execution runs through one of
 * three paths: a debug-compile ScriptEngine, the group-execute control, or a normal ScriptEngine
 * from scriptManager. Each path first checks the connection, parses and posts changes, and calls
 * StartExecution last. Engine events then update the status bar, the results panel and the
 * selected database; the elapsed-time timer reads startedExecution.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using ActiproSoftware.Docking;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Actions;
using ActiproSoftware.Docking.ApplicationPages;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using ActiproSoftware.SyntaxEditor.Addons.Standard;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dynamic.Implementation;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.ScriptResults;
using Quest.Toad.VersionControl;
using Quest.Toad.VersionControl.SqlScript;
using Microsoft.Win32;
using Quest.Toad.Notification;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Animation;
using Syncfusion.XlsIO;
using System.Globalization;
using Quest.Toad.Gui.Confirmations;
using Newtonsoft.Json.Linq;
using Quest.Toad.Shortcuts;
using Quest.Toad.Debugger;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Grouping;
using Quest.Toad.Map;
using Quest.FastData;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using Quest.Toad.Trl;
using ErrorEventArgs = Syncfusion.XlsIO.ErrorEventArgs;

namespace Quest.Toad.Editor
{
    public sealed partial class EditorForm: ActionDocument, ISqlDocument, IBarPublisher, IDocumentRecovery, ISettingsEventSink, IFocusEventSink, IConnectionHintExtender, IEditControlEx, IEditControlExecute, IDocumentAutoCommit
    {
        #region Mediator
        #region MediatorMethods
        /// <summary>
        /// Enables the pause button only while a macro is recording or paused. While paused it
        /// turns the button into a check button and presses it; otherwise it releases it. Down is
        /// written only when it actually changes. The hard cast throws InvalidCastException if the
        /// item is not a BarButtonItem.
        /// </summary>
        public void MacroPauseUpdate(DevExpress.XtraBars.BarItem item)
        {
            item.Enabled = (Editor.MacroRecording.State != MacroRecordingState.Inactive);
            BarButtonItem btnItem = (BarButtonItem)item;  
            if (Editor.MacroRecording.State == MacroRecordingState.Paused)
            {
                if (btnItem.Down == false)
                {
                    btnItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
                   
                    btnItem.Down = true;
                }
            }
            else
            {
                if (btnItem.Down)
                {
                    btnItem.Down = false;

                }
            }


        }

        #endregion

        /// <summary>
        /// Cancels the macro and returns the editor to the Normal state, which updateEditorStatus
        /// shows as "Ready".
        /// </summary>
        public void MacroCancel()
        {
            Editor.MacroRecording.Cancel();
            EditorState = EditorStateEnum.Normal;
        }

        /// <summary>
        /// Cancel is available in the same states as pause: any macro state except Inactive.
        /// </summary>
        public void MacroCancelUpdate(DevExpress.XtraBars.BarItem item)
        {
            item.Enabled = (Editor.MacroRecording.State != MacroRecordingState.Inactive);
        }

        /// <summary>
        /// Each of the six CharEncoding commands passes one framework Encoding to
        /// EditorControl.SetEncoding. The matching Idle method below shows which one is current.
        /// </summary>
        public void CharEncodingDefault()
        {
            EditorControl.SetEncoding(Encoding.Default);
        }


        public void CharEncodingASCII()
        {
            EditorControl.SetEncoding(Encoding.ASCII);
        }


        public void CharEncodingUnicode()
        {
            EditorControl.SetEncoding(Encoding.Unicode);
        }


        public void CharEncodingBigEndianUnicode()
        {
            EditorControl.SetEncoding(Encoding.BigEndianUnicode);
        }


        public void CharEncodingUTF7()
        {
            EditorControl.SetEncoding(Encoding.UTF7);
        }


        public void CharEncodingUTF8()
        {
            EditorControl.SetEncoding(Encoding.UTF8);
        }


        /// <summary>
        /// The Idle handlers run when the bar refreshes. Each checks its own button against the
        /// editor's current encoding through CheckEncoding, so at most the matching buttons appear
        /// pressed.
        /// </summary>
        public void CharEncodingDefaultIdle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.Default);
        }


        public void CharEncodingASCIIIdle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.ASCII);
        }


        public void CharEncodingUnicodeIdle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.Unicode);
        }


        public void CharEncodingBigEndianUnicodeIdle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.BigEndianUnicode);
        }


        public void CharEncodingUTF7Idle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.UTF7);
        }


        public void CharEncodingUTF8Idle(DevExpress.XtraBars.BarItem item)
        {
            CheckEncoding(item, Encoding.UTF8);
        }

        /// <summary>
        /// Throws ArgumentException if the bar item is not a BarButtonItem. Otherwise it makes the
        /// item a check button, always enables it, and presses it only when EditorControl.Encoding
        /// == the given encoding.
        /// </summary>
        private void CheckEncoding(DevExpress.XtraBars.BarItem item, Encoding encoding)
        {

            BarButtonItem btn = item as BarButtonItem;
            if (btn == null)
            {
                throw new ArgumentException();	
            }
            btn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            btn.Enabled = true;
            btn.Down = (EditorControl.Encoding == encoding);
        }

        /// <summary>
        /// The three Show...Window commands flip a visibility property. The Show...Idle handlers
        /// then mirror the new value onto the button through SetShowWindowDown.
        /// </summary>
        public void ShowScriptMapWindow()
        {
            ShowScriptMap = !ShowScriptMap;
        }


        public void ShowScriptResultsWindow()
        {
            ShowEmbeddedScriptResults = !ShowEmbeddedScriptResults;
        }

        public void ShowGroupExecuteWindow()
        {
            ShowGroupExecute = !ShowGroupExecute;
        }


        public void ShowScriptMapIdle(DevExpress.XtraBars.BarItem item)
        {
            SetShowWindowDown(item, ShowScriptMap);
        }


        public void ShowScriptResultsIdle(DevExpress.XtraBars.BarItem item)
        {
            SetShowWindowDown(item, ShowEmbeddedScriptResults);

            //update the short cut key every time the diaplyed menu is about to display 
            DevExpress.XtraBars.BarShortcut[] shortCuts = toggleResultSetsShortcut.GetBarShortcut(Scope.SqlEditor);
            // If no shortcut is bound for the SQL editor scope, an empty BarShortcut is assigned.
            // This clears a stale shortcut from the menu text instead of leaving the old one.
            if (shortCuts.Length > 0)
            {
                item.ItemShortcut = shortCuts[0];
            }
            else
            {
                item.ItemShortcut = new DevExpress.XtraBars.BarShortcut();
            }
        }


        public void ShowGroupExecuteIdle(DevExpress.XtraBars.BarItem item)
        {
            SetShowWindowDown(item, ShowGroupExecute);
        }

        /// <summary>
        /// Shared by the window-toggle idle handlers. It throws ArgumentException for
        /// non-BarButtonItem items, always enables the button, and sets its pressed state to the
        /// given flag.
        /// </summary>
        private void SetShowWindowDown(DevExpress.XtraBars.BarItem item, bool down)
        {
            BarButtonItem btn = item as BarButtonItem;
            if (btn == null)
            {
                throw new ArgumentException();	
            }
            btn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            btn.Enabled = true;
            btn.Down = down;
        }
        #region IEditControl interface implementation


        /// <summary>
        /// Passes through to the SyntaxEditor inside editorControl. Most members below read
        /// document text, selection and caret through it.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.SyntaxEditor Editor { get { return editorControl.Editor; } }

        /// <summary>
        /// Gets the EditorControl
        /// </summary>
        public EditorControl EditorControl
        {
            get { return editorControl; }
        }

        /// <summary>
        /// Gets the script result control.
        /// </summary>
        /// <value>The script result control.</value>
        public ScriptResultsControl ScriptResultControl
        {
            get { return scriptResultsControl; }
        }
        #endregion
        #endregion
        #region IDocumentAutoCommit Members

        /// <summary>
        /// Are we editing a text file or a sql file?
        /// </summary>
        private string LanguageKey
        {
            // Returns an empty string when the document has no language. This lets IsSqlFile and
            // IsWebBrowserFile evaluate to false instead of dereferencing null.
            get
            {
                if (Editor.Document.Language != null)
                    return Editor.Document.Language.Key;
                else return "";
            }
        }

        private bool IsSqlFile
        {
            get
            {
                // True when the language key starts with "SQL" (case-sensitive). The length check
                // keeps Substring from throwing: an empty key or a two-character key gives false
                // before Substring runs.
                return (LanguageKey.Length >= 3) && (LanguageKey.Substring(0, 3) == "SQL");
            }
        }

        private bool IsWebBrowserFile
        {
            get
            {
                // Exact, case-sensitive match against four keys; "Html", for example, does not
                // count.
                return ((LanguageKey == "HTML") || (LanguageKey == "PHP") || (LanguageKey == "PERL") || (LanguageKey == "PYTHON"));
            }
        }
        #endregion

        /// <summary>
        /// Maps a physical file path to a localhost URL by using the IIS virtual-root entries in
        /// the local machine registry. If the key is missing or nothing matches, the path comes
        /// back unchanged.
        /// </summary>
        private static string VirtualRootPath(string path)
        {
            string result = path;
            const string virtualRootsKey = @"System\CurrentControlSet\Services\W3SVC\Parameters\Virtual Roots";
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(virtualRootsKey);
            if (rootKey == null)
                return result;
            string[] virtualRoots = rootKey.GetValueNames();

            for (int i = 0; i < virtualRoots.Length; i++)
            {
                string physicalRoot = (string)rootKey.GetValue(virtualRoots[i], "");
                // Registry values can carry extra comma-separated fields after the physical
                // folder. Only the text before the first comma is compared.
                int comma = physicalRoot.IndexOf(",");

                if (comma > -1)
                {
                    physicalRoot = physicalRoot.Substring(0, comma);
                }

                if (string.Compare(Path.GetDirectoryName(path), physicalRoot, true) == 0)
                {
                    result = "http://localhost" + virtualRoots[i] + "/" + Path.GetFileName(path);
                }
            }

            return result;
        }

        /// <summary>
        /// The getter is true only when the group-execute tool window is active, its control exists
        /// and group execution is enabled.
        /// </summary>
        private bool EditorInGroupExecuteMode
        {
            get
            {
                return (toolGroupExecute.Active &&  groupExecutionControl1 != null &&  groupExecutionControl1.GroupExecuteEnabled);
            }
            set
            {
                // The setter does nothing when the tool window is inactive or the control is null.
                // Otherwise it also refreshes the panel layout through SetPanelModeVisibility.
                if (toolGroupExecute.Active && groupExecutionControl1 != null) 
                {
                    groupExecutionControl1.GroupExecuteEnabled = value;
                    SetPanelModeVisibility();
                }
            }
        }
        /// <summary>
        /// True when group mode is on and the group control reports Idle. The null check in
        /// EditorInGroupExecuteMode runs first, so Status is never read on a null control.
        /// </summary>
        private bool GroupExecuteIdle
        {
            get { return EditorInGroupExecuteMode && groupExecutionControl1.Status == GroupExecuteStatus.Idle; }
        }
        private bool EditorHasConnection()
        {
            return (Connection != null);
        }
        private bool EditorHasText
        {
            get { return editorControl.EditorHasText(); }
        }
        private bool EditorHasSelection()
        {
            return editorControl.EditorHasSelection();
        }


        private bool EditorIsDebugging()
        {
            return EditorState == EditorStateEnum.Debugging;
        }

        /// <summary>
        /// DefaultSchema is always overwritten with selectedDatabase, but DefaultUser is only set
        /// when a user is selected, so otherwise the engine keeps its own. The results control is
        /// then pointed at the engine's connection so output lands on the right session.
        /// </summary>
        private void SetupDatabaseChange(ScriptEngine engine)
        {
            engine.DefaultSchema = selectedDatabase;

            if (!string.IsNullOrEmpty(selectedUser))
                engine.DefaultUser = selectedUser;
            if (scriptResultsControl != null)
                scriptResultsControl.SetOutputConnection(engine.Connection, engine.DbConnection);
        }

        /// <summary>
        /// When execution plans are included, AddActualExecutionPlan is tried first. Only if it
        /// returns false is the result added to the panel and remembered in commandResult. Without
        /// plans it is always added and remembered.
        /// </summary>
        private void AddCommandResult(ScriptResultsControl control, CommandResult cmdResult)
        {
            if (ActionIncludeExecutionPlans.IsChecked(this))
            {
                if (!(Connection as Connection).AddActualExecutionPlan(cmdResult, false))
                {
                    control?.AddCommandResult(cmdResult);
                    commandResult = cmdResult;
                }
            }
            else
            {
                control?.AddCommandResult(cmdResult);
                commandResult = cmdResult;
            }
        }
        /// <summary>
        /// Runs the statement at the cursor, or the selection, down one of three paths: debug
        /// compile (unless sending elsewhere), group execute, or a normal background ScriptEngine.
        /// </summary>
        private void DoExecuteSqlStatement()
        {
            // The recovery copy is written before the connection check, so the text is preserved
            // even if the user then cancels.
            Util.Global.DocumentRecoveryManager.SaveRecoveryFile(this);
            if (!CheckConnection())
            {
                return;
            }
            // Parse gets true when nothing is selected, and the singleStatement flag marks this
            // run as statement-only for the rest of the form.
            singleStatement = true;
            Parse(EditorSelectedText.Length == 0);

            // Only a document with a file name and unsaved changes is registered with the project
            // manager under the auto-save group.
            if (!string.IsNullOrEmpty(FileName))
                if (IsModified)
                    DocumentGroupMonitor.AddFileToProjectManager(FileName, Global.GetString(typeof(EditorForm), "Auto Save Queries"));

            PostChanges();
            if (ActionDebugCheck.IsChecked(this) && !executeSendTo)
            {
                // If the user declines to cancel the running script, the method returns before
                // StartExecution, so the timer baseline is not reset.
                if (!scriptManager.AskCancel(true))
                    return;
                // This dedicated connection is committed or rolled back and finally released in
                // DebugScriptEngine_CommandExecuted when the last step finishes.
                IDbConnection dbConnection = Connection.Db(ConnectionType.Default);
                ScriptEngine scriptEngine = new ScriptEngine(Connection, dbConnection);
                // A fetch setting of 0 becomes -1 for ReadRows; any other value is used as-is. For
                // example, 500 gives 500.
                if (Global.Settings.ApplyFetchToEditor)
                    scriptEngine.ReadRows = Global.Settings.InitialQueryFetch == 0 ? -1 : Global.Settings.InitialQueryFetch;
                if (!MapValidation.IsAnalystsApp() && Connection.Type == "Oracle")
                    scriptEngine.ReadRows = Global.Settings.InitialOracleFetch == 0 ? -1 : Global.Settings.InitialOracleFetch;
                // Registers the hand-built engine with scriptManager, because it was not created
                // through CreateScriptEngine.
                scriptManager.AddCustomScriptEngine(scriptEngine);
                InitScriptEngine(scriptEngine);
                // call extensibility
                NavigatorNode np = CurrentDebugNode;
                DebugClient.ExecutePreCompileSql(np == null ? null : np.Trl, (Connection)Connection, dbConnection);
                ShowEmbeddedScriptResults = true;
                ScriptResultsControl control = scriptResultsControl;
				CommandResult cmdResult = new CommandResult(Connection)
				{
                    Result = Global.GetString(typeof(EditorForm), "Begin compile with debug...")
				};
                AddCommandResult(control, cmdResult);
                // The debug handler is added in addition to the ones InitScriptEngine attached, so
                // both run for every executed command.
                scriptEngine.CommandExecuted += new ScriptEngineEventHandler(DebugScriptEngine_CommandExecuted);
                scriptEngine.BackgroundExecuteStatement(CurrentStatement);
            }
            else if (EditorInGroupExecuteMode)
            {
                // In group mode the selection wins; otherwise the parser finds the statement at
                // the caret. The group control then runs that SQL itself.
                string sql;
                if (Editor.SelectedView.Selection.Length > 0)
                {
                    sql = EditorSelectedText;
                }
                else
                {
                    Statement statement = EditorParser.StatementAtCursor(Editor, Chunk());
                    sql = statement.Text;
                } 
                groupExecutionControl1.ExecuteScript(this,sql);
            }
            else
            {
                // Returns early, without StartExecution, when no engine could be created or the
                // document is empty.
                ScriptEngine scriptEngine = scriptManager.CreateScriptEngine();
                if (scriptEngine == null || Editor.Document.Length == 0) return;
                if (!string.IsNullOrEmpty(FileName))
                {
                    // Relative paths used by the script then resolve against the saved file's
                    // folder.
                    scriptEngine.WorkingDirectory = new FileInfo(FileName).Directory;
                    scriptEngine.FileName = FileName;
                }
                if (Global.Settings.ApplyFetchToEditor)
                    scriptEngine.ReadRows = Global.Settings.InitialQueryFetch == 0 ? -1 : Global.Settings.InitialQueryFetch;

                if (MapValidation.IsAnalystsApp() && Connection.Type == "Oracle")
                    scriptEngine.ReadRows = Global.Settings.InitialOracleFetch == 0 ? -1 : Global.Settings.InitialOracleFetch;

                InitScriptEngine(scriptEngine);
                string sql;
                if (Editor.SelectedView.Selection.Length > 0)
                {
                    sql = Editor.SelectedView.SelectedText;
                    // Line records the document line where the executed text starts. It comes from
                    // the selection start or from the statement's start offset.
                    scriptEngine.Line = Editor.SelectedView.Selection.FirstDocumentPosition.Line;
                }
                else
                {
                    Statement statement = EditorParser.StatementAtCursor(Editor, Chunk());
                    sql = statement.Text;
                    scriptEngine.Line = Editor.Document.OffsetToPosition(statement.StartOffset).Line;
                }
                // Execution plans are never requested while debug compilation is checked, even if
                // the plan option is on.
                scriptEngine.IncludeExecutionPlan = ActionIncludeExecutionPlans.IsChecked(this) && !ActionDebugCheck.IsChecked(this);
                scriptEngine.Context.ExecutedFromEditor = true;  

                scriptEngine.Context.UseCLP = _useCLP;
                scriptEngine.BackgroundExecuteStatement(sql);
            }
            // Reached by all three branches unless an early return fired, so the status-bar timer
            // measures from here.
            StartExecution();
        }

        /// <summary>
        /// Returns false to abort execution. It first handles cross-connection SQL found in the
        /// editor text, passing firstExecution by reference to the check. It then warns when the
        /// document's connection differs from the global current one.
        /// </summary>
        private bool CheckConnection()
        {
            if (SqlCheck.CheckforXQuerySQL(editorControl.Editor.Text, string.Empty, ref firstExecution))
            {
                // wrong editor
                DialogResult result = ConfirmationForm.Show(Global.GetString(typeof(EditorForm), "Cross-connection queries cannot execute in a standard editor. Do you want to change into cross-connection mode?"),
                                                            new ConfIcon(MessageBoxIcon.Exclamation),
                                                            new ConfIdentifier(Confirmations.Generic),
                                                            new ConfButtons(ConfirmationButtons.YesNoCancel));

                // Yes switches this document to a heterogeneous connection and continues, No
                // continues on the existing connection, and any other answer aborts.
                if (result == DialogResult.Yes)
                    Connection = Db.Provider.GetHeterogeneousConnection();
                else if (result == DialogResult.No)
                    return true;
                else
                    return false;
            }
            // The mismatch prompt is skipped for heterogeneous connections, when there is no
            // global connection, or when both are the same object.
            if ((Connection != null) && (!Connection.Capabilities.Heterogeneous) &&
                (!ReferenceEquals(Global.CurrentConnection, Connection)) && Global.CurrentConnection != null)
            {
                string ask =
                    Global.GetString(typeof (EditorForm),
                                     "Your current connection {0} does not match the connection of this document. Are you sure you want to execute the script on the {1} connection?",
                                     Global.CurrentConnection.Name, Connection.Name);
                if (ConfirmationForm.Show(ask, new ConfIcon(MessageBoxIcon.Exclamation),
                                          new ConfIdentifier(Confirmations.ConnectionMissmatch),
                                          new ConfButtons(ConfirmationButtons.YesNo)) == DialogResult.Yes)
                    return true;
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Records the baseline that executionDuration_Tick subtracts from.
        /// </summary>
        private void StartExecution()
        {
            startedExecution = DateTime.Now;
        }

        /// <summary>
        /// Formats elapsed time for the status bar. Under an hour it shows minutes and padded
        /// seconds, such as 3 min 4 s as "3:04". Otherwise days fold into hours, so 1 day 2 h 5 min
        /// 7 s shows as "26:05:07".
        /// </summary>
        private void executionDuration_Tick(object sender, EventArgs e)
        {
            System.TimeSpan time = DateTime.Now.Subtract(startedExecution);
            StringBuilder sb = new StringBuilder();
            if (time.Hours > 0 || time.Days > 0)
            {
                sb.Append(time.Hours + time.Days*24);
                sb.Append(":");
                if (time.Minutes < 10) sb.Append("0");
                sb.Append(time.Minutes);
            }
            else
            {
                sb.Append(time.Minutes);
            }
            sb.Append(":");
            if (time.Seconds < 10) sb.Append("0");
            sb.Append(time.Seconds);
            bsiCurrentQuery.Caption = sb.ToString();
        }

        /// <summary>
        /// Finishes a debug compile after its last command. It commits or rolls back according to
        /// the command's exception, refreshes code objects and runs the post-compile hooks. It then
        /// commits or rolls back again according to both outcomes, releases the connection and
        /// posts a completion line.
        /// </summary>
        private void DebugScriptEngine_CommandExecuted(object sender, ScriptEngineEventArgs e)
        {
            // The engine raises this from its background run and the form may already be gone, so
            // no GUI work happens after disposal.
            if (!Created) return;
            ScriptEngine scriptEngine = sender as ScriptEngine;
            if (scriptEngine != null)
            {
                // Acts only on the final step: when TotalSteps is -1, or when FinishedSteps equals
                // TotalSteps minus one (for example, 2 of 3).
                if ((scriptEngine.TotalSteps == -1) || (scriptEngine.FinishedSteps == scriptEngine.TotalSteps - 1))
                {
                    IDbConnection dbConnection = scriptEngine.DbConnection;
                    if (e.Result.Exception == null)
                        scriptEngine.Connection.CommitConnection(dbConnection);
                    else
                        scriptEngine.Connection.RollbackConnection(dbConnection);
                    // Refreshes before GetCodeTrls so the hooks see the objects just compiled.
                    RefreshCodeTrls();
                    bool procError = false;
                    try
                    {
                        // With no code objects, the hook still runs once with a null object;
                        // otherwise it runs once per object.
                        ITrl[] trls = GetCodeTrls();
                        if (trls.Length == 0)
                            DebugClient.ExecutePostCompileSql(null, (Connection) Connection, dbConnection);
                        else
                            foreach (ITrl trl in trls)
                                DebugClient.ExecutePostCompileSql(trl, (Connection) Connection, dbConnection);
                    }
                    catch
                    {
                        // Any hook exception is swallowed here and only turns into the rollback
                        // below.
                        procError = true;
                    }
                    // 3.1:  we encountered some issues with committing PROC results so we are going to handle those here.
                    if (!procError && e.Result.Exception == null)
                        scriptEngine.Connection.CommitConnection(dbConnection);
                    else
                        scriptEngine.Connection.RollbackConnection(dbConnection);
                    // Returns the connection taken by Connection.Db in the debug branches of
                    // DoExecuteSqlStatement and DoExecuteSqlScript.
                    scriptEngine.Connection.Release(dbConnection);
                    ShowEmbeddedScriptResults = true;
                    ScriptResultsControl control = scriptResultsControl;
					CommandResult cmdResult = new CommandResult(Connection)
					{
						Result = Global.GetString(typeof(EditorForm), "Finished compile with debug")
					};
                    AddCommandResult(control, cmdResult);
                }
            }
        }

        /// <summary>
        /// Attached to each engine's notification click, it brings the main window forward and
        /// makes this editor the active document.
        /// </summary>
        private void FocusThisForm(object sender, EventArgs e)
        {
             ToadTaskbarNotification.FocusToad();
             Global.MainForm.ActiveDocument = this;
        }

        /// <summary>
        /// Runs the whole document. It uses the debug-compile engine when debug is checked;
        /// otherwise it uses the overload, which is where the recovery file gets saved.
        /// </summary>
        private void DoExecuteSqlScript()
        {
            if (!this.CheckConnection())
            {
                return;
            }

            // Marks a full-script run and parses the whole document, unlike the statement path.
            singleStatement = false;
            Parse();

            PostChanges();

            if (ActionDebugCheck.IsChecked(this))
            {
                if (!scriptManager.AskCancel(true))
                    return;
                IDbConnection dbConnection = Connection.Db(ConnectionType.Default);
                ScriptEngine scriptEngine = new ScriptEngine(Connection, dbConnection);
                if (Global.Settings.ApplyFetchToEditor)
                    scriptEngine.ReadRows = (Global.Settings.InitialQueryFetch == 0 ? -1 : Global.Settings.InitialQueryFetch);
                scriptManager.AddCustomScriptEngine(scriptEngine);
                InitScriptEngine(scriptEngine);
                // call extensibility
                ITrl[] trls = GetCodeTrls();
                if (trls.Length == 0)
                    DebugClient.ExecutePreCompileSql(null, (Connection) Connection, dbConnection);
                else
                {
                    foreach (ITrl trl in trls)
                        DebugClient.ExecutePreCompileSql(trl, (Connection) Connection, dbConnection);
                }
                ShowEmbeddedScriptResults = true;
                ScriptResultsControl control = scriptResultsControl;
                CommandResult cmdResult = new CommandResult(Connection)
                {
                    Result = Global.GetString(typeof(EditorForm), "Compile with debug...")
                };
                AddCommandResult(control, cmdResult);
                scriptEngine.CommandExecuted += new ScriptEngineEventHandler(DebugScriptEngine_CommandExecuted);
                // The full document text is sent as one statement to the debug engine.
                scriptEngine.BackgroundExecuteStatement(editorControl.Editor.Document.Text);
            }
            else
                DoExecuteSqlScript(editorControl.Editor.Document.Text);
        }
       
        
        /// <summary>
        /// Handles the end of any engine run started here: it posts the elapsed time to the output,
        /// applies the per-statement finish logic, and refreshes the object palette after DDL-like
        /// SQL.
        /// </summary>
        private void scriptEngine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
        {
            ((ScriptEngine)sender).Context.ExecutedFromEditor = false;

            if (!Created)// to make sure the form is exist, avoid access invalid gui
                return;

            ScriptEngine scriptEngine = sender as ScriptEngine;
            if (scriptEngine != null)
            {
                DateTime now = DateTime.Now;
                TimeSpan time= now.Subtract(scriptEngine.StartTime);
                // Invariant formatting gives hours, then zero-padded minutes, seconds and
                // milliseconds. For example, 1 h 2 min 3 s 45 ms becomes "1:02:03.045".
                string strtime = string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "{0}:{1:00}:{2:00}.{3:000}",
                                               time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
                NotificationManager.SendOutput(this,new Quest.Toad.Notification.OutputEventArgs.OutputCategory(Global.GetString(typeof(EditorForm), "Script Execution"), scriptEngine.Connection, scriptEngine.DbConnection),
                    Global.GetString(typeof(EditorForm), "Execution finished in {0}", strtime));
            }
            // Reuses the statement handler so schema sync and status updates also happen at the
            // end of a script.
            scriptEngine_StatementFinished(sender, e);
           
            if (!scriptEngine.IsCancelled)
            {
                // Upper-cases the SQL and flattens line breaks and tabs into spaces before the
                // keyword test. For example, "select *\ninto t" becomes "SELECT * INTO T", which
                // matches the SELECT…INTO case; the two words may appear anywhere.
                string sql = (scriptEngine.Context.Sql ?? "").ToUpperInvariant().Replace("\r", "").Replace("\n", " ").Replace("\t", " ");
                if (sql.Contains("CREATE TABLE") || sql.Contains("CREATE VIEW") || (sql.Contains("SELECT") && sql.Contains("INTO")))
                {
                    var objectPalette = ObjectPaletteControl.ActivePalette;
                    if (objectPalette != null)
                    {
                        objectPalette.DoRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the connection's unchunked-parser flag after each statement. When the server
        /// reports a different current schema, it makes that the selected database and resyncs the
        /// database bar.
        /// </summary>
        void scriptEngine_StatementFinished(object sender, ScriptEngineDoneArgs e)
        {
            if (!Created)
            {
                return;
            }
            ScriptEngine scriptEngine = (ScriptEngine)sender;
            scriptEngine.Connection.UseUnChunkParser = false;

            // The database only changes when both the reported schema and the current selection
            // are non-empty and they differ.
            if (!string.IsNullOrEmpty(e.CurrentSchema) && !string.IsNullOrEmpty(selectedDatabase) && e.CurrentSchema != selectedDatabase)
            {
                selectedDatabase = e.CurrentSchema;
                SynchronizeActionBarDatabases();
            }
            // The extension comparison is case-sensitive, so only ".tef" exactly marks the
            // document modified after execution.
            if (String.Compare(Path.GetExtension(FileName), ".tef") == 0)
            {
                IsModified = true;
            }
                
            ActionBarSqlID.Update();
        }


        /// <summary>
        /// Passes null as the whole params array, not as a single null argument.
        /// </summary>
        private void DoExecuteSqlScript(string sql)
        {
            DoExecuteSqlScript(sql, null);
        }

        /// <summary>
        /// Saves a recovery copy, then hands the SQL to the group control in group mode. Otherwise
        /// it configures a new engine and runs the script in the background, forwarding param to
        /// it.
        /// </summary>
        internal void DoExecuteSqlScript(string sql, params object[] param)
        {
            Util.Global.DocumentRecoveryManager.SaveRecoveryFile(this);
            if (EditorInGroupExecuteMode)
                groupExecutionControl1.ExecuteScript(this, sql);
            else
            {

                ScriptEngine scriptEngine = scriptManager.CreateScriptEngine();
                if (scriptEngine == null)
                    return;
                scriptEngine.IncludeExecutionPlan = ActionIncludeExecutionPlans.IsChecked(this) && !ActionDebugCheck.IsChecked(this);
                if (RunFromCursor)
                {
                    DocumentPosition lineStart = Editor.Document.OffsetToPosition(StatementAtCursor.StartOffset);
                    scriptEngine.ScriptStartingLine=lineStart.Line + 1; //line number is 0 based
                    if (Editor.Caret.Offset > StatementAtCursor.EndOffset)
                        scriptEngine.ScriptStartingLine = scriptEngine.ScriptStartingLine + 1;
                    RunFromCursor = false;
                }
                // With the clear-before-script setting, the results panel is shown and its
                // previous output cleared before the run.
                if (EditorSettings.Instance.ClearBeforeScript)
                {
                    ShowEmbeddedScriptResults = true;
                    ScriptResultsControl control = scriptResultsControl;
                    control.ClearScriptOutput();
                }
                PostChanges();
                if (!string.IsNullOrEmpty(FileName))
                {
                    scriptEngine.WorkingDirectory = new FileInfo(FileName).Directory;
                    scriptEngine.FileName = FileName;
                }
                if (Global.Settings.ApplyFetchToEditor)
                    scriptEngine.ReadRows = (Global.Settings.InitialQueryFetch == 0 ? -1 : Global.Settings.InitialQueryFetch);
                // Called after the file, fetch and plan settings are applied, and before the
                // Context flags and the background start.
                InitScriptEngine(scriptEngine);

                scriptEngine.Context.ExecutedFromEditor = true;

                scriptEngine.Context.UseCLP = _useCLP;
                scriptEngine.BackgroundExecuteScript(sql, param);
            }
            StartExecution();
        }
        /// <summary>
        /// Applies auto-commit, the default connection type and schema or user defaults to a new
        /// engine, and subscribes this form to its command, pre-command, finish and
        /// notification-click events.
        /// </summary>
        private void InitScriptEngine(ScriptEngine scriptEngine)
        {
            SetupScriptEngineAutoCommit(scriptEngine);
            scriptEngine.ConnectionType = ConnectionType.Default;
            scriptEngine.NotificationClickHandler += FocusThisForm;
            SetupDatabaseChange(scriptEngine);
            scriptEngine.CommandExecuted += new ScriptEngineEventHandler(scriptEngine_CommandExecuted);
            scriptEngine.PreCommandExecuted += new ScriptEngineEventHandler(scriptEngine_PreCommandExecuted);
            scriptEngine.ExecutionFinished += new ScriptEngineDoneHandler(scriptEngine_ExecutionFinished);
        }

        /// <summary>
        /// Saves a recovery copy, parses, shows the results panel and asks it to explain the parsed
        /// SQL on this connection. No connection check is made first.
        /// </summary>
        private void DoExecuteExplainPlan()
        {
            Util.Global.DocumentRecoveryManager.SaveRecoveryFile(this);
            Parse();
            ShowEmbeddedScriptResults = true;
            ScriptResultsControl control = scriptResultsControl;
            if (control != null)
            {
                control.Explain(Connection);
            }
        }

        /// <summary>
        /// Moves focus from the editor to the result grid when the results panel is visible. From
        /// anywhere else, or when the panel is hidden, it returns to the editor.
        /// </summary>
        private void toggleFocus()
        {
            if (Editor.Focused && ShowEmbeddedScriptResults)
            {
                toolResults.Activate(true);
                scriptResultsControl.FocusResultSetsGrid();
            }
            else
            {
                toolEditor.Activate(true);
                Editor.Focus();
            }
        }

        /// <summary>
        /// Toggle's the status of the Result Sets panel
        /// </summary>
        private void toggleResultSets()
        {
            if (ShowEmbeddedScriptResults)
                ShowEmbeddedScriptResults = false;
            else
                ShowEmbeddedScriptResults = true;
        }

        private void Editor_SelectionChanged(object sender, SelectionEventArgs e)
        {
            updateCaretStatus();
        }

        private void updateCaretStatus()
        {
            string displayString = Global.GetString(typeof(EditorForm), "Ln {0}\t Col {1}\t Off {2}\t Len {3}");
            bsiCaret.Caption = string.Format(displayString,
                                                  Editor.Caret.DisplayDocumentPosition.Line.ToString().PadRight(5),
                                                  Editor.Caret.DisplayDocumentPosition.Character.ToString().PadRight(5),
                                                  Editor.Caret.Offset.ToString().PadRight(5),
                                                  Editor.SelectedView.Selection.Length.ToString().PadRight(5));
        }

        /// <summary>
        /// Leaves the caption alone for SQL script version-control documents. Otherwise it shows
        /// "Read Only" or clears it.
        /// </summary>
        private void updateFileStatus()
        {
            if (DatabaseObjectTrl as SqlScriptTrl != null)
                return;

            if (ReadOnly)
                bsiFileStatus.Caption = Global.GetString(typeof(EditorForm), "Read Only");
            else
                bsiFileStatus.Caption = "";
        }

        /// <summary>
        /// States other than the four listed leave the previous caption in place.
        /// </summary>
        private void updateEditorStatus()
        {
            if (EditorState == EditorStateEnum.Normal)
                bsiEditorStatus.Caption = Global.GetString(typeof(EditorForm), "Ready");
            else if (EditorState == EditorStateEnum.Debugging)
                bsiEditorStatus.Caption = Global.GetString(typeof(EditorForm), "Debugging");
            else if (EditorState == EditorStateEnum.Recording)
                bsiEditorStatus.Caption = Global.GetString(typeof(EditorForm), "Recording");
            else if (EditorState == EditorStateEnum.Paused)
                bsiEditorStatus.Caption = Global.GetString(typeof(EditorForm), "Paused");
        }

        /// <summary>
        /// Skipped in the designer. FormIsLoading stays set during the initial status, settings and
        /// database updates, and the finally block clears it even if one of them throws.
        /// </summary>
        private void EditorForm_Load(object sender, EventArgs e)
        {
            if (!Global.InDesignMode)
            {
                FormIsLoading = true; // So status bar updates don't cause flicker
                try
                {
                    this.ExtendEditorPopup();
                    updateCaretStatus();
                    updateFileStatus();
                    updateEditorStatus();
                    this.updateSettings();
                    SynchronizeActionBarDatabases();
                }
                finally
                {
                    FormIsLoading = false;
                }
            }
            
        }

        /// <summary>
        /// Gives an empty string for an empty document, the selected text when there is a
        /// selection, and otherwise the parsed statement at the caret.
        /// </summary>
        private string CurrentStatement
        {
            get 
            {
                if (Editor.Document.Length == 0) 
                    return "";
                if (Editor.SelectedView.Selection.Length > 0)
                    return Editor.SelectedView.SelectedText;
                Statement statement = EditorParser.StatementAtCursor(Editor, Chunk());

                return statement.Text; 
            }
        }
    }
}
