/*
 * Hosts an ActiproSoftware SyntaxEditor as a script editing surface and exposes it through the
 * editing, file, clipboard-ring, find/replace and property-editor interfaces, mostly by delegating
 * to the editor's SelectedView and Document. The assigned connection decides the highlighting
 * language, the background tint, the code-insight lookups and which PopupMenu items show when the
 * menu opens. Typing passes through trigger handling that raises member or function lists either
 * at once or through timerAutoList. Selection changes arm timerDelay to mark repeated words.
 * Bookmarks, breakpoints, blue dots and the suspended line are kept as line or span indicators. A
 * timer-driven code-completion test run steps through XML files using static state on
 * Tests.CodeCompletion.ExecuteTest.
 */
namespace Quest.Toad.Editor
{
    using ActiproSoftware.ComponentModel;
    using ActiproSoftware.Drawing;
    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Commands;
    using DevExpress.XtraBars;
    using DevExpress.XtraTreeList.Nodes;
    using Quest.Toad;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Animation;
    using Quest.Toad.CodeInsight;
    using Quest.Toad.CodeSnippets;
    using Quest.Toad.Controls;
    using Quest.Toad.Db;
    using Quest.Toad.Editor.Commands;
    using Quest.Toad.Editor.Indicators;
    using Quest.Toad.Editor.Parsers;
    using Quest.Toad.Exceptions;
    using Quest.Toad.Gui;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.Gui.Dialogs;
    using Quest.Toad.GlobalizedProperties;
    using Quest.Toad.ObjectDetails;
    using Quest.Toad.Parser;
    using Quest.Toad.Plugin;
    using Quest.Toad.Trl;
    using Quest.Toad.WebBrowser;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Quest.Toad.Cache;
    using Quest.Toad.Notification;
    using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
    using Quest.Toad.ClipboardRing;
    using Quest.Toad.Map;
    using System.Diagnostics;
    using Quest.Toad.VirtualViews;
    using Quest.Toad.VirtualViews.ToadView;
    using Quest.Toad.Presentation;
    using Quest.Toad.DatabaseBrowser;
    using Quest.Toad.Util;

    public class EditorControl : BaseUserControl, IEditControl, IEditControlOpen, ISqlDocument, ISettingsEventSink, IClipboardRing, IPropertyEditor, IFindReplaceSource
    {
        /// <summary>
        /// Passed to TrlActions.RenderTrls as the invocation point name when a dropped object list
        /// is rendered into TrlMenu with Ctrl held.
        /// </summary>
        public const string INVOCATION_POINT_NAME = "Editor";
        /// <summary>
        /// One options instance for the life of the control. It is handed to the lazily built
        /// FindReplaceControl, and DoFind, DoFindNext and DoFindPrev write FindText, SearchUp and
        /// SearchInSelection into it before calling that control, so the control and these methods
        /// always see the same search state.
        /// </summary>
        private readonly FindReplaceOptions FindReplaceOptions = new FindReplaceOptions();
        /// <summary>
        /// Created on the first click of the test button and reused on later clicks. Its tick
        /// drives the whole code-completion test run as a polling state machine.
        /// </summary>
        private System.Windows.Forms.Timer _ccTestTimer;
        private SyntaxEditor syntaxEditor;
        private BarButtonItem bbiCut;
        private BarButtonItem bbiCopy;
        private BarButtonItem bbiPaste;
        /// <summary>
        /// Bound to the editor by BarManager.SetPopupContextMenu in InitializeComponent. Every time
        /// it opens, popupMenu_BeforePopup recomputes the enabled state and visibility of its
        /// items.
        /// </summary>
        public PopupMenu PopupMenu;
        /// <summary>
        /// Filled by TrlActions.RenderTrls and shown at the drop point when an object list is
        /// dropped with Ctrl held.
        /// </summary>
        public PopupMenu TrlMenu;
        public BarManager BarManager;
        /// <summary>
        /// Delays automatic lists by EditorSettings.AutoListDelay milliseconds.
        /// syntaxEditor_TriggerActivated enables it and every key press disables it again. Its tick
        /// also disables it, so one trigger yields at most one list.
        /// </summary>
        private System.Windows.Forms.Timer timerAutoList;
        /// <summary>
        /// Holds the trigger key saved by syntaxEditor_TriggerActivated, so that timerAutoList_Tick
        /// can choose which list command to raise when the delay runs out.
        /// </summary>
        private string autoListType;
        private BarSubItem bbiSetNumberedBookmark;
        private BarSubItem bbiGoToNumberedBookmark;
        private BarButtonItem bbiSetBookmark0;
        private BarButtonItem bbiSetBookmark1;
        private BarButtonItem bbiSetBookmark2;
        private BarButtonItem bbiSetBookmark3;
        private BarButtonItem bbiSetBookmark4;
        private BarButtonItem bbiSetBookmark5;
        private BarButtonItem bbiSetBookmark6;
        private BarButtonItem bbiSetBookmark7;
        private BarButtonItem bbiSetBookmark8;
        private BarButtonItem bbiSetBookmark9;
        private BarButtonItem bbiGoToBookmark0;
        private BarButtonItem bbiGoToBookmark1;
        private BarButtonItem bbiGoToBookmark2;
        private BarButtonItem bbiGoToBookmark3;
        private BarButtonItem bbiGoToBookmark4;
        private BarButtonItem bbiGoToBookmark5;
        private BarButtonItem bbiGoToBookmark6;
        private BarButtonItem bbiGoToBookmark7;
        private BarButtonItem bbiGoToBookmark8;
        private BarButtonItem bbiGoToBookmark9;
        private BarButtonItem bbiSurroundWith;
        /// <summary>
        /// Internal so other code can reach the Advanced submenu. popupMenu_BeforePopup hides it
        /// whenever none of its child links is visible.
        /// </summary>
        internal BarSubItem AdvancedBarSubItem;
        private BarButtonItem bbiMakeUppercase;
        private BarButtonItem bbiMakeLowercase;
        /// <summary>
        /// Starts the code-completion test run. The constructor shows it only when
        /// ExecuteTest.AllowTestCodeCompletion is true.
        /// </summary>
        private BarButtonItem bbiStartTestCC;
        private BarButtonItem bbiCommentLines;
        private BarButtonItem bbiUncommentLines;
        private BarButtonItem bbiDescribeAtCursor;
        private BarSubItem bsiOutlining;
        private BarButtonItem bbiCollapseAllNodes;
        private BarButtonItem bbiExpandAllNodes;
        private BarButtonItem bbiOptimizeSql;
        private BarButtonItem bbiDatabaseTuningAdvisor;
        private BarButtonItem bbiSendScriptToCreateProcedure;
        private IContainer components;
        /// <summary>
        /// Key objects into base.Events, used by the StatusChanged and FileLoaded event accessors.
        /// Storing handlers in the component's event list costs no field per event.
        /// </summary>
        private static readonly object statusChangedEvent = new object();
        /// <summary>
        /// Raised by DoFileOpen only after a file that exists has been loaded into the document.
        /// </summary>
        private static readonly object fileLoadedEvent = new object();
        /// <summary>
        /// Recorded on mouse down while date-range highlighting is on. syntaxEditor_MouseUp
        /// compares it with the release point so that only a press and release at the same pixel
        /// counts as a click.
        /// </summary>
        private Point m_mouseDownLocation = Point.Empty;
        /// <summary>
        /// Per-control switch. syntaxEditor_TriggerActivated requires both this and the global
        /// EditorSettings.AutoList before it raises any list.
        /// </summary>
        private bool autoList = true;
        /// <summary>
        /// -1 means no suspended line. The SuspendedLine setter treats any other value as a
        /// document line index.
        /// </summary>
        private int suspendedLine = -1;
        /// <summary>
        /// An empty name means the text has never been saved to a file, so CanSaveFile returns true
        /// even when nothing was modified.
        /// </summary>
        private string fileName = "";
        private BarButtonItem bbiSelectAll;
        private BarButtonItem bbiAutomation;
        private BarButtonItem bbiCreateSnippet;
        private IConnection connection;
        private FindReplaceControl findReplaceControl;
        private bool m_highlightDateRangeLabels;
        /// <summary>
        /// Default Shift+F1 binding under the key "Editor.SearchOnline". Init registers it with the
        /// custom shortcut provider, and syntaxEditor_KeyDown tests each key press against it in
        /// the global scope.
        /// </summary>
        private static readonly Shortcuts.Shortcut SearchOnlineShortcut = new Shortcuts.Shortcut("Editor.SearchOnline", Global.GetString(typeof(EditorControl), "Search online"), new BarShortcut(Keys.F1 | Keys.Shift));
        private BarButtonItem bbiVirtualView;
        /// <summary>
        /// Screen point of the last drop that did not land inside the selection. (-1, -1) means
        /// none is pending. ReceiveSql moves the caret there once and then resets it, so only the
        /// insert that follows a drop is placed at the drop point.
        /// </summary>
        private Point lastDropPosition = new Point(-1, -1);
        private BarButtonItem btnPublishView;
        /// <summary>
        /// Defaults to true. While true, popupMenu_BeforePopup hides the virtual view item after
        /// all other checks, whatever the connection.
        /// </summary>
        private bool hideVirtualViewMenuItem = true;
        /// <summary>
        /// Set on the first key press and never cleared in this class. The background insight
        /// warm-up is therefore tried at most once per control, on that first press, even if its
        /// conditions fail then.
        /// </summary>
        private bool _keyDown;
        /// <summary>
        /// When set, SelectedDatabase returns the form's value, and the create-procedure, optimize
        /// and tuning menu items call into this form. That is why the menu hides those items when
        /// it is null.
        /// </summary>
        private EditorForm editorForm;
        private bool allowBreakpoints;
        /// <summary>
        /// Null until first read. The Encoding getter then fills it from
        /// EditorSettings.Instance.Encoding, except in design mode.
        /// </summary>
        private Encoding encoding;
        private DateTime lastWriteTime;
        /// <summary>
        /// An explicit database choice. The Connection setter resets it to null so that
        /// SelectedDatabase falls back to the new connection's DefaultSchema.
        /// </summary>
        private string selectedDatabase;
        /// <summary>
        /// The member-list command currently running. The ActiveMemberListCommand setter cancels it
        /// when a new command replaces it.
        /// </summary>
        private InvokeMemberListCommand activeMemberListCommand;
        private bool highPerformanceMode;
        /// <summary>
        /// Created on the first selection change with a 1000 ms interval. Each selection change
        /// restarts it, so marking happens only after the selection has stayed the same for one
        /// second.
        /// </summary>
        private System.Windows.Forms.Timer timerDelay;
        /// <summary>
        /// True after timerDelay_Tick has marked matches. The next selection change clears the
        /// "Find result" span layer and resets this flag.
        /// </summary>
        private bool somethingHighlighted;

        /// <summary>
        /// Starts a code-completion test run. The control is disabled until FinalizeCCTest, the
        /// ExecuteTest flags are reset so the next tick runs InitCCTest, and the timer is set to
        /// poll every 200 ms.
        /// </summary>
        private void bbiStartCCTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            Enabled = false;
            if (_ccTestTimer == null)
            {
                _ccTestTimer = new System.Windows.Forms.Timer();
            }
            else
            {
                _ccTestTimer.Stop();
            }
            Tests.CodeCompletion.ExecuteTest.InProcessing = false;
            Tests.CodeCompletion.ExecuteTest.TestCompleted = false;
            Tests.CodeCompletion.ExecuteTest.NeedStartProcessing = true;
            _ccTestTimer.Interval = 200;
            // Removing the handler before adding it keeps exactly one subscription, including when
            // the button is clicked again while the timer already exists.
            _ccTestTimer.Tick -= ccTestTimer_Tick;
            _ccTestTimer.Tick += ccTestTimer_Tick;
            _ccTestTimer.Enabled = true;
            _ccTestTimer.Start();
        }

        /// <summary>
        /// One step of the test state machine, in this order: finish if the run is complete,
        /// initialise if asked, time out a stuck test, advance to the next file when none is
        /// running, then run a pending test. The handler detaches itself first so ticks arriving
        /// while a step runs, for example during the modal confirmation, do not re-enter. Returning
        /// after FinalizeCCTest without reattaching is what ends the polling.
        /// </summary>
        private void ccTestTimer_Tick(object sender, EventArgs e)
        {
            _ccTestTimer.Tick -= ccTestTimer_Tick;

            if (Tests.CodeCompletion.ExecuteTest.TestCompleted)
            {
                FinalizeCCTest();
                return;
            }

            if (Tests.CodeCompletion.ExecuteTest.NeedStartProcessing)
            {
                InitCCTest();
            }

            Tests.CodeCompletion.TestProcessingRecord crt = Tests.CodeCompletion.ExecuteTest.CurrentTest;
            if (crt != null)
            {
                // A test still open, with EndDate at DateTime.MaxValue, for more than 10 seconds
                // is marked as timed out. Example: started at 10:00:00 and still open at 10:00:11,
                // it gets ErrorByTimeout and an EndDate. Clearing CurrentFileInProcessing lets the
                // block that follows move to the next file on this same tick.
                if (crt.StartDate.AddSeconds(10D) < DateTime.Now && crt.EndDate == DateTime.MaxValue)
                {
                    crt.ErrorByTimeout = true;
                    crt.EndDate = DateTime.Now;
                    Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing = string.Empty;
                }
            }

            // An empty current file means no test is running, so the next file is chosen. When
            // none remain, InitNextStepCCTest sets TestCompleted and the following tick finalizes
            // the run.
            if ( string.IsNullOrEmpty(Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing) )
            {
                InitNextStepCCTest();
            }

            if (Tests.CodeCompletion.ExecuteTest.NeedStartCurrentTest)
            {
                ExecCCTestStep();
            }
            // Reattaches the handler for the next poll. This is skipped only on the finalize path
            // above.
            _ccTestTimer.Tick += ccTestTimer_Tick;
        }

