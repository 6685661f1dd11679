/*
 * Shows SQL explain plans in a tab control. The plans come from one of three sources: parsing the
 * active editor's SQL into statements and asking the connection for one plan each, loading a saved
 * plan file, or copying a connection's list of actual plans. Each source fills parallel lists of
 * plan XML, plan DataTables, statement text and costs. FillExplainViewer then rebuilds every tab
 * from those lists: a read-only header with relative cost and statement, over an ActiveX plan
 * viewer, a grid or a shared browser, chosen by provider type. Menu items switch every tab between
 * tree, plain-language, graphic, MSGraphic and grid views and store the choice in EditorSettings,
 * which SetDisplaytype reapplies on the next fill. ExplainViewer and ExplainPlanDataGrid are
 * resolved against the selected tab, so the code selects a tab before changing its contents.
 * Explains start on a plugin thread, but DoExplain marshals back to the UI thread because it reads
 * the active document and builds controls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using Quest.QP5;
using Quest.Toad.Controls;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.QueryBuilder;
using Quest.Toad.SupportBundle;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;
using AxQExplain2;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.ExplainPlan
{
    public sealed class ExplainPlanControl : BaseUserControl, IEditControl, IEditControlOpen, IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// Win32 SendMessage, used here only with WM_SETREDRAW to freeze painting while tabs or
        /// menus are rebuilt and to turn it back on afterwards.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SendMessage(IntPtr hWnd, int Msg, uint wParam, uint lParam);
        /// <summary>
        /// WM_SETREDRAW with wParam FALSE stops the window repainting and with TRUE resumes it;
        /// each FALSE call in this class is paired with a TRUE call followed by Invalidate(true).
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;
        private const uint FALSE = 0x00000000;
        private const uint TRUE = 0x00000001;
        /// <summary>
        /// True while the animate menu item is toggled on; it mirrors timer1.Enabled, so every 1000
        /// ms tick moves the viewer's highlight to the next row.
        /// </summary>
        private bool banimating;
        /// <summary>
        /// Text of the last statement set that was explained. NeedsExplainPlan compares it with the
        /// editor, and the four-argument Explain compares it with the incoming text to skip
        /// repeats.
        /// </summary>
        private string sqlText = "";
        /// <summary>
        /// Database or schema switched to before explaining; GetSQLText overwrites it from the
        /// active SQL document on every call.
        /// </summary>
        private string selectedDatabase = "";
        /// <summary>
        /// One plan XML string per tab. When it is empty, FillExplainViewer runs a fresh explain of
        /// the editor text; when it is not, FillExplainViewer only redraws the existing plans.
        /// </summary>
        private readonly ArrayList PlanXml = new ArrayList();
        /// <summary>
        /// Per-plan DataTable from the connection's ExplainPlanDataSet. Tab i binds entry i-1 to
        /// its grid; for IQ, only the first table's first cell is used, as HTML for the browser.
        /// </summary>
        private readonly ArrayList PlanDataTables = new ArrayList();
        /// <summary>
        /// Statement text shown in each tab's header, kept at the same index as its plan in
        /// PlanXml.
        /// </summary>
        private readonly ArrayList sqlStatements = new ArrayList();
        /// <summary>
        /// Raw cost per plan, stored as boxed doubles; calculateCostRelativeToTheBatch turns these
        /// into percentage strings in planRelativeCost.
        /// </summary>
        private readonly ArrayList planCost = new ArrayList();
        private readonly ArrayList planRelativeCost = new ArrayList();
        /// <summary>
        /// Bind values passed to GenerateExplainPlan. DoInternalExplain resets them to null for
        /// each chunk, so values from one statement are not reused for the next.
        /// </summary>
        private object[] Parameters;
        /// <summary>
        /// Connection that explains, cancellation and saving go through. DoInternalExplain may swap
        /// in a freshly opened connection when this one is disconnected.
        /// </summary>
        private Connection currconnection;
        /// <summary>
        /// Plain-language metadata read from an opened plan file. When it is non-empty, it replaces
        /// the connection's ExplainPlanMetaData for every viewer created afterwards.
        /// </summary>
        private string metadata = string.Empty;
        /// <summary>
        /// Column definitions read from an opened plan file. When they are non-empty, they replace
        /// the connection's ExplainPlanColDefs for new viewers.
        /// </summary>
        private string coldefs = string.Empty;
        /// <summary>
        /// Path of the last plan file loaded without error. When it is set, Save copies this file
        /// instead of asking the connection to write its current plan.
        /// </summary>
        private string savedFileName = string.Empty;
        /// <summary>
        /// Held by DoExplain for the whole FillExplainViewer call on the UI thread.
        /// </summary>
        private readonly object _explainLock = new object();
        /// <summary>
        /// The plan viewer is an ActiveX control, which Mono cannot host (AxHost makes no window
        /// there): without it a plan shows in its grid only.
        /// </summary>
        private static readonly bool viewerHosted = Type.GetType("Mono.Runtime") == null;

        /// <summary>
        /// Designer setup comes first; at design time the platform-specific renaming below is
        /// skipped.
        /// </summary>
        public ExplainPlanControl()
        {
            InitializeComponent();

            if (!Global.InDesignMode)
            {
                // Only the first tab's caption changes here; FillExplainViewer later replaces
                // every tab and picks its captions by the same platform checks.
                if (Global.IsSqlServerPlatform)
                {
                    tabPage1.Text = "Execution Plan 1";
                }
                if (Global.IsSybasePlatform)
                {
                    tabPage1.Text = "Query Plan 1";
                    // Writes to the shared EditorSettings instance, so creating this control on
                    // the Sybase platform turns on bind prompting for every later explain, not
                    // just this one.
                    EditorSettings.Instance.CheckforBindValuesBeforeExplainPlan = true;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Reads AxHost's private oleSite object by reflection and suppresses its finalizer.
            // This runs whether or not disposing is true.
            if (explainViewer != null)
            {
                System.Reflection.FieldInfo oleSiteField = typeof (AxHost).GetField(
                    "oleSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // Mono's AxHost has no OLE site field (the control is not hosted there).
                if (oleSiteField != null)
                {
                    object oleSite = oleSiteField.GetValue(explainViewer);
                    GC.SuppressFinalize(oleSite);
                }
            }

            // The components container owns the bar manager, popup menu and timer, so disposing it
            // stops the animation timer as well.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false when the given connection or the global current connection is Odbc, or
        /// when the given connection is TEAMSERVER. For example, a non-Odbc connection is still
        /// refused while the current connection is Odbc. A null conn with a non-Odbc or null
        /// current connection returns true.
        /// </summary>
        public static bool IsExplainSupported(IConnection conn)
    {
        // Odbc is not supported - no way to create an ExplainPlan.xml
        if ((conn != null && conn.Type == "Odbc") || (Global.CurrentConnection != null && Global.CurrentConnection.Type == "Odbc")
                || (conn != null && conn.Type.Equals(Provider.TEAMSERVER)))
        {
            return false;
        }
        else
            return true;
    }

    #region Component Designer generated code

        private Panel basePnl;
    /// <summary>
    /// Designer grid that ExplainPlanDataGrid falls back to when the selected tab yields no grid of
    /// its own.
    /// </summary>
    private ToadGridControl explainPlanDataGrid;
    /// <summary>
    /// Designer viewer instance. InitializeComponent adds it to no container; the viewers that are
    /// actually shown are created per tab in FillExplainViewer, and Dispose is the only other code
    /// here that reads this field.
    /// </summary>
    private AxExplainPlanDisplayX explainViewer;
    private BarManager ExpbarManager;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private PopupMenu popupMenu1;
    private BarButtonItem mnTreePlan;
    private BarButtonItem mnPlainLangPlan;
    private BarButtonItem mnGraphicPlan;
    private BarButtonItem mnMSGraphic;
    private BarButtonItem mnCopy;
    private BarButtonItem mnAnimatePlan;
    private BarButtonItem mnDataTable;
    private BarSubItem mnViewPlan;
    private BarButtonItem mnPrint;
    private BarButtonItem mnOpen;
    private BarButtonItem mnSave;
    private BarButtonItem mnPlanPrefs;
    private Timer timer1;
    private OpenFileDialog openXpn;
    private SaveFileDialog saveXpn;
    private PrintDialog printXpn;
    private IContainer components;
    private TabControl explaintabControl;
	private TabPage tabPage1;
	private BarButtonItem barButtonExplain;
	/// <summary>
	/// Provider of currconnection, or of an opened plan file's Provider element. GetPrefFilePath
	/// and LoadPrefFile fall back to it when there is no global current connection.
	/// </summary>
	private Provider provider;
	private BarCheckItem mnPromptForBinds;
    private BarButtonItem barButtonItem1;
	/// <summary>
	/// Single browser, moved by setting Parent into the lower panel of the tab being built for
	/// TERADATA and IQ plans. Only the last tab built for those types keeps it.
	/// </summary>
	private BrowserControl browserControl1;

        /// <summary>
        /// Used with BeginInvoke, so a processing message can be posted to the UI thread from the
        /// explain worker thread without waiting.
        /// </summary>
        private delegate void DisplayPlanMessageDelegate(string messageText);

        /// <summary>
        /// Used with Global.Invoke to run FillExplainViewer or DoExplain on the UI thread; the
        /// calling worker thread waits for it to finish.
        /// </summary>
        private delegate void FillExplainViewerDelegate();

        /// <summary>
        /// Designer code. The popup menu built here is also attached to every per-tab viewer and
        /// copied into every per-tab grid. The five check-style view items behave as one exclusive
        /// group only because ButtonViewPlanState sets their Down states together.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExplainPlanControl));
            this.basePnl = new System.Windows.Forms.Panel();
            this.explaintabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.explainPlanDataGrid = new ToadGridControl();
            this.browserControl1 = new Quest.Toad.WebBrowser.BrowserControl();
            this.explainViewer = new AxQExplain2.AxExplainPlanDisplayX();
            this.ExpbarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.mnTreePlan = new DevExpress.XtraBars.BarButtonItem();
            this.mnPlainLangPlan = new DevExpress.XtraBars.BarButtonItem();
            this.mnGraphicPlan = new DevExpress.XtraBars.BarButtonItem();
            this.mnMSGraphic = new DevExpress.XtraBars.BarButtonItem();
            this.mnOpen = new DevExpress.XtraBars.BarButtonItem();
            this.mnSave = new DevExpress.XtraBars.BarButtonItem();
            this.mnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.mnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnAnimatePlan = new DevExpress.XtraBars.BarButtonItem();
            this.mnDataTable = new DevExpress.XtraBars.BarButtonItem();
            this.mnViewPlan = new DevExpress.XtraBars.BarSubItem();
            this.mnPromptForBinds = new DevExpress.XtraBars.BarCheckItem();
            this.mnPlanPrefs = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExplain = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openXpn = new System.Windows.Forms.OpenFileDialog();
            this.saveXpn = new System.Windows.Forms.SaveFileDialog();
            this.printXpn = new System.Windows.Forms.PrintDialog();
            this.basePnl.SuspendLayout();
            this.explaintabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explainViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpbarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // basePnl
            // 
            this.basePnl.Controls.Add(this.explaintabControl);
            this.basePnl.Controls.Add(this.explainPlanDataGrid);
            this.basePnl.Controls.Add(this.browserControl1);
            resources.ApplyResources(this.basePnl, "basePnl");
            this.helpTopicProvider.SetHelpFile(this.basePnl, "");
            this.helpTopicProvider.SetHelpTopic(this.basePnl, "");
            this.basePnl.Name = "basePnl";
            // 
            // explaintabControl
            // 
            this.explaintabControl.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.explaintabControl, "explaintabControl");
            this.helpTopicProvider.SetHelpFile(this.explaintabControl, "");
            this.helpTopicProvider.SetHelpTopic(this.explaintabControl, "");
            this.explaintabControl.Name = "explaintabControl";
            this.explaintabControl.SelectedIndex = 0;
            this.explaintabControl.TabIndexChanged += new System.EventHandler(this.explaintabControl_TabIndexChanged);
            // 
            // tabPage1
            // 
            this.helpTopicProvider.SetHelpFile(this.tabPage1, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPage1, "");
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click_1);
            // 
            // explainPlanDataGrid
            // 
            this.explainPlanDataGrid.AllowSendToVisualization = true;
            this.explainPlanDataGrid.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.explainPlanDataGrid.ConfirmationRowDeletion = true;
            this.explainPlanDataGrid.Connection = null;
            resources.ApplyResources(this.explainPlanDataGrid, "explainPlanDataGrid");
            this.helpTopicProvider.SetHelpFile(this.explainPlanDataGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.explainPlanDataGrid, "");
            this.explainPlanDataGrid.Name = "explainPlanDataGrid";
            this.explainPlanDataGrid.ShowContextMenu = false;
            this.explainPlanDataGrid.ShowNavigatorPanelEditButtons = true;
            this.explainPlanDataGrid.UseEmbeddedNavigator = true;
            // 
            // browserControl1
            // 
            resources.ApplyResources(this.browserControl1, "browserControl1");
            this.helpTopicProvider.SetHelpFile(this.browserControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.browserControl1, "");
            this.browserControl1.LocationURL = null;
            this.browserControl1.Name = "browserControl1";
            // 
            // explainViewer
            // 
            this.helpTopicProvider.SetHelpFile(this.explainViewer, "");
            this.helpTopicProvider.SetHelpTopic(this.explainViewer, "");
            resources.ApplyResources(this.explainViewer, "explainViewer");
            this.explainViewer.Name = "explainViewer";
            // 
            // ExpbarManager
            // 
            this.ExpbarManager.DockControls.Add(this.barDockControlTop);
            this.ExpbarManager.DockControls.Add(this.barDockControlBottom);
            this.ExpbarManager.DockControls.Add(this.barDockControlLeft);
            this.ExpbarManager.DockControls.Add(this.barDockControlRight);
            this.ExpbarManager.Form = this;
            this.ExpbarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnTreePlan,
            this.mnPlainLangPlan,
            this.mnGraphicPlan,
            this.mnMSGraphic,
            this.mnOpen,
            this.mnSave,
            this.mnPrint,
            this.mnCopy,
            this.mnAnimatePlan,
            this.mnDataTable,
            this.mnViewPlan,
            this.mnPlanPrefs,
            this.barButtonExplain,
            this.barButtonItem1,
            this.mnPromptForBinds});
            this.ExpbarManager.MaxItemId = 17;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // mnTreePlan
            // 
            this.mnTreePlan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnTreePlan, "mnTreePlan");
            this.mnTreePlan.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnTreePlan.Down = true;
            this.mnTreePlan.Id = 2;
            this.mnTreePlan.Name = "mnTreePlan";
            this.mnTreePlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnTreePlan_ItemClick);
            // 
            // mnPlainLangPlan
            // 
            this.mnPlainLangPlan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnPlainLangPlan, "mnPlainLangPlan");
            this.mnPlainLangPlan.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnPlainLangPlan.Id = 3;
            this.mnPlainLangPlan.Name = "mnPlainLangPlan";
            this.mnPlainLangPlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnPlainLangPlan_ItemClick);
            // 
            // mnGraphicPlan
            // 
            this.mnGraphicPlan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnGraphicPlan, "mnGraphicPlan");
            this.mnGraphicPlan.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnGraphicPlan.Id = 4;
            this.mnGraphicPlan.Name = "mnGraphicPlan";
            this.mnGraphicPlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnGraphicPlan_ItemClick);
            // 
            // mnMSGraphic
            // 
            this.mnMSGraphic.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnMSGraphic, "mnMSGraphic");
            this.mnMSGraphic.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnMSGraphic.Id = 5;
            this.mnMSGraphic.Name = "mnMSGraphic";
            this.mnMSGraphic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnMSGraphic_ItemClick);
            // 
            // mnOpen
            // 
            resources.ApplyResources(this.mnOpen, "mnOpen");
            this.mnOpen.Id = 11;
            this.mnOpen.Name = "mnOpen";
            this.mnOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnOpen_ItemClick);
            // 
            // mnSave
            // 
            resources.ApplyResources(this.mnSave, "mnSave");
            this.mnSave.Id = 12;
            this.mnSave.Name = "mnSave";
            this.mnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnSave_ItemClick);
            // 
            // mnPrint
            // 
            resources.ApplyResources(this.mnPrint, "mnPrint");
            this.mnPrint.Id = 10;
            this.mnPrint.Name = "mnPrint";
            this.mnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnPrint_ItemClick);
            // 
            // mnCopy
            // 
            resources.ApplyResources(this.mnCopy, "mnCopy");
            this.mnCopy.Id = 6;
            this.mnCopy.Name = "mnCopy";
            this.mnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnCopy_ItemClick);
            // 
            // mnAnimatePlan
            // 
            this.mnAnimatePlan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnAnimatePlan, "mnAnimatePlan");
            this.mnAnimatePlan.Id = 7;
            this.mnAnimatePlan.Name = "mnAnimatePlan";
            this.mnAnimatePlan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnAnimatePlan_ItemClick);
            // 
            // mnDataTable
            // 
            this.mnDataTable.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnDataTable, "mnDataTable");
            this.mnDataTable.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnDataTable.Id = 8;
            this.mnDataTable.Name = "mnDataTable";
            this.mnDataTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnDataTable_ItemClick);
            // 
            // mnViewPlan
            // 
            resources.ApplyResources(this.mnViewPlan, "mnViewPlan");
            this.mnViewPlan.CategoryGuid = new System.Guid("a1b80617-2439-48bf-858c-2850b5a8a00c");
            this.mnViewPlan.Id = 9;
            this.mnViewPlan.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnDataTable),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnMSGraphic),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnPlainLangPlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnGraphicPlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnTreePlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnAnimatePlan, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnPromptForBinds)});
            this.mnViewPlan.Name = "mnViewPlan";
            // 
            // mnPromptForBinds
            // 
            resources.ApplyResources(this.mnPromptForBinds, "mnPromptForBinds");
            this.mnPromptForBinds.Id = 16;
            this.mnPromptForBinds.Name = "mnPromptForBinds";
            this.mnPromptForBinds.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnPromptForBinds_ItemClick);
            // 
            // mnPlanPrefs
            // 
            resources.ApplyResources(this.mnPlanPrefs, "mnPlanPrefs");
            this.mnPlanPrefs.Id = 13;
            this.mnPlanPrefs.Name = "mnPlanPrefs";
            this.mnPlanPrefs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnPlanPrefs_ItemClick);
            // 
            // barButtonExplain
            // 
            resources.ApplyResources(this.barButtonExplain, "barButtonExplain");
            this.barButtonExplain.Id = 14;
            this.barButtonExplain.Name = "barButtonExplain";
            this.barButtonExplain.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 15;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonExplain),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnViewPlan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnPlanPrefs)});
            this.popupMenu1.Manager = this.ExpbarManager;
            this.popupMenu1.Name = "popupMenu1";
            this.popupMenu1.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openXpn
            // 
            resources.ApplyResources(this.openXpn, "openXpn");
            this.openXpn.FileOk += new System.ComponentModel.CancelEventHandler(this.openXpn_FileOk);
            // 
            // saveXpn
            // 
            resources.ApplyResources(this.saveXpn, "saveXpn");
            // 
            // printXpn
            // 
            this.printXpn.PrintToFile = true;
            // 
            // ExplainPlanControl
            // 
            this.Controls.Add(this.basePnl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ExplainPlanControl";
            resources.ApplyResources(this, "$this");
            this.basePnl.ResumeLayout(false);
            this.explaintabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.explainViewer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpbarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Explains without refresh. If plans are already held, FillExplainViewer just redraws them
        /// instead of re-reading the editor.
        /// </summary>
        public void Explain(Connection connection)
        {
            Explain(connection, false);
        }

        /// <summary>
        /// Does nothing unless the active document is an ISqlDocument and the connection is
        /// non-null and CanExplain. The worker thread only calls DoExplain, which hands the work
        /// straight back to the UI thread.
        /// </summary>
        public void Explain(Connection connection, bool refresh)
        {
            if ((Global.MainForm.ActiveDocument is ISqlDocument))
            {
                if ((connection != null) && connection.CanExplain())
                {
                    if (refresh)
                    {
                        // Emptying PlanXml is what makes FillExplainViewer re-read and re-explain
                        // the editor text. The other lists are cleared later by DoInternalExplain.
                        PlanXml.Clear();
                    }
                    currconnection = connection;
                    provider = currconnection.Provider;
                    System.Threading.Thread explainThread = Plugin.Plugin.CreateThread(DoExplain);
                    explainThread.Start();
                }
            }
        }

        /// <summary>
        /// Explains caller-supplied SQL rather than the editor text. If sqlTxt equals the last
        /// explained text, the call does nothing, even when the connection, database or parameters
        /// differ.
        /// </summary>
        public void Explain(Connection connection, string sqlTxt, string selectDatabase, object[] Params)
        {
            if (sqlText != sqlTxt)
            {
                currconnection = connection;
                provider = currconnection.Provider;
                sqlText = sqlTxt;
                selectedDatabase = selectDatabase;
                Parameters = Params;
                System.Threading.Thread explainThread = Plugin.Plugin.CreateThread(DoIndependentExplain);
                explainThread.Start();
            }
        }

        /// <summary>
        /// A null connection leaves the menus unchanged; otherwise it shows or hides viewer menu
        /// items for the connection's provider type.
        /// </summary>
        public void SetTreePlan(Connection connection)
        {
            if (connection == null) return;

            DisableMySQLEnableSQLServer(connection.Type);
        }
        /// <summary>
        /// Opens an explain plan file
        /// </summary>
        /// <param name="filename">Name of the explainplan file</param>
        /// <param name="doConnect">Flag is set to true to connect to database associated with explainplan</param>
        /// <param name="openEditor">Flag is set to true to open the editor with the sqlstatement</param>
        /// <returns>Sql statements from Explain plan</returns>
        public string OpenExplainPlanFile(string filename, bool doConnect, bool openEditor)
        {
            // Returns the SQL of the last Sql element read, or an empty string when the file has
            // none or fails to load.
            string Sql = "";
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(filename);
                XmlNode root = xmlDocument.DocumentElement;
                // Root children are handled in document order. Each one is matched by element
                // name, and unknown names are ignored.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode xmlNode = root.ChildNodes[i];
                    string name = xmlNode.Name;

                    if (name == "Connection")
                    {
                        // With doConnect true, this can replace Global.CurrentConnection, which
                        // the fallback below may then pick up as currconnection.
                        SetConnection(xmlNode.OuterXml, doConnect);
                    }

                    // Runs for every child, so currconnection falls back to the global connection
                    // as soon as any element is read, not only after a Connection element.
                    if (currconnection == null)
                    {
                        currconnection = Global.CurrentConnection;
                    }
                    if (name == "Sql")
                    {
                        // Only the element's first child is read. With openEditor the SQL goes to
                        // a new editor document; otherwise it becomes a header statement for the
                        // plans.
                        Sql = xmlNode.ChildNodes[0].InnerText;
                        if (openEditor)
                        {
                            OpenNewEditor(Sql);
                        }
                        else
                        {
                            sqlStatements.Add(Sql);
                        }
                    }
                    else if (name == "Provider")
                    {
                       string providerType = xmlNode.ChildNodes[0].InnerText;
                       // This provider is what the preference lookups use when no global
                       // connection exists.
                       provider = Provider.Instance(providerType);
                    }
                    else if (name == "MetaData")
                    {
                        metadata = xmlNode.ChildNodes[0].InnerText;
                    }
                    else if (name == "ColDefs")
                    {
                        coldefs = xmlNode.ChildNodes[0].InnerText;
                    }
                    else if (name == "XPLAN")
                    {
                        // When the document has exactly two top-level nodes, the first one (such
                        // as an XML declaration) is prefixed to the plan's first child. That child
                        // is then added as one plan, and all tabs are redrawn.
                        if (xmlDocument.ChildNodes.Count == 2)
                        {
                            SetExplainPlan(xmlDocument.ChildNodes[0].OuterXml + xmlNode.ChildNodes[0].OuterXml);
                        }
                        else
                        {
                            SetExplainPlan(xmlNode.ChildNodes[0].OuterXml);
                        }
                    }
                    else if (name == "cost")
                    {
                        // Empty cost text adds nothing. Unparseable text still adds a cost of 0,
                        // because TryParse sets its out value to 0 on failure.
                        if (xmlNode.InnerText != null && xmlNode.InnerText.Length > 0)
                        {
                            double tmpCost;
                            double.TryParse(xmlNode.InnerText, out tmpCost);
                            planCost.Add(tmpCost);
                        }
                    }
                }
                // Reached only when the whole file loaded; mnSave then copies this file rather
                // than asking the connection to write a plan.
                savedFileName = filename;
            }
            catch (Exception e)
            {
                // The error appears inside the selected tab's viewer as a one-element error plan
                // when that tab has a viewer; otherwise it appears in a confirmation box.
                if (ExplainViewer != null)
                {
                    ExplainViewer.XML = FormatError(e.Message);
                }
                else
                {
                    ConfirmationForm.Show(e.Message);
                }
            }
            return Sql;
        }

        #region IBackgroundTask implementation

        /// <summary>
        /// Background task label, worded as execution plan, query plan or explain according to the
        /// platform checks.
        /// </summary>
        public string Description
        {
            get
            {
                if (Global.IsSqlServerPlatform)
                {
                    return Global.GetString(typeof(ExplainPlanControl), "Creating Execution Plan for Statement");
                }
                if (Global.IsSybasePlatform)
                {
                    return Global.GetString(typeof(ExplainPlanControl), "Creating Query Plan for Statement");
                }
                return Global.GetString(typeof(ExplainPlanControl), "Explaining Statement");
            }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        /// <summary>
        /// TotalSteps stays -1, FinishedSteps stays 0 and Processing stays true, so the task
        /// reports no counted progress.
        /// </summary>
        public int TotalSteps
        {
            get { return -1; }
        }

        public bool Processing
        {
            get { return true; }
        }

        public int FinishedSteps
        {
            get { return 0; }
        }

        /// <summary>
        /// Forwards cancellation to currconnection, which each Explain overload sets before
        /// starting its thread.
        /// </summary>
        public void Cancel()
        {
            currconnection.Cancel();
        }

        #endregion

        /// <summary>
        /// True when there are no plans, or when the editor's current text differs from what was
        /// last explained. Calling it also refreshes selectedDatabase through GetSQLText.
        /// </summary>
        public bool NeedsExplainPlan()
        {
            return PlanXml == null || PlanXml.Count == 0 || sqlText != GetSQLText();
        }

        /// <summary>
        /// Blanks only the selected tab's viewer and empties the four plan lists; the tabs
        /// themselves stay until the next fill.
        /// </summary>
        public void Clear()
        {
            if (ExplainViewer != null)
            {
                ExplainViewer.XML = "";
            }
            ClearLists();
        }

        /// <summary>
        /// Wraps a message as plan XML the viewer can display. For example, FormatError("x")
        /// returns &lt;ExplainPlan&gt;&lt;PlanElement StatementId="1" error_h="x"
        /// /&gt;&lt;/ExplainPlan&gt;. It is used for load failures and for the no-valid-SQL plan.
        /// </summary>
        private static string FormatError(string msg)
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement element = xmlDocument.CreateElement("ExplainPlan");
            xmlDocument.AppendChild(element);
            XmlElement el = xmlDocument.CreateElement("PlanElement");
            el.SetAttribute("StatementId", "1");
            el.SetAttribute("error_h", msg);
            element.AppendChild(el);
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Returns the provider type of the mediator built from the connection XML, or an empty
        /// string when no mediator is created. With doConnect, a successful connect becomes
        /// Global.CurrentConnection; any exception is swallowed, leaving the current connection
        /// unchanged.
        /// </summary>
        private static string SetConnection(string options, bool doConnect)
        {
            string connectionType = string.Empty;
            ConnectMediator connectMediator = ConnectMediator.CreateInstance(options);
            if (connectMediator != null)
            {
                connectionType = connectMediator.ProviderType;
            }
            if (doConnect)
            {
                try
                {
                    Connection newConn = Provider.Connect(connectMediator);
                    Global.CurrentConnection = newConn;
                }
                catch
                {
                }
            }
            return connectionType;
        }

        /// <summary>
        /// Sends the SQL read from a plan file to a SQL document obtained from
        /// SqlDocument.GetSqlDocument.
        /// </summary>
        private static void OpenNewEditor(string sql)
        {
            ISqlDocument doc = SqlDocument.GetSqlDocument();
            doc.ReceiveSql(sql);
        }

        private static string LoadThisFile(string FileName)
        {
            StringBuilder string_builder = new StringBuilder();

            string thisXML = Global.ApplicationDirectory + FileName;

            if (File.Exists(thisXML))
            {
                using (StreamReader sr = new StreamReader(thisXML))
                {
                    string strLine;

                    string sqlResourcesDll = Global.ApplicationDirectory + @"\Plugins\SqlServer\SqlServerResources.dll";

                    while ((strLine = sr.ReadLine()) != null)
                    {
                        strLine = strLine.Replace("SqlServerResources.dll", sqlResourcesDll);
                        string_builder.Append(strLine);
                    }
                }
            }
            else
            {
                FormatError(thisXML + " not found.");
            }

            return string_builder.ToString();
        }

        /// <summary>
        /// Adds one plan and rebuilds every tab. Because PlanXml is now non-empty,
        /// FillExplainViewer only redraws and does not explain the editor again.
        /// </summary>
        private void SetExplainPlan(string Plan)
        {
            PlanXml.Add(Plan);
            FillExplainViewer();
        }
			
        /// <summary>
        /// ExplainViewer and ExplainPlanDataGrid resolve against the selected tab, so each tab is
        /// selected in turn and switched to tree view. The user's selected tab is restored
        /// afterwards.
        /// </summary>
        private void mnTreePlan_ItemClick(object sender, ItemClickEventArgs e)
        {
			int currentIndex = explaintabControl.SelectedIndex;
			explaintabControl.SuspendLayout();
			for (int i = 0; i < explaintabControl.TabCount; i++)
			{
				TabPage page = explaintabControl.TabPages[i];
				explaintabControl.SelectedTab = page;
            ExplainViewer.Visible = true;
            ExplainPlanDataGrid.Visible = false;
            browserControl1.Visible = false; 
            // Tree view is the viewer with all three display flags off.
            ExplainViewer.MSGraphic = false;
            ExplainViewer.Graphic = false;
            ExplainViewer.PlainLanguage = false;
            // Highlights the first row when the viewer has rows but none is selected, so the view
            // has a current row.
            if (ExplainViewer.SelectedCount == 0 && ExplainViewer.RowCount() > 0)
            {
                ExplainViewer.HighlightNumeration(1);
            }
            ButtonViewPlanState(mnTreePlan);
			}
			explaintabControl.SelectedIndex = currentIndex;
            // ExplainPlanType codes used across this class are 0 tree, 1 plain language, 2
            // graphic, 3 MSGraphic and 4 grid, matching SetDisplaytype's switch and
            // ExplainPlanViewState.
            EditorSettings.Instance.ExplainPlanType = 0;
			explaintabControl.ResumeLayout();
        }

        /// <summary>
        /// Shows the grid and hides the viewer on every tab, then restores the selection and stores
        /// type 4.
        /// </summary>
        private void mnDataTable_ItemClick(object sender, ItemClickEventArgs e)
        {
			int currentIndex = explaintabControl.SelectedIndex;
			explaintabControl.SuspendLayout();
			for (int i = 0; i < explaintabControl.TabCount; i++)
			{
				TabPage page = explaintabControl.TabPages[i];
				explaintabControl.SelectedTab = page;
            ExplainViewer.Visible = false;
            ExplainPlanDataGrid.Visible = true;
            browserControl1.Visible = false; 
            ButtonViewPlanState(mnDataTable);
			}
			explaintabControl.SelectedIndex = currentIndex;
            EditorSettings.Instance.ExplainPlanType = 4;
			explaintabControl.ResumeLayout();
        }

        /// <summary>
        /// Switches every tab's viewer to plain language. Only PlainLanguage is set; the graphic
        /// flags keep their current values.
        /// </summary>
        private void mnPlainLangPlan_ItemClick(object sender, ItemClickEventArgs e)
        {
			int currentIndex = explaintabControl.SelectedIndex;
			explaintabControl.SuspendLayout();
			for (int i = 0; i < explaintabControl.TabCount; i++)
			{
				TabPage page = explaintabControl.TabPages[i];
				explaintabControl.SelectedTab = page;
            ExplainViewer.Visible = true;
            ExplainPlanDataGrid.Visible = false;
            browserControl1.Visible = false; 
            ExplainViewer.PlainLanguage = true;
            if (ExplainViewer.SelectedCount == 0 && ExplainViewer.RowCount() > 0)
            {
                ExplainViewer.HighlightNumeration(1);
            }
            ButtonViewPlanState(mnPlainLangPlan);
			}
			explaintabControl.SelectedIndex = currentIndex;
            EditorSettings.Instance.ExplainPlanType = 1;
			explaintabControl.ResumeLayout();
        }

        /// <summary>
        /// Switches every tab's viewer to graphic mode and stores type 2; only the Graphic flag is
        /// set here.
        /// </summary>
        private void mnGraphicPlan_ItemClick(object sender, ItemClickEventArgs e)
        {
			int currentIndex = explaintabControl.SelectedIndex;
			explaintabControl.SuspendLayout();
			for (int i = 0; i < explaintabControl.TabCount; i++)
			{
				TabPage page = explaintabControl.TabPages[i];
				explaintabControl.SelectedTab = page;
            ExplainViewer.Visible = true;
            ExplainPlanDataGrid.Visible = false;
            browserControl1.Visible = false; 
            ExplainViewer.Graphic = true;
            ButtonViewPlanState(mnGraphicPlan);
			}
			explaintabControl.SelectedIndex = currentIndex;
            EditorSettings.Instance.ExplainPlanType = 2;
			explaintabControl.ResumeLayout();
        }

        /// <summary>
        /// Switches every tab's viewer to MSGraphic mode and stores type 3; only the MSGraphic flag
        /// is set here.
        /// </summary>
        private void mnMSGraphic_ItemClick(object sender, ItemClickEventArgs e)
        {
			int currentIndex = explaintabControl.SelectedIndex;
			explaintabControl.SuspendLayout();
			for (int i = 0; i < explaintabControl.TabCount; i++)
			{
				TabPage page = explaintabControl.TabPages[i];
				explaintabControl.SelectedTab = page;
            ExplainViewer.Visible = true;
            ExplainPlanDataGrid.Visible = false;
            browserControl1.Visible = false; 
            ExplainViewer.MSGraphic = true;
            ButtonViewPlanState(mnMSGraphic);
			}
			explaintabControl.SelectedIndex = currentIndex;
            EditorSettings.Instance.ExplainPlanType = 3;
			explaintabControl.ResumeLayout();
        }

        /// <summary>
        /// Copies from the selected tab's viewer only.
        /// </summary>
        private void mnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExplainViewer.CopyToClipBoard();
        }

        /// <summary>
        /// Each click flips animation on or off. The menu check and the timer follow the same flag.
        /// </summary>
        private void mnAnimatePlan_ItemClick(object sender, ItemClickEventArgs e)
        {
            banimating = !banimating;
            mnAnimatePlan.Down = banimating;
            timer1.Enabled = banimating;
        }


        /// <summary>
        /// With a menu item, it makes that item the only checked view item. With null, it
        /// re-applies the viewer flags from the current check states and returns without changing
        /// the checks.
        /// </summary>
        private void ButtonViewPlanState(object mnButton)
        {
            try
            {
                // The null path is used after the preferences editor and when menus are
                // re-enabled, because those can leave viewer flags out of step with the menu.
                if ((mnButton == null) && (ExplainViewer != null))
                {
                    ExplainViewer.MSGraphic = false;
                    ExplainViewer.Graphic = false;
                    ExplainViewer.PlainLanguage = false;
                    // The grid and the viewer swap visibility based on the data table item alone.
                    ExplainViewer.Visible = (mnDataTable.Down) ? false : true;
                    ExplainPlanDataGrid.Visible = (mnDataTable.Down) ? true : false;
                    // When more than one item is checked, MSGraphic wins over graphic, and graphic
                    // wins over plain language. If none is checked, all flags stay off, which is
                    // tree view.
                    if (mnMSGraphic.Down)
                    {
                        ExplainViewer.MSGraphic = mnMSGraphic.Down;
                    }
                    else if (mnGraphicPlan.Down)
                    {
                        ExplainViewer.Graphic = mnGraphicPlan.Down;
                    }
                    else if (mnPlainLangPlan.Down)
                    {
                        ExplainViewer.PlainLanguage = mnPlainLangPlan.Down;
                    }
                    return;
                }
            }
            catch (InvalidComObjectException) { }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException) { }
            // Reached with null when the viewer is missing or throws a COM or ActiveX state
            // exception. In that case every comparison is false, so all view checks are cleared.
            mnMSGraphic.Down = (mnButton == mnMSGraphic);
            mnGraphicPlan.Down = (mnButton == mnGraphicPlan);
            mnTreePlan.Down = (mnButton == mnTreePlan);
            mnDataTable.Down = (mnButton == mnDataTable);
            mnPlainLangPlan.Down = (mnButton == mnPlainLangPlan);
            // Animation steps through viewer rows, so it is disabled while the grid view is
            // checked; its check is restored from banimating.
            mnAnimatePlan.Enabled = !(mnButton == mnDataTable);
            mnAnimatePlan.Down = banimating;
        }
        
        /// <summary>
        /// Picks the view for the tab just built. Certain provider types force a view; otherwise
        /// the stored ExplainPlanType is used. Only this last path re-syncs the bind-prompt check
        /// from settings.
        /// </summary>
        private void SetDisplaytype()
        { 
            // Covers MYSQL, CLOUD, LOCALSTORAGE, SQLAnywhere, and SYBASE below version 15.0.0.
            // Each check uses the global current connection, not currconnection.
            if(Global.CurrentConnection != null)
                if ((Global.CurrentConnection.Type == Provider.MYSQL) || (Global.CurrentConnection.Type == Provider.CLOUD) || (Global.CurrentConnection.Type == Provider.LOCALSTORAGE) || (Global.CurrentConnection.Type == Provider.SYBASE && Global.CurrentConnection.Version < new DatabaseVersion(15, 0, 0) || (Global.CurrentConnection.Type == Provider.SQLAnywhere)))
                {
                    // Heterogeneous connections skip the forced grid and fall through to the
                    // TERADATA, IQ and stored-type checks.
                    if (currconnection != null && currconnection.Capabilities.Heterogeneous == false)
                    {
                        ButtonViewPlanState(mnDataTable);
                        ExplainPlanViewState(4);
                        return;
                    }
                }
            if (Global.CurrentConnection != null && Global.CurrentConnection.Type.Equals(Provider.TERADATA))
            {
                // TERADATA checks the data table item but requests view state 1.
                ButtonViewPlanState(mnDataTable);
                ExplainPlanViewState(1);
                return;
            }
            if (Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.IQ)
            {
                // IQ checks the data table item and shows the browser through view state 5.
                ButtonViewPlanState(mnDataTable);
                ExplainPlanViewState(5);
                return;
            }
            switch (EditorSettings.Instance.ExplainPlanType)
            {
                case 0:
                    ButtonViewPlanState(mnTreePlan);
                break;
                case 1:
                    ButtonViewPlanState(mnPlainLangPlan);
                break;
                case 2:
                    ButtonViewPlanState(mnGraphicPlan);
                break;
                case 3:
                    ButtonViewPlanState(mnMSGraphic);
                break;
                case 4:
                    ButtonViewPlanState(mnDataTable);
                break;
                // An unknown stored type checks the graphic item. ExplainPlanViewState ignores
                // unknown types, so the visible controls stay as they were.
                default:
                    ButtonViewPlanState(mnGraphicPlan);
                break;
            }
            ExplainPlanViewState(EditorSettings.Instance.ExplainPlanType);
            mnPromptForBinds.Checked = EditorSettings.Instance.CheckforBindValuesBeforeExplainPlan;
        }

        /// <summary>
        /// Applies a view type to the selected tab only; callers that want every tab changed must
        /// select each one first.
        /// </summary>
        private void ExplainPlanViewState(int type)
        {
            switch (type)
            {
                case 0://Tree mode
                ExplainViewer.Visible = true;
                ExplainPlanDataGrid.Visible = false;
                browserControl1.Visible = false;
				ExplainViewer.MSGraphic = false;
				ExplainViewer.Graphic = false;
				ExplainViewer.PlainLanguage = false;
                break;
                case 1://PlainLanguage mode
                ExplainViewer.Visible = true;
                ExplainPlanDataGrid.Visible = false;
                browserControl1.Visible = false; 
                ExplainViewer.PlainLanguage = true;
                break;
                case 2://Graphic mode
                ExplainViewer.Visible = true;
                ExplainPlanDataGrid.Visible = false;
                browserControl1.Visible = false;
                ExplainViewer.Graphic = true;
                break;
                case 3://MSGraphic mode
                ExplainViewer.Visible = true;
                ExplainPlanDataGrid.Visible = false;
                browserControl1.Visible = false;
                ExplainViewer.MSGraphic = true;
                break;
                case 4://Datagrid mode
                // The null check covers tabs built without a viewer, which hold only a grid.
                if (ExplainViewer != null)
                    ExplainViewer.Visible = false;
                ExplainPlanDataGrid.Visible = true;
                browserControl1.Visible = false; 
                break;
                case 5://Browser mode
                ExplainViewer.Visible = false;
                ExplainPlanDataGrid.Visible = false;
                browserControl1.Visible = true;
                ExplainViewer.MSGraphic = false;
                ExplainViewer.Graphic = false;
                ExplainViewer.PlainLanguage = false;
                break;
            }
        }

        /// <summary>
        /// Loads the chosen file and sends its SQL to a new editor. It does not connect to the
        /// file's stored connection.
        /// </summary>
        private void mnOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if(openXpn.ShowDialog() == DialogResult.OK && openXpn.FileName.Length>0)
            {
                OpenExplainPlanFile(openXpn.FileName, false, true);
            }
        }

        /// <summary>
        /// With no opened file, the connection writes its current plan to the chosen path.
        /// Otherwise the opened file is copied there, overwriting any existing file. Cancelling the
        /// dialog does nothing.
        /// </summary>
        private void mnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            if(saveXpn.ShowDialog() == DialogResult.OK && saveXpn.FileName.Length > 0)
            {
                if (savedFileName.Length == 0)
                {
                    currconnection.SaveExplainPlan(saveXpn.FileName);
                }
            else
            {
                System.IO.File.Copy(savedFileName, saveXpn.FileName, true);
                }
            }
        }

        private void mnPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoPrintPreview();
        }

        /// <summary>
        /// Renders every row of the selected tab's viewer to bitmaps and stacks them into one image
        /// for printing.
        /// </summary>
        private PrintDocument BuildPrintDocument()
        {
            // Page sizes and margins are in hundredths of an inch, so DpiX / 100 converts to
            // pixels. For example, 850 minus 100 and 100 gives 650, which is 624 px at 96 dpi.
            int width = PrintServices.PageSettings.PaperSize.Width;
            width = width - PrintServices.PageSettings.Margins.Left;
            width = width - PrintServices.PageSettings.Margins.Right;
            Graphics screen = CreateGraphics();
            int printWidth = (int)(screen.DpiX * width / 100.0f);
            int Rows = ExplainViewer.RowCount();
            Bitmap[] map = new Bitmap[Rows];
            int imageHeight = 0;
            int j;
            for (j = 0; j < Rows; j++)
            {
                // The viewer returns each row as image bytes at the requested width; the stream
                // wraps those bytes read-only.
                object result = ExplainViewer.BitmapForRow(printWidth, j);
                MemoryStream mStream = new MemoryStream((byte[])result, false);
                map[j] = new Bitmap(mStream);
                imageHeight += map[j].Height;
                // In graphic mode, and after the first row in MSGraphic mode, the width is
                // replaced by the first bitmap's own width, and later rows are requested at that
                // width.
                if ((j == 0 && ExplainViewer.MSGraphic == true) || ExplainViewer.Graphic == true) printWidth = map[0].Width;
            }
            Bitmap bitmap = new Bitmap(printWidth, imageHeight);
            Graphics g = Graphics.FromImage(bitmap);
            int plot_y = 0;
            foreach (Bitmap rowmap in map)
            {
                // Rows are stacked top to bottom and stretched to the final width. For example,
                // rows of height 300 and 200 give a 500-pixel-high image, with the second row
                // drawn at y = 300.
                g.DrawImage(rowmap, 0, plot_y, printWidth, rowmap.Height);
                plot_y += rowmap.Height;
            }
            return PrintServices.GetPrintDocument(bitmap, true);
        }

        /// <summary>
        /// Runs before the shared popup opens, from either a viewer or a grid, with painting frozen
        /// while menu states change.
        /// </summary>
        private void popupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SendMessage(Handle, WM_SETREDRAW, FALSE, 0); // stop redrawing
            SuspendLayout();
            if(ExplainViewer != null)
            {
                if(currconnection != null)
                {
                    // Save needs a non-empty plan on the connection. With no connection, Save
                    // keeps whatever enabled state it had before.
                    mnSave.Enabled = !string.IsNullOrEmpty(currconnection.ExplainPlan);
                }
            // Print also requires a visible viewer in the selected tab, and Copy follows Save.
            mnPrint.Enabled = CanPrint && mnSave.Enabled;
            mnCopy.Enabled = mnSave.Enabled;
            }
            else
            {
            // A tab without a viewer has nothing to save, print or copy.
            mnSave.Enabled = false;
            mnPrint.Enabled = false;
            mnCopy.Enabled = false;
            }
            ResumeLayout();
            SendMessage(Handle, WM_SETREDRAW, TRUE, 0); // restart redrawing and displaying changes
            Invalidate(true); // redraw now!
        }

        /// <summary>
        /// Builds a per-provider preference path: a type string T gives
        /// ApplicationDataDirectory\TPlanPrefs.xml. The type comes from the global connection, then
        /// from provider, then from the installed platforms.
        /// </summary>
        private string GetPrefFilePath()
        {
			string prefFile = "";
			if(Global.CurrentConnection != null)
			{
			   prefFile = Global.ApplicationDataDirectory + @"\" + Global.CurrentConnection.Type + "PlanPrefs.xml";
			}
			else if(provider != null)
            {
				prefFile = Global.ApplicationDataDirectory + @"\" + provider.Type+ "PlanPrefs.xml";
			}
            else
            {
                prefFile = Global.ApplicationDataDirectory + @"\" + TypeFromInstalledPlatforms() + "PlanPrefs.xml";
            }
            return prefFile;
        }

        /// <summary>
        /// Writes a default preference file if none exists, then returns the file's text with its
        /// lines joined without separators. Each check runs only while the file is still missing,
        /// so the first matching provider type decides the defaults.
        /// </summary>
        private string LoadPrefFile()
        {
            string prefFile = GetPrefFilePath();

            if (!File.Exists(prefFile))
            {
            if((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.SQLSERVER) || (provider != null && provider.Type == Provider.SQLSERVER))
            {
                SetSQLServerDefaultPrefs(prefFile);
                }               
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type.In(new[] { Provider.SYBASE, Provider.IQ, Provider.SQLAnywhere }, StringComparison.InvariantCultureIgnoreCase)) || (provider != null && provider.Type.In(new[] { Provider.SYBASE, Provider.IQ, Provider.SQLAnywhere }, StringComparison.InvariantCultureIgnoreCase)))
                {
                    SetSybaseDefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && (Global.CurrentConnection.Type == Provider.DB2 || Global.CurrentConnection.Type == Provider.DB2ZOS)) || (provider != null && (provider.Type == Provider.DB2 || provider.Type == Provider.DB2ZOS)))
                {
                    SetDB2DefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.ORACLE) || (provider != null && provider.Type == Provider.ORACLE))
            {
                SetOracleDefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.MYSQL) || (provider != null && provider.Type == Provider.MYSQL))
            {
                SetMySQLDefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.CLOUD) || (provider != null && provider.Type == Provider.CLOUD))
            {
                SetMySQLDefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.CLOUD) || (provider != null && provider.Type == Provider.LOCALSTORAGE))
            {
                    SetMySQLDefaultPrefs(prefFile);
                }               
            }

            if (!File.Exists(prefFile))
            {
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type == Provider.TEAMSERVER) || (provider != null && provider.Type == Provider.TEAMSERVER))
                {
                    SetMySQLDefaultPrefs(prefFile);
                }
            }

            if (!File.Exists(prefFile))
            {
                // A TERADATA provider, or one of the Sybase-family types on the global connection,
                // gets the Sybase defaults written here.
                if ((Global.CurrentConnection != null && Global.CurrentConnection.Type.In(new[] { Provider.SYBASE, Provider.IQ, Provider.SQLAnywhere }, StringComparison.InvariantCultureIgnoreCase)) || (provider != null && provider.Type.Equals(Provider.TERADATA)))
                {
                    SetSybaseDefaultPrefs(prefFile);
                }
            }

            if (File.Exists(prefFile))
            {
                using (StreamReader sr = new StreamReader(prefFile))
                {
                    string strLine;

                    StringBuilder sb = new StringBuilder();

                    while ((strLine = sr.ReadLine()) != null)
                    {
                        sb.Append(strLine);
                    }
                    prefFile = sb.ToString();
                }
            }
            return prefFile;
        }

        /// <summary>
        /// Overwrites the file with a fixed default viewer preference document.
        /// </summary>
        private static void SetOracleDefaultPrefs(string PrefFile)
        {
            using (StreamWriter sw = new StreamWriter(PrefFile))
            {
                sw.Write(@"<epuser mode=""TR"" fontname=""tahoma"" fontsize=""8"" fontstyle="""" color=""8388608""><column id=""10"" shown=""1""/><column id=""26"" shown=""1""/><column id=""30"" shown=""1""/><column id=""40"" shown=""0""/><column id=""45"" shown=""1""/><column id=""50"" shown=""0""/><column id=""60"" shown=""0""/><column id=""70"" shown=""1""/><column id=""80"" shown=""1""/><column id=""90"" shown=""1""/><column id=""100"" shown=""1""/><column id=""110"" shown=""2""/><column id=""120"" shown=""2""/><column id=""130"" shown=""1""/><column id=""180"" shown=""3""/></epuser>");
            }
        }

        /// <summary>
        /// Writes the same default document as the Oracle default, used for MYSQL, CLOUD,
        /// LOCALSTORAGE and TEAMSERVER.
        /// </summary>
        private static void SetMySQLDefaultPrefs(string PrefFile)
        {
            using (StreamWriter sw = new StreamWriter(PrefFile))
            {
                sw.Write(@"<epuser mode=""TR"" fontname=""tahoma"" fontsize=""8"" fontstyle="""" color=""8388608""><column id=""10"" shown=""1""/><column id=""26"" shown=""1""/><column id=""30"" shown=""1""/><column id=""40"" shown=""0""/><column id=""45"" shown=""1""/><column id=""50"" shown=""0""/><column id=""60"" shown=""0""/><column id=""70"" shown=""1""/><column id=""80"" shown=""1""/><column id=""90"" shown=""1""/><column id=""100"" shown=""1""/><column id=""110"" shown=""2""/><column id=""120"" shown=""2""/><column id=""130"" shown=""1""/><column id=""180"" shown=""3""/></epuser>");
            }
        }

        /// <summary>
        /// Writes a short default document with a single column entry, used for the Sybase family
        /// and TERADATA.
        /// </summary>
        private static void SetSybaseDefaultPrefs(string PrefFile)
        {
            using (StreamWriter sw = new StreamWriter(PrefFile))
            {
                sw.Write(@"<epuser mode=""TR"" fontname=""tahoma"" fontsize=""8"" fontstyle="""" color=""8388608""><column id=""10"" shown=""1""/></epuser>");
            }
        }

        /// <summary>
        /// Writes the Oracle default document minus its last column entry.
        /// </summary>
        private static void SetSQLServerDefaultPrefs(string PrefFile)
        {
            using (StreamWriter sw = new StreamWriter(PrefFile))
            {
                sw.Write(@"<epuser mode=""TR"" fontname=""tahoma"" fontsize=""8"" fontstyle="""" color=""8388608""><column id=""10"" shown=""1""/><column id=""26"" shown=""1""/><column id=""30"" shown=""1""/><column id=""40"" shown=""0""/><column id=""45"" shown=""1""/><column id=""50"" shown=""0""/><column id=""60"" shown=""0""/><column id=""70"" shown=""1""/><column id=""80"" shown=""1""/><column id=""90"" shown=""1""/><column id=""100"" shown=""1""/><column id=""110"" shown=""2""/><column id=""120"" shown=""2""/><column id=""130"" shown=""1""/></epuser>");
            }
        }

        /// <summary>
        /// Writes a default document with its own column list, used for DB2 and DB2ZOS.
        /// </summary>
        private static void SetDB2DefaultPrefs(string PrefFile)
        {
            using (StreamWriter sw = new StreamWriter(PrefFile))
            {
                sw.Write(@"<epuser mode=""TR"" fontname=""tahoma"" fontsize=""8"" fontstyle="""" color=""8388608""><column id=""10"" shown=""1""/><column id=""15"" shown=""1""/><column id=""20"" shown=""1""/><column id=""30"" shown=""1""/><column id=""40"" shown=""1""/><column id=""50"" shown=""1""/><column id=""60"" shown=""2""/><column id=""70"" shown=""1""/><column id=""80"" shown=""1""/><column id=""100"" shown=""1""/><column id=""110"" shown=""1""/><column id=""120"" shown=""1""/><column id=""130"" shown=""1""/><column id=""140"" shown=""1""/><column id=""150"" shown=""1""/><column id=""160"" shown=""1""/><column id=""162"" shown=""1""/><column id=""170"" shown=""1""/></epuser>");
            }
        }

        /// <summary>
        /// Opens the selected viewer's property editor, saves the viewer's resulting
        /// UserPreferences to the per-provider file, then re-applies view flags from the menu
        /// checks.
        /// </summary>
        private void mnPlanPrefs_ItemClick(object sender, ItemClickEventArgs e)
        {
            string prefFile = GetPrefFilePath();

            ExplainViewer.ShowPropertyEditor();
            if (prefFile.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(prefFile))
                {
                    sw.Write(ExplainViewer.UserPreferences);
                }
            }
            ButtonViewPlanState(null);
        }

        /// <summary>
        /// Ticks only while animation is on, and advances the highlight in the selected tab's
        /// viewer only.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ExplainViewer != null)
            {
                ExplainViewer.HighlightNextNumeration();
            }
        }

        private void openXpn_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        #region IPlugIn Members

        /// <summary>
        /// Adapts menus and visible controls to a provider type. Grid-only types and IQ hide every
        /// viewer-related menu item and return early; other types re-enable and show them all.
        /// </summary>
        private void DisableMySQLEnableSQLServer(string conntype)
        {

            if (conntype == Provider.SQLSERVER)
            {
                // Only the caption changes for SQL Server; the other branches below still run.
                barButtonExplain.Caption = "Execution Plan";                                   
            }

            if (conntype == Provider.MYSQL || conntype == Provider.CLOUD || conntype == Provider.SQLAnywhere || conntype == Provider.LOCALSTORAGE)
            {
                // Grid mode applies when the selected tab has a viewer to hide, or when viewers
                // cannot be hosted at all, in which case no tab has one.
                if (ExplainViewer != null || !viewerHosted)
                {
                    ExplainPlanDataGrid.Visible = true;
                    browserControl1.Visible = false;
                    if (ExplainViewer != null)
                        ExplainViewer.Visible = false;
                    // Chained assignment disables every viewer-related item at once, including
                    // Save and preferences.
                    mnAnimatePlan.Enabled = mnTreePlan.Enabled = mnPlainLangPlan.Enabled = mnGraphicPlan.Enabled = mnMSGraphic.Enabled = mnViewPlan.Enabled = mnSave.Enabled = mnPlanPrefs.Enabled = false;
                    ButtonViewPlanState(mnDataTable);
                    mnAnimatePlan.Visibility = BarItemVisibility.Never;
                    mnTreePlan.Visibility = BarItemVisibility.Never;
                    mnPlainLangPlan.Visibility = BarItemVisibility.Never;
                    mnGraphicPlan.Visibility = BarItemVisibility.Never;
                    mnMSGraphic.Visibility = BarItemVisibility.Never;
                    mnViewPlan.Visibility = BarItemVisibility.Never;
                    mnSave.Visibility = BarItemVisibility.Never;
                    mnPlanPrefs.Visibility = BarItemVisibility.Never;
                    mnCopy.Visibility = BarItemVisibility.Never;
                    mnPrint.Visibility = BarItemVisibility.Never;
                    mnOpen.Visibility = BarItemVisibility.Never;
                    return;
                            }
            }
                 // For IQ, the browser replaces both the grid and the viewer in the selected tab.
                 if(conntype == Provider.IQ && ExplainViewer != null)
            {
                    ExplainPlanDataGrid.Visible = false;
                    browserControl1.Visible = true;
                    // Chained assignment also sets the viewer's Visible to false, along with
                    // disabling all viewer menu items.
                    ExplainViewer.Visible = mnAnimatePlan.Enabled = mnTreePlan.Enabled = mnPlainLangPlan.Enabled =mnGraphicPlan.Enabled = mnMSGraphic.Enabled = mnViewPlan.Enabled = mnSave.Enabled = mnPlanPrefs.Enabled = false;
                ButtonViewPlanState(mnDataTable);
                    mnAnimatePlan.Visibility = BarItemVisibility.Never;
                    mnTreePlan.Visibility = BarItemVisibility.Never;
                    mnPlainLangPlan.Visibility = BarItemVisibility.Never;
                    mnGraphicPlan.Visibility = BarItemVisibility.Never;
                    mnMSGraphic.Visibility = BarItemVisibility.Never;
                    mnViewPlan.Visibility = BarItemVisibility.Never;
                    mnSave.Visibility = BarItemVisibility.Never;
                    mnPlanPrefs.Visibility = BarItemVisibility.Never;
                    mnCopy.Visibility = BarItemVisibility.Never;
                    mnPrint.Visibility = BarItemVisibility.Never;
                    mnOpen.Visibility = BarItemVisibility.Never;
                    return;
            }
            else
            {
                browserControl1.Visible = false; 
                // Re-enables the data table item as well, which the grid-only branch leaves
                // untouched.
                mnAnimatePlan.Enabled = mnTreePlan.Enabled = mnPlainLangPlan.Enabled = mnGraphicPlan.Enabled = mnMSGraphic.Enabled = mnViewPlan.Enabled = mnSave.Enabled = mnDataTable.Enabled = mnPlanPrefs.Enabled = true;
            // Re-applies viewer flags from the menu checks because the items above may have been
            // hidden earlier.
            ButtonViewPlanState(null);
                mnAnimatePlan.Visibility = BarItemVisibility.Always;
                mnTreePlan.Visibility = BarItemVisibility.Always;
                mnPlainLangPlan.Visibility = BarItemVisibility.Always;
                mnGraphicPlan.Visibility = BarItemVisibility.Always;
                mnMSGraphic.Visibility = BarItemVisibility.Always;
                mnViewPlan.Visibility = BarItemVisibility.Always;
                mnSave.Visibility = BarItemVisibility.Always;
                mnPlanPrefs.Visibility = BarItemVisibility.Always;
                mnCopy.Visibility = BarItemVisibility.Always;
                mnPrint.Visibility = BarItemVisibility.Always;
                mnOpen.Visibility = BarItemVisibility.Always;
                mnDataTable.Visibility = BarItemVisibility.Always;
            }
        }
        #endregion

        #region Displays the ExplainPlan Methods 

        /// <summary>
        /// Finds the viewer that FillExplainViewer put in the lower panel of the selected tab's
        /// SplitContainer. Returns null for tabs that hold a grid, browser or message only.
        /// </summary>
        private AxExplainPlanDisplayX ExplainViewer
        {
            get
            {
                AxExplainPlanDisplayX planViewer = null;
                foreach (Control ctrl in explaintabControl.SelectedTab.Controls)
                {
                    if (ctrl is SplitContainer)
                    {
                        SplitContainer container = ctrl as SplitContainer;
                        foreach (Control inner in container.Panel2.Controls)
                        {
                            planViewer = inner as AxExplainPlanDisplayX;
                            if (planViewer != null)
                            {
                                break;
                            }
                        }
                        if (planViewer != null)
                        {
                            break;
                        }
                    }
                }
                return planViewer;
            }
        }

        /// <summary>
        /// Searches one level inside the selected tab's direct Panel children for a grid; if none
        /// is found, it returns the designer grid.
        /// </summary>
        private ToadGridControl ExplainPlanDataGrid
        {
            get
            {
                ToadGridControl planGrid = null;
                foreach (Control ctrl in explaintabControl.SelectedTab.Controls)
                {
                    if (ctrl is Panel)
                    {
                        foreach (Control inner in ctrl.Controls)
                        {
                            planGrid = inner as ToadGridControl;
                            if (planGrid != null)
                            {
                                break;
                            }
                        }
                    }
                }
                return (planGrid) ?? explainPlanDataGrid;
            }
        }

        /// <summary>
        /// Picks the processing text by platform. From a worker thread, BeginInvoke posts the
        /// display and returns at once without waiting for it.
        /// </summary>
        private void DisplayProcessingMessage()
        {
            string messageText = Global.GetString(typeof(ExplainPlanControl), "Processing explain...");

            if (Global.IsSqlServerPlatform)
            {
                messageText = Global.GetString(typeof(ExplainPlanControl), "Processing execution plan...");
            }
            else if (Global.IsSybasePlatform)
            {
                messageText = Global.GetString(typeof(ExplainPlanControl), "Processing query plan...");
            }
            if (Global.InvokeRequired)
                Global.MainForm.BeginInvoke(new DisplayPlanMessageDelegate(DisplayPlanMessage), messageText);
            else
                DisplayPlanMessage(messageText);
        }

        /// <summary>
        /// planRelativeCost is not cleared here; calculateCostRelativeToTheBatch rebuilds it at
        /// each fill.
        /// </summary>
        private void ClearLists()
        {
            PlanXml.Clear();
            sqlStatements.Clear();
            planCost.Clear();
            PlanDataTables.Clear();
        }

        /// <summary>
        /// Runs on a worker thread for the caller-supplied SQL and produces at most one plan. The
        /// BackgroundProcess for this task is disposed in finally, even if filling fails.
        /// </summary>
        private void DoIndependentExplain()
        {
            BackgroundProcess explain = new BackgroundProcess(this);
            try
            {
                DisplayProcessingMessage();
                ClearLists();
                try
                {
                    // An InformationException from here leaves PlanXml empty, and
                    // FillExplainViewer then explains the active document's text instead.
                    PlanXml.Add(currconnection.GenerateExplainPlan(sqlText, selectedDatabase, Parameters));
                    PlanDataTables.Add(currconnection.ExplainPlanDataSet);
                    // The header shows the statement with its line breaks and tabs flattened to
                    // spaces.
                    sqlStatements.Add(removeLineFeeds(sqlText));
                    planCost.Add(currconnection.TotalCost);
                }
                catch (InformationException)
                {
                }
                // Invoke blocks this worker until the UI thread has rebuilt the tabs.
                if (Global.InvokeRequired)
                    Global.Invoke(new FillExplainViewerDelegate(FillExplainViewer));
                else
                    FillExplainViewer();
            }
            finally
            {
                explain.Dispose();

            }
        }

        /// <summary>
        /// Selected text takes priority over the whole editor text. Non-editor SQL documents supply
        /// their SQL through SendSql. Returns an empty string when the active document is not an
        /// ISqlDocument.
        /// </summary>
        private string GetSQLText()
        {
            string retVal = string.Empty;
            ISqlDocument docSql = (Global.MainForm.ActiveDocument as ISqlDocument);
            if (docSql != null)
            {
                // Side effect: every call refreshes selectedDatabase from the active document.
                selectedDatabase = docSql.SelectedDatabase;
                EditorForm editorForm = (docSql as EditorForm);
                if (editorForm != null)
                {
                    if (editorForm.EditorSelectedText.Length > 0)
                    {
                        retVal = editorForm.EditorSelectedText;
                    }
                    else
                    {
                        retVal = editorForm.EditorText;
                    }
                }
                else
                {
                    retVal = docSql.SendSql();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Generates Explain Plan for whole batch if theres one, else generates plan for the first query on the batch
        /// </summary>
        private void DoExplain()
        {
            //need to execute on ui thread because plans may display and we can't get the active document from another thread.
            if (Global.InvokeRequired)
            {
                // Re-enters DoExplain on the UI thread; the plugin worker thread waits here until
                // the whole explain and fill have finished.
                Global.Invoke(new FillExplainViewerDelegate(DoExplain));
            }
            else
            {
                BackgroundProcess explain = new BackgroundProcess(this);
                {
                    lock (_explainLock)
                    {
                        try
                        {
                            FillExplainViewer();
                        }
                        finally
                        {
                            explain.Dispose();
                            // Runs after the fill, so it overrides the Always visibility that
                            // DisableMySQLEnableSQLServer may have set for Open.
                            mnOpen.Visibility = BarItemVisibility.Never;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens a statement to one line. For example, "a\r\n\tb" becomes "a  b" after the
        /// replacements and "a b" after the final pass. That pass runs once, so three spaces become
        /// two.
        /// </summary>
        private static string removeLineFeeds(string instring)
        {
            string str;

            str = instring.Replace("\r\n", " ");
            str = str.Replace("\n", " ");
            str = str.Replace("\r", " ");
            str = str.Replace("\t", " ");
            str = str.Replace("  ", " ");

            return str;

        }

        /// <summary>
        /// Later checks override earlier ones, so Oracle beats DB2, which beats SqlServer, which
        /// beats MySQL. With none installed it returns an empty string, and the preference file
        /// name becomes just PlanPrefs.xml.
        /// </summary>
        private static string TypeFromInstalledPlatforms()
        {
            string installedPlatforms = "";
            if (MapValidation.InstalledPlatforms.MySQLInstalled)
            {
                installedPlatforms = "MySQL";
            }
            if (MapValidation.InstalledPlatforms.SQLServerInstalled)
            {
                installedPlatforms = "SqlServer";
            }
            if (MapValidation.InstalledPlatforms.DB2Installed)
            {
                installedPlatforms = "DB2";
            }
            if (MapValidation.InstalledPlatforms.OracleInstalled)
            {
                installedPlatforms = "Oracle";
            }
            return installedPlatforms;
        }

        /// <summary>
        /// Replaces every tab with one tab holding the message in bold. Null or empty messages
        /// change nothing.
        /// </summary>
        private void DisplayPlanMessage(string messageText)
        {
            if (messageText != null && messageText.Length > 0)
            {
                SendMessage(Handle, WM_SETREDRAW, FALSE, 0);
                explaintabControl.TabPages.Clear();
                SuspendLayout();
                try
                {
                    string planLabel = Global.GetString(typeof(ExplainPlanControl), "Explain Plan");
                    if (Global.IsSqlServerPlatform)
                    {
                        planLabel = Global.GetString(typeof(ExplainPlanControl), "Execution Plan");
                    }
                    else if (Global.IsSybasePlatform)
                    {
                        planLabel = Global.GetString(typeof(ExplainPlanControl), "Query Plan");
                    }
                    TabPage page = new TabPage();
                    page.Text = planLabel;
                    explaintabControl.TabPages.Add(page);
                    RichTextBox text = new RichTextBox();
                    text.WordWrap = false;
                    text.Font = new Font(text.Font, text.Font.Style | FontStyle.Bold);
                    page.Controls.Add(text);
                    text.Dock = DockStyle.Fill;
                    text.Text = messageText;
                }
                finally
                {
                    ResumeLayout();
                    SendMessage(Handle, WM_SETREDRAW, TRUE, 0);
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Explains the active document's SQL statement by statement, filling the four parallel
        /// lists. It runs on the thread that calls FillExplainViewer.
        /// </summary>
        private void DoInternalExplain()
        {
            // Stored before explaining, so NeedsExplainPlan later compares the editor against
            // exactly this text.
            sqlText = GetSQLText();
            ClearLists();
            // With no text, the lists stay empty and FillExplainViewer shows its no-valid-SQL
            // plan.
            if (sqlText != null && sqlText.Length > 0)
            {
                DisplayProcessingMessage();

                // A new connection may be opened here; currconnection is reset so that
                // parsing and execution use the same connection.
                bool newConnOpened = false;
                if (currconnection == null)
                {
                    currconnection = Global.CurrentConnection;
                }
                // A disconnected connection is replaced by a new one built from its options, with
                // notifications off. A failed connect throws outside the inner catch, so
                // FillExplainViewer reports it.
                if (!currconnection.Connected)
                {
                    ConnectMediator connectMediator = ConnectMediator.CreateInstance(currconnection.ConnectOptions);
                    connectMediator.Notification = false;
                    Connection conn = ConnectionFacade.NewConnection(connectMediator, true);
                    if (conn == null)
                    {
                        throw new InformationException(Global.GetString(typeof(ExplainPlanControl), "Connection to {0} failed to connect.", new object[] { connectMediator.Name }));
                    }
                    newConnOpened = true;
                    currconnection = conn;
                }
                // One database connection is used for every chunk and released in finally. A
                // temporary connection is also closed and disposed there.
                IDbConnection dbconn = currconnection.Db();
                if (selectedDatabase.Length > 0)
                {
                    currconnection.ChangeSchema(dbconn, selectedDatabase);
                }
                try
                {
                    try
                    {
                        int ctr = 0;
                        // Chunks come from the connection's parser. ctr counts plans produced so
                        // far, which StopExplain uses to prompt every fifth plan.
                        foreach (IParserChunk parserChunk in currconnection.Parser.Chunks(sqlText))
                        {
                            if (StopExplain(ctr)) break;
                            // The context starts as PassThrough with processing disallowed.
                            // SpecialExecute may change Processing, and only PassThrough or SetSQL
                            // chunks go on to be explained.
                            SpecialExecuteContext context = new SpecialExecuteContext(currconnection);
                            context.Chunk = parserChunk;
                            context.SetSql(context.Connection.PrepareSqlText(context.Sql, context.Chunk.ChunkType));
                            context.DbConnection = dbconn;
                            context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.PassThrough;
                            context.AllowProcessing = false;

                            bool queryRewrite = false;
                            // For heterogeneous connections, the editor or query builder control
                            // is asked whether the statement needs rewriting. Only the non-batch
                            // path below uses the answer.
                            if (currconnection.Capabilities.Heterogeneous)
                            {
                                EditorForm docEditor = Global.MainForm.ActiveDocument as EditorForm;
                                EditorControl textEditControl = null;
                                if (docEditor != null)
                                {
                                    textEditControl = docEditor.EditorControl;
                                    queryRewrite = QueryBuilder.QueryBuilder.QueryNeedsRewrite(currconnection, textEditControl, context.Sql);
                                }
                                else
                                {
                                    QueryBuilder.QueryBuilder qb = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;
                                    if (qb != null)
                                    {
                                        textEditControl = qb.EditorControl;
                                        queryRewrite = QueryBuilder.QueryBuilder.QueryNeedsRewrite(currconnection, textEditControl, context.Sql);
                                    }
                                }
                            }

                            currconnection.SpecialExecute(context);
                            // Cleared for every chunk so that bind values from one statement are
                            // not passed with the next.
                            Parameters = null;
                            IDataParameter[] evaluatedParameters;

                            if (context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.PassThrough ||
                                context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.SetSQL)
                            {
                                // Providers without batch support get one plan per chunk. Binds
                                // are prompted when the setting is on, or for a TERADATA current
                                // connection.
                                if (!currconnection.BatchSupported)
                                {
                                    if (EditorSettings.Instance.CheckforBindValuesBeforeExplainPlan == true)
                                    {
                                        Parameters = Global.StatementParameters(currconnection, parserChunk.Text.Trim());
                                    }
                                    else if ((Global.CurrentConnection != null) && Global.CurrentConnection.Type.Equals(Provider.TERADATA))
                                    {
                                        Parameters = Global.StatementParameters(currconnection, parserChunk.Text.Trim());
                                    }

                                    string sql_text = "";
                                    // SetSQL means SpecialExecute supplied rewritten SQL in the
                                    // context, so that is evaluated; PassThrough evaluates the
                                    // chunk's own text.
                                    if (context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.SetSQL)
                                    {
                                        sql_text = SqlFunction.EvaluateSql(currconnection, context.Sql.Trim(), Parameters, out evaluatedParameters);
                                    }
                                    else
                                    {
                                        sql_text = SqlFunction.EvaluateSql(currconnection, parserChunk.Text.Trim(), Parameters, out evaluatedParameters);
                                    }
                                    // The marker is prefixed only to the SQL sent for the plan,
                                    // not to the statement stored for the header.
                                    if (queryRewrite)
                                        sql_text = "/*NEEDS REWRITE*/" + sql_text;
                                    PlanXml.Add(currconnection.GenerateExplainPlan(sql_text, selectedDatabase, Parameters));
                                    ctr = ctr + 1;
                                    PlanDataTables.Add(currconnection.ExplainPlanDataSet);
                                    sqlStatements.Add(removeLineFeeds(parserChunk.Text.Trim()));
                                    planCost.Add(currconnection.TotalCost);

                                }
                                else
                                {
                                    // Batch providers explain each piece separately. Command,
                                    // SqlCommand and SetT pieces are collected as prefix lines for
                                    // the following pieces, and comments and newlines are skipped.
                                    // For example, [SET x, SELECT a, SELECT b] gives plans for
                                    // "SET x" plus newline plus "SELECT a" and for "SET x" plus
                                    // newline plus "SELECT b".
                                    StringBuilder sbSql = new StringBuilder();
                                    bool notifyUser = false;
                                    foreach (QP5.Piece piece in parserChunk.Pieces)
                                    {
                                        if (StopExplain(ctr))
                                        {
                                            notifyUser = true;
                                            break;
                                        }
                                        if (piece.ContentType != ChunkTypes.Comment &&
                                            piece.ContentType != ChunkTypes.NewLine)
                                        {
                                            if (piece.ContentType == ChunkTypes.Command ||
                                                piece.ContentType == ChunkTypes.SqlCommand ||
                                                piece.ContentType == ChunkTypes.SetT)
                                            {
                                                sbSql.AppendLine(piece.Text.Trim());
                                                continue;
                                            }
                                            // Adding a StringBuilder to a string uses its
                                            // ToString, so the accumulated prefix is not cleared
                                            // between pieces.
                                            string pieceSql = sbSql + piece.Text.Trim();
                                            if (EditorSettings.Instance.CheckforBindValuesBeforeExplainPlan == true)
                                            {
                                                Parameters = Global.StatementParameters(currconnection, pieceSql);
                                            }
                                            string sql_text = SqlFunction.EvaluateSql(currconnection, pieceSql, Parameters, out evaluatedParameters);
                                            PlanXml.Add(currconnection.GenerateExplainPlan(sql_text, selectedDatabase, Parameters));
                                            ctr = ctr + 1;
                                            PlanDataTables.Add(currconnection.ExplainPlanDataSet);
                                            // Unlike the non-batch path, the header here shows the
                                            // evaluated SQL rather than the raw piece text.
                                            sqlStatements.Add(removeLineFeeds(sql_text));
                                            planCost.Add(currconnection.TotalCost);
                                        }
                                    }
                                    // Answering No inside the piece loop also ends the outer chunk
                                    // loop.
                                    if (notifyUser)
                                    {
                                        break;
                                    }
                                }
                            }
                            ((IDisposable)parserChunk).Dispose();
                        }
                    }
                    catch (InformationException)
                    {
                    }
                }
                finally
                {
                    currconnection.Release(dbconn);
                    if (newConnOpened)
                    {
                        currconnection.Close();
                        currconnection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Asks whether to continue after every fifth plan, that is when ctr is 5, 10, 15 and so
        /// on. ctr 0 never prompts, and 6 through 9 do not either. Returns true only when the user
        /// answers No.
        /// </summary>
        private bool StopExplain(int ctr)
        {
            bool tmpStatus = false;

            if ((ctr % 5) == 0 && ctr > 0)
            {
                string planMsgTitle = Global.GetString(typeof(ExplainPlanControl), "Explain Plans");
                string planMsgText = Global.GetString(typeof(ExplainPlanControl), "Five explain plans have been explained.  Would you like to continue generating explain plans?");
                if (Global.IsSqlServerPlatform)
                {
                    planMsgTitle = Global.GetString(typeof(ExplainPlanControl), "Execution Plans");
                    planMsgText = Global.GetString(typeof(ExplainPlanControl), "Five execution plans have been executed.  Would you like to continue generating execution plans?");
                }
                else if (Global.IsSybasePlatform)
                {
                    planMsgTitle = Global.GetString(typeof(ExplainPlanControl), "Query Plans");
                    planMsgText = Global.GetString(typeof(ExplainPlanControl), "Five query plans have been executed.  Would you like to continue generating query plans?");
                }

                if (ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.YesNo, SystemIcons.Warning, planMsgTitle, planMsgText) == DialogResult.No)
                {
                    tmpStatus = true;
                }
            }
            return tmpStatus;
        }

        /// <summary>
        /// Rebuilds all tabs from PlanXml, running a fresh editor explain first when the list is
        /// empty. Each tab gets a split container with a header on top and, below, a viewer, a
        /// grid, a browser or raw text.
        /// </summary>
        private void FillExplainViewer()
        {
            DebugLogging.Debug("EXPLAINPLAN", "Inside FillExplainViewer");
            try
            {
                // The fresh explain runs on this thread; through DoExplain that is the UI thread,
                // so bind prompts and confirmations can appear.
                if (PlanXml.Count == 0)
                {
                    DoInternalExplain();
                }

                // Still empty means nothing could be explained, so a single error plan is added
                // and shown as one tab.
                if (PlanXml == null || PlanXml.Count == 0)
                {
                    string planError = Global.GetString(typeof(ExplainPlanControl), "There is no valid SQL Statement to explain.");
                    if (Global.IsSqlServerPlatform || Global.IsSybasePlatform)
                    {
                        planError = Global.GetString(typeof(ExplainPlanControl), "There is no valid SQL Statement to execute.");
                    }
                    PlanXml.Add(FormatError(planError));
                }
                if (PlanXml != null && PlanXml.Count > 0)
                {
                    SendMessage(Handle, WM_SETREDRAW, FALSE, 0);
                    int i = 0;
                    // Existing tabs are discarded while painting is frozen; the new set is
                    // numbered from 1.
                    explaintabControl.TabPages.Clear();

                    DebugLogging.Debug("EXPLAINPLAN", "Before calculate relativecost");
                    // Computed before the loop because every header reads planRelativeCost by tab
                    // index.
                    calculateCostRelativeToTheBatch();
                    SuspendLayout();
                        foreach (string m in PlanXml)
                        {
                            TabPage page = new TabPage();

                            i++;

                            string planLabel = Global.GetString(typeof(ExplainPlanControl), "Explain Plan ");
                            if (Global.IsSqlServerPlatform)
                            {
                                planLabel = Global.GetString(typeof(ExplainPlanControl), "Execution Plan ");
                            }

                            else if (Global.IsSybasePlatform)
                            {
                                planLabel = Global.GetString(typeof(ExplainPlanControl), "Query Plan ");
                            }
                            page.Text = planLabel + i;
                            explaintabControl.TabPages.Add(page);
                            // Selecting each new tab as it is built makes the later
                            // ExplainViewer-based calls in this loop act on this tab.
                            explaintabControl.SelectedTab = page;
                            SplitContainer splitInCont = new SplitContainer();
                            splitInCont.Orientation = Orientation.Horizontal;

                            RichTextBox text = new RichTextBox();
                            text.ReadOnly = true;
                            text.WordWrap = false;
                            text.Font = new Font(text.Font, text.Font.Style | FontStyle.Bold);
                            page.Controls.Add(splitInCont);

                            // The header shows relative cost and statement only when both lists
                            // have an entry for tab i. For example, costs 30 and 10 give 75.00%
                            // and 25.00% with the default N format. MYSQL, CLOUD and LOCALSTORAGE
                            // get no header text.
                            if (currconnection != null && currconnection.Type != Provider.MYSQL && currconnection.Type != Provider.CLOUD && currconnection.Type != Provider.LOCALSTORAGE && planRelativeCost.Count >= i && sqlStatements.Count >= i)
                            {
                                text.Text = Global.GetString(typeof(ExplainPlanControl), "Query cost (relative to the batch): {0}", new object[] { planRelativeCost[i - 1].ToString() }) + "\r\n" + sqlStatements[i - 1];

                                if( Global.CurrentConnection.Type.Equals(Provider.SYBASE) || Global.CurrentConnection.Type.Equals(Provider.TERADATA))
                                {
                                    // For SYBASE or TERADATA current connections below version
                                    // 15.0.0, the header shows only the statement, without the
                                    // cost line.
                                    if (Global.CurrentConnection.Version < new DatabaseVersion(15, 0, 0))
                                    {
                                        text.Text = sqlStatements[i - 1].ToString();
                                    }
                                }
                            }
                            splitInCont.Dock = DockStyle.Fill;


                            try
                            {
                                // A 60-pixel header strip, or none for MYSQL and CLOUD current
                                // connections. Exceptions from setting the distance are ignored.
                                if (Global.CurrentConnection != null && Global.CurrentConnection.Type != Provider.MYSQL && Global.CurrentConnection.Type != Provider.CLOUD)
                                    splitInCont.SplitterDistance = 60;
                                else
                                {
                                    splitInCont.SplitterDistance = 0;
                                }
                            }
                            catch
                            {
                            }

                            splitInCont.Panel1.Controls.Add(text);
                            text.Dock = DockStyle.Fill;


                           // TERADATA plans are shown as raw plan text in a wrapping text box, and
                           // the shared browser is also moved into this panel.
                           if(currconnection.Type.Equals(Provider.TERADATA))
                           {
                             RichTextBox _Rtext = new RichTextBox();
                             _Rtext.Text = m;
                             _Rtext.WordWrap = true;
                             splitInCont.Panel2.Controls.Add(_Rtext);
                             _Rtext.Dock = DockStyle.Fill;
                             browserControl1.Parent = splitInCont.Panel2;
                             browserControl1.Dock = DockStyle.Fill;
                           }
                           else
                           {
                            AxExplainPlanDisplayX ctrl = null;
                            // Viewers are created only when they can be hosted. BeginInit and
                            // EndInit bracket docking and popup attachment; when a viewer cannot
                            // be hosted, the tab shows only the grid or browser.
                            if (viewerHosted)
                            {
                            DebugLogging.Debug("EXPLAINPLAN", "Before create Explain Plan Display");
                            ctrl = new AxExplainPlanDisplayX();
                            DebugLogging.Debug("EXPLAINPLAN", "After create Explain Plan Display");
                            ctrl.BeginInit();
                            DebugLogging.Debug("EXPLAINPLAN", "Set popup menu");
                            this.ExpbarManager.SetPopupContextMenu(ctrl, this.popupMenu1);
                            splitInCont.Panel2.Controls.Add(ctrl);
                            ctrl.Dock = DockStyle.Fill;
                            ctrl.EndInit();
                            if (currconnection == null)
                            {
                                currconnection = Global.CurrentConnection;
                            }
                            // Column definitions and metadata from an opened file take priority
                            // over the connection's, for every tab built while they are set.
                            if (coldefs.Length == 0)
                            {
                                DebugLogging.Debug("EXPLAINPLAN", "Loading Column Definitions");
                                ctrl.ColumnsXML = currconnection.ExplainPlanColDefs;
                                DebugLogging.Debug("EXPLAINPLAN", "End Loading Column Definitions");
                            }
                            else
                            {
                                DebugLogging.Debug("EXPLAINPLAN", "Loading Column Definitions");
                                ctrl.ColumnsXML = coldefs;
                                DebugLogging.Debug("EXPLAINPLAN", "End Loading Column Definitions");
                            }
                            if (metadata.Length == 0)
                            {
                                DebugLogging.Debug("EXPLAINPLAN", "Loading Meta Data");
                                ctrl.PlainLanguageXML = currconnection.ExplainPlanMetaData;
                                DebugLogging.Debug("EXPLAINPLAN", "End Loading Meta Data");
                            }
                            else
                            {
                                DebugLogging.Debug("EXPLAINPLAN", "Loading Meta Data");
                                ctrl.PlainLanguageXML = metadata;
                                DebugLogging.Debug("EXPLAINPLAN", "End Loading Meta Data");
                            }
                            DebugLogging.Debug("EXPLAINPLAN", "Before Set explain xml");
                            // The plan XML is set after columns and metadata, and preferences are
                            // set last. Loading preferences may create the default preference
                            // file.
                            ctrl.XML = m;
                            DebugLogging.Debug("EXPLAINPLAN", "Load preference file");
                            ctrl.UserPreferences = LoadPrefFile();
                            }
                            // IQ tabs show HTML taken from row 0, column 0 of the first DataTable
                            // in the browser, after clearing it with an empty document.
                            if (currconnection.Type.In(new[] { Provider.IQ }))
                            {
                                browserControl1.Parent = splitInCont.Panel2;
                                browserControl1.Dock = DockStyle.Fill;
                                browserControl1.LoadDocument("");

                                if (PlanDataTables.Count > 0)
                                {
                                    DataTable planTable = (DataTable)PlanDataTables[0];
                                    if (planTable != null && planTable.Columns.Count > 0)
                                    {
                                        string QueryPlanTextHTML = (string)planTable.Rows[0][0];

                                        browserControl1.LoadDocument(QueryPlanTextHTML);
                                    }
                                }
                            }
                            else
                            {
                                // Other providers get a read-only grid with no sorting, grouping,
                                // filtering or navigator. The shared popup's items are added to
                                // the grid's own menu.
                                ToadGridControl _grid = new ToadGridControl();
                                _grid.Editable = false;
                                _grid.ColumnAutoWidth = false;
                                _grid.AutoScroll = true;
                                _grid.AllowGroup = SettingOverride.False;
                                _grid.AllowSort = SettingOverride.False;
                                _grid.AllowFilter = SettingOverride.False;
                                _grid.ShowNavigatorPanel = SettingOverride.False;
                                foreach (BarItemLink link in popupMenu1.ItemLinks)
                                {
                                    _grid.PopupMenu.AddItem(link.Item);
                                }

                                DebugLogging.Debug("EXPLAINPLAN", "Add control to panel");
                                splitInCont.Panel2.Controls.Add(_grid);
                                _grid.Dock = DockStyle.Fill;

                                DataTable dt = null;
                                // Tab i binds table i-1 when it exists. A missing table, or one
                                // with no columns, leaves the grid unbound.
                                if (PlanDataTables.Count >= i)
                                {
                                    dt = ((DataTable)PlanDataTables[i - 1]);
                                }
                                if (dt != null)
                                {
                                    if (dt.Columns.Count > 0)
                                    {
                                        _grid.DataSource = null;
                                        _grid.DataSource = dt;
                                    }
                                }
                            }

                            // Applied per tab because each tab is selected while it is built; the
                            // menus end up set by the last tab's provider type.
                            if (Global.CurrentConnection != null)
                            {
                                if (currconnection != null)
                                    DisableMySQLEnableSQLServer(currconnection.Type);
                            }
                            DebugLogging.Debug("EXPLAINPLAN", "Set display type");
                            SetDisplaytype();

                            DebugLogging.Debug("EXPLAINPLAN", "Highlight rows");
                            if (ctrl != null)
                                ctrl.HighlightNumeration(1);
                           }

                        }
                    // The first tab is shown once all tabs are built.
                    explaintabControl.SelectedIndex = 0;
                    DebugLogging.Debug("EXPLAINPLAN", "resume layout");
                    ResumeLayout();
                    SendMessage(Handle, WM_SETREDRAW, TRUE, 0);
                    Invalidate(true);
                    DebugLogging.Debug("EXPLAINPLAN", "Done with explain plan");
                }
            }
            catch (COMException e)
            {
                // Layout and redraw are restored before reporting, so the control does not stay
                // frozen after a failure.
                ResumeLayout();
                SendMessage(Handle, WM_SETREDRAW, TRUE, 0);
                Invalidate(true);
                NotificationManager.Exception(this, e);
            }
            catch (Exception e)
            {
                // Any other failure restores layout and redraw the same way and is reported
                // through NotificationManager.
                ResumeLayout();
                SendMessage(Handle, WM_SETREDRAW, TRUE, 0);
                Invalidate(true);
                NotificationManager.Exception(this, e);
            }
        }

        /// <summary>
        /// Each cost becomes its share of the batch total as a percentage string. For example, 30
        /// and 10 total 40, giving 75.00% and 25.00%.
        /// </summary>
        private void calculateCostRelativeToTheBatch()
        {
            planRelativeCost.Clear();
            double c = 0;
            double p = 0;
            string f;

            try
            {
                foreach (double i in planCost)
                {
                    c += i;
                }

                foreach (double i in planCost)
                {
                    p = (i / c);
                    // When every cost is 0, each division is 0/0, which yields NaN, so each plan
                    // shows 0%.
                    if (double.IsNaN(p))
                    {
                        p = 0;
                    }

                    p *= 100;
                    f = string.Format("{0:N}%", p);
                    planRelativeCost.Add(f);
                }
            }
            catch
            {
                // A cost that is not a boxed double makes the foreach cast throw; the list then
                // ends with a single 0% entry.
                planRelativeCost.Add("0%");
            }
        }
        #endregion

        #region IEditControl implementation

        /// <summary>
        /// The control supports none of the edit commands; only CanClose and CanPrint can be true.
        /// </summary>
        public bool CanCut
        {
            get { return false; }
        }

        public bool CanCopy
        {
            get { return false; }
        }

        public bool CanPaste
        {
            get { return false; }
        }

        public bool CanDelete
        {
            get { return false; }
        }

        public bool CanSaveFile
        {
            get { return false; }
        }

        public bool CanSaveFileAs
        {
            get { return false; }
        }

        public bool CanClose
        {
            get { return true; }
        }

        public bool CanUndo
        {
            get { return false; }
        }

        public bool CanRedo
        {
            get { return false; }
        }

        public bool CanFind
        {
            get { return false; }
        }

        public bool CanReplace
        {
            get { return false; }
        }

        public bool CanRefresh
        {
            get { return false; }
        }

        public bool CanSelectAll
        {
            get { return false; }
        }

        /// <summary>
        /// Printing is offered only when the selected tab has a visible viewer.
        /// </summary>
        public bool CanPrint
        {
            get
            {
                return (ExplainViewer != null && ExplainViewer.Visible == true);
            }
        }

        public bool CanRename
        {
            get { return false; }
        }

        public bool IsModified
        {
            get { return false; }
        }

        public bool Passthrough
        {
            get { return false; }
        }

        public string FilterForSave
        {
            get { return null; }
        }

        public string FileName
        {
            get { return null; }
        }
        public void UpdateStatus()
        {
        }

        #endregion

        #region PlugIn implementation

        public void DoCut()
        {
        }

        public void DoCopy()
        {
        }

        public void DoPaste()
        {
        }

        public void DoDelete()
        {
        }

        public void DoRename()
        {
        }

        public void DoFileOpen(string file)
        {
        }

        public void DoFileSave(string file)
        {
        }

        public void DoFileSaveAs(string file)
        {
        }

        public void DoUndo()
        {
        }

        public void DoRedo()
        {
        }

        public void DoFind()
        {
        }

        public void DoFindNext()
        {
        }

        public void DoReplace()
        {
        }

        public void DoRefresh()
        {
        }

        public void DoSelectAll()
        {
        }

        /// <summary>
        /// A visible grid prints nothing and a visible browser prints itself. Otherwise the
        /// viewer's rows are rendered by BuildPrintDocument and printed either through the print
        /// dialog or straight away.
        /// </summary>
        public void DoPrint(bool prompt)
        {
            if (ExplainPlanDataGrid.Visible)
            {
                return;
            }
            if(browserControl1.Visible)
            {
                browserControl1.DoPrint(true) ;
                return;
            }
            if (prompt)
            {
                PrintServices.InvokePrintDialog(BuildPrintDocument());
            }
            else
            {
                PrintDocument doc = BuildPrintDocument();
                PrintServices.InitializePrintDocument(doc);
                doc.Print();
            }
        }

        /// <summary>
        /// Same choice as DoPrint: nothing for a visible grid, the browser's own preview, or a
        /// preview of the rendered viewer rows.
        /// </summary>
        public void DoPrintPreview()
        {
            if (ExplainPlanDataGrid.Visible)
            {
                return;
            }
            if (browserControl1.Visible)
            {
                browserControl1.DoPrintPreview();
                return;
            }
            PrintServices.InvokePrintPreviewDialog(BuildPrintDocument());
        }

		/// <summary>
		/// Method to access the document to print
		/// </summary>
		/// <returns>A document to print</returns>
		public PrintDocument GetPrintDocument()
		{
            return null;
		}

        /// <summary>
        /// Handlers are accepted and discarded, so subscribers never receive this event.
        /// </summary>
        public event EventHandler StatusChanged
        {
            add { }
            remove { }
        }

        #endregion

		private void tabPage1_Click_1(object sender, EventArgs e)
		{

		}

		private void explaintabControl_TabIndexChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Wired to the Explain menu item. The connection comes from the active document; for a
		/// query builder with none, it comes from the last command result, then from the global
		/// connection.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
			Connection conn = null;	
			DocumentForm doc = Global.MainForm.ActiveDocument;
			if (doc != null)
			{
				conn = (Connection)doc.Connection;
			}
			if (conn == null && doc is QueryBuilder.QueryBuilder)
			{
				QueryBuilder.QueryBuilder qb = doc as QueryBuilder.QueryBuilder;
				if (qb.ScriptResultsControl.CommandResult != null)
				{
					conn = (Connection)qb.ScriptResultsControl.CommandResult.Connection;
				}
				if (conn == null)
				{
					conn = Global.CurrentConnection;
				}				
			}
			// Explains without refresh, so plans already held are redrawn rather than
			// re-explained.
			this.Explain(conn);
		}

        /// <summary>
        /// Shows plans the connection already collected. Each PlanDataList entry adds a plan,
        /// statement, table and cost, and because PlanXml is then non-empty the fill only draws
        /// them.
        /// </summary>
        internal void ViewActualExecutionPlans(Connection connection)
        {
            BackgroundProcess explain = new BackgroundProcess(this);
            lock (explain)
            {
                try
                {
                    ClearLists();
                    foreach (ActualPlanData data in connection.PlanDataList)
                    {
                        PlanXml.Add(data.PlanXml);
                        sqlStatements.Add(data.SqlStmt);
                        PlanDataTables.Add(data.Plan);
                        planCost.Add(data.Cost);
                    }
                    if (Global.InvokeRequired)
                        Global.Invoke(new FillExplainViewerDelegate(FillExplainViewer));
                    else
                        FillExplainViewer();
                }
                catch (COMException err)
                {
                    NotificationManager.Exception(this, err);
                }

                catch (Exception err)
                {
                    NotificationManager.Exception(this, err);
                }
                finally
                {
                    // Emptied even when filling fails, so the same plans are not shown twice.
                    connection.PlanDataList.Clear();
                    explain.Dispose();
                }
            }
        }

        /// <summary>
        /// Stores the check state as the shared setting; SetDisplaytype copies the setting back to
        /// the check on the next fill.
        /// </summary>
        private void mnPromptForBinds_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditorSettings.Instance.CheckforBindValuesBeforeExplainPlan = mnPromptForBinds.Checked;
        }

        #region IHasConnection implementation
        /// <summary>
        /// Null until an explain call or the loading of a plan file sets currconnection.
        /// </summary>
        IConnection IHasConnection.Connection
        {
            get { return currconnection; }
        }
        #endregion
    }
}
