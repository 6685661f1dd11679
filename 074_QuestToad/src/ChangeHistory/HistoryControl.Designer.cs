#region Using directives

using Quest.Toad.Controls;

#endregion

namespace Quest.Toad.ChangeHistory
{
    public sealed partial class HistoryControl
    {
        #region Fields

        private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private System.Windows.Forms.Panel panelHide;
		private NJFLib.Controls.CollapsibleSplitter collapsibleSplitterLeft;
		private System.Windows.Forms.Panel panelLeft;
		private Quest.Toad.TreeList.ToadTreeList treeListHistory;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDateTime;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUpdatedBy;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRevision;
		private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl1;
		private DevExpress.XtraEditors.SimpleButton btnEdit;
		private DevExpress.XtraEditors.SimpleButton btnSave;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnRevert;
        private ToadLabel tlComment;
		private DevExpress.XtraEditors.MemoEdit meComment;
		private DevExpress.XtraBars.PopupMenu popupMenuDiff;
		private DevExpress.XtraBars.BarButtonItem bbiToadDiff;
		private DevExpress.XtraBars.BarButtonItem bbiUpdateHistory;
        private DevExpress.XtraEditors.LabelControl busyControl;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                Notification.NotificationManager.RemoveSubscriber(this);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryControl));
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bbiToadDiff = new DevExpress.XtraBars.BarButtonItem();
			this.bbiUpdateHistory = new DevExpress.XtraBars.BarButtonItem();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.busyControl = new DevExpress.XtraEditors.LabelControl();
			this.treeListHistory = new Quest.Toad.TreeList.ToadTreeList();
			this.tlcDateTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcUpdatedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcRevision = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.collapsibleSplitterLeft = new NJFLib.Controls.CollapsibleSplitter();
			this.panelHide = new System.Windows.Forms.Panel();
			this.meComment = new DevExpress.XtraEditors.MemoEdit();
			this.tlComment = new Quest.Toad.Controls.ToadLabel();
			this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
			this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
			this.btnSave = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnRevert = new DevExpress.XtraEditors.SimpleButton();
			this.popupMenuDiff = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeListHistory)).BeginInit();
			this.panelHide.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
			((System.Windows.Forms.Control)this.buttonPanelControl1).SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuDiff)).BeginInit();
			base.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiToadDiff,
            this.bbiUpdateHistory});
			this.barManager.MaxItemId = 4;
			// 
			// barDockControlTop
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// bbiToadDiff
			// 
			resources.ApplyResources(this.bbiToadDiff, "bbiToadDiff");
			this.bbiToadDiff.Id = 2;
			this.bbiToadDiff.Name = "bbiToadDiff";
			this.bbiToadDiff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToadDiff_ItemClick);
			// 
			// bbiUpdateHistory
			// 
			resources.ApplyResources(this.bbiUpdateHistory, "bbiUpdateHistory");
			this.bbiUpdateHistory.Id = 3;
			this.bbiUpdateHistory.Name = "bbiUpdateHistory";
			this.bbiUpdateHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUpdateHistory_ItemClick);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.busyControl);
			this.panelLeft.Controls.Add(this.treeListHistory);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			helpTopicProvider.SetHelpFile(this.panelLeft, "");
			helpTopicProvider.SetHelpTopic(this.panelLeft, "");
			this.panelLeft.Name = "panelLeft";
			// 
			// busyControl
			// 
			this.busyControl.Appearance.Options.UseTextOptions = true;
			this.busyControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.busyControl, "busyControl");
			helpTopicProvider.SetHelpFile(this.busyControl, "");
			helpTopicProvider.SetHelpTopic(this.busyControl, "");
			this.busyControl.Name = "busyControl";
			// 
			// treeListHistory
			// 
            this.treeListHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcDateTime,
            this.tlcUpdatedBy,
            this.tlcRevision});
			resources.ApplyResources(this.treeListHistory, "treeListHistory");
			helpTopicProvider.SetHelpFile(this.treeListHistory, "");
			helpTopicProvider.SetHelpTopic(this.treeListHistory, "");
			this.treeListHistory.Name = "treeListHistory";
			this.treeListHistory.OptionsBehavior.AutoNodeHeight = false;
			this.treeListHistory.OptionsBehavior.AutoPopulateColumns = false;
			this.treeListHistory.OptionsBehavior.Editable = false;
			this.treeListHistory.OptionsMenu.EnableColumnMenu = false;
			this.treeListHistory.OptionsMenu.EnableFooterMenu = false;
			this.treeListHistory.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeListHistory.OptionsSelection.MultiSelect = true;
			this.treeListHistory.OptionsView.ShowButtons = false;
			this.treeListHistory.OptionsView.ShowFocusedFrame = false;
			this.treeListHistory.OptionsView.ShowIndicator = false;
			this.treeListHistory.OptionsView.ShowRoot = false;
			this.treeListHistory.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			this.treeListHistory.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeListHistory_MouseUp);
			this.treeListHistory.SelectionChanged += new System.EventHandler(this.treeListHistory_SelectionChanged);
			// 
			// tlcDateTime
			// 
			resources.ApplyResources(this.tlcDateTime, "tlcDateTime");
			this.tlcDateTime.FieldName = "Timestamp";
			this.tlcDateTime.Format.FormatString = "G";
			this.tlcDateTime.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.tlcDateTime.Name = "tlcDateTime";
			this.tlcDateTime.OptionsColumn.AllowEdit = false;
			this.tlcDateTime.OptionsColumn.AllowMove = false;
			this.tlcDateTime.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcDateTime.OptionsColumn.AllowSort = false;
			this.tlcDateTime.OptionsColumn.ReadOnly = true;
			this.tlcDateTime.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcUpdatedBy
			// 
			resources.ApplyResources(this.tlcUpdatedBy, "tlcUpdatedBy");
			this.tlcUpdatedBy.FieldName = "Username";
			this.tlcUpdatedBy.Name = "tlcUpdatedBy";
			this.tlcUpdatedBy.OptionsColumn.AllowEdit = false;
			this.tlcUpdatedBy.OptionsColumn.AllowMove = false;
			this.tlcUpdatedBy.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcUpdatedBy.OptionsColumn.AllowSort = false;
			this.tlcUpdatedBy.OptionsColumn.ReadOnly = true;
			this.tlcUpdatedBy.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcRevision
			// 
			resources.ApplyResources(this.tlcRevision, "tlcRevision");
			this.tlcRevision.FieldName = "Revision";
			this.tlcRevision.Name = "tlcRevision";
			this.tlcRevision.OptionsColumn.AllowEdit = false;
			this.tlcRevision.OptionsColumn.AllowMove = false;
			this.tlcRevision.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcRevision.OptionsColumn.AllowSort = false;
			this.tlcRevision.OptionsColumn.ReadOnly = true;
			this.tlcRevision.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// collapsibleSplitterLeft
			// 
			this.collapsibleSplitterLeft.AnimationDelay = 20;
			this.collapsibleSplitterLeft.AnimationStep = 20;
			this.collapsibleSplitterLeft.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitterLeft.ControlToHide = this.panelHide;
			resources.ApplyResources(this.collapsibleSplitterLeft, "collapsibleSplitterLeft");
			this.collapsibleSplitterLeft.ExpandParentForm = false;
			helpTopicProvider.SetHelpFile(this.collapsibleSplitterLeft, "");
			helpTopicProvider.SetHelpTopic(this.collapsibleSplitterLeft, "");
			this.collapsibleSplitterLeft.HotColor = System.Drawing.Color.Lavender;
			this.collapsibleSplitterLeft.Name = "collapsibleSplitterLeft";
			this.collapsibleSplitterLeft.TabStop = false;
			this.collapsibleSplitterLeft.UseAnimations = false;
			this.collapsibleSplitterLeft.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			// 
			// panelHide
			// 
			this.panelHide.Controls.Add(this.meComment);
			this.panelHide.Controls.Add(this.tlComment);
			this.panelHide.Controls.Add(this.buttonPanelControl1);
			resources.ApplyResources(this.panelHide, "panelHide");
			helpTopicProvider.SetHelpFile(this.panelHide, "");
			helpTopicProvider.SetHelpTopic(this.panelHide, "");
			this.panelHide.Name = "panelHide";
			// 
			// meComment
			// 
            resources.ApplyResources(this.meComment, "meComment");
			helpTopicProvider.SetHelpFile(this.meComment, "");
			helpTopicProvider.SetHelpTopic(this.meComment, "");
			this.meComment.Name = "meComment";
			this.meComment.Properties.ReadOnly = true;
			this.meComment.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			// 
			// tlComment
			// 
			resources.ApplyResources(this.tlComment, "tlComment");
			helpTopicProvider.SetHelpFile(this.tlComment, "");
			helpTopicProvider.SetHelpTopic(this.tlComment, "");
			this.tlComment.Name = "tlComment";
			// 
			// buttonPanelControl1
			// 
			this.buttonPanelControl1.ButtonDistance = 8;
			this.buttonPanelControl1.ButtonMargin = 4;
			this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl1.Buttons.Add(this.btnEdit);
			this.buttonPanelControl1.Buttons.Add(this.btnSave);
			this.buttonPanelControl1.Buttons.Add(this.btnCancel);
			this.buttonPanelControl1.Buttons.Add(this.btnRevert);
			this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.Custom;
            this.buttonPanelControl1.Controls.Add(this.btnEdit);
            this.buttonPanelControl1.Controls.Add(this.btnSave);
            this.buttonPanelControl1.Controls.Add(this.btnCancel);
            this.buttonPanelControl1.Controls.Add(this.btnRevert);
			this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.None;
			resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
			this.buttonPanelControl1.DrawSeparator = true;
			this.buttonPanelControl1.Expanded = false;
			helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
			helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
			this.buttonPanelControl1.Name = "buttonPanelControl1";
			// 
			// btnEdit
			// 
			helpTopicProvider.SetHelpFile(this.btnEdit, "");
			helpTopicProvider.SetHelpTopic(this.btnEdit, "");
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Tag = "LEFT";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnSave
			// 
			helpTopicProvider.SetHelpFile(this.btnSave, "");
			helpTopicProvider.SetHelpTopic(this.btnSave, "");
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Tag = "LEFT";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			helpTopicProvider.SetHelpFile(this.btnCancel, "");
			helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Tag = "LEFT";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnRevert
			// 
			helpTopicProvider.SetHelpFile(this.btnRevert, "");
			helpTopicProvider.SetHelpTopic(this.btnRevert, "");
			resources.ApplyResources(this.btnRevert, "btnRevert");
			this.btnRevert.Name = "btnRevert";
			this.btnRevert.Tag = "LEFT";
			this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
			// 
			// popupMenuDiff
			// 
			this.popupMenuDiff.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiToadDiff),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiUpdateHistory, true)});
			this.popupMenuDiff.Manager = this.barManager;
			this.popupMenuDiff.Name = "popupMenuDiff";
			this.popupMenuDiff.CloseUp += new System.EventHandler(this.popupMenuDiff_CloseUp);
			this.popupMenuDiff.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuDiff_BeforePopup);
			// 
			// HistoryControl
			// 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.collapsibleSplitterLeft);
            this.Controls.Add(this.panelHide);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "HistoryControl";
			resources.ApplyResources(this, "$this");
			this.Tag = "";
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeListHistory)).EndInit();
			this.panelHide.ResumeLayout(false);
			this.panelHide.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
			((System.Windows.Forms.Control)this.buttonPanelControl1).ResumeLayout(false);
			((System.Windows.Forms.Control)this.buttonPanelControl1).PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuDiff)).EndInit();
			base.ResumeLayout(false);
        }

        #endregion
    }
}