        /// <summary>
        /// Asks for confirmation. On yes, it rebuilds TestList from every file directly in
        /// TestFolder (no subfolders, any extension), marks the run as in progress and appends a
        /// start line to the result file. On no, it clears the flags and the list. Any exception,
        /// such as a missing folder, goes to LogCCTestException.
        /// </summary>
        private void InitCCTest()
        {
            try
            {
                Tests.CodeCompletion.ExecuteTest.ConfirmOK = Tests.CodeCompletion.StartCCTestConfirmationForm.Confirm();
                if (Tests.CodeCompletion.ExecuteTest.ConfirmOK)
                {
                    Tests.CodeCompletion.ExecuteTest.TestList.Clear();
                    string[] files = Directory.GetFiles(Tests.CodeCompletion.ExecuteTest.TestFolder);
                    Tests.CodeCompletion.TestProcessingRecord trsd;
                    foreach (string fileName in files)
                    {
                        trsd = new Tests.CodeCompletion.TestProcessingRecord();
                        trsd.FileName = fileName;
                        // The full path is the key, and full paths from one directory listing are
                        // unique, so Add does not meet duplicate keys.
                        Tests.CodeCompletion.ExecuteTest.TestList.Add(fileName, trsd);
                    }

                    Tests.CodeCompletion.ExecuteTest.InProcessing = true;
                    Tests.CodeCompletion.ExecuteTest.NeedStartProcessing = false;
                    Tests.CodeCompletion.ExecuteTest.CurrentTestInProcessing = false;
                    // Written without a leading newline. Later entries begin with
                    // Environment.NewLine, so each result lands on its own line after this one.
                    System.IO.File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, string.Format("Start date: {0}", DateTime.Now));
                }
                else
                {
                    Tests.CodeCompletion.ExecuteTest.NeedStartProcessing = false;
                    Tests.CodeCompletion.ExecuteTest.InProcessing = false;
                    Tests.CodeCompletion.ExecuteTest.CurrentTestInProcessing = false;
                    Tests.CodeCompletion.ExecuteTest.TestList.Clear();
                }
            }
            catch (System.Exception ex)
            {
                LogCCTestException(ex);
            }
        }

        /// <summary>
        /// Appends the message and stack trace to the result file, each preceded by a newline. When
        /// no result file is configured it throws the exception again, so it reaches the caller
        /// instead of being swallowed.
        /// </summary>
        private void LogCCTestException(System.Exception ex)
        {
            if (!string.IsNullOrEmpty(Tests.CodeCompletion.ExecuteTest.TestResultFile))
            {
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, ex.Message);
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, ex.StackTrace); 
            }
            else
            { throw ex; }
        }

        /// <summary>
        /// Takes the next file from ExecuteTest.NextFile. An empty value marks the run complete and
        /// clears the current-test state. Otherwise it records the file and sets
        /// NeedStartCurrentTest so the same tick calls ExecCCTestStep.
        /// </summary>
        private void InitNextStepCCTest()
        {
            string s = Tests.CodeCompletion.ExecuteTest.NextFile;
            if (string.IsNullOrEmpty(s))
            {
                Tests.CodeCompletion.ExecuteTest.TestCompleted = true;
                Tests.CodeCompletion.ExecuteTest.CurrentTestInProcessing = false;
                Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing = string.Empty;
                return;
            }

            Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing = s;
            Tests.CodeCompletion.ExecuteTest.NeedStartCurrentTest = true;
        }

        /// <summary>
        /// Runs one test file. The first TestCC element gives the script and caret offset. Each
        /// CCItem gives an expected entry with integer InsightType and DbObjectType codes that are
        /// cast to enums and stored in CcExpectedList. ShowCodeCompletion then opens the member
        /// list at that caret. Missing elements or attributes and unparsable numbers throw, and the
        /// catch logs them.
        /// </summary>
        private void ExecCCTestStep()
        { 
            try 
            {
                Tests.CodeCompletion.ExecuteTest.NeedStartCurrentTest = false;
                Tests.CodeCompletion.ExecuteTest.CurrentTestInProcessing = true;
                Tests.CodeCompletion.ExecuteTest.CurrentTest.StartDate = DateTime.Now;

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With no resolver, the document loads without fetching any external DTD or entity
                // that a test file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(File.ReadAllText(Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing));

                System.Xml.XmlNodeList lst;
                lst = xmlDoc.GetElementsByTagName("TestCC");
                // Only the first TestCC element is used. A file without one makes lst[0] null, and
                // the NullReferenceException that follows is logged by the catch.
                string s = lst[0].Attributes["CurrentOffset"].Value;
                // The text is replaced before the caret is moved, so CurrentOffset is measured
                // against the test script and not against the earlier contents.
                Editor.Document.Text = lst[0].Attributes["ScriptBody"].Value;
                Editor.Caret.Offset = int.Parse(s);

                Tests.CodeCompletion.ExecuteTest.CcExpectedList.Clear();
                lst = xmlDoc.GetElementsByTagName("CCItem");
                Tests.CodeCompletion.CcExpectedRecord ccr;
                int ienum;
                foreach (System.Xml.XmlNode nd in lst)
                {
                    ccr = new Tests.CodeCompletion.CcExpectedRecord();
                    ccr.ItemValue = nd.Attributes["Value"].Value;
                    s = nd.Attributes["InsightType"].Value;
                    ienum = int.Parse(s);
                    // A cast from int to an enum does not check the range, so an unknown code is
                    // stored as an unnamed enum value rather than rejected.
                    ccr.InsightTypeEnum = (InsightItemTypeEnum)ienum;
                    s = nd.Attributes["DbObjectType"].Value;
                    ienum = int.Parse(s);
                    ccr.ObjectTypeEnum = (ToadObjectType)ienum;
                    Tests.CodeCompletion.ExecuteTest.CcExpectedList.Add(ccr);
                }

                ShowCodeCompletion();
            }
            catch (System.Exception ex)
            {
                LogCCTestException(ex);
            }
        }

        /// <summary>
        /// Writes one block per failed record and then a summary. Later ifs overwrite errType, so
        /// timeout wins over wrong contents, which wins over wrong order. Example: a record with
        /// both ErrorOrder and ErrorContent is reported as "Wrong contents". The editor is then
        /// cleared and re-enabled.
        /// </summary>
        private void FinalizeCCTest()
        {
            int errCount = 0;
            string errType;
            foreach (var rcrd in Tests.CodeCompletion.ExecuteTest.TestList.Values)
            {
                if (rcrd.ErrorByTimeout || rcrd.ErrorContent || rcrd.ErrorOrder)
                {
                    errCount++;
                    errType = string.Empty;
                    if (rcrd.ErrorOrder) { errType = "Wrong order only, content is OK"; }
                    if (rcrd.ErrorContent) { errType = "Wrong contents"; }
                    if (rcrd.ErrorByTimeout) { errType = "Timeout (10 sec)"; }
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Path.GetFileName(rcrd.FileName) + " : " + errType);
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, rcrd.Comment);
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                    File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, "-----------------------------------------------");
                }
            }

            // The summary lines and the opening of the result file happen only when the run was
            // confirmed, so a declined run writes nothing here.
            if (Tests.CodeCompletion.ExecuteTest.ConfirmOK)
            {
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, string.Format("End date: {0}", DateTime.Now)); 
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                // The total counts every record in TestList, including those that passed. Errors
                // counts only records with at least one error flag.
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, string.Format("Total: {0}", Tests.CodeCompletion.ExecuteTest.TestList.Values.Count)); 
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, Environment.NewLine);
                File.AppendAllText(Tests.CodeCompletion.ExecuteTest.TestResultFile, string.Format("Errors: {0}", errCount));
            }
            Tests.CodeCompletion.ExecuteTest.NeedStartProcessing = false;
            Tests.CodeCompletion.ExecuteTest.NeedStartCurrentTest = false;
            Tests.CodeCompletion.ExecuteTest.CurrentFileInProcessing = string.Empty;
            Editor.Document.Text = string.Empty;
            Enabled = true;

            // Process.Start on a file path opens the result file with the shell's associated
            // application.
            if (Tests.CodeCompletion.ExecuteTest.ConfirmOK)
            { Process.Start(Tests.CodeCompletion.ExecuteTest.TestResultFile); }
        }

        /// <summary>
        /// Disposes the container components, removes any split view, disposes the document and
        /// unsubscribes from NotificationManager, matching the AddSubscriber call in the
        /// constructor. The base class is disposed last, after the editor state has been released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                syntaxEditor.SplitType = SyntaxEditorSplitType.None;
                if (syntaxEditor.Document != null)
                {
                    syntaxEditor.Document.Dispose();
                }
                NotificationManager.RemoveSubscriber(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the editor with a manually outlined document that marks modified lines, the
        /// BarManager, PopupMenu and TrlMenu with their items, and the event wiring.
        /// DefaultContextMenuEnabled is false so PopupMenu replaces the editor's own menu.
        /// bbiDescribeAtCursor starts disabled and is toggled by the focus handlers. bbiAutomation
        /// is never visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorControl));
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.BarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.PopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiStartTestCC = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCommentLines = new DevExpress.XtraBars.BarButtonItem();
            this.bbiUncommentLines = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMakeUppercase = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMakeLowercase = new DevExpress.XtraBars.BarButtonItem();
            this.bsiOutlining = new DevExpress.XtraBars.BarSubItem();
            this.bbiCollapseAllNodes = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExpandAllNodes = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetNumberedBookmark = new DevExpress.XtraBars.BarSubItem();
            this.bbiSetBookmark0 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark1 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark2 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark3 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark4 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark5 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark6 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark7 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark8 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetBookmark9 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToNumberedBookmark = new DevExpress.XtraBars.BarSubItem();
            this.bbiGoToBookmark0 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark1 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark2 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark3 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark4 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark5 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark6 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark7 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark8 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGoToBookmark9 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiVirtualView = new DevExpress.XtraBars.BarButtonItem();
            this.btnPublishView = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSurroundWith = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSendScriptToCreateProcedure = new DevExpress.XtraBars.BarButtonItem();
            this.AdvancedBarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.bbiCreateSnippet = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOptimizeSql = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDatabaseTuningAdvisor = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDescribeAtCursor = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCut = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bbiPaste = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAutomation = new DevExpress.XtraBars.BarButtonItem();
            this.timerAutoList = new System.Windows.Forms.Timer(this.components);
            this.TrlMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.BarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrlMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // syntaxEditor
            // 
            this.syntaxEditor.AllowDrop = true;
            this.syntaxEditor.ContentDividersVisible = true;
            this.syntaxEditor.DefaultContextMenuEnabled = false;
            resources.ApplyResources(this.syntaxEditor, "syntaxEditor");
            document1.LineModificationMarkingEnabled = true;
            document1.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Manual;
            this.syntaxEditor.Document = document1;
            this.helpTopicProvider.SetHelpFile(this.syntaxEditor, "");
            this.helpTopicProvider.SetHelpTopic(this.syntaxEditor, "");
            this.syntaxEditor.IndicatorMarginWidth = 17;
            this.syntaxEditor.Name = "syntaxEditor";
            this.BarManager.SetPopupContextMenu(this.syntaxEditor, this.PopupMenu);
            this.syntaxEditor.WordWrapGlyphVisible = true;
            this.syntaxEditor.CodeSnippetActivating += new ActiproSoftware.SyntaxEditor.CodeSnippetEventHandler(this.syntaxEditor_CodeSnippetActivating);
            this.syntaxEditor.CodeSnippetFieldActivated += new ActiproSoftware.SyntaxEditor.CodeSnippetFieldEventHandler(this.syntaxEditor_CodeSnippetFieldActivated);
            this.syntaxEditor.PasteDragDrop += new ActiproSoftware.SyntaxEditor.PasteDragDropEventHandler(this.syntaxEditor_PasteDragDrop);
            this.syntaxEditor.SelectionChanged += new SelectionEventHandler(this.syntaxEditor_SelectionChanged);
            this.syntaxEditor.TriggerActivated += new ActiproSoftware.SyntaxEditor.TriggerEventHandler(this.syntaxEditor_TriggerActivated);
            this.syntaxEditor.ViewBracketHighlightingUpdate += new ActiproSoftware.SyntaxEditor.EditorViewBracketHighlightingEventHandler(this.syntaxEditor_ViewBracketHighlightingUpdate);
            this.syntaxEditor.ViewMouseDown += new ActiproSoftware.SyntaxEditor.EditorViewMouseEventHandler(this.syntaxEditor_ViewMouseDown);
            this.syntaxEditor.ViewMouseHover += new ActiproSoftware.SyntaxEditor.EditorViewMouseEventHandler(this.syntaxEditor_ViewMouseHover);
            this.syntaxEditor.DragDrop += new System.Windows.Forms.DragEventHandler(this.syntaxEditor_DragDrop);
            this.syntaxEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.syntaxEditor_KeyDown);
            this.syntaxEditor.Leave += new System.EventHandler(this.syntaxEditor_Leave);
            // 
            // BarManager
            // 
            this.BarManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories1"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories2"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories3"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories4"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("BarManager.Categories5")))});
            this.BarManager.DockingEnabled = false;
            this.BarManager.Form = this;
            this.BarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiCut,
            this.bbiCopy,
            this.bbiPaste,
            this.bbiSetNumberedBookmark,
            this.bbiGoToNumberedBookmark,
            this.bbiSetBookmark0,
            this.bbiSetBookmark1,
            this.bbiSetBookmark2,
            this.bbiSetBookmark3,
            this.bbiSetBookmark4,
            this.bbiSetBookmark5,
            this.bbiSetBookmark6,
            this.bbiSetBookmark7,
            this.bbiSetBookmark8,
            this.bbiSetBookmark9,
            this.bbiGoToBookmark0,
            this.bbiGoToBookmark1,
            this.bbiGoToBookmark2,
            this.bbiGoToBookmark3,
            this.bbiGoToBookmark4,
            this.bbiGoToBookmark5,
            this.bbiGoToBookmark6,
            this.bbiGoToBookmark7,
            this.bbiGoToBookmark8,
            this.bbiGoToBookmark9,
            this.bbiSurroundWith,
            this.AdvancedBarSubItem,
            this.bbiMakeUppercase,
            this.bbiMakeLowercase,
            this.bbiStartTestCC,
            this.bbiCommentLines,
            this.bbiUncommentLines,
            this.bbiDescribeAtCursor,
            this.bsiOutlining,
            this.bbiCollapseAllNodes,
            this.bbiExpandAllNodes,
            this.bbiOptimizeSql,
            this.bbiDatabaseTuningAdvisor,
            this.bbiSendScriptToCreateProcedure,
            this.bbiVirtualView,
            this.btnPublishView,
            this.bbiSelectAll,
            this.bbiAutomation,
            this.bbiCreateSnippet});
            this.BarManager.MaxItemId = 52;
            // 
            // PopupMenu
            // 
            this.PopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiStartTestCC),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCommentLines),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiUncommentLines),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMakeUppercase),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMakeLowercase),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiOutlining),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetNumberedBookmark, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToNumberedBookmark),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiVirtualView, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPublishView, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSurroundWith, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSendScriptToCreateProcedure, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.AdvancedBarSubItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbiDescribeAtCursor, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSelectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAutomation)});
            this.PopupMenu.Manager = this.BarManager;
            this.PopupMenu.Name = "PopupMenu";
            this.PopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
            // 
            // bbiStartTestCC
            // 
            resources.ApplyResources(this.bbiStartTestCC, "bbiStartTestCC");
            this.bbiStartTestCC.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.bbiStartTestCC.Id = 44;
            this.bbiStartTestCC.ImageIndex = 511;
            this.bbiStartTestCC.Name = "bbiStartTestCC";
            this.bbiStartTestCC.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartCCTest_ItemClick);
            // 
            // bbiCommentLines
            // 
            resources.ApplyResources(this.bbiCommentLines, "bbiCommentLines");
            this.bbiCommentLines.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.bbiCommentLines.Id = 35;
            this.bbiCommentLines.ImageIndex = 292;
            this.bbiCommentLines.Name = "bbiCommentLines";
            this.bbiCommentLines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCommentLines_ItemClick);
            // 
            // bbiUncommentLines
            // 
            resources.ApplyResources(this.bbiUncommentLines, "bbiUncommentLines");
            this.bbiUncommentLines.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.bbiUncommentLines.Id = 36;
            this.bbiUncommentLines.ImageIndex = 293;
            this.bbiUncommentLines.Name = "bbiUncommentLines";
            this.bbiUncommentLines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUncommentLines_ItemClick);
            // 
            // bbiMakeUppercase
            // 
            resources.ApplyResources(this.bbiMakeUppercase, "bbiMakeUppercase");
            this.bbiMakeUppercase.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.bbiMakeUppercase.Id = 33;
            this.bbiMakeUppercase.ImageIndex = 182;
            this.bbiMakeUppercase.Name = "bbiMakeUppercase";
            this.bbiMakeUppercase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMakeUppercase_ItemClick);
            // 
            // bbiMakeLowercase
            // 
            resources.ApplyResources(this.bbiMakeLowercase, "bbiMakeLowercase");
            this.bbiMakeLowercase.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.bbiMakeLowercase.Id = 34;
            this.bbiMakeLowercase.ImageIndex = 183;
            this.bbiMakeLowercase.Name = "bbiMakeLowercase";
            this.bbiMakeLowercase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMakeLowercase_ItemClick);
            // 
            // bsiOutlining
            // 
            resources.ApplyResources(this.bsiOutlining, "bsiOutlining");
            this.bsiOutlining.CategoryGuid = new System.Guid("6da08ff4-f261-401b-b182-1a6583bb9fa7");
            this.bsiOutlining.Id = 38;
            this.bsiOutlining.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCollapseAllNodes),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExpandAllNodes)});
            this.bsiOutlining.Name = "bsiOutlining";
            // 
            // bbiCollapseAllNodes
            // 
            resources.ApplyResources(this.bbiCollapseAllNodes, "bbiCollapseAllNodes");
            this.bbiCollapseAllNodes.CategoryGuid = new System.Guid("6da08ff4-f261-401b-b182-1a6583bb9fa7");
            this.bbiCollapseAllNodes.Id = 39;
            this.bbiCollapseAllNodes.Name = "bbiCollapseAllNodes";
            this.bbiCollapseAllNodes.Tag = "Editor.CollapseAllNodes";
            this.bbiCollapseAllNodes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCollapseAllNodes_ItemClick);
            // 
            // bbiExpandAllNodes
            // 
            resources.ApplyResources(this.bbiExpandAllNodes, "bbiExpandAllNodes");
            this.bbiExpandAllNodes.CategoryGuid = new System.Guid("6da08ff4-f261-401b-b182-1a6583bb9fa7");
            this.bbiExpandAllNodes.Id = 40;
            this.bbiExpandAllNodes.Name = "bbiExpandAllNodes";
            this.bbiExpandAllNodes.Tag = "Editor.ExpandAllNodes";
            this.bbiExpandAllNodes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExpandAllNodes_ItemClick);
            // 
            // bbiSetNumberedBookmark
            // 
            resources.ApplyResources(this.bbiSetNumberedBookmark, "bbiSetNumberedBookmark");
            this.bbiSetNumberedBookmark.CategoryGuid = new System.Guid("f30cbc53-40e6-4ea0-b307-77b275773c2e");
            this.bbiSetNumberedBookmark.Id = 10;
            this.bbiSetNumberedBookmark.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark0),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark1),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark2),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark3),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark4),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark5),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark6),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark7),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark8),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetBookmark9)});
            this.bbiSetNumberedBookmark.Name = "bbiSetNumberedBookmark";
            // 
            // bbiSetBookmark0
            // 
            resources.ApplyResources(this.bbiSetBookmark0, "bbiSetBookmark0");
            this.bbiSetBookmark0.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark0.Id = 13;
            this.bbiSetBookmark0.Name = "bbiSetBookmark0";
            this.bbiSetBookmark0.Tag = "Editor.SetBookmark0";
            // 
            // bbiSetBookmark1
            // 
            resources.ApplyResources(this.bbiSetBookmark1, "bbiSetBookmark1");
            this.bbiSetBookmark1.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark1.Id = 14;
            this.bbiSetBookmark1.Name = "bbiSetBookmark1";
            this.bbiSetBookmark1.Tag = "Editor.SetBookmark1";
            // 
            // bbiSetBookmark2
            // 
            resources.ApplyResources(this.bbiSetBookmark2, "bbiSetBookmark2");
            this.bbiSetBookmark2.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark2.Id = 15;
            this.bbiSetBookmark2.Name = "bbiSetBookmark2";
            this.bbiSetBookmark2.Tag = "Editor.SetBookmark2";
            // 
            // bbiSetBookmark3
            // 
            resources.ApplyResources(this.bbiSetBookmark3, "bbiSetBookmark3");
            this.bbiSetBookmark3.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark3.Id = 16;
            this.bbiSetBookmark3.Name = "bbiSetBookmark3";
            this.bbiSetBookmark3.Tag = "Editor.SetBookmark3";
            // 
            // bbiSetBookmark4
            // 
            resources.ApplyResources(this.bbiSetBookmark4, "bbiSetBookmark4");
            this.bbiSetBookmark4.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark4.Id = 17;
            this.bbiSetBookmark4.Name = "bbiSetBookmark4";
            this.bbiSetBookmark4.Tag = "Editor.SetBookmark4";
            // 
            // bbiSetBookmark5
            // 
            resources.ApplyResources(this.bbiSetBookmark5, "bbiSetBookmark5");
            this.bbiSetBookmark5.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark5.Id = 18;
            this.bbiSetBookmark5.Name = "bbiSetBookmark5";
            this.bbiSetBookmark5.Tag = "Editor.SetBookmark5";
            // 
            // bbiSetBookmark6
            // 
            resources.ApplyResources(this.bbiSetBookmark6, "bbiSetBookmark6");
            this.bbiSetBookmark6.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark6.Id = 19;
            this.bbiSetBookmark6.Name = "bbiSetBookmark6";
            this.bbiSetBookmark6.Tag = "Editor.SetBookmark6";
            // 
            // bbiSetBookmark7
            // 
            resources.ApplyResources(this.bbiSetBookmark7, "bbiSetBookmark7");
            this.bbiSetBookmark7.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark7.Id = 20;
            this.bbiSetBookmark7.Name = "bbiSetBookmark7";
            this.bbiSetBookmark7.Tag = "Editor.SetBookmark7";
            // 
            // bbiSetBookmark8
            // 
            resources.ApplyResources(this.bbiSetBookmark8, "bbiSetBookmark8");
            this.bbiSetBookmark8.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark8.Id = 21;
            this.bbiSetBookmark8.Name = "bbiSetBookmark8";
            this.bbiSetBookmark8.Tag = "Editor.SetBookmark8";
            // 
            // bbiSetBookmark9
            // 
            resources.ApplyResources(this.bbiSetBookmark9, "bbiSetBookmark9");
            this.bbiSetBookmark9.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiSetBookmark9.Id = 22;
            this.bbiSetBookmark9.Name = "bbiSetBookmark9";
            this.bbiSetBookmark9.Tag = "Editor.SetBookmark9";
            // 
            // bbiGoToNumberedBookmark
            // 
            resources.ApplyResources(this.bbiGoToNumberedBookmark, "bbiGoToNumberedBookmark");
            this.bbiGoToNumberedBookmark.CategoryGuid = new System.Guid("f30cbc53-40e6-4ea0-b307-77b275773c2e");
            this.bbiGoToNumberedBookmark.Id = 11;
            this.bbiGoToNumberedBookmark.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark0),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark1),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark2),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark3),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark4),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark5),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark6),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark7),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark8),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGoToBookmark9)});
            this.bbiGoToNumberedBookmark.Name = "bbiGoToNumberedBookmark";
            // 
            // bbiGoToBookmark0
            // 
            resources.ApplyResources(this.bbiGoToBookmark0, "bbiGoToBookmark0");
            this.bbiGoToBookmark0.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark0.Id = 23;
            this.bbiGoToBookmark0.Name = "bbiGoToBookmark0";
            this.bbiGoToBookmark0.Tag = "Editor.GoToBookmark0";
            // 
            // bbiGoToBookmark1
            // 
            resources.ApplyResources(this.bbiGoToBookmark1, "bbiGoToBookmark1");
            this.bbiGoToBookmark1.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark1.Id = 24;
            this.bbiGoToBookmark1.Name = "bbiGoToBookmark1";
            this.bbiGoToBookmark1.Tag = "Editor.GoToBookmark1";
            // 
            // bbiGoToBookmark2
            // 
            resources.ApplyResources(this.bbiGoToBookmark2, "bbiGoToBookmark2");
            this.bbiGoToBookmark2.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark2.Id = 25;
            this.bbiGoToBookmark2.Name = "bbiGoToBookmark2";
            this.bbiGoToBookmark2.Tag = "Editor.GoToBookmark2";
            // 
            // bbiGoToBookmark3
            // 
            resources.ApplyResources(this.bbiGoToBookmark3, "bbiGoToBookmark3");
            this.bbiGoToBookmark3.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark3.Id = 26;
            this.bbiGoToBookmark3.Name = "bbiGoToBookmark3";
            this.bbiGoToBookmark3.Tag = "Editor.GoToBookmark3";
            // 
            // bbiGoToBookmark4
            // 
            resources.ApplyResources(this.bbiGoToBookmark4, "bbiGoToBookmark4");
            this.bbiGoToBookmark4.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark4.Id = 27;
            this.bbiGoToBookmark4.Name = "bbiGoToBookmark4";
            this.bbiGoToBookmark4.Tag = "Editor.GoToBookmark4";
            // 
            // bbiGoToBookmark5
            // 
            resources.ApplyResources(this.bbiGoToBookmark5, "bbiGoToBookmark5");
            this.bbiGoToBookmark5.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark5.Id = 28;
            this.bbiGoToBookmark5.Name = "bbiGoToBookmark5";
            this.bbiGoToBookmark5.Tag = "Editor.GoToBookmark5";
            // 
            // bbiGoToBookmark6
            // 
            resources.ApplyResources(this.bbiGoToBookmark6, "bbiGoToBookmark6");
            this.bbiGoToBookmark6.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark6.Id = 29;
            this.bbiGoToBookmark6.Name = "bbiGoToBookmark6";
            this.bbiGoToBookmark6.Tag = "Editor.GoToBookmark6";
            // 
            // bbiGoToBookmark7
            // 
            resources.ApplyResources(this.bbiGoToBookmark7, "bbiGoToBookmark7");
            this.bbiGoToBookmark7.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark7.Id = 30;
            this.bbiGoToBookmark7.Name = "bbiGoToBookmark7";
            this.bbiGoToBookmark7.Tag = "Editor.GoToBookmark7";
            // 
            // bbiGoToBookmark8
            // 
            resources.ApplyResources(this.bbiGoToBookmark8, "bbiGoToBookmark8");
            this.bbiGoToBookmark8.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark8.Id = 31;
            this.bbiGoToBookmark8.Name = "bbiGoToBookmark8";
            this.bbiGoToBookmark8.Tag = "Editor.GoToBookmark8";
            // 
            // bbiGoToBookmark9
            // 
            resources.ApplyResources(this.bbiGoToBookmark9, "bbiGoToBookmark9");
            this.bbiGoToBookmark9.CategoryGuid = new System.Guid("f1ce4649-55c5-45d4-bf2d-3642e9dfeaad");
            this.bbiGoToBookmark9.Id = 32;
            this.bbiGoToBookmark9.Name = "bbiGoToBookmark9";
            this.bbiGoToBookmark9.Tag = "Editor.GoToBookmark9";
            // 
            // bbiVirtualView
            // 
            resources.ApplyResources(this.bbiVirtualView, "bbiVirtualView");
            this.bbiVirtualView.Id = 47;
            this.bbiVirtualView.Name = "bbiVirtualView";
            this.bbiVirtualView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiVirtualView_ItemClick);
            // 
            // btnPublishView
            // 
            resources.ApplyResources(this.btnPublishView, "btnPublishView");
            this.btnPublishView.Id = 48;
            this.btnPublishView.ImageIndex = 806;
            this.btnPublishView.Name = "btnPublishView";
            this.btnPublishView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPublishView_ItemClick);
            // 
            // bbiSurroundWith
            // 
            resources.ApplyResources(this.bbiSurroundWith, "bbiSurroundWith");
            this.bbiSurroundWith.CategoryGuid = new System.Guid("09fe76b6-3c10-409e-b28e-70a25c055ac5");
            this.bbiSurroundWith.Id = 24;
            this.bbiSurroundWith.ImageIndex = 312;
            this.bbiSurroundWith.Name = "bbiSurroundWith";
            this.bbiSurroundWith.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSurroundWith_ItemClick);
            // 
            // bbiSendScriptToCreateProcedure
            // 
            resources.ApplyResources(this.bbiSendScriptToCreateProcedure, "bbiSendScriptToCreateProcedure");
            this.bbiSendScriptToCreateProcedure.Id = 46;
            this.bbiSendScriptToCreateProcedure.Name = "bbiSendScriptToCreateProcedure";
            this.bbiSendScriptToCreateProcedure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSendScriptToCreateProcedure_ItemClick);
            // 
            // AdvancedBarSubItem
            // 
            resources.ApplyResources(this.AdvancedBarSubItem, "AdvancedBarSubItem");
            this.AdvancedBarSubItem.CategoryGuid = new System.Guid("0017e8bd-592d-4cb0-8850-fb1ed11a61e2");
            this.AdvancedBarSubItem.Id = 28;
            this.AdvancedBarSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCreateSnippet),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOptimizeSql),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDatabaseTuningAdvisor)});
            this.AdvancedBarSubItem.Name = "AdvancedBarSubItem";
            // 
            // bbiCreateSnippet
            // 
            resources.ApplyResources(this.bbiCreateSnippet, "bbiCreateSnippet");
            this.bbiCreateSnippet.Id = 51;
            this.bbiCreateSnippet.Name = "bbiCreateSnippet";
            this.bbiCreateSnippet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCreateSnippet_ItemClick);
            // 
            // bbiOptimizeSql
            // 
            resources.ApplyResources(this.bbiOptimizeSql, "bbiOptimizeSql");
            this.bbiOptimizeSql.Id = 42;
            this.bbiOptimizeSql.ImageIndex = 223;
            this.bbiOptimizeSql.Name = "bbiOptimizeSql";
            this.bbiOptimizeSql.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOptimizeSql_ItemClick);
            // 
            // bbiDatabaseTuningAdvisor
            // 
            resources.ApplyResources(this.bbiDatabaseTuningAdvisor, "bbiDatabaseTuningAdvisor");
            this.bbiDatabaseTuningAdvisor.Id = 43;
            this.bbiDatabaseTuningAdvisor.Name = "bbiDatabaseTuningAdvisor";
            this.bbiDatabaseTuningAdvisor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDatabaseTuningAdvisor_ItemClick);
            // 
            // bbiDescribeAtCursor
            // 
            resources.ApplyResources(this.bbiDescribeAtCursor, "bbiDescribeAtCursor");
            this.bbiDescribeAtCursor.Enabled = false;
            this.bbiDescribeAtCursor.Id = 37;
            this.bbiDescribeAtCursor.Name = "bbiDescribeAtCursor";
            this.bbiDescribeAtCursor.Tag = "Editor.ViewObjectAtCursor";
            this.bbiDescribeAtCursor.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.bbiDescribeAtCursor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDescribeAtCursor_ItemClick);
            // 
            // bbiCut
            // 
            resources.ApplyResources(this.bbiCut, "bbiCut");
            this.bbiCut.CategoryGuid = new System.Guid("f30cbc53-40e6-4ea0-b307-77b275773c2e");
            this.bbiCut.Id = 2;
            this.bbiCut.ImageIndex = 0;
            this.bbiCut.Name = "bbiCut";
            this.bbiCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCut_ItemClick);
            // 
            // bbiCopy
            // 
            resources.ApplyResources(this.bbiCopy, "bbiCopy");
            this.bbiCopy.CategoryGuid = new System.Guid("f30cbc53-40e6-4ea0-b307-77b275773c2e");
            this.bbiCopy.Id = 3;
            this.bbiCopy.ImageIndex = 1;
            this.bbiCopy.Name = "bbiCopy";
            this.bbiCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopy_ItemClick);
            // 
            // bbiPaste
            // 
            resources.ApplyResources(this.bbiPaste, "bbiPaste");
            this.bbiPaste.CategoryGuid = new System.Guid("f30cbc53-40e6-4ea0-b307-77b275773c2e");
            this.bbiPaste.Id = 4;
            this.bbiPaste.ImageIndex = 2;
            this.bbiPaste.Name = "bbiPaste";
            this.bbiPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPaste_ItemClick);
            // 
            // bbiSelectAll
            // 
            resources.ApplyResources(this.bbiSelectAll, "bbiSelectAll");
            this.bbiSelectAll.Id = 48;
            this.bbiSelectAll.Name = "bbiSelectAll";
            this.bbiSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSelectAll_CheckedChanged);
            // 
            // bbiAutomation
            // 
            resources.ApplyResources(this.bbiAutomation, "bbiAutomation");
            this.bbiAutomation.Id = 50;
            this.bbiAutomation.Name = "bbiAutomation";
            this.bbiAutomation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAutomation_ItemClick);
            this.bbiAutomation.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // timerAutoList
            // 
            this.timerAutoList.Tick += new System.EventHandler(this.timerAutoList_Tick);
            // 
            // TrlMenu
            // 
            this.TrlMenu.Manager = this.BarManager;
            this.TrlMenu.Name = "TrlMenu";
            // 
            // EditorControl
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.syntaxEditor);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "EditorControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.BarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrlMenu)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Created on first access, docked at the top and sent to the back. WinForms docks controls
        /// from the back of the z-order first, so the bar takes the top strip before the other
        /// children are laid out.
        /// </summary>
        private FindReplaceControl FindReplace
        {
            get
            {
                if (this.findReplaceControl == null)
                {
                    this.findReplaceControl = new FindReplaceControl(this, this.FindReplaceOptions);
                    this.findReplaceControl.Dock = DockStyle.Top;
                    this.Controls.Add(this.findReplaceControl);
                    this.findReplaceControl.SendToBack();
                }
                return this.findReplaceControl;
            }
        }

        /// <summary>
        /// The layout is built in every mode, but language, actions, notifications, margin width,
        /// focus handlers, renderer and settings are applied only outside design mode. The renderer
        /// is assigned before updateSettings because UpdateBackColor fills the margins only when
        /// the renderer is a VisualStudio2005SyntaxEditorRenderer.
        /// </summary>
        public EditorControl()
        {
            this.InitializeComponent();
            if (!Global.InDesignMode)
            {
                this.syntaxEditor.Document.Language = EditorLanguages.GetDefaultLanguage();
                ActionsRenderer.AttachActions(this, this.BarManager);
                NotificationManager.AddSubscriber(this);
                using (Graphics g = this.syntaxEditor.CreateGraphics())
                {
                    // Measures "000" in the margin font, so the line number margin is wide enough
                    // for three digits.
                    this.syntaxEditor.LineNumberMarginWidth = g.MeasureString("000", this.syntaxEditor.LineNumberMarginFont).ToSize().Width;
                }
                this.syntaxEditor.GotFocus += new EventHandler(this.syntaxEditor_GotFocus);
                this.syntaxEditor.LostFocus += new EventHandler(this.syntaxEditor_LostFocus);
                this.syntaxEditor.Renderer = new VisualStudio2005SyntaxEditorRenderer();
                this.updateSettings();
                this.bbiSendScriptToCreateProcedure.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 62, 96 });
                this.btnPublishView.Visibility = BarItemVisibility.Never;
                this.isPublishingMenuItemVisible = false;
            }
            // Set outside the design-mode check, so the test item is hidden unless
            // ExecuteTest.AllowTestCodeCompletion is true in every mode.
            this.bbiStartTestCC.Visibility = Tests.CodeCompletion.ExecuteTest.AllowTestCodeCompletion ? BarItemVisibility.Always : BarItemVisibility.Never;
            this.BarManager.Images = Global.ImageList;
        }

        /// <summary>
        /// Flashes a square beacon centred on the caret character. Example: character bounds X=100,
        /// Y=40, Height=16 and beacon size 30 give halfLineOffset 8, X=85 and Y=40-15+8=33, so the
        /// square's centre is (100, 48): the left edge of the character, halfway down the line.
        /// r.Width is used for the vertical shift because the square's width equals its height.
        /// </summary>
        public void LocateCaret()
        {
            Rectangle r = this.syntaxEditor.SelectedView.GetCharacterBounds(this.syntaxEditor.Caret.Offset);
            int halfLineOffset = r.Height / 2;
            r.Width = EditorSettings.Instance.LocatorBeaconSize;
            r.Height = EditorSettings.Instance.LocatorBeaconSize;
            r.X -= r.Width / 2;
            r.Y = (r.Y - r.Width / 2) + halfLineOffset;
            LocatorBeacon beacon = new LocatorBeacon();
            beacon.BaseColor = EditorSettings.Instance.LocatorBeaconColor;
            beacon.Duration = EditorSettings.Instance.LocatorBeaconDuration;
            beacon.Execute(this.syntaxEditor, r);
        }

        /// <summary>
        /// Applies the shared editor settings and the beacon colour. A delay of 0 or less leaves
        /// the timer interval unchanged, and the trigger handler then raises lists at once without
        /// using the timer.
        /// </summary>
        private void updateSettings()
        {
            ApplyEditorSettings(this.syntaxEditor, this.Connection);
            PositionIndicator.BaseColor = EditorSettings.Instance.LocatorBeaconColor;
            if (EditorSettings.Instance.AutoListDelay > 0)
            {
                this.timerAutoList.Interval = EditorSettings.Instance.AutoListDelay;
            }
        }

        /// <summary>
        /// Static so that any SyntaxEditor can take the global EditorSettings together with a
        /// connection-based background. Document-level settings are skipped when the editor has no
        /// document. Shortcut actions are assigned last, after all display properties.
        /// </summary>
        public static void ApplyEditorSettings(SyntaxEditor syntaxEditor, IConnection connection)
        {
            EditorSettings editorSetting = EditorSettings.Instance;
            syntaxEditor.Font = editorSetting.EditorFont.CreateFont();
            UpdateBackColor(syntaxEditor, connection);

            // Set after the font is replaced, so the minimum line height follows the new font's
            // height.
            syntaxEditor.MinimumDisplayLineHeight = syntaxEditor.Font.Height;
            syntaxEditor.RendererResolved.LineModificationMarkingUnsavedColor = editorSetting.LineModificationMarkingColor;
            syntaxEditor.RendererResolved.IndentationGuideColor = editorSetting.IndentionGuidesColor;
            syntaxEditor.BracketHighlightingVisible = editorSetting.BracketHighlightingVisible;
            syntaxEditor.IndentationGuidesVisible = editorSetting.IndentionGuidesVisible;
            syntaxEditor.IndentType = (ActiproSoftware.SyntaxEditor.IndentType)editorSetting.IndentType;
            syntaxEditor.IndicatorMarginVisible = editorSetting.IndicatorMarginVisible;
            syntaxEditor.LineNumberMarginVisible = editorSetting.LineNumberMarginVisible;
            syntaxEditor.WordWrapColumnIndex = editorSetting.WordWrapColumnIndex;
            syntaxEditor.WordWrap = (WordWrapType)editorSetting.WordWrapType;
            syntaxEditor.WhitespaceLineEndsVisible = editorSetting.WhitespaceLineEndsVisible;
            syntaxEditor.WhitespaceSpacesVisible = editorSetting.WhitespaceSpacesVisible;
            syntaxEditor.WhitespaceTabsVisible = editorSetting.WhitespaceTabsVisible;
            syntaxEditor.CurrentLineHighlightingVisible = true;
            syntaxEditor.RendererResolved.CurrentLineHighlightExtendsToMargins = true;
            // The setting's value is what remains in effect, because it is assigned after the
            // earlier assignment of true.
            syntaxEditor.CurrentLineHighlightingVisible = editorSetting.CurrentLineHighlightingVisible;
            syntaxEditor.RendererResolved.CurrentLineHighlightBackColor = editorSetting.CurrentLineHighlightBackColor;
            syntaxEditor.RendererResolved.CurrentLineHighlightBorderColor = Color.Transparent;

            if (syntaxEditor.Document != null)
            {
                syntaxEditor.Document.LineModificationMarkingEnabled = editorSetting.LineModificationMarkingEnabled;
                syntaxEditor.Document.TabSize = editorSetting.CharsInTab;
                syntaxEditor.Document.AutoConvertTabsToSpaces = editorSetting.ConvertTabsToSpaces;
            }

            EditorShortcut.AssignActions(Shortcuts.Scope.Global, syntaxEditor.CommandLinks);
        }

        public void UpdateBackColor()
        {
            UpdateBackColor(this.syntaxEditor, this.Connection);
        }

        /// <summary>
        /// Starts from the configured background. Only when connection colouring is on and the
        /// connection has a category, it blends in the category colour, passing 0.2 to
        /// Global.MixColors. The same colour is applied to the text area and all three margins, but
        /// only when the resolved renderer is a VisualStudio2005SyntaxEditorRenderer.
        /// </summary>
        private static void UpdateBackColor(SyntaxEditor syntaxEditor, IConnection connection)
        {
            EditorSettings editorSetting = EditorSettings.Instance;
            Color backColor = editorSetting.BackgroundColor;
            if (editorSetting.ApplyConnectionColor && connection != null && connection.ConnectOptions.Category != null)
            {
                backColor = Global.MixColors(backColor, connection.ConnectOptions.Category.Color, 0.2F);
            }

            syntaxEditor.BackColor = backColor;
            VisualStudio2005SyntaxEditorRenderer renderer = syntaxEditor.RendererResolved as VisualStudio2005SyntaxEditorRenderer;
            if (renderer != null)
            {
                renderer.TextAreaBackgroundFill = new SolidColorBackgroundFill(backColor);
                renderer.LineNumberMarginBackgroundFill = new SolidColorBackgroundFill(backColor);
                renderer.IndicatorMarginBackgroundFill = new SolidColorBackgroundFill(backColor);
                renderer.SelectionMarginBackgroundFill = new SolidColorBackgroundFill(backColor);
            }
        }

        /// <summary>
        /// Every key press disables timerAutoList, so a delayed list is dropped while the user
        /// keeps typing, and a new trigger arms it again. The first press may start a background
        /// insight warm-up. The key is then dispatched: Insert toggles overwrite mode, Alt+X
        /// deletes the caret line, the search shortcut searches online, Tab after '*' tries to
        /// expand it, and Ctrl+F, F3, Shift+F3, Alt+R and Escape drive find and replace.
        /// </summary>
        private void syntaxEditor_KeyDown(object sender, KeyEventArgs e)
        {
            this.timerAutoList.Enabled = false;
            if (!this._keyDown)
            {
                this._keyDown = true;
                // The warm-up runs only with global auto-list on, high-performance mode off and a
                // writable document. An empty SelectedDatabase skips it as well.
                if ((EditorSettings.Instance.AutoList && !this.HighPerformanceMode) && !this.syntaxEditor.Document.ReadOnly)
                {
                    string defaultDb = this.SelectedDatabase;
                    if (!string.IsNullOrEmpty(defaultDb))
                    {
                        // Runs on a thread created by Plugin.CreateThread, with the database name
                        // as its argument, so the key press does not wait for the lookup.
                        System.Threading.Thread insightThread = Plugin.CreateThread(new ParameterizedThreadStart(this.InitAskInsight));
                        insightThread.Start(defaultDb);
                    }
                }
            }

            if (((e.KeyCode == Keys.Insert) && (e.Modifiers == Keys.None)))
            {
                this.syntaxEditor.OverwriteMode = !this.syntaxEditor.OverwriteMode;
            }
            else if ((e.KeyCode == Keys.X) && ((e.Modifiers == Keys.Alt) && this.ReadOnly == false))
            {
                // Removes the whole line holding the caret. It is allowed only when ReadOnly is
                // false.
                this.syntaxEditor.Document.Lines.RemoveAt(this.syntaxEditor.Caret.DocumentPosition.Line);
            }
            else if (SearchOnlineShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                this.DoSearchOnline();
            }
            else if (e.KeyCode == Keys.Tab)
            {
                // Example: caret at offset 5 reads the character at 4. Because index must be above
                // 0, a '*' at offset 0 is not examined.
                int index = syntaxEditor.Caret.Offset - 1;
                if (index > 0)
                {
                    string textBefore = syntaxEditor.Document.GetSubstring(index, 1);
                    if (textBefore == "*")
                    {
                        ExpandAsteriskCommand command = new ExpandAsteriskCommand();
                        Editor.SelectedView.RaiseEditCommand(command);
                        // The key is marked handled only when the expansion succeeded, so
                        // otherwise Tab still reaches the editor as a normal key.
                        e.Handled = command.Success;
                    }
                }
            }
            else if (e.KeyCode == Keys.F && e.Modifiers == Keys.Control)
            {
                this.DoFind();
            }
            else if (e.KeyCode == Keys.F3)
            {
                if (e.Modifiers == Keys.None)
                {
                    this.DoFindNext();
                }
                else if (e.Modifiers == Keys.Shift)
                {
                    this.DoFindPrev();
                }
            }
            else if (e.KeyCode == Keys.R && e.Modifiers == Keys.Alt)
            {
                this.DoReplace();
            }
            else if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
            {
                // Reading FindReplace creates the bar if it does not exist yet, so Escape in an
                // editor that has never searched creates the bar and leaves it hidden.
                this.FindReplace.Visible = false;
            }
        }

        /// <summary>
        /// Background warm-up. It parses the literal "SELECT", takes its first chunk and asks the
        /// connection's dialect for insight in the given database, then discards the result.
        /// Casting Connection to the concrete Connection type throws for a null or different
        /// implementation, and the empty catch swallows that and any other failure so the worker
        /// thread never fails.
        /// </summary>
        private void InitAskInsight(object defaultDb)
        {
            try
            {
                IParserChunk chunk = null;
                foreach (IParserChunk tmpChunk in ((Quest.Toad.Db.Connection)Connection).Parser.Chunks("SELECT"))
                {
                    chunk = tmpChunk;
                    break;
                }

                LanguageDialect dialect = ((Quest.Toad.Db.Connection)Connection).Scheme.CodeInsight(Connection);
                HotTokenInsight tokenXplain = null;
                int maxInsightItems = 0;
                InsightLookupRequest insighttRequest = null;
                lock (this)
                {
                    insighttRequest = new InsightLookupRequest();
                }
                dialect.GetInsight(connection, chunk, 6, defaultDb.ToString(), out maxInsightItems, false, false, false, tokenXplain, insighttRequest);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only languages whose key contains "SQL" react, and both the global and the per-control
        /// AutoList must be on. Each trigger family maps to one command: member lists, script
        /// function lists or SQL function lists. When AutoListDelay is positive the key is saved
        /// and the timer started. Otherwise the command is raised at once.
        /// </summary>
        private void syntaxEditor_TriggerActivated(object sender, ActiproSoftware.SyntaxEditor.TriggerEventArgs e)
        {
           
            if (syntaxEditor.Document.Language.Key.IndexOf("SQL") <= -1)
            {
                return;
            }

            if (!EditorSettings.Instance.AutoList || !AutoList)
            {
                return;
            }

            switch (e.Trigger.Key)
            {
                case "MemberListTrigger":
                case "MemberListTriggerParen":
                case "MemberListTriggerSpace":
                case "MemberListTriggerVariable":
                    if (EditorSettings.Instance.AutoListDelay > 0)
                    {
                        autoListType = e.Trigger.Key;
                        timerAutoList.Enabled = true;
                    }
                    else
                    {
                        syntaxEditor.SelectedView.RaiseEditCommand(new InvokeMemberListCommand(false));
                    }
                    break;

                case "ScriptFunctionTrigger":
                    if (EditorSettings.Instance.AutoListDelay > 0)
                    {
                        autoListType = e.Trigger.Key;
                        timerAutoList.Enabled = true;
                    }
                    else
                    {
                        syntaxEditor.SelectedView.RaiseEditCommand(new InvokeScriptFunctionListCommand());
                    }
                    break;

                case "SqlFunctionTrigger":
                    if (EditorSettings.Instance.AutoListDelay > 0)
                    {
                        autoListType = e.Trigger.Key;
                        timerAutoList.Enabled = true;
                    }
                    else
                    {
                        syntaxEditor.SelectedView.RaiseEditCommand(new InvokeSqlFunctionListCommand());
                    }
                    break;
            }
        }

        /// <summary>
        /// Disables itself before raising a command, so each trigger produces one list. The saved
        /// autoListType chooses the same command that an immediate trigger would have raised.
        /// </summary>
        private void timerAutoList_Tick(object sender, EventArgs e)
        {
            timerAutoList.Enabled = false; 
            switch (autoListType)
            {
                case "MemberListTrigger":
                case "MemberListTriggerSpace":
                case "MemberListTriggerParen":
                case "MemberListTriggerVariable":
                    syntaxEditor.SelectedView.RaiseEditCommand(new InvokeMemberListCommand(false));
                    break;

                case "ScriptFunctionTrigger":
                    syntaxEditor.SelectedView.RaiseEditCommand(new InvokeScriptFunctionListCommand());
                    break;

                case "SqlFunctionTrigger":
                    syntaxEditor.SelectedView.RaiseEditCommand(new InvokeSqlFunctionListCommand());
                    break;
            }
        }

        /// <summary>
        /// Setting a new command while another is stored cancels the old one first, so only one
        /// member-list command runs. Setting null only forgets the current command and does not
        /// cancel it.
        /// </summary>
        internal InvokeMemberListCommand ActiveMemberListCommand
        {
            get
            {
                return this.activeMemberListCommand;
            }

            set
            {
                if (this.activeMemberListCommand != null)
                {
                    if (value != null)
                    {
                        this.activeMemberListCommand.Cancel();
                    }
                }
                this.activeMemberListCommand = value;
            }
        }

        /// <summary>
        /// Attached only while HighlightDateRangeLabels is true. Each mouse move asks the SQL
        /// builder to show a link when the pointer is over a date range.
        /// </summary>
        private void syntaxEditor_MouseMove(object sender, MouseEventArgs e)
        {
            QueryBuilder.SqlBuilder.ShowLinkIfOverDateRange(this);
        }

        private void syntaxEditor_MouseLeave(object sender, EventArgs e)
        {
            QueryBuilder.SqlBuilder.RemoveDateRangeLink(this);
        }

        private void syntaxEditor_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_mouseDownLocation = e.Location;
        }

        /// <summary>
        /// Shows date-range info only for a left-button release at the exact press point, so a drag
        /// that selects text does not open it.
        /// </summary>
        private void syntaxEditor_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Location == this.m_mouseDownLocation)
            {
                QueryBuilder.SqlBuilder.ShowDateRangeInfoIfOverLink(this);
            }
        }

        /// <summary>
        /// Adds SearchOnlineShortcut to the custom shortcut provider.
        /// </summary>
        public static void Init()
        {
            Shortcuts.CustomShortcutProvider.AddShortcut(EditorControl.SearchOnlineShortcut);
        }

        public bool AutoList
        {
            get
            {
                return this.autoList;
            }
            set
            {
                this.autoList = value;
            }
        }

        public EditorForm EditorForm
        {
            get
            {
                return this.editorForm;
            }
            set
            {
                this.editorForm = value;
            }
        }

        /// <summary>
        /// The order matters. While the field still holds the old connection, an Odbc connection's
        /// data type names are removed from the DataTypeToken patterns of the current language.
        /// Then the new connection is stored, SelectedDatabase is reset to fall back to the new
        /// DefaultSchema, the language is chosen from the connection and file name, an Odbc
        /// connection's types are added, and the background is refreshed, including when the new
        /// value is null.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Quest.Toad.Db.IConnection Connection
        {
            get
            {
                return this.connection;
            }
            set
            {
                if (!Global.InDesignMode && this.connection != null && this.connection.Type == "Odbc")
                {
                    if (this.Editor.Document.LexicalParsingEnabled)
                    {
                        // The field still refers to the previous connection here, so these are the
                        // old connection's type names.
                        string[] types = connection.GetDataTypeNames();
                        if (types != null)
                        {
                            EditorLanguages.RemoveLexicalPatterns(syntaxEditor.Document.Language, "DataTypeToken", types);
                        }
                    }
                }

                this.connection = value;
                this.selectedDatabase = null;
                if (!Global.InDesignMode && this.connection != null && this.syntaxEditor.Document != null)
                {
                    this.syntaxEditor.Document.Language = EditorLanguages.LanguageForPath(connection, fileName);
                    if (connection.Type == "Odbc" && this.Editor.Document.LexicalParsingEnabled)
                    {
                        string[] types = connection.GetDataTypeNames();
                        if (types != null)
                        {
                            EditorLanguages.AddLexicalPatterns(syntaxEditor.Document.Language, "DataTypeToken", types);
                        }
                    }
                }
                UpdateBackColor(this.syntaxEditor, this.connection);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyntaxEditor Editor
        {
            get
            {
                return this.syntaxEditor;
            }
        }

        /// <summary>
        /// Replaces the whole document text. It does nothing when the editor or its document is
        /// missing.
        /// </summary>
        public void LoadString(string value)
        {
            if ((this.syntaxEditor != null) && (this.syntaxEditor.Document != null))
            {
                this.syntaxEditor.Document.Text = value;
            }
        }

        public bool EditorHasText()
        {
            // False after the editor has been disposed or when it has no document, so callers such
            // as CanFind and CanDelete need no checks of their own.
            return ((((this.syntaxEditor != null) && !this.syntaxEditor.IsDisposed) && (this.syntaxEditor.Document != null)) && (this.syntaxEditor.Document.Length > 0));
        }

        public bool EditorHasSelection()
        {
            return (((((this.syntaxEditor != null) && (this.syntaxEditor.SelectedView != null)) && (this.syntaxEditor.SelectedView.Selection != null)) && !this.syntaxEditor.IsDisposed) && (this.syntaxEditor.SelectedView.Selection.Length > 0));
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                if ((this.syntaxEditor != null) && (this.syntaxEditor.SelectedView != null))
                {
                    return this.syntaxEditor.SelectedView.SelectedText;
                }
                return string.Empty;
            }
            set
            {
                if ((this.syntaxEditor != null) && (this.syntaxEditor.SelectedView != null))
                {
                    this.syntaxEditor.SelectedView.SelectedText = value;
                }
            }
        }

        /// <summary>
        /// The getter reports true when there is no editor or document, so the editing checks treat
        /// that state as not editable. The setter also sets AcceptsTab to the opposite value, so a
        /// read-only editor does not take Tab as input.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public bool ReadOnly
        {
            get
            {
                return (((this.syntaxEditor == null) || (this.syntaxEditor.Document == null)) || this.syntaxEditor.Document.ReadOnly);
            }
            set
            {
                if ((this.syntaxEditor != null) && (this.syntaxEditor.Document != null))
                {
                    this.syntaxEditor.Document.ReadOnly = value;
                    this.syntaxEditor.AcceptsTab = !value;
                }
            }
        }

        /// <summary>
        /// A file that does not exist is reported as not read-only.
        /// </summary>
        public static bool FileIsReadOnly(string file)
        {
            return (File.Exists(file) && ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly));
        }

        /// <summary>
        /// Returns -1 for a missing file instead of throwing.
        /// </summary>
        public static long FileSize(string file)
        {
            if (!File.Exists(file))
            {
                return -1L;
            }
            FileInfo fi = new FileInfo(file);
            return fi.Length;
        }

        /// <summary>
        /// Changes only the ReadOnly bit and keeps the other attributes. Missing files are ignored.
        /// </summary>
        public static void SetFileReadOnly(string file, bool value)
        {
            if (File.Exists(file))
            {
                if (value)
                {
                    File.SetAttributes(file, File.GetAttributes(file) | FileAttributes.ReadOnly);
                }
                else
                {
                    File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
                }
            }
        }

        /// <summary>
        /// Builds an inclusive range from offset to offset+length-1. Example: offset 10 and length
        /// 5 give 10..14. An indicator counts when it starts at the same offset or when
        /// OverlapsWith reports overlap, and the first such indicator ends the scan with true. An
        /// empty layer returns false at once.
        /// </summary>
        public static bool OverlapsIndicator(int offset, int length, SpanIndicatorLayer layer)
        {
            if (layer.Count > 0)
            {
                int the_end = offset + length - 1;
                ActiproSoftware.SyntaxEditor.TextRange range = new ActiproSoftware.SyntaxEditor.TextRange(offset, the_end);
                for (int i = 0; i < layer.Count; i++)
                {
                    ActiproSoftware.SyntaxEditor.TextRange matchRange = layer[i].TextRange;
                    if (((matchRange.StartOffset == range.StartOffset) || layer[i].TextRange.OverlapsWith(range)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The indicator must implement Indicators.IIndicatorKey, whose LayerKey names the layer.
        /// The layer is created on first use with display priority 100. An offset or length outside
        /// the document returns null instead of throwing, so callers have to check the result.
        /// </summary>
        public SpanIndicator AddSpanIndicator(SpanIndicator indicator, int offset, int length)
        {
            string IndicatorLayerKey = ((Indicators.IIndicatorKey)indicator).LayerKey;
            SpanIndicatorLayer spans = this.Editor.Document.SpanIndicatorLayers[IndicatorLayerKey];
            if (spans == null)
            {
                spans = new SpanIndicatorLayer(IndicatorLayerKey, 100);
                this.Editor.Document.SpanIndicatorLayers.Add(spans);
            }
            try
            {
                return spans.Add(indicator, offset, length);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the layer through the indicator's own LayerKey. A missing layer is ignored.
        /// </summary>
        public void RemoveSpanIndicator(SpanIndicator indicator)
        {
            string IndicatorLayerKey = ((Indicators.IIndicatorKey)indicator).LayerKey;
            SpanIndicatorLayer spans = this.Editor.Document.SpanIndicatorLayers[IndicatorLayerKey];
            if (spans != null)
            {
                spans.Remove(indicator);
            }
        }

        /// <summary>
        /// The same removal, but the caller names the layer, so the indicator need not implement
        /// IIndicatorKey.
        /// </summary>
        public void RemoveSpanIndicator(SpanIndicator indicator, string key)
        {
            SpanIndicatorLayer spans = this.Editor.Document.SpanIndicatorLayers[key];
            if (spans != null)
            {
                spans.Remove(indicator);
            }
        }

        public void ClearSpanIndicators(string key)
        {
            SpanIndicatorLayer spans = this.Editor.Document.SpanIndicatorLayers[key];
            if (spans != null)
            {
                spans.Clear();
            }
        }

        /// <summary>
        /// Empties every span layer but keeps the layers themselves, so later additions reuse their
        /// priorities.
        /// </summary>
        public void ClearSpanIndicators()
        {
            foreach ( SpanIndicatorLayer spans in this.Editor.Document.SpanIndicatorLayers)
            {
                spans.Clear();
            }
        }

        public void SetNumberedBookmark(int number)
        {
            try
            {
                bool found = false;
                int index = this.syntaxEditor.Caret.DocumentPosition.Line;
                foreach (LineIndicator indicator in this.syntaxEditor.Document.Lines[index].LineIndicators)
                {
                    NumberedBookmarkIndicator bookmarkIndicator = indicator as NumberedBookmarkIndicator;
                    if (bookmarkIndicator != null)
                    {
                        found = bookmarkIndicator.Number == number;
                        this.syntaxEditor.Document.LineIndicators.Remove(indicator);
                        break;
                    }
                }
                if (!found)
                {
                    // Clears the line indicators whose key is "Bookmark" followed by the number,
                    // so each number ends up on one line.
                    this.ClearNumberedBookmark(number);
                    this.syntaxEditor.Document.LineIndicators.Add(new NumberedBookmarkIndicator(number), index);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves to every matching bookmark in turn, so the last match in LineIndicators order
        /// decides where the view ends. With no match the view stays where it is.
        /// </summary>
        public void GoToNumberedBookmark(int number)
        {
            foreach (LineIndicator indicator in this.syntaxEditor.Document.LineIndicators)
            {
                NumberedBookmarkIndicator numberedBookmark = indicator as NumberedBookmarkIndicator;
                if ((numberedBookmark != null) && (numberedBookmark.Number == number))
                {
                    this.syntaxEditor.SelectedView.GoToLine(numberedBookmark.DocumentLineIndex);
                }
            }
        }

        public void ClearNumberedBookmark(int number)
        {
            this.syntaxEditor.Document.LineIndicators.Clear("Bookmark" + number);
        }

        public void InsertTemplate(string template)
        {
            ExpandTemplateCommand.InsertTemplate(this.Editor, template);
        }

        /// <summary>
        /// Returns true without checking whether a snippet with that shortcut exists.
        /// </summary>
        public bool InsertSnippet(string shortcut)
        {
            ExpandTemplateCommand.InsertSnippet(this.Editor, shortcut);
            return true; 
        }

        public bool InsertSnippet(CodeSnippet snippet)
        {
            this.Editor.IntelliPrompt.CodeSnippets.Activate(snippet);
            return true;
        }

        /// <summary>
        /// True adds four mouse handlers and false removes them. Each true assignment adds another
        /// set and each false assignment removes one set.
        /// </summary>
        public bool HighlightDateRangeLabels
        {
            get
            {
                return this.m_highlightDateRangeLabels;
            }

            set
            {
                this.m_highlightDateRangeLabels = value;
                if (this.m_highlightDateRangeLabels)
                {
                    this.syntaxEditor.MouseMove += new MouseEventHandler(this.syntaxEditor_MouseMove);
                    this.syntaxEditor.MouseLeave += new EventHandler(syntaxEditor_MouseLeave);
                    this.syntaxEditor.MouseDown += new MouseEventHandler(this.syntaxEditor_MouseDown);
                    this.syntaxEditor.MouseUp += new MouseEventHandler(this.syntaxEditor_MouseUp);
                }
                else
                {
                    this.syntaxEditor.MouseMove -= new MouseEventHandler(this.syntaxEditor_MouseMove);
                    this.syntaxEditor.MouseLeave -= new EventHandler(syntaxEditor_MouseLeave);
                    this.syntaxEditor.MouseDown -= new MouseEventHandler(this.syntaxEditor_MouseDown);
                    this.syntaxEditor.MouseUp -= new MouseEventHandler(this.syntaxEditor_MouseUp);
                }
            }
        }

        [DefaultValue(false)]
        public bool AllowBreakpoints
        {
            get
            {
                return this.allowBreakpoints;
            }

            set
            {
                this.allowBreakpoints = value;
            }
        }

        /// <summary>
        /// Removes any breakpoint already on the line first, so repeated calls leave a single one.
        /// The breakpoint layer is created here with priority 90, so AddSpanIndicator finds it and
        /// does not create it with its default of 100. The indicator covers the whole line. An
        /// invalid line index is swallowed.
        /// </summary>
        public void ShowBreakpoint(int line)
        {
            try
            {
                this.HideBreakpoint(line);
                DocumentLine dl = this.syntaxEditor.Document.Lines[line];
                BreakpointIndicator indicator = new BreakpointIndicator();
                SpanIndicatorLayer spans = this.Editor.Document.SpanIndicatorLayers[indicator.LayerKey];
                if (spans == null)
                {
                    spans = new SpanIndicatorLayer(indicator.LayerKey, 90);
                    this.Editor.Document.SpanIndicatorLayers.Add(spans);
                }
                this.AddSpanIndicator(indicator, dl.StartOffset, dl.Length);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes only breakpoint indicators that start at the line's first offset. The loop runs
        /// through IterIsolate while items are removed from the same line's collection. Errors such
        /// as a bad index are swallowed.
        /// </summary>
        public void HideBreakpoint(int line)
        {
            try
            {
                DocumentLine dl = this.syntaxEditor.Document.Lines[line];
                foreach (Indicator indicator in new Quest.Toad.Util.Iterators.IterIsolate(this.syntaxEditor.Document.Lines[line].SpanIndicators))
                {
                    BreakpointIndicator bi = indicator as BreakpointIndicator;
                    if (bi != null)
                    {
                        if (bi.TextRange.StartOffset == dl.StartOffset)
                        {
                            this.RemoveSpanIndicator(bi);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Falls back to the configured default on first read outside design mode. An encoding set
        /// explicitly, for example by DoFileOpen, is kept.
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                if ((this.encoding == null) && !Global.InDesignMode)
                {
                    this.encoding = EditorSettings.Instance.Encoding;
                }
                return this.encoding;
            }

            set
            {
                this.encoding = value;
            }
        }

        /// <summary>
        /// Setting makes sure the "SuspendedLineStyle" highlighting style (black on yellow) exists
        /// in the current language, clears the earlier mark, stores the value and, unless it is -1,
        /// marks the whole line and scrolls it into view. A line index outside the document is
        /// swallowed, but the value is still stored.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int SuspendedLine
        {
            get
            {
                return this.suspendedLine;
            }

            set
            {
                HighlightingStyle style = this.syntaxEditor.Document.Language.HighlightingStyles["SuspendedLineStyle"];
                if (style == null)
                {
                    style = new HighlightingStyle("SuspendedLineStyle", "SuspendedLineStyle", Color.Black, Color.Yellow);
                    this.syntaxEditor.Document.Language.HighlightingStyles.Add(style);
                }
                SpanIndicatorLayer spans = this.syntaxEditor.Document.SpanIndicatorLayers["SuspendedLineIndicator"];
                if (spans != null)
                {
                    spans.Clear();
                }
                this.suspendedLine = value;
                if (this.suspendedLine != -1)
                {
                    try
                    {
                        DocumentLine dl = this.syntaxEditor.Document.Lines[this.suspendedLine];
                        this.AddSpanIndicator(new SuspendedLineIndicator(style), dl.StartOffset, dl.Length);
                        this.syntaxEditor.SelectedView.EnsureVisible(dl.StartOffset, true);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void SetBlueDots(int[] lines, int lineOffset, System.Drawing.Point lineRange)
        {
            this.clearBlueDots(lineRange);
            if (lines != null)
            {
                foreach (int index in lines)
                {
                    this.syntaxEditor.Document.LineIndicators.Add(new BlueDotIndicator(), lineOffset + index);
                }
            }
        }

        private void clearBlueDots()
        {
            this.syntaxEditor.Document.LineIndicators.Clear("BlueDot");
        }

        private void clearBlueDots(System.Drawing.Point lineRange)
        {
            if (lineRange.X > -1 && lineRange.Y > -1)
            {
                foreach (LineIndicator indicator in new Quest.Toad.Util.Iterators.IterIsolate(this.syntaxEditor.Document.LineIndicators))
                {
                    BlueDotIndicator bi = indicator as BlueDotIndicator;
                    if ((bi != null) && (bi.DocumentLineIndex >= lineRange.X) && (bi.DocumentLineIndex <= lineRange.Y))
                    {
                        this.syntaxEditor.Document.LineIndicators.Remove(indicator);
                    }
                }
            }
            else
            {
                this.clearBlueDots();
            }
        }

        public bool CanCut
        {
            get
            {
                // Cutting needs a writable, focused editor with a non-empty selection, so the menu
                // disables Cut while another control has focus.
                return (((((this.syntaxEditor != null) && !this.ReadOnly) && this.syntaxEditor.Focused) && this.EditorHasSelection()));
            }
        }

        public bool CanCopy
        {
            get
            {
                return ((((this.syntaxEditor != null) && this.syntaxEditor.Focused) && this.EditorHasSelection()));
            }
        }

        public bool CanPaste
        {
            get
            {
                // Pasting needs a writable, focused editor and clipboard data as judged by
                // Global.ClipboardContainsData.
                return (((((this.syntaxEditor != null) && !this.ReadOnly) && this.syntaxEditor.Focused) && Global.ClipboardContainsData(null)));
            }
        }

        public bool CanDelete
        {
            get
            {
                return ((((this.syntaxEditor != null) && !this.ReadOnly) && this.syntaxEditor.Focused) && this.EditorHasText());
            }
        }

        public bool CanSaveFile
        {
            get
            {
                // True when there is no file name yet, or when a named file has unsaved changes.
                return ((this.fileName == null) || (this.fileName.Length == 0) || ((this.fileName.Length > 0) && this.IsModified));
            }
        }

        public bool CanSaveFileAs
        {
            get
            {
                return true;
            }
        }

        public bool CanClose
        {
            get
            {
                return true;
            }
        }

        public bool CanUndo
        {
            get
            {
                // Depends on focus as well as on the document's undo history.
                return (this.syntaxEditor.Focused && (this.syntaxEditor.Document.UndoRedo.CanUndo));
            }
        }

        public bool CanRedo
        {
            get
            {
                return (this.syntaxEditor.Focused && (this.syntaxEditor.Document.UndoRedo.CanRedo));
            }
        }

        public bool CanFind
        {
            get
            {
                return this.EditorHasText();
            }
        }
        public bool CanRefresh
        {
            get
            {
                // Refresh is available only while the code-completion control is showing for this
                // editor.
                return this.ShowingCodeComplation;
            }
        }

        public bool CanSelectAll
        {
            get
            {
                return ((this.syntaxEditor.Focused && this.EditorHasText()));
            }
        }

        public bool CanPrint
        {
            get
            {
                return ((true));
            }
        }

        public bool CanRename
        {
            get
            {
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsModified
        {
            get
            {
                // Reports false when there is no document. The setter assumes a document exists.
                return ((this.syntaxEditor.Document != null) && this.syntaxEditor.Document.Modified);
            }
            set
            {
                this.syntaxEditor.Document.Modified = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FilterForSave
        {
            get
            {
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DateTime LastWriteTime
        {
            get
            {
                return lastWriteTime;
            }
            set
            {
                lastWriteTime = value;
            }
        }

        public virtual bool Passthrough
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Raises StatusChanged with null event args when any handler is attached.
        /// </summary>
        public void UpdateStatus()
        {
            EventHandler StatusUpdate = (EventHandler)base.Events[statusChangedEvent];
            if (StatusUpdate != null)
            {
                StatusUpdate(this, null);
            }
        }

        /// <summary>
        /// An empty selection returns early, so nothing is added to the clipboard ring when there
        /// is nothing to cut. Otherwise the cut goes through the view and the ring records the
        /// clipboard text.
        /// </summary>
        public void DoCut()
        {
            string text = this.syntaxEditor.SelectedView.SelectedText;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            this.syntaxEditor.SelectedView.CutToClipboard();
            ClipboardRing.AddClipboardText();
        }

        public void DoCopy()
        {
            string text = this.syntaxEditor.SelectedView.SelectedText;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            this.syntaxEditor.SelectedView.CopyToClipboard();
            ClipboardRing.AddClipboardText();
        }

        /// <summary>
        /// Pastes through the view only. Unlike cut and copy, nothing is added to the clipboard
        /// ring.
        /// </summary>
        public void DoPaste()
        {
            this.syntaxEditor.SelectedView.PasteFromClipboard();
        }

        public void DoDelete()
        {
            this.syntaxEditor.SelectedView.RaiseEditCommand(new DeleteCommand());
        }

        public void DoRename()
        {
        }

        /// <summary>
        /// Reports the first character that is not allowed in a file name. Example: "a:b" fails at
        /// position 1, and the error text names ':'.
        /// </summary>
        private void LineInputValidateHandler(object sender, LineInputValidateArgs e)
        {
            int pos = e.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars());
            if (pos >= 0)
            {
                e.ErrorText = Global.GetString(typeof(EditorControl), "Invalid character {0} in name", e.Text[pos]);
            }
        }

        /// <summary>
        /// The file name is stored before the try, so it stays even when loading fails. The
        /// language is picked from the path even for a file that does not exist. A missing file
        /// leaves the document unchanged and raises no FileLoaded. I/O errors become information
        /// notifications instead of exceptions.
        /// </summary>
        public void DoFileOpen(string file)
        {
            this.fileName = file;
            try
            {
                this.syntaxEditor.Document.Language = EditorLanguages.LanguageForPath(connection, file);
                this.Encoding = FileEncoding(file);
                if (File.Exists(file))
                {
                    this.syntaxEditor.Document.LoadFile(file, this.Encoding);
                    this.LastWriteTime = File.GetLastWriteTime(file);
                    EventHandler FileLoadedHandler = (EventHandler)base.Events[fileLoadedEvent];
                    if (FileLoadedHandler != null)
                    {
                        FileLoadedHandler(this, null);
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                NotificationManager.Exception(this, new InformationException(ex.Message), true);
            }
            catch (IOException ex)
            {
                NotificationManager.Exception(this, new InformationException(ex.Message), true);
            }
        }

        /// <summary>
        /// Starts from the configured encoding. For an existing, non-empty file, StreamReader
        /// detects a byte order mark during the first Read, so one character is read before
        /// CurrentEncoding is taken. An empty or missing file keeps the configured encoding.
        /// </summary>
        public static System.Text.Encoding FileEncoding(string file)
        {
            Encoding resultEncoding = EditorSettings.Instance.Encoding;
            if (File.Exists(file))
            {
                StreamReader sr = new StreamReader(file, EditorSettings.Instance.Encoding, true);
                if (sr.Peek() >= 0)
                {
                    sr.Read();
                    resultEncoding = sr.CurrentEncoding;
                }
                sr.Close();
            }
            return resultEncoding;
        }

        /// <summary>
        /// Records the old extension before fileName is overwritten, lets GetBestEncoding pick an
        /// encoding that can hold the text, creates a missing target directory and saves with the
        /// configured line ending. An IOException is rethrown as InformationException before
        /// Modified and LastWriteTime are updated. The language is re-picked only when the
        /// extension changes.
        /// </summary>
        public void DoFileSave(string file)
        {
            string oldExtension = System.IO.Path.GetExtension(fileName);
            fileName = file;
            try
            {
                this.Encoding = DetectEncoding.DetectEncoding.GetBestEncoding(this.syntaxEditor.Document.Text, this.Encoding);
                string directory = Path.GetDirectoryName(Path.GetFullPath(file));
                if (!string.IsNullOrEmpty(directory) && (!Directory.Exists(directory)))
                {
                    Directory.CreateDirectory(directory);
                }
                this.syntaxEditor.Document.SaveFile(file, this.Encoding, IntToLineTerminator(EditorSettings.Instance.LineEndStyle));
            }
            catch (IOException ex)
            {
                throw new InformationException(ex.Message);
            }
            this.syntaxEditor.Document.Modified = false;
            this.LastWriteTime = File.GetLastWriteTime(file);

            if (System.IO.Path.GetExtension(file) != oldExtension)
            {
                this.syntaxEditor.Document.Language = EditorLanguages.LanguageForPath(connection, file);
            }
        }

        /// <summary>
        /// High-performance mode is decided before the load, so a file larger than LargeFileSize
        /// loads with parsing and outlining already off. The file name is then cleared and the text
        /// marked modified, so recovered text counts as unsaved and has no file behind it.
        /// </summary>
        public void LoadAutoRecoveryFile(string fileName)
        {
            if (EditorSettings.Instance.UseHighPerformanceMode)
            {
                this.HighPerformanceMode = FileSize(fileName) > EditorSettings.Instance.LargeFileSize;
            }
            this.Encoding = FileEncoding(fileName);
            if (File.Exists(fileName))
            {
                this.syntaxEditor.Document.LoadFile(fileName, this.Encoding);
            }
            this.FileName = "";
            this.IsModified = true;
        }

        public void SaveAutoRecoveryFile(string temporaryFileName)
        {
            this.syntaxEditor.Document.SaveFile(temporaryFileName, this.Encoding, IntToLineTerminator(EditorSettings.Instance.LineEndStyle));
        }

        /// <summary>
        /// Casts the stored integer setting straight to LineTerminator, so the setting has to hold
        /// a value of that enum.
        /// </summary>
        private LineTerminator IntToLineTerminator(int value)
        {
            return (LineTerminator)value;
        }

        public void DoFileSaveAs(string file)
        {
            this.DoFileSave(file);
        }

        /// <summary>
        /// Marks the document modified after undoing, even when the undo returns it to its saved
        /// state.
        /// </summary>
        public void DoUndo()
        {
            this.syntaxEditor.Document.UndoRedo.Undo();
            this.IsModified = true;
        }

        public void DoRedo()
        {
            this.syntaxEditor.Document.UndoRedo.Redo();
            this.IsModified = true;
        }

        /// <summary>
        /// An empty document does nothing. A selection spanning a newline switches to
        /// search-in-selection and keeps the current find text. A one-line selection becomes the
        /// trimmed find text. With no selection, the token at the caret becomes the find text when
        /// lexical parsing is on and the token is not blank, "\0" or "\n". With lexical parsing off
        /// the find text is cleared.
        /// </summary>
        public void DoFind()
        {
            if (this.syntaxEditor.Document.Length < 1)
            {
                return;
            }

            if (this.SelectedText.Trim().Length > 0)
            {
                int index = this.SelectedText.IndexOf('\n');
                if (index > -1)
                {
                    this.FindReplace.SearchInSelection = true;
                    this.FindReplaceOptions.SearchInSelection = true;
                }
                else
                {
                    this.FindReplace.FindText = this.SelectedText.Trim();
                    this.FindReplace.SearchInSelection = false;
                    this.FindReplaceOptions.SearchInSelection = false;
                }
            }
            else
            {
                if (this.Editor.Document.LexicalParsingEnabled)
                {
                    string text = EditorParser.TokenTextAtCursor(this.syntaxEditor);
                    if (!string.IsNullOrWhiteSpace(text) && text != "\0" && text != "\n")
                    {
                        this.FindReplace.FindText = text;
                    }
                }
                else
                {
                    this.FindReplace.FindText = "";
                }
                this.FindReplace.SearchInSelection = false;
                this.FindReplaceOptions.SearchInSelection = false;
            }
            this.FindReplace.Show();
            this.FindReplace.Focus();
        }

        /// <summary>
        /// An active incremental search passes its text and direction to the shared options and
        /// continues from there. Otherwise the last find text is reused. With no text the find bar
        /// is opened instead.
        /// </summary>
        public void DoFindNext()
        {
            if (syntaxEditor.Document.Length < 1)
            {
                return;
            }
            IncrementalSearch search = syntaxEditor.SelectedView.FindReplace.IncrementalSearch;
            if (search.Active)
            {
                this.FindReplaceOptions.FindText = search.FindText;
                this.FindReplaceOptions.SearchUp = search.SearchUp;
                this.FindReplace.FindNext();
            }
            else if ((this.FindReplaceOptions.FindText != null) && (this.FindReplaceOptions.FindText.Length > 0))
            {
                this.FindReplace.FindNext();
            }
            else
            {
                this.FindReplace.Show();
                this.FindReplace.Focus();
            }
        }

        /// <summary>
        /// With an active incremental search, the direction is flipped for one search and restored
        /// in finally. Example: an incremental search going down (SearchUp false) searches once
        /// with SearchUp true and then sets it back to false, even if the search throws.
        /// </summary>
        public void DoFindPrev()
        {
            if (this.syntaxEditor.Document.Length < 1)
            {
                return;
            }
            IncrementalSearch search = this.syntaxEditor.SelectedView.FindReplace.IncrementalSearch;
            if (search.Active)
            {
                this.FindReplaceOptions.FindText = search.FindText;
                this.FindReplaceOptions.SearchUp = !search.SearchUp;
                try
                {
                    this.FindReplace.FindNext();
                }
                finally
                {
                    this.FindReplaceOptions.SearchUp = search.SearchUp;
                }
            }
            else
            {
                if ((this.FindReplaceOptions.FindText != null) && (this.FindReplaceOptions.FindText.Length > 0))
                {
                    this.FindReplace.FindPrev();
                }
                else
                {
                    this.FindReplace.Show();
                    this.FindReplace.Focus();
                }
            }
        }

        /// <summary>
        /// Uses the find bar's own FindText, not the shared options. When it is empty the bar is
        /// opened instead.
        /// </summary>
        public void DoReplace()
        {
            if (this.syntaxEditor.Document.Length < 1) { return; }
            if (!string.IsNullOrEmpty(this.FindReplace.FindText))
            {
                this.FindReplace.Replace();
            }
            else
            {
                this.FindReplace.Show();
                this.FindReplace.Focus();
            }
        }

        public void DoRefresh()
        {
            if (this.ShowingCodeComplation)
            {
                CodeCompletionControl.DoRefresh();
            }
        }

        public void DoSelectAll()
        {
            this.syntaxEditor.SelectedView.Selection.SelectAll();
        }

        public void DoPrint(bool prompt)
        {
        }

        public void DoPrintPreview()
        {
        }

        /// <summary>
        /// Applies the shared print settings and, when enabled, uses FileName as the document
        /// title. Then it returns the editor's PrintDocument.
        /// </summary>
        public PrintDocument GetPrintDocument()
        {
            Printing.PrintServices.InitializePrintSettings(this.syntaxEditor);
            if (EditorSettings.Instance.PrintFilenameAsDocumentTitle)
            {
                this.syntaxEditor.PrintSettings.DocumentTitle = this.FileName;
            }
            return this.syntaxEditor.PrintSettings.PrintDocument;
        }

        /// <summary>
        /// Handlers live in base.Events under statusChangedEvent, which UpdateStatus looks up.
        /// </summary>
        public event EventHandler StatusChanged
        {
            add
            {
                base.Events.AddHandler(statusChangedEvent, value);
            }

            remove
            {
                base.Events.RemoveHandler(statusChangedEvent, value);
            }
        }

        public event EventHandler FileLoaded
        {
            add
            {
                base.Events.AddHandler(fileLoadedEvent, value);
            }

            remove
            {
                base.Events.RemoveHandler(fileLoadedEvent, value);
            }
        }

        /// <summary>
        /// False keeps this editor as it was set up when the editor options change (a read-only
        /// script pane such as ScriptEditorControl).
        /// </summary>
        public bool UseGlobalSettings { get; set; } = true;

        /// <summary>
        /// Does nothing when UseGlobalSettings is false, so such an editor keeps the settings it
        /// was given.
        /// </summary>
        public void SettingsChanged(object sender, EventArgs args)
        {
            if (this.UseGlobalSettings)
                this.updateSettings();
        }

        public void RevertSettings(object sender, EventArgs args)
        {
        }

        public bool CanCycleClipboardRing
        {
            get
            {
                // Cycling needs focus and at least one entry in the ring.
                return this.syntaxEditor.Focused && (ClipboardRing.Count > 0);
            }
        }

        public void DoCycleClipboardRing()
        {
            string text = ClipboardRing.CycleClipboardRing();
            this.PasteClipboardRingText(text);
        }

        public void DoCycleClipboardRingReverse()
        {
            string text = ClipboardRing.CycleClipboardRingReverse();
            this.PasteClipboardRingText(text);
        }

        /// <summary>
        /// Carriage returns are stripped so the inserted length matches what the document holds,
        /// and the pasted text is selected again so the next cycle replaces it. Example: "a\r\nb"
        /// becomes "a\nb" (length 3). Inserted at offset 50, the selection is 50..53, limited to
        /// the document length. An empty string changes nothing.
        /// </summary>
        private void PasteClipboardRingText(string text)
        {
            text = text.Replace("\r", "");
            if (text.Length > 0)
            {
                int startOffset = this.syntaxEditor.SelectedView.Selection.FirstOffset;
                this.syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.DragDrop, text);
                this.syntaxEditor.SelectedView.Selection.StartOffset = startOffset;
                int endOffset = startOffset + text.Length;
                if (endOffset > this.syntaxEditor.Document.Length)
                {
                    endOffset = this.syntaxEditor.Document.Length;
                }
                this.syntaxEditor.SelectedView.Selection.EndOffset = endOffset;
            }
        }

        private void syntaxEditor_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles both the hover test and the actual drop. For a drop, it first checks whether the
        /// pointer is inside the current selection. If so, the selection is kept as the target;
        /// otherwise the caret moves to the drop point. Formats are checked in a fixed order: a
        /// single ToadViewTrl, dropped files, an object list, a snippet tree node, then plain text.
        /// </summary>
        private void syntaxEditor_PasteDragDrop(object sender, PasteDragDropEventArgs e)
        {
            bool inSelection = false;
            if (e.Source == PasteDragDropSource.DragDropOperation)
            {
                Point pt = new Point(e.DragEventArgs.X, e.DragEventArgs.Y);
                int cursorOffset = this.Editor.SelectedView.LocationToOffset(this.Editor.PointToClient(pt), LocationToPositionAlgorithm.CharacterFloor);
                if (cursorOffset >= this.syntaxEditor.SelectedView.Selection.FirstOffset && cursorOffset <= this.syntaxEditor.SelectedView.Selection.LastOffset)
                {
                    inSelection = true;
                }
            }

            if (e.DataObject.GetDataPresent(Quest.Toad.VirtualViews.ToadView.ToadViewTrl.DragDropFormatToadViewTrl))
            {
                Quest.Toad.VirtualViews.ToadView.ToadViewTrl trl = e.DataObject.GetData(Quest.Toad.VirtualViews.ToadView.ToadViewTrl.DragDropFormatToadViewTrl) as ToadViewTrl;
                switch (e.Source)
                {
                    // During the hover test, an empty e.Text is supplied for a valid ToadViewTrl.
                    case PasteDragDropSource.DragDropTest:
                        if (trl != null)
                        {
                            e.Text = string.Empty;
                        }
                        break;

                    case PasteDragDropSource.DragDropOperation:
                        if (trl != null)
                        {
                            SendToEditor(trl);
                            this.Editor.Focus();
                        }
                        break;
                }
            }
            else if (e.DataObject.GetDataPresent(DataFormats.FileDrop))
            {
                // Files ending in ".snippet", compared without case, activate the first snippet in
                // the file at the drop point. Any other file is opened by the main form and added
                // to the recent files list. Each dropped file is handled in turn.
                switch (e.Source)
                {
                    case PasteDragDropSource.DragDropTest:
                        e.Text = string.Empty;
                        break;

                    case PasteDragDropSource.DragDropOperation:
                        string[] files = e.DataObject.GetData(DataFormats.FileDrop) as string[];
                        if (files != null)
                        {
                            foreach (string f in files)
                            {
                                if (string.Compare(Path.GetExtension(f), ".snippet", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    CodeSnippet[] snippets = CodeSnippet.LoadFromXml(f);
                                    if (snippets.Length > 0)
                                    {
                                        if (!inSelection) { MoveCaretToPoint(new Point(e.DragEventArgs.X, e.DragEventArgs.Y)); }
                                        this.Editor.IntelliPrompt.CodeSnippets.Activate(snippets[0]);
                                        this.Editor.Focus();
                                    }
                                }
                                else
                                {
                                    Global.MainForm.OpenFile(f);
                                    Global.Settings.RecentFiles.Add(f);
                                }
                            }
                        }
                        break;
                }
            }
            else if (e.DataObject.GetDataPresent("x-application/toad-trl-list"))
            {
                switch (e.Source)
                {
                    case PasteDragDropSource.DragDropTest:
                        e.Text = string.Empty;
                        break;

                    case PasteDragDropSource.DragDropOperation:
                        // Remembers the drop point for ReceiveSql, which the invoked actions use
                        // to insert text. A drop inside the selection clears it, so the text
                        // replaces the selection instead.
                        if (!inSelection)
                        {
                            lastDropPosition.X = e.DragEventArgs.X;
                            lastDropPosition.Y = e.DragEventArgs.Y;
                        }
                        else
                        {
                            lastDropPosition.X = -1;
                            lastDropPosition.Y = -1;
                        }
                        // Bit 8 of KeyState is the Ctrl key. With Ctrl held, a menu of possible
                        // actions is shown at the drop point instead of running the default drop
                        // action.
                        if ((e.DragEventArgs.KeyState & 8) == 8)
                        {
                            ITrlList trlList = (ITrlList)e.DataObject.GetData("x-application/toad-trl-list");
                            TrlActions.RenderTrls(EditorControl.INVOCATION_POINT_NAME, this, this.TrlMenu, ((List<ITrl>)trlList.GetTrls()).ToArray(), false);
                            this.TrlMenu.ShowPopup(new Point(e.DragEventArgs.X, e.DragEventArgs.Y));
                        }
                        else
                        {
                            // Consecutive objects mapped to the same action are batched into one
                            // call. The action name comes from DropAction for the parser type,
                            // then from "ANY", then "DatabaseBrowser.GenerateName". Example: types
                            // A, A, B with A mapped to X and B to Y invoke X with two objects,
                            // then Y with one. A, B, A gives three calls. An unknown action name
                            // is skipped.
                            string typeName = null;
                            List<ITrl> list = new List<ITrl>();
                            foreach (ITrl trl in (List<ITrl>)((ITrlList)e.DataObject.GetData("x-application/toad-trl-list")).GetTrls())
                            {
                                string newTypeName = (string)EditorSettings.Instance.DropAction[trl.Parser.Type];
                                if (newTypeName == null)
                                {
                                    newTypeName = (string)EditorSettings.Instance.DropAction["ANY"];
                                    if (newTypeName == null)
                                    {
                                        newTypeName = "DatabaseBrowser.GenerateName";
                                    }
                                }

                                // typeName starts as null, so the first object only sets the
                                // action name. The list is empty then, and nothing is invoked.
                                if (typeName != newTypeName)
                                {
                                    if (list.Count > 0)
                                    {
                                        ActionEntry ae = ActionManager.GetActionByName(typeName);
                                        if (ae != null)
                                        {
                                            ae.Invoker.Invoke(this, list.ToArray());
                                        }
                                        list.Clear();
                                    }
                                    typeName = newTypeName;
                                }
                                list.Add(trl);
                            }

                            // Flushes the last batch, which the loop leaves pending.
                            if (typeName != null)
                            {
                                ActionEntry ae = ActionManager.GetActionByName(typeName);
                                if (ae != null)
                                {
                                    ae.Invoker.Invoke(this, list.ToArray());
                                }
                            }
                        }
                        break;
                }
            }
            else if (e.DataObject.GetDataPresent(typeof(TreeListNode)))
            {
                TreeListNode dragNode = e.DataObject.GetData(typeof(TreeListNode)) as TreeListNode;
                switch (e.Source)
                {
                    // Only tree nodes tagged with a CodeSnippet get the hover-test response, and
                    // only they are activated on drop.
                    case PasteDragDropSource.DragDropTest:
                        if (dragNode != null && dragNode.Tag is CodeSnippet)
                        {
                            e.Text = string.Empty;
                        }
                        break;
                    case PasteDragDropSource.DragDropOperation:
                        if (dragNode != null && dragNode.Tag is CodeSnippet)
                        {
                            if (!inSelection) { MoveCaretToPoint(new Point(e.DragEventArgs.X, e.DragEventArgs.Y)); }
                            this.Editor.IntelliPrompt.CodeSnippets.Activate((CodeSnippet)dragNode.Tag);
                            this.Editor.Focus();
                        }
                        break;
                }
            }
            else if (e.DataObject.GetDataPresent(DataFormats.Text))
            {
                // Only the drop itself is handled here. The hover test for plain text is left to
                // the editor's default handling.
                switch (e.Source)
                {
                    case PasteDragDropSource.DragDropOperation:
                        if (inSelection)
                        {
                            lastDropPosition.X = -1;
                            lastDropPosition.Y = -1;
                        }
                        else
                        {
                            lastDropPosition.X = e.DragEventArgs.X;
                            lastDropPosition.Y = e.DragEventArgs.Y;
                        }
                        this.ReceiveSql(e.Text);
                        // Tell the editor not to handle the text since we just did it.
                        e.Text = null;
                        this.Editor.Focus();
                        break;
                }
            }
        }

        /// <summary>
        /// When the editor has no text, or the selection is empty in an empty editor, the object's
        /// full select statement is inserted. Otherwise only its quoted name and a trailing space
        /// go in at the caret, so it can be placed inside existing SQL.
        /// </summary>
        private void SendToEditor(ToadViewTrl trl)
        {
            if (trl == null)
            {
                return;
            }
            string existingText = this.SendSql();
            if (string.IsNullOrEmpty(existingText))
            {
                ReceiveSql(trl.GetSelectStatement());
            }
            else
            {
                ReceiveSql(trl.QuotedName + " ");
            }

            this.Editor.Focus();
        }

        /// <summary>
        /// Converts a screen point to client coordinates, takes the nearest character offset and
        /// collapses the selection there.
        /// </summary>
        private void MoveCaretToPoint(Point pt)
        {
            int offset = syntaxEditor.SelectedView.LocationToOffset(syntaxEditor.PointToClient(pt), LocationToPositionAlgorithm.Nearest);
            syntaxEditor.SelectedView.Selection.StartOffset = offset;
            syntaxEditor.SelectedView.Selection.EndOffset = offset;
        }

        /// <summary>
        /// Opening over the indicator or line number margin is cancelled. Otherwise the item states
        /// are recomputed. Editing items hide when read-only, and Select All shows only then. Items
        /// that call into EditorForm hide when there is no EditorForm. The Advanced submenu is
        /// decided after its children, and the virtual view flag is applied last, so it overrides
        /// the connection-based visibility.
        /// </summary>
        private void popupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            SyntaxEditorHitTestTarget target = this.syntaxEditor.HitTest(this.PointToClient(Cursor.Position)).Target;
            if ((target == SyntaxEditorHitTestTarget.IndicatorMargin) || (target == SyntaxEditorHitTestTarget.LineNumberMargin))
            {
                e.Cancel = true;
            }
            else
            {
                BarItemVisibility bIV = this.ReadOnly ? BarItemVisibility.Never : BarItemVisibility.Always;
                this.bbiCut.Enabled = this.CanCut;
                this.bbiCut.Visibility = bIV;
                this.bbiCopy.Enabled = this.CanCopy;
                this.bbiPaste.Enabled = this.CanPaste;
                this.bbiPaste.Visibility = bIV;
                this.bbiSelectAll.Visibility = this.ReadOnly ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.bbiSurroundWith.Enabled = this.syntaxEditor.Focused && this.EditorHasSelection() && !MapValidation.IsValidFreeware(Connection);
                this.bbiSurroundWith.Visibility = bIV;
                this.bbiVirtualView.Enabled = this.syntaxEditor.Focused && (this.Connection != null) && !string.IsNullOrEmpty(this.Editor.Text);
                this.bbiCreateSnippet.Enabled = !MapValidation.IsValidFreeware(Connection);
                this.btnPublishView.Enabled = this.isPublishingMenuItemVisible && this.syntaxEditor.Focused && (this.Connection != null) && !string.IsNullOrEmpty(this.Editor.Text);
                this.btnPublishView.Visibility = this.isPublishingMenuItemVisible && MapValidation.IsAnalystProEdition ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.bbiCommentLines.Visibility = bIV;
                this.bbiUncommentLines.Visibility = bIV;
                this.bbiMakeUppercase.Visibility = bIV;
                this.bbiMakeLowercase.Visibility = bIV;
                this.AdvancedBarSubItem.Visibility = bIV;
                if (this.Connection != null && this.Connection.Type == "TeamServer")
                {
                    this.bbiVirtualView.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    this.bbiVirtualView.Visibility = BarItemVisibility.Always;
                }
                if (this.ReadOnly || this.EditorForm == null)
                {
                    this.bsiOutlining.Visibility = BarItemVisibility.Never;
                    this.bbiSetNumberedBookmark.Visibility = BarItemVisibility.Never;
                    this.bbiGoToNumberedBookmark.Visibility = BarItemVisibility.Never;
                    this.bbiCreateSnippet.Visibility = BarItemVisibility.Never;
                    this.bbiOptimizeSql.Visibility = BarItemVisibility.Never;
                    this.bbiDatabaseTuningAdvisor.Visibility = BarItemVisibility.Never;
                    this.bbiSendScriptToCreateProcedure.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    this.bbiSendScriptToCreateProcedure.Enabled = this.syntaxEditor.Focused && this.EditorHasSelection();
                    bool isAnalyst = MapValidation.IsAnalystsApp();
                    // Optimize is shown only outside the analyst app, with a connection whose
                    // TypeTrl scheme is not "db2" (compared without case), and when the map entry
                    // allows tuning. The block that follows hides it again for the three listed
                    // connection types.
                    if (!isAnalyst && this.Connection != null && string.Compare(TrlParser.GetScheme(Connection.TypeTrl), "db2", StringComparison.OrdinalIgnoreCase) != 0 && MapResolver.CheckEntry("Action:Editor:TuneSqlStatement"))
                    {
                        this.bbiOptimizeSql.Visibility = BarItemVisibility.Always;
                    }
                    else
                    {
                        this.bbiOptimizeSql.Visibility = BarItemVisibility.Never;
                    }

                    if (!isAnalyst && this.Connection != null)
                    {
                        if ((Connection.Type).In(new string[] { "Sybase", "IQ", "SqlAnywhere" }, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.bbiOptimizeSql.Visibility = BarItemVisibility.Never;
                        }
                    }

                    // Needs a "SqlServer" connection whose version is strictly greater than 9.0,
                    // so version 9.0 itself does not qualify.
                    if (!isAnalyst && this.Connection != null && this.Connection.Type == "SqlServer" && Connection.Version > new DatabaseVersion("9.0"))
                    {
                        this.bbiDatabaseTuningAdvisor.Visibility = BarItemVisibility.Always;
                    }
                    else
                    {
                        this.bbiDatabaseTuningAdvisor.Visibility = BarItemVisibility.Never;
                    }

                    if (this.Connection != null && (Connection.Type == "SqlServer" || Connection.Type == "SqlAzure"))
                    {
                        this.bbiSendScriptToCreateProcedure.Visibility = BarItemVisibility.Always;
                    }
                    else
                    {
                        this.bbiSendScriptToCreateProcedure.Visibility = BarItemVisibility.Never;
                    }

                }

                // Shows the Advanced submenu only if at least one of its links is not set to
                // Never, so it does not open empty.
                this.AdvancedBarSubItem.Visibility = this.AdvancedBarSubItem.ItemLinks.Cast<BarItemLink>().Any(itemLink => itemLink.Item.Visibility != BarItemVisibility.Never) ? BarItemVisibility.Always : BarItemVisibility.Never;
                if (hideVirtualViewMenuItem)
                {
                    this.bbiVirtualView.Visibility = BarItemVisibility.Never;
                } 
            }
        }

        public bool HideVirtualViewMenuItem
        {
            set
            {
                hideVirtualViewMenuItem = value;
            }
        }

        private void bbiCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DoCut();
        }

        private void bbiCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DoCopy();
        }

        private void bbiPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DoPaste();
        }

        private void bbiSelectAll_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            this.DoSelectAll();
        }

        /// <summary>
        /// Only during unit testing, a call from another thread is sent to the editor's thread
        /// through Invoke. A pending drop point moves the caret there once and is reset. The text
        /// then replaces the selection and the editor takes focus. The method always returns true.
        /// </summary>
        public bool ReceiveSql(string sql)
        {
            if (syntaxEditor.InvokeRequired && Global.UnitTesting)
            {
                return (bool)(this.syntaxEditor.Invoke(new Func<string, bool>(this.ReceiveSql), new object[] { sql }));
            }
            else
            {
                if (lastDropPosition.X > -1 && lastDropPosition.Y > -1)
                {
                    MoveCaretToPoint(lastDropPosition);
                    lastDropPosition.X = -1;
                    lastDropPosition.Y = -1;
                }
                this.syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.DragDrop, sql);
                this.syntaxEditor.Focus();
                return true;
            }
        }

        /// <summary>
        /// Inserts the text as ReceiveSql does, then puts the caret at offset 0.
        /// </summary>
        public bool ReceiveSqlResetCursor(string sql)
        {
            bool result = ReceiveSql(sql);
            if (result)
            {
                syntaxEditor.Caret.Offset = 0;
            }
            return result;
        }

        /// <summary>
        /// Returns the selected text when there is a selection and the whole document otherwise.
        /// </summary>
        public string SendSql()
        {
            if (this.Editor.SelectedView.Selection.Length > 0)
            {
                return this.Editor.SelectedView.SelectedText;
            }
            return this.Editor.Text;
        }

        public bool ReceiveSnippet(string shortcut)
        {
            return InsertSnippet(shortcut);
        }

        /// <summary>
        /// Assigns through the Connection property so language, types and colour are updated. The
        /// previous connection is returned so the caller can restore it.
        /// </summary>
        public Quest.Toad.Db.IConnection SetConnection(Quest.Toad.Db.IConnection conn)
        {
            Quest.Toad.Db.IConnection original = Connection;
            Connection = conn;
            return original;
        }

        private void syntaxEditor_GotFocus(object sender, EventArgs e)
        {
            // Describe-at-cursor is enabled on focus only when the editor has text and a
            // connection. Losing focus always disables it.
            this.bbiDescribeAtCursor.Enabled = this.IsEnabledViewObjectAtCursor();
        }

        private void syntaxEditor_LostFocus(object sender, EventArgs e)
       {
            this.bbiDescribeAtCursor.Enabled = false;
        }

        /// <summary>
        /// Asks for confirmation only when the current encoding writes a preamble and the new one
        /// does not. Example: UTF-8 with its 3-byte preamble changed to an encoding with none asks
        /// first. Answering anything but Yes keeps the old encoding.
        /// </summary>
        public void SetEncoding(Encoding newEncoding)
        {
            if ((Encoding.GetPreamble().Length > 0) && (newEncoding.GetPreamble().Length == 0))
            {
                if (ConfirmationForm.Show(ConfirmationButtons.YesNo, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(EditorControl), "File Encoding"), Global.GetString(typeof(EditorControl), "Switching to {0} may result in a loss of data when saved.\r\nAre you sure you wish to change to this encoding?", newEncoding.EncodingName)) != DialogResult.Yes)
                {
                    return;
                }
            }
            this.Encoding = newEncoding;
        }

        /// <summary>
        /// Fills in the system variables before the snippet text is inserted.
        /// </summary>
        private void syntaxEditor_CodeSnippetActivating(object sender, CodeSnippetEventArgs e)
        {
            e.CodeText = ReplaceSystemVars(e.CodeText);
        }

        /// <summary>
        /// Applies the connection-based replacements first, then replaces %filename% using
        /// case-sensitive string.Replace, unlike the case-insensitive replacement used for the
        /// other names.
        /// </summary>
        private string ReplaceSystemVars(string text)
        {
            text = EditorControl.ReplaceSystemVars(text, this.Connection);
            text = text.Replace("%filename%", this.fileName);
            return text;
        }
        /// <summary>
        /// Loads the text into a temporary Document and runs a case-insensitive replace-all for
        /// each name. Dates and times use the current culture. Connection values are replaced only
        /// when conn is not null, otherwise those names stay as written. %username% and
        /// %trueusername% both take TrueUserName. %password% is replaced with the decrypted
        /// password but is not among the names listed by SystemVarsRegEx.
        /// </summary>
        public static string ReplaceSystemVars(string text, Quest.Toad.Db.IConnection conn)
        {
            Document doc = new Document();
            doc.Text = text;
            ReplaceSystemVar(doc, "%date%", DateTime.Now.ToShortDateString());
            ReplaceSystemVar(doc, "%shortdate%", DateTime.Now.ToShortDateString());
            ReplaceSystemVar(doc, "%longdate%", DateTime.Now.ToLongDateString());
            ReplaceSystemVar(doc, "%time%", DateTime.Now.ToShortTimeString());
            ReplaceSystemVar(doc, "%shorttime%", DateTime.Now.ToShortTimeString());
            ReplaceSystemVar(doc, "%longtime%", DateTime.Now.ToLongTimeString());
            ReplaceSystemVar(doc, "%datetime%", DateTime.Now.ToString());
            ReplaceSystemVar(doc, "%utctime%", DateTime.Now.ToUniversalTime().ToString());
            if (conn != null)
            {
                ReplaceSystemVar(doc, "%statement_separator%", conn.StatementTerminator);
                ReplaceSystemVar(doc, "%batch_separator%", conn.BatchTerminator);
                ReplaceSystemVar(doc, "%connection%", conn.ConnectOptions.DescriptionShort);
                ReplaceSystemVar(doc, "%connectionlong%", conn.ConnectOptions.DescriptionLong);
                ReplaceSystemVar(doc, "%hostname%", conn.ConnectOptions.HostName);
                ReplaceSystemVar(doc, "%username%", conn.ConnectOptions.TrueUserName);
                ReplaceSystemVar(doc, "%database%", conn.ConnectOptions.Database);
                ReplaceSystemVar(doc, "%password%", Encryption.Decrypt(conn.ConnectOptions.Password));
                ReplaceSystemVar(doc, "%hostnamedefault%", conn.ConnectOptions.HostNameDefault);
                ReplaceSystemVar(doc, "%trueusername%", conn.ConnectOptions.TrueUserName);
            }
            return doc.Text;
        }

        /// <summary>
        /// Plain text search, case-insensitive and not restricted to whole words. Example: "%DATE%"
        /// is replaced as well.
        /// </summary>
        private static void ReplaceSystemVar(Document doc, string findText, string replaceText)
        {
            FindReplaceOptions options = new FindReplaceOptions();
            options.FindText = findText;
            options.ReplaceText = replaceText;
            options.MatchCase = false;
            options.MatchWholeWord = false;
            options.SearchType = FindReplaceSearchType.Normal;
            doc.FindReplace.ReplaceAll(options);
        }

        /// <summary>
        /// An alternation of the supported names. Apart from '|', they contain no regex
        /// metacharacters, so each alternative matches its text literally.
        /// </summary>
        public static string SystemVarsRegEx()
        {
            return "%filename%|%date%|%shortdate%|%longdate%|%time%|%shorttime%|%longtime%|%datetime%|%utctime%|%statement_separator%|%batch_separator%|%connection%|%connectionlong%|%hostname%|%hostnamedefault%|%username%|%trueusername%|%database%";
        }

        /// <summary>
        /// The getter takes EditorForm's database first, then an explicit value, then the
        /// connection's DefaultSchema, and otherwise null. While an EditorForm is set, the setter's
        /// value is stored but not returned. In design mode the stored field is returned as is.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedDatabase
        {
            get
            {
                if (this.EditorForm != null)
                {
                    return this.EditorForm.SelectedDatabase;
                }
                else if (!Global.InDesignMode && this.selectedDatabase == null)
                {
                    if (this.Connection != null)
                    {
                        return this.Connection.DefaultSchema;
                    }
                    
                    return null;
                }
                else
                {
                    return this.selectedDatabase;
                }
            }

            set
            {
                this.selectedDatabase = value;
            }
        }

        /// <summary>
        /// Asks the connection's dialect which database applies at the caret, given the whole text.
        /// Returns SelectedDatabase when there is no dialect or no answer.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ContextDatabase
        {
            get
            {
                string contextDb = string.Empty;
                LanguageDialect dialect = null;
                Connection connection = this.Connection as Quest.Toad.Db.Connection;
                if (connection != null && connection.Scheme != null)
                {
                    dialect = connection.Scheme.CodeInsight(this.Connection);
                }
                if (dialect != null && this.Editor != null && this.Editor.Document != null)
                {
                    contextDb = dialect.GetContextDatabase(this.Editor.Document.GetText(0), this.Editor.Caret.Offset, this.Connection);
                }
                if (!string.IsNullOrEmpty(contextDb))
                {
                    return contextDb;
                }
                return this.SelectedDatabase;
            }
        }

        /// <summary>
        /// A comment URL token shows its text plus a Ctrl+click hint. Otherwise the first span
        /// indicator at the hovered character that implements IIndicatorToolTip supplies the
        /// tooltip. With neither, no tooltip text is set.
        /// </summary>
        private void syntaxEditor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            if (e.HitTestResult.Token != null)
            {
                if (((e.HitTestResult.Token.Key == "CommentURLToken") || (e.HitTestResult.Token.Key == "XMLCommentURLToken")))
                {
                    e.ToolTipText = (this.Editor.Document.GetTokenText(e.HitTestResult.Token) + string.Format("<br/><b>{0}</b>", Global.GetString(typeof(EditorControl), "CTRL + click to follow link")));
                    return;
                }
            }
            TextRange range = new TextRange(this.Editor.SelectedView.LocationToOffset(e.Location, LocationToPositionAlgorithm.CharacterFloor));

            SpanIndicator[] inds = this.Editor.Document.SpanIndicatorLayers.GetIndicatorsForTextRange(range, true);
            if (inds != null)
            {
                foreach (SpanIndicator spanIndicator in inds)
                {
                    Indicators.IIndicatorToolTip indicator = spanIndicator as Indicators.IIndicatorToolTip;
                    if (indicator != null)
                    {
                        e.ToolTipText = indicator.ToolTipText;
                        return;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Ctrl with the left button on a comment URL opens it in BrowserForm and cancels the
        /// editor's normal handling of that press.
        /// </summary>
        private void syntaxEditor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
            if (e.HitTestResult.Token != null)
            {
                if (((e.HitTestResult.Token.Key == "CommentURLToken") || (e.HitTestResult.Token.Key == "XMLCommentURLToken")))
                {
                    if ((e.Button == MouseButtons.Left) && (Control.ModifierKeys == Keys.Control))
                    {
                        e.Cancel = true;
                        BrowserForm.Open(this.Editor.Document.GetTokenText(e.HitTestResult.Token));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the surround-with snippet popup for the current selection.
        /// </summary>
        private void bbiSurroundWith_ItemClick(object sender, ItemClickEventArgs e)
        {
            SurroundWithCommand cmd = new SurroundWithCommand();
            cmd.ShowSurroundsWithSnippetPopup(new EditCommandContext(syntaxEditor.SelectedView.Selection, false));
        }

        /// <summary>
        /// Opens the snippet dialog with the selected text and the language key only once snippets
        /// are initialised. Otherwise it asks the user to retry. The modal dialog is disposed
        /// explicitly because ShowDialog does not dispose the form when it closes.
        /// </summary>
        private void bbiCreateSnippet_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (SnippetsManagerControl.InitializeCodeSnippets())
            {
                QuickFolderForm qf = new QuickFolderForm(this.SelectedText, EditorLanguages.KeyForLanguge(syntaxEditor.Document.Language));
                qf.ShowDialog();
                qf.Dispose();
            }
            else
            {
                ConfirmationForm.Show(Global.GetString(typeof(EditorControl), "Code Snippets are being initialized, please wait and try again."));
            }
        }


        #region IPropertyEditor Members

        object IPropertyEditor.Instance
        {
            set
            {
            }
        }

        /// <summary>
        /// Exposes the whole editor text as the edited value. The cast makes a value that is not a
        /// string throw.
        /// </summary>
        object IPropertyEditor.PropertyValue
        {
            get
            {
                return this.Editor.Text;
            }
            set
            {
                this.Editor.Text = (string)value;
            }
        }

        string IPropertyEditor.Caption
        {
            get
            {
                return "Edit Script";
            }
        }

        void IPropertyEditor.SaveChanges()
        {
        }

        #endregion

        /// <summary>
        /// Runs a member-list command directly with the browser-filter setting, outside the trigger
        /// path. The test harness uses this to open the list at the test caret.
        /// </summary>
        internal void ShowCodeCompletion()
        {
            InvokeMemberListCommand command = new InvokeMemberListCommand(true);
            command.Execute(syntaxEditor, syntaxEditor.SelectedView.Selection, EditorSettings.Instance.ApplyBrowserFilters, false, false);
        }

        /// <summary>
        /// The caller decides whether filtering applies, and the secondary flag is passed as true.
        /// </summary>
        internal void ShowSecondaryCodeCompletion(bool filtering)
        {
            InvokeMemberListCommand command = new InvokeMemberListCommand(true);
            command.Execute(syntaxEditor, syntaxEditor.SelectedView.Selection, filtering, true, false);
        }

        internal void ShowUnfilteredCodeCompletion(bool secondary)
        {
            InvokeMemberListCommand command = new InvokeMemberListCommand(true);
            command.Execute(syntaxEditor, syntaxEditor.SelectedView.Selection, false, false, false);
        }

        /// <summary>
        /// For a snippet declaration whose ID is "list" (any case), fills the member list with
        /// three fixed entries and shows it.
        /// </summary>
        private void syntaxEditor_CodeSnippetFieldActivated(object sender, CodeSnippetFieldEventArgs e)
        {
            CodeSnippetDeclaration declaration = e.CodeSnippet.Declarations[e.DeclarationID];
            if ((declaration != null) && declaration.ID.Equals("list", StringComparison.OrdinalIgnoreCase))
            {
                IntelliPromptMemberList members = this.Editor.IntelliPrompt.MemberList;
                members.Clear();
                members.ImageList = GlobalComponent.Instance.ImageList;
                members.Add(new IntelliPromptMemberListItem("abc", -1));
                members.Add(new IntelliPromptMemberListItem("def", -1));
                members.Add(new IntelliPromptMemberListItem("ghi", -1));
                members.Show();
            }
        }

        private void bbiCommentLines_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Editor.SelectedView.RaiseEditCommand(new CommentLinesCommand());
        }

        private void bbiUncommentLines_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Editor.SelectedView.RaiseEditCommand(new UncommentLinesCommand());
        }

        private void syntaxEditor_ViewBracketHighlightingUpdate(object sender, EditorViewBracketHighlightingEventArgs e)
        {
        }

        private void bbiMakeUppercase_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Editor.SelectedView.RaiseEditCommand(new ChangeCaseCommand(CharacterCasing.Upper));
        }

        private void bbiMakeLowercase_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Editor.SelectedView.RaiseEditCommand(new ChangeCaseCommand(CharacterCasing.Lower));
        }

        bool IFindReplaceSource.CanMark
        {
            get { return true; }
        }

        string IFindReplaceSource.MarkType
        {
            get { return Global.GetString(typeof(EditorControl), "Mark all matched text"); }
        }

        bool IFindReplaceSource.CanRegex
        {
            get { return true; }
        }

        bool IFindReplaceSource.CanReplace
        {
            get { return !this.ReadOnly; }
        }

        FindReplaceResultList IFindReplaceSource.Find(FindReplaceOptions options)
        {
            return new FindReplaceResultList(this.syntaxEditor.SelectedView.FindReplace.Find(options));
        }

        FindReplaceResultList IFindReplaceSource.MarkAll(FindReplaceOptions options, string markType)
        {
            // Always marks with ToadEditorSpanIndicator, whatever markType is passed.
            return new FindReplaceResultList(this.syntaxEditor.SelectedView.FindReplace.MarkAll(options, typeof(ToadEditorSpanIndicator)));
        }

        FindReplaceResultList IFindReplaceSource.Replace(FindReplaceOptions options)
        {
            return new FindReplaceResultList(this.syntaxEditor.SelectedView.FindReplace.Replace(options));
        }

        /// <summary>
        /// Switches to high-performance options for the bulk replace, then restores the state
        /// stored in highPerformanceMode in finally, leaving line-modification marking untouched in
        /// both calls. It then expands every outlining node.
        /// </summary>
        FindReplaceResultList IFindReplaceSource.ReplaceAll(FindReplaceOptions options)
        {
            try
            {
                setHighPerfomanceOptions(true, false);
                return new FindReplaceResultList(this.syntaxEditor.SelectedView.FindReplace.ReplaceAll(options));
            }
            finally
            {
                setHighPerfomanceOptions(highPerformanceMode, false);
                this.syntaxEditor.Document.Outlining.RootNode.ExpandDescendants();
            }
        }

        /// <summary>
        /// Aborts an open member list when focus leaves the editor.
        /// </summary>
        private void syntaxEditor_Leave(object sender, EventArgs e)
        {
            if (this.syntaxEditor.IntelliPrompt.MemberList.Visible)
            {
                syntaxEditor.IntelliPrompt.MemberList.Abort();
            }
        }

        /// <summary>
        /// Uses the selection, or the token at the caret. Line breaks and nulls become spaces, then
        /// the ends are trimmed. Example: "SELECT\r\n  x" becomes "SELECT    x".
        /// </summary>
        private string SearchText
        {
            get
            {
                string result;
                if (this.SelectedText.Length > 0)
                {
                    result = this.SelectedText;
                }
                else
                {
                    result = EditorParser.TokenTextAtCursor(syntaxEditor);
                }
                if (result != null)
                {
                    result = result.Replace('\n', ' ').Replace('\r', ' ').Replace('\0', ' ').Trim();
                }
                return result;
            }
        }

        public bool ShowingCodeComplation
        {
            get { return CodeCompletionControl.ShowingEditor(this); }
        }

        /// <summary>
        /// Uses the last parser chunk that starts at or before the caret, which assumes chunks come
        /// in ascending offset order. Example: chunks at 0, 120 and 300 with the caret at 150 pick
        /// the chunk at 120. The dialect then resolves the object at the caret. Without a
        /// connection, null is returned.
        /// </summary>
        public Quest.Toad.Trl.ITrl GetTrlAtCursor()
        {
            if (this.Connection == null)
            {
                return null;
            }
            int cursorOffset = this.syntaxEditor.Caret.Offset;
            IParserChunk chunk = null;
            foreach (IParserChunk parserChunk in ((Quest.Toad.Db.Connection)Connection).Parser.Chunks(this.Editor.Document.GetText(0)))
            {
                if (parserChunk.Offset > cursorOffset)
                {
                    break;
                }
                chunk = parserChunk;
            }
            if (chunk != null)
            {
                Quest.Toad.Trl.ITrl trlCursor = ((Quest.Toad.Db.Connection)Connection).Scheme.CodeInsight(this.Connection).ObjectAtCursor(this.Connection, chunk, cursorOffset, this.SelectedDatabase, EditorSettings.Instance.ApplyBrowserFilters);
                if (trlCursor != null)
                {
                    return trlCursor;
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes the cached data for the object at the caret, then shows it. Mode 1 adds its
        /// view to the object details tool window, and other modes open the object viewer form. No
        /// object shows a "not found" confirmation. Every exception goes to
        /// NotificationManager.PreProcessException.
        /// </summary>
        public void DoViewObjectAtCursor()
        {
            string sMessage = Global.GetString(typeof(EditorControl), "No object found at location");
            try
            {
                Quest.Toad.Trl.ITrl trlCursor = GetTrlAtCursor();
                if (trlCursor != null)
                {
                    global::Quest.Toad.Cache.LiveCache.InvalidateCache(trlCursor.Location, true);
                    Quest.Toad.Trl.ITrlShow show = (Quest.Toad.Trl.ITrlShow)Quest.Toad.Presentation.ViewFactory.CreateView(Quest.Toad.Presentation.ViewTypes.TrlShow, trlCursor, null);

                    if (show != null)
                    {
                        if (EditorSettings.Instance.ViewObjectAtCursorMode == 1)
                        {
                            Control displayControl = show.Show();
                            ObjectDetailsControl control = (ObjectDetailsControl)Global.MainForm.GetToolWin(typeof(ObjectDetailsControl), true);
                            control.AddControl(displayControl, trlCursor.Name);
                        }
                        else
                        {
                            DatabaseBrowser.ObjectViewerForm.ShowTrl(trlCursor);
                        }
                    }
                    else
                    {
                        throw new BaseException("TRL does not implement ITrlShow");
                    }
                }
                else
                {
                    ConfirmationForm.Show(Confirmations.EditorObjectNotFound, System.Drawing.SystemIcons.Error, Global.GetString(typeof(EditorControl), "Object not found"), string.Format(sMessage));
                }
            }
            catch (Exception ex)
            {
                NotificationManager.PreProcessException(ex);
            }
        }

        public bool IsEnabledViewObjectAtCursor()
        {
            bool bEnabled = this.EditorHasText() && this.Connection != null;
            return bEnabled;
        }

        private void bbiDescribeAtCursor_ItemClick(object sender, ItemClickEventArgs e)
        {
             this.DoViewObjectAtCursor();
        }

        private void bbiCollapseAllNodes_ItemClick(object sender, ItemClickEventArgs e)
        {
            toggleAllOutlining(this.syntaxEditor, true);
        }

        private void bbiExpandAllNodes_ItemClick(object sender, ItemClickEventArgs e)
        {
            toggleAllOutlining(this.syntaxEditor, false);
        }

        /// <summary>
        /// Collapses or expands every descendant of the outlining root. It does nothing when there
        /// is no root node.
        /// </summary>
        internal static void toggleAllOutlining(SyntaxEditor editor, bool collapsed)
        {
            if (editor.Document.Outlining.RootNode != null)
            {
                if (collapsed)
                {
                    editor.Document.Outlining.RootNode.CollapseDescendants();
                }
                else
                {
                    editor.Document.Outlining.RootNode.ExpandDescendants();
                }
            }
        }

        /// <summary>
        /// Setting applies the options at once, including line-modification marking, except in
        /// design mode.
        /// </summary>
        public bool HighPerformanceMode
        {
            get
            {
                return this.highPerformanceMode;
            }
            set
            {
                this.highPerformanceMode = value;
                if (!Global.InDesignMode)
                {
                    setHighPerfomanceOptions(value, true);
                }
            }
        }

        /// <summary>
        /// On turns off outlining, word wrap, content dividers, parsing and whitespace display. Off
        /// restores them from EditorSettings. The second flag decides whether line-modification
        /// marking changes as well, which the find-and-replace path leaves alone.
        /// </summary>
        private void setHighPerfomanceOptions(bool highPerfomanceOn, bool lineModificationMarkingEnabled)
        {
            if (highPerfomanceOn)
            {
                this.Editor.Document.Outlining.Mode = OutliningMode.None;
                this.Editor.WordWrap = WordWrapType.None;
                this.Editor.ContentDividersVisible = false;
                if (lineModificationMarkingEnabled)
                {
                    this.Editor.Document.LineModificationMarkingEnabled = false;
                }
                this.Editor.Document.SemanticParsingEnabled = false;
                this.Editor.Document.LexicalParsingEnabled = false;
                this.Editor.WhitespaceLineEndsVisible = false;
                this.Editor.WhitespaceSpacesVisible = false;
                this.Editor.WhitespaceTabsVisible = false;
            }
            else
            {
                this.Editor.Document.Outlining.Mode = OutliningMode.Manual;
                this.Editor.WordWrap = (WordWrapType)EditorSettings.Instance.WordWrapType;
                this.Editor.ContentDividersVisible = true;
                if (lineModificationMarkingEnabled)
                {
                    this.Editor.Document.LineModificationMarkingEnabled = EditorSettings.Instance.LineModificationMarkingEnabled;
                }
                this.Editor.Document.SemanticParsingEnabled = true;
                this.Editor.Document.LexicalParsingEnabled = true;
                this.Editor.WhitespaceLineEndsVisible = EditorSettings.Instance.WhitespaceLineEndsVisible;
                this.Editor.WhitespaceSpacesVisible = EditorSettings.Instance.WhitespaceSpacesVisible;
                this.Editor.WhitespaceTabsVisible = EditorSettings.Instance.WhitespaceTabsVisible;
            }
        }

        private void bbiSendScriptToCreateProcedure_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Relies on EditorForm, which the menu requires to be set before it shows this item.
            this.EditorForm.SendSelectionToCreateProcedure();
        }

        private void bbiOptimizeSql_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.EditorForm.TuneSqlStatement();
        }

        private void bbiDatabaseTuningAdvisor_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.StartDatabaseTuningAdvisor();
        }


        /// <summary>
        /// Builds the tuning input XML from the host name, the bracket-quoted database and the SQL,
        /// each escaped for XML, writes it to a temporary .xml file and starts DTA.EXE minimised
        /// with it. Example: database my]db becomes [my]]db]. Win32 error 2 (file not found) and 5
        /// (access denied) add specific text to the error message.
        /// </summary>
        private void StartDatabaseTuningAdvisor()
        {
            string query = editorForm.SendSql();
            string server = this.Connection.ConnectOptions.HostName;
            string database = "[" + SelectedDatabase.Replace("]", "]]") + "]";
            string dataset = string.Format(@"<?xml version=""1.0"" encoding=""utf-16"" ?>
<DTAXML xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.microsoft.com/sqlserver/2004/07/dta"">
  <DTAInput>
    <Server>
      <Name>{0}</Name>
      <Database>
        <Name>{1}</Name>
        <Schema>
          <Name></Name>
          <Table>
            <Name></Name>
          </Table>
        </Schema>
      </Database>
    </Server>
    <Workload>
      <EventString>
      {2}
      </EventString>
    </Workload>
    <TuningOptions>
      <TuningLogTable />
      <FeatureSet>IDX</FeatureSet>
      <Partitioning>NONE</Partitioning>
      <KeepExisting>ALL</KeepExisting>
      <OnlineIndexOperation>OFF</OnlineIndexOperation>
      <DatabaseToConnect>{1}</DatabaseToConnect>
    </TuningOptions>
  </DTAInput>
</DTAXML>", System.Security.SecurityElement.Escape(server), System.Security.SecurityElement.Escape(database), System.Security.SecurityElement.Escape(query));
            string dataFile = Path.ChangeExtension(Path.GetTempFileName(), ".xml");
            File.WriteAllText(dataFile, dataset);
            // Quoted again for the command line by doubling inner quotes. Example: a"b becomes
            // "a""b". A null host name becomes an empty quoted string.
            database = string.Format(@"""{0}""", SelectedDatabase.Replace(@"""", @""""""));
            string quotedServer = string.Format(@"""{0}""", (server ?? string.Empty).Replace(@"""", @""""""));
            string args = string.Format(" -S {0} -D {1} -ix \"{2}\" -u", quotedServer, database, dataFile);
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = new System.Diagnostics.ProcessStartInfo("DTA.EXE");
                process.StartInfo.Arguments = args;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                process.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                string msg = Global.GetString(typeof(EditorControl), "Error launching Database Engine Tuning Advisor. ");
                if (ex.NativeErrorCode == 2)
                {
                    msg += Global.GetString(typeof(EditorControl), "Database Engine Tuning Advisor is not installed on your system.");
                }
                else if (ex.NativeErrorCode == 5)
                {
                    msg += Global.GetString(typeof(EditorControl), "You do not have permissions to launch the application.");
                }
                ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, System.Drawing.SystemIcons.Error,
                    Global.GetString(typeof(EditorControl), "Toad"), msg, null, ex.Message);
            }
            catch (Exception ex)
            {
                string msg = Global.GetString(typeof(EditorControl), "Error launching Database Engine Tuning Advisor.");
                ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, System.Drawing.SystemIcons.Error,
                    Global.GetString(typeof(EditorControl), "Toad"), msg, null, ex.Message);
            }
        }

        private void bbiSearchOnline_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DoSearchOnline();
        }

        /// <summary>
        /// Searches only when SearchText is non-empty.
        /// </summary>
        public void DoSearchOnline()
        {
            string text = this.SearchText;
            if (text != null && text.Length > 0)
            {
                Global.MainForm.DoSearch(text);
            }
        }

        /// <summary>
        /// Uses the selection from EditorForm when one exists, otherwise the statement at the caret
        /// from a fresh parse. Both need a connection and text.
        /// </summary>
        private void bbiVirtualView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.Connection != null && !string.IsNullOrEmpty(this.Editor.Text))
            {
                string sql;
                if (this.Editor.SelectedView.Selection.Length > 0)
                {
                    sql = this.EditorForm.EditorSelectedText;
                }
                else
                {
                    Statement s = EditorParser.StatementAtCursor(this.Editor, this.Chunk());
                    sql = s.Text; 
                }

                VirtualViewsConfirmationForm frm = new VirtualViewsConfirmationForm(sql, this.SelectedDatabase, Connection.Name, Connection);
                frm.ShowDialog();
                frm.Dispose();
            }
        }

        internal bool isPublishingMenuItemVisible { get; set; }

        /// <summary>
        /// Parses the whole document with a new SqlParser on each call, with messages turned off.
        /// </summary>
        private IList<NavigatorNode> Chunk()
        {
            Parsers.SqlParser parser = new Parsers.SqlParser(Connection, ParserShell.QP5DefaultLanguage.ToString(), Encoding) { IncludeMessages = false };
            return parser.Chunk(this.Editor.Document.GetText(0));
        }

        /// <summary>
        /// Looks up the action and requires it to be licensed. Reflection then finds a static
        /// PublishView(string, string, IConnection) on the action's type, which is invoked with a
        /// null target together with the selected or current statement.
        /// </summary>
        private void btnPublishView_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEntry ae = ActionManager.GetActionByName("CloudDB.PublishView");
            if (ae != null && !ae.NotLicensed)
            {
                Type t = ae.Invoker.ActionType;
                System.Reflection.MethodInfo method = t.GetMethod("PublishView", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.FlattenHierarchy, null, new Type[] { typeof(string), typeof(string), typeof(IConnection) }, null);
                
                string sql;
                if (this.Editor.SelectedView.Selection.Length > 0)
                {
                    if (this.EditorForm != null)
                    {
                        sql = this.EditorForm.EditorSelectedText;
                    }
                    else
                    {
                        sql = this.Editor.SelectedView.SelectedText;
                    }
                }
                else
                {
                    Statement s = EditorParser.StatementAtCursor(this.Editor, this.Chunk());
                    sql = s.Text;
                }

                method.Invoke(null, new object[] { sql, this.SelectedDatabase, this.Connection });
            }
        }

        public static void SendToAutomationDelegate(BarItem item)
        {
            item.Enabled = true;
        }

        /// <summary>
        /// Each change restarts the one-second delay and clears earlier marks. Nothing is scheduled
        /// in high-performance mode, for an empty selection, for selections over 1000 characters,
        /// or when the selection is not exactly one token. Example: double-clicking a word selects
        /// its token, and after one idle second every whole-word match is marked.
        /// </summary>
        private void syntaxEditor_SelectionChanged(object sender, SelectionEventArgs e)
        {
            if (this.timerDelay != null)
            {
                this.timerDelay.Stop();
            }
            else
            {
                this.timerDelay = new System.Windows.Forms.Timer();
                this.timerDelay.Interval = 1000;
                this.timerDelay.Tick += new EventHandler(this.timerDelay_Tick);
            }

            if (this.somethingHighlighted)
            {
                this.somethingHighlighted = false;
                string layerKey = "Find result";
                this.ClearSpanIndicators(layerKey);
            }

            if (this.HighPerformanceMode)
            {
                return;
            }

            if (e.Selection.IsZeroLength)
            {
                return;
            }

            TextRange tr = e.Selection.TextRange;
            if (tr.AbsoluteLength > 1000)
            {
                return;
            }

            TextStream ts;
            ts = this.syntaxEditor.Document.GetTextStream(e.Selection.FirstOffset);
            
            // Compares against the normalized selection range, so a selection made backwards still
            // matches its token.
            if (ts.Token.TextRange == e.Selection.TextRange.NormalizedTextRange)
            {
                this.timerDelay.Tag = e.Selection.View.SelectedText;
                this.timerDelay.Start();
            }
        }

        /// <summary>
        /// Returns at once if the control is disposed. Otherwise it stops the timer so it fires
        /// once, and marks all whole-word matches of the saved text when it has at least two
        /// characters. Errors go to the notification manager instead of escaping the timer.
        /// </summary>
        private void timerDelay_Tick(object sender, EventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.timerDelay.Stop();
            try
            {
                string s = (string)((System.Windows.Forms.Timer)sender).Tag;
                if (s.Length > 1) // more than 1 character is selected
                {
                    FindReplaceOptions proprties = new FindReplaceOptions();
                    proprties.FindText = s;
                    proprties.MatchWholeWord = true;
                    this.somethingHighlighted = true;
                    this.syntaxEditor.Document.FindReplace.MarkAll(proprties, typeof(ToadEditorSpanIndicator));
                }
            }
            catch (Exception ex)
            {
                Quest.Toad.Notification.NotificationManager.PreProcessException(ex);
            }
        }

        private void bbiAutomation_ItemClick(object sender, ItemClickEventArgs e)
        {
            MessageBox.Show("temporary: script here");
        }
    }
}
