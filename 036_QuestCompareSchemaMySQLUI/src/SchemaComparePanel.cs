/*
 * Shows the result of comparing two MySQL schemas: a docked tree of paired database objects on the
 * left and, on the right, an editor panel with per-direction sync scripts, DDL views and message
 * grids. Opening or creating a project runs commands through the commander; OnCmdStop chains them:
 * after a project loads, both servers are fetched, and once both connect the root pair is fetched
 * and the tree is rebuilt. m_states tracks the outcome of each step. Selecting a node fills the
 * scripts and messages, and a DDL request finishes later in OnScriptsFilled. Settings and state
 * live in LinkParameters, stored on the instance object that PreinitializeComponent creates, and
 * EndInit must run to hook the ScriptsFilled event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using ActiproSE = ActiproSoftware.SyntaxEditor;
using CNS = Quest.Compare.General.UI;
using CNSSys = Quest.Compare.General.Sys;
using CNSSI = Quest.Compare.General.SysInterfaces;
using CNSSPI = Quest.Compare.Schema.Common.PlInterfaces;
using CNSSP = Quest.Compare.Schema.Common.Pl;
using CNSUI = Quest.Compare.General.UI;
using CNSS = Quest.Compare.Schema.MySQL.UI;
using DBM = Quest.Compare.Schema.MySQL.DBModel;
using MSS = Quest.Compare.Schema.MySSQL.UI;
using QP5 = Quest.QP5;
using Quest.Toad.Parser;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// 	<para>
    /// 	The control for displaying results of comparision
    ///	</para>
    /// </summary>
    public class SchemaComparePanel : CNS.Base.UCBaseDC, ISupportInitialize, ISchemaCompare, CNSSI.ICNSInstantiated, CNSSI.IInstantiated
    {
        /// <summary>My_UI_Main_NoConnection resource string</summary>
        public static readonly string My_UI_Main_NoConnection = ResourceLoader.GetResString("My_UI_Main_NoConnection");
        /// <summary>My_UI_Panel_SourceScript resource string</summary>
        public static readonly string My_UI_Panel_SourceScript = ResourceLoader.GetResString("My_UI_Panel_SourceScript");
        /// <summary>My_UI_Panel_TargetScript resource string</summary>
        public static readonly string My_UI_Panel_TargetScript = ResourceLoader.GetResString("My_UI_Panel_TargetScript");
        /// <summary>My_UI_Panel_Project resource string</summary>
        public static readonly string My_UI_Panel_Project = ResourceLoader.GetResString("My_UI_Panel_Project");
        /// <summary>My_UI_Panel_OpenProject resource string</summary>
        public static readonly string My_UI_Panel_OpenProject = ResourceLoader.GetResString("My_UI_Panel_OpenProject");
        /// <summary>My_UI_Panel_Untitled resource string</summary>
        public static readonly string My_UI_Panel_Untitled = ResourceLoader.GetResString("My_UI_Panel_Untitled");
        /// <summary>My_UI_Panel_ParamsChanged resource string</summary>
        public static readonly string My_UI_Panel_ParamsChanged = ResourceLoader.GetResString("My_UI_Panel_ParamsChanged");
        /// <summary>My_UI_Panel_Recompare resource string</summary>
        public static readonly string My_UI_Panel_Recompare = ResourceLoader.GetResString("My_UI_Panel_Recompare");
        /// <summary>My_UI_Panel_DDLscript resource string</summary>
        public static readonly string My_UI_Panel_DDLscript = ResourceLoader.GetResString("My_UI_Panel_DDLscript");
        /// <summary>
        /// Bit flags combined with | and cleared with &amp;~. The Connected/NotConnected pairs
        /// record how each side's GetServer command ended. PairTreeBuilding lets the abort button
        /// cancel the running command, and RestoreServers marks a server re-query after a failed
        /// root-pair fetch, so that the chain stops once both sides answer.
        /// </summary>
        [Flags()]
        public enum States : uint
        {
            None = 0,
            ConnectedFirst = 0x1,
            ConnectedSecond = 0x2,
            NotConnectedFirst = 0x4,
            NotConnectedSecond = 0x8,
            ConnectEditingFirst = 0x10,
            ConnectEditingSecond = 0x20,
            PairTreeBuilding = 0x40,
            RestoreServers = 0x80
        }
        private const double c_dPairTreeBuildingQuota = 90;
        /// <summary>
        /// Message rows bound to the grid of SyncControl1. FillListBox fills it with direction true
        /// and alMessagess2 with direction false. Both lists are kept between selections, and
        /// PerformMessages and DropUnselectedItems rebuild or prune them.
        /// </summary>
        private ArrayList alMessagess1 = new ArrayList();
        private ArrayList alMessagess2 = new ArrayList();
        /// <summary>
        /// Parser set to the MySQL language. SqlFormatter uses it to format every sync and DDL
        /// script before it is shown.
        /// </summary>
        private ParserShell m_parserShell = new ParserShell(new QP5.Shell(QP5.Language.MYSQL));
        /// <summary>
        /// Created by FillDataTable and passed to RequestDDLScripts, then read by OnScriptsFilled.
        /// OnScriptsFilled therefore depends on FillDataTable having run for the current selection.
        /// </summary>
        private CNS.CNSComparedDocs m_cnscompareddocs;
        /// <summary>
        /// Shared by the commander event handlers. Each GetServer result sets one bit per side, and
        /// the handlers act once both sides have a bit.
        /// </summary>
        private States m_states = States.None;

        private IContainer components;
        private Panel pnlMain;
        private ImageList imageListDB;
        private DockManager dockManager;
        private MCompareEditorPanel editorControl;
        private ImageList il_checklist;
        private BarManager bm_highlight;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private TreeControl treeControl;
        /// <summary>
        /// Holds the instance object given to SetInstance. LinkParameters reads and writes through
        /// it, so it is null until PreinitializeComponent runs.
        /// </summary>
        private object m_oEnvironment;
        /// <summary>
        /// Commander control hosted inside the panel. InitializeComponent places it at 10000,10000
        /// so it sits outside the visible area, and GetCurrentCommander returns it.
        /// </summary>
        private CNSSP.CNSCommander cnscmder;
        private DockPanel dockPanel1;
        private ControlContainer dockPanel1_Container;
        /// <summary>
        /// Status-bar progress supplied by the host through ProgressStatusCtrl. It may be null, and
        /// most uses check for that first.
        /// </summary>
        private CNSSI.IProgressStatus m_ProgressStatusCtrl;

        /// <summary>
        /// Forwards subscriptions to LinkParameters. Adding a handler therefore works only after
        /// MyInitializeComponents has created the parameters.
        /// </summary>
        public event CNSS.StateEventHandler StateChanged
        {
            add { LinkParameters.StateChanged += value; }
            remove { LinkParameters.StateChanged -= value; }
        }

        /// <summary>
        /// Raised by NewProject so a host can supply its own connection list and active index.
        /// </summary>
        public event RequestConnectionListEventHandler RequestConnectionListExternal;

        /// <summary>
        /// The order matters: the instance must exist before LinkParameters can be stored, and the
        /// designer controls must exist before MyInitializeComponents wires them.
        /// </summary>
        public SchemaComparePanel()
        {
            PreinitializeComponent();
            InitializeComponent();
            MyInitializeComponents();
        }

        /// <summary>
        /// Unhooks the static Options events and the tree event so those publishers no longer hold
        /// this panel. It also saves options on every call, whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Options.Instance.OnApplyFilter -= new EventHandler(Instance_OnApplyFilter);
            treeControl.Tree.ScriptsFilled -= new EventHandler(OnScriptsFilled);
            Options.OptionsChanged -= new CNSS.OptionsEventHandler(Options_OptionsChanged);
            Options.Instance.Save();
            if (disposing)
            {
                // Closes the commander's command managers before the designer components are
                // released.
                if (cnscmder != null)
                    cnscmder.CloseCmdManagers();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-built layout: the tree sits in a left dock panel and the editor fills the rest.
        /// imageListDB is loaded in a fixed order that code depends on: FillListBox picks message
        /// icons by indices 70 to 72 and PerformMessages uses index 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaComparePanel));
            this.imageListDB = new System.Windows.Forms.ImageList(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.treeControl = new TreeControl();
            this.editorControl = new MCompareEditorPanel();
            this.il_checklist = new System.Windows.Forms.ImageList(this.components);
            this.bm_highlight = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.cnscmder = new CNSSP.CNSCommander();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.dockPanel1.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bm_highlight)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListDB
            // 
            this.imageListDB.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDB.ImageStream")));
            this.imageListDB.TransparentColor = System.Drawing.Color.Teal;
            this.imageListDB.Images.SetKeyName(0, "");
            this.imageListDB.Images.SetKeyName(1, "");
            this.imageListDB.Images.SetKeyName(2, "");
            this.imageListDB.Images.SetKeyName(3, "");
            this.imageListDB.Images.SetKeyName(4, "");
            this.imageListDB.Images.SetKeyName(5, "");
            this.imageListDB.Images.SetKeyName(6, "");
            this.imageListDB.Images.SetKeyName(7, "");
            this.imageListDB.Images.SetKeyName(8, "");
            this.imageListDB.Images.SetKeyName(9, "");
            this.imageListDB.Images.SetKeyName(10, "");
            this.imageListDB.Images.SetKeyName(11, "");
            this.imageListDB.Images.SetKeyName(12, "");
            this.imageListDB.Images.SetKeyName(13, "");
            this.imageListDB.Images.SetKeyName(14, "");
            this.imageListDB.Images.SetKeyName(15, "");
            this.imageListDB.Images.SetKeyName(16, "");
            this.imageListDB.Images.SetKeyName(17, "");
            this.imageListDB.Images.SetKeyName(18, "");
            this.imageListDB.Images.SetKeyName(19, "");
            this.imageListDB.Images.SetKeyName(20, "");
            this.imageListDB.Images.SetKeyName(21, "");
            this.imageListDB.Images.SetKeyName(22, "");
            this.imageListDB.Images.SetKeyName(23, "");
            this.imageListDB.Images.SetKeyName(24, "");
            this.imageListDB.Images.SetKeyName(25, "");
            this.imageListDB.Images.SetKeyName(26, "");
            this.imageListDB.Images.SetKeyName(27, "");
            this.imageListDB.Images.SetKeyName(28, "");
            this.imageListDB.Images.SetKeyName(29, "");
            this.imageListDB.Images.SetKeyName(30, "");
            this.imageListDB.Images.SetKeyName(31, "");
            this.imageListDB.Images.SetKeyName(32, "");
            this.imageListDB.Images.SetKeyName(33, "");
            this.imageListDB.Images.SetKeyName(34, "");
            this.imageListDB.Images.SetKeyName(35, "");
            this.imageListDB.Images.SetKeyName(36, "");
            this.imageListDB.Images.SetKeyName(37, "");
            this.imageListDB.Images.SetKeyName(38, "");
            this.imageListDB.Images.SetKeyName(39, "");
            this.imageListDB.Images.SetKeyName(40, "");
            this.imageListDB.Images.SetKeyName(41, "");
            this.imageListDB.Images.SetKeyName(42, "");
            this.imageListDB.Images.SetKeyName(43, "");
            this.imageListDB.Images.SetKeyName(44, "");
            this.imageListDB.Images.SetKeyName(45, "");
            this.imageListDB.Images.SetKeyName(46, "");
            this.imageListDB.Images.SetKeyName(47, "");
            this.imageListDB.Images.SetKeyName(48, "");
            this.imageListDB.Images.SetKeyName(49, "");
            this.imageListDB.Images.SetKeyName(50, "");
            this.imageListDB.Images.SetKeyName(51, "");
            this.imageListDB.Images.SetKeyName(52, "");
            this.imageListDB.Images.SetKeyName(53, "");
            this.imageListDB.Images.SetKeyName(54, "");
            this.imageListDB.Images.SetKeyName(55, "");
            this.imageListDB.Images.SetKeyName(56, "");
            this.imageListDB.Images.SetKeyName(57, "");
            this.imageListDB.Images.SetKeyName(58, "");
            this.imageListDB.Images.SetKeyName(59, "");
            this.imageListDB.Images.SetKeyName(60, "");
            this.imageListDB.Images.SetKeyName(61, "");
            this.imageListDB.Images.SetKeyName(62, "");
            this.imageListDB.Images.SetKeyName(63, "");
            this.imageListDB.Images.SetKeyName(64, "");
            this.imageListDB.Images.SetKeyName(65, "");
            this.imageListDB.Images.SetKeyName(66, "");
            this.imageListDB.Images.SetKeyName(67, "");
            this.imageListDB.Images.SetKeyName(68, "");
            this.imageListDB.Images.SetKeyName(69, "");
            this.imageListDB.Images.SetKeyName(70, "");
            this.imageListDB.Images.SetKeyName(71, "");
            this.imageListDB.Images.SetKeyName(72, "");
            // 
            // pnlMain
            // 
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(200, 100);
            this.pnlMain.TabIndex = 0;
            // 
            // dockManager
            // 
            this.dockManager.DockingOptions.CloseActiveTabOnly = false;
            this.dockManager.DockingOptions.FloatOnDblClick = false;
            this.dockManager.DockingOptions.ShowAutoHideButton = false;
            this.dockManager.DockingOptions.ShowCloseButton = false;
            this.dockManager.DockingOptions.ShowMaximizeButton = false;
            this.dockManager.DockMode = DevExpress.XtraBars.Docking.Helpers.DockMode.Standard;
            this.dockManager.Form = this;
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanel1});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar"});
            // 
            // dockPanel1
            // 
            this.dockPanel1.AutoScroll = true;
            this.dockPanel1.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.dockPanel1.Controls.Add(this.dockPanel1_Container);
            this.dockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanel1.FloatSize = new System.Drawing.Size(300, 300);
            this.dockPanel1.ID = new System.Guid("5f03a922-50b0-46ed-af33-b47d32836ee2");
            this.dockPanel1.Location = new System.Drawing.Point(0, 0);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Options.AllowDockBottom = false;
            this.dockPanel1.Options.AllowDockFill = false;
            this.dockPanel1.Options.AllowDockRight = false;
            this.dockPanel1.Options.AllowDockTop = false;
            this.dockPanel1.Options.AllowFloating = false;
            this.dockPanel1.Options.FloatOnDblClick = false;
            this.dockPanel1.Options.ShowAutoHideButton = false;
            this.dockPanel1.Options.ShowCloseButton = false;
            this.dockPanel1.Options.ShowMaximizeButton = false;
            this.dockPanel1.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanel1.Size = new System.Drawing.Size(200, 352);
            this.dockPanel1.TabText = "Result pane";
            this.dockPanel1.Text = "Result pane";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.treeControl);
            this.dockPanel1_Container.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(194, 324);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // treeControl
            // 
            this.treeControl.AutoSize = true;
            this.treeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeControl.Location = new System.Drawing.Point(0, 0);
            this.treeControl.MinimumSize = new System.Drawing.Size(185, 324);
            this.treeControl.Name = "treeControl";
            this.treeControl.Size = new System.Drawing.Size(194, 324);
            this.treeControl.TabIndex = 1;
            // 
            // editorControl
            // 
            this.editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorControl.LinkParameters = null;
            this.editorControl.Location = new System.Drawing.Point(200, 0);
            this.editorControl.Name = "editorControl";
            this.editorControl.Size = new System.Drawing.Size(288, 352);
            this.editorControl.SyncImageList = null;
            this.editorControl.TabIndex = 1;
            // 
            // il_checklist
            // 
            this.il_checklist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_checklist.ImageStream")));
            this.il_checklist.TransparentColor = System.Drawing.Color.Teal;
            this.il_checklist.Images.SetKeyName(0, "");
            this.il_checklist.Images.SetKeyName(1, "");
            this.il_checklist.Images.SetKeyName(2, "");
            this.il_checklist.Images.SetKeyName(3, "");
            this.il_checklist.Images.SetKeyName(4, "");
            this.il_checklist.Images.SetKeyName(5, "");
            this.il_checklist.Images.SetKeyName(6, "");
            this.il_checklist.Images.SetKeyName(7, "");
            this.il_checklist.Images.SetKeyName(8, "");
            this.il_checklist.Images.SetKeyName(9, "");
            // 
            // bm_highlight
            // 
            this.bm_highlight.DockControls.Add(this.barDockControlTop);
            this.bm_highlight.DockControls.Add(this.barDockControlBottom);
            this.bm_highlight.DockControls.Add(this.barDockControlLeft);
            this.bm_highlight.DockControls.Add(this.barDockControlRight);
            this.bm_highlight.DockManager = this.dockManager;
            this.bm_highlight.Form = this;
            this.bm_highlight.MaxItemId = 0;
            // 
            // cnscmder
            // 
            this.cnscmder.Location = new System.Drawing.Point(10000, 10000);
            this.cnscmder.Name = "cnscmder";
            this.cnscmder.Size = new System.Drawing.Size(53, 55);
            this.cnscmder.TabIndex = 2;
            this.cnscmder.TabStop = false;
            // 
            // SchemaComparePanel
            // 
            this.Controls.Add(this.cnscmder);
            this.Controls.Add(this.editorControl);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SchemaComparePanel";
            this.Size = new System.Drawing.Size(488, 352);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.dockPanel1.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.dockPanel1_Container.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bm_highlight)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region N5_Declarations
        /// <summary>
        /// Creates the instance object before the designer code runs. Without it, the
        /// LinkParameters getter returns null and its setter does nothing.
        /// </summary>
        private void PreinitializeComponent()
        {
            SetInstance(new CNSMInstance(this));
        }

        /// <summary>
        /// Wires the panel after the designer controls exist. The tree shares the instance object,
        /// a new Parameters object is stored on it, progress, editor and event hooks follow, and
        /// the current options are applied last.
        /// </summary>
        private void MyInitializeComponents()
        {
            // pre preparing
            treeControl.SetInstance(GetInstance());

            // preparing
            LinkParameters = new CNSS.Parameters();
            // Both progress displays marshal their updates to this control.
            LinkParameters.Progress.ProgressInStatus.InvokedControl = this;
            LinkParameters.Progress.ProgressInDialog.InvokedControl = this;
            // Makes the dialog form the active progress display.
            PrepareProgress();

            // The executing assembly is the key under which syntax highlighting is switched on or
            // off. ApplyNewOptions later compares the setting by the assembly's full name.
            LinkParameters.InstanceAssembly = Assembly.GetExecutingAssembly();
            LinkParameters.DefaultSynLanguage = CNSUI.SyntaxLanguages.Language.CNSLangMySQL;
            // Tells subscribers to re-read the state before any comparison has run.
            LinkParameters.RaiseRefreshStates();

            StateChanged += new CNSS.StateEventHandler(SchemaComparePanel_StateChanged);
            LinkParameters.Images = this.Images;
            treeControl.Tree.AfterSelect += new TreeViewEventHandler(Tree_AfterSelect);
            treeControl.Tree.OnUnlock += new EventHandler(Tree_OnUnlock);
            treeControl.Tree.TreeBuild += new BuildTreeEventHandler(Tree_TreeBuild);
            editorControl.LinkParameters = LinkParameters;
            editorControl.DualSyntaxEditor.Manager = bm_highlight;

            editorControl.DualSyntaxEditor.LeftHeaderText = My_UI_Panel_SourceScript;
            editorControl.DualSyntaxEditor.RightHeaderText = My_UI_Panel_TargetScript;
            editorControl.SyncImageList = imageListDB;
            // Both sync controls share one handler, so a state change in either one rebuilds both
            // message grids from the checked nodes.
            editorControl.SyncControl1.StateChanged += new EventHandler(SyncControl1_StateChanged);
            editorControl.SyncControl2.StateChanged += new EventHandler(SyncControl1_StateChanged);
            // A double-click on a message row selects that row's tree node (see Grid_DoubleClick).
            editorControl.SyncControl1.Grid.DoubleClick += new EventHandler(Grid_DoubleClick);
            editorControl.SyncControl2.Grid.DoubleClick += new EventHandler(Grid_DoubleClick);
            // Option changes and filter changes come in through these static events. Dispose
            // unhooks both.
            Options.OptionsChanged += new CNSS.OptionsEventHandler(Options_OptionsChanged);
            Options.Instance.OnApplyFilter += new EventHandler(Instance_OnApplyFilter);
            CNSUI.SyntaxEditorAdv.SetEnableSyntaxHighlight(Assembly.GetExecutingAssembly(), Options.Instance.GeneralPageOptions.ViewUseScriptHighlighting);

            // after preparing
            ApplyNewOptions();

            dockPanel1.PerformLayout();
        }

        /// <summary>
        /// Picks the dialog form as the progress display that LinkParameters.Progress uses.
        /// </summary>
        private void PrepareProgress()
        {
            LinkParameters.Progress.Progress = LinkParameters.Progress.ProgressInDialog;
        }

        /// <summary>
        /// Prepares and resets the current progress display. For a FormProgressEx it uses the
        /// Unlock progress type, and for any other display it uses the Progress type.
        /// </summary>
        private void PrepareProgressEx()
        {
            if (LinkParameters.Progress.Progress is CNSUI.Progress.FormProgressEx)
            {
                LinkParameters.Progress.Prepare(CNSUI.Progress.ProgressTypes.Unlock);
                LinkParameters.Progress.Reset(CNSUI.Progress.ProgressTypes.Unlock);
            }
            else
            {
                LinkParameters.Progress.Prepare(CNSUI.Progress.ProgressTypes.Progress);
                LinkParameters.Progress.Reset(CNSUI.Progress.ProgressTypes.Progress);
            }
        }

        /// <summary>
        /// Handles the StateChanged event of the panel.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="CNSS.WizardEventArgs"/> instance containing the event data.</param>
        private void SchemaComparePanel_StateChanged(object sender, CNSS.WizardEventArgs args)
        {
        }
        #endregion

        #region Recheck menu checks
        /// <summary>
        /// Clears the tree's progress callback and then resets the editors and their headers.
        /// </summary>
        private void ReCheckMenuStates()
        {
            // preparing for tree construction
            treeControl.Tree.Callback = null;

            this.ResetReferences();
        }
        #endregion

        #region Options handlers
        /// <summary>
        /// Applies the options every time. The user is told, and the comparison is rerun through
        /// RefreshData, only when the change needs a refresh and both servers are connected.
        /// </summary>
        private void Options_OptionsChanged(object sender, CNSS.OptionsEventArgs args)
        {
            ApplyNewOptions();
            if (args.NeedRefresh && LinkParameters.State.ConnectedToServers)
            {
                MessageBox.Show(My_UI_Panel_ParamsChanged, My_UI_Panel_Recompare);
                RefreshData();
            }
        }
        #endregion


        #region Compare

        #region Tree Construction
        /// <summary>
        /// Raised at the end of the root-pair fetch in OnCmdStop. An ExecutionResult of 1 is
        /// treated as success throughout this class: the editors are reset and the current filter
        /// is reapplied to the new tree. Any other result reports the error and shuts down the
        /// status progress.
        /// </summary>
        private void Tree_TreeBuild(object sender, BuildTreeEventArgs args)
        {
            if (args.StopArgs.ExecutionResult == 1)
            {
                this.ResetReferences();

                FilterSimple();
            }
            else
            {
                Exception ex = args.StopArgs.ErrorException;
                // Supplies an exception naming the sender so that a failure with no exception is
                // still reported.
                if (ex == null)
                    ex = new ApplicationException("Unrecognized internal exception in object:" + sender);
                // Exceptions that the settings helper classifies as thread aborts are not sent on.
                if (!DBM.Settings.IsExceptionIsThreadAbortExceptionOnlyByType(ex))
                {
                    ExceptionCore.SendException(ex);
                }
				ProgressStatusCtrl.Deinit();
            }
        }
        #endregion
        #region Misc events
        /// <summary>
        /// Clears every editor and grid, then titles the DDL views with the DDL prefix followed by
        /// each server's full database name, source on the left and target on the right.
        /// </summary>
        private void ResetReferences()
        {
            ResetNodeReferences();
            editorControl.DualSyntaxEditor.LeftHeaderText = My_UI_Panel_DDLscript + CNSS.SchemaCompareMain.GetFullDBName(LinkParameters.SourceServer);
            editorControl.DualSyntaxEditor.RightHeaderText = My_UI_Panel_DDLscript + CNSS.SchemaCompareMain.GetFullDBName(LinkParameters.TargetServer);
        }

        /// <summary>
        /// Empties the DDL editors and both sync-script editors, and unbinds both message grids.
        /// The message lists themselves are kept.
        /// </summary>
        private void ResetNodeReferences()
        {
            editorControl.DualSyntaxEditor.SyntaxEditor1.ResetText();
            editorControl.DualSyntaxEditor.SyntaxEditor2.ResetText();
            editorControl.SyncControl1.SyntaxEditor.ResetText();
            editorControl.SyncControl2.SyntaxEditor.ResetText();
            editorControl.SyncControl1.Grid.DataSource = null;
            editorControl.SyncControl2.Grid.DataSource = null;
        }

        /// <summary>
        /// Pushes the procedural settings to the commander and the message visibility to both sync
        /// controls. Highlighting is toggled only when the stored setting differs from the options,
        /// so an unchanged setting costs nothing.
        /// </summary>
        private void ApplyNewOptions()
        {
            // pass PL options
            CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
            cmdr.SetPLSettings(Options.Instance.PLSettings, CNSSI.LogicalCommandArgs.Empty);

            editorControl.SyncControl1.DoCheckMessageState(Options.Instance.GeneralPageOptions.ShowMessages);
            editorControl.SyncControl2.DoCheckMessageState(Options.Instance.GeneralPageOptions.ShowMessages);

            if (CNSUI.SyntaxEditorAdv.GetEnableSyntaxHighlight(Assembly.GetExecutingAssembly().FullName) != Options.Instance.GeneralPageOptions.ViewUseScriptHighlighting)
            {
                CNSUI.SyntaxEditorAdv.SetEnableSyntaxHighlight(Assembly.GetExecutingAssembly(), Options.Instance.GeneralPageOptions.ViewUseScriptHighlighting);
            }
        }

        /// <summary>
        /// Checks or unchecks the whole tree, then raises the state refresh so that listeners see
        /// the new check state.
        /// </summary>
        private void ApplyCheckState(bool value)
        {
            DoCheckInverse(value);

            LinkParameters.RaiseRefreshStates();
        }

        private void DoCheckInverse(bool check)
        {
            if (check)
                treeControl.CheckAll();
            else
                treeControl.UncheckAll();
        }

        /// <summary>
        /// A node with no pair reference uses its parent's pair. The editors are reset and the
        /// scripts are filled for that pair. Messages of the selected node are shown for a real
        /// object, while a database node or a missing pair only prunes the existing lists to
        /// checked nodes.
        /// </summary>
        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SyncTreeNode NodeNode = (SyncTreeNode)e.Node;
            CNSSPI.ICNSPairNode PairNode = NodeNode.RefNode;
            if (PairNode == null && NodeNode.Parent != null)
            {
                PairNode = (NodeNode.Parent as SyncTreeNode).RefNode;
            }

            try
            {
                ResetReferences();
                PairNode = FillDataTable(PairNode, NodeNode);

                // We can't create diff match for container elements such as databases
                if (PairNode != null && PairNode.ItemType != CNSSPI.SQLObject.SO_DATABASE)
                {
                    PerformMessages(false);
                }
                else
                {
                    SyncTreeNode SelNode = (SyncTreeNode)treeControl.Tree.SelectedNode;
                    DropUnselectedItems(alMessagess1, SelNode);
                    DropUnselectedItems(alMessagess2, SelNode);
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling the views is shown to the user instead of escaping the
                // tree event.
                ProgException.ShowMessageEx(ex);
            }
        }

        /// <summary>
        /// Each grid row is a WarningItem whose Tag is the tree node set in FillListBox. Selecting
        /// that node fires Tree_AfterSelect, which refills the views. A null row is ignored, and
        /// casting errors are shown as messages.
        /// </summary>
        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                GridControl grid = (GridControl)sender;
                GridView SelectedView = (GridView)grid.MainView;
                int SelectedIndex = SelectedView.FocusedRowHandle;
                General.UI.WarningItem Ce1 = (General.UI.WarningItem)SelectedView.GetRow(SelectedIndex);
                if (Ce1 != null)
                {
                    treeControl.Tree.SelectedNode = (TreeNode)Ce1.Tag;
                    treeControl.Tree.SelectedNode.Expand();
                }
            }
            catch (Exception ex)
            {
                ProgException.ShowMessageEx(ex);
            }
        }

        /// <summary>
        /// Runs after the tree is unlocked and rebuilds both grids from every checked node.
        /// </summary>
        private void Tree_OnUnlock(object sender, EventArgs e)
        {
            try
            {
                PerformMessages(true);
            }
            catch (Exception ex)
            {
                ProgException.ShowMessageEx(ex);
            }
        }

        private void SyncControl1_StateChanged(object sender, EventArgs e)
        {
            PerformMessages(true);
        }

        /// <summary>
        /// There are two modes. With IsChecked true, both lists are rebuilt by walking every tree
        /// node and collecting messages of pairs whose status is Selected. With false, only the
        /// selected node's own messages are added, and entries of nodes that are neither checked
        /// nor partly checked are pruned. Either way, rows of selected nodes move to the front and
        /// the grids are refreshed.
        /// </summary>
        private void PerformMessages(bool IsChecked)
        {
            // Detaches any bound array from both sync controls before the grids are rebound below.
            editorControl.SyncControl1.BindArray = null;
            editorControl.SyncControl2.BindArray = null;

            if (IsChecked)
            {
                if (imageListDB != null)
                {
                    CNSUI.WarningItem mess = new CNSUI.WarningItem("temp", "temp", "temp", "temp");
                    mess.IsSelected = false;
                    mess.AlertImage = imageListDB.Images[0];
                    alMessagess1.Add(mess);
                    alMessagess2.Add(mess);
                }

                editorControl.SyncControl1.Grid.DataSource = alMessagess1;
                editorControl.SyncControl2.Grid.DataSource = alMessagess2;

                alMessagess1.Clear();
                alMessagess2.Clear();

                // Starts at each root node. With toSelected false, GoNodeChildren descends through
                // the whole subtree.
                foreach (TreeNode node in treeControl.Tree.Nodes)
                    GoNodeChildren((SyncTreeNode)node, alMessagess1, alMessagess2, false);
                MoveSelectedMessagesToFirst(alMessagess1);
                MoveSelectedMessagesToFirst(alMessagess2);

                editorControl.SyncControl1.Grid.RefreshDataSource();
                editorControl.SyncControl2.Grid.RefreshDataSource();
            }
            else
            {
                // With no selection the method returns, and the bind arrays stay cleared.
                SyncTreeNode SelNode = (SyncTreeNode)treeControl.Tree.SelectedNode;
                if (SelNode == null)
                    return;
                // Checked or partly checked nodes are skipped here. DropUnselectedItems below
                // keeps the entries of such nodes that are already in the lists.
                if (SelNode.CheckState != CNSUI.CheckStateAdv.Checked && SelNode.CheckState != CNSUI.CheckStateAdv.PartiallyChecked)
                    GoNodeChildren((SyncTreeNode)treeControl.Tree.SelectedNode, alMessagess1, alMessagess2, true);

                editorControl.SyncControl1.Grid.DataSource = alMessagess1;
                editorControl.SyncControl2.Grid.DataSource = alMessagess2;

                DropUnselectedItems(alMessagess1, SelNode);
                DropUnselectedItems(alMessagess2, SelNode);

                MoveSelectedMessagesToFirst(alMessagess1);
                MoveSelectedMessagesToFirst(alMessagess2);

                editorControl.SyncControl1.Grid.RefreshDataSource();
                editorControl.SyncControl2.Grid.RefreshDataSource();
            }
        }

        /// <summary>
        /// With toSelected false, a node's messages are added only when its pair status is
        /// Selected, and the method always recurses into every child, whatever the parent's status.
        /// For example, with a root whose second child alone is Selected, only that child's
        /// messages are added. With toSelected true, the node's own messages are added
        /// unconditionally and its children are skipped.
        /// </summary>
        private void GoNodeChildren(SyncTreeNode node, ArrayList array1, ArrayList array2, bool toSelected)
        {
            CNSSPI.ICNSPairNode PNode = node.RefNode;
            if (PNode != null)
            {
                if (PNode.GetCheckStatus() == CNSSPI.CheckStatus.CheckStatus_Selected || toSelected)
                {
                    FillListBox(array1, node, true);
                    FillListBox(array2, node, false);
                }
            }
            if (toSelected)
                return;
            foreach (TreeNode nodetmp in node.Nodes)
                GoNodeChildren((SyncTreeNode)nodetmp, array1, array2, toSelected);
        }

        /// <summary>
        /// Moves each IsSelected item to index 0. Removing item i and inserting it at 0 leaves the
        /// later indices unchanged, so the forward scan still visits every item, and the moved
        /// items end up in reverse order. For example, [a, B, c, D] with B and D selected becomes
        /// [B, a, c, D] and then [D, B, a, c].
        /// </summary>
        private void MoveSelectedMessagesToFirst(ArrayList alMessages)
        {
            for (int i = 0; i < alMessages.Count; i++)
            {
                CNSUI.WarningItem item = (CNSUI.WarningItem)alMessages[i];
                if (item.IsSelected)
                {
                    alMessages.Remove(item);
                    alMessages.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// Scans backwards so that RemoveAt does not shift items that have not been visited yet.
        /// Items tagged with excludenode are kept, as are items without a SyncTreeNode tag and
        /// items whose node is checked or partly checked.
        /// </summary>
        private void DropUnselectedItems(ArrayList messagess1, SyncTreeNode excludenode)
        {
            for (int i = messagess1.Count - 1; i >= 0; i--)
            {
                CNSUI.WarningItem item = (CNSUI.WarningItem)messagess1[i];
                SyncTreeNode node = item.Tag as SyncTreeNode;
                if (node != excludenode)
                {
                    if (node != null)
                    {
                        if (node.CheckState != CNSUI.CheckStateAdv.Checked && node.CheckState != CNSUI.CheckStateAdv.PartiallyChecked)
                            messagess1.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// direction true requests the source-side messages and false the target-side ones. Each
        /// message becomes one row carrying the object type, the pair's friendly name, the message
        /// type and text, the tree node as Tag, and the node's selection flag. A null or empty list
        /// adds nothing. PNode must not be null.
        /// </summary>
        private void FillListBox(ArrayList lbc, SyncTreeNode node, bool direction)
        {
            CNSSPI.ICNSPairNode PNode = node.RefNode;
            ArrayList syncMessages = PNode.GetSyncMessages(direction);
            if (syncMessages != null)
            {
                if (syncMessages.Count > 0)
                {
                    for (int i = 0; i < syncMessages.Count; i++)
                    {
                        CNSSPI.ICNSSyncMessage sm = (CNSSPI.ICNSSyncMessage)syncMessages[i];
                        CNSUI.WarningItem mess = new CNSUI.WarningItem();
                        mess.MSSQLObject = node.RefNode.ItemType.ToString();
                        mess.ObjectName = PNode.GetFriendlyName();
                        mess.AlertType = sm.Type.ToString();
                        mess.AlertName = sm.Message;
                        mess.Tag = node;
                        mess.IsSelected = node.IsSelected;
                        // Info rows get image 72, Warning rows 70 and Error rows 71. Any other
                        // message type is added without an image.
                        switch (sm.Type)
                        {
                            case CNSSPI.SyncMessageType.Info:
                                mess.AlertImage = imageListDB.Images[72];
                                break;
                            case CNSSPI.SyncMessageType.Warning:
                                mess.AlertImage = imageListDB.Images[70];
                                break;
                            case CNSSPI.SyncMessageType.Error:
                                mess.AlertImage = imageListDB.Images[71];
                                break;
                        }
                        lbc.Add(mess);
                    }
                }
            }
        }

        /// <summary>
        /// For a pair, one ScriptBuilder produces the source-direction script and then, with
        /// Direction switched, the target-direction script. Each is formatted and shown in its sync
        /// editor. A fresh pair of documents is then handed to the tree, which fills the DDL text
        /// and later raises ScriptsFilled. A null pair just clears both DDL editors. The pair
        /// passed in is returned unchanged.
        /// </summary>
        private CNSSPI.ICNSPairNode FillDataTable(CNSSPI.ICNSPairNode incsTreeNode, SyncTreeNode SelNode)
        {
            if (incsTreeNode != null)
            {
                CNSSPI.IScriptBuilder scriptBuilder = new CNSSP.ScriptBuilder();

                scriptBuilder.Direction = true;
                String syncScript;
                syncScript = incsTreeNode.Script(scriptBuilder);
                editorControl.syncScript1.Text = Toad.Formatting.SqlFormatter.FormatText(m_parserShell, syncScript);

                scriptBuilder.Direction = false;
                syncScript = incsTreeNode.Script(scriptBuilder);
                editorControl.syncScript2.Text = Toad.Formatting.SqlFormatter.FormatText(m_parserShell, syncScript);
                

                
                CNSUI.TextDocumentSE ds1 = new CNSUI.TextDocumentSE();
                CNSUI.TextDocumentSE ds2 = new CNSUI.TextDocumentSE();
                // This replaces the documents of any earlier selection, so OnScriptsFilled always
                // reads the latest request.
                m_cnscompareddocs = new CNSUI.CNSComparedDocs(ds1, ds2, 1024);
                treeControl.Tree.RequestDDLScripts(incsTreeNode, m_cnscompareddocs);
            } 
            else
            {
                editorControl.DualSyntaxEditor.SyntaxEditor1.ResetText();
                editorControl.DualSyntaxEditor.SyntaxEditor2.ResetText();
            }
            return incsTreeNode;
        }
        #endregion
        #endregion
        #region ICNSMenuCommander

        /// <summary>
        /// Has an empty body in this control.
        /// </summary>
        public void PrepareMenuForTOAD()
        {
        }
        #endregion
        #region CNS callbacks
        /// <summary>
        /// Gives the tree the status progress as its callback and starts building the pair tree.
        /// bCreateCmdManager is true from RefreshData and false from NewProject. Exceptions are
        /// reported here and not rethrown to the caller.
        /// </summary>
        private void DoStartCompare(bool bCreateCmdManager)
        {
            try
            {
                this.treeControl.Tree.Callback = ProgressStatusCtrl;
                this.treeControl.Tree.BuildPairTree(bCreateCmdManager);
            }
            catch (Exception ex)
            {
                ExceptionCore.SendException(ex);
            }
        }
        #endregion

        #region Scripts have been filled
        /// <summary>
        /// Handles the ScriptsFilled event of the treeControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnScriptsFilled(object sender, EventArgs e)
        {
            // Needs a selected node and the documents from FillDataTable. A node without a pair
            // uses its parent's pair, as in Tree_AfterSelect.
            SyncTreeNode SelNode = (SyncTreeNode)treeControl.Tree.SelectedNode;
            CNSSPI.ICNSPairNode PairNode = SelNode.RefNode;
            if (PairNode == null && SelNode.Parent != null)
            {
                PairNode = (SelNode.Parent as SyncTreeNode).RefNode;
            }

            // Reads the DDL text that the tree wrote into the documents requested by
            // FillDataTable, then formats it.
            String sLeftText = ((CNSSI.ITextDocument)m_cnscompareddocs.DocFirst).GetText();
            String sRightText = ((CNSSI.ITextDocument)m_cnscompareddocs.DocSecond).GetText();
            sLeftText = Toad.Formatting.SqlFormatter.FormatText(m_parserShell, sLeftText);
            sRightText = Toad.Formatting.SqlFormatter.FormatText(m_parserShell, sRightText);

            
            CNSSI.ITextDocument leftDoc = (CNSSI.ITextDocument)editorControl.DualSyntaxEditor.ComparedDocs.DocFirst;
            CNSSI.ITextDocument rightDoc = (CNSSI.ITextDocument)editorControl.DualSyntaxEditor.ComparedDocs.DocSecond;

            // Puts the editor's own documents into the compared-docs object before giving it to
            // the editor, so that the SetText calls below write into the documents the editor
            // displays and compares.
            m_cnscompareddocs.DocFirst = leftDoc;
            m_cnscompareddocs.DocSecond = rightDoc;
            editorControl.DualSyntaxEditor.ComparedDocs = m_cnscompareddocs;

            leftDoc.SetText(ref sLeftText);
            rightDoc.SetText(ref sRightText);

            editorControl.DualSyntaxEditor.SyntaxEditor1.ResetCaret();
            editorControl.DualSyntaxEditor.SyntaxEditor2.ResetCaret();

            // Highlights are cleared when either side has text. Diff highlighting needs text on
            // both sides.
            if (editorControl.DualSyntaxEditor.SyntaxEditor1.Text.Length > 0 ||
                editorControl.DualSyntaxEditor.SyntaxEditor2.Text.Length > 0)
            {
                editorControl.DualSyntaxEditor.ClearAllHighlights();
                
                if (editorControl.DualSyntaxEditor.SyntaxEditor1.Text.Length > 0 &&
                    editorControl.DualSyntaxEditor.SyntaxEditor2.Text.Length > 0)
                {
                    // The ShowEOLs parameter is added for every pair and removed again for package
                    // bodies, functions, procedures and triggers. Those code objects also drop
                    // block highlighting and get a full text comparison, while other objects only
                    // get block highlights.
                    editorControl.DualSyntaxEditor.AddParameter(CNSUI.CompareSyntaxEditor.Parameters.ShowEOLs, false, null, null);

                    if (PairNode.ItemType == CNSSPI.SQLObject.SO_PACKAGE_BODY || PairNode.ItemType == CNSSPI.SQLObject.SO_FUNCTION ||
                        PairNode.ItemType == CNSSPI.SQLObject.SO_PROCEDURE || PairNode.ItemType == CNSSPI.SQLObject.SO_TRIGGERS)
                    {
                        editorControl.DualSyntaxEditor.RemoveParameter(CNSUI.CompareSyntaxEditor.Parameters.ShowEOLs, false, null, null);
                        editorControl.DualSyntaxEditor.RemoveSettings(CNSUI.CompareSyntaxEditor.Settings.NEED_HIGHLIGHT_BLOCKS);
                        editorControl.DualSyntaxEditor.Compare();
                    }
                    else
                    {
                        editorControl.DualSyntaxEditor.HighlightBlocks();
                    }
                }
            }
        }
        #endregion


        #region Filters changed by User
        /// <summary>
        /// Both filter handlers just reapply the filter stored in Options.
        /// </summary>
        private void Filter_OnApplyFilter(object sender, EventArgs e)
        {
            FilterSimple();
        }

        private void Instance_OnApplyFilter(object sender, EventArgs e)
        {
            FilterSimple();
        }

        /// <summary>
        /// Remembers the selection, applies the options filter to the tree, and in finally restores
        /// the selection if that node is still attached to a tree view. Otherwise the editors are
        /// cleared, so they never show an object the filter removed. Returns whatever FilterApply
        /// returned.
        /// </summary>
        private bool FilterSimple()
        {
            SyncTreeNode selNode = (SyncTreeNode)treeControl.Tree.SelectedNode;
            bool applied = false;
            try
            {
                CNSS.FilterEventArgs fea = new CNSS.FilterEventArgs();
                {
                    fea.Filter = Filter;
                }
                applied = treeControl.Tree.FilterApply(fea);
            }
            finally
            {
                if (selNode != null && selNode.TreeView != null)
                    treeControl.Tree.SelectedNode = selNode;
                else
                    ResetNodeReferences();
            }
            return applied;
        }

        #endregion

        #region ISupportInitialize
        public virtual void BeginInit()
        {
        }

        /// <summary>
        /// Must run after designer initialization: it finishes the tree's setup and hooks
        /// ScriptsFilled, which Dispose later unhooks.
        /// </summary>
        public virtual void EndInit()
        {
            treeControl.PostInitializeComponent();
            treeControl.Tree.ScriptsFilled += new EventHandler(OnScriptsFilled);
        }
        #endregion

        #region Instance
        public object GetInstance()
        {
            return m_oEnvironment;
        }

        /// <summary>
        /// The object must be a CNSMInstance, because LinkParameters and the project methods cast
        /// it to that type.
        /// </summary>
        public void SetInstance(object oEnvironment)
        {
            m_oEnvironment = oEnvironment;
        }
        #endregion

        #region ISchemaCompare
        /// <summary>
        /// Opens the options dialog for MySQL schema compare. Applied changes come back through
        /// Options_OptionsChanged.
        /// </summary>
        public void ShowOptionsDialog()
        {
            CNSS.OptionsEventArgs args = new CNSS.OptionsEventArgs();
            args.UsedBy = WhoUseIt.MySQLSchemaCompare;
            FormOptions.Execute(this, args);
        }

        /// <summary>
        /// An empty name shows an open dialog for *.mcp project files, and cancelling stops there.
        /// Otherwise a command manager is created, options are pushed, the commander is started and
        /// the three command handlers are attached before loading. The chain in OnCmdStop detaches
        /// the handlers when it ends, and errors are shown to the user.
        /// </summary>
        public void Open(string filename)
        {
            string fileName = filename;
            bool doOpen = true;
            try
            {
                if (fileName == string.Empty)
                {
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                    dialog.DefaultExt = "mcp";
                    dialog.FileName = string.Empty;
                    dialog.Filter = My_UI_Panel_Project + " (*.mcp)|*.mcp";
                    dialog.RestoreDirectory = true;
                    dialog.Title = My_UI_Panel_OpenProject;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        fileName = dialog.FileName;
                    else
                        doOpen = false;
                }
                if (doOpen)
                {
                    CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
                    cmdr.CreateCmdManager(false);
                    cmdr.SetPLSettings(Options.Instance.PLSettings, CNSSI.LogicalCommandArgs.Empty);
                    cmdr.Start();
                    cmdr.CmdStart += new CNSSPI.CmdStartEventHandler(OnCmdStart);
                    cmdr.CmdExecuting += new CNSSPI.CmdExecutingEventHandler(OnCmdExecuting);
                    cmdr.CmdStop += new CNSSPI.CmdStopEventHandler(OnCmdStop);
                    DoOpenProject(fileName);
                }
            }
            catch (Exception ex)
            {
                ProgException.ShowMessageEx(ex);
            }
        }

        /// <summary>
        /// Starts the load-project command. Its progress and result arrive through OnCmdStart,
        /// OnCmdExecuting and OnCmdStop.
        /// </summary>
        private void DoOpenProject(string file)
        {
            CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
            cmdr.LoadProject(file, CNSSI.LogicalCommandArgs.Empty);
        }
        #endregion

        #region Commander events
        /// <summary>
        /// Acts only on load-project commands and their subclasses, and only when a status progress
        /// exists. The status range is reset to 0 to 100, and the command gets the range from the
        /// current index up to 90. For example, a current index of 30 gives 30 to 90 starting at
        /// 30, and 95 gives 95 to 95. Abort is enabled, and showing and the first refresh are
        /// queued to this control's thread.
        /// </summary>
        private void OnCmdStart(Type typeCmd, CNSSI.CommandStartEventArgs e, params object[] oParams)
        {
            if (typeCmd == typeof(CNSSP.CNSCmdLoadProject) || typeCmd.IsSubclassOf(typeof(CNSSP.CNSCmdLoadProject)))
            {
                if (ProgressStatusCtrl != null)
                {
                    ((CNSSI.ICommandProgress)ProgressStatusCtrl).SetIndexInterval(new CNSSI.Interval(0, 100, 0));
                    CNSSI.ICommandProgress progress = e.Progress;
                    int currentIndex = ((CNSSI.ICommandProgress)ProgressStatusCtrl).GetCurrentIndex();
                    CNSSI.Interval interval = new CNSSI.Interval(currentIndex, currentIndex < 90 ? 90 : currentIndex, currentIndex);
                    progress.SetIndexInterval(interval);
                    // While this flag is set, the abort button cancels the current command (see
                    // OnCallback_Abort).
                    m_states |= States.PairTreeBuilding;
                    ProgressStatusCtrl.Abort += new CNSSI.EventHandlerAdv(OnCallback_Abort);
                    ProgressStatusCtrl.AbortEnable = true;
                    CNSSI.EventArgsAdv args = new CNSSI.EventArgsAdv(progress);
                    BeginInvoke(new CNSSI.EventHandlerAdv(CallbackShow), new object[] { this, args });
                    BeginInvoke(new CNSSI.EventHandlerAdv(RefreshProgress), new object[] { this, args });
                }
            }
        }

        /// <summary>
        /// Queues each progress report from a loading project onto this control's thread.
        /// </summary>
        private void OnCmdExecuting(Type typeCmd, CNSSI.CommandExecutingEventArgs e, params object[] oParams)
        {
            if (typeCmd == typeof(CNSSP.CNSCmdLoadProject) || typeCmd.IsSubclassOf(typeof(CNSSP.CNSCmdLoadProject)))
            {
                if (ProgressStatusCtrl != null)
                {
                    CNSSI.ICommandProgress progress = e.Progress;
                    CNSSI.EventArgsAdv args = new CNSSI.EventArgsAdv(progress);
                    BeginInvoke(new CNSSI.EventHandlerAdv(RefreshProgress), new object[] { this, args });
                }
            }
        }

        /// <summary>
        /// Drives the command chain. A loaded project fetches both servers, the GetServer results
        /// decide whether to fetch the root pair, and the root pair rebuilds the tree. Every
        /// failure shuts down progress, detaches the handlers and reports the error. The state
        /// refresh at the end runs for every command type.
        /// </summary>
        private void OnCmdStop(Type typeCmd, CNSSI.CommandStopEventArgs e, params object[] oParams)
        {
            if (typeCmd == typeof(CNSSP.CNSCmdLoadProject) || typeCmd.IsSubclassOf(typeof(CNSSP.CNSCmdLoadProject)))
            {
                CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
                if (e.ExecutionResult == 1)
                {
                    if (ProgressStatusCtrl != null)
                        ProgressStatusCtrl.AbortEnable = false;
                    // Clears both sides' connection results so that the GetServer answers below
                    // start from a clean state.
                    m_states &= ~(States.ConnectedFirst | States.ConnectedSecond | States.NotConnectedFirst | States.NotConnectedSecond);
                    // true requests the source server and false the target. Each reply comes back
                    // to the GetServer branch below.
                    cmdr.GetServer(true, CNSSI.LogicalCommandArgs.Empty);
                    cmdr.GetServer(false, CNSSI.LogicalCommandArgs.Empty);
                    // For a load-project command, the first parameter is the project file path. It
                    // goes to the recent-file list, and the project is marked as saved under that
                    // name.
                    string projectFile = (string)oParams[0];
                    Options.Instance.AddRecentFile(projectFile);
                    Options.Instance.Save();
                    LinkParameters.IsProjectModified = false;
                    LinkParameters.ProjectFileName = projectFile;
                }
                else
                {
                    if (ProgressStatusCtrl != null)
                        ProgressStatusCtrl.Deinit();
                    // A failed load ends the chain here, so the handlers attached in Open are
                    // removed.
                    DeattachCommanderFromEvents();
                    if (e.ErrorException != null && !DBM.Settings.IsExceptionIsThreadAbortExceptionOnlyByType(e.ErrorException))
                        ExceptionCore.SendException(e.ErrorException);
                }
            }
            else if (typeCmd == typeof(CNSSP.CNSCmdGetRootPair) || typeCmd.IsSubclassOf(typeof(CNSSP.CNSCmdGetRootPair)))
            {
                CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
                if (e.ExecutionResult == 1)
                {
                    try
                    {
                        // The first parameter is the root pair. The tree is rebuilt from it, and
                        // the result of the rebuild records whether the object tree exists.
                        LinkParameters.RootNode = (CNSSPI.ICNSPairNode)oParams[0];
                        cmdr.ExchangeWClear();
                        LinkParameters.State.DBObjectsTreeBuilt = treeControl.Tree.ReBuildTree(ProgressStatusCtrl);
                    }
                    finally
                    {
                        // Runs even if the rebuild throws, so progress is always closed and the
                        // handlers are always detached.
                        if (ProgressStatusCtrl != null)
                            ProgressStatusCtrl.Deinit();
                        DeattachCommanderFromEvents();
                    }
                }
                else
                {
                    if (ProgressStatusCtrl != null)
                        ProgressStatusCtrl.Deinit();
                    // After a failed root-pair fetch, the servers are queried again with
                    // RestoreServers set. The GetServer branch then only detaches once both sides
                    // answer and does not start another comparison.
                    m_states &= ~(States.ConnectedFirst | States.ConnectedSecond | States.NotConnectedFirst | States.NotConnectedSecond);
                    m_states |= States.RestoreServers;
                    cmdr.SetCurrentCmdManager(true);
                    cmdr.GetServer(true, CNSSI.LogicalCommandArgs.Empty);
                    cmdr.GetServer(false, CNSSI.LogicalCommandArgs.Empty);
                }
                LinkParameters.State.Processing = false;
                LinkParameters.RaiseRefreshStates();
                // Passes the stop arguments to Tree_TreeBuild, which handles success or failure of
                // the tree build.
                BuildTreeEventArgs buildArgs = new BuildTreeEventArgs();
                buildArgs.StopArgs = e;
                treeControl.Tree.RaiseTreeBuild(this, buildArgs);
            }
            else if (typeCmd == typeof(CNSSP.CNSCmdGetServer) || typeCmd.IsSubclassOf(typeof(CNSSP.CNSCmdGetServer)))
            {
                // For GetServer the parameters are (isSource, server). The server is read only on
                // success.
                bool isSource = (bool)oParams[0];
                if (e.ExecutionResult == 1)
                {
                    CNSSPI.ICNSNode server = (CNSSPI.ICNSNode)oParams[1];
                    if (isSource)
                        LinkParameters.SourceServer = server;
                    else
                        LinkParameters.TargetServer = server;
                    m_states |= isSource ? States.ConnectedFirst : States.ConnectedSecond;
                    // Acts only once each side has either connected or failed. For example, if the
                    // target fails first and the source then connects, the final check finds both
                    // answered but not both connected, so the handlers detach and
                    // ConnectedToServers becomes false.
                    if ((m_states & (States.ConnectedFirst | States.NotConnectedFirst)) != 0 && (m_states & (States.ConnectedSecond | States.NotConnectedSecond)) != 0)
                    {
                        if ((m_states & States.RestoreServers) != 0)
                        {
                            m_states &= ~States.RestoreServers;
                            DeattachCommanderFromEvents();
                        }
                        else if ((m_states & (States.ConnectedFirst | States.ConnectedSecond)) == (States.ConnectedFirst | States.ConnectedSecond))
                        {
                            CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
                            cmdr.GetRootPair(CNSSI.LogicalCommandArgs.Empty);
                            LinkParameters.State.ConnectedToServers = true;
                        }
                        else
                        {
                            DeattachCommanderFromEvents();
                            LinkParameters.State.ConnectedToServers = false;
                        }
                    }
                }
                else
                {
                    m_states |= isSource ? States.NotConnectedFirst : States.NotConnectedSecond;
                    if (ProgressStatusCtrl != null)
                        ProgressStatusCtrl.Deinit();
                    // When this failure is the second answer, the chain ends here.
                    if ((m_states & (States.ConnectedFirst | States.NotConnectedFirst)) != 0 && (m_states & (States.ConnectedSecond | States.NotConnectedSecond)) != 0)
                        DeattachCommanderFromEvents();
                    if (e.ErrorException != null)
                        ExceptionCore.SendException(e.ErrorException);
                }
            }
            LinkParameters.RaiseRefreshStates();
        }

        /// <summary>
        /// Queued by OnCmdStart so that the status progress is initialised on this control's
        /// thread.
        /// </summary>
        private void CallbackShow(object sender, CNSSI.EventArgsAdv e)
        {
            if (ProgressStatusCtrl != null)
                ProgressStatusCtrl.Init();
        }

        /// <summary>
        /// Initialises the status progress and resets its range to 0 to 100. It assumes
        /// ProgressStatusCtrl is not null.
        /// </summary>
        private void CallbackReset()
        {
            ProgressStatusCtrl.Init();
            ((CNSSI.ICommandProgress)ProgressStatusCtrl).SetIndexInterval(new CNSSI.Interval(0, 100, 0));
        }

        /// <summary>
        /// Cancels the commander's current command only while PairTreeBuilding is set.
        /// </summary>
        private void OnCallback_Abort(object sender, CNSSI.EventArgsAdv e)
        {
            if ((m_states & States.PairTreeBuilding) != 0)
                GetCurrentCommander().CancelCurrentCommand();
        }

        /// <summary>
        /// The event Tag carries the command's progress. Index, caption, message, step and
        /// description are copied from it to the status control, which is then repainted. A missing
        /// tag or a missing status control is ignored.
        /// </summary>
        private void RefreshProgress(object sender, CNSSI.EventArgsAdv e)
        {
            object tag = e.Tag;
            if (tag != null)
            {
                CNSSI.ICommandProgress progress = tag as CNSSI.ICommandProgress;
                if (progress != null && ProgressStatusCtrl != null)
                {
                    CNSSI.ICommandProgress statusProgress = (CNSSI.ICommandProgress)ProgressStatusCtrl;
                    statusProgress.SetCurrentIndex(progress.GetCurrentIndex());
                    statusProgress.SetCaption(progress.GetCaption());
                    statusProgress.SetMessage(progress.GetMessage());
                    statusProgress.SetCurrentStep(progress.GetCurrentStep());
                    statusProgress.SetDescription(progress.GetDescription());
                    ProgressStatusCtrl.RepaintProgress();
                }
            }
        }

        private CNSSPI.ICNSCommander GetCurrentCommander()
        {
            return cnscmder;
        }

        /// <summary>
        /// Removes the handlers attached in Open. The new delegates match the attached ones because
        /// they wrap the same methods on this instance.
        /// </summary>
        private void DeattachCommanderFromEvents()
        {
            CNSSPI.ICNSCommander cmdr = GetCurrentCommander();
            cmdr.CmdStop -= new CNSSPI.CmdStopEventHandler(OnCmdStop);
            cmdr.CmdExecuting -= new CNSSPI.CmdExecutingEventHandler(OnCmdExecuting);
            cmdr.CmdStart -= new CNSSPI.CmdStartEventHandler(OnCmdStart);
        }
        #endregion

        #region Project
        /// <summary>
        /// Only when a host is subscribed: the Options connection list is copied into the typed
        /// list (capacity 0 when the list is null) and the event is raised. With no subscriber, the
        /// new args are returned as created.
        /// </summary>
        private RequestConnectionListEventArgs RaiseRequestConnectionListExternal()
        {
            RequestConnectionListEventArgs args = new RequestConnectionListEventArgs();
            if (RequestConnectionListExternal != null)
            {
                ArrayList connections = Options.Instance.ConnectionList;
                args.ConnectionList = new List<ConnectParams>(connections == null ? 0 : Options.Instance.ConnectionList.Count);
                if (connections != null)
                {
                    foreach (object connection in connections)
                        args.ConnectionList.Add((ConnectParams)connection);
                }
                if (RequestConnectionListExternal != null)
                    RequestConnectionListExternal(this, args);
            }
            return args;
        }

        /// <summary>
        /// With an empty name the save dialog runs without the commander or a file name, and
        /// success only clears the modified flag. With a name, the commander's project is saved to
        /// it, and on success the name is recorded as the project file.
        /// </summary>
        public bool SaveAs(string filename)
        {
            bool saved = false;
            if (filename == string.Empty)
            {
                saved = FormSaveProject.Execute(this, (CNSMInstance)GetInstance(), null, null);
                if (saved)
                    LinkParameters.IsProjectModified = false;
                return saved;
            }
            saved = FormSaveProject.Execute(this, (CNSMInstance)GetInstance(), cnscmder, filename);
            if (saved)
            {
                LinkParameters.IsProjectModified = false;
                LinkParameters.ProjectFileName = filename;
            }
            return saved;
        }

        /// <summary>
        /// A project that has never been saved goes through the save dialog. Otherwise it is saved
        /// to its current file.
        /// </summary>
        public bool Save()
        {
            if (LinkParameters.ProjectFileName == string.Empty)
                return SaveAs(string.Empty);
            return SaveAs(LinkParameters.ProjectFileName);
        }

        /// <summary>
        /// Uses the first two entries of the Options connection list as the pair to snapshot, so
        /// that list needs at least two entries.
        /// </summary>
        public void MakeSnapshot()
        {
            ConnectDlgEventArgs args = new ConnectDlgEventArgs();
            args.InstanceEnvironment = (CNSMInstance)GetInstance();
            args.Connect1 = (ConnectParams)Options.Instance.ConnectionList[0];
            args.Connect2 = (ConnectParams)Options.Instance.ConnectionList[1];
            FormMakeSnapshot.Execute(this, args);
        }

        /// <summary>
        /// A handled host request replaces the Options connection list with the host's list plus
        /// clones of the active entry at the front. A negative index counts as 0. With host list
        /// [A, B, C] and index 0, the result is [A', A, B, C]. With index 2, the index becomes 3
        /// after the first insert, giving [C'', C', A, B, C]. The first two entries seed the
        /// connect dialog, and on OK options are saved and a new comparison starts.
        /// </summary>
        public bool NewProject()
        {
            bool created = false;
            RequestConnectionListEventArgs requestArgs = RaiseRequestConnectionListExternal();
            ConnectParams[] externalConnections = null;
            if (requestArgs.Handled)
            {
                externalConnections = new ConnectParams[requestArgs.ConnectionList.Count];
                requestArgs.ConnectionList.CopyTo(externalConnections, 0);
                ArrayList connectionList = new ArrayList(externalConnections);
                int activeIndex = requestArgs.ActiveConnectionIndex >= 0 ? requestArgs.ActiveConnectionIndex : 0;
                connectionList.Insert(0, ((ConnectParams)connectionList[activeIndex]).Clone());
                if (activeIndex > 0)
                    connectionList.Insert(0, ((ConnectParams)connectionList[++activeIndex]).Clone());
                Options.Instance.ConnectionList = connectionList;
            }
            ConnectDlgEventArgs dlgArgs = new ConnectDlgEventArgs();
            dlgArgs.InstanceEnvironment = (CNSMInstance)GetInstance();
            dlgArgs.Connect1 = (ConnectParams)Options.Instance.ConnectionList[0];
            dlgArgs.Connect2 = (ConnectParams)Options.Instance.ConnectionList[1];
            // The dialog offers the host's list when one was supplied, and the stored Options list
            // otherwise.
            IList dialogConnections = externalConnections;
            if (externalConnections == null)
                dialogConnections = Options.Instance.ConnectionList;
            dlgArgs.ConnectionList = dialogConnections;
            if (FormConnect.Execute(this, dlgArgs))
            {
                try
                {
                    Options.Instance.Save();
                    treeControl.Tree.ReallyCreateNewProject = true;
                    DoStartCompare(false);
                    created = true;
                }
                catch (Exception ex)
                {
                    ExceptionCore.SendException(ex);
                }
            }
            return created;
        }

        public FilterSchema Filter
        {
            get { return Options.Instance.Filter; }
        }

        /// <summary>
        /// Runs the sync wizard on the shared parameters, the instance and the tree. An exception
        /// is reported and returns false. The comparison is rerun only when the wizard asked for
        /// it, succeeded, and has no script to open.
        /// </summary>
        public bool Synchronize()
        {
            SyncWizardEventArgs args = new SyncWizardEventArgs();
            args.LinkParameters = LinkParameters;
            args.LinkParameters.InstanceEnvironment = (CNSMInstance)GetInstance();
            args.InstanceEnvironment = (CNSMInstance)GetInstance();
            args.Tree = treeControl.Tree;
            args.RecompareAfter = false;
            WizardSyncDlg wizard = new WizardSyncDlg(this, args);
            try
            {
                wizard.Start();
            }
            catch (Exception ex)
            {
                ExceptionCore.SendException(ex);
                return false;
            }
            LinkParameters.RaiseRefreshStates();
            if (args.RecompareAfter && args.ReturnState && !args.NeedOpenScript)
                RefreshData();
            return args.ReturnState;
        }

        public void ShowAbout()
        {
            MSS.FormAbout.Execute((CNSMInstance)GetInstance());
        }

        /// <summary>
        /// The setter checks or unchecks the whole tree and raises the refresh even when the value
        /// is unchanged.
        /// </summary>
        public bool CheckedAll
        {
            get { return LinkParameters.State.IsCheckedAll; }
            set
            {
                if (LinkParameters.State.IsCheckedAll != value)
                    LinkParameters.State.IsCheckedAll = value;
                ApplyCheckState(value);
            }
        }

        /// <summary>
        /// True only when every root node, every tree-level filtered node and every filtered node
        /// under each root is Unchecked, that is, when nothing at all is marked for
        /// synchronization.
        /// </summary>
        public bool AllPairsAreEqual
        {
            get
            {
                bool equal = true;
                foreach (TreeNode node in treeControl.Tree.Nodes)
                {
                    if ((node as SyncTreeNode).CheckState != CNSUI.CheckStateAdv.Unchecked)
                    {
                        equal = false;
                        break;
                    }
                }
                if (equal)
                {
                    for (int i = 0; i < treeControl.Tree.FilteredNodes.Count; i++)
                    {
                        SyncTreeNode filtered = (SyncTreeNode)treeControl.Tree.FilteredNodes.GetByIndex(i);
                        if (filtered.CheckState != CNSUI.CheckStateAdv.Unchecked)
                        {
                            equal = false;
                            break;
                        }
                    }
                }
                if (equal)
                {
                    foreach (SyncTreeNode rootNode in treeControl.Tree.Nodes)
                    {
                        for (int i = 0; i < rootNode.FilteredNodes.Count; i++)
                        {
                            SyncTreeNode filtered = (SyncTreeNode)rootNode.FilteredNodes.GetByIndex(i);
                            if (filtered.CheckState != CNSUI.CheckStateAdv.Unchecked)
                            {
                                equal = false;
                                break;
                            }
                        }
                    }
                }
                return equal;
            }
        }

        public void Exit()
        {
            Application.Exit();
        }

        /// <summary>
        /// Rebuilds the comparison for the current servers with a new command manager, without
        /// treating it as a new project.
        /// </summary>
        public void RefreshData()
        {
            treeControl.Tree.ReallyCreateNewProject = false;
            DoStartCompare(true);
        }

        /// <summary>
        /// Builds the recent-projects menu only when the panel is used by MySQL schema compare.
        /// Choosing an entry calls Open with that file. Otherwise it returns false.
        /// </summary>
        public bool RecreateRecentList(BarLinkContainerItem item)
        {
            if (LinkParameters.UsedBy == WhoUseIt.MySQLSchemaCompare)
            {
                CNSUI.RecentItems recentItems = new CNSUI.RecentItems();
                CNSUI.Recentlist.RecentEventArgs args = new CNSUI.Recentlist.RecentEventArgs();
                args.InvokedControl = this;
                args.ShowRecent = Options.Instance.GeneralPageOptions.ShowRecentlyUsed;
                args.RecentList = Options.Instance.RecentFiles;
                args.RecentLimitCount = Options.Instance.RecentlyFileListCount;
                args.Container = item;
                args.RecentType = CNSUI.RecentOpenType.Project;
                recentItems.Open = new CNSUI.Recentlist.OpenEventHandler(Open);
                return recentItems.RecreateRecentList(args);
            }
            return false;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool TryFillFromExternalConnectionList()
        {
            bool filled = false;
            return filled;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stored on the instance object, not in this control. It reads null before SetInstance,
        /// and setting it then does nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CNSS.Parameters LinkParameters
        {
            get
            {
                CNSMInstance instance = (CNSMInstance)GetInstance();
                if (instance != null)
                    return instance.LinkParameters;
                return null;
            }
            set
            {
                CNSMInstance instance = (CNSMInstance)GetInstance();
                if (instance != null)
                    instance.LinkParameters = value;
            }
        }

        /// <summary>
        /// The same list is given to the tree icons, to LinkParameters and to the sync controls.
        /// </summary>
        [Description("Main DataComapare Images")]
        public ImageList Images
        {
            get { return imageListDB; }
        }

        public CNSSI.IProgressStatus ProgressStatusCtrl
        {
            get { return m_ProgressStatusCtrl; }
            // Stores the value only when it differs from the current one.
            set
            {
                if (m_ProgressStatusCtrl != value)
                    m_ProgressStatusCtrl = value;
            }
        }

        /// <summary>
        /// Setting the TOAD value while LanguageKeeper has a language loaded also switches the
        /// default syntax language and passes its language stream.
        /// </summary>
        public WhoUseIt UsedBy
        {
            get { return LinkParameters.UsedBy; }
            set
            {
                LinkParameters.UsedBy = value;
                if (value == WhoUseIt.TOAD && LanguageKeeper.Lang != null)
                {
                    LinkParameters.DefaultSynLanguage = CNSUI.SyntaxLanguages.Language.CNSLangToad;
                    LinkParameters.ToadLanguageStream = LanguageKeeper.Lang;
                }
            }
        }

        public bool IsProjectModified
        {
            get { return LinkParameters.IsProjectModified; }
        }

        /// <summary>
        /// Title text for the host. A saved project shows its file name, with a trailing * when
        /// modified, so "proj.mcp" becomes "proj.mcp*". An unsaved modified project shows the
        /// untitled string, and an untouched one shows an empty string.
        /// </summary>
        public string ExternalFileName
        {
            get
            {
                if (LinkParameters.ProjectFileName != string.Empty)
                {
                    if (LinkParameters.IsProjectModified)
                        return Path.GetFileName(LinkParameters.ProjectFileName) + "*";
                    return Path.GetFileName(LinkParameters.ProjectFileName);
                }
                if (LinkParameters.IsProjectModified)
                    return My_UI_Panel_Untitled;
                return string.Empty;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Forwards subscriptions to LinkParameters, so it needs the parameters created in
        /// MyInitializeComponents.
        /// </summary>
        public event CNSUI.ProjectChangedEventHandler ProjectModified
        {
            add { LinkParameters.ProjectModified += value; }
            remove { LinkParameters.ProjectModified -= value; }
        }

        public static event DevExpress.XtraEditors.Controls.ExceptionEventHandler ExceptionRaised;

        /// <summary>
        /// Forwards subscriptions to LinkParameters, like ProjectModified.
        /// </summary>
        public event ScriptMyGeneratedEventHandler ScriptGenerated
        {
            add { LinkParameters.ScriptGenerated += value; }
            remove { LinkParameters.ScriptGenerated -= value; }
        }

        public event CNSUI.HelpEventHandlerAdv HelpActivated;
        #endregion

        /// <summary>
        /// Assigns the checkbox and object image lists to the tree and the bar manager to the
        /// editor when the control loads, after the designer and the wiring code have run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            treeControl.Tree.CheckBoxImages = il_checklist;
            treeControl.Tree.Icons = imageListDB;
            editorControl.DualSyntaxEditor.Manager = bm_highlight;
        }
    }
}
