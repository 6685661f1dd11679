/*
 * Shows a modal page where the user picks a target revision for each version-controlled object,
 * then builds the DDL script that moves the database from its recorded revision to that target.
 * The static entry points (ShowDatabase, ShowObject, ShowLatestObject, ShowLatestObjects) suspend
 * repository notifications, ask the repository for a TrlHistory per object, may confirm with the
 * user when nothing changed, and open the form on the UI thread. After construction, AssignObject
 * or AssignObjectList fills trlHistories. Every tree builder, status update, menu handler and
 * GetScript reads that list, so one of the Assign calls must run before the form is shown. The
 * tree can be grouped by change kind, by object with its revisions as children, or flattened by
 * timestamp. Target edits mutate the shared TrlHistory objects, and GetScript rebuilds the script
 * from them on each call.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.SqlScript;
using Toad = Quest.Toad;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;

namespace Quest.Toad.VersionControl.Forms
{
	/// <summary>
	/// Summary description for ExamineHistoryDoe.
	/// </summary>
	public sealed class ExamineHistoryDoe : Doe.BaseDoeForm
	{
		// Designer fields *********************************

		private System.ComponentModel.IContainer components;
		private Doe.Base.DoePageControl doePageControlVC;
		private DevExpress.XtraEditors.PanelControl panelLeft;
		private DevExpress.XtraEditors.CheckEdit ceViewByChange;
		private DevExpress.XtraEditors.CheckEdit ceViewByTimestamp;
		private DevExpress.XtraEditors.CheckEdit ceViewByObject;
		private Quest.Toad.TreeList.ToadTreeList listObjects;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcText;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTimestamp;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.GroupControl gcStatus;
		private DevExpress.XtraEditors.TextEdit teDatabaseTimestamp;
		private DevExpress.XtraEditors.TextEdit teTargetTimestamp;
		private DevExpress.XtraEditors.TextEdit teDatabase;
		private DevExpress.XtraEditors.TextEdit teTarget;
		private DevExpress.XtraEditors.LabelControl labelDatabaseRevision;
		private DevExpress.XtraEditors.LabelControl labelTargetRevision;
		private DevExpress.XtraBars.PopupMenu popupMenuTrl;
		private DevExpress.XtraBars.PopupMenu popupMenuHistory;
		private DevExpress.XtraEditors.CheckEdit ceOnlyChanged;
		private DevExpress.XtraEditors.GroupControl gcOptions;
		private DevExpress.XtraEditors.CheckEdit ceIncludeName;
		private DevExpress.XtraEditors.CheckEdit ceIncludeTimestamp;
		private DevExpress.XtraEditors.CheckEdit ceIncludeRevision;
		private DevExpress.XtraEditors.CheckEdit ceIncludeComments;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.PanelControl panelRight;
		/// <summary>
		/// Must be checked for GetScript to return a script without an error whenever
		/// UpdateEditorScript reports a create step or a log entry with CrcAfter zero.
		/// </summary>
		private DevExpress.XtraEditors.CheckEdit ceAllowDrop;
		private DevExpress.XtraEditors.MemoEdit memoEdit1;
		// Design fields *********************************

		private Toad.Doe.ScriptInfo scriptToRun;
		/// <summary>
		/// Object or schema the form was constructed for; its connection becomes the form's
		/// Connection, and in AssignObject it supplies the scheme used to resolve the display name.
		/// </summary>
		private Trl.ITrl schemaTrl;
		private Hashtable comments = new Hashtable();
		/// <summary>
		/// When false, the Exclude Object and Set Target Version items are never built and
		/// ToggleFocusedHistory does nothing, so targets stay as the repository computed them.
		/// </summary>
		private bool allowTargetChange = true;
		/// <summary>
		/// Set on the first popup so each menu's items are added only once; the items therefore
		/// reflect allowTargetChange at that moment.
		/// </summary>
		private bool builtTrlMenu;
		private bool builtHistoryMenu;
		/// <summary>
		/// Shared history per object, set by AssignObject or AssignObjectList. Every view builder
		/// and UpdateEditorScript iterate it, and edits to a TrlHistory's TargetVersion here change
		/// the generated script.
		/// </summary>
		private SortedList<Trl.ITrl, TrlHistory> trlHistories;
		/// <summary>
		/// Node that had focus before a right-click on a different node; both popup CloseUp
		/// handlers put focus back on it and then clear it.
		/// </summary>
		private TreeListNode restoreNode;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout. The three view CheckEdits share RadioGroupIndex 1, so checking one
		/// unchecks the others, and all three route to ceViewByChange_CheckedChanged, which
		/// rebuilds the tree for whichever view is checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExamineHistoryDoe));
			this.doePageControlVC = new Quest.Toad.Doe.Base.DoePageControl();
			this.panelLeft = new DevExpress.XtraEditors.PanelControl();
			this.listObjects = new Quest.Toad.TreeList.ToadTreeList();
			this.tlcText = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcTimestamp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.ceViewByChange = new DevExpress.XtraEditors.CheckEdit();
			this.ceViewByTimestamp = new DevExpress.XtraEditors.CheckEdit();
			this.ceViewByObject = new DevExpress.XtraEditors.CheckEdit();
			this.panelRight = new DevExpress.XtraEditors.PanelControl();
			this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
			this.ceAllowDrop = new DevExpress.XtraEditors.CheckEdit();
			this.gcOptions = new DevExpress.XtraEditors.GroupControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.ceIncludeName = new DevExpress.XtraEditors.CheckEdit();
			this.ceIncludeTimestamp = new DevExpress.XtraEditors.CheckEdit();
			this.ceIncludeRevision = new DevExpress.XtraEditors.CheckEdit();
			this.ceIncludeComments = new DevExpress.XtraEditors.CheckEdit();
			this.ceOnlyChanged = new DevExpress.XtraEditors.CheckEdit();
			this.gcStatus = new DevExpress.XtraEditors.GroupControl();
			this.teDatabaseTimestamp = new DevExpress.XtraEditors.TextEdit();
			this.teTargetTimestamp = new DevExpress.XtraEditors.TextEdit();
			this.teDatabase = new DevExpress.XtraEditors.TextEdit();
			this.teTarget = new DevExpress.XtraEditors.TextEdit();
			this.labelDatabaseRevision = new DevExpress.XtraEditors.LabelControl();
			this.labelTargetRevision = new DevExpress.XtraEditors.LabelControl();
			this.popupMenuTrl = new DevExpress.XtraBars.PopupMenu(this.components);
			this.popupMenuHistory = new DevExpress.XtraBars.PopupMenu(this.components);
			this.doePageControlVC.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelLeft)).BeginInit();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listObjects)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByChange.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByTimestamp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByObject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelRight)).BeginInit();
			this.panelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceAllowDrop.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gcOptions)).BeginInit();
			this.gcOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeTimestamp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeRevision.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeComments.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceOnlyChanged.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gcStatus)).BeginInit();
			this.gcStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.teDatabaseTimestamp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teTargetTimestamp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teTarget.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuTrl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuHistory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// doePageControlVC
			// 
			this.doePageControlVC.Controls.Add(this.panelLeft);
			this.doePageControlVC.Controls.Add(this.panelRight);
			this.doePageControlVC.Description = null;
			this.helpTopicProvider.SetHelpFile(this.doePageControlVC, "");
			this.helpTopicProvider.SetHelpTopic(this.doePageControlVC, "");
			this.doePageControlVC.ImageIndex = 44;
			resources.ApplyResources(this.doePageControlVC, "doePageControlVC");
			this.doePageControlVC.Name = "doePageControlVC";
			this.doePageControlVC.ShowLabel = false;
			this.doePageControlVC.ShowPage = true;
			this.toolTip.SetSuperTip(this.doePageControlVC, null);
			// 
			// panelLeft
			// 
			this.panelLeft.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelLeft.Controls.Add(this.listObjects);
			this.panelLeft.Controls.Add(this.ceViewByChange);
			this.panelLeft.Controls.Add(this.ceViewByTimestamp);
			this.panelLeft.Controls.Add(this.ceViewByObject);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.helpTopicProvider.SetHelpFile(this.panelLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.panelLeft, "");
			this.panelLeft.Name = "panelLeft";
			this.toolTip.SetSuperTip(this.panelLeft, null);
			// 
			// listObjects
			// 
			this.listObjects.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.tlcText,
				this.tlcTimestamp});
			resources.ApplyResources(this.listObjects, "listObjects");
			this.globalImageListManager.SetGlobalImageList(this.listObjects, ((System.Collections.Specialized.StringCollection)(resources.GetObject("listObjects.GlobalImageList"))));
			this.helpTopicProvider.SetHelpFile(this.listObjects, "");
			this.helpTopicProvider.SetHelpTopic(this.listObjects, "");
			this.listObjects.Name = "listObjects";
			this.listObjects.BeginUnboundLoad();
			this.listObjects.AppendNode(new object[] { null, null }, -1, 111, 111, 62);
			this.listObjects.AppendNode(new object[] { null, null }, 0, -1, -1, 348);
			this.listObjects.AppendNode(new object[] { null, null }, 0, 206, 206, -1);
			this.listObjects.AppendNode(new object[] { null, null }, 0, -1, -1, -1);
			this.listObjects.AppendNode(new object[] { null, null }, -1, 111, 111, -1);
			this.listObjects.EndUnboundLoad();
			this.listObjects.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.listObjects.OptionsView.ShowFocusedFrame = false;
			this.listObjects.OptionsView.ShowIndicator = false;
			this.listObjects.OptionsView.ShowVertLines = false;
			this.listObjects.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemCheckEdit1});
			this.listObjects.ToolTipController = this.toolTip;
			this.listObjects.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.listObjects_GetStateImage);
			this.listObjects.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listObjects_MouseUp);
			this.listObjects.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.listObjects_FocusedNodeChanged);
			this.listObjects.DoubleClick += new System.EventHandler(this.listObjects_DoubleClick);
			// 
			// tlcText
			// 
			resources.ApplyResources(this.tlcText, "tlcText");
			this.tlcText.FieldName = "Text";
			this.tlcText.Name = "tlcText";
			this.tlcText.OptionsColumn.AllowEdit = false;
			this.tlcText.OptionsColumn.AllowSort = false;
			this.tlcText.OptionsColumn.ReadOnly = true;
			this.tlcText.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcTimestamp
			// 
			resources.ApplyResources(this.tlcTimestamp, "tlcTimestamp");
			this.tlcTimestamp.FieldName = "Timestamp";
			this.tlcTimestamp.Name = "tlcTimestamp";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.RadioGroupIndex = 0;
			// 
			// ceViewByChange
			// 
			resources.ApplyResources(this.ceViewByChange, "ceViewByChange");
			this.helpTopicProvider.SetHelpFile(this.ceViewByChange, "");
			this.helpTopicProvider.SetHelpTopic(this.ceViewByChange, "");
			this.ceViewByChange.Name = "ceViewByChange";
			this.ceViewByChange.Properties.Caption = resources.GetString("ceViewByChange.Properties.Caption");
			this.ceViewByChange.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ceViewByChange.Properties.RadioGroupIndex = 1;
			this.ceViewByChange.TabStop = false;
			this.ceViewByChange.CheckedChanged += new System.EventHandler(this.ceViewByChange_CheckedChanged);
			// 
			// ceViewByTimestamp
			// 
			resources.ApplyResources(this.ceViewByTimestamp, "ceViewByTimestamp");
			this.helpTopicProvider.SetHelpFile(this.ceViewByTimestamp, "");
			this.helpTopicProvider.SetHelpTopic(this.ceViewByTimestamp, "");
			this.ceViewByTimestamp.Name = "ceViewByTimestamp";
			this.ceViewByTimestamp.Properties.Caption = resources.GetString("ceViewByTimestamp.Properties.Caption");
			this.ceViewByTimestamp.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ceViewByTimestamp.Properties.RadioGroupIndex = 1;
			this.ceViewByTimestamp.TabStop = false;
			this.ceViewByTimestamp.CheckedChanged += new System.EventHandler(this.ceViewByChange_CheckedChanged);
			// 
			// ceViewByObject
			// 
			resources.ApplyResources(this.ceViewByObject, "ceViewByObject");
			this.helpTopicProvider.SetHelpFile(this.ceViewByObject, "");
			this.helpTopicProvider.SetHelpTopic(this.ceViewByObject, "");
			this.ceViewByObject.Name = "ceViewByObject";
			this.ceViewByObject.Properties.Caption = resources.GetString("ceViewByObject.Properties.Caption");
			this.ceViewByObject.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.ceViewByObject.Properties.RadioGroupIndex = 1;
			this.ceViewByObject.CheckedChanged += new System.EventHandler(this.ceViewByChange_CheckedChanged);
			// 
			// panelRight
			// 
			this.panelRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelRight.Controls.Add(this.memoEdit1);
			this.panelRight.Controls.Add(this.ceAllowDrop);
			this.panelRight.Controls.Add(this.gcOptions);
			this.panelRight.Controls.Add(this.gcStatus);
			resources.ApplyResources(this.panelRight, "panelRight");
			this.helpTopicProvider.SetHelpFile(this.panelRight, "");
			this.helpTopicProvider.SetHelpTopic(this.panelRight, "");
			this.panelRight.Name = "panelRight";
			this.toolTip.SetSuperTip(this.panelRight, null);
			// 
			// memoEdit1
			// 
			resources.ApplyResources(this.memoEdit1, "memoEdit1");
			this.helpTopicProvider.SetHelpFile(this.memoEdit1, "");
			this.helpTopicProvider.SetHelpTopic(this.memoEdit1, "");
			this.memoEdit1.Name = "memoEdit1";
			this.memoEdit1.Properties.AcceptsReturn = false;
			this.memoEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.memoEdit1.Properties.Appearance.Options.UseBackColor = true;
			this.memoEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.memoEdit1.Properties.ReadOnly = true;
			this.memoEdit1.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.memoEdit1.ToolTipController = this.toolTip;
			// 
			// ceAllowDrop
			// 
			resources.ApplyResources(this.ceAllowDrop, "ceAllowDrop");
			this.helpTopicProvider.SetHelpFile(this.ceAllowDrop, "");
			this.helpTopicProvider.SetHelpTopic(this.ceAllowDrop, "");
			this.ceAllowDrop.Name = "ceAllowDrop";
			this.ceAllowDrop.Properties.Caption = resources.GetString("ceAllowDrop.Properties.Caption");
			this.ceAllowDrop.CheckedChanged += new System.EventHandler(this.ceOnlyChanged_CheckedChanged);
			// 
			// gcOptions
			// 
			this.gcOptions.Controls.Add(this.labelControl1);
			this.gcOptions.Controls.Add(this.ceIncludeName);
			this.gcOptions.Controls.Add(this.ceIncludeTimestamp);
			this.gcOptions.Controls.Add(this.ceIncludeRevision);
			this.gcOptions.Controls.Add(this.ceIncludeComments);
			this.gcOptions.Controls.Add(this.ceOnlyChanged);
			resources.ApplyResources(this.gcOptions, "gcOptions");
			this.helpTopicProvider.SetHelpFile(this.gcOptions, "");
			this.helpTopicProvider.SetHelpTopic(this.gcOptions, "");
			this.gcOptions.Name = "gcOptions";
			this.toolTip.SetSuperTip(this.gcOptions, null);
			// 
			// labelControl1
			// 
			this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// ceIncludeName
			// 
			resources.ApplyResources(this.ceIncludeName, "ceIncludeName");
			this.helpTopicProvider.SetHelpFile(this.ceIncludeName, "");
			this.helpTopicProvider.SetHelpTopic(this.ceIncludeName, "");
			this.ceIncludeName.Name = "ceIncludeName";
			this.ceIncludeName.Properties.Caption = resources.GetString("ceIncludeName.Properties.Caption");
			// 
			// ceIncludeTimestamp
			// 
			resources.ApplyResources(this.ceIncludeTimestamp, "ceIncludeTimestamp");
			this.helpTopicProvider.SetHelpFile(this.ceIncludeTimestamp, "");
			this.helpTopicProvider.SetHelpTopic(this.ceIncludeTimestamp, "");
			this.ceIncludeTimestamp.Name = "ceIncludeTimestamp";
			this.ceIncludeTimestamp.Properties.Caption = resources.GetString("ceIncludeTimestamp.Properties.Caption");
			// 
			// ceIncludeRevision
			// 
			resources.ApplyResources(this.ceIncludeRevision, "ceIncludeRevision");
			this.helpTopicProvider.SetHelpFile(this.ceIncludeRevision, "");
			this.helpTopicProvider.SetHelpTopic(this.ceIncludeRevision, "");
			this.ceIncludeRevision.Name = "ceIncludeRevision";
			this.ceIncludeRevision.Properties.Caption = resources.GetString("ceIncludeRevision.Properties.Caption");
			// 
			// ceIncludeComments
			// 
			resources.ApplyResources(this.ceIncludeComments, "ceIncludeComments");
			this.helpTopicProvider.SetHelpFile(this.ceIncludeComments, "");
			this.helpTopicProvider.SetHelpTopic(this.ceIncludeComments, "");
			this.ceIncludeComments.Name = "ceIncludeComments";
			this.ceIncludeComments.Properties.Caption = resources.GetString("ceIncludeComments.Properties.Caption");
			// 
			// ceOnlyChanged
			// 
			resources.ApplyResources(this.ceOnlyChanged, "ceOnlyChanged");
			this.helpTopicProvider.SetHelpFile(this.ceOnlyChanged, "");
			this.helpTopicProvider.SetHelpTopic(this.ceOnlyChanged, "");
			this.ceOnlyChanged.Name = "ceOnlyChanged";
			this.ceOnlyChanged.Properties.Caption = resources.GetString("ceOnlyChanged.Properties.Caption");
			this.ceOnlyChanged.CheckedChanged += new System.EventHandler(this.ceOnlyChanged_CheckedChanged);
			// 
			// gcStatus
			// 
			this.gcStatus.Controls.Add(this.teDatabaseTimestamp);
			this.gcStatus.Controls.Add(this.teTargetTimestamp);
			this.gcStatus.Controls.Add(this.teDatabase);
			this.gcStatus.Controls.Add(this.teTarget);
			this.gcStatus.Controls.Add(this.labelDatabaseRevision);
			this.gcStatus.Controls.Add(this.labelTargetRevision);
			resources.ApplyResources(this.gcStatus, "gcStatus");
			this.helpTopicProvider.SetHelpFile(this.gcStatus, "");
			this.helpTopicProvider.SetHelpTopic(this.gcStatus, "");
			this.gcStatus.Name = "gcStatus";
			this.toolTip.SetSuperTip(this.gcStatus, null);
			// 
			// teDatabaseTimestamp
			// 
			resources.ApplyResources(this.teDatabaseTimestamp, "teDatabaseTimestamp");
			this.helpTopicProvider.SetHelpFile(this.teDatabaseTimestamp, "");
			this.helpTopicProvider.SetHelpTopic(this.teDatabaseTimestamp, "");
			this.teDatabaseTimestamp.Name = "teDatabaseTimestamp";
			this.teDatabaseTimestamp.Properties.ReadOnly = true;
			// 
			// teTargetTimestamp
			// 
			resources.ApplyResources(this.teTargetTimestamp, "teTargetTimestamp");
			this.helpTopicProvider.SetHelpFile(this.teTargetTimestamp, "");
			this.helpTopicProvider.SetHelpTopic(this.teTargetTimestamp, "");
			this.teTargetTimestamp.Name = "teTargetTimestamp";
			this.teTargetTimestamp.Properties.ReadOnly = true;
			// 
			// teDatabase
			// 
			resources.ApplyResources(this.teDatabase, "teDatabase");
			this.helpTopicProvider.SetHelpFile(this.teDatabase, "");
			this.helpTopicProvider.SetHelpTopic(this.teDatabase, "");
			this.teDatabase.Name = "teDatabase";
			this.teDatabase.Properties.ReadOnly = true;
			// 
			// teTarget
			// 
			resources.ApplyResources(this.teTarget, "teTarget");
			this.helpTopicProvider.SetHelpFile(this.teTarget, "");
			this.helpTopicProvider.SetHelpTopic(this.teTarget, "");
			this.teTarget.Name = "teTarget";
			this.teTarget.Properties.ReadOnly = true;
			// 
			// labelDatabaseRevision
			// 
			resources.ApplyResources(this.labelDatabaseRevision, "labelDatabaseRevision");
			this.helpTopicProvider.SetHelpFile(this.labelDatabaseRevision, "");
			this.helpTopicProvider.SetHelpTopic(this.labelDatabaseRevision, "");
			this.labelDatabaseRevision.Name = "labelDatabaseRevision";
			// 
			// labelTargetRevision
			// 
			resources.ApplyResources(this.labelTargetRevision, "labelTargetRevision");
			this.helpTopicProvider.SetHelpFile(this.labelTargetRevision, "");
			this.helpTopicProvider.SetHelpTopic(this.labelTargetRevision, "");
			this.labelTargetRevision.Name = "labelTargetRevision";
			// 
			// popupMenuTrl
			// 
			this.popupMenuTrl.Name = "popupMenuTrl";
			// 
			// popupMenuHistory
			// 
			this.popupMenuHistory.Name = "popupMenuHistory";
			// 
			// ExamineHistoryDoe
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.doePageControlVC);
			this.helpTopicProvider.SetHelpFile(this, "toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Version_Control\\Alter_Version_Controlled_Objects.htm");
			this.Name = "ExamineHistoryDoe";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
				this.doePageControlVC});
			this.ShowIcon = false;
			this.ShowSqlPage = true;
			this.toolTip.SetSuperTip(this, null);
			this.RefreshClicked += new System.EventHandler(this.ExamineHistoryDoe_RefreshClicked);
			this.Controls.SetChildIndex(this.doePageControlVC, 0);
			this.doePageControlVC.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelLeft)).EndInit();
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listObjects)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByChange.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByTimestamp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceViewByObject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelRight)).EndInit();
			this.panelRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceAllowDrop.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gcOptions)).EndInit();
			this.gcOptions.ResumeLayout(false);
			this.gcOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeTimestamp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeRevision.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIncludeComments.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceOnlyChanged.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gcStatus)).EndInit();
			this.gcStatus.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.teDatabaseTimestamp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teTargetTimestamp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teTarget.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuTrl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuHistory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#region constructors *****************************************************

		/// <summary>
		/// Single-object constructor: takes the connection from the trl and titles the form with
		/// the resolved type name and object name. Both popup menus are attached to the main form's
		/// bar manager so their items can be created on demand in BeforePopup.
		/// </summary>
		public ExamineHistoryDoe(Trl.ITrl schemaTrl)
		{
			InitializeComponent();

			this.schemaTrl = schemaTrl;

			Connection = schemaTrl.Connection;
			this.Text = Global.GetString(typeof(ExamineHistoryDoe), "Update {0} {1}", schemaTrl.Connection.Scheme.ResolveDisplayName(schemaTrl.Connection, schemaTrl.Parser.Type),
				TrlScheme.ObjectName(schemaTrl));

			popupMenuTrl.Manager = Global.MainForm.BarManager;
			popupMenuTrl.BeforePopup += new CancelEventHandler(popupMenuTrl_BeforePopup);
			popupMenuTrl.CloseUp += new EventHandler(popupMenuTrl_CloseUp);

			popupMenuHistory.Manager = Global.MainForm.BarManager;
			popupMenuHistory.BeforePopup += new CancelEventHandler(popupMenuHistory_BeforePopup);
			popupMenuHistory.CloseUp += new EventHandler(popupMenuHistory_CloseUp);
		}

		/// <summary>
		/// Multi-object constructor used by ShowObjectsDoe; the first trl only supplies the
		/// connection. With a null or empty list it sets DialogResult to Cancel and returns before
		/// the popup menus are hooked.
		/// </summary>
		public ExamineHistoryDoe(List<Trl.ITrl> trls)
		{
			InitializeComponent();

			if (trls != null && trls.Count > 0)
			{
				this.schemaTrl = trls[0];
				Connection = this.schemaTrl.Connection;
			}
			else
			{
				DialogResult = DialogResult.Cancel;
				return;
			}

			// No database type name is known because multiple trls
			// may be available for different schema types.
			DatabaseType = null;

			popupMenuTrl.Manager = Global.MainForm.BarManager;
			popupMenuTrl.BeforePopup += new CancelEventHandler(popupMenuTrl_BeforePopup);
			popupMenuTrl.CloseUp += new EventHandler(popupMenuTrl_CloseUp);

			popupMenuHistory.Manager = Global.MainForm.BarManager;
			popupMenuHistory.BeforePopup += new CancelEventHandler(popupMenuHistory_BeforePopup);
			popupMenuHistory.CloseUp += new EventHandler(popupMenuHistory_CloseUp);
		}

		#endregion constructors *****************************************************
		#region base overrides *****************************************************

		/// <summary>
		/// Rebuilds scriptToRun from the current targets every time it is called. When the script
		/// has a create step or a CrcAfter-zero entry and ceAllowDrop is unchecked, it adds an
		/// error tied to ceAllowDrop on the page; otherwise it empties the error list.
		/// </summary>
		public override Toad.Doe.ScriptInfo GetScript()
		{
			bool hasCreates = UpdateEditorScript();

			if (hasCreates && !ceAllowDrop.Checked)
			{
				scriptToRun.Errors.Add(new ScriptError("Allow drops unchecked", "Please read the warning and check", doePageControlVC, ceAllowDrop, null));
			}
			else
			{
				scriptToRun.Errors.Clear();
			}

			return scriptToRun;
		}

		/// <summary>
		/// Loads several histories and rebuilds the tree. For exactly one object with target
		/// changes disallowed, ceOnlyChanged is turned off so the object stays listed in the
		/// by-object view even when it has no changes. The explicit call afterwards builds the tree
		/// for the view that is checked.
		/// </summary>
		internal void AssignObjectList(SortedList<Trl.ITrl, TrlHistory> trlHistories, bool allowTargetChange)
		{
			this.allowTargetChange = allowTargetChange;
			this.trlHistories = trlHistories;
			// No database type name is known because multiple trls
			// may be available for different schema types.
			DatabaseType = null;

			this.Text = Global.GetString(typeof(ExamineHistoryDoe), "Update Multiple Objects");

			if (trlHistories.Count == 1 && !allowTargetChange)
			{
				ceOnlyChanged.Checked = false;
			}
			ceViewByChange_CheckedChanged(null, null);
		}

		/// <summary>
		/// Wraps one history in a fresh list keyed by its trl. It reads schemaTrl for the caption,
		/// so it relies on the ITrl constructor having run first, as ShowObjectDoe does.
		/// </summary>
		internal void AssignObject(TrlHistory trlHistory, bool allowTargetChange)
		{
			this.allowTargetChange = allowTargetChange;
			this.trlHistories = new SortedList<ITrl, TrlHistory>();
			this.trlHistories.Add(trlHistory.Trl, trlHistory);

			// No database type name is known because multiple trls
			// may be available for different schema types.
			DatabaseType = null;

			this.Text = Global.GetString(typeof(ExamineHistoryDoe), "Update {0} {1}", schemaTrl.Connection.Scheme.ResolveDisplayName(trlHistory.Trl.Connection, trlHistory.Trl.Parser.Type),
				TrlScheme.ObjectName(trlHistory.Trl));

			ceViewByChange_CheckedChanged(null, null);
		}

		/// <summary>
		/// Builds one root per object with a child per revision. Roots are tagged with their
		/// TrlHistory and children with their IDatabaseObjectHistory. This is the only view with
		/// revision nodes, which ToggleFocusedHistory and the history popup need.
		/// </summary>
		private void ViewObjectListByObject()
		{
			foreach (ITrl trl in trlHistories.Keys)
			{
				TrlHistory history = trlHistories[trl];
				// With ceOnlyChanged checked, unchanged objects are skipped, except SqlScriptTrl
				// entries, which always appear.
				if (!history.HasChanges && ceOnlyChanged.Checked && !(history.Trl is SqlScriptTrl))
				{
					continue;
				}

				ITrlImages images = trl as ITrlImages;

				int imageIndex = -1;
				int selectImageIndex = -1;
				int stateImageIndex = -1;
				if (images != null)
				{
					imageIndex = images.ImageIndex;
					selectImageIndex = images.SelectedImageIndex;
					stateImageIndex = images.StateImageIndex;
				}
				TreeListNode parentNode = listObjects.AppendNode(new object[] { TrlScheme.ObjectName(trl) }, -1, imageIndex, selectImageIndex, stateImageIndex);
				parentNode.Tag = history;

				foreach (IDatabaseObjectHistory objectHistory in history.GetHistories())
				{
					// Each child starts without images. The target revision gets the check state
					// image and the database's revision the undo image, but a log entry whose
					// CrcAfter is zero replaces the undo image with the delete one.
					stateImageIndex = imageIndex = -1;
					if (history.TargetVersion != null && history.TargetVersion.CreateRevision == objectHistory.Revision)
					{
						stateImageIndex = 348; // check
					}

					if (history.DatabaseVersion != null && history.DatabaseVersion.CreateRevision == objectHistory.Revision)
					{
						imageIndex = 206; // undo
					}

					LogEntry entry = history.GetLogEntry(objectHistory.Revision);
					if (entry != null && entry.CrcAfter == 0)
					{
						imageIndex = 138; // delete
					}
					string name = Global.GetString(typeof(ExamineHistoryDoe), "{0}: {1}", objectHistory.Revision, objectHistory.Comment);
					TreeListNode childNode = listObjects.AppendNode(new object[] { name }, parentNode.Id, imageIndex, imageIndex, stateImageIndex);
					childNode.Tag = objectHistory;
				}

				// Roots start expanded only when the object has a pending alter, create or drop.
				parentNode.Expanded = history.IsTargetAlter || history.IsTargetCreate || history.IsTargetDrop;
			}
		}

		/// <summary>
		/// Groups objects under three fixed roots: Alter, Create and Drop. Each object goes under
		/// drop if it is a pending drop, else alter, else create, and objects with none of these
		/// are left out. Object nodes carry their TrlHistory as tag while the three roots carry
		/// none.
		/// </summary>
		private void ViewObjectListByChangeType()
		{
			TreeListNode alterRootNode = listObjects.AppendNode(new object[] { Global.GetString(typeof(ExamineHistoryDoe), "Alter") }, -1, 60, 60, -1);
			TreeListNode createRootNode = listObjects.AppendNode(new object[] { Global.GetString(typeof(ExamineHistoryDoe), "Create") }, -1, 62, 62, -1);
			TreeListNode dropRootNode = listObjects.AppendNode(new object[] { Global.GetString(typeof(ExamineHistoryDoe), "Drop") }, -1, 138, 138, -1);

			foreach (TrlHistory history in trlHistories.Values)
			{
				ITrl trl = history.Trl;

				ITrlImages images = trl as ITrlImages;

				int imageIndex = -1;
				int selectImageIndex = -1;
				int stateImageIndex = -1;
				if (images != null)
				{
					imageIndex = images.ImageIndex;
					selectImageIndex = images.SelectedImageIndex;
					stateImageIndex = images.StateImageIndex;
				}

				TreeListNode rootNode = null;

				if (history.IsTargetDrop)
				{
					stateImageIndex = 138; // delete
					rootNode = dropRootNode;
				}
				else if (history.IsTargetAlter)
				{
					stateImageIndex = 60; // alter
					rootNode = alterRootNode;
				}
				else if (history.IsTargetCreate)
				{
					stateImageIndex = 62; // new
					rootNode = createRootNode;
				}
				else
				{
					continue; // not sure what to do with these guys
				}
				string name = TrlScheme.ObjectName(trl);
				TreeListNode childNode = listObjects.AppendNode(new object[] { name }, rootNode.Id, imageIndex, imageIndex, stateImageIndex);
				childNode.Tag = history;
			}
		}

		/// <summary>
		/// Flattens pending changes into one list ordered by HistoryDateComparer. It adds one row
		/// per dropped or created object at its target revision, and one row per alter revision
		/// from the target onward until the database's revision is met. Objects with no target, or
		/// already at it, produce nothing.
		/// </summary>
		private void ViewObjectListByTimestamp()
		{
			SortedList<IDatabaseObjectHistory, TrlHistory> sortedList = new SortedList<IDatabaseObjectHistory, TrlHistory>(new HistoryDateComparer());

			foreach (TrlHistory history in trlHistories.Values)
			{
				if (history == null)
				{
					continue;
				}

				if ((history.TargetVersion == null) || (history.DatabaseVersion == history.TargetVersion))
				{
					continue; // not loading either a version or the database is already at the target version
				}

				bool foundDb = (history.DatabaseVersion == null);
				bool foundTarget = false;

				foreach (IDatabaseObjectHistory objectHistory in history.GetHistories())
				{
					LogEntry entry = history.GetLogEntry(objectHistory.Revision);

					// The walk stops at the database's revision only after the target has been
					// seen; if the database revision comes first, the walk goes on past it.
					if ((!foundDb) && (objectHistory.Revision == history.DatabaseVersion.CreateRevision))
					{
						foundDb = true;
						if (foundTarget)
						{
							break;
						}
					}

					if ((!foundTarget) && (history.TargetVersion != null) && (objectHistory.Revision == history.TargetVersion.CreateRevision))
					{
						foundTarget = true;
					}

					if (history.IsTargetDrop)
					{
						if (foundTarget)
						{
							// SortedList.Add throws when the comparer ranks this revision equal to
							// one already added, so the comparer has to tell apart every revision
							// collected here.
							sortedList.Add(objectHistory, history);
							break;
						}
					}
					if (history.IsTargetCreate)
					{
						if (foundTarget)
						{
							sortedList.Add(objectHistory, history);
							break;
						}
					}
					if (history.IsTargetAlter)
					{
						if (foundTarget)
						{
							sortedList.Add(objectHistory, history);
						}
					}
				}
			}

			// Rows are appended at top level in comparer order, each tagged with its TrlHistory,
			// so a row's revision appears only in its caption.
			foreach (IDatabaseObjectHistory objectHistory in sortedList.Keys)
			{
				TrlHistory history = sortedList[objectHistory];

				ITrl trl = history.Trl;

				ITrlImages images = trl as ITrlImages;

				int imageIndex = -1;
				int selectImageIndex = -1;
				int stateImageIndex = -1;
				if (images != null)
				{
					imageIndex = images.ImageIndex;
					selectImageIndex = images.SelectedImageIndex;
					stateImageIndex = images.StateImageIndex;
				}

				if (history.IsTargetDrop)
				{
					stateImageIndex = 138; // delete
				}
				else if (history.IsTargetAlter)
				{
					stateImageIndex = 60; // alter
				}
				else if (history.IsTargetCreate)
				{
					stateImageIndex = 62; // new
				}

				string name = Global.GetString(typeof(ExamineHistoryDoe), "{0}: {1}: {2}", TrlScheme.ObjectName(trl), objectHistory.Revision, objectHistory.Comment);
				TreeListNode childNode = listObjects.AppendNode(new object[] { name }, -1, imageIndex, imageIndex, stateImageIndex);
				childNode.Tag = history;
			}
		}

		/// <summary>
		/// Null nodes are ignored; otherwise only the status boxes are refreshed.
		/// </summary>
		private void UpdateUI(TreeListNode node)
		{
			if (node != null)
			{
				UpdateStatusDisplay(node);
			}
		}

		/// <summary>
		/// Collects one DDL entry per revision that must run, walking each history the same way as
		/// the timestamp view. It then sorts the entries with HistoryPairComparer and turns each
		/// into a NotificationInfo. Returns true when any step at or after the target has a log
		/// entry with CrcAfter zero, or is a full re-create of a non-script object still in the
		/// database; GetScript uses this to require ceAllowDrop.
		/// </summary>
		private bool UpdateEditorScript()
		{
			bool hasCreates = false;
			List<KeyValuePair<IDatabaseObjectHistory, string>> ddlList = new List<KeyValuePair<IDatabaseObjectHistory, string>>();

			foreach (TrlHistory trlHistory in trlHistories.Values)
			{
				// Histories without a target are passed over. This is how Exclude Object and a
				// toggled-off target remove an object from the script.
				if ((trlHistory == null) || (trlHistory.TargetVersion == null))
				{
					continue;
				}

				if ((trlHistory.TargetVersion != null) && (trlHistory.DatabaseVersion == trlHistory.TargetVersion))
				{
					continue; // not loading either a version or the database is already at the target version
				}

				bool foundDb = (trlHistory.DatabaseVersion == null);
				bool foundTarget = false;

				foreach (IDatabaseObjectHistory objectHistory in trlHistory.GetHistories())
				{
					LogEntry entry = trlHistory.GetLogEntry(objectHistory.Revision);

					// Example for an alter whose histories come as r5, r4, r3, r2, with target r4
					// and database r2: r5 is passed over, r4 and r3 add their alter scripts, and
					// reaching r2 breaks, so the database's own revision is not rerun. With no
					// database version, foundDb starts true and the walk runs to the end of the
					// list.
					if (!foundDb)
					{
						if (trlHistory.DatabaseVersion != null)
						{
							if (objectHistory.Revision == trlHistory.DatabaseVersion.CreateRevision)
							{
								foundDb = true;
								if (foundTarget)
								{
									break;
								}
							}
						}
					}

					if (!foundTarget)
					{
						if (trlHistory.TargetVersion != null)
						{
							if (objectHistory.Revision == trlHistory.TargetVersion.CreateRevision)
							{
								foundTarget = true;
							}
						}
					}

					if (foundTarget && (entry != null) && (entry.CrcAfter == 0))
					{
						hasCreates = true;
					}

					// Drops and creates emit a single entry at the target revision and stop, while
					// alters keep adding each later revision's alter script.
					if (trlHistory.IsTargetDrop)
					{
						if (foundTarget)
						{
							ddlList.Add(new KeyValuePair<IDatabaseObjectHistory, string>(objectHistory, objectHistory.AlterScript));
							break;
						}
					}
					if (trlHistory.IsTargetCreate)
					{
						if (foundTarget)
						{
							// Only objects not marked DroppedFromDatabase get the drop-then-create
							// form, and only non-script ones count toward hasCreates; objects
							// already dropped from the database get the bare create script.
							if (!(trlHistory.DroppedFromDatabase))
							{
								if (!(trlHistory.Trl is SqlScriptTrl))
								{
									hasCreates = true;
								}
								ITrlDrop drop = trlHistory.Trl as ITrlDrop;
								ITrlDropOption dropOptions = trlHistory.Trl as ITrlDropOption;

								// Traced with a batch terminator T: drop SQL, then
								// "\r\nT\r\n\r\n", then the create script. Without batch support
								// the separator is just "\r\n\r\n".
								if (drop != null)
								{
									// We're re-creating an object that we previously dropped, so
									// the alter script is not really appropriate. Generate a drop
									// and a full create.
									ddlList.Add(new KeyValuePair<IDatabaseObjectHistory, string>(objectHistory,
										drop.GetDropSql(dropOptions) +
											string.Format("\r\n{0}\r\n", trlHistory.Trl.Connection.BatchSupported ? trlHistory.Trl.Connection.BatchTerminator + "\r\n" : string.Empty) +
											objectHistory.CreateScript));
								}
								else
								{
									// No drop available for this object; just do the create.
									ddlList.Add(new KeyValuePair<IDatabaseObjectHistory, string>(objectHistory, objectHistory.CreateScript));
								}
							}
							else
							{
								ddlList.Add(new KeyValuePair<IDatabaseObjectHistory, string>(objectHistory, objectHistory.CreateScript));
							}
							break;
						}
					}
					if (trlHistory.IsTargetAlter)
					{
						if (foundTarget)
						{
							ddlList.Add(new KeyValuePair<IDatabaseObjectHistory, string>(objectHistory, objectHistory.AlterScript));
						}
					}
				}
			}


			// Sorting runs across all collected entries at once, not object by object.
			ddlList.Sort(new HistoryPairComparer());

			// A new ScriptInfo replaces the previous one on every call, so errors and
			// notifications from an earlier call never carry over.
			scriptToRun = new Toad.Doe.ScriptInfo();

			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<IDatabaseObjectHistory, string> kvp in ddlList)
			{
				// The builder is reused for each entry. Each block is a blank line, one "--"
				// header line per checked include option, another blank line, then the script
				// text.
				sb.Length = 0;
				sb.AppendLine();

				ITrl objectTrl = null;
				if (ceIncludeName.Checked)
				{
					if ((kvp.Key.Object != null) && (kvp.Key.Object.Trl != null))
					{
						objectTrl = kvp.Key.Object.Trl;
						sb.AppendFormat("-- {0} \r\n", objectTrl.Description);
					}
					else
					{
						sb.AppendFormat("-- {0} \r\n", Global.GetString(typeof(ExamineHistoryDoe), "Unknown object"));
					}
				}

				if (ceIncludeTimestamp.Checked)
				{
					sb.AppendFormat("-- {0} {1} \r\n", kvp.Key.Timestamp.ToShortDateString(), kvp.Key.Timestamp.ToLongTimeString());
				}

				if (ceIncludeRevision.Checked)
				{
					sb.AppendFormat("-- {0} \r\n", Global.GetString(typeof(ExamineHistoryDoe), "Revision: {0}", kvp.Key.Revision));
				}

				if (ceIncludeComments.Checked)
				{
					sb.AppendFormat("-- {0} \r\n", kvp.Key.Comment);
				}

				sb.AppendLine();
				sb.AppendLine(kvp.Value);

				// Every entry is reported as an Alter activity, even when its script drops or
				// creates. Entries whose history has no object get a null trl.
				NotificationInfo info = new NotificationInfo(ObjectActivity.Alter, (kvp.Key.Object != null) ? kvp.Key.Object.Trl : null);
				info.Append(sb.ToString());
				scriptToRun.NotificationInfo.Add(info);
			}
			return hasCreates;
		}

		/// <summary>
		/// Fills the four status boxes. Object nodes use their own TrlHistory, and in the by-object
		/// view a revision node is resolved to its parent's history. Script trls show the target's
		/// create revision while other objects show its alter revision; a missing version shows
		/// Unknown with an empty timestamp.
		/// </summary>
		private void UpdateStatusDisplay(TreeListNode node)
		{
			TrlHistory history = node.Tag as TrlHistory;
			IDatabaseObjectHistory objectHistory = node.Tag as IDatabaseObjectHistory;

			if ((objectHistory != null) && (ceViewByObject.Checked))
			{
				history = node.ParentNode.Tag as TrlHistory;
			}

			else if (objectHistory != null)
			{
				// Outside the by-object view, a revision node shows its own revision as the target
				// and clears the database boxes.
				teTarget.Text = objectHistory.Revision;
				teTargetTimestamp.Text = objectHistory.Timestamp.ToString();
				teDatabase.Text = string.Empty;
				teDatabaseTimestamp.Text = string.Empty;
			}

			if (history != null)
			{
				if (history.DatabaseVersion != null)
				{
					teDatabase.Text = history.DatabaseVersion.AlterRevision;
					teDatabaseTimestamp.Text = history.GetHistoryTimestamp(history.DatabaseVersion.AlterRevision);
				}
				else
				{
					teDatabase.Text = Global.GetString(typeof(ExamineHistoryDoe), "Unknown");
					teDatabaseTimestamp.Text = string.Empty;
				}

				if (history.TargetVersion != null)
				{
					if (history.Trl is SqlScriptTrl)
					{
						teTarget.Text = history.TargetVersion.CreateRevision;
						teTargetTimestamp.Text = history.GetHistoryTimestamp(history.TargetVersion.CreateRevision);
					}
					else
					{
						teTarget.Text = history.TargetVersion.AlterRevision;
						teTargetTimestamp.Text = history.GetHistoryTimestamp(history.TargetVersion.AlterRevision);
					}
				}
				else
				{
					teTarget.Text = Global.GetString(typeof(ExamineHistoryDoe), "Unknown");
					teTargetTimestamp.Text = string.Empty;
				}
			}
		}

		#endregion base overrides *****************************************************
		#region toggle history *****************************************************

		/// <summary>
		/// Sets the focused revision as its object's target, or clears the target when it already
		/// was, so a second double-click on the same revision excludes the object. Only revision
		/// nodes react, and nothing happens while allowTargetChange is false.
		/// </summary>
		private void ToggleFocusedHistory()
		{
			if (!allowTargetChange)
			{
				return;
			}
			if (listObjects.FocusedNode != null)
			{
				TreeListNode childNode = listObjects.FocusedNode;
				IDatabaseObjectHistory objectHistory = childNode.Tag as IDatabaseObjectHistory;
				if (objectHistory != null)
				{
					TrlHistory parentHistory = childNode.ParentNode.Tag as TrlHistory;

					LogEntry oldLogEntry = parentHistory.TargetVersion;
					if (parentHistory != null)
					{
						parentHistory.TargetVersion = parentHistory.GetLogEntry(objectHistory.Revision);
					}
					// Example: with target r3, double-clicking r3 yields the entry already held,
					// so the target becomes null; double-clicking r4 instead makes r4's entry the
					// target.
					if (parentHistory.TargetVersion == oldLogEntry)
					{
						// Toggle.
						parentHistory.TargetVersion = null;
					}
					UpdateUI(childNode);
					// Repainting lets GetStateImage move the check mark to the new target.
					listObjects.Refresh();
				}
			}
		}

		#endregion toggle history *****************************************************
		#region base event handlers *****************************************************

		private void listObjects_DoubleClick(object sender, System.EventArgs e)
		{
			ToggleFocusedHistory();
		}

		/// <summary>
		/// Revision nodes are mapped to their object's node, so the status boxes always describe the
		/// object as a whole.
		/// </summary>
		private void listObjects_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			TreeListNode node = e.Node;
			if (node == null)
			{
				return;
			}
			// Only a parent tagged with a TrlHistory is followed, so the untagged change-kind
			// roots are never substituted for their children.
			if ((node.ParentNode != null) && (node.ParentNode.Tag is TrlHistory))
			{
				node = node.ParentNode;
			}
			UpdateUI(node);
		}

		#endregion base event handlers *****************************************************

		/// <summary>
		/// State images are computed at paint time rather than stored. A revision node shows the
		/// check image when it matches its parent's target create revision. An object node shows
		/// the create, alter or drop image, tested in that order, and any other node shows none.
		/// </summary>
		private void listObjects_GetStateImage(object sender, GetStateImageEventArgs e)
		{
			TreeListNode node = e.Node;
			int imageIndex = -1;

			if (node != null)
			{
				IDatabaseObjectHistory objectHistory = node.Tag as IDatabaseObjectHistory;
				TrlHistory trlHistory = node.Tag as TrlHistory;

				if (objectHistory != null)
				{
					if (node.ParentNode != null)
					{
						node = node.ParentNode;
					}

					trlHistory = node.Tag as TrlHistory;
					if (trlHistory != null)
					{
						bool found = ((trlHistory.TargetVersion != null) && (objectHistory.Revision == trlHistory.TargetVersion.CreateRevision));
						if (found)
						{
							imageIndex = 348;
						}
					}
				}
				else if (trlHistory != null)
				{
					if (trlHistory.IsTargetCreate)
					{
						imageIndex = 62;
					}
					else if (trlHistory.IsTargetAlter)
					{
						imageIndex = 60;
					}
					else if (trlHistory.IsTargetDrop)
					{
						imageIndex = 138;
					}
				}
			}

			e.NodeImageIndex = imageIndex;
		}

		/// <summary>
		/// Rebuilds the whole tree for the checked view. FocusedNodeChanged is detached while nodes
		/// are cleared and appended, so the status boxes are not updated for transient nodes; the
		/// finally block re-attaches it even if a builder throws.
		/// </summary>
		private void ceViewByChange_CheckedChanged(object sender, System.EventArgs e)
		{
			listObjects.BeginUpdate();
			listObjects.BeginUnboundLoad();
			listObjects.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
			using (Toad.Processing.Busy busy = new Toad.Processing.Busy())
			{
				try
				{
					listObjects.ClearNodes();

					if (ceViewByChange.Checked)
					{
						ViewObjectListByChangeType();
					}
					else if (ceViewByObject.Checked)
					{
						ViewObjectListByObject();
					}
					else if (ceViewByTimestamp.Checked)
					{
						ViewObjectListByTimestamp();
					}
				}
				finally
				{
					listObjects.EndUnboundLoad();
					listObjects.EndUpdate();
					listObjects.FocusedNodeChanged += new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
				}
			}


			// The first root is passed straight to the status handler; focus itself is not moved.
			if (listObjects.Nodes.Count > 0)
			{
				listObjects_FocusedNodeChanged(null, new FocusedNodeChangedEventArgs(null, listObjects.Nodes[0]));
			}
		}

		private void toolTip_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == listObjects)
			{
				TreeListHitInfo info = listObjects.CalcHitInfo(e.ControlMousePosition);
				e.SelectedObject = info.Node;
				if (info.Node != null)
				{
					if (!comments.ContainsKey(info.Node))
					{
						IDatabaseObjectHistory objectHistory = info.Node.Tag as IDatabaseObjectHistory;
						if (objectHistory != null)
						{
							comments[info.Node] = objectHistory.Comment;
						}
						else
						{
							comments[info.Node] = null;
						}
					}
					e.Info = new DevExpress.Utils.ToolTipControlInfo(info.Node, comments[info.Node] as string);
				}
			}
		}

		/// <summary>
		/// Right-clicking a cell opens the object menu for TrlHistory nodes or the revision menu
		/// for revision nodes. FocusedNodeChanged is detached so the status boxes stay put while
		/// the menu is open, and the menu's CloseUp re-attaches it. When no menu opens, done stays
		/// false and the finally block re-attaches it instead, so each detach is paired with one
		/// re-attach.
		/// </summary>
		private void listObjects_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				TreeListHitInfo info = listObjects.CalcHitInfo(e.Location);
				if ((info.Node != null) && (info.HitInfoType == HitInfoType.Cell))
				{
					bool done = false;
					listObjects.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
					try
					{
						TreeListNode node = info.Node;
						if (node != listObjects.FocusedNode)
						{
							restoreNode = listObjects.FocusedNode;
						}
						TrlHistory trlHistory = node.Tag as TrlHistory;
						IDatabaseObjectHistory objectHistory = node.Tag as IDatabaseObjectHistory;
						if (trlHistory != null)
						{
							done = true;
							popupMenuTrl.ShowPopup(listObjects.PointToScreen(e.Location));
						}
						else if (objectHistory != null)
						{
							done = true;
							popupMenuHistory.ShowPopup(listObjects.PointToScreen(e.Location));
						}
					}
					finally
					{
						if (!done)
						{
							listObjects.FocusedNodeChanged += new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
						}
					}
				}
			}
		}

		/// <summary>
		/// Items are created lazily on the first popup, once the menu already has its bar manager.
		/// </summary>
		private void popupMenuTrl_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			BuildTrlMenu();
		}

		private void popupMenuHistory_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			BuildHistoryMenu();

			TreeListNode node = listObjects.FocusedNode;
			// The parent's history decides whether Set Target Version is shown; a revision node
			// without a TrlHistory parent keeps it visible.
			TrlHistory trlHistory = node.ParentNode != null ? node.ParentNode.Tag as TrlHistory : null;

			// 2: Hide set target if sql script
			if (popupMenuHistory.ItemLinks.Count > 1)
			{
				popupMenuHistory.ItemLinks[1].Visible = trlHistory == null || !(trlHistory.Trl is SqlScriptTrl);
			}
		}

		/// <summary>
		/// Restores the focus saved on right-click before re-attaching the handler detached in
		/// listObjects_MouseUp, so moving focus back does not update the status boxes.
		/// </summary>
		private void popupMenuHistory_CloseUp(object sender, System.EventArgs e)
		{
			if (restoreNode != null)
			{
				listObjects.FocusedNode = restoreNode;
				restoreNode = null;
			}

			listObjects.FocusedNodeChanged += new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
		}

		/// <summary>
		/// Same restore-then-reattach pairing as the history menu's CloseUp.
		/// </summary>
		private void popupMenuTrl_CloseUp(object sender, System.EventArgs e)
		{
			if (restoreNode != null)
			{
				listObjects.FocusedNode = restoreNode;
				restoreNode = null;
			}

			listObjects.FocusedNodeChanged += new FocusedNodeChangedEventHandler(listObjects_FocusedNodeChanged);
		}

		/// <summary>
		/// Runs once per form: Exclude Object is added only when target changes are allowed, Reset
		/// Object always.
		/// </summary>
		private void BuildTrlMenu()
		{
			if (!builtTrlMenu)
			{
				builtTrlMenu = true;

				DevExpress.XtraBars.BarButtonItem itemExclude = null;
				if (allowTargetChange)
				{
					// 1 Exclude
					itemExclude = new DevExpress.XtraBars.BarButtonItem(popupMenuTrl.Manager, Global.GetString(typeof(ExamineHistoryDoe), "Exclude Object"));
					itemExclude.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemExclude_ItemClick);
					popupMenuTrl.AddItem(itemExclude);
				}

				// 2 Reset
				itemExclude = new DevExpress.XtraBars.BarButtonItem(popupMenuTrl.Manager, Global.GetString(typeof(ExamineHistoryDoe), "Reset Object"));
				itemExclude.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemReset_ItemClick);
				popupMenuTrl.AddItem(itemExclude);
			}
		}

		/// <summary>
		/// Runs once per form; with target changes disallowed the menu gets no items.
		/// </summary>
		private void BuildHistoryMenu()
		{
			if (!builtHistoryMenu)
			{
				builtHistoryMenu = true;

				DevExpress.XtraBars.BarButtonItem itemTarget = null;
				if (allowTargetChange)
				{
					//1
					itemTarget = new DevExpress.XtraBars.BarButtonItem(popupMenuHistory.Manager, Global.GetString(typeof(ExamineHistoryDoe), "Set Target Version"));
					itemTarget.ImageIndex = 348;
					itemTarget.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemTarget_ItemClick);
					popupMenuHistory.AddItem(itemTarget);
				}
			}
		}

		/// <summary>
		/// Clears both versions and has the history find them again from its log. It then repaints
		/// the children's images with the by-object builder's rules: undo for the database
		/// revision, delete for an entry with CrcAfter zero, and the check state image for the new
		/// target.
		/// </summary>
		private void itemReset_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			TreeListNode node = listObjects.FocusedNode;
			if (node != null)
			{
				TrlHistory trlHistory = node.Tag as TrlHistory;
				if (trlHistory != null)
				{
					trlHistory.TargetVersion = null;
					trlHistory.DatabaseVersion = null;
					trlHistory.FindLogVersions();

					foreach (TreeListNode child in node.Nodes)
					{
						IDatabaseObjectHistory objectHistory = child.Tag as IDatabaseObjectHistory;
						if (objectHistory != null)
						{
							int imageIndex = -1;
							if (trlHistory.DatabaseVersion != null)
							{
								if (objectHistory.Revision == trlHistory.DatabaseVersion.CreateRevision)
								{
									imageIndex = 206;
								}
							}
							if (trlHistory.TargetVersion != null)
							{
								if (objectHistory.Revision == trlHistory.TargetVersion.CreateRevision)
								{
									child.StateImageIndex = 348;
								}
							}
							LogEntry entry = trlHistory.GetLogEntry(objectHistory.Revision);
							if (entry != null && entry.CrcAfter == 0)
							{
								imageIndex = 138; // delete
							}
							child.ImageIndex = child.SelectImageIndex = imageIndex;
						}
					}

					UpdateUI(node);
					listObjects.Refresh();
				}
			}
		}

		/// <summary>
		/// Clearing the target drops the object from UpdateEditorScript's output and from the
		/// timestamp view on the next rebuild.
		/// </summary>
		private void itemExclude_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			TreeListNode node = listObjects.FocusedNode;
			if (node != null)
			{
				TrlHistory trlHistory = node.Tag as TrlHistory;
				if (trlHistory != null)
				{
					trlHistory.TargetVersion = null;
					UpdateUI(node);
					listObjects.Refresh();
				}
			}
		}

		private void itemTarget_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ToggleFocusedHistory();
		}

		private void itemDatabase_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (listObjects.FocusedNode != null)
			{
				IDatabaseObjectHistory objectHistory = listObjects.FocusedNode.Tag as IDatabaseObjectHistory;
				if (objectHistory != null)
				{
					TreeListNode parentNode = listObjects.FocusedNode.ParentNode;
					TrlHistory parentHistory = parentNode.Tag as TrlHistory;
					LogEntry oldLogEntry = parentHistory.DatabaseVersion;
					if (parentHistory != null)
					{
						parentHistory.DatabaseVersion = parentHistory.GetLogEntry(objectHistory.Revision);
					}
					if (oldLogEntry != null)
					{
						foreach (TreeListNode oldChild in parentNode.Nodes)
						{
							IDatabaseObjectHistory oldObjectHistory = oldChild.Tag as IDatabaseObjectHistory;
							if (oldObjectHistory != null && oldObjectHistory.Revision == oldLogEntry.CreateRevision)
							{
								oldChild.SelectImageIndex = oldChild.ImageIndex = -1;
								break;
							}
						}
					}

					if (parentHistory.DatabaseVersion == oldLogEntry)
					{
						// Toggle.
						parentHistory.DatabaseVersion = null;
					}

					if (parentHistory.DatabaseVersion != null)
					{
						if (parentHistory.DatabaseVersion != oldLogEntry)
						{
							listObjects.FocusedNode.SelectImageIndex = listObjects.FocusedNode.ImageIndex = 206;
						}
					}
					UpdateUI(parentNode);
					listObjects.Refresh();
				}
			}
		}


		#region static interface *****************************************************

		#region database *****************************************************

		/// <summary>
		/// Examines the connection's current schema; its location is the connection's schema trl
		/// plus "/" and the encoded last schema name. Returns without a form when no repository
		/// manager is found or the user declines the no-changes prompt.
		/// </summary>
		public static void ShowDatabase(ITrl baseTrl)
		{
			RepositoryManager.SuspendNotifications();
			try
			{
				string schemaLocation = baseTrl.Connection.SchemaTrl + "/" + TrlParser.Encode(baseTrl.Connection.LastSchema);
				ITrl schemaTrl = TrlScheme.CreateTrl(schemaLocation);

				RepositoryManager repository = RepositoryManager.GetManager(schemaTrl, true);
				if (repository == null)
				{
					return;
				}

				SortedList<ITrl, TrlHistory> list = repository.ExamineSchema(schemaTrl);

				// hasData stays true only when no object has changes, which is the case that
				// triggers the prompt.
				bool hasData = true;
				foreach (TrlHistory history in list.Values)
				{
					if (history.HasChanges)
					{
						hasData = false;
						break;
					}
				}

				if (hasData)
				{
					if (ShowNoChangesPrompt(Global.GetString(typeof(ExamineHistoryDoe), "Update Objects")))
					{
						return;
					}
				}

				ShowDatabaseDoe(schemaTrl, list);
			}
			finally
			{
				// Resumed in finally, so every return path and any exception resume notifications.
				RepositoryManager.ResumeNotifications();
			}
		}

		internal delegate void ShowDatabaseInvoker(ITrl schemaTrl, SortedList<ITrl, TrlHistory> list);
		/// <summary>
		/// Marshals to the UI thread through Global.Invoke when called from another thread, then
		/// shows the form modally with target changes allowed; the dialog result is not used.
		/// </summary>
		private static void ShowDatabaseDoe(ITrl schemaTrl, SortedList<ITrl, TrlHistory> list)
		{
			if (Global.InvokeRequired)
			{
				Global.Invoke(new ShowDatabaseInvoker(ShowDatabaseDoe), schemaTrl, list);
				return;
			}

			using (ExamineHistoryDoe doe = new ExamineHistoryDoe(schemaTrl))
			{
				doe.AssignObjectList(list, true);
				DialogResult dr = doe.ShowDialog(Global.MainForm);
			}
		}

		#endregion database *****************************************************

		#region object *****************************************************

		/// <summary>
		/// Shows one object's history, matched by Location among the repository's results, with
		/// target changes allowed. Returns false when there is no repository or no match, and true
		/// when the user declines the no-changes prompt. Otherwise it returns whether the dialog
		/// ended with OK.
		/// </summary>
		public static bool ShowObject(ITrl objectTrl)
		{
			RepositoryManager.SuspendNotifications();
			try
			{
				RepositoryManager repository = RepositoryManager.GetManager(objectTrl, true);
				if (repository == null)
				{
					return false;
				}

				foreach (KeyValuePair<ITrl, TrlHistory> pair in repository.ExamineObjects(objectTrl))
				{
					if (pair.Key.Location == objectTrl.Location)
					{
						if (!pair.Value.HasChanges)
						{
							if (ShowNoChangesPrompt(Global.GetString(typeof(ExamineHistoryDoe), "Get Object")))
							{
								return true;
							}
						}

						return ShowObjectDoe(objectTrl, pair.Value, true);
					}
				}
				return false;
			}
			finally
			{
				RepositoryManager.ResumeNotifications();
			}
		}

		/// <summary>
		/// Same as ShowObject, but the form opens with target changes disallowed, so the object is
		/// updated to whatever target the repository picked.
		/// </summary>
		public static bool ShowLatestObject(ITrl objectTrl)
		{
			RepositoryManager.SuspendNotifications();
			try
			{
				RepositoryManager repository = RepositoryManager.GetManager(objectTrl, true);
				if (repository == null)
				{
					return false;
				}

				foreach (KeyValuePair<ITrl, TrlHistory> pair in repository.ExamineObjects(objectTrl))
				{
					if (pair.Key.Location == objectTrl.Location)
					{
						if (pair.Value != null)
						{
							if (!pair.Value.HasChanges)
							{
								if (ShowNoChangesPrompt(Global.GetString(typeof(ExamineHistoryDoe), "Get Latest Object")))
								{
									return true;
								}
							}
						}

						return ShowObjectDoe(objectTrl, pair.Value, false);
					}
				}
				return false;
			}
			finally
			{
				RepositoryManager.ResumeNotifications();
			}
		}

		#endregion object *****************************************************

		#region multiple objects *****************************************************

		/// <summary>
		/// Null or empty input returns false, and a single trl goes through ShowLatestObject.
		/// Otherwise the trls are grouped by repository manager and the per-manager results are
		/// merged into one list ordered by TrlComparer.
		/// </summary>
		public static bool ShowLatestObjects(List<ITrl> trls)
		{
			if (trls == null)
			{
				return false;
			}

			if (trls.Count == 0)
			{
				return false;
			}

			if (trls.Count == 1)
			{
				return ShowLatestObject(trls[0]);
			}

			RepositoryManager.SuspendNotifications();
			try
			{
				SortedList<ITrl, TrlHistory> list = new SortedList<ITrl, TrlHistory>(new Actions.TrlComparer());

				foreach (KeyValuePair<RepositoryManager, List<ITrl>> kvp in RepositoryManager.GetManagerDictionary(trls, true))
				{
					foreach (KeyValuePair<ITrl, TrlHistory> pair in kvp.Key.ExamineObjects(kvp.Value))
					{
						// SortedList.Add throws if two results compare equal under TrlComparer, so
						// each trl must map to a distinct key across all managers.
						list.Add(pair.Key, pair.Value);
					}
				}

				bool hasData = true;
				foreach (TrlHistory history in list.Values)
				{
					if (history.HasChanges)
					{
						hasData = false;
						break;
					}
				}

				if (hasData)
				{
					if (ShowNoChangesPrompt(Global.GetString(typeof(ExamineHistoryDoe), "Get Latest Objects")))
					{
						return true;
					}
				}

				return ShowObjectsDoe(trls, list);
			}
			finally
			{
				RepositoryManager.ResumeNotifications();
			}
		}

		internal delegate bool ShowObjectDoeInvoker(ITrl objectTrl, TrlHistory trlHistory, bool allowTargetChange);
		internal delegate bool ShowObjectsDoeInvoker(List<ITrl> trls, SortedList<ITrl, TrlHistory> list);

		#endregion multiple objects *****************************************************

		/// <summary>
		/// Returns true when the user answers No; callers treat that as a request to stop without
		/// opening the form.
		/// </summary>
		private static bool ShowNoChangesPrompt(string caption)
		{
			return ConfirmationForm.Show(Confirmations.VersionControlGetLatestNoChange, ConfirmationButtons.YesNo, caption, Global.GetString(typeof(ExamineHistoryDoe), "No changes detected.  Do you want to continue?")) == DialogResult.No;
		}


		#region single *****************************************************

		/// <summary>
		/// Marshals to the UI thread when needed and reports whether the dialog closed with OK.
		/// </summary>
		private static bool ShowObjectDoe(ITrl objectTrl, TrlHistory trlHistory, bool allowTargetChange)
		{
			if (Global.InvokeRequired)
			{
				return (bool)Global.Invoke(new ShowObjectDoeInvoker(ShowObjectDoe), objectTrl, trlHistory, allowTargetChange);
			}

			using (ExamineHistoryDoe doe = new ExamineHistoryDoe(objectTrl))
			{
				doe.AssignObject(trlHistory, allowTargetChange);
				return doe.ShowDialog(Global.MainForm) == DialogResult.OK;
			}
		}

		#endregion single *****************************************************
		#region multiple *****************************************************

		/// <summary>
		/// Marshals to the UI thread when needed, opens the multi-object form with target changes
		/// disallowed, and reports whether it closed with OK.
		/// </summary>
		private static bool ShowObjectsDoe(List<ITrl> trls, SortedList<ITrl, TrlHistory> list)
		{
			if (Global.InvokeRequired)
			{
				return (bool)Global.Invoke(new ShowObjectsDoeInvoker(ShowObjectsDoe), trls, list);
			}

			using (ExamineHistoryDoe doe = new ExamineHistoryDoe(trls))
			{
				doe.AssignObjectList(list, false);
				return doe.ShowDialog(Global.MainForm) == DialogResult.OK;
			}
		}

		#endregion multiple *****************************************************
		#endregion static interface *****************************************************

		/// <summary>
		/// Changing the filter rebuilds the tree through the shared view handler.
		/// </summary>
		private void ceOnlyChanged_CheckedChanged(object sender, System.EventArgs e)
		{
			ceViewByChange_CheckedChanged(null, null);
		}

		/// <summary>
		/// Refresh rebuilds the tree from the histories already held; it does not query the
		/// repository again.
		/// </summary>
		private void ExamineHistoryDoe_RefreshClicked(object sender, System.EventArgs e)
		{
			ceViewByChange_CheckedChanged(null, null);
		}
	}
}
