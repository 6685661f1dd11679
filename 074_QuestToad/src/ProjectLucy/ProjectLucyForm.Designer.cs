namespace Quest.Toad.ProjectLucy
{
    partial class ProjectLucyForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectLucyForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.hyperLinkProfilePage = new DevExpress.XtraEditors.HyperLinkEdit();
            this.txtToken = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.btnApplyChamges = new DevExpress.XtraEditors.SimpleButton();
            this.toolTipControllerHint = new DevExpress.Utils.ToolTipController(this.components);
            this.linkAutoUploadHint = new DevExpress.XtraEditors.HyperLinkEdit();
            this.treeListConnections = new DevExpress.XtraTreeList.TreeList();
            this.connectionNameCol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.autoUploadCol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.configCol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lastUploadCol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.reportsCol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repPopupContainerEditConfig = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.popupContainerConfig = new DevExpress.XtraEditors.PopupContainerControl();
            this.picConfigurationHint = new DevExpress.XtraEditors.PictureEdit();
            this.toolTipControllerCellInfo = new DevExpress.Utils.ToolTipController(this.components);
            this.checkedListWeekDays = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.checkedListHours = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblSetConfigurationForServers = new DevExpress.XtraEditors.HyperLinkEdit();
            this.btnClose = new DevExpress.XtraEditors.ButtonEdit();
            this.lblSettingsUploadHeader = new DevExpress.XtraEditors.LabelControl();
            this.repLinkConfig = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.repLinkReport = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.btnCancelChanges = new DevExpress.XtraEditors.SimpleButton();
            this.btnCollectAndUpload = new DevExpress.XtraEditors.SimpleButton();
            this.cbOpenInToad = new DevExpress.XtraEditors.CheckEdit();
            this.picWorkflow = new DevExpress.XtraEditors.PictureEdit();
            this.hyperLinkViewScript = new DevExpress.XtraEditors.HyperLinkEdit();
            this.splitContainerHideHeader = new DevExpress.XtraEditors.SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkProfilePage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linkAutoUploadHint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repPopupContainerEditConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerConfig)).BeginInit();
            this.popupContainerConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConfigurationHint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListWeekDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSetConfigurationForServers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkReport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOpenInToad.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWorkflow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkViewScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHideHeader)).BeginInit();
            this.splitContainerHideHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // hyperLinkProfilePage
            // 
            this.hyperLinkProfilePage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hyperLinkProfilePage.EditValue = "Go to Project Lucy Profile Page";
            this.helpTopicProvider.SetHelpFile(this.hyperLinkProfilePage, "");
            this.helpTopicProvider.SetHelpTopic(this.hyperLinkProfilePage, "");
            this.hyperLinkProfilePage.Location = new System.Drawing.Point(751, 40);
            this.hyperLinkProfilePage.Name = "hyperLinkProfilePage";
            this.hyperLinkProfilePage.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hyperLinkProfilePage.Properties.Appearance.Options.UseBackColor = true;
            this.hyperLinkProfilePage.Properties.Appearance.Options.UseTextOptions = true;
            this.hyperLinkProfilePage.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.hyperLinkProfilePage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkProfilePage.Properties.ReadOnly = true;
            this.hyperLinkProfilePage.Size = new System.Drawing.Size(156, 18);
            this.hyperLinkProfilePage.TabIndex = 1;
            this.hyperLinkProfilePage.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hyperLinkProfilePage_OpenLink);
            // 
            // txtToken
            // 
            this.txtToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.txtToken, "");
            this.helpTopicProvider.SetHelpTopic(this.txtToken, "");
            this.txtToken.Location = new System.Drawing.Point(700, 10);
            this.txtToken.Name = "txtToken";
            this.txtToken.Properties.NullValuePrompt = "Enter User Token to proceed";
            this.txtToken.Properties.NullValuePromptShowForEmptyValue = true;
            this.txtToken.Size = new System.Drawing.Size(207, 20);
            this.txtToken.TabIndex = 0;
            this.txtToken.TextChanged += new System.EventHandler(this.txtToken_TextChanged);
            this.txtToken.Enter += new System.EventHandler(this.txtToken_Enter);
            this.txtToken.Leave += new System.EventHandler(this.txtToken_Leave);
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            this.labelControl2.Location = new System.Drawing.Point(639, 13);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(54, 13);
            this.labelControl2.TabIndex = 27;
            this.labelControl2.Text = "User Token";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            this.labelControl3.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl3.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.labelControl3.LineVisible = true;
            this.labelControl3.Location = new System.Drawing.Point(0, 383);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(923, 4);
            this.labelControl3.TabIndex = 36;
            // 
            // btnApplyChamges
            // 
            this.btnApplyChamges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyChamges.Enabled = false;
            this.globalImageListManager.SetGlobalImages(this.btnApplyChamges, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnApplyChamges, "");
            this.helpTopicProvider.SetHelpTopic(this.btnApplyChamges, "");
            this.btnApplyChamges.ImageIndex = 15;
            this.btnApplyChamges.Location = new System.Drawing.Point(505, 395);
            this.btnApplyChamges.Name = "btnApplyChamges";
            this.btnApplyChamges.Size = new System.Drawing.Size(115, 23);
            this.btnApplyChamges.TabIndex = 1;
            this.btnApplyChamges.Text = "Apply Changes...";
            this.btnApplyChamges.Click += new System.EventHandler(this.btnApplyChamges_Click);
            // 
            // toolTipControllerHint
            // 
            this.toolTipControllerHint.Appearance.Options.UseTextOptions = true;
            this.toolTipControllerHint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.toolTipControllerHint.AutoPopDelay = 999999;
            this.globalImageListManager.SetGlobalImages(this.toolTipControllerHint, null);
            this.toolTipControllerHint.IconSize = DevExpress.Utils.ToolTipIconSize.Small;
            this.toolTipControllerHint.InitialDelay = 1;
            this.toolTipControllerHint.Rounded = true;
            this.toolTipControllerHint.ShowBeak = true;
            this.toolTipControllerHint.ToolTipLocation = DevExpress.Utils.ToolTipLocation.TopCenter;
            // 
            // linkAutoUploadHint
            // 
            this.linkAutoUploadHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkAutoUploadHint.EditValue = "What is Auto Upload?";
            this.helpTopicProvider.SetHelpFile(this.linkAutoUploadHint, "");
            this.helpTopicProvider.SetHelpTopic(this.linkAutoUploadHint, "");
            this.linkAutoUploadHint.Location = new System.Drawing.Point(15, 396);
            this.linkAutoUploadHint.Name = "linkAutoUploadHint";
            this.linkAutoUploadHint.Properties.AllowFocused = false;
            this.linkAutoUploadHint.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.linkAutoUploadHint.Properties.Appearance.Options.UseBackColor = true;
            this.linkAutoUploadHint.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.linkAutoUploadHint.Properties.ReadOnly = true;
            this.linkAutoUploadHint.ShowToolTips = false;
            this.linkAutoUploadHint.Size = new System.Drawing.Size(119, 18);
            this.linkAutoUploadHint.TabIndex = 5;
            this.linkAutoUploadHint.ToolTip = resources.GetString("linkAutoUploadHint.ToolTip");
            this.linkAutoUploadHint.ToolTipController = this.toolTipControllerHint;
            this.linkAutoUploadHint.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.linkAutoUploadHint_OpenLink);
            // 
            // treeListConnections
            // 
            this.treeListConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListConnections.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListConnections.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.connectionNameCol,
            this.autoUploadCol,
            this.configCol,
            this.lastUploadCol,
            this.reportsCol});
            this.globalImageListManager.SetGlobalImages(this.treeListConnections, new string[] {
            "SelectImageList"});
            this.helpTopicProvider.SetHelpFile(this.treeListConnections, "");
            this.helpTopicProvider.SetHelpTopic(this.treeListConnections, "");
            this.treeListConnections.Location = new System.Drawing.Point(0, 0);
            this.treeListConnections.Name = "treeListConnections";
            this.treeListConnections.OptionsMenu.EnableColumnMenu = false;
            this.treeListConnections.OptionsPrint.UsePrintStyles = true;
            this.treeListConnections.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeListConnections.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.treeListConnections.OptionsView.ShowFocusedFrame = false;
            this.treeListConnections.OptionsView.ShowHorzLines = false;
            this.treeListConnections.OptionsView.ShowIndicator = false;
            this.treeListConnections.OptionsView.ShowRoot = false;
            this.treeListConnections.OptionsView.ShowVertLines = false;
            this.treeListConnections.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repPopupContainerEditConfig,
            this.repLinkConfig,
            this.repLinkReport});
            this.treeListConnections.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeListConnections.Size = new System.Drawing.Size(923, 385);
            this.treeListConnections.TabIndex = 0;
            this.treeListConnections.ToolTipController = this.toolTipControllerCellInfo;
            this.treeListConnections.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this.treeListConnections.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeListConnections_CustomNodeCellEdit);
            this.treeListConnections.CustomNodeCellEditForEditing += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeListConnections_CustomNodeCellEditForEditing);
            this.treeListConnections.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeListConnections_CustomDrawNodeCell);
            this.treeListConnections.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.treeListConnections_CustomDrawNodeIndent);
            this.treeListConnections.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeListConnections_ShowingEditor);
            this.treeListConnections.Paint += new System.Windows.Forms.PaintEventHandler(this.treeListConnections_Paint);
            this.treeListConnections.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListConnections_MouseDown);
            // 
            // connectionNameCol
            // 
            this.connectionNameCol.Caption = "Connection";
            this.connectionNameCol.FieldName = "Connection";
            this.connectionNameCol.MinWidth = 33;
            this.connectionNameCol.Name = "connectionNameCol";
            this.connectionNameCol.OptionsColumn.AllowEdit = false;
            this.connectionNameCol.OptionsColumn.AllowMove = false;
            this.connectionNameCol.OptionsColumn.AllowSort = false;
            this.connectionNameCol.Visible = true;
            this.connectionNameCol.VisibleIndex = 0;
            this.connectionNameCol.Width = 120;
            // 
            // autoUploadCol
            // 
            this.autoUploadCol.AppearanceHeader.Options.UseTextOptions = true;
            this.autoUploadCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.autoUploadCol.Caption = "Auto Upload";
            this.autoUploadCol.FieldName = "Auto Upload";
            this.autoUploadCol.Name = "autoUploadCol";
            this.autoUploadCol.OptionsColumn.AllowEdit = false;
            this.autoUploadCol.OptionsColumn.AllowFocus = false;
            this.autoUploadCol.OptionsColumn.AllowMove = false;
            this.autoUploadCol.OptionsColumn.AllowSort = false;
            this.autoUploadCol.OptionsColumn.FixedWidth = true;
            this.autoUploadCol.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.autoUploadCol.Visible = true;
            this.autoUploadCol.VisibleIndex = 1;
            this.autoUploadCol.Width = 80;
            // 
            // configCol
            // 
            this.configCol.Caption = "Configuration";
            this.configCol.FieldName = "Configuration";
            this.configCol.Name = "configCol";
            this.configCol.OptionsColumn.AllowMove = false;
            this.configCol.OptionsColumn.AllowSort = false;
            this.configCol.Visible = true;
            this.configCol.VisibleIndex = 2;
            this.configCol.Width = 100;
            // 
            // lastUploadCol
            // 
            this.lastUploadCol.Caption = "Last Upload";
            this.lastUploadCol.FieldName = "Last Upload";
            this.lastUploadCol.Name = "lastUploadCol";
            this.lastUploadCol.OptionsColumn.AllowEdit = false;
            this.lastUploadCol.OptionsColumn.AllowFocus = false;
            this.lastUploadCol.OptionsColumn.AllowMove = false;
            this.lastUploadCol.OptionsColumn.AllowSort = false;
            this.lastUploadCol.OptionsColumn.FixedWidth = true;
            this.lastUploadCol.Visible = true;
            this.lastUploadCol.VisibleIndex = 3;
            this.lastUploadCol.Width = 140;
            // 
            // reportsCol
            // 
            this.reportsCol.AppearanceCell.Options.UseTextOptions = true;
            this.reportsCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.reportsCol.AppearanceHeader.Options.UseTextOptions = true;
            this.reportsCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.reportsCol.Caption = "Reports";
            this.reportsCol.FieldName = "Reports";
            this.reportsCol.Name = "reportsCol";
            this.reportsCol.OptionsColumn.FixedWidth = true;
            this.reportsCol.Visible = true;
            this.reportsCol.VisibleIndex = 4;
            this.reportsCol.Width = 60;
            // 
            // repPopupContainerEditConfig
            // 
            this.repPopupContainerEditConfig.AutoHeight = false;
            this.repPopupContainerEditConfig.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true)});
            this.repPopupContainerEditConfig.Name = "repPopupContainerEditConfig";
            this.repPopupContainerEditConfig.PopupControl = this.popupContainerConfig;
            this.repPopupContainerEditConfig.PopupSizeable = false;
            this.repPopupContainerEditConfig.ShowPopupCloseButton = false;
            this.repPopupContainerEditConfig.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repPopupContainerEditConfig_QueryPopUp);
            this.repPopupContainerEditConfig.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.repPopupContainerEditConfig_Closed);
            // 
            // popupContainerConfig
            // 
            this.popupContainerConfig.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.popupContainerConfig.Appearance.Options.UseBackColor = true;
            this.popupContainerConfig.Controls.Add(this.picConfigurationHint);
            this.popupContainerConfig.Controls.Add(this.checkedListWeekDays);
            this.popupContainerConfig.Controls.Add(this.checkedListHours);
            this.popupContainerConfig.Controls.Add(this.labelControl4);
            this.popupContainerConfig.Controls.Add(this.labelControl1);
            this.popupContainerConfig.Controls.Add(this.lblSetConfigurationForServers);
            this.popupContainerConfig.Controls.Add(this.btnClose);
            this.popupContainerConfig.Controls.Add(this.lblSettingsUploadHeader);
            this.helpTopicProvider.SetHelpFile(this.popupContainerConfig, "");
            this.helpTopicProvider.SetHelpTopic(this.popupContainerConfig, "");
            this.popupContainerConfig.Location = new System.Drawing.Point(407, 198);
            this.popupContainerConfig.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.popupContainerConfig.LookAndFeel.UseDefaultLookAndFeel = false;
            this.popupContainerConfig.Name = "popupContainerConfig";
            this.popupContainerConfig.Size = new System.Drawing.Size(353, 294);
            this.popupContainerConfig.TabIndex = 44;
            // 
            // picConfigurationHint
            // 
            this.helpTopicProvider.SetHelpFile(this.picConfigurationHint, "");
            this.helpTopicProvider.SetHelpTopic(this.picConfigurationHint, "");
            this.picConfigurationHint.Location = new System.Drawing.Point(321, 8);
            this.picConfigurationHint.Name = "picConfigurationHint";
            this.picConfigurationHint.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.picConfigurationHint.Properties.Appearance.Options.UseBackColor = true;
            this.picConfigurationHint.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picConfigurationHint.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.picConfigurationHint.Size = new System.Drawing.Size(22, 22);
            this.picConfigurationHint.TabIndex = 62;
            this.picConfigurationHint.ToolTip = "It is recommended to upload data at least few times a day for accurate performance analysis";
            this.picConfigurationHint.ToolTipController = this.toolTipControllerCellInfo;
            // 
            // toolTipControllerCellInfo
            // 
            this.toolTipControllerCellInfo.AutoPopDelay = 10000;
            this.globalImageListManager.SetGlobalImages(this.toolTipControllerCellInfo, null);
            this.toolTipControllerCellInfo.InitialDelay = 100;
            this.toolTipControllerCellInfo.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipControllerCellInfo_GetActiveObjectInfo);
            // 
            // checkedListWeekDays
            // 
            this.checkedListWeekDays.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.checkedListWeekDays.CheckOnClick = true;
            this.helpTopicProvider.SetHelpFile(this.checkedListWeekDays, "");
            this.helpTopicProvider.SetHelpTopic(this.checkedListWeekDays, "");
            this.checkedListWeekDays.ItemHeight = 18;
            this.checkedListWeekDays.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Monday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Tuesday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Wednesday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Thursday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Friday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Saturday", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "Sunday", System.Windows.Forms.CheckState.Checked)});
            this.checkedListWeekDays.Location = new System.Drawing.Point(30, 34);
            this.checkedListWeekDays.Name = "checkedListWeekDays";
            this.checkedListWeekDays.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.checkedListWeekDays.Size = new System.Drawing.Size(114, 212);
            this.checkedListWeekDays.TabIndex = 0;
            // 
            // checkedListHours
            // 
            this.checkedListHours.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListHours.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.checkedListHours.CheckOnClick = true;
            this.helpTopicProvider.SetHelpFile(this.checkedListHours, "");
            this.helpTopicProvider.SetHelpTopic(this.checkedListHours, "");
            this.checkedListHours.ItemHeight = 18;
            this.checkedListHours.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "12:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "1:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "2:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "3:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "4:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "5:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "6:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "7:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "8:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "9:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "10:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "11:00 AM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "12:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "1:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "2:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "3:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "4:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "5:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "6:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "7:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "8:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "9:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "10:00 PM", System.Windows.Forms.CheckState.Checked),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(null, "11:00 PM", System.Windows.Forms.CheckState.Checked)});
            this.checkedListHours.Location = new System.Drawing.Point(176, 34);
            this.checkedListHours.MultiColumn = true;
            this.checkedListHours.Name = "checkedListHours";
            this.checkedListHours.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.checkedListHours.Size = new System.Drawing.Size(167, 220);
            this.checkedListHours.TabIndex = 1;
            // 
            // labelControl4
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl4, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl4, "");
            this.labelControl4.Location = new System.Drawing.Point(154, 35);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(10, 13);
            this.labelControl4.TabIndex = 61;
            this.labelControl4.Text = "at";
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            this.labelControl1.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.labelControl1.LineVisible = true;
            this.labelControl1.Location = new System.Drawing.Point(0, 260);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(353, 5);
            this.labelControl1.TabIndex = 48;
            // 
            // lblSetConfigurationForServers
            // 
            this.lblSetConfigurationForServers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSetConfigurationForServers.EditValue = "Set this configuration for other servers...";
            this.helpTopicProvider.SetHelpFile(this.lblSetConfigurationForServers, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSetConfigurationForServers, "");
            this.lblSetConfigurationForServers.Location = new System.Drawing.Point(124, 270);
            this.lblSetConfigurationForServers.Name = "lblSetConfigurationForServers";
            this.lblSetConfigurationForServers.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblSetConfigurationForServers.Properties.Appearance.Options.UseBackColor = true;
            this.lblSetConfigurationForServers.Properties.Appearance.Options.UseTextOptions = true;
            this.lblSetConfigurationForServers.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSetConfigurationForServers.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblSetConfigurationForServers.Properties.ReadOnly = true;
            this.lblSetConfigurationForServers.Size = new System.Drawing.Size(213, 18);
            this.lblSetConfigurationForServers.TabIndex = 2;
            this.lblSetConfigurationForServers.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.lblSetConfigurationForServers_OpenLink);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpTopicProvider.SetHelpFile(this.btnClose, "");
            this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
            this.btnClose.Location = new System.Drawing.Point(6, 272);
            this.btnClose.Name = "btnClose";
            this.btnClose.Properties.AllowFocused = false;
            this.btnClose.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.btnClose.Properties.Appearance.Options.UseBackColor = true;
            this.btnClose.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnClose.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close)});
            this.btnClose.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 20;
            this.btnClose.TabStop = false;
            this.btnClose.ToolTip = "Close";
            this.btnClose.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnClose_ButtonClick);
            // 
            // lblSettingsUploadHeader
            // 
            this.lblSettingsUploadHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSettingsUploadHeader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.lblSettingsUploadHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.lblSettingsUploadHeader, "");
            this.lblSettingsUploadHeader.LineVisible = true;
            this.lblSettingsUploadHeader.Location = new System.Drawing.Point(21, 12);
            this.lblSettingsUploadHeader.Name = "lblSettingsUploadHeader";
            this.lblSettingsUploadHeader.Size = new System.Drawing.Size(316, 13);
            this.lblSettingsUploadHeader.TabIndex = 27;
            this.lblSettingsUploadHeader.Text = "Upload data on  ";
            // 
            // repLinkConfig
            // 
            this.repLinkConfig.AutoHeight = false;
            this.repLinkConfig.Name = "repLinkConfig";
            // 
            // repLinkReport
            // 
            this.repLinkReport.AutoHeight = false;
            this.repLinkReport.Name = "repLinkReport";
            this.repLinkReport.SingleClick = true;
            this.repLinkReport.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.repLinkReport_OpenLink);
            // 
            // btnCancelChanges
            // 
            this.btnCancelChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelChanges.Enabled = false;
            this.globalImageListManager.SetGlobalImages(this.btnCancelChanges, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnCancelChanges, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancelChanges, "");
            this.btnCancelChanges.ImageIndex = 16;
            this.btnCancelChanges.Location = new System.Drawing.Point(626, 395);
            this.btnCancelChanges.Name = "btnCancelChanges";
            this.btnCancelChanges.Size = new System.Drawing.Size(115, 23);
            this.btnCancelChanges.TabIndex = 2;
            this.btnCancelChanges.Text = "Cancel Changes";
            this.btnCancelChanges.Click += new System.EventHandler(this.btnCancelChanges_Click);
            // 
            // btnCollectAndUpload
            // 
            this.btnCollectAndUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.globalImageListManager.SetGlobalImages(this.btnCollectAndUpload, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnCollectAndUpload, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCollectAndUpload, "");
            this.btnCollectAndUpload.ImageIndex = 64;
            this.btnCollectAndUpload.Location = new System.Drawing.Point(755, 395);
            this.btnCollectAndUpload.Name = "btnCollectAndUpload";
            this.btnCollectAndUpload.Size = new System.Drawing.Size(150, 23);
            this.btnCollectAndUpload.TabIndex = 3;
            this.btnCollectAndUpload.Text = "Collect && Upload Now...";
            this.btnCollectAndUpload.Click += new System.EventHandler(this.btnCollectAndUpload_Click);
            // 
            // cbOpenInToad
            // 
            this.cbOpenInToad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.cbOpenInToad, "");
            this.helpTopicProvider.SetHelpTopic(this.cbOpenInToad, "");
            this.cbOpenInToad.Location = new System.Drawing.Point(788, 132);
            this.cbOpenInToad.Name = "cbOpenInToad";
            this.cbOpenInToad.Properties.Appearance.Options.UseTextOptions = true;
            this.cbOpenInToad.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.cbOpenInToad.Properties.AutoWidth = true;
            this.cbOpenInToad.Properties.Caption = "Open reports in Toad";
            this.cbOpenInToad.Size = new System.Drawing.Size(125, 19);
            this.cbOpenInToad.TabIndex = 3;
            this.cbOpenInToad.ToolTip = "Select this option to open online reports in Toad.\r\nWhen cleared, the reports are opened in default browser.";
            this.cbOpenInToad.CheckedChanged += new System.EventHandler(this.cbOpenInToad_CheckedChanged);
            // 
            // picWorkflow
            // 
            this.picWorkflow.EditValue = global::Quest.Toad.Properties.Resources.ProjectLucyWorkflow;
            this.helpTopicProvider.SetHelpFile(this.picWorkflow, "");
            this.helpTopicProvider.SetHelpTopic(this.picWorkflow, "");
            this.picWorkflow.Location = new System.Drawing.Point(13, 6);
            this.picWorkflow.Name = "picWorkflow";
            this.picWorkflow.Properties.AllowFocused = false;
            this.picWorkflow.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picWorkflow.Properties.Appearance.Options.UseBackColor = true;
            this.picWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picWorkflow.Properties.PictureAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.picWorkflow.Size = new System.Drawing.Size(602, 139);
            this.picWorkflow.TabIndex = 46;
            // 
            // hyperLinkViewScript
            // 
            this.hyperLinkViewScript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hyperLinkViewScript.EditValue = "View Data Collecting Script";
            this.helpTopicProvider.SetHelpFile(this.hyperLinkViewScript, "");
            this.helpTopicProvider.SetHelpTopic(this.hyperLinkViewScript, "");
            this.hyperLinkViewScript.Location = new System.Drawing.Point(773, 66);
            this.hyperLinkViewScript.Name = "hyperLinkViewScript";
            this.hyperLinkViewScript.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hyperLinkViewScript.Properties.Appearance.Options.UseBackColor = true;
            this.hyperLinkViewScript.Properties.Appearance.Options.UseTextOptions = true;
            this.hyperLinkViewScript.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.hyperLinkViewScript.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkViewScript.Properties.ReadOnly = true;
            this.hyperLinkViewScript.Size = new System.Drawing.Size(134, 18);
            this.hyperLinkViewScript.TabIndex = 2;
            this.hyperLinkViewScript.Visible = false;
            this.hyperLinkViewScript.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hyperLinkViewScript_OpenLink);
            // 
            // splitContainerHideHeader
            // 
            this.splitContainerHideHeader.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainerHideHeader.Appearance.Options.UseBackColor = true;
            this.splitContainerHideHeader.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel1;
            this.splitContainerHideHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.splitContainerHideHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainerHideHeader, "");
            this.splitContainerHideHeader.Horizontal = false;
            this.splitContainerHideHeader.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHideHeader.LookAndFeel.SkinName = "Seven";
            this.splitContainerHideHeader.LookAndFeel.UseDefaultLookAndFeel = false;
            this.splitContainerHideHeader.Name = "splitContainerHideHeader";
            this.splitContainerHideHeader.Panel1.Controls.Add(this.cbOpenInToad);
            this.splitContainerHideHeader.Panel1.Controls.Add(this.hyperLinkViewScript);
            this.splitContainerHideHeader.Panel1.Controls.Add(this.labelControl2);
            this.splitContainerHideHeader.Panel1.Controls.Add(this.txtToken);
            this.splitContainerHideHeader.Panel1.Controls.Add(this.hyperLinkProfilePage);
            this.splitContainerHideHeader.Panel1.Controls.Add(this.picWorkflow);
            this.splitContainerHideHeader.Panel1.MinSize = 155;
            this.splitContainerHideHeader.Panel1.Text = "Panel1";
            this.splitContainerHideHeader.Panel2.Controls.Add(this.treeListConnections);
            this.splitContainerHideHeader.Panel2.Controls.Add(this.labelControl3);
            this.splitContainerHideHeader.Panel2.Controls.Add(this.btnCollectAndUpload);
            this.splitContainerHideHeader.Panel2.Controls.Add(this.btnCancelChanges);
            this.splitContainerHideHeader.Panel2.Controls.Add(this.linkAutoUploadHint);
            this.splitContainerHideHeader.Panel2.Controls.Add(this.btnApplyChamges);
            this.splitContainerHideHeader.Panel2.Text = "Panel2";
            this.splitContainerHideHeader.Size = new System.Drawing.Size(923, 596);
            this.splitContainerHideHeader.SplitterPosition = 155;
            this.splitContainerHideHeader.TabIndex = 0;
            this.splitContainerHideHeader.Text = "splitContainerControl1";
            this.splitContainerHideHeader.UseDisabledStatePainter = false;
            this.splitContainerHideHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainerHideHeader_MouseDown);
            // 
            // ProjectLucyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.popupContainerConfig);
            this.Controls.Add(this.splitContainerHideHeader);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ProjectLucyForm";
            this.Size = new System.Drawing.Size(923, 596);
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkProfilePage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linkAutoUploadHint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repPopupContainerEditConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerConfig)).EndInit();
            this.popupContainerConfig.ResumeLayout(false);
            this.popupContainerConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConfigurationHint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListWeekDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSetConfigurationForServers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkReport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOpenInToad.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWorkflow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkViewScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHideHeader)).EndInit();
            this.splitContainerHideHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkProfilePage;
        private DevExpress.XtraEditors.TextEdit txtToken;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton btnApplyChamges;
        private DevExpress.XtraEditors.HyperLinkEdit linkAutoUploadHint;
        private DevExpress.XtraTreeList.TreeList treeListConnections;
        private DevExpress.XtraEditors.SimpleButton btnCancelChanges;
        private DevExpress.XtraTreeList.Columns.TreeListColumn connectionNameCol;
        private DevExpress.XtraTreeList.Columns.TreeListColumn autoUploadCol;
        private DevExpress.XtraTreeList.Columns.TreeListColumn configCol;
        private DevExpress.XtraTreeList.Columns.TreeListColumn lastUploadCol;
        private DevExpress.XtraEditors.SimpleButton btnCollectAndUpload;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repPopupContainerEditConfig;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerConfig;
        private DevExpress.XtraEditors.LabelControl lblSettingsUploadHeader;
        private DevExpress.Utils.ToolTipController toolTipControllerHint;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repLinkConfig;
        private DevExpress.XtraEditors.ButtonEdit btnClose;
        private DevExpress.XtraTreeList.Columns.TreeListColumn reportsCol;
        private DevExpress.XtraEditors.CheckEdit cbOpenInToad;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repLinkReport;
        private DevExpress.XtraEditors.PictureEdit picWorkflow;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkViewScript;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerHideHeader;
        private DevExpress.Utils.ToolTipController toolTipControllerCellInfo;
        private DevExpress.XtraEditors.HyperLinkEdit lblSetConfigurationForServers;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckedListBoxControl checkedListHours;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckedListBoxControl checkedListWeekDays;
        private DevExpress.XtraEditors.PictureEdit picConfigurationHint;
    }
}
