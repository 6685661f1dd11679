/*
 * Lays out and toggles the grid control's bottom panels (batch, record count, navigator and an
 * optional command panel) and exposes designer options that switch grid features and menu items on
 * or off. Many options take a SettingOverride: True and False set the view option directly, while
 * UserDefined hands off to an update* helper that copies GridSettings.Instance at run time and
 * does nothing in design mode. The command panel is built lazily the first time ShowCommandPanel
 * is set to true. UpdateCommandPanel then fills it from the adapter's CommandResult, starting
 * commandUpdateTimer while the command is still running and stopping it once it has finished. Each
 * send-to setter re-runs setSendToVisibility, which shows or hides the whole send-to submenu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Commands;
using DevExpress.XtraEditors.Mask;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Exceptions;
using Quest.FastData;
using System.Data.SqlClient;

namespace Quest.Toad.Grid
{
	public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, IEditable
	{
		/// <summary>
		/// Places the record-count panel just right of the batch panel, or at the batch panel's
		/// Left when that panel is hidden, and stretches it to the control's right edge. Example:
		/// pnlBatch.Left 0, Right 200, Width 600 gives Left 200 and Width 400 when shown, and Left
		/// 0 and Width 600 when hidden.
		/// </summary>
		private void SetBatchVisible(bool show)
		{
			if (show)
			{
				pnlBatch.Visible = true;
				pnlRecordCount.Left = pnlBatch.Right;
				pnlRecordCount.Width = Width - pnlRecordCount.Left;
			}
			else
			{
				pnlBatch.Visible = false;
				pnlRecordCount.Left = pnlBatch.Left;
				pnlRecordCount.Width = Width - pnlRecordCount.Left;
			}
		}

        /// <summary>
        /// Only relabels btnSubmit. True shows the Commit text and tooltip, while both False and
        /// UserDefined fall to the default Submit wording.
        /// </summary>
        [Category("Toad"), DefaultValue(SettingOverride.False)] public SettingOverride CommitButtonBatchPanel
        {
            get { return commitButtonBatchPanel; }
            set
            {
                commitButtonBatchPanel = value;
                switch (value)
                {
                case SettingOverride.True:
                    btnSubmit.Text = Global.GetString(typeof(ToadGridControl), "Commit");
                    btnSubmit.ToolTip = Global.GetString(typeof(ToadGridControl), "Commit changes");
                    break;
                default:
                    btnSubmit.Text = Global.GetString(typeof(ToadGridControl), "Submit");
                    btnSubmit.ToolTip = Global.GetString(typeof(ToadGridControl), "Submit all pending updates to the database");
                    break;
                }
            }
        }

		/// <summary>
		/// Has an EventHandler signature, and btnDetails_Click calls it directly with nulls. While
		/// the command panel has never been built (btnDetails is null), it only stops the timer.
		/// </summary>
		private void UpdateCommandPanel(object sender, EventArgs args)
		{
			if (btnDetails != null)
			{
				// A missing adapter and an adapter without a CommandResult both lead to the
				// clearing branch below.
				CommandResult res = toadAdapter == null ? null : toadAdapter.CommandResult;
				if (res != null)
				{
					lblExecTime.Text = res.ExecutionTime.ToString("G", DateTimeFormatInfo.InvariantInfo);
					// The command has finished, either because no adapter is left or because it is
					// no longer alive. The final duration is shown with milliseconds and the timer
					// is stopped. Example: 1 h 2 min 3 s 45 ms shows as "1:02:03.045".
					if (res.Adapter == null || !res.Adapter.IsAlive)
					{
						lblExecDuration.Text = String.Format(DateTimeFormatInfo.InvariantInfo, "{0}:{1:00}:{2:00}.{3:000}",
							res.ExecutionDuration.Hours,
							res.ExecutionDuration.Minutes,
							res.ExecutionDuration.Seconds,
							res.ExecutionDuration.Milliseconds);
						commandUpdateTimer.Stop();
					}
					else
					{
						// The command is still running, so elapsed time is measured from
						// ExecutionTime to the current clock, shown only to whole seconds, and the
						// timer is started.
						DateTime now = DateTime.Now;
						TimeSpan ts = now.Subtract(res.ExecutionTime);
						lblExecDuration.Text = String.Format(DateTimeFormatInfo.InvariantInfo, "{0}:{1:00}:{2:00}",
							ts.Hours,
							ts.Minutes,
							ts.Seconds); //does not support milliseconds yet
						commandUpdateTimer.Start();
					}
					// The statement box exists only after the details button has been clicked
					// once.
					if (commandEditorControl != null)
					{
						commandEditorControl.Text = res.Command; //return command as it was entered by user
					}
				}
				else
				{
					// With no result, all the command fields are blanked so that nothing from an
					// earlier command remains on screen.
					lblExecTime.Text = null;
					lblExecDuration.Text = null;
					if (commandEditorControl != null)
					{
						commandEditorControl.Text = null;
					}
					commandUpdateTimer.Stop();
				}
			}
			else
			{
				commandUpdateTimer.Stop();
			}
		}

        /// <summary>
        /// The getter is true only after the panel has been built and while btnDetails is visible.
        /// Setting false before the panel exists does nothing.
        /// </summary>
        [Category("Toad"), DefaultValue(false)] public bool ShowCommandPanel
        {
            get { return btnDetails != null && btnDetails.Visible; }
            set
            {
                if (value)
                {
                    if (btnDetails == null)
                    {
                        executedLabel = new ToadLabel();
                        lblExecDuration = new ToadLabel();
                        durationLabel = new ToadLabel();
                        lblExecTime = new ToadLabel();
                        btnDetails = new SimpleButton();
                        btnDetails.ToolTip = Global.GetString(typeof(ToadGridControl), "Show SQL statement");
                        btnDetails.Size = new Size(23, 23);

                        // The four labels sit side by side: x 0, 80, 180 and 260 with widths 80,
                        // 100, 80 and 160, so each starts where the previous one ends (0+80=80,
                        // 80+100=180, 180+80=260) and the row ends at 420.
                        durationLabel.Name = "durationLabel";
                        durationLabel.Text = Global.GetString(typeof(ToadGridControl), "Duration:");
                        durationLabel.TextAlign = ContentAlignment.MiddleRight;
                        durationLabel.Size = new Size(80, lblRecordCount.Height);
                        durationLabel.Location = new Point(0, 0);				

                        lblExecDuration.Name = "lblExecDuration";
                        lblExecDuration.Size = new Size(100, lblRecordCount.Height);
                        lblExecDuration.Location = new Point(80, 0);
                        lblExecDuration.TextAlign = ContentAlignment.MiddleLeft;

                        executedLabel.Text = Global.GetString(typeof(ToadGridControl), "Executed:");
                        executedLabel.Name = "executedLabel";
                        executedLabel.Size = new Size(80, lblRecordCount.Height);
                        executedLabel.Location = new Point(180, 0);
                        executedLabel.TextAlign = ContentAlignment.MiddleRight;	
			
                        lblExecTime.Name = "lblExecTime";
                        lblExecTime.Size = new Size(160, lblRecordCount.Height);
                        lblExecTime.Location = new Point(260, 0);
                        lblExecTime.TextAlign = ContentAlignment.MiddleLeft;	

                        btnDetails.Image = (Image)Global.ImageList.Images[52];
                        btnDetails.Name = "btnDetails";
                        btnDetails.Click += new EventHandler(btnDetails_Click);
                        btnDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        // The button is anchored top-right at the panel's right edge. Example: a
                        // panel width of 500 and a button width of 23 give Left 477.
                        btnDetails.Left = pnlRecordCount.Size.Width - btnDetails.Size.Width;

                        lblRecordCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        // A maximum width of 0 leaves the width unlimited. AutoSize then lets the
                        // label grow to fit its text.
                        lblRecordCount.MaximumSize = new Size(0, 20000);
                        lblRecordCount.AutoSize = true;
                        lblRecordCount.TextAlign = ContentAlignment.MiddleRight;

                        // The label is placed so its right edge meets the button. Example: button
                        // Left 477 and label width 60 give Left 417.
                        lblRecordCount.Left = btnDetails.Location.X - lblRecordCount.Size.Width;

                        pnlRecordCount.Controls.Add(lblExecDuration);
                        pnlRecordCount.Controls.Add(durationLabel);
                        pnlRecordCount.Controls.Add(lblExecTime);
                        pnlRecordCount.Controls.Add(executedLabel);
                        pnlRecordCount.Controls.Add(lblRecordCount);
                        pnlRecordCount.Controls.Add(btnDetails);

                        // Bringing the button forward and then the label puts the label at the
                        // front, so it draws above the other controls where they overlap.
                        btnDetails.BringToFront();
                        lblRecordCount.BringToFront();
                    }
                    // Visibility is reapplied on every true set, whether the controls were just
                    // built or built earlier. lblRecordCount is never hidden by this property.
                    executedLabel.Visible = true;
                    lblExecDuration.Visible = true;
                    durationLabel.Visible = true;
                    lblExecTime.Visible = true;
                    btnDetails.Visible = true;
                }
                else if (btnDetails != null)
                {
                    executedLabel.Visible = false;
                    lblExecDuration.Visible = false;
                    durationLabel.Visible = false;
                    lblExecTime.Visible = false;
                    btnDetails.Visible = false;
                }
            }
        }

		/// <summary>
		/// The first click creates a bottom-docked splitter and a read-only RichTextBox, parenting
		/// the splitter first; that order sets how the two stack at the bottom edge. Later clicks
		/// only toggle them.
		/// </summary>
		private void btnDetails_Click(object sender, EventArgs e)
		{
			if(commandEditorControl == null) {
				commandEditorSplitter = new System.Windows.Forms.Splitter();
				commandEditorSplitter.Dock = DockStyle.Bottom;
				commandEditorSplitter.Parent = this;
				commandEditorControl = new RichTextBox();
				commandEditorControl.Size = new Size(448, 64);
				commandEditorControl.Dock = DockStyle.Bottom;
				commandEditorControl.ReadOnly = true;
				commandEditorControl.Parent = this;
				// Fills the newly created box with the current statement straight away. Image
				// index 51 marks the box as shown, and 52 marks it as hidden.
				UpdateCommandPanel(null, null);
				btnDetails.Image = (Image)Global.ImageList.Images[51];
			} else {
				// The splitter and the box are toggled together, so the splitter never remains
				// without its box.
				commandEditorSplitter.Visible = commandEditorControl.Visible = !commandEditorControl.Visible;
				btnDetails.Image = (Image)Global.ImageList.Images[commandEditorControl.Visible ? 51 : 52];
			}
			btnDetails.ToolTip = (commandEditorControl.Visible ? Global.GetString(typeof(ToadGridControl), "Hide SQL statement") : Global.GetString(typeof(ToadGridControl), "Show SQL statement"));
		}

		/// <summary>
		/// True and False set the panel directly. UserDefined defers to updateShowNavigatorPanel.
		/// </summary>
		[Category("Toad"), DefaultValue(SettingOverride.False)]
		public SettingOverride ShowNavigatorPanel {
			get {	return showNavigatorPanel;			}
			set {
				showNavigatorPanel = value;
				switch(value) {
				case SettingOverride.True:
					pnlNavigator.Visible = true;
					break;
				case SettingOverride.False:
					pnlNavigator.Visible = false;
					break;
				case SettingOverride.UserDefined:
					updateShowNavigatorPanel();
					break;
				}
			}
		}

		/// <summary>
		/// ForceBatch overrides everything. At run time, UserDefined follows BatchGridUpdates. If
		/// ShowBatchPanel is True, nothing is changed here. Any other case hides the panel,
		/// including UserDefined in design mode.
		/// </summary>
		private void updateShowBatchPanel()
		{
			if (ForceBatch)
			{
				SetBatchVisible(true);
				return;
			}
			if( ShowBatchPanel == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				SetBatchVisible( GridSettings.Instance.BatchGridUpdates );
			}
			else if( ShowBatchPanel != SettingOverride.True )
			{
				SetBatchVisible(false);
			}
		}

		/// <summary>
		/// Acts only for UserDefined at run time. It also syncs the bbiNavigatorPanel toggle with
		/// the stored setting.
		/// </summary>
		private void updateShowNavigatorPanel()
		{
			if( ShowNavigatorPanel == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				pnlNavigator.Visible = GridSettings.Instance.ShowNavigator;
				bbiNavigatorPanel.Down = GridSettings.Instance.ShowNavigator;
			}
		}

		[Category("Toad")]
		public DataNavigator Navigator {
			get { return dataNavigator;	}
		}

		/// <summary>
		/// The getter is true if any one of the four edit buttons is visible. The setter shows or
		/// hides all four together.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool ShowNavigatorPanelEditButtons {
			get { return 
					dataNavigator.Buttons.Append.Visible ||
					dataNavigator.Buttons.Remove.Visible ||
					dataNavigator.Buttons.EndEdit.Visible ||
					dataNavigator.Buttons.CancelEdit.Visible;
			}
			set { 
				dataNavigator.Buttons.Append.Visible = value;
				dataNavigator.Buttons.Remove.Visible = value;
				dataNavigator.Buttons.EndEdit.Visible = value;
				dataNavigator.Buttons.CancelEdit.Visible = value;
			}
		}

		/// <summary>
		/// Every comma in each column name becomes a semicolon, so "a,b" is renamed "a;b". The
		/// FastTable overload below does the same.
		/// </summary>
		private static void ensureAllColumnsSortable(DataTable table) {
			foreach(DataColumn column in table.Columns) {
				column.ColumnName = column.ColumnName.Replace(",", ";");
			}
		}

		private static void ensureAllColumnsSortable(FastTable table) {
			foreach(FastColumn column in table.Columns) {
				column.ColumnName = column.ColumnName.Replace(",", ";");
			}
		}

		/// <summary>
		/// True and False switch the group panel and grouping together. UserDefined defers to
		/// updateAllowGroup.
		/// </summary>
		[Category("Toad"), DefaultValue(SettingOverride.UserDefined)]
		public SettingOverride AllowGroup {
			get {	return allowGroup;	}
			set {
				allowGroup = value;
				switch(value) {
				case SettingOverride.True:
					gridView.OptionsView.ShowGroupPanel = true;
					gridView.OptionsCustomization.AllowGroup = true;
					break;
				case SettingOverride.False:
					gridView.OptionsView.ShowGroupPanel = false;
					gridView.OptionsCustomization.AllowGroup = false;
					break;
				case SettingOverride.UserDefined:
					updateAllowGroup();
					break;
				}
			}
		}
		
		/// <summary>
		/// At run time under UserDefined, only the group panel follows AllowGrouping, while
		/// grouping itself stays allowed. bbiGroupPanel mirrors the panel.
		/// </summary>
		private void updateAllowGroup()
		{
			if( AllowGroup == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				gridView.OptionsView.ShowGroupPanel = GridSettings.Instance.AllowGrouping;
				gridView.OptionsCustomization.AllowGroup = true;
				bbiGroupPanel.Down = gridView.OptionsView.ShowGroupPanel;
			}
		}


		/// <summary>
		/// Controls only whether the preview-line menu item appears. ShowPreview turns the preview
		/// itself on or off.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool AllowPreview {
			get {	return bbiPreviewLine.Visibility != BarItemVisibility.Never;	}
			set {	bbiPreviewLine.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;	}
		}

        /// <summary>
        /// Even when set to true, at run time the item is hidden if the "Diff.ShowGridDiffViewer"
        /// action cannot be found or is marked NotLicensed. In design mode only the given value
        /// applies.
        /// </summary>
        [Category("Toad"), DefaultValue(false)]
        public bool AllowCompare
        {
            get { return compareSubItem.Visibility != BarItemVisibility.Never; }
            set
            {
                compareSubItem.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
                // hide for free version
                if (!Global.InDesignMode)
                {
                    ActionManagement.ActionEntry action = ActionManagement.ActionManager.GetActionByName("Diff.ShowGridDiffViewer");
                    if (action == null || action.NotLicensed)
                    {
                        compareSubItem.Visibility = BarItemVisibility.Never;
                    }
                }
            }
        }

		[Category("Toad"), DefaultValue(false)]
		public bool ShowPreview {
			get {	return gridView.OptionsView.ShowPreview; }
			// The chained assignment sets the view option and the toolbar toggle to the same
			// value.
			set {	bbiPreviewLine.Down = gridView.OptionsView.ShowPreview = value;	}
		}

		/// <summary>
		/// Shares gridView_CustomDrawRowIndicator with ShowRowState. Each property attaches or
		/// detaches that handler only while the other one's toggle is off, so turning one of them
		/// off leaves the drawing in place for the other.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool ShowLineNumbers {
			get	{	return bbiLineNumbers.Down;	}
			set {
				bbiLineNumbers.Down = value;
				if (value) {
					if (!bbiRowState.Down) {
						gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
					}
					// Removing the handler before adding it keeps a single RowCountChanged
					// subscription. Calling the handler once applies it to the rows already
					// loaded.
					gridView.RowCountChanged -= new EventHandler(gridView_RowCountChanged);
					gridView.RowCountChanged += new EventHandler(gridView_RowCountChanged);
					gridView_RowCountChanged(gridView, EventArgs.Empty);
				} else {
					if (!bbiRowState.Down) {
						gridView.CustomDrawRowIndicator -= new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
					}
					gridView.RowCountChanged -=	new EventHandler(gridView_RowCountChanged);
					// An IndicatorWidth of -1 returns the indicator column to its automatic width
					// once line numbers are off.
					gridView.IndicatorWidth = -1;
				}
			}
		}

		[Category("Toad"), DefaultValue(false)]
		public bool ShowNotNullIndicator {
			get	{	return bbiNotNullIndicator.Down; }
			set {
				// Acts only when the value changes. The columns are rebuilt inside
				// BeginUpdate/EndUpdate on both views, and finally keeps those calls paired even
				// if UpdateColumns throws.
				if (bbiNotNullIndicator.Down != value) {
					bbiNotNullIndicator.Down = value;
					if (cardView != null) cardView.BeginUpdate();
					gridView.BeginUpdate();
					try	{
						UpdateColumns(false);
						// Best fit runs only at run time and only while gridView is the default
						// view. AutoBestFit must be True, or UserDefined with the AutoBestFit
						// setting on.
						if (!Global.InDesignMode && gridControl.DefaultView == gridView) {
							if (AutoBestFit == SettingOverride.True || (AutoBestFit == SettingOverride.UserDefined && GridSettings.Instance.AutoBestFit)) {
								BestFitColumns();
							}
						}
					}
					finally	{
						if (cardView != null) cardView.EndUpdate();
						gridView.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// The check against bbiLineNumbers happens before bbiRowState.Down is updated. Refresh
		/// then redraws the row indicators in the new state.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool ShowRowState {
			get	{	return bbiRowState.Down; }
			set {
				if (value) {
					if (!bbiLineNumbers.Down) {
						gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
					}
				} else {
					if (!bbiLineNumbers.Down ) {
						gridView.CustomDrawRowIndicator -= new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);
					}
				}
				bbiRowState.Down = value;
				gridControl.Refresh();
			}
		}

		/// <summary>
		/// True and False set sorting directly. UserDefined defers to updateAllowSort.
		/// </summary>
		[Category("Toad"), DefaultValue(SettingOverride.UserDefined)]
		public SettingOverride AllowSort {
			get { return allowSort; }
			set {
				allowSort = value;
				switch(value) {
				case SettingOverride.True:
					gridView.OptionsCustomization.AllowSort = true;
					break;
				case SettingOverride.False:
					gridView.OptionsCustomization.AllowSort = false;
					break;
				case SettingOverride.UserDefined: 
					updateAllowSort();
					break;
				}
			}
		}
		
		/// <summary>
		/// At run time under UserDefined, sorting follows the AllowSorting setting. In design mode
		/// the current view option is kept.
		/// </summary>
		private void updateAllowSort()
		{
			if( AllowSort == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				gridView.OptionsCustomization.AllowSort = GridSettings.Instance.AllowSorting;
			}
		}

		/// <summary>
		/// Group footers track the main footer: they are always visible when the footer is shown
		/// and hidden otherwise.
		/// </summary>
		[Category("Toad"), DefaultValue(SettingOverride.UserDefined)]
		public SettingOverride AllowFooter
		{
			get{	return allowFooter;}
			set
			{
				allowFooter = value;
				switch(value){
				case SettingOverride.True:
					gridView.OptionsView.ShowFooter = true;
					gridView.GroupFooterShowMode = gridView.OptionsView.ShowFooter ? GroupFooterShowMode.VisibleAlways : GroupFooterShowMode.Hidden;
					break;
				case SettingOverride.False:
					gridView.OptionsView.ShowFooter = false;
					gridView.GroupFooterShowMode = gridView.OptionsView.ShowFooter ? GroupFooterShowMode.VisibleAlways : GroupFooterShowMode.Hidden;
					break;
				case SettingOverride.UserDefined: 
					updateAllowFooter();
					break;
				}
			}
		}

		/// <summary>
		/// Applies AllowFooter from GridSettings, makes the group footers follow it, and syncs
		/// bbiSummaryFooterPanel. This happens only under UserDefined at run time.
		/// </summary>
		private void updateAllowFooter()
		{
			if( AllowFooter == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				gridView.OptionsView.ShowFooter = GridSettings.Instance.AllowFooter;
				gridView.GroupFooterShowMode = gridView.OptionsView.ShowFooter ? GroupFooterShowMode.VisibleAlways : GroupFooterShowMode.Hidden;
				bbiSummaryFooterPanel.Down = gridView.OptionsView.ShowFooter;
			}
		}

		/// <summary>
		/// Stored flag only. Nothing in this part of the class reads it.
		/// </summary>
		[Category("Toad"), DefaultValue(true)]
		public bool AllowInsertRow
		{
			get {   return allowInsertRow; }
			set{ allowInsertRow = value; }
		}

		[Category("Toad"), DefaultValue(true)]
		public bool AllowDeleteRow
		{
			get {   return allowDeleteRow; }
			set{ allowDeleteRow = value; }
		}

		/// <summary>
		/// The getter reports whether any popup menu is attached to gridControl, not specifically
		/// popupMenu.
		/// </summary>
		[Category("Toad"), DefaultValue(true)]
		public bool ShowContextMenu {
			get	{ return barManager.GetPopupContextMenu(gridControl) != null; }
			set {
				if (value) {
					barManager.SetPopupContextMenu(gridControl, popupMenu);
				} else {
					barManager.SetPopupContextMenu(gridControl, null);
				}
			}
		}

		/// <summary>
		/// True and False set filtering directly. UserDefined defers to updateAllowFilter.
		/// </summary>
		[Category("Toad"), DefaultValue(SettingOverride.UserDefined)]
		public SettingOverride AllowFilter
		{
			get { return allowFilter; }
			set
			{
				allowFilter = value;
				switch(value)
				{
				case SettingOverride.True:
					gridView.OptionsCustomization.AllowFilter = true;
					break;
				case SettingOverride.False:
					gridView.OptionsCustomization.AllowFilter = false;
					break;
				case SettingOverride.UserDefined: 
					updateAllowFilter();
					break;
				}
			}
		}
		
		/// <summary>
		/// At run time under UserDefined, filtering follows the AllowFiltering setting.
		/// </summary>
		private void updateAllowFilter()
		{
			if( AllowFilter == SettingOverride.UserDefined && !Global.InDesignMode )
			{
				gridView.OptionsCustomization.AllowFilter = GridSettings.Instance.AllowFiltering;
			}
		}

		/// <summary>
		/// Always reads false, and the setter ignores its value. The property is hidden from the
		/// property grid and from designer serialization.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowSaveToXSD {
			get { return false; }
			set {}
		}
		/// <summary>
		/// Each send-to setter changes its own item and then re-evaluates the parent submenu.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool AllowOpenInTableBrowser {
			get {	return bbiOpenInTableBrowser.Visibility == BarItemVisibility.Always;	}
			set	{	bbiOpenInTableBrowser.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility();	}
		}

		[Category("Toad"), DefaultValue(false)]
        public bool AllowSendToLocalStorage
        {
            get { return bbiLocalStorage.Visibility == BarItemVisibility.Always; }
            set { bbiLocalStorage.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility(); }
        }

		[Category("Toad"), DefaultValue(false)]
		public bool AllowOpenInReportDesigner {
			get {	return bbiOpenInReportDesigner.Visibility == BarItemVisibility.Always; }
			set {	bbiOpenInReportDesigner.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility();	}
		}

		[Category("Toad"), DefaultValue(false)]
		public bool AllowOpenAsChart {
			get {	return bbiOpenAsChart.Visibility == BarItemVisibility.Always;	}
			set {	bbiOpenAsChart.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility();	}
		}

		[Category("Toad"), DefaultValue(false)]
		public bool AllowOpenInPivotGrid {
			get { return bbiOpenInPivotGrid.Visibility == BarItemVisibility.Always;	}
			set { bbiOpenInPivotGrid.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility();	}
		}

		[Category("Toad"), DefaultValue(false)]
		public bool AllowSendToProjectManager {
			get { return bbiProjectManager.Visibility == BarItemVisibility.Always;	}
			set	{ bbiProjectManager.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never; setSendToVisibility(); }
		}

		/// <summary>
		/// At run time, if Map.MapValidation.IsValidFreeware returns true for Connection, the whole
		/// submenu is hidden. Otherwise it is shown when at least one of the five items checked
		/// here is allowed.
		/// </summary>
		private void setSendToVisibility()
		{
			if (!Global.InDesignMode && Map.MapValidation.IsValidFreeware(Connection))
			{
				barSendTo.Visibility = BarItemVisibility.Never;
				return;
			}
			if( AllowOpenInTableBrowser || AllowOpenInReportDesigner || AllowOpenAsChart || AllowOpenInPivotGrid || AllowSendToProjectManager )
			{
				barSendTo.Visibility = BarItemVisibility.Always;
			}
			else
			{
				barSendTo.Visibility = BarItemVisibility.Never;
			}
		}

		/// <summary>
		/// Stored flag only, with no menu item tied to it here.
		/// </summary>
		[Category("Toad")]
		public bool AllowSendToVisualization
		{
			get { return visualizeEnabled; }
			set { visualizeEnabled = value; }
		}
		
		[Category("Toad")]
		public bool AllowTransformAndCleanse
		{
			get { return cleanseEnabled; }
			set { cleanseEnabled = value; }
		}

		/// <summary>
		/// Stored flag only. Other members of the class decide how it is used.
		/// </summary>
		[Category("Toad"), DefaultValue(false)]
		public bool UseRowsKeeperOnDataSourceRefresh {
			get {	return useRowsKeeperOnDataSourceRefresh;	}
			set	{	useRowsKeeperOnDataSourceRefresh = value;	}
		}

		[Category("Toad"), DefaultValue(default(bool))]
		public bool AllowCustomEditorsForNonFastTableDataSource {
			get {	return allowCustomEditorsForNonFastTableDataSource;	}
			set {	allowCustomEditorsForNonFastTableDataSource = value;	}
		}

		/// <summary>
		/// The item is shown only when the value is true and separateCardView is false. Because the
		/// getter reads the item's visibility, setting true while separateCardView is set still
		/// reads back false.
		/// </summary>
		[Category("Toad"), DefaultValue(true)]
		public bool AllowGridView {
			get { return bbiGridView.Visibility == BarItemVisibility.Always; }
			set
			{
				if (value && !separateCardView)
				{
					bbiGridView.Visibility = BarItemVisibility.Always;
				}
				else
				{
					bbiGridView.Visibility = BarItemVisibility.Never;
				}
			}
		}
	}
}
