/*
 * A SQL editor document window. The constructor builds the status bar items, then the designer
 * components. Outside design mode it also loads the saved dock layout, fills the visible tool
 * windows and creates the script engine manager. It then hooks editor mouse, selection, text and
 * popup events and the form's connection events. Group execution mode and the connection are tied
 * together: entering the mode clears Connection, and leaving it, or closing its window, restores
 * the last connection when none is set. The static Init registers the editor shortcuts, and the
 * form's KeyDown handler checks those same instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraBars;
using Quest.Toad.Db;
using Quest.Toad.Debugger;
using Quest.Toad.Debugger.Trace;
using Quest.Toad.Doe;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Grouping;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.QueryBuilder;
using Quest.Toad.ScriptResults;
using Quest.Toad.Shortcuts;
using Quest.Toad.Util;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio;
using ActiproSoftware.Products.SyntaxEditor;
using ActiproSoftware.Products;
using IConnectMediator = Quest.Toad.Db.IConnectMediator;
using Shortcut = Quest.Toad.Shortcuts.Shortcut;
using System.Text;
using System.Threading;
using System.Drawing;

namespace Quest.Toad.Editor
{
    public sealed partial class EditorForm : ActionDocument, ISqlDocument, IBarPublisher, IDocumentRecovery, ISettingsEventSink, IFocusEventSink, IConnectionHintExtender, IEditControlEx, IEditControlExecute, IDocumentAutoCommit
    {
        private string                      autoRecoveryFileName            = null;
        private bool                        m_nonSqlModeEnabled             = false;
        private EditorStateEnum             editorState;
        private IConnection                 lastConnection                  = null;
        private IConnectMediator            lastConnectMediator;
        private bool                        _useCLP                         = false;
        /// <summary>
        /// The category label is a localized string looked up under the ScriptPageControl type, not
        /// under EditorForm, and is built once per form.
        /// </summary>
        private Notification.OutputEventArgs.OutputCategory notificationCategory = new Notification.OutputEventArgs.OutputCategory(Global.GetString(typeof(Doe.Base.ScriptPageControl), "SQL auto-format", new object[0]));
        private Stack                       positionIndicators              = new Stack();  // saves history of input location positions
        private BarItem                     smartItem;
        private PopupMenu                   smartPopupMenu;

        private Point                       m_mouseDownLocation       = Point.Empty;
        private bool                        tuningLabInstalled         = true;
        private bool                        tuningLabMapped            = true;
        /// <summary>
        /// This is evaluated once, when each form is constructed, so an install made while the form
        /// is open is not seen by that form.
        /// </summary>
        private bool                        sqlOptimizer7Installed     = SQLTuning.SQLTuning.IsSQLOptimizer7Installed();

        private string selectedDatabase = "";
        private string selectedUser     = "";

        private IList<NavigatorNode>        navigatorList = new List<NavigatorNode>();
        /// <summary>
        /// Starts at -1, which cycleSqlRecallItem treats as out of range, so nothing is recalled
        /// until the index is moved into the view.
        /// </summary>
        private int                         srIndex                       = -1;
        private bool        firstExecution                  = false; // used for muliple executions where we don't want to reparse each time


        public EditorForm()
        {
            // The status bar items are created with new before InitializeComponent runs, so they
            // already exist when the designer components are built; Dispose frees them by hand.
            InitializeStatusBarControls();
            if (!Global.InDesignMode)
            {
                // The identifier is assigned only at run time, and every EditorForm gets the same
                // constant value.
                Guid = new Guid("7158CBF9-B7CA-40FB-93FE-A7BD918E4FC7");
            }

            InitializeComponent();

            editorControl.HideVirtualViewMenuItem = false;

            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.SqlDocument;

            // The script map is built in code rather than by the designer. Any controls the tool
            // window already holds are cleared so that the map alone fills it.
            m_scriptMap = new ScriptMapControl();
            m_scriptMap.EditorControl = editorControl;
            // Script map requests are routed back into this form: running a piece of SQL goes to
            // DoExecuteSqlScript, and formatting goes to FormatCode.
            m_scriptMap.ExecuteSql += new Action<string>(DoExecuteSqlScript);
            m_scriptMap.FormatSelection += new Action(FormatCode);
            toolScriptMap.Controls.Clear();
            m_scriptMap.Dock = DockStyle.Fill;
            toolScriptMap.Controls.Add(m_scriptMap);

            if (!Global.InDesignMode)
            {
                // The saved layout is loaded before the tool windows are enumerated, so the
                // visibility check below sees the restored state rather than the designer
                // defaults.
                Global.LoadLayout("Editor", dockManager);
                dockManager.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;
                foreach (ToolWindow toolWindow in dockManager.ToolWindows)
                {
                    // Only visible windows are filled now; the others are filled by the dock
                    // events when they are displayed or activated.
                    if (Global.VisibleToolWindow(toolWindow))
                        CreateDockWindows(toolWindow);
                }
                RefreshTitleBars();

                // Created only outside design mode, so scriptManager stays null in the designer,
                // and Dispose checks for that.
                scriptManager = new ScriptEngineManager(this);

                editorControl.EditorForm = this;
                // Connection is read here before any ConnectionChanged handler is attached, so the
                // editor control starts with whatever connection the form already has.
                editorControl.Connection = Connection;
                editorControl.AllowBreakpoints = true;
                editorControl.Editor.ViewMouseHover += new EditorViewMouseEventHandler(Editor_ViewMouseHover);
                editorControl.Editor.ViewMouseDown += new EditorViewMouseEventHandler(Editor_ViewMouseDown);

                // Hovering checks whether the mouse is over a date range and shows a link if so;
                // leaving the editor removes the link again.
                editorControl.Editor.MouseMove += (sender, e) => QueryBuilder.SqlBuilder.ShowLinkIfOverDateRange(editorControl);

                editorControl.Editor.MouseLeave += (sender, e) => QueryBuilder.SqlBuilder.RemoveDateRangeLink(editorControl);

                // The press location is kept so MouseUp can tell a plain click from a drag that
                // selects text.
                editorControl.Editor.MouseDown += (sender, e) => { m_mouseDownLocation = e.Location; };
                editorControl.Editor.MouseUp += (sender, e) =>
                {
                    // ignore if the link gotten moved (selecting text)
                    if (e.Button == MouseButtons.Left && e.Location == m_mouseDownLocation)
                        QueryBuilder.SqlBuilder.ShowDateRangeInfoIfOverLink(editorControl);
                };

                ConnectionChanged += new ConnectionChangedEventHandler(EditorForm_ConnectionChanged);

                ConnectionModified += new EventHandler(EditorForm_ConnectionModified);

                Editor.SelectionChanged += new SelectionEventHandler(Editor_SelectionChanged);
                Editor.Document.TextChanged += new DocumentModificationEventHandler(Document_TextChanged);
                editorControl.PopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu_BeforePopup);
                editorControl.PopupMenu.CloseUp += new EventHandler(PopupMenu_CloseUp);
                // The setting is applied only when it differs from the current state, so the
                // script map's visibility is not toggled when nothing changes.
                if (ShowScriptMap != EditorSettings.Instance.ShowScriptMap)
                    ShowScriptMap = EditorSettings.Instance.ShowScriptMap;

                editorControl.isPublishingMenuItemVisible = true;

                // Activating the editor window last gives it focus over any tool windows the
                // layout restored.
                toolEditor.Activate(true);
                Editor.Focus();
            }
            
        }  

        void EditorForm_ConnectionModified(object sender, EventArgs e)
        {
            // A changed connection can alter the editor's background colour, so the colour is
            // redone here.
            editorControl.UpdateBackColor();
        }

        /// <summary>
        /// When changed, show a different panel in the mode panel
        /// </summary>
        /// <param name="sender">The <see cref="GroupExecutionControl"/> control</param>
        private void groupExecutionControl1_GroupExecuteEnabledChanged(object sender, EventArgs e)
        {
            GroupExecutionControl groupExecutionControl = sender as GroupExecutionControl;

            // The mode panel is refreshed before the connection changes, so the panel reflects the
            // new group state at once.
            SetPanelModeVisibility();

            if (groupExecutionControl.GroupExecuteEnabled)
            {
                // clear the connection if group mode enabled
                Connection = null;
            }
            else
            {
                // if there is no connection (after leaving group mode) then give it one
                if (Connection == null)
                    Connection = GetLastConnection();
            }
        }


#region Initalize

        #region Initial Settings
        private DevExpress.XtraBars.BarButtonItem   bbiReadOnly;
        private DevExpress.XtraBars.BarButtonItem   bbiSendToQueryBuilder;
        private DevExpress.XtraBars.BarSubItem      bsiTrlMenu;
        private ScriptResultsControl                scriptResultsControl;
        private bool singleStatement = false;

        /// <summary>
        /// Each item has AutoSize set to None, so its width stays fixed: the caret item takes 250
        /// pixels and the current query item takes 50, right-aligned.
        /// </summary>
        private void InitializeStatusBarControls()
        {
            bsiMessage = new BarMessageItem();

            bsiCaret = new BarStaticItem();
            bsiCaret.AutoSize = BarStaticItemSize.None;
            bsiCaret.Width = 250;

            bsiFileStatus = new BarStaticItem();
            bsiFileStatus.AutoSize = BarStaticItemSize.None;
            bsiFileStatus.Width = 75;

            bsiEditorStatus = new BarStaticItem();
            bsiEditorStatus.AutoSize = BarStaticItemSize.None;
            bsiEditorStatus.Width = 75;

            bsiDebugMode = new BarStaticItem();
            bsiDebugMode.AutoSize = BarStaticItemSize.None;
            bsiDebugMode.Width = 40;

            bsiCurrentQuery = new BarStaticItem();
            bsiCurrentQuery.AutoSize = BarStaticItemSize.None;
            bsiCurrentQuery.Width = 50;
            bsiCurrentQuery.TextAlignment = System.Drawing.StringAlignment.Far;
            bsiCurrentQuery.Hint = Global.GetString(typeof(EditorForm), "Shows duration of current execution");
        }
        #endregion

        #region Form events and or shortcuts
        protected override void Dispose(bool disposing)
        {
            // The flag is stored before anything is freed, so other code can check it while
            // disposal is under way.
            IsDisposing = disposing;
            if (disposing)
            {
                // These items are created in InitializeStatusBarControls, not by the designer, so
                // they are freed here explicitly.
                bsiMessage.Dispose();
                bsiCaret.Dispose();
                bsiFileStatus.Dispose();
                bsiEditorStatus.Dispose();
                bsiDebugMode.Dispose();
                bsiCurrentQuery.Dispose();

                if (components != null)
                    components.Dispose();
            }
            // The script manager is disposed whatever the disposing flag is. It is null when the
            // form was built in design mode.
            if (scriptManager != null)
                scriptManager.Dispose();
            base.Dispose(disposing);
        }

        // used in preferences to refresh all the editor syntax highlighting
        public static void RefreshSyntaxHighlighting()
        {
            // Without a main form there is nothing to refresh. Documents that are not EditorForm
            // are skipped. Each editor's language is chosen again from its own connection and file
            // name.
            if (Global.MainForm != null)
            {
                EditorForm editorform;
                foreach (DocumentForm document in Global.MainForm.Documents)
                {
                    editorform = document as EditorForm;
                    if (editorform != null)
                    {
                        editorform.Editor.Document.Language = EditorLanguages.LanguageForPath(editorform.Connection, editorform.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the six static shortcuts with the provider. EditorForm_KeyDown tests these
        /// same instances, so a key reassigned through the provider takes effect there too.
        /// </summary>
        public static void Init()
        {
            CustomShortcutProvider.AddShortcut(parseShortcut);
            CustomShortcutProvider.AddShortcut(toggleFocusShortcut);
            CustomShortcutProvider.AddShortcut(toggleResultSetsShortcut);
            CustomShortcutProvider.AddShortcut(cycleSqlRecallDownShortcut);
            CustomShortcutProvider.AddShortcut(cycleSqlRecallUpShortcut);
            CustomShortcutProvider.AddShortcut(clearEditorShortcut);
        }

        /// <summary>
        /// Each shortcut has an identifier, a localized description and a default key; parse
        /// defaults to Ctrl+F9.
        /// </summary>
        private static Shortcut parseShortcut = new Shortcut("Editor.Parse",
            Global.GetString(typeof(EditorForm), "Parse the editor contents"),
            new BarShortcut(Keys.Control | Keys.F9));
        private static Shortcut toggleFocusShortcut = new Shortcut("Editor.ToggleFocus",
            Global.GetString(typeof(EditorForm), "Move focus between the editor and the result sets"),
            new BarShortcut(Keys.F6));
        private static Shortcut toggleResultSetsShortcut = new Shortcut("Editor.ToggleResultSets",
            Global.GetString(typeof(EditorForm), "Show or hide the result sets"),
            new BarShortcut(Keys.Shift | Keys.F2));
        private static Shortcut cycleSqlRecallDownShortcut = new Shortcut("Editor.SqlRecallDown",
            Global.GetString(typeof(EditorForm), "Replace the editor text with the previous statement in SQL recall"),
            new BarShortcut(Keys.Alt | Keys.Down));
        private static Shortcut cycleSqlRecallUpShortcut = new Shortcut("Editor.SqlRecallUp",
            Global.GetString(typeof(EditorForm), "Replace the editor text with the next statement in SQL recall"),
            new BarShortcut(Keys.Alt | Keys.Up));
        private static Shortcut clearEditorShortcut = new Shortcut("Editor.Clear",
            Global.GetString(typeof(EditorForm), "Clear the editor"),
            new BarShortcut(Keys.Control | Keys.Shift | Keys.D));

        /// <summary>
        /// Runs the editor's own shortcuts (the form sees keys first, KeyPreview).
        /// </summary>
        private void EditorForm_KeyDown(object sender, KeyEventArgs e)
        {
            // The checks are tried in order and the first match wins. For example, F6 matches the
            // focus toggle and calls toggleFocus. A key that matches nothing returns early, so it
            // is not marked as handled and reaches the editor unchanged.
            if (toggleFocusShortcut.CheckKey(Scope.SqlEditor, e))
                toggleFocus();
            else if (toggleResultSetsShortcut.CheckKey(Scope.SqlEditor, e))
                toggleResultSets();
            else if (cycleSqlRecallDownShortcut.CheckKey(Scope.SqlEditor, e))
                cycleSqlRecallDown();
            else if (cycleSqlRecallUpShortcut.CheckKey(Scope.SqlEditor, e))
                cycleSqlRecallUp();
            else if (clearEditorShortcut.CheckKey(Scope.SqlEditor, e))
                Editor.Document.ReplaceText(DocumentModificationType.Typing, 0, Editor.Document.Length, string.Empty);
            else if (parseShortcut.CheckKey(Scope.SqlEditor, e))
                Parse();
            else
                return;
            // Marking the key handled and suppressing the key press stops a matched shortcut from
            // also typing into the editor.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Puts the SQL recall statement at index in place of the editor text (nothing for -1).
        /// </summary>
        private void cycleSqlRecallItem(int index)
        {
            // Indexes outside the view are ignored. With three recall rows, both -1 and 3 return
            // without touching the text.
            if (index < 0 || index >= SqlRecallDataView.Count)
                return;
            // Reading the column with as means a database null gives null, so a row with no text
            // leaves the editor as it is.
            string sql = SqlRecallDataView[index]["SQLText"] as string;
            if (sql != null)
                Editor.Document.ReplaceText(DocumentModificationType.Typing, 0, Editor.Document.Length, sql);
        }

        /// <summary>
        /// Title bars depend on how tool windows share containers, so they are redone whenever the
        /// size changes.
        /// </summary>
        private void EditorForm_SizeChanged(object sender, EventArgs e)
        {
            RefreshTitleBars();
        }

        private void EditorForm_Resize(object sender, EventArgs e)
        {
            // The mode panel draws its own text, so a resize must repaint it to re-centre the text
            // vertically.
            panelMode.Invalidate();
        }

        private void EditorForm_Enter(object sender, EventArgs e)
        {
            // Entering the form updates the caret status, so the status bar shows this editor's
            // position rather than the previous document's.
            updateCaretStatus();
        }

        /// <summary>
        /// Names the modes the editor is in (trace, group execution, high performance,
        /// cross-connection) on the mode panel above the text.
        /// </summary>
        private void panelMode_Paint(object sender, PaintEventArgs e)
        {
            // The active modes are joined with a comma. With trace and high performance both
            // active, the panel reads "Trace mode, High performance mode"; with no mode active, an
            // empty string is drawn.
            List<string> modes = new List<string>();
            if (traceTrl != null)
                modes.Add(Global.GetString(typeof(EditorForm), "Trace mode"));
            if (EditorInGroupExecuteMode)
                modes.Add(Global.GetString(typeof(EditorForm), "Group execution mode"));
            if (HighPerformanceMode)
                modes.Add(Global.GetString(typeof(EditorForm), "High performance mode"));
            if (Heterogeneous)
                modes.Add(Global.GetString(typeof(EditorForm), "Cross-connection mode"));
            // When the panel has no font of its own, the form's font is used; the text is
            // left-aligned and vertically centred.
            TextRenderer.DrawText(e.Graphics, string.Join(", ", modes.ToArray()), panelMode.Appearance.Font ?? Font,
                panelMode.ClientRectangle, panelMode.Appearance.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        #endregion

        #region Dock windows

        /// <summary>
        /// A window that is about to show may change how containers are shared, so title bars are
        /// redone before it is filled.
        /// </summary>
        private void dockManager_ToolWindowDisplaying(object sender, TabbedMdiWindowEventArgs e)
        {
            RefreshTitleBars();
            CreateDockWindows(e.TabbedMdiWindow);
        }

        private void dockManager_WindowActivated(object sender, TabbedMdiWindowEventArgs e)
        {
            CreateDockWindows(e.TabbedMdiWindow);
            // Activating the group execution window re-evaluates which mode panel is visible.
            if (e.TabbedMdiWindow == toolGroupExecute)
                SetPanelModeVisibility();
        }

        /// <summary>
        /// Closing the group execution window leaves group mode: the editor gets its connection
        /// back.
        /// </summary>
        private void dockManager_WindowClosed(object sender, TabbedMdiWindowEventArgs e)
        {
            // Closing any window can leave a container with a single tool window, so title bars
            // are refreshed first.
            RefreshTitleBars();
            if (e.TabbedMdiWindow == toolGroupExecute)
            {
                SetPanelModeVisibility();
                if (Connection == null)
                    Connection = GetLastConnection();
            }
        }

        /// <summary>Fills a tool window when it is first shown.</summary>
        private void CreateDockWindows(TabbedMdiWindow window)
        {
            // Only the results window gets content here. Its control is created and then given the
            // form's current connection, which may be null in group mode.
            if (window == toolResults)
            {
                CreateScriptResultControl();
                scriptResultsControl.UpdateConnection(Connection);
            }
        }

        /// <summary>Title bars only where several tool windows share a container.</summary>
        private void RefreshTitleBars()
        {
            foreach (ToolWindow toolWindow in dockManager.ToolWindows)
            {
                // A title bar appears only when the window is not auto-hidden, sits in a
                // container, and shares that container with at least one other window. Two windows
                // docked together both get bars; a lone or auto-hidden window gets none.
                if ((toolWindow.State != ToolWindowState.AutoHide) && (toolWindow.ToolWindowContainer != null) && (toolWindow.ToolWindowContainer.ToolWindows.Count > 1))
                    toolWindow.HasTitleBar = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
                else
                    toolWindow.HasTitleBar = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            }
        }

        #endregion

        #region Document objects

        /// <summary>The database object (or script) whose text the editor holds, or null.</summary>
        public Trl.ITrl DatabaseObjectTrl
        {
            get { return databaseObjectTrl; }
            set { databaseObjectTrl = value; }
        }

        /// <summary>The object being debugged in the editor, or null.</summary>
        public Trl.ITrl DebugObjectTrl
        {
            get { return debugObjectTrl; }
            set { debugObjectTrl = value; }
        }

        /// <summary>
        /// Runs the statement at the cursor and makes a report of its result once all its rows are
        /// read (see scriptEngine_CommandExecutedUnhandled).
        /// </summary>
        public void ReportResults()
        {
            // The flag is set before execution because the result handler reads it afterward to
            // decide whether to build the report.
            executeSendTo = true;
            ExecuteSqlStatement();
        }

        /// <summary>
        /// Adds the editor's file to the Project Manager, asking for a file name first when the
        /// text was never saved.
        /// </summary>
        public void SaveToProjectManager()
        {
            // A file that has never been saved needs a name before it can be added.
            if (string.IsNullOrEmpty(FileName))
            {
                string newFile = null;
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Title = Global.GetString(typeof(EditorForm), "Enter name of file to be added to Project Manager");
                    dialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                    dialog.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);
                    // If no filter is associated with this form's class, the generic save filter
                    // is used.
                    if (dialog.Filter == null || dialog.Filter.Length == 0)
                        dialog.Filter = FilterForSave;
                    if (dialog.ShowDialog() == DialogResult.OK)
                        newFile = dialog.FileName;
                }
                // If the dialog is cancelled, FileName stays empty and the check below skips
                // adding the file.
                if (!string.IsNullOrEmpty(newFile))
                {
                    // The file is written before FileName is set, so the name is not recorded for
                    // a file that was never written.
                    DoFileSave(newFile);
                    FileName = newFile;
                }
            }

            if (!string.IsNullOrEmpty(FileName))
            {
                // The file is added under the "SQL Scripts" folder of the Project Manager.
                ProjectManager.ProjectManagerControl.Add(FileName, "SQL Scripts");
            }
        }

        /// <summary>
        /// The group execution targets, saved with the file: null unless the editor is in group
        /// mode; setting them opens the group execution window in group mode.
        /// </summary>
        public GroupExecuteOptions GroupExecuteSettings
        {
            get
            {
                // A new options object is built from the current targets on every read.
                return EditorInGroupExecuteMode ? new GroupExecuteOptions(groupExecutionControl1.SelectedTargets) : null;
            }
            set
            {
                // Assigning null only turns group mode off; the group execution window is left as
                // it is.
                if (value == null)
                {
                    EditorInGroupExecuteMode = false;
                    return;
                }
                // The window is shown and its targets are filled before the mode is switched on,
                // so the mode change sees the restored targets.
                ShowGroupExecute = true;
                groupExecutionControl1.SelectedTargets = value.SelectedTargets;
                EditorInGroupExecuteMode = true;
            }
        }

        #endregion

#endregion Initialize

#region Variables
        #region Controls
        #region Inherited Controls

        private System.ComponentModel.IContainer components;
        private BarMessageItem bsiMessage;
        private BarStaticItem bsiCaret;
        private BarStaticItem bsiFileStatus;
        private BarStaticItem bsiEditorStatus;
        private BarStaticItem bsiDebugMode;
        private BarStaticItem bsiCurrentQuery;
        private EditorControl editorControl;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        #endregion

        #region Controls Added
        private ScriptEngineManager scriptManager;
        private ToadToolTipController toolTip;
        private ScriptMapControl m_scriptMap;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// The start time of the current execution, used with the timer to show elapsed time in the
        /// current query status item.
        /// </summary>
        private DateTime startedExecution;
        /// <summary>
        /// Set at the start of Dispose.
        /// </summary>
        private bool IsDisposing;
        #endregion
        #endregion

        #region Magic Variables
        private Boolean isDebugModified = false;
        #endregion

        #region Variables for Form Actions
        private IEditControl editControl;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ToolWindow toolScriptMap;
        private ToolWindow toolResults;
        private ToolWindowContainer toolWindowContainer3;
        private ToolWindow toolEditor;
        private ToolWindowContainer toolWindowContainer2;
        private ToolWindow toolGroupExecute;
        private GroupExecutionControl groupExecutionControl1;
        private AutoHideContainer autoHideContainer1;
        private AutoHideTabStripPanel autoHideTabStripPanel1;
        #endregion

        #region Other
        private PanelControl panelMode;
        private bool runFromCursor = false;
        private DebugTraceTrl traceTrl;
        private DocumentAutoCommitEnum autoCommit;
        private Trl.ITrl debugObjectTrl;
        private CommandResult commandResult;
        private bool FormIsLoading;
        private bool databaseChanged;
        private bool databaseScript;
        private bool debuggingEnabled;
        private Breakpoint tempBreakpoint;
        private XmlDocument escapeDoc;
        /// <summary>
        /// The SQL recall rows that cycleSqlRecallItem reads by index through SqlRecallDataView.
        /// </summary>
        private System.Data.DataView srDataView;
        private Trl.ITrl databaseObjectTrl;
        private bool inApplicationActivated;
        private bool m_confirmedToKeepFile;
        /// <summary>
        /// Set by ReportResults before execution, so that completing the statement produces a
        /// report.
        /// </summary>
        private bool executeSendTo;
        #endregion
#endregion Variables
    }
}
