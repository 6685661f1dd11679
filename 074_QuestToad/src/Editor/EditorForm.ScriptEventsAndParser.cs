/*
 * Reacts to script-engine callbacks for an SQL editor document: each command result goes into an
 * embedded results panel, errors ask the user whether to stop or continue and move the caret to
 * the failing spot, and optional send-to reporting waits until the data adapter is done. It also
 * builds the editor's context menu, where the object-actions submenu is filled from a worker
 * thread and handed back through Global.BeginInvoke, and it shows or hides the tool windows. Parse
 * turns the document text into navigatorList, whose nodes drive span indicators and the document
 * context. CurrentDebugTrl and CurrentDebugNode search that same list by caret offset, so they
 * reflect the most recent Parse. scriptResultsControl is created lazily by
 * CreateScriptResultControl, and several handlers read it directly.
 */
namespace Quest.Toad.Editor
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing;
    
    using DevExpress.XtraBars;
    
    using ActiproSoftware.UIStudio;
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.Bars;
    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Cookbook;

    using Quest.FastData;
    using Quest.QP5;
    using Quest.Toad;
    using Quest.Toad.Gui;
    using Quest.Toad.Exceptions;
    using Quest.Toad.Parser;
    using Quest.Toad.Settings;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Util;
    using Quest.Toad.Analyst;
    using Quest.Toad.Debugger;
    using Quest.Toad.Debugger.Trace;
    using Quest.Toad.Trl;
    using Quest.Toad.Db;
    using Quest.Toad.Editor.Parsers;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.Editor.Indicators;
    using Quest.Toad.Notification;
    using Quest.Toad.ScriptResults;
    using Quest.Toad.Plugin;
    using Quest.Toad.DocumentRecovery;
    using Quest.Toad.Map;
    using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
    
    public sealed partial class EditorForm : ActionDocument, ISqlDocument, IBarPublisher, IDocumentRecovery, ISettingsEventSink, IFocusEventSink, IConnectionHintExtender, IEditControlEx
                                   , IEditControlExecute, IDocumentAutoCommit
    {
        #region Init

        /// <summary>
        /// Sends pending edits to a results control. The embedded control comes first. If it hasn't
        /// been created yet but its tool window is active, nothing is posted. Otherwise the main
        /// form is asked for a ScriptResultsControl tool window.
        /// </summary>
        private void PostChanges()
        {
            ScriptResultsControl ctrl = scriptResultsControl;
            if (ctrl == null)
            {
                if (toolResults.Active)
                {
                    return;
                }
                ctrl = (ScriptResultsControl)Global.MainForm.GetToolWin(typeof(ScriptResultsControl), true);
            }

            if (ctrl != null)
            {
                ctrl.PostChanges();
            }
        }

        /// <summary>
        /// Runs for each command result before the regular handler, and is ignored until the form
        /// is created. It returns early when execution plans are included and the connection's
        /// AddActualExecutionPlan accepts the result.
        /// </summary>
        private void scriptEngine_PreCommandExecuted(object sender, ScriptEngineEventArgs e)
        {
            if (!Created) return;

            if (ActionIncludeExecutionPlans.IsChecked(this) && (Connection as Connection).AddActualExecutionPlan(e.Result, true))
            {
                return;
            }

            CommandResult cr = e.Result;
            
            // Setting this property to true creates the embedded results control if needed, so
            // mcrc read just below is set.
            ShowEmbeddedScriptResults = true;

            ScriptResultsControl mcrc = scriptResultsControl;
            if (cr.Result is FastTable)
            {
                // An adapter is built from the command only when the result carries none; an
                // existing adapter is kept.
                if (cr.Adapter == null)
                {
                    cr.Adapter = (IFastDataAdapter)(Connection as Connection).Adapter(cr.Command);
                }
                mcrc.PrePostCommandResult(cr);
            }
        }

        /// <summary>
        /// Handles one finished command and lets exceptions escape; scriptEngine_CommandExecuted
        /// wraps it. e.Cancel is set whenever execution should not go on past this error.
        /// </summary>
        internal void scriptEngine_CommandExecutedUnhandled(object sender, ScriptEngineEventArgs e)
        {
            if (!Created) return;
            CommandResult cr = e.Result;
            ScriptEngine se = sender as ScriptEngine;

            FastTable t = cr.Result as FastTable;
            // Logs the table shape and duration; 3 columns, 10 rows and 0.25 seconds give
            // "3x10-0.25".
            if (t != null) ActionInvoker.AppendLogEntry("EditorForm.ReceivedResult", String.Format("{0}x{1}-{2}", t.Columns.Count, t.Rows.Count, cr.ExecutionDuration.TotalSeconds));
            ShowEmbeddedScriptResults = true;
            ScriptResultsControl mcrc = scriptResultsControl;
            if (t != null && cr.Adapter == null)
            {
                cr.Adapter = (IFastDataAdapter)(Connection as Connection).Adapter(cr.Command);
            }
            // The error path is taken only for exceptions that aren't InformationException, and
            // only when the connection's UseUnChunkParser is off.
            if (cr.Exception != null && !(cr.Exception is InformationException) && !cr.Connection.UseUnChunkParser)
            {
                Global.MainForm.ActiveDocument = this;

                DatabaseException de = cr.Exception as DatabaseException;

                // Error number -999 on a heterogeneous connection triggers the remap prompt. On
                // Yes the editor text is replaced when FixXQueryConnections returns non-empty
                // text. The command is then cancelled, and the status message, caret move and
                // result append below are all skipped.
                if (de != null && cr.Connection != null && cr.Connection.Capabilities.Heterogeneous && de.ErrorNumber == -999)
                {
                    if (ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle,
                                              Global.GetString(typeof(EditorForm), "The cross query you are executing is containing connections that you do not currently have. Would you like to remap them?")) == DialogResult.Yes)
                    {
                        string fixedText = SqlCheck.FixXQueryConnections(editorControl.Editor.Text, editorControl);
                        if (!String.IsNullOrEmpty(fixedText))
                        {
                            editorControl.LoadString(fixedText);
                        }

                        e.Cancel = true;
                        return;
                    }
                }

                // On the last step there is nothing left to continue, so the error is shown
                // without the ignore prompt. With 5 steps and 4 finished, 4 + 1 >= 5 holds.
                if (se != null && se.FinishedSteps + 1 >= se.TotalSteps)
                {
                    NotificationManager.Exception(this, cr.Exception, Global.Settings.DisplayDatabaseExceptionsInMessageBox);
                    e.Cancel = true;
                }
                else
                {
                    Exception ex = NotificationManager.PreProcessException(cr.Exception);
                    // A cancel by the user gets an information box, not the ignore prompt, and
                    // stops execution.
                    if (ex is CommandCanceledByUserDatabaseException)
                    {
                        ConfirmationForm.Show(SystemIcons.Information, Global.GetString(typeof(EditorForm), "Execution canceled."));
                        e.Cancel = true;
                    }
                    else
                    {
                        string msg = null;
                        if (ex is DatabaseException)
                        {
                            DatabaseException dbe = (DatabaseException)ex;
                            int errLine = cr.Line + 1 + Math.Max(dbe.ErrorLine - 1, 0);
                            msg = Global.GetString(typeof(EditorForm), "(Msg {0}, Line {1})\n{2}", dbe.ErrorNumber, errLine, dbe.Message);
                        }
                        else
                        {
                            msg = ex.Message;
                        }

                        // Yes leaves e.Cancel false so the script goes on; No cancels it. The
                        // inner exception message, if any, is passed as the dialog's extra detail.
                        msg += "\n\nIgnore error and continue execution?";
                        DialogResult dr = ConfirmationForm.Show(Confirmations.EditorIgnoreAndContinue, ConfirmationButtons.YesNo, SystemIcons.Warning,
                                                  Global.GetString(typeof(EditorForm), "Script Execution Error"), msg, null, 
                                                  ex.InnerException == null ? null : ex.InnerException.Message);
                        if (dr == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }

                // If the user decides not to ignore errors, indicate the problem line
                if (e.Cancel && cr.Exception is DatabaseException)
                {
                    // The status bar shows the exception message and the inner message, if there
                    // is one, with whitespace simplified.
                    string exceptionMessage = (cr.Exception.InnerException != null) ? cr.Exception.InnerException.Message : null;
                    bsiMessage.ImageIndex = 330;
                    bsiMessage.Caption = Global.SimplifyWhitespace(Global.GetString(typeof(EditorForm), "{0}: {1}", cr.Exception.Message, exceptionMessage));

                    int offset = ((DatabaseException)cr.Exception).ErrorPosition;
                    int line = ((DatabaseException)cr.Exception).ErrorLine;
                    // With an ErrorPosition, the caret is placed on the statement's line se.Line,
                    // past its leading whitespace, then offset characters further in. For "
                    // SELECT" with offset 7 that is start + 3 + 7.
                    if (offset > 0)
                    {
                        DocumentPosition docPos = new DocumentPosition(se.Line, 0);
                        DocumentLine docLine = Editor.Document.Lines[se.Line];
                        int start = Editor.Document.PositionToOffset(docPos);

                        int diff = 0;
                        // Counts leading whitespace characters; on a line made only of whitespace
                        // diff ends equal to the line length.
                        for (diff = 0; diff < docLine.Text.Length; ++diff)
                        {
                            if (!Char.IsWhiteSpace(docLine.Text, diff))
                            {
                                break;
                            }
                        }

                        Editor.SelectedView.GoToLine(se.Line);
                        Editor.SelectedView.ScrollLineToVisibleMiddle();
                        Editor.Caret.Offset = start + diff + offset;
                    }
                    else if (line > 0 && line + se.Line <= Editor.Document.Lines.Count)
                    {
                        Editor.SelectedView.GoToLine(se.Line + (line - 1));
                        Editor.SelectedView.ScrollLineToVisibleMiddle();
                    }
                }
            }
            else
            {
                // A successful command clears the status message and the debug-modified flag, and
                // ends single-statement mode.
                bsiMessage.ImageIndex = -1;
                bsiMessage.Caption = null;
                isDebugModified = false;
                if (singleStatement)
                    singleStatement = false;
            }

            // The result is appended on every path that reaches here, cancelled errors included.
            AddCommandResult(mcrc, cr);

            // executeSendTo is one-shot and is cleared before use. While the adapter is still
            // alive, the report waits for its Done event, with the result kept in Tag, and
            // ReadRows is set to -1 if it isn't already. A finished adapter is reported at once.
            if (executeSendTo)
            {
                executeSendTo = false;
                if (cr.Adapter.IsAlive && cr.Adapter.ReadRows == -1)
                {
                    cr.Adapter.Done += ReportAdapter_Done;
                    cr.Adapter.Tag = e.Result;
                }
                else if (cr.Adapter.IsAlive)
                {
                    cr.Adapter.Done += ReportAdapter_Done;
                    cr.Adapter.Tag = e.Result;
                    cr.Adapter.ReadRows = -1;
                }
                else
                {
                    AnalystActionManager.ReportFromCommandResult(cr, this);
                }
            }
        }

        /// <summary>
        /// The engine calls this wrapper. Any exception from the handler is shown through
        /// NotificationManager instead of reaching the script engine.
        /// </summary>
        internal void scriptEngine_CommandExecuted(object sender, ScriptEngineEventArgs e)
        {
            try
            {
                scriptEngine_CommandExecutedUnhandled(sender, e);
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex, true);
            }
        }

        /// <summary>
        /// Detaches itself first, so each adapter reports only once. The CommandResult comes from
        /// the Tag set when the handler was attached. The cast fails for any sender that isn't a
        /// ToadDataAdapter.
        /// </summary>
        private void ReportAdapter_Done(object sender, EventArgs e)
        {
            ToadDataAdapter tda = (ToadDataAdapter)sender;
            CommandResult cr = tda.Tag as CommandResult;
            tda.Done -= ReportAdapter_Done;
            if (cr != null)
            {
                AnalystActionManager.ReportFromCommandResult(cr, this);
            }
        }

        private void setFileReadOnly(bool value)
        {
            EditorControl.SetFileReadOnly(FileName, value);
        }

        /// <summary>
        /// The object-actions submenu is emptied when the menu closes; RefreshTrlMenu fills it
        /// again on the next popup.
        /// </summary>
        private void PopupMenu_CloseUp(object sender, EventArgs e)
        {
            bsiTrlMenu.ItemLinks.Clear();
        }

        /// <summary>
        /// Read Only can be toggled only in the normal editor state for a file that exists on disk.
        /// Send To Query Builder also needs SQL text, no running debug session, a connection or
        /// idle group execution, a non-null Connection, and the freeware checks.
        /// </summary>
        private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            if (sender is PopupMenu)
            {
                bbiReadOnly.Enabled = ((EditorState == EditorStateEnum.Normal) && File.Exists(FileName));
                bbiReadOnly.Down = ReadOnly;
                bbiSendToQueryBuilder.Enabled = (!MapValidation.IsValidFreeware(Connection) || MapValidation.IsAnalystFreeware()) && (IsSqlFile && EditorHasText && !EditorIsDebugging() && (EditorHasConnection() || GroupExecuteIdle));
                bbiSendToQueryBuilder.Enabled = bbiSendToQueryBuilder.Enabled && Connection != null;

                RefreshTrlMenu();
            }
        }

        /// <summary>
        /// Creates the submenu once and places it first in the popup, with a group separator before
        /// the next item. Each call shows a disabled "processing" placeholder, then starts a worker
        /// thread that finds the object at the cursor.
        /// </summary>
        private void RefreshTrlMenu()
        {
            if (bsiTrlMenu == null)
            {
                bsiTrlMenu = new BarSubItem { Manager = editorControl.BarManager };
                editorControl.PopupMenu.ItemLinks.Insert(0, bsiTrlMenu);
                editorControl.PopupMenu.ItemLinks[1].BeginGroup = true;
            }

            bsiTrlMenu.Caption = Global.GetString(typeof(EditorForm), "Object Actions (processing)");
            bsiTrlMenu.ImageIndex = -1;
            bsiTrlMenu.Enabled = false;

            Quest.Toad.Plugin.Plugin.CreateThread(RefreshTrlMenuBackground).Start();
        }

        private delegate void RefreshTrlMenuDelegate(object sender, object obj);

        /// <summary>
        /// Runs on the worker thread. GetTrlAtCursor is evaluated here, and its result is queued
        /// through Global.BeginInvoke to the two-argument RefreshTrlMenu. Failures are reported,
        /// not rethrown.
        /// </summary>
        private void RefreshTrlMenuBackground()
        {
            try
            {
                Global.BeginInvoke(new RefreshTrlMenuDelegate(RefreshTrlMenu), this, editorControl.GetTrlAtCursor());
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex);
            }
        }

        /// <summary>
        /// Only an ITrl that is neither TableFromSqlTrl nor ToadViewTrl gets its actions rendered,
        /// with its caption and image. The submenu stays disabled whenever no links end up in it,
        /// even for an accepted object whose rendering adds nothing.
        /// </summary>
        private void RefreshTrlMenu(object sender, object obj)
        {
            bsiTrlMenu.ItemLinks.Clear();
            if (obj is ITrl && !(obj is TableFromSqlTrl) && !(obj is Quest.Toad.VirtualViews.ToadView.ToadViewTrl))
            {
                ITrl[] trls = new[] { obj as ITrl };
                bsiTrlMenu.Caption = trls[0].Description;
                bsiTrlMenu.ImageIndex = trls[0].ImageIndex();

                TrlActions.RenderTrls(null, editorControl.PopupMenu, bsiTrlMenu, trls, false);
            }
            else
            {
                bsiTrlMenu.Caption = Global.GetString(typeof(EditorForm), "Object Actions (none)");
                bsiTrlMenu.ImageIndex = -1;
            }

            if (bsiTrlMenu.ItemLinks.Count == 0)
            {
                bsiTrlMenu.Enabled = false;
                return;
            }

            bsiTrlMenu.Enabled = true;
        }

        /// <summary>
        /// The bar manager is initialized before items are built against it. Both items are created
        /// together under one null check, so bbiReadOnly exists whenever bbiSendToQueryBuilder
        /// does.
        /// </summary>
        private void ExtendEditorPopup()
        {
            editorControl.BarManager.ForceInitialize();

            if (bbiSendToQueryBuilder == null)
            {
                string caption = Global.GetString(typeof(EditorForm), "Send To Query Builder");
                bbiSendToQueryBuilder = new BarButtonItem(editorControl.BarManager, caption);
                bbiSendToQueryBuilder.ButtonStyle = BarButtonStyle.Default;
                bbiSendToQueryBuilder.ImageIndex = 556;
                bbiSendToQueryBuilder.ItemClick += bbiSendToQueryBuilder_ItemClick;
                editorControl.AdvancedBarSubItem.ItemLinks.Add(bbiSendToQueryBuilder);

                caption = Global.GetString(typeof(EditorForm), "Read Only");
                bbiReadOnly = new BarButtonItem(editorControl.BarManager, caption);
                bbiReadOnly.ButtonStyle = BarButtonStyle.Check;
                bbiReadOnly.ItemClick += bbiReadOnly_ItemClick;
                editorControl.AdvancedBarSubItem.ItemLinks.Add(bbiReadOnly);
            }
        }

        private void bbiSendToQueryBuilder_ItemClick(object sender, ItemClickEventArgs e)
        {
            SendToQueryBuilder();
        }

        private void bbiReadOnly_ItemClick(object sender, ItemClickEventArgs e)
        {
            ReadOnly = !ReadOnly;
        }

        /// <summary>
        /// Does nothing while the form is loading. The script map is switched only when it differs
        /// from the setting, so an open map isn't reactivated. Turning auto syntax check off clears
        /// current problems by passing an empty message list.
        /// </summary>
        private void updateSettings()
        {
            if (!FormIsLoading)
            {
                EditorSettings settings = EditorSettings.Instance;
                if (ShowScriptMap != settings.ShowScriptMap)
                {
                    ShowScriptMap = settings.ShowScriptMap;
                }

                if (!settings.AutoSyntaxCheck)
                {
                    // Clear Syntax problems
                    RefreshParserMessages(new List<ParserMessage>(), 0);
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Deletes the recovery file and saves the dock layout. In the debugging or normal state,
        /// if the caret sits on a code object, it closes debugging on that provider's connection.
        /// Any failure there is ignored so closing can finish.
        /// </summary>
        private void EditorForm_Closed(object sender, EventArgs e)
        {
            Global.DocumentRecoveryManager.DeleteRecoveryFile(this);
            Global.SaveLayout("Editor", dockManager);
            if (EditorState == EditorStateEnum.Debugging || (EditorState == EditorStateEnum.Normal))
            {
                if (CurrentDebugTrl != null)
                {
                    try
                    {
                        DebugProviderBase dpb = DebugClient.Provider(CurrentDebugTrl) as DebugProviderBase;
                        if (dpb != null)
                        {
                            DebugClient.CloseDebugging(dpb.Connection);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// A non-null connection ends group-execute mode. If the form can handle the connection,
        /// the editor and the results panel take it, the selected database is reset, and
        /// auto-commit goes back to following the connection.
        /// </summary>
        private void EditorForm_ConnectionChanged(object sender, ConnectionEventArgs args)
        {
            if (EditorInGroupExecuteMode && args.Connection != null)
            {
                EditorInGroupExecuteMode = false;
            }

            if (CanHandle(args.Connection))
            {
                editorControl.Connection = args.Connection;
                selectedDatabase = "";
                databaseChanged = false;
                if (scriptResultsControl != null)
                    scriptResultsControl.UpdateConnection(args.Connection);

                autoCommit = DocumentAutoCommitEnum.Connection;
            }
        }

        /// <summary>
        /// Inserts text only into a writable editor, then reparses, and returns false without
        /// change when read-only. With UseHighPerformanceMode on, the mode follows the text length:
        /// a 1500-character text with LargeFileSize 1000 turns it on.
        /// </summary>
        public bool ReceiveSql(string sql)
        {
            if (editorControl.ReadOnly == false)
            {
                if (EditorSettings.Instance.UseHighPerformanceMode)
                {
                    HighPerformanceMode = (sql.Length > EditorSettings.Instance.LargeFileSize);                    
                }

                InsertTemplate(sql);
                Parse();

                return true;
            }

            return false;
        }

        /// <summary>
        /// The caret moves to the start only when the text was actually inserted.
        /// </summary>
        public bool ReceiveSqlResetCursor(string sql)
        {
            bool returnValue = ReceiveSql(sql);
            if (returnValue)
            {
                this.Editor.Caret.Offset = 0;
            }

            return returnValue;
        }

        public string SendSql()
        {
            return CurrentStatement;
        }

        /// <summary>
        /// Same writable check as ReceiveSql; the snippet is inserted by shortcut and the document
        /// reparsed.
        /// </summary>
        public bool ReceiveSnippet(string shortcut)
        {
            if (editorControl.ReadOnly == false)
            {
                InsertSnippet(shortcut);
                Parse();

                return true;
            }

            return false;
        }

        /// <summary>
        /// A script debug session shows "Batch" for a connection of type SqlServer and "Script" for
        /// others. A trace object shows "Trace"; anything else shows "Code".
        /// </summary>
        public void UpdateDebugMode()
        {
            if (DebugMediator.IsScript)
            {
                bsiDebugMode.Caption = (Connection != null && Connection.Type == "SqlServer")
                                    ? Global.GetString(typeof(EditorForm), "Batch")
                                    : Global.GetString(typeof(EditorForm), "Script");
            }
            else if (traceTrl != null)
            {
                bsiDebugMode.Caption = Global.GetString(typeof(EditorForm), "Trace");
            }
            else
            {
                bsiDebugMode.Caption = Global.GetString(typeof(EditorForm), "Code");
            }
        }

		/// <summary>
		/// The setter stores the value, then updates panel visibility and the debug-mode caption.
		/// </summary>
		public DebugTraceTrl TraceTrl
		{
			get { return traceTrl; }
			set 
			{
				traceTrl = value;
				SetPanelModeVisibility();
				UpdateDebugMode();
			}
		}

        #endregion

        #region IBarPublisher

        /// <summary>
        /// Returns the previous connection so the caller can restore it.
        /// </summary>
        public IConnection SetConnection(IConnection conn)
        {
            IConnection oldVal = Connection;
            Connection = conn;
            return oldVal;
        }

        /// <summary>
        /// Refreshes the debug-mode caption before handing out the status bar items.
        /// </summary>
        public BarItem[] GetBarItems()
        {
            UpdateDebugMode();
            return new[]
            {
				bsiMessage, 
				bsiCurrentQuery, 
				bsiDebugMode, 
				bsiEditorStatus,
                bsiFileStatus,
                bsiCaret
            };
        }

        public void RemovedItems(BarItem[] items)
        {
        }
        #endregion

        #region Properties

        public bool ShowScriptMap
        {
            get { return toolScriptMap.Active; }
            set
            {
                if (value)
                {
                    toolScriptMap.Activate();
                }
                else
                {
                    toolScriptMap.Close();
                }
            }
        }

        /// <summary>
        /// The getter has a side effect: when the panel is active it creates the control if needed
        /// and pushes the current connection. The setter saves the focused control and restores it,
        /// so showing or hiding the panel leaves focus where it was. Hiding closes the explain plan
        /// first.
        /// </summary>
        public bool ShowEmbeddedScriptResults
        {
            get
            {
                if (toolResults.Active)
                {
                    CreateScriptResultControl();
                    scriptResultsControl.UpdateConnection(Connection);
                }

                return toolResults.Active;
            }
            set
            {
                Control resultFocus = Global.GetActiveControl(BaseForm.ToadActiveForm);
                if (value)
                {
                    CreateScriptResultControl();
                    scriptResultsControl.UpdateConnection(Connection);
                    if (!toolResults.Active)
                        toolResults.Activate();
                }
                else
                {
                    if (scriptResultsControl != null)
                        scriptResultsControl.CloseExplainPlan();

                    toolResults.Close();
                }

                if (resultFocus != null)
                {
                    resultFocus.Focus();
                }
            }
        }

        /// <summary>
        /// Disposing a child control removes it from toolResults.Controls, so index 0 always points
        /// at the next child and the loop ends. A new control is built only when none exists.
        /// </summary>
        private void CreateScriptResultControl()
        {
            if (scriptResultsControl == null)
            {
                while (toolResults.Controls.Count > 0)
                {
                    toolResults.Controls[0].Dispose();
                }
                scriptResultsControl = new ScriptResultsControl(Connection);
                scriptResultsControl.Dock = DockStyle.Fill;
                scriptResultsControl.Parent = toolResults;
            }
        }

        public bool ShowGroupExecute
        {
            get { return toolGroupExecute.Active; }
            set
            {
                if (value)
                {
                    toolGroupExecute.Activate();
                }
                else
                {
                    toolGroupExecute.Close();
                }
            }
        }

        #endregion

        #region Statement Chunking Parser
        
        /// <summary>
        /// Splits the whole text, with newline terminators, into statement nodes; parser messages
        /// are turned off.
        /// </summary>
        private IList<NavigatorNode> Chunk()
        {
            SqlParser parser = new SqlParser(Connection, ParserShell.QP5DefaultLanguage.ToString(), editorControl.Encoding);
            parser.IncludeMessages = false;
            return parser.Chunk(Editor.Document.GetText(LineTerminator.Newline));
        }
        #endregion  //Statement Chunking Parser
        
        #region Parser

        /// <summary>
        /// Parser messages are processed only when the results control exists and AutoSyntaxCheck
        /// is on.
        /// </summary>
        public void Parse()
        {
            Parse(scriptResultsControl != null && EditorSettings.Instance.AutoSyntaxCheck);
        }

        private bool Parse(bool processParserMessages)
        {
            return Parse(processParserMessages, false);
        }

        /// <summary>
        /// Messages are dropped when there is no connection, or when its TRL scheme is odbc,
        /// access, excel or teradata. Returns false only when messages were processed and at least
        /// one exists.
        /// </summary>
        private bool Parse(bool processParserMessages, bool syntaxCheck)
        {
            bool returnValue = true;
            processParserMessages = processParserMessages && (Connection != null && TrlParser.GetScheme(Connection.TypeTrl) != "odbc" && TrlParser.GetScheme(Connection.TypeTrl) != "access" && TrlParser.GetScheme(Connection.TypeTrl) != "excel" && TrlParser.GetScheme(Connection.TypeTrl) != "teradata");

            // A document whose language key lacks "SQL" isn't parsed; the indicators and context
            // stay as they were.
            if (Editor.Document.Language.Key.IndexOf("SQL") == -1)
            {
                return true;
            }

            SqlParser parser = new SqlParser(Connection, ParserShell.QP5DefaultLanguage.ToString(), editorControl.Encoding);
            parser.IncludeMessages = processParserMessages;
            // In high-performance mode navigatorList isn't rebuilt, so the previous nodes are
            // indicated again.
            if (!HighPerformanceMode)
            {
                navigatorList = parser.Parse(Editor.Document.GetText(LineTerminator.Newline), syntaxCheck);
            }

            if (processParserMessages)
            {
                returnValue = parser.Messages.Count == 0;

                RefreshParserMessages(parser.Messages, 0);
            }

            clearCommonIndicators();
            // Skips complete Wait chunks and nodes with a negative offset or zero length. Batches
            // get their own indicator type. Each node keeps its indicator for the caret lookups
            // below.
            foreach (NavigatorNode node in navigatorList)
            {
                if (!(node.IsCompleteStatement && node.ChunkType == ChunkTypes.Wait) && node.Offset >= 0 && node.Length >= 1)
                {
                    if (node.IsBatch)
                    {
                        node.Indicator = AddBatchCommonIndicator(node.Level, node.Offset, node.Length);
                    }
                    else
                    {
                        node.Indicator = AddCommonIndicator(node.Level, node.Offset, node.Length);
                    }
                }
                
            }

            RefreshCodeTrls();
            ITrl[] trls = GetCodeTrls();
            // A SqlScriptTrl names the context itself. For a database script, the first code
            // object that isn't a BatchSQLTrl wins, then the first code object, then
            // DatabaseObjectTrl, else empty. The caption is updated only in the database-script
            // branch.
            if (DatabaseObjectTrl is Quest.Toad.VersionControl.SqlScript.SqlScriptTrl)
            {
                DocumentContext = TrlScheme.ObjectName(DatabaseObjectTrl);
            }
            else if (DatabaseScript)
            {
                if (trls.Length > 0)
                {
                    bool found = false;
                    foreach (ITrl trl in trls)
                    {
                        if (!(trl is BatchSQLTrl))
                        {
                            DocumentContext = TrlScheme.ObjectName(trl);
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        DocumentContext = TrlScheme.ObjectName(trls[0]);
                    }
                }
                else if (DatabaseObjectTrl != null)
                {
                    DocumentContext = TrlScheme.ObjectName(DatabaseObjectTrl);
                }
                else
                {
                    DocumentContext = "";
                }

                Global.MainForm.UpdateEditControlCaption(this);
            }

            return returnValue;
        }

        private CommonIndicator AddCommonIndicator(int level, int offset, int length)
        {
            AdjustIndicatorBounds(ref offset, ref length);
            CommonIndicator dmi = editorControl.AddSpanIndicator(new CommonIndicator(level), offset, length) as CommonIndicator;
            return dmi;
        }

        private CommonIndicator AddBatchCommonIndicator(int level, int offset, int length)
        {
            AdjustIndicatorBounds(ref offset, ref length);
            CommonIndicator dmi = editorControl.AddSpanIndicator(new BatchCommonIndicator(level), offset, length) as CommonIndicator;
            return dmi;
        }

        /// <summary>
        /// Clamps a span into the document. In a 100-character document, offset 120 with length 10
        /// becomes offset 99 with length 1, and offset 95 with length 10 becomes length 5.
        /// </summary>
        private void AdjustIndicatorBounds(ref int offset, ref int length)
        {
            if (offset < 0 ||
                offset >= Editor.Document.Length)
            {
                offset = Editor.Document.Length - 1;
            }

            if (length < 0 ||
                offset + length > Editor.Document.Length)
            {
                length = Editor.Document.Length - offset;
            }
        }

        /// <summary>
        /// Formatting each name key with an empty string gives a prefix. Every layer of either
        /// indicator kind is cleared, whatever its level.
        /// </summary>
        private void clearCommonIndicators()
        {
            foreach (SpanIndicatorLayer layer in editorControl.Editor.Document.SpanIndicatorLayers)
            {
                if (layer.Key.StartsWith(string.Format(CommonIndicator.NameKey, string.Empty)))
                {
                    editorControl.ClearSpanIndicators(layer.Key);
                }
                if (layer.Key.StartsWith(string.Format(BatchCommonIndicator.ActualNameKey, string.Empty)))
                {
                    editorControl.ClearSpanIndicators(layer.Key);
                }
            }
        }

        /// <summary>
        /// The connection's own parser is used when there is a connection; otherwise
        /// ParserShell.CreateParser.
        /// </summary>
        private IParser Parser
        {
            get
            {
                if (Connection != null)
                {
                    return (Connection as Connection).Parser;
                }
                return ParserShell.CreateParser;
            }
        }        
        #endregion //Parser

        #region bound document

        public void SettingsChanged(object sender, EventArgs args)
        {
            updateSettings();
        }

        public void RevertSettings(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Setting true turns off file support, clears the modified flag, refreshes the file status
        /// and reparses. Setting false only stores the value.
        /// </summary>
        public bool DatabaseScript
        {
            get
            {
                return databaseScript;
            }
            set
            {
                databaseScript = value;

                if (value)
                {
                    SupportsFiles = false;
                    IsModified = false;
                    updateFileStatus();
                    Parse();
                }
            }

        }

        #endregion

        /// <summary>
        /// Walks navigatorList in order and keeps the last node whose indicator starts at or before
        /// the caret. A node without an indicator never stops the walk. With nodes at 0, 50 and 120
        /// and the caret at 60, the node at 50 is chosen. Its Trl is returned only when it is an
        /// ITrlCode; otherwise null.
        /// </summary>
        private Quest.Toad.Trl.ITrl CurrentDebugTrl
        {
            get
            {
                int offset = Editor.Caret.Offset;
                NavigatorNode current = null;
                foreach (NavigatorNode node in navigatorList)
                {
                    if (node.Indicator != null && node.Indicator.TextRange.StartOffset > offset)
                    {
                        break;
                    }
                    current = node;
                }

                return current == null ? null : (Quest.Toad.Trl.ITrl)(current.Trl as Quest.Toad.Trl.ITrlCode);
            }
        }

        /// <summary>
        /// Same caret lookup as CurrentDebugTrl, but it returns the node itself, or null when the
        /// list is empty.
        /// </summary>
        private NavigatorNode CurrentDebugNode
        {
            get
            {
                int offset = Editor.Caret.Offset;
                NavigatorNode current = null;
                foreach (NavigatorNode node in navigatorList)
                {
                    if (node.Indicator != null && node.Indicator.TextRange.StartOffset > offset)
                    {
                        break;
                    }
                    current = node;
                }

                return current;
            }
        }
    }
}
