/*
 * Builds a set of related tables and shows it in a master-detail grid, next to a definition pane
 * that is either a relation diagram or, in table browser mode, a SQL script editor. StartBrowsing
 * produces the set, either from the diagram's CreateRelationSet or by running the editor script,
 * usually on a worker thread. It then hands the set to StartBrowsingEnd on the UI thread, where
 * AssignDataset binds the root table and builds one GridView and adapter per child relation.
 * Detail rows are fetched per parent row when a master row expands, or for every row by
 * ReadAllData and PopulateOfflineDataset. The backgroundProcess and backgroundBusy fields mark a
 * running job, and CheckBackground makes most entry points throw while they are set. Sets are
 * saved and reopened as XML with an embedded schema.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using DevExpress.XtraGrid.Columns;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using Quest.Toad.Db;
using PresentationServices = Quest.Toad.Printing.PrintServices;
using QuestFastData = Quest.FastData;

namespace Quest.Toad.MasterDetail
{
    /// <summary>
    /// A document window that is also a background task: the IBackgroundTask members report
    /// progress and take cancellation for the fetch jobs started by StartBrowsing and
    /// InternalReadAllData, and SettingsChanged reapplies grid settings to every view level.
    /// </summary>
    public sealed class MasterDetailForm : DocumentForm, ITrlReceiver, ToadGridControl.ILoadData, Processing.IBackgroundTask, IDocumentParameters, Notification.ISettingsEventSink
    {
        /// <summary>
        /// Lets the worker thread run relationDefinitionControl.CreateRelationSet on the UI thread
        /// through Global.Invoke and get the new set back.
        /// </summary>
        delegate QuestFastData.FastSet CreateSetDelegate();

        /// <summary>
        /// Lets IsDefinitionModified call itself again through Global.Invoke when it is reached
        /// from a non-UI thread.
        /// </summary>
        delegate bool IsDefinitionModifiedHandler();

        private RelationDefinitionControl relationDefinitionControl;
        /// <summary>
        /// Maps a relation name to the ToadDataAdapter of that relation's child table. CreateViews
        /// fills it and AssignDataset clears it first; gridControl_CustomPostChanges looks adapters
        /// up here to write child-table edits. An entry can hold null when CreateAdapter found no
        /// SQL for the table.
        /// </summary>
        private Hashtable viewAdapter = new Hashtable();      
        private ToadGridControl gridControl;
        /// <summary>
        /// Holds the set's "Report" extended property. StartBrowsing copies it onto each
        /// regenerated set, and DesignReport closes the form after design when it is non-null and
        /// not an empty string.
        /// </summary>
        private object report;
        /// <summary>
        /// The current set. It may be bound to the grid or only waiting to be bound, which
        /// regenerated signals.
        /// </summary>
        private FastSet toadset;
        private EditorControl editor;
        /// <summary>
        /// True when toadset holds a set that has not yet been bound to the grid because the form
        /// was hidden or had no parent. MasterDetailForm_VisibleChanged binds it later, and
        /// AssignDataset resets the flag.
        /// </summary>
        private bool regenerated;
        private Processing.BackgroundProcess backgroundProcess;
        private Processing.Busy backgroundBusy;
        /// <summary>
        /// Tells which background job is running: true for the InternalReadAllData job, false for
        /// the StartBrowsing job. Each completion path only disposes backgroundBusy and
        /// backgroundProcess for its own kind of job.
        /// </summary>
        private bool backgroundReadAll;
        /// <summary>
        /// The root table currently bound to the grid. Its FastSet supplies the relations used when
        /// posting, rejecting and unhooking child-table changes.
        /// </summary>
        private FastTable selectedTable;
        /// <summary>
        /// Written by Cancel from the progress UI and read by the worker loops in StartBrowsing and
        /// PopulateOfflineDataset, hence volatile.
        /// </summary>
        volatile bool cancel;
        /// <summary>
        /// Created lazily by PredefinedParamerters. It is passed to Global.StatementParameters when
        /// building adapters, and its values go to the script engine in table browser mode.
        /// </summary>
        private PredefinedParameterCollection predefinedParameters;
        /// <summary>
        /// True when the set carries a "Diagram" extended property; in table browser mode the
        /// editor script is executed only when this is false.
        /// </summary>
        private bool isDiagram;
        /// <summary>
        /// When true, StartBrowsing stores its exception in error instead of showing a
        /// notification.
        /// </summary>
        private bool isForAutomation;
        private Exception error;

        private System.ComponentModel.IContainer components;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ActiproSoftware.UIStudio.Dock.ToolWindow definitionToolWindow;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer dockContainerContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.ToolWindow propertyToolWindow;
        private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;

        /// <summary>
        /// The setup order matters: InitializeComponent must create gridControl, editor and
        /// dockManager before they are configured here, and the table-browser decision needs the
        /// editor and relation control to exist.
        /// </summary>
        public MasterDetailForm()
        {
            InitializeComponent();

            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.MasterDetail;

            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).Name = "MasterView";
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).OptionsDetail.ShowDetailTabs = true;
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).OptionsDetail.EnableDetailToolTip = true;
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).OptionsDetail.AllowExpandEmptyDetails = true;
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).MasterRowExpanded += view_MasterRowExpanded;
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.GridView).MasterRowExpanding += view_MasterRowExpanding;
            // Posting and rejecting in the grid also act on the child tables of every relation,
            // through the per-relation adapters in viewAdapter.
            gridControl.CustomPostChanges += gridControl_CustomPostChanges;
            gridControl.CustomRejectChanges += gridControl_CustomRejectChanges;
            // The grid's own read-all is replaced by ReadAllData, which also fetches detail rows;
            // setting Cancel stops the default behaviour.
            gridControl.ReadAllRows += this.gridControl_ReadAllRows;
            gridControl.AllowSendToVisualization = false;
            gridControl.isPublishingMenuItemVisible = false;

            dockManager.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;

            // Subscribing before copying Connection keeps the editor's connection in step with
            // later changes, which MasterDetailForm_ConnectionChanged forwards.
            ConnectionChanged += MasterDetailForm_ConnectionChanged;
            editor.Connection = Connection;

            VisibleChanged += MasterDetailForm_VisibleChanged;


            SupportsFiles = true;
            // Files are filtered as XSD, which matches DoFileSave writing XML with an inline
            // schema.
            FilterForSave = Global.GetString(typeof (MasterDetailForm), "XML Schema Definition (*.xsd)|*.xsd");
            // Without a registered "MasterDetail.MasterDetail" action, the form starts in table
            // browser mode; otherwise it stays in diagram mode with the master-detail help topic.
            if (ActionManager.GetActionByName("MasterDetail.MasterDetail") == null)
            {
                SetAsTableBrowser();
            }
            else
            {
                helpTopicProvider.SetHelpTopic(this, "Master_Detail\\Master_Detail.htm");
            }
            Load += MasterDetailForm_Load;

            gridControl.ShowLineNumbers = GridSettings.Instance.ShowLineNumbers;

            // Restores the dock layout stored under the "MasterDetail" key;
            // MasterDetailForm_Closed writes it back only when the form is not a table browser.
            Global.LoadLayout("MasterDetail", dockManager);
            Closed += MasterDetailForm_Closed;
	        // InitializeComponent sets the relation control's Grid to null, so the property grid
	        // is attached here, after it has been created.
	        relationDefinitionControl.Grid = propertyGrid;
        }

        /// <summary>
        /// Only diagram-mode forms persist the dock layout, so a table browser's reduced layout
        /// never overwrites the shared one.
        /// </summary>
        void MasterDetailForm_Closed(object sender, EventArgs e)
        {
            if (!IsTableBrowser)
            {
                Global.SaveLayout("MasterDetail", dockManager);
            }
        }

        /// <summary>
        /// In table browser mode the property tool window is hidden; otherwise the main form is
        /// asked to show the object palette tool window, with true passed as the second argument.
        /// </summary>
        void MasterDetailForm_Load(object sender, EventArgs e)
        {
            if (IsTableBrowser)
            {
                propertyToolWindow.Visible = false;
            }
            else
            {
                Global.MainForm.GetToolWin(typeof(Toad.DatabaseBrowser.ObjectPaletteControl), true);
            }
        }

        /// <summary>
        /// Binds a set that StartBrowsingEnd or LoadData stored while the form was hidden or
        /// unparented. The root table is the first one without parent relations, as chosen by
        /// FindFirstTable.
        /// </summary>
        void MasterDetailForm_VisibleChanged(object sender, EventArgs e)
        {

            if (Visible && regenerated)
            {
                if (toadset != null)
                {
                    AssignDataset(toadset, FindFirstTable(toadset));
                }
            }
        }

        /// <summary>
        /// A null connection closes the form, unless RelationDefinitionControlOnOnEndLoad has set
        /// suspendCloseOnConnectionChanged for the duration of its own notification.
        /// </summary>
        void MasterDetailForm_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            editor.Connection = e.Connection;
            if (e.Connection == null && !suspendCloseOnConnectionChanged)
            {
                Close();
            }
        }

        /// <summary>
        /// Closing is refused while any background fetch is running, whatever the base class would
        /// allow.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                return backgroundProcess == null ? base.CanClose : false;
            }
        }

        /// <summary>
        /// Guard used at the start of operations that read or replace toadset; it throws an
        /// InformationException with a localized "busy" message when a job is running.
        /// </summary>
        private void CheckBackground()
        {
            if (backgroundProcess != null)
            {
                throw new Exceptions.InformationException(Global.GetString(typeof(MasterDetailForm), "Currently busy fetching data."));
            }
        }

        /// <summary>
        /// Runs the form's own read-all path, which refetches the set when needed and fills detail
        /// rows.
        /// </summary>
        void gridControl_ReadAllRows(object sender, CancelEventArgs e)
        {
            ReadAllData();
            e.Cancel = true;
        }

        /// <summary>
        /// Pasting is allowed when the clipboard's TRL location list has at least one entry whose
        /// parsed type passes the SupportedTypes test; a missing or wrongly typed list gives false.
        /// </summary>
        public override bool CanPaste
        {
            get
            {
                if (Global.ClipboardContainsData("x-application/toad-trl-location"))
                {
                    StringCollection trls = Clipboard.GetData("x-application/toad-trl-location") as StringCollection;

                    if (trls != null)
                    {
                        foreach (string trl in trls)
                        {
                            if (SupportedTypes.Contains(new TrlParser(trl).Type))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A single concatenated string used with string Contains and IndexOf, so a type is
        /// accepted when its text occurs anywhere inside it.
        /// </summary>
        const string SupportedTypes = "MQTABLESNAPSHOTDATASETVIEWNICKNAME";

        /// <summary>
        /// Only supported entries from the clipboard are turned into TRLs, so AddTrls's
        /// all-or-nothing type check sees an already filtered batch.
        /// </summary>
        public override void DoPaste()
        {
            if (Clipboard.ContainsData("x-application/toad-trl-location"))
            {
                StringCollection trls = Clipboard.GetData("x-application/toad-trl-location") as StringCollection;

                if (trls != null)
                {
                    TrlCollection works = new TrlCollection();
                    foreach (string trl in trls)
                    {
                        TrlParser tmpTrl = new TrlParser(trl);
                        if (SupportedTypes.Contains(tmpTrl.Type))
                        {
                            works.Add(TrlScheme.CreateTrl(trl));
                        }
                    }

                    AddTrls(works.ToArray());
                }
            }
        }

        private bool IsTableBrowser
        {
            get
            {
                return isTableBrowser;
            }
        }

        /// <summary>
        /// Turns the form into a SQL table browser: the editor gets the stored SQL of each table,
        /// each ending in ";\n\n", and an editor loaded this way is not marked modified. With no set
        /// yet, the editor is left empty.
        /// </summary>
        private void SetAsTableBrowser()
        {
            // Switches the definition pane from the relation diagram to the SQL editor and removes
            // the property window, which only serves the diagram.
            editor.Show();
            relationDefinitionControl.Hide();
            propertyToolWindow.Close();

            isTableBrowser = true;

            StringBuilder buffer = new StringBuilder();
            // The null check guards only the foreach. Per table, "SQL" wins over "AdapterSQL", and
            // tables with neither key add nothing to the script.
            if (toadset != null)
            foreach (FastTable table in toadset.Tables)
            {
                if (table.ExtendedProperties.Contains("SQL"))
                {
                    buffer.Append(table.ExtendedProperties["SQL"]);
                    buffer.Append(";\n\n");
                }
                else if (table.ExtendedProperties.Contains("AdapterSQL"))
                {
                    buffer.Append(table.ExtendedProperties["AdapterSQL"]);
                    buffer.Append(";\n\n");
                }
            }

            editor.LoadString(buffer.ToString());
            // In this mode IsDefinitionModified reads editor.IsModified, so freshly generated text
            // must not count as an unsaved definition change.
            editor.IsModified = false;
            editor.Show();

            Caption = Global.GetString(typeof(MasterDetailForm), "Table Browser");
            helpTopicProvider.SetHelpTopic(this, "Table_Browser.htm");
            {
                // The form takes the table browser action's Guid.
                ActionEntry entry = ActionManager.GetActionByName("MasterDetail.TableBrowser");
                Guid = entry.Guid;
				// Card view and pivot grid are enabled only here; InitializeComponent turns both
				// off for diagram mode.
				gridControl.AllowCardView = true; // card view allows only for Grid view, so better switch it on by default 
                gridControl.AllowOpenInPivotGrid = true;

            // The current-document notification is raised only when this form is the active
            // document.
            if (this == Global.MainForm.ActiveDocument)
				Notification.NotificationManager.CurrentDocumentChanged(this, this, this);
            }

        }

        /// <summary>
        /// Writes pending edits of each relation's child table through the adapter stored for that
        /// relation, then accepts them. Update must run before AcceptChanges, because accepting
        /// first would clear the row states that tell the adapter what to send. Relations without
        /// an adapter, or whose child table has no changes, are skipped.
        /// </summary>
        private void gridControl_CustomPostChanges(object sender, ToadGridControl.CustomPostChangesEventArgs args)
        {
            FastTable ft = selectedTable;
            if (ft != null)
            {
                FastSet d = ft.FastSet;
                if (d != null)
                {
                    foreach (FastRelation relation in d.Relations)
                    {
                        ToadDataAdapter dataAdapter = viewAdapter[relation.Name] as ToadDataAdapter;
                        {
                            if(dataAdapter != null && relation.ChildTable.HasChanges)
                            {
                                dataAdapter.Update((IFastTable)relation.ChildTable);
                                relation.ChildTable.AcceptChanges();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Discards pending edits in the child table of every relation in the bound set.
        /// </summary>
        private void gridControl_CustomRejectChanges(object sender, ToadGridControl.CustomPostChangesEventArgs args)
        {
            FastTable ft = selectedTable;
            if (ft != null)
            {
                FastSet d = ft.FastSet;
                foreach (FastRelation relation in d.Relations)
                {
                    relation.ChildTable.RejectChanges();
                }
            }
        }

        /// <summary>
        /// Returns null while a background job runs, so callers never receive a set that is being
        /// replaced or filled.
        /// </summary>
        public FastSet FastSet
        {
            get
            {
                if (backgroundProcess == null)
                {
                    return toadset;
                }
                return null;
            }
        }

        /// <summary>
        /// The setter binds a table only when it belongs to toadset and is not already the grid's
        /// data source; any other value is ignored. It throws while a background job is running.
        /// </summary>
        internal FastTable CurrentTable
        {
            get
            {
                return selectedTable;
            }
            set
            {
                CheckBackground();

                if (toadset != null && gridControl.DataSource != value)
                {
                    foreach (FastTable table in toadset.Tables)
                    {
                        if (table == value)
                        {
                            AssignDataset(toadset, value);
                            break;
                        }
                    }
                }
            }
        }

        internal ToadGridControl GridControl
        {
            get
            {
                return gridControl;
            }
        }

        /// <summary>
        /// Pending changes are rejected and RowChanged is unhooked from every child table before
        /// the set is disposed, so those tables stop calling back into this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (toadset != null)
                {
                    toadset.RejectChanges();

                    FastTable ft = selectedTable;
                    if (ft != null)
                    {
                        FastSet d = ft.FastSet;
                        foreach (FastRelation relation in d.Relations)
                        {
                            relation.ChildTable.ListChanged -= RowChanged;
                        }
                    }

                    toadset.Dispose();
                    toadset = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The definition tool window hosts both the SQL editor and the
        /// relation control, and only one of them is shown at a time. The property tool window
        /// holds the property grid, both windows sit in one dock container, and the master grid
        /// fills the rest of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterDetailForm));
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            this.relationDefinitionControl = new RelationDefinitionControl();
            this.gridControl = new ToadGridControl();
            this.editor = new EditorControl();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.definitionToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertyToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.dockContainerContainer1 = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.definitionToolWindow.SuspendLayout();
            this.propertyToolWindow.SuspendLayout();
            this.toolWindowContainer1.SuspendLayout();
            this.toolWindowContainer2.SuspendLayout();
            this.dockContainerContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // relationDefinitionControl
            // 
            this.relationDefinitionControl.Connection = null;
            resources.ApplyResources(this.relationDefinitionControl, "relationDefinitionControl");
            this.relationDefinitionControl.Grid = null;
            this.helpTopicProvider.SetHelpFile(this.relationDefinitionControl, "");
            this.helpTopicProvider.SetHelpTopic(this.relationDefinitionControl, "");
            this.relationDefinitionControl.IsModified = false;
            this.relationDefinitionControl.Name = "relationDefinitionControl";
            this.relationDefinitionControl.OnEndLoad += new System.EventHandler(this.RelationDefinitionControlOnOnEndLoad);
            // 
            // gridControl
            // 
            this.gridControl.AllowCardView = false;
            this.gridControl.AllowCompare = false;
            this.gridControl.AllowDeleteRow = true;
            this.gridControl.AllowFilter = SettingOverride.UserDefined;
            this.gridControl.AllowFooter = SettingOverride.UserDefined;
            this.gridControl.AllowGridView = true;
            this.gridControl.AllowGroup = SettingOverride.UserDefined;
            this.gridControl.AllowInsertRow = true;
            this.gridControl.AllowOpenAsChart = true;
            this.gridControl.AllowOpenInPivotGrid = false;
            this.gridControl.AllowOpenInReportDesigner = true;
            this.gridControl.AllowOpenInTableBrowser = false;
            this.gridControl.AllowPreview = false;
            this.gridControl.AllowSaveToXSD = false;
            this.gridControl.AllowSort = SettingOverride.UserDefined;
            this.gridControl.AutoBestFit = SettingOverride.UserDefined;
            this.gridControl.AutoPopulateColumns = true;
            this.gridControl.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.gridControl.ColumnAutoWidth = false;
            this.gridControl.ColumnHints = false;
            this.gridControl.CommitButtonBatchPanel = SettingOverride.False;
            this.gridControl.Connection = null;
            this.gridControl.DataSource = null;
            this.gridControl.DisposeOldSource = false;
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.Editable = true;
            this.gridControl.ForceReadAll = false;
            this.gridControl.ForceSingleClickEditing = false;
            this.helpTopicProvider.SetHelpFile(this.gridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.gridControl, "");
            this.gridControl.Name = "gridControl";
            this.gridControl.ShowBatchPanel = SettingOverride.False;
            this.gridControl.ShowContextMenu = true;
            this.gridControl.ShowLineNumbers = false;
            this.gridControl.ShowNavigatorPanel = SettingOverride.UserDefined;
            this.gridControl.ShowNavigatorPanelEditButtons = true;
            this.gridControl.ShowNotNullIndicator = false;
            this.gridControl.ShowPreview = false;
            this.gridControl.ShowRowState = false;
            this.gridControl.UseEmbeddedNavigator = true;
            // 
            // editor
            // 
            this.editor.AllowBreakpoints = false;
            this.editor.AllowDrop = true;
            resources.ApplyResources(this.editor, "editor");
            this.editor.EditorForm = null;
            this.editor.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editor, "");
            this.helpTopicProvider.SetHelpTopic(this.editor, "");
            this.editor.Name = "editor";
            this.editor.ReadOnly = false;
            // 
            // dockManager
            // 
            this.dockManager.AutoHideHideSteps = 4;
            this.dockManager.AutoHideShowSteps = 4;
            this.dockManager.DockHintStyle = (ActiproSoftware.UIStudio.Dock.DockHintStyle)2;
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(193, 224, 255);
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(193, 224, 255), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(193, 224, 255);
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(163, 209, 255);
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(163, 209, 255), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(163, 209, 255);
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
            this.globalImageListManager.SetGlobalImages(this.dockManager, (string[])null);
            this.dockManager.HostContainerControl = this;
            this.dockManager.KeyboardNavigationEnabled = false;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(193, 224, 255);
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(193, 224, 255), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(193, 224, 255);
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(163, 209, 255);
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(163, 209, 255), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(163, 209, 255);
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(193, 224, 255);
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(193, 224, 255), 0.5F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(193, 224, 255);
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(163, 209, 255);
            multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(163, 209, 255), 0.5F)};
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(163, 209, 255);
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            // 
            // definitionToolWindow
            // 
            this.definitionToolWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.definitionToolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.definitionToolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.definitionToolWindow.Controls.Add(this.editor);
            this.definitionToolWindow.Controls.Add(this.relationDefinitionControl);
            resources.ApplyResources(this.definitionToolWindow, "definitionToolWindow");
            this.definitionToolWindow.DockedSize = new System.Drawing.Size(314, 324);
            this.definitionToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.definitionToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.definitionToolWindow, "");
            this.definitionToolWindow.Key = "Definition";
            this.definitionToolWindow.Name = "definitionToolWindow";
            // 
            // propertyToolWindow
            // 
            this.propertyToolWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.propertyToolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.propertyToolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.propertyToolWindow.Controls.Add(this.propertyGrid);
            resources.ApplyResources(this.propertyToolWindow, "propertyToolWindow");
            this.propertyToolWindow.DockedSize = new System.Drawing.Size(200, 324);
            this.propertyToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.propertyToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyToolWindow, "");
            this.propertyToolWindow.Key = "Properties";
            this.propertyToolWindow.Name = "propertyToolWindow";
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.definitionToolWindow);
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer1, "");
            resources.ApplyResources(this.toolWindowContainer1, "toolWindowContainer1");
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.propertyToolWindow);
            this.toolWindowContainer2.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, "");
            resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            // 
            // dockContainerContainer1
            // 
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer1);
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer2);
            resources.ApplyResources(this.dockContainerContainer1, "dockContainerContainer1");
            this.dockContainerContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.dockContainerContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.dockContainerContainer1, "");
            this.dockContainerContainer1.Name = "dockContainerContainer1";
            this.dockContainerContainer1.SelectedToolWindow = null;
            // 
            // MasterDetailForm
            // 
            this.CanSaveFile = true;
            this.CanSaveFileAs = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.dockContainerContainer1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "MasterDetailForm";
            this.SupportsFiles = true;
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.definitionToolWindow.ResumeLayout(false);
            this.propertyToolWindow.ResumeLayout(false);
            this.toolWindowContainer1.ResumeLayout(false);
            this.toolWindowContainer2.ResumeLayout(false);
            this.dockContainerContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Re-announces the connection derived from the diagram once the definition control
        /// finishes loading. The finally block clears the suppression flag even if a handler
        /// throws.
        /// </summary>
        private void RelationDefinitionControlOnOnEndLoad(object sender, EventArgs eventArgs)
        {
            try
            {
                suspendCloseOnConnectionChanged = true; //in some situation we could not found connection. This make form closing undesapear :-)
                RaiseConnectionChanged(this.Connection);
            }
            finally
            {
                suspendCloseOnConnectionChanged = false;
            }
        }

        /// <summary>
        /// Printing is enabled only once a set exists; saving is always enabled.
        /// </summary>
        public override void UpdateStatus()
        {
            // always allow all of them
            CanSaveFile = CanSaveFileAs = true;
            CanPrint = (toadset != null);
        }


        /// <summary>
        /// Loads a file written by DoFileSave. The XSD loader is tried first, and a plain
        /// DataSet.ReadXml is the fallback when it returns null. Afterwards the set is treated as
        /// just loaded, so the next read-all queries the database again.
        /// </summary>
        public override void DoFileOpen(string file)
        {
            CheckBackground();

            DataSet ds = ImportExport.Xsd.XsdDataSetLoader.LoadXsdFile(file);
            if (ds == null)
            {
                ds = new DataSet();
                ds.ReadXml(file);
            }

            // With no connection yet, each table's "TRL" property is resolved in turn, so the last
            // resolvable table decides the connection. The first unresolvable one aborts the whole
            // open and disposes the loaded DataSet.
            if (Connection == null)
            {
                foreach (DataTable table in ds.Tables)
                {
                    if (table.ExtendedProperties.ContainsKey("TRL"))
                    {
                        Quest.Toad.Db.Connection con = TrlScheme.ResolveConnection((string)table.ExtendedProperties["TRL"], true);
                        if (con == null)
                        {
                            Gui.Confirmations.ConfirmationForm.Show(Global.GetString(typeof(MasterDetailForm), "No connection found for opening the master detail."));
                            ds.Dispose();
                            return;
                        }
                        Connection = con;
                    }
                }
            }

            // The FastSet is built from the DataSet before the DataSet is disposed.
            toadset = new FastSet(ds);

            ds.Dispose();

            isDiagram = toadset.ExtendedProperties.Contains("Diagram");

            report = toadset.ExtendedProperties["Report"];

            // InternalReadAllData sees "JustLoaded" and regenerates the set through StartBrowsing
            // instead of relying on the rows stored in the file.
            toadset.ExtendedProperties["JustLoaded"] = true;

            LoadData(toadset);

            FileName = file;
            IsModified = false;
        }

        /// <summary>
        /// Returns the first table with no parent relations, which becomes the grid's master level.
        /// For example, with Orders as a child of Customers, Customers is returned wherever it sits
        /// in the table list. A set with no tables, or where every table has a parent, throws an
        /// InformationException.
        /// </summary>
        private FastTable FindFirstTable(FastSet dataset)
        {
            foreach (FastTable dataTable in dataset.Tables)
            {
                if (dataTable.ParentRelations.Count == 0)
                {
                    return dataTable;
                }
            }
            throw new Exceptions.InformationException(Global.GetString(typeof(MasterDetailForm), "No tables defined"));
        }

        /// <summary>
        /// Prepares the set that DoFileSave writes, and returns null when the user cancels either
        /// prompt. Table browsers always include data; otherwise the user chooses. If the
        /// definition changed and a regeneration is requested, the data is refetched when data is
        /// included. When data is excluded, a new empty relation set is taken from the diagram
        /// instead. The result is the live toadset when data is included, or a Clone of it when
        /// not, unless a regenerated set was built.
        /// </summary>
        public FastSet GetFastSetToSave()
        {
            CheckBackground();
            bool includeData = true;

            if (this.IsTableBrowser == false)
            {
                DialogResult result = Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.MasterDetailIncludeData, ConfirmationButtons.YesNoCancel,
                    Global.GetString(typeof(MasterDetailForm), "Include data"),
                    Global.GetString(typeof(MasterDetailForm), "Would you like to include a static copy of the data in the file?") + "\n" +
                    Global.GetString(typeof(MasterDetailForm), "(use discretion with large tables)"));

                switch (result)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        includeData = false;
                        break;
                    case DialogResult.Cancel:
                        return null;
                }
            }

            FastSet definitionChangedSet = null;
            if (this.IsDefinitionModified())
            {
                switch (Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.MasterDetailRegenerateData, ConfirmationButtons.YesNoCancel,
                    Global.GetString(typeof(MasterDetailForm), "Update dataset"),
                    Global.GetString(typeof(MasterDetailForm), "Definition has changed, do you want to regenerate the dataset before saving?")))
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        if (includeData)
                        {
                            // Forced, so InternalReadAllData runs on this thread without row
                            // limits and the refreshed set is in place before saving continues.
                            this.ReadAllData(true);
                        }
                        else
                        {
                            definitionChangedSet = relationDefinitionControl.CreateRelationSet();
                        }
                        break;

                    case DialogResult.Cancel:
                        return null;
                }
            }

            if (includeData)
            {
                if (this.toadset != null)
                {
                    // "ReadAll" is set by InternalReadAllData after all detail rows were fetched,
                    // so a complete set is not fetched again.
                    if (!this.toadset.ExtendedProperties.Contains("ReadAll"))
                    {
                        this.ReadAllData(true);
                    }
                }
            }
            if(definitionChangedSet == null)
            {
                if(includeData)
                {
                    definitionChangedSet = toadset;
                } 
                else if (toadset != null)
                {
                    definitionChangedSet = (FastSet)toadset.Clone();
                }
            }
            else if(this.toadset == null)
            {
                // With no set yet, the set regenerated from the diagram becomes the form's set as
                // well.
                this.toadset = definitionChangedSet;
            }
            return definitionChangedSet;
        }

        /// <summary>
        /// Saving strips live adapters, SQL text and parameter arrays from every table. When data
        /// is included, updatedToadset is the live toadset, so these keys are removed from the
        /// displayed set as well.
        /// </summary>
        public override void DoFileSave(string file)
        {
            FastSet updatedToadset = GetFastSetToSave();
            if (updatedToadset == null)
            {
                return;
            }

            foreach (FastTable table in updatedToadset.Tables)
            {
                table.ExtendedProperties.Remove("Adapter");
                table.ExtendedProperties.Remove("SQL");
                table.ExtendedProperties.Remove("Parameters");
            }

            // The marker is removed from toadset itself, so a later save with data fetches all
            // rows again.
            if(toadset.ExtendedProperties.Contains("ReadAll"))
            {
                toadset.ExtendedProperties.Remove("ReadAll");
            }

            try
            {
                // The FastSet is converted to a DataSet and written with its schema, which is the
                // form DoFileOpen reads back.
                ToadGridControl.ConvertToDataSet(updatedToadset, null).WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred, since it is shown as the detail of
                // the serialization error.
                string description = ex.Message;
                if (ex.InnerException != null)
                {
                    description = ex.InnerException.Message;
                }
                Gui.Confirmations.ConfirmationForm.Show(
                    Gui.Confirmations.Confirmations.Generic,
                    ConfirmationButtons.OK,
                    System.Drawing.SystemIcons.Error,
                    Global.ApplicationTitle,
                    Global.GetString(typeof(ToadGridControl), "Error serializing data. To save this file, choose to save file without data."),
                    null,
                    description);
                return;
            }

            FileName = file;
            IsModified = false;
            // After a successful save the file is registered with the project manager under the
            // "Auto Save Diagrams" group.
            Gui.DocumentGroup.DocumentGroupMonitor.AddFileToProjectManager(file, Global.GetString(typeof (MasterDetailForm), "Auto Save Diagrams"));
        }

        public override void DoFileSaveAs(string file)
        {
            DoFileSave(file);
        }

        /// <summary>
        /// A table browser uses the connection set on the base document. In diagram mode the
        /// connection is the one shared by every included object, and null when there are none or
        /// when they differ. The for statement runs at most once because of the final break. For
        /// example, objects on connections A, A, B give null, while A, A gives A.
        /// </summary>
        public override IConnection Connection
        {
            get
            {
                if (IsTableBrowser)
                {
                    return base.Connection;
                }

                IConnection connection = null;

                for (TrlCollection includedObjects = relationDefinitionControl.IncludedObjects;
                    includedObjects.Count > 0;)
                {
                    connection = includedObjects[0].Connection;

                    foreach (ITrl trl in includedObjects)
                    {
                        if (connection != trl.Connection)
                        {
                            connection = null;
                            break;
                        }
                    }
                    break;
                }

                return connection;
            }

            set
            {
                base.Connection = value;
            }
        }

        /// <summary>
        /// Only a table browser accepts a connection switch, since a diagram takes its connection
        /// from its included objects.
        /// </summary>
        public override bool CanHandle(IConnection connection)
        {
            return IsTableBrowser;
        }

        
        /// <summary>
        /// Prints the grid control directly; the prompt flag is not used, and print preview goes
        /// through the same call.
        /// </summary>
        public override void DoPrint(bool prompt)
        {
            PresentationServices.PrintDevExPrintable(gridControl.GridControl);
        }

        public override void DoPrintPreview()
        {
            DoPrint(true);
        }

        /// <summary>
        /// Returns null because printing is done in DoPrint rather than through a PrintDocument.
        /// </summary>
        public override PrintDocument GetPrintDocument()
        {
            return null;
        }

         /// <summary>
         /// When called from a worker thread, it re-enters itself on the UI thread through
         /// Global.Invoke and returns that result. The flag comes from whichever definition pane
         /// the current mode uses.
         /// </summary>
         private bool IsDefinitionModified()
        {
            if (Global.InvokeRequired)
            {
                return (bool)Global.Invoke(new IsDefinitionModifiedHandler(IsDefinitionModified));
            }
            if (this.IsTableBrowser)
            {
                return this.editor.IsModified;
            }
            else
            {
                return this.relationDefinitionControl.IsModified;
            }
        }
       
        /// <summary>
        /// A document counts as modified when the base flag or the active definition pane is
        /// modified; the setter pushes the value to that pane as well.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                return base.IsModified || IsDefinitionModified();
            }

            set
            {
                base.IsModified = value;
                if(this.IsTableBrowser == false)
                {
                    this.relationDefinitionControl.IsModified = value;
                }
                else
                {
                    this.editor.IsModified = value;
                }
            }
        }

        /// <summary>
        /// Adds tables to the diagram, and returns false without changes when the caption equals
        /// the localized "Table Browser" or when any TRL type fails the SupportedTypes test. New
        /// tables are staggered 20 units apart, starting at 20 times the existing table count. For
        /// example, with 2 tables present, three new ones land at (40,40), (60,60) and (80,80).
        /// Auto-arrange runs once count exceeds 20 and the diagram actually grew, so a single table
        /// added to an empty diagram is not rearranged.
        /// </summary>
        public bool AddTrls(ITrl[] trls)
        {
            if (Caption == Global.GetString(typeof(MasterDetailForm), "Table Browser"))
                return false;
            foreach (ITrl trl in trls)
            {
                TrlParser trl1 = new TrlParser(trl);
                if (SupportedTypes.IndexOf(trl1.Type) < 0)
                {
                    return false;
                }
            }

            int startRange = relationDefinitionControl.DiagramControl.Tables.Count;
            int count = relationDefinitionControl.DiagramControl.Tables.Count * 20;
            foreach (ITrl trl in trls)
            {
                relationDefinitionControl.AddTableToDiagram(trl, new Point(count, count), true);
                count += 20;
            }

            if (count > 20 && relationDefinitionControl.DiagramControl.Tables.Count > startRange)
            {
                relationDefinitionControl.AutoArrange();
            }

            return true;
        }

        /// <summary>
        /// Removes every table's "TRL" property, so the set no longer names the connection it came
        /// from; the overload below does the same for a plain DataSet.
        /// </summary>
        public static void StripConnection(FastSet dataset)
        {
            foreach (FastTable table in dataset.Tables)
            {
                if (table.ExtendedProperties.Contains("TRL"))
                {
                    table.ExtendedProperties.Remove("TRL");
                }
            }
        }

        public static void StripConnection(DataSet dataset)
        {
            foreach (DataTable table in dataset.Tables)
            {
                if (table.ExtendedProperties.Contains("TRL"))
                {
                    table.ExtendedProperties.Remove("TRL");
                }
            }
        }

        /// <summary>
        /// Adds the TRLs to the active master-detail form or to a newly created one. If the active
        /// form is a table browser, AddTrls returns false and nothing is added.
        /// </summary>
        public static void OpenMasterDetail(object sender, ITrl[] trls)
        {
            MasterDetailForm masterDetailForm = Global.MainForm.ActiveDocument as MasterDetailForm;
            if (masterDetailForm == null)
            {
                masterDetailForm = new MasterDetailForm();
                Global.MainForm.AddDocument(masterDetailForm);
            }

            masterDetailForm.AddTrls(trls);
        }

        /// <summary>
        /// Sets the menu item's enabled state from the invocation point's TRLs. Any TRL that is
        /// auth-keyed but not data-keyed, uses the "cloud" scheme or supports column categories
        /// disables the item. The item is enabled only when every TRL passes, and an empty or null
        /// list leaves its state unchanged.
        /// </summary>
        public static void OpenMasterDetailIdle(BarItem item)
        {
            UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
            ITrl[] trls = entry.UIInvocationPoint.GetDataTrls();
            if (trls != null && trls.Length > 0)
            {
                foreach (ITrl trl in trls)
                {
                    if (trl is ITrlAuthKey && ((ITrlAuthKey)trl).IsDataKeyed == false)
                    {
                        item.Enabled = false;
                        return;
                    }
		            if (trl.Parser.Scheme.Equals("cloud"))
		            {
			            item.Enabled = false;
			            return;
		            }
		            ITrlTypeExtended extendedTrl = trl as ITrlTypeExtended;
		            Boolean isDiagram = extendedTrl != null && extendedTrl.SupportsColumnCategories;
		            if(isDiagram)
		            {
						item.Enabled = false;
						return;
		            }
                }
                item.Enabled = true;
            }
        }

        public void AutoArrange()
        {
            relationDefinitionControl.AutoArrange();
        }

        /// <summary>
        /// Starts a normal, row-limited regeneration, in the background when called on the UI
        /// thread.
        /// </summary>
        public void StartBrowsing()
        {
            this.StartBrowsing(false);
        }

        /// <summary>
        /// The parameter is an object because this method is also the worker thread's entry point.
        /// On the UI thread and not forced, it registers a background job and restarts itself on a
        /// worker thread. Otherwise it builds the set on the calling thread, with no row limit when
        /// forced. The result goes to StartBrowsingEnd on the UI thread.
        /// </summary>
        public void StartBrowsing(object force)
        {
            // A modified file-backed document is registered with the project manager before it is
            // regenerated.
            if (!string.IsNullOrEmpty(this.FileName) && this.IsModified)
            {
                Quest.Toad.Gui.DocumentGroup.DocumentGroupMonitor.AddFileToProjectManager(this.FileName, Global.GetString(typeof(MasterDetailForm), "Auto Save Diagrams"));
            }
            // The description and title of the current set are carried over onto the regenerated
            // set.
            string origionalDescription = null;
            string origionalTitle = null;
            if (this.toadset != null)
            {
                if (this.toadset.ExtendedProperties.Contains("Desc"))
                {
                    origionalDescription = this.toadset.ExtendedProperties["Desc"].ToString();
                }
                if (this.toadset.ExtendedProperties.Contains("Title"))
                {
                    origionalTitle = this.toadset.ExtendedProperties["Title"].ToString();
                }
            }

            bool isForced;
            // Only a value whose text parses as a boolean true forces; any other object leaves
            // isForced false.
            Boolean.TryParse(force.ToString(), out isForced);
            if (Global.InvokeRequired == false && !isForced)
            {
                this.CheckBackground();
                this.cancel = false;
                backgroundReadAll = false;
                totalSteps = -1;
                finishedSteps = 0;

                this.backgroundProcess = new Processing.BackgroundProcess(this);
                this.backgroundBusy = new Processing.Busy();

                // The worker passes false, and when Global.InvokeRequired reports a non-UI thread,
                // the recursive call takes the execution branch below.
                Plugin.Plugin.CreateThread(new System.Threading.ParameterizedThreadStart(StartBrowsing)).Start(false);
            }
            else
            {
                FastSet ds = null;
                try
                {
                    if (IsTableBrowser && isDiagram == false)
                    {                // check query if it's valid for heterogeneous
		                Boolean tableNameFound = false;

						// When the check returns true, the form switches to the heterogeneous
						// connection before the script runs.
						if (Toad.Util.SqlCheck.CheckforXQuerySQL(editor.Editor.Text, editor.Editor.Text, ref tableNameFound))
                            {
                                Connection = Db.Provider.GetHeterogeneousConnection();
                            }

                        Connection toadConnectionObj = (Connection)Connection;

                        ScriptEngine scriptEngine = new ScriptEngine(toadConnectionObj);
                        scriptEngine.ReadLobs = true;
                        List<CommandResult> test;
                        // Predefined parameter values are handed to the script engine in the
                        // collection's enumeration order.
                        if (this.PredefinedParamerters.Count == 0)
                        {
                            test = scriptEngine.ExecuteScript(editor.Editor.Text);
                        }
                        else
                        {
                            List<IDataParameter> myList = new List<IDataParameter>();

                            foreach (KeyValuePair<string, System.Data.IDataParameter> param in PredefinedParamerters)
                            {
                                myList.Add(param.Value);
                            }

                            test = scriptEngine.ExecuteScript(editor.Editor.Text, myList);
                        }

                        ds = new FastSet();

                        // Counts only table results, so the n-th result table takes the name of
                        // the n-th table in the previous set and table names survive a re-run.
                        int index = 0;
                        foreach (CommandResult tmp in test)
                        {
                            // The first failed statement throws and the remaining results are
                            // dropped. Because ds already exists at that point, the tables
                            // collected so far still reach StartBrowsingEnd after the catch.
                            if (tmp.Exception != null)
                            {
                                throw tmp.Exception;
                            }
                            if (cancel == true)
                            {
                                break;
                            }
                            if (tmp.Result is FastTable)
                            {
                                FastTable resultTable = (FastTable)tmp.Result;
                                resultTable.ExtendedProperties.Remove("JustLoaded");

                                ToadDataAdapter adapter = tmp.Adapter as ToadDataAdapter;
                                editor.IsModified = false;
                                // Results whose adapter keeps the original SQL store both adapter
                                // and SQL. Other results store only the executed command as
                                // "AdapterSQL", which CreateAdapter later rebuilds an adapter
                                // from.
                                if (adapter != null && adapter.OriginalSql != null)
                                {
                                    resultTable.ExtendedProperties["Adapter"] = adapter;
                                    resultTable.ExtendedProperties["SQL"] = adapter.OriginalSql;
                                }
                                else
                                {
                                    resultTable.ExtendedProperties["AdapterSQL"] = tmp.Command;
                                }

                                if (toadset.Tables.Count > index)
                                {
                                    resultTable.TableName = toadset.Tables[index].TableName;
                                }

                                ds.Tables.Add(resultTable);
                                index++;
                            }
                        }
                    }
                    else
                    {
                        // atomic execution of the auto create dataset
                        if (Global.InvokeRequired)
                        {
                            // The diagram is read on the UI thread, and the worker waits for the
                            // resulting set.
                            ds = (FastSet)Global.Invoke(new CreateSetDelegate(this.relationDefinitionControl.CreateRelationSet));
                        }
                        else
                        {
                            ds = relationDefinitionControl.CreateRelationSet();
                        }

                        ds.Clear();     // make sure that all the pending changes are cleared, since table relations are gone anyway
                        foreach (QuestFastData.FastTable table in ds.Tables)
                        {
                            if (cancel == true)
                            {   // cancel grid filling
                                break;
                            }

                            // Every table must carry an integer "OfflineLimitFetch" property; a
                            // missing or non-numeric value throws and is handled by the catch
                            // below.
                            int maxRecords = Int32.Parse(table.ExtendedProperties["OfflineLimitFetch"].ToString());
                            if (isForced)
                            {
                                maxRecords = -1;
                            }

                            ToadDataAdapter adapter = CreateAdapter(table);
                            // Tag is true for root tables and SQL-defined tables, and only those
                            // are filled here. Other detail tables are filled per parent row by
                            // PopulateRows. Within the limit, root tables and tables without
                            // "TableFromSQL" are capped, while SQL-defined tables that have
                            // parents read everything. For example, with a limit of 500 a root
                            // table reads 500 rows and an SQL child table reads all rows.
                            if ((bool)adapter.Tag)
                            {
                                if (maxRecords > 0)
                                {
                                    if (table.ParentRelations.Count == 0 || table.ExtendedProperties.ContainsKey("TableFromSQL") == false)
                                    {
                                        adapter.ReadRows = maxRecords;
                                    }
                                    else
                                    {
                                        adapter.ReadRows = -1;
                                    }
                                }
                                else
                                {
                                    adapter.ReadRows = -1;
                                }
                                adapter.Fill(table);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure, a browse job frees its busy marker and process here. A read-all
                    // job leaves them for ReadAllDataEnd, which its own finally block always
                    // schedules.
                    if (backgroundReadAll == false)
                    {
                        if (backgroundBusy != null)
                        {
                            backgroundBusy.Dispose();
                            backgroundBusy = null;
                        }
                        if (backgroundProcess != null)
                        {
                            backgroundProcess.Dispose();
                            backgroundProcess = null;
                        }
                    }

                    // Automation callers read the exception from Error instead of seeing a
                    // notification.
                    if (isForAutomation == false)
                    {
                        Notification.NotificationManager.Exception(this, ex);
                    }
                    else
                    {
                        error = ex;
                    }
                }
                if (ds != null)
                {
                    // The report value is copied only when it is non-null and not an empty string.
                    if (report != null && (report is string == false || ((string)report).Length > 0))
                    {
                        ds.ExtendedProperties["Report"] = report;
                    }
                    if (origionalDescription != null)
                    {
                        ds.ExtendedProperties["Desc"] = origionalDescription;
                    }
                    if (origionalTitle != null)
                    {
                        ds.ExtendedProperties["Title"] = origionalTitle;
                    }
                    // The set is handed to the UI thread; this also runs for a partially built set
                    // after a caught error.
                    Global.Invoke(new StartBrowsingEndInvoke(StartBrowsingEnd), this, ds);
                }
            }
        }

        delegate void StartBrowsingEndInvoke(object sender, FastSet dataset);

        /// <summary>
        /// Returns the adapter cached in the table's "Adapter" property, or builds one from "SQL"
        /// or "AdapterSQL" and caches it, or returns null when none of these keys exist. The
        /// connection is resolved first, even when a cached adapter is returned.
        /// </summary>
        private ToadDataAdapter CreateAdapter(FastTable table)
        {
            Toad.Db.Connection connection = TableConnection(table);
            if (table.ExtendedProperties.Contains("Adapter"))
            {
                return (ToadDataAdapter)table.ExtendedProperties["Adapter"];
            }
            else if (table.ExtendedProperties.Contains("SQL"))
            {
                string sql = (string)table.ExtendedProperties["SQL"];
                // Parameter values for the stored SQL come from Global.StatementParameters, which
                // receives the form's predefined parameters.
                object[] parameters = Global.StatementParameters(connection, sql, predefinedParameters);
                ToadDataAdapter adapter = connection.AdapterSpecialExecute(ConnectionType.MasterDetail, sql, parameters);
                adapter.ReadLobs = true;
                adapter.Tag = table.ExtendedProperties.ContainsKey("TableFromSQL") || table.ParentRelations.Count == 0;// I'll use tag to save information about wheter we should limit number of rows
                table.ExtendedProperties["Adapter"] = adapter;
                return adapter;

            }
            else if (table.ExtendedProperties.Contains("AdapterSQL"))
            {
                object[] suppliedParams = null;
                // Stored parameters count only when the property is non-null and its text is
                // non-empty; the value is then cast to object[].
                if (table.ExtendedProperties["Parameters"] != null && table.ExtendedProperties["Parameters"].ToString().Length > 0)
                {
                    suppliedParams = (object[])table.ExtendedProperties["Parameters"];
                }
                ToadDataAdapter adapter;
                if (suppliedParams != null)
                {
                    // Only IDataParameter entries are copied, packed to the front, so other
                    // entries leave null slots at the end. For example, [p1, "x", p2] becomes [p1,
                    // p2, null].
                    int pos = 0;
                    IDataParameter[] myParams = new IDataParameter[suppliedParams.Length];
                    foreach (object param in suppliedParams)
                    {
                        IDataParameter rowParam = param as IDataParameter;
                        if (rowParam != null)
                        {
                            myParams[pos++] = rowParam;
                        }
                    }

                    adapter = connection.AdapterSpecialExecute(ConnectionType.MasterDetail, (string)table.ExtendedProperties["AdapterSQL"], myParams);
                }
                else
                {
                    adapter = connection.AdapterSpecialExecute(ConnectionType.MasterDetail, (string)table.ExtendedProperties["AdapterSQL"], null);
                }
                adapter.ReadLobs = true;
                adapter.Tag = table.ExtendedProperties.ContainsKey("TableFromSQL") || table.ParentRelations.Count == 0;// I'll use tag to save information about wheter we should limit number of rows 

                table.ExtendedProperties["Adapter"] = adapter;
                return adapter;
            }
            return null;
        }

        /// <summary>
        /// A table's own "TRL" decides its connection. Without one, the form's Connection is used,
        /// and the global current connection when that is null, as happens in diagram mode with
        /// mixed connections.
        /// </summary>
        private Connection TableConnection(FastTable table)
        {
            if (table.ExtendedProperties.Contains("TRL"))
            {
                ITrl trl = TrlScheme.CreateTrl(table.ExtendedProperties["TRL"].ToString());
                {
                    return (Connection)trl.Connection;
                }
            }
            else if (Connection != null)
            {
                return (Connection)Connection;
            }

            return Global.CurrentConnection;
        }

        
        /// <summary>
        /// Runs on the UI thread after StartBrowsing. A diagram-mode set with more than one table
        /// makes the grid force read-all. regenerated is set before binding, so an unbound set is
        /// picked up later by MasterDetailForm_VisibleChanged, while AssignDataset resets it when
        /// it binds now. Both modified flags are cleared because the set now matches the
        /// definition.
        /// </summary>
        private void StartBrowsingEnd(object sender, FastSet dataset)
        {
            try
            {
                if(this.IsTableBrowser == false && dataset.Tables.Count > 1)
                {
                    this.gridControl.ForceReadAll = true;
                }
                else
                {
                    this.gridControl.ForceReadAll = false;
                }
                regenerated = true;
                // Only a browse job releases its markers here; during a read-all this method runs
                // nested inside InternalReadAllData, and ReadAllDataEnd releases them.
                if (backgroundReadAll == false)
                {
                    if (backgroundBusy != null)
                    {
                        backgroundBusy.Dispose();
                        backgroundBusy = null;
                    }
                    if (backgroundProcess != null)
                    {
                        backgroundProcess.Dispose();
                        backgroundProcess = null;
                    }
                }
                if (Visible && Parent != null)
                {
                    AssignDataset(dataset, FindFirstTable(dataset));
                }
                else
                {
                    toadset = dataset;
                }

                IsModified = false;
                // In table browser mode the IsModified setter clears only the editor flag, so the
                // diagram flag is cleared explicitly as well.
                relationDefinitionControl.IsModified = false;
            }
            catch (Exception ex)
            {
                Notification.NotificationManager.Exception(this, ex);
            }
        }

        public void ReadAllData()
        {
            ReadAllData(false);
        }

        public void ReadAllData(bool force)
        {
            InternalReadAllData(force);
        }

        /// <summary>
        /// The parameter is an object because this method is also the worker thread's entry point;
        /// a non-bool value leaves isForced false through the caught cast failure. On the UI thread
        /// and not forced, it unbinds the grid and restarts itself on a worker thread. Otherwise it
        /// regenerates the set when the definition changed, no set exists or the set was just
        /// loaded. It then fetches every detail row once and marks the set "ReadAll".
        /// </summary>
        private void InternalReadAllData(object force)
        {
            bool isForced = false;
            try
            {
                isForced = (bool)force;
            }
            catch (InvalidCastException)
            {
            }
            if (Global.InvokeRequired || isForced)
            {
                try
                {
                    if (IsDefinitionModified() || toadset == null || toadset.ExtendedProperties.Contains("JustLoaded"))
                    {
                        // Global.Invoke is used synchronously elsewhere in this class, so
                        // StartBrowsingEnd has replaced toadset by the time the check below reads
                        // it.
                        StartBrowsing(isForced);
                    }

                    if (this.toadset != null)
                    {
                        if (!this.toadset.ExtendedProperties.Contains("ReadAll"))
                        {
                            this.PopulateOfflineDataset(this.toadset);
                            this.toadset.ExtendedProperties["ReadAll"] = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are handed to the grid rather than rethrown, and the finally block
                    // still schedules ReadAllDataEnd.
                    this.gridControl.ExternalException = ex;
                }
                finally
                {
                    Global.Invoke(new System.Threading.ThreadStart(ReadAllDataEnd));
                }
            }
            else
            {
                // The grid stays unbound while the worker fills the tables; ReadAllDataEnd rebinds
                // selectedTable.
                CheckBackground();
                cancel = false;
                backgroundReadAll = true;
                gridControl.DataSource = null;
                totalSteps = -1;
                finishedSteps = 0;

                backgroundProcess = new Processing.BackgroundProcess(this);
                backgroundBusy = new Processing.Busy();

                Plugin.Plugin.CreateThread(InternalReadAllData).Start(false);
            }
        }

        /// <summary>
        /// Rebinds the grid to the root table and, for a read-all job, releases the busy marker and
        /// background process.
        /// </summary>
        private void ReadAllDataEnd()
        {
            gridControl.ForceReadAll = false;
            if (backgroundReadAll == true)
            {
                if (backgroundBusy != null)
                {
                    backgroundBusy.Dispose();
                    backgroundBusy = null;
                }
                if (backgroundProcess != null)
                {
                    backgroundProcess.Dispose();
                    backgroundProcess = null;
                }
            }
            gridControl.DataSource = selectedTable;
        }

        /// <summary>
        /// Refuses while the editor holds unexecuted SQL. Otherwise it makes sure a set exists and
        /// passes it to the report designer. When the form was opened with a non-empty report
        /// value, it is then closed without a save prompt.
        /// </summary>
        public void DesignReport()
        {
            if (this.editor.IsModified)
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.DataReportReExecutionWarning, ConfirmationButtons.OK, 
                    Global.GetString(typeof(MasterDetailForm), "Report SQL Editor"), 
                    Global.GetString(typeof(MasterDetailForm), "Please execute the query  before sending back to the report designer."));
            }
            else
            {
                if (this.toadset == null)
                {
                    this.ReadAllData(true);
                }

                if (this.toadset != null)
                {
                    ToadGridControl.DesignReport(this.toadset);
                    if (report != null && (report is string == false || ((string)report).Length > 0))
                    {
                        this.IsModified = false;
                        this.Close();
                    }
                }
            }

        }
        
        /// <summary>
        /// For each root table, it sets the progress total to rows times child relations under the
        /// lock and walks every relation. For example, 100 rows with 2 child relations give 200
        /// steps.
        /// </summary>
        private void PopulateOfflineDataset(QuestFastData.FastSet dataset)
        {
            foreach (QuestFastData.FastTable table in dataset.Tables)
            {
                if (table.ParentRelations.Count == 0)
                {
                    lock (this)
                    {
                        this.totalSteps = table.Rows.Count * table.ChildRelations.Count;
                        this.finishedSteps = 0;
                    }
                    foreach (QuestFastData.FastRelation relation in table.ChildRelations)
                    {
                        this.PopulateOfflineDataset(table, relation);
                    }
                }
            }
        }
        /// <summary>
        /// Fetches detail rows for each parent row that has none yet, so rows filled earlier by
        /// expansion are not queried again, and then descends into the child table's own relations.
        /// Steps are counted only for relations directly under a root table, matching the total set
        /// by the caller. Cancelling returns at the next row.
        /// </summary>
        private void PopulateOfflineDataset(QuestFastData.FastTable table, QuestFastData.FastRelation relation)
        {
            bool countFinished = relation.ParentTable.ParentRelations.Count == 0;
            foreach (QuestFastData.FastRow row in table.Rows)
            {
                if (countFinished)
                {
                    this.finishedSteps++;
                }
                if (cancel == true)
                {   // cancel grid filling
                    return;
                }
                if (relation.GetView(row).Rows.Count == 0)
                {
                    this.PopulateRows(row, relation);
                }
            }
            foreach(QuestFastData.FastRelation childRelation in relation.ChildTable.ChildRelations)
            {
                this.PopulateOfflineDataset(relation.ChildTable, childRelation);
            }
        }
        /// <summary>
        /// Fetches detail rows on expansion only when no relation already has rows for this parent,
        /// so an expanded row is not fetched twice. Since PopulateRows returns true, the result is
        /// false exactly when some relation already had rows.
        /// </summary>
        private bool PopulateRow(QuestFastData.FastTable dataTable, QuestFastData.FastRow row)
        {
            bool allpopulated = true;
            foreach (QuestFastData.FastRelation childRelation in dataTable.ChildRelations)
            {
                if (childRelation.GetView(row).Rows.Count > 0)
                {
                    allpopulated = false; // only first level relations are supposed to be populated otherwise it goes recursevily
                }
            }
            if (allpopulated)  // only first level relations are supposed to be populated otherwise it goes recursevily 
            {			
                foreach (QuestFastData.FastRelation childRelation in dataTable.ChildRelations)
                {				
                    if (this.PopulateRows(row, childRelation) == false)
                    {
                        allpopulated = false;
                    }
                }
            }
            return allpopulated;
        }
        /// <summary>
        /// Builds the child query's parameter values from the parent row's key columns and stops at
        /// the first null, in which case no query runs. Only adapters whose Tag is false are filled
        /// here, because root and SQL-defined tables were filled whole by StartBrowsing. Rows are
        /// appended to the child table.
        /// </summary>
        private bool PopulateRows(QuestFastData.FastRow row, QuestFastData.FastRelation relation)
        {
			using (new Processing.Busy())
			{
                int index = 0;
                bool hasNull = false;
                object[] suppliedParams = new object[relation.ParentColumns.Length];
                QuestFastData.FastTable dataTable = relation.ChildTable;
                ToadDataAdapter adapter = CreateAdapter(dataTable);

                foreach (QuestFastData.FastColumn column in relation.ParentColumns)
                {
                    object value = row[column];
                    suppliedParams[index++] = value;
                    if (value is System.DBNull || value == null)
                    {
                        hasNull = true;
                        break;
                    }
                }

                if (hasNull == false)//we don't want to ask for NULL = NULL as it will always fail
                {
                    if (adapter != null && ((bool)adapter.Tag) == false)//if detail table we use expected number of rows to fetch
                    {
                        // The values are assigned to the select command's parameters by position,
                        // so the command needs one parameter per parent column, in the same order.
                        int rowsFetch = Int32.Parse(dataTable.ExtendedProperties["OfflineLimitFetch"].ToString());
                        index = 0;
                        foreach (IDataParameter parameter in adapter.DbDataAdapter.SelectCommand.Parameters)
                        {
                            adapter.Connection.AssignParameterValue(parameter, suppliedParams[index++]);
                        }

                        if (rowsFetch > 0 && dataTable.ParentRelations.Count > 0)
                        {
                            adapter.ReadRows = rowsFetch;
                        }
                        else
                        {
                            adapter.ReadRows = -1;    //no limit for main table
                        }
                        adapter.Fill(dataTable);
                    }
                }
				return true;
            }
        }

        /// <summary>
        /// Makes the set current and binds its root table. The "FileName" property is carried from
        /// the old set to the new one. Old views and the RowChanged hooks of the old child tables
        /// are removed before new views are built. The grid is made read-only when no connection or
        /// adapter can be set up.
        /// </summary>
        private void AssignDataset(FastSet dataset, FastTable table)
        {
            regenerated = false;

            string xmlFilePath = string.Empty;

            if (this.toadset != null && toadset.ExtendedProperties.Contains("FileName"))
            {
                xmlFilePath = toadset.ExtendedProperties["FileName"].ToString();
            }

            toadset = dataset;

            if (string.IsNullOrEmpty(xmlFilePath) == false && toadset != null)
            {
                toadset.ExtendedProperties["FileName"] = xmlFilePath;
            }
            
            if (dataset.Tables.Count > 0)
            {
                ClearViews(gridControl.GridControl.LevelTree.Nodes);

                // remove earlier dataset if present
                FastTable ft = selectedTable;
                if (ft != null)
                {
                    FastSet d = ft.FastSet;
                    foreach (FastRelation relation in d.Relations)
                    {
                        relation.ChildTable.ListChanged -= RowChanged;
                    }
                }

                // selectedTable and the grid's data source are assigned together, so posting and
                // rejecting always act on the relations of the bound set.
                gridControl.DataSource = selectedTable = table;
                try
                {
                    if (IsTableBrowser == false)
                    {
                        gridControl.Connection = TableConnection(table);
                    }
                    else
                    {
                        gridControl.Connection = (Connection)Connection;
                    }
                    gridControl.Adapter = CreateAdapter(table);
                    if (gridControl.Connection == null)
                    {
                        gridControl.Editable = false;
                    }
                }
                catch
                {
                    gridControl.Editable = false;
                }
                // The adapters of the old views are dropped before CreateViews stores adapters for
                // the new relations.
                viewAdapter.Clear();
                CreateViews(table.ChildRelations, gridControl.GridControl.LevelTree.Nodes);

            }
            else
            {
                gridControl.DataSource = selectedTable = null;
            }

            // Accepting at the end gives the freshly fetched rows no pending state, so they are
            // not taken as inserts when changes are posted.
            dataset.AcceptChanges();


        }


        /// <summary>
        /// Copies the global grid settings onto a view; grouping, sorting and column filters
        /// already applied are cleared when the setting forbids them. AllowGroup customization
        /// stays on while the group panel's visibility follows the setting.
        /// </summary>
        private void UpdateViewSettings(GridView view)
        {
            GridSettings settings = GridSettings.Instance;
            if (!settings.AllowGrouping)
            {
                view.ClearGrouping();
            }
            view.OptionsView.ShowGroupPanel = settings.AllowGrouping;
            view.OptionsCustomization.AllowGroup = true;
            if (!settings.AllowSorting)
            {
                view.ClearSorting();
            }
            view.OptionsCustomization.AllowSort = settings.AllowSorting;
            if (!settings.AllowFiltering)
            {
                view.ClearColumnsFilter();
            }
            view.OptionsCustomization.AllowFilter = settings.AllowFiltering;
            view.OptionsBehavior.AllowIncrementalSearch = settings.AllowIncrementalSearch;
            view.OptionsBehavior.AutoSelectAllInEditor = settings.AutoSelectAllInEditor;
            view.OptionsNavigation.AutoMoveRowFocus = settings.AutoMoveRowFocus;
            view.OptionsNavigation.EnterMoveNextColumn = settings.EnterMoveNextColumn;
            view.OptionsNavigation.UseTabKey = settings.UseTabKey;
            view.OptionsView.ShowFooter = settings.AllowFooter;
        }

        /// <summary>
        /// Applies the settings depth-first to every level template below the given nodes; the
        /// top-level view is handled by the caller.
        /// </summary>
        private void UpdateViews(DevExpress.XtraGrid.GridLevelNodeCollection gridLevelNodeCollection)
        {
            foreach (GridLevelNode node in new IterIsolate(gridLevelNodeCollection))
            {
                this.UpdateViews(node.Nodes);
                DevExpress.XtraGrid.Views.Grid.GridView levelTemplate = node.LevelTemplate as DevExpress.XtraGrid.Views.Grid.GridView;
                if (levelTemplate != null)
                {
                    this.UpdateViewSettings(levelTemplate);
                }
            }
        }

        /// <summary>
        /// Creates one GridView per relation, named after it, because the grid matches level nodes
        /// to relations by name. Each child table's ListChanged is hooked to RowChanged, and its
        /// adapter, with a command builder attached, is stored for posting. A view whose adapter
        /// cannot be built is read-only. Nested relations get nested level nodes.
        /// </summary>
        private void CreateViews(FastRelationCollection relations, GridLevelNodeCollection nodes)
        {

            foreach (FastRelation relation in relations)
            {
                GridView view = new GridView();
                view.Name = relation.Name;
                view.ViewCaption = relation.Name;
                view.OptionsDetail.ShowDetailTabs = true;
                view.OptionsDetail.EnableDetailToolTip = true;
                view.OptionsDetail.AllowExpandEmptyDetails = true;
                view.MasterRowExpanded += view_MasterRowExpanded;
                view.MasterRowExpanding += view_MasterRowExpanding;
                view.MasterRowGetChildList += view_MasterRowGetChildList;
                view.OptionsView.ColumnAutoWidth = false;

                UpdateViewSettings(view);

                try
                {
                    relation.ChildTable.ListChanged += RowChanged;
                    ToadDataAdapter adapter = CreateAdapter(relation.ChildTable);
                    if (adapter != null)
                    {
                        adapter.Connection.AttachCommandBuilder(adapter);
                    }
                    viewAdapter[relation.Name] = adapter;
                    view.OptionsBehavior.Editable = true;
                }
                catch (Exception)
                {
                    view.OptionsBehavior.Editable = false;
                }


                GridLevelNode node = nodes.Add(relation.Name, view);

                gridControl.GridControl.ViewCollection.Add(view);// add view to ViewCollection
                if (relation.ChildTable.ChildRelations.Count > 0)
                {
                    CreateViews(relation.ChildTable.ChildRelations, node.Nodes);
                }
            }
        }

        /// <summary>
        /// Disposes the views of every nested level before their parents, after removing this
        /// form's handlers, and then empties the collection.
        /// </summary>
        private void ClearViews(GridLevelNodeCollection gridLevelNodeCollection)
        {
            foreach (GridLevelNode node in new IterIsolate(gridLevelNodeCollection))
            {
                this.ClearViews(node.Nodes);

                GridView view = node.LevelTemplate as GridView;
                if (view != null)
                {
                    view.MasterRowExpanded -= view_MasterRowExpanded;
                    view.MasterRowExpanding -= view_MasterRowExpanding;
                    view.MasterRowGetChildList -= view_MasterRowGetChildList;
                    view.Dispose();
                }
            }
            gridLevelNodeCollection.Clear();
		}

        /// <summary>
        /// Any change in a child table tells the grid that there are changes to post.
        /// </summary>
        private void RowChanged(object sender, EventArgs e)
        {
            gridControl.ChangeAvailableForUpdate();
        }

        /// <summary>
        /// Supplies a detail list as the FastView of the requested relation for the parent row.
        /// GetDataSourceRowIndex maps the visible row handle to the data row, so sorting and
        /// filtering do not pick the wrong parent.
        /// </summary>
        private void view_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null)
            {
                FastView fview = view.DataSource as FastView;
                if(fview != null)
                {
                    e.ChildList = fview.Table.ChildRelations[e.RelationIndex].GetView(fview.Rows[view.GetDataSourceRowIndex(e.RowHandle)]); 
                }
            }
            
        }

        /// <summary>
        /// Fetches the row's detail rows before it expands. It throws while a background job runs.
        /// For a relation index above zero, the row's existing detail view is used. The table comes
        /// from a FastTable source or from the table behind a FastView, and rows not found in that
        /// table are skipped.
        /// </summary>
        private void view_MasterRowExpanding(object sender, MasterRowCanExpandEventArgs e)
        {
            this.CheckBackground();
            GridView view = sender as GridView;
            if (view != null)
            {
                if (e.RelationIndex > 0)
                {
                    view = view.GetDetailView(e.RowHandle, e.RelationIndex) as GridView;
                }
                if (view != null)
                {
                    FastTable tableFromView = view.DataSource as FastTable;
                    if (tableFromView == null)
                    {
                        FastView viewFromView = view.DataSource as FastView;
                        if (viewFromView != null)
                        {
                            tableFromView = viewFromView.Table;
                        }
                    }
                    if (tableFromView != null)
                    {
                        IFastRow row = (IFastRow)view.GetRow(e.RowHandle);
                        if (row != null)
                        {
                            int index = tableFromView.Rows.IndexOf(row);
                            if (index >= 0)
                            {
                                PopulateRow(tableFromView, tableFromView.Rows[index]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Once a detail view is visible, it gets the grid's column editors and its columns are
        /// fitted to their content.
        /// </summary>
        private void view_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null)
            {
                GridView detailView = view.GetVisibleDetailView(e.RowHandle) as GridView;
                if (detailView != null)
                {
                    this.gridControl.AssignEditorsForColumnView(detailView);
                    detailView.BestFitColumns();
                }
            }
        }

        /// <summary>
        /// Turns a grid's data source into a FastSet, copied when clone is true. A lone table is
        /// wrapped in a new set and then looked up again by name in that set. It is stamped with
        /// the grid's connection TRL unless it has one, and marked "ReadAll". Its SQL is the
        /// adapter's original SQL for heterogeneous or "Cloud Database" connections, and the select
        /// command text otherwise. When that is empty, the first enclosing script-results control
        /// supplies its command.
        /// </summary>
        public static FastSet LoadDataSet(IDataSourceControl grid, bool clone)
        {
            object dataSource = grid.DataSource;

            FastSet fastSet = dataSource as FastSet;
            if (clone && fastSet != null)
            {
                fastSet = fastSet.Copy();
            }

            FastTable table = dataSource as FastTable;
            if(clone && table != null)
            {
                table = (FastTable)table.Copy();
            }

            if (table != null)
            {
                fastSet = table.FastSet;
                if (fastSet == null)
                {
                    fastSet = new FastSet();
                    fastSet.Tables.Add(table);
                }

                table = fastSet.Tables[table.TableName];

                if (grid.Connection != null && !table.ExtendedProperties.Contains("TRL"))
                {
                    table.ExtendedProperties["TRL"] = grid.Connection.TypeTrl.Location;
                }
                table.ExtendedProperties["ReadAll"] = true;
                if (grid.Adapter != null)
                {
                    ToadDataAdapter adapter = grid.Adapter as ToadDataAdapter;
                    if (adapter != null)
                    {
                        // Heterogeneous and cloud connections keep the user's text in OriginalSql;
                        // for other connections the select command text is used.
                        string sql = adapter.Connection.Capabilities.Heterogeneous
                            || adapter.Connection.Type.Equals("Cloud Database")
                            ? adapter.OriginalSql
                            : adapter.DbDataAdapter.SelectCommand.CommandText;
                        if (!string.IsNullOrEmpty(sql))
                        {
                            table.ExtendedProperties["SQL"] = sql;
                        }
                        else
                        {
                            for (Control ctrl = ((ToadGridControl)grid).Parent; (!table.ExtendedProperties.ContainsKey("SQL") || (table.ExtendedProperties.ContainsKey("SQL") && String.IsNullOrEmpty(table.ExtendedProperties["SQL"].ToString()))) && ctrl != null; ctrl = ctrl.Parent)
                            {
                                if (ctrl is Quest.Toad.ScriptResults.ScriptResultsGridControl)
                                {
                                    table.ExtendedProperties["SQL"] = ((Quest.Toad.ScriptResults.ScriptResultsGridControl)ctrl).CommandResult.Command;
                                }
                            }
                        }
                    }
                }

            }

            return fastSet;
        }

        /// <summary>
        /// Makes the set current and hands it to the relation control; when SetToadSet returns
        /// false, the form switches to table browser mode and fills the editor from the tables'
        /// SQL. The set is bound now only if the form is visible and parented; otherwise
        /// regenerated lets MasterDetailForm_VisibleChanged bind it later. "JustLoaded" makes the
        /// next read-all regenerate the rows.
        /// </summary>
        public void LoadData(FastSet dataset)
        {
            if (dataset != null)
            {
                dataset.ExtendedProperties["JustLoaded"] = true;
                this.toadset = dataset;
                this.isDiagram = dataset.ExtendedProperties.Contains("Diagram");
                if(this.relationDefinitionControl.SetToadSet(dataset, this) == false)
                {
                    this.SetAsTableBrowser();
                }

                report = dataset.ExtendedProperties["Report"];
                regenerated = true;

                if (this.Visible && base.Parent != null)
                {
                    this.AssignDataset(dataset, FindFirstTable(dataset));
                }
                this.IsModified = false;
            }
        }

        /// <summary>
        /// Loads a copy, so edits made here do not reach the source grid's data.
        /// </summary>
        public void LoadData(IDataSourceControl grid)
        {
            LoadData(LoadDataSet(grid, true));
        }

        #region ILoadData Members

        #region IBackgroundTask Members

        public string Description
        {
            get
            {
                return Global.GetString(typeof(MasterDetailForm), "Generating data");
            }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Read under the lock and written under it by PopulateOfflineDataset; StartBrowsing and
        /// InternalReadAllData reset it to -1 before starting a job.
        /// </summary>
        int totalSteps;
        public int TotalSteps
        {
            get
            {
                lock(this)
                {
                    return this.totalSteps;
                }
            }
        }

        public bool Processing
        {
            get { return true; }
        }

        /// <summary>
        /// Incremented by the worker thread as parent rows are processed and read by the progress
        /// display.
        /// </summary>
        int finishedSteps = 0;
        public int FinishedSteps
        {
            get { return this.finishedSteps; }
        }

        /// <summary>
        /// Only sets the flag; the fetch loops stop at their next check, and rows already fetched
        /// stay in the set.
        /// </summary>
        public void Cancel()
        {
            cancel = true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Set only by SetAsTableBrowser; no code in this class sets it back to false.
        /// </summary>
        private bool isTableBrowser;
        /// <summary>
        /// While true, a null connection does not close the form.
        /// </summary>
        private bool suspendCloseOnConnectionChanged;

        // Table browser mode
        public PredefinedParameterCollection PredefinedParamerters
        {
            // Created on first use, so callers never receive null.
            get
            {
                if (predefinedParameters == null)
                {
                    predefinedParameters = new PredefinedParameterCollection();
                }

                return predefinedParameters;
            }
            set
            {
                this.predefinedParameters = value;
            }
        }

        public bool IsForAutomation
        {
            get { return this.isForAutomation; }
            set { this.isForAutomation = value; }
        }

        /// <summary>
        /// Holds the last exception caught by StartBrowsing in automation mode; nothing in this
        /// class clears it.
        /// </summary>
        public Exception Error
        {
            get { return this.error; }
        }

        /// <summary>
        /// Reapplies grid settings to the master view and to every nested level template, and
        /// refreshes line numbering.
        /// </summary>
        public void SettingsChanged(object sender, EventArgs args)
        {
            GridView levelTemplate = (GridView)this.gridControl.GridView;
            this.UpdateViewSettings(levelTemplate);//Refresh view that is in the first level in the tree
            this.UpdateViews(this.gridControl.GridControl.LevelTree.Nodes);//Refresh view that is in one of below levels
            this.gridControl.ShowLineNumbers = GridSettings.Instance.ShowLineNumbers;

        }
        /// <summary>
        /// Nothing is stored on change, so there is nothing to revert.
        /// </summary>
        public void RevertSettings(object sender, EventArgs args)
        {
        }
    }
}
