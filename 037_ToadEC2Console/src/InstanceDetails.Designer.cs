namespace Toad.EC2.Console {
  partial class InstanceDetails {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstanceDetails));
      DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.txtKeyName = new DevExpress.XtraEditors.TextEdit();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.txtCurrentState = new DevExpress.XtraEditors.TextEdit();
      this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
      this.txtPlatform = new DevExpress.XtraEditors.TextEdit();
      this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
      this.txtInstanceStarted = new DevExpress.XtraEditors.TextEdit();
      this.lblInstanceStarted = new DevExpress.XtraEditors.LabelControl();
      this.txtPrivateIP = new DevExpress.XtraEditors.TextEdit();
      this.txtPublicIP = new DevExpress.XtraEditors.TextEdit();
      this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
      this.txtInstanceID = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.txtProductCode = new DevExpress.XtraEditors.TextEdit();
      this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
      this.txtVisibility = new DevExpress.XtraEditors.TextEdit();
      this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
      this.txtImageState = new DevExpress.XtraEditors.TextEdit();
      this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
      this.txtImageType = new DevExpress.XtraEditors.TextEdit();
      this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
      this.txtArchitecture = new DevExpress.XtraEditors.TextEdit();
      this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
      this.txtOwner = new DevExpress.XtraEditors.TextEdit();
      this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
      this.txtManifest = new DevExpress.XtraEditors.TextEdit();
      this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
      this.txtImageID = new DevExpress.XtraEditors.TextEdit();
      this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
      this.txtInstanceSize = new DevExpress.XtraEditors.TextEdit();
      this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
      this.txtAvailabilityZone = new DevExpress.XtraEditors.TextEdit();
      this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
      this.txtPublicDns = new DevExpress.XtraEditors.TextEdit();
      this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
      this.txtPrivateDns = new DevExpress.XtraEditors.TextEdit();
      this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
      this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
      this.btnRefreshVols = new DevExpress.XtraEditors.SimpleButton();
      this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
      this.btnDetatch = new DevExpress.XtraEditors.SimpleButton();
      this.btnAttach = new DevExpress.XtraEditors.SimpleButton();
      this.ttlUnattachedVolumes = new Quest.Toad.TreeList.ToadTreeList();
      this.repositoryItemComboBox5 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.repositoryItemComboBox6 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.ttlVolumes = new Quest.Toad.TreeList.ToadTreeList();
      this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.btnNew = new DevExpress.XtraEditors.SimpleButton();
      this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
      this.mainTabControl = new System.Windows.Forms.TabControl();
      this.tpDetails = new System.Windows.Forms.TabPage();
      this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
      this.btnAddInstanceName = new DevExpress.XtraEditors.SimpleButton();
      this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
      this.txtInstanceName = new DevExpress.XtraEditors.TextEdit();
      this.tpCategories = new System.Windows.Forms.TabPage();
      this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
      this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
      this.btnAddCategory = new DevExpress.XtraEditors.SimpleButton();
      this.lstInstanceCategories = new DevExpress.XtraEditors.ListBoxControl();
      this.btnDeselectCategory = new DevExpress.XtraEditors.SimpleButton();
      this.btnSelectCategory = new DevExpress.XtraEditors.SimpleButton();
      this.lstAllCategories = new DevExpress.XtraEditors.ListBoxControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.tpVolumes = new System.Windows.Forms.TabPage();
      this.tpGroups = new System.Windows.Forms.TabPage();
      this.grpSecurityGroups = new DevExpress.XtraEditors.GroupControl();
      this.btnAddPermission = new DevExpress.XtraEditors.SimpleButton();
      this.gcGroups = new DevExpress.XtraGrid.GridControl();
      this.gvGroups = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colFromPort = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colToPort = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colProtocol = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colSecurityGroup = new DevExpress.XtraGrid.Columns.GridColumn();
      this.btnStopInstance = new DevExpress.XtraEditors.SimpleButton();
      this.btnTerminateInstance = new DevExpress.XtraEditors.SimpleButton();
      this.btnReboot = new DevExpress.XtraEditors.SimpleButton();
      this.btnGetPassword = new DevExpress.XtraEditors.SimpleButton();
      this.btnGetConsoleOutput = new DevExpress.XtraEditors.SimpleButton();
      this.btnAssociateIP = new DevExpress.XtraEditors.SimpleButton();
      this.btnStartInstance = new DevExpress.XtraEditors.SimpleButton();
      this.btnClose = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtKeyName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCurrentState.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPlatform.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceStarted.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPrivateIP.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPublicIP.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtProductCode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtVisibility.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageState.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtArchitecture.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOwner.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtManifest.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceSize.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtAvailabilityZone.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPublicDns.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPrivateDns.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
      this.groupControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ttlUnattachedVolumes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ttlVolumes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).BeginInit();
      this.mainTabControl.SuspendLayout();
      this.tpDetails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
      this.panelControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName.Properties)).BeginInit();
      this.tpCategories.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
      this.panelControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstInstanceCategories)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lstAllCategories)).BeginInit();
      this.tpVolumes.SuspendLayout();
      this.tpGroups.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grpSecurityGroups)).BeginInit();
      this.grpSecurityGroups.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvGroups)).BeginInit();
      this.SuspendLayout();
      // 
      // toolTip
      // 
      this.globalImageListManager.SetGlobalImages(this.toolTip, ((string[])(null)));
      // 
      // panelControl1
      // 
      this.panelControl1.Controls.Add(this.txtKeyName);
      this.panelControl1.Controls.Add(this.labelControl3);
      this.panelControl1.Controls.Add(this.txtCurrentState);
      this.panelControl1.Controls.Add(this.labelControl19);
      this.panelControl1.Controls.Add(this.txtPlatform);
      this.panelControl1.Controls.Add(this.labelControl11);
      this.panelControl1.Controls.Add(this.txtInstanceStarted);
      this.panelControl1.Controls.Add(this.lblInstanceStarted);
      this.panelControl1.Controls.Add(this.txtPrivateIP);
      this.panelControl1.Controls.Add(this.txtPublicIP);
      this.panelControl1.Controls.Add(this.labelControl7);
      this.panelControl1.Controls.Add(this.labelControl6);
      this.panelControl1.Controls.Add(this.txtInstanceID);
      this.panelControl1.Controls.Add(this.labelControl2);
      resources.ApplyResources(this.panelControl1, "panelControl1");
      this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
      this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
      this.panelControl1.Name = "panelControl1";
      // 
      // txtKeyName
      // 
      this.helpTopicProvider.SetHelpFile(this.txtKeyName, "");
      this.helpTopicProvider.SetHelpTopic(this.txtKeyName, "");
      resources.ApplyResources(this.txtKeyName, "txtKeyName");
      this.txtKeyName.Name = "txtKeyName";
      this.txtKeyName.Properties.ReadOnly = true;
      this.txtKeyName.TabStop = false;
      // 
      // labelControl3
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
      resources.ApplyResources(this.labelControl3, "labelControl3");
      this.labelControl3.Name = "labelControl3";
      // 
      // txtCurrentState
      // 
      this.helpTopicProvider.SetHelpFile(this.txtCurrentState, "");
      this.helpTopicProvider.SetHelpTopic(this.txtCurrentState, "");
      resources.ApplyResources(this.txtCurrentState, "txtCurrentState");
      this.txtCurrentState.Name = "txtCurrentState";
      this.txtCurrentState.Properties.ReadOnly = true;
      this.txtCurrentState.TabStop = false;
      // 
      // labelControl19
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl19, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl19, "");
      resources.ApplyResources(this.labelControl19, "labelControl19");
      this.labelControl19.Name = "labelControl19";
      // 
      // txtPlatform
      // 
      this.helpTopicProvider.SetHelpFile(this.txtPlatform, "");
      this.helpTopicProvider.SetHelpTopic(this.txtPlatform, "");
      resources.ApplyResources(this.txtPlatform, "txtPlatform");
      this.txtPlatform.Name = "txtPlatform";
      this.txtPlatform.Properties.ReadOnly = true;
      this.txtPlatform.TabStop = false;
      // 
      // labelControl11
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl11, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl11, "");
      resources.ApplyResources(this.labelControl11, "labelControl11");
      this.labelControl11.Name = "labelControl11";
      // 
      // txtInstanceStarted
      // 
      this.helpTopicProvider.SetHelpFile(this.txtInstanceStarted, "");
      this.helpTopicProvider.SetHelpTopic(this.txtInstanceStarted, "");
      resources.ApplyResources(this.txtInstanceStarted, "txtInstanceStarted");
      this.txtInstanceStarted.Name = "txtInstanceStarted";
      this.txtInstanceStarted.Properties.ReadOnly = true;
      this.txtInstanceStarted.TabStop = false;
      // 
      // lblInstanceStarted
      // 
      this.helpTopicProvider.SetHelpFile(this.lblInstanceStarted, "");
      this.helpTopicProvider.SetHelpTopic(this.lblInstanceStarted, "");
      resources.ApplyResources(this.lblInstanceStarted, "lblInstanceStarted");
      this.lblInstanceStarted.Name = "lblInstanceStarted";
      // 
      // txtPrivateIP
      // 
      this.helpTopicProvider.SetHelpFile(this.txtPrivateIP, "");
      this.helpTopicProvider.SetHelpTopic(this.txtPrivateIP, "");
      resources.ApplyResources(this.txtPrivateIP, "txtPrivateIP");
      this.txtPrivateIP.Name = "txtPrivateIP";
      this.txtPrivateIP.Properties.ReadOnly = true;
      this.txtPrivateIP.TabStop = false;
      // 
      // txtPublicIP
      // 
      this.helpTopicProvider.SetHelpFile(this.txtPublicIP, "");
      this.helpTopicProvider.SetHelpTopic(this.txtPublicIP, "");
      resources.ApplyResources(this.txtPublicIP, "txtPublicIP");
      this.txtPublicIP.Name = "txtPublicIP";
      this.txtPublicIP.Properties.ReadOnly = true;
      this.txtPublicIP.TabStop = false;
      // 
      // labelControl7
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl7, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl7, "");
      resources.ApplyResources(this.labelControl7, "labelControl7");
      this.labelControl7.Name = "labelControl7";
      // 
      // labelControl6
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl6, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl6, "");
      resources.ApplyResources(this.labelControl6, "labelControl6");
      this.labelControl6.Name = "labelControl6";
      // 
      // txtInstanceID
      // 
      this.helpTopicProvider.SetHelpFile(this.txtInstanceID, "");
      this.helpTopicProvider.SetHelpTopic(this.txtInstanceID, "");
      resources.ApplyResources(this.txtInstanceID, "txtInstanceID");
      this.txtInstanceID.Name = "txtInstanceID";
      this.txtInstanceID.Properties.ReadOnly = true;
      this.txtInstanceID.TabStop = false;
      // 
      // labelControl2
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // txtProductCode
      // 
      this.helpTopicProvider.SetHelpFile(this.txtProductCode, "");
      this.helpTopicProvider.SetHelpTopic(this.txtProductCode, "");
      resources.ApplyResources(this.txtProductCode, "txtProductCode");
      this.txtProductCode.Name = "txtProductCode";
      this.txtProductCode.Properties.ReadOnly = true;
      // 
      // labelControl16
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl16, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl16, "");
      resources.ApplyResources(this.labelControl16, "labelControl16");
      this.labelControl16.Name = "labelControl16";
      // 
      // txtVisibility
      // 
      this.helpTopicProvider.SetHelpFile(this.txtVisibility, "");
      this.helpTopicProvider.SetHelpTopic(this.txtVisibility, "");
      resources.ApplyResources(this.txtVisibility, "txtVisibility");
      this.txtVisibility.Name = "txtVisibility";
      this.txtVisibility.Properties.ReadOnly = true;
      // 
      // labelControl15
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl15, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl15, "");
      resources.ApplyResources(this.labelControl15, "labelControl15");
      this.labelControl15.Name = "labelControl15";
      // 
      // txtImageState
      // 
      this.helpTopicProvider.SetHelpFile(this.txtImageState, "");
      this.helpTopicProvider.SetHelpTopic(this.txtImageState, "");
      resources.ApplyResources(this.txtImageState, "txtImageState");
      this.txtImageState.Name = "txtImageState";
      this.txtImageState.Properties.ReadOnly = true;
      // 
      // labelControl14
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl14, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl14, "");
      resources.ApplyResources(this.labelControl14, "labelControl14");
      this.labelControl14.Name = "labelControl14";
      // 
      // txtImageType
      // 
      this.helpTopicProvider.SetHelpFile(this.txtImageType, "");
      this.helpTopicProvider.SetHelpTopic(this.txtImageType, "");
      resources.ApplyResources(this.txtImageType, "txtImageType");
      this.txtImageType.Name = "txtImageType";
      this.txtImageType.Properties.ReadOnly = true;
      // 
      // labelControl13
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl13, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl13, "");
      resources.ApplyResources(this.labelControl13, "labelControl13");
      this.labelControl13.Name = "labelControl13";
      // 
      // txtArchitecture
      // 
      this.helpTopicProvider.SetHelpFile(this.txtArchitecture, "");
      this.helpTopicProvider.SetHelpTopic(this.txtArchitecture, "");
      resources.ApplyResources(this.txtArchitecture, "txtArchitecture");
      this.txtArchitecture.Name = "txtArchitecture";
      this.txtArchitecture.Properties.ReadOnly = true;
      // 
      // labelControl12
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl12, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl12, "");
      resources.ApplyResources(this.labelControl12, "labelControl12");
      this.labelControl12.Name = "labelControl12";
      // 
      // txtOwner
      // 
      this.helpTopicProvider.SetHelpFile(this.txtOwner, "");
      this.helpTopicProvider.SetHelpTopic(this.txtOwner, "");
      resources.ApplyResources(this.txtOwner, "txtOwner");
      this.txtOwner.Name = "txtOwner";
      this.txtOwner.Properties.ReadOnly = true;
      // 
      // labelControl10
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl10, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl10, "");
      resources.ApplyResources(this.labelControl10, "labelControl10");
      this.labelControl10.Name = "labelControl10";
      // 
      // txtManifest
      // 
      this.helpTopicProvider.SetHelpFile(this.txtManifest, "");
      this.helpTopicProvider.SetHelpTopic(this.txtManifest, "");
      resources.ApplyResources(this.txtManifest, "txtManifest");
      this.txtManifest.Name = "txtManifest";
      this.txtManifest.Properties.ReadOnly = true;
      // 
      // labelControl9
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl9, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl9, "");
      resources.ApplyResources(this.labelControl9, "labelControl9");
      this.labelControl9.Name = "labelControl9";
      // 
      // txtImageID
      // 
      this.helpTopicProvider.SetHelpFile(this.txtImageID, "");
      this.helpTopicProvider.SetHelpTopic(this.txtImageID, "");
      resources.ApplyResources(this.txtImageID, "txtImageID");
      this.txtImageID.Name = "txtImageID";
      this.txtImageID.Properties.ReadOnly = true;
      // 
      // labelControl8
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl8, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl8, "");
      resources.ApplyResources(this.labelControl8, "labelControl8");
      this.labelControl8.Name = "labelControl8";
      // 
      // txtInstanceSize
      // 
      this.helpTopicProvider.SetHelpFile(this.txtInstanceSize, "");
      this.helpTopicProvider.SetHelpTopic(this.txtInstanceSize, "");
      resources.ApplyResources(this.txtInstanceSize, "txtInstanceSize");
      this.txtInstanceSize.Name = "txtInstanceSize";
      this.txtInstanceSize.Properties.ReadOnly = true;
      // 
      // labelControl18
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl18, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl18, "");
      resources.ApplyResources(this.labelControl18, "labelControl18");
      this.labelControl18.Name = "labelControl18";
      // 
      // txtAvailabilityZone
      // 
      this.helpTopicProvider.SetHelpFile(this.txtAvailabilityZone, "");
      this.helpTopicProvider.SetHelpTopic(this.txtAvailabilityZone, "");
      resources.ApplyResources(this.txtAvailabilityZone, "txtAvailabilityZone");
      this.txtAvailabilityZone.Name = "txtAvailabilityZone";
      this.txtAvailabilityZone.Properties.ReadOnly = true;
      // 
      // labelControl17
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl17, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl17, "");
      resources.ApplyResources(this.labelControl17, "labelControl17");
      this.labelControl17.Name = "labelControl17";
      // 
      // txtPublicDns
      // 
      this.helpTopicProvider.SetHelpFile(this.txtPublicDns, "");
      this.helpTopicProvider.SetHelpTopic(this.txtPublicDns, "");
      resources.ApplyResources(this.txtPublicDns, "txtPublicDns");
      this.txtPublicDns.Name = "txtPublicDns";
      this.txtPublicDns.Properties.ReadOnly = true;
      // 
      // labelControl5
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl5, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl5, "");
      resources.ApplyResources(this.labelControl5, "labelControl5");
      this.labelControl5.Name = "labelControl5";
      // 
      // txtPrivateDns
      // 
      this.helpTopicProvider.SetHelpFile(this.txtPrivateDns, "");
      this.helpTopicProvider.SetHelpTopic(this.txtPrivateDns, "");
      resources.ApplyResources(this.txtPrivateDns, "txtPrivateDns");
      this.txtPrivateDns.Name = "txtPrivateDns";
      this.txtPrivateDns.Properties.ReadOnly = true;
      // 
      // labelControl4
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl4, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl4, "");
      resources.ApplyResources(this.labelControl4, "labelControl4");
      this.labelControl4.Name = "labelControl4";
      // 
      // groupControl3
      // 
      this.groupControl3.Controls.Add(this.btnRefreshVols);
      this.groupControl3.Controls.Add(this.labelControl22);
      this.groupControl3.Controls.Add(this.labelControl21);
      this.groupControl3.Controls.Add(this.btnDetatch);
      this.groupControl3.Controls.Add(this.btnAttach);
      this.groupControl3.Controls.Add(this.ttlUnattachedVolumes);
      this.groupControl3.Controls.Add(this.ttlVolumes);
      this.groupControl3.Controls.Add(this.btnNew);
      this.groupControl3.Controls.Add(this.btnDelete);
      resources.ApplyResources(this.groupControl3, "groupControl3");
      this.helpTopicProvider.SetHelpFile(this.groupControl3, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControl3, "");
      this.groupControl3.Name = "groupControl3";
      // 
      // btnRefreshVols
      // 
      resources.ApplyResources(this.btnRefreshVols, "btnRefreshVols");
      this.globalImageListManager.SetGlobalImages(this.btnRefreshVols, new string[] {
            "ImageList"});
      this.helpTopicProvider.SetHelpFile(this.btnRefreshVols, "");
      this.helpTopicProvider.SetHelpTopic(this.btnRefreshVols, "");
      this.btnRefreshVols.ImageIndex = 726;
      this.btnRefreshVols.Name = "btnRefreshVols";
      this.btnRefreshVols.Click += new System.EventHandler(this.btnRefreshVols_Click);
      // 
      // labelControl22
      // 
      resources.ApplyResources(this.labelControl22, "labelControl22");
      this.labelControl22.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelControl22.Appearance.Options.UseFont = true;
      this.helpTopicProvider.SetHelpFile(this.labelControl22, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl22, "");
      this.labelControl22.Name = "labelControl22";
      // 
      // labelControl21
      // 
      this.labelControl21.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelControl21.Appearance.Options.UseFont = true;
      this.helpTopicProvider.SetHelpFile(this.labelControl21, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl21, "");
      resources.ApplyResources(this.labelControl21, "labelControl21");
      this.labelControl21.Name = "labelControl21";
      // 
      // btnDetatch
      // 
      resources.ApplyResources(this.btnDetatch, "btnDetatch");
      this.globalImageListManager.SetGlobalImages(this.btnDetatch, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnDetatch, "");
      this.helpTopicProvider.SetHelpTopic(this.btnDetatch, "");
      this.btnDetatch.Image = ((System.Drawing.Image)(resources.GetObject("btnDetatch.Image")));
      this.btnDetatch.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnDetatch.Name = "btnDetatch";
      this.btnDetatch.Click += new System.EventHandler(this.btnDetachVolume_Click);
      // 
      // btnAttach
      // 
      resources.ApplyResources(this.btnAttach, "btnAttach");
      this.globalImageListManager.SetGlobalImages(this.btnAttach, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnAttach, "");
      this.helpTopicProvider.SetHelpTopic(this.btnAttach, "");
      this.btnAttach.Image = ((System.Drawing.Image)(resources.GetObject("btnAttach.Image")));
      this.btnAttach.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnAttach.Name = "btnAttach";
      this.btnAttach.Click += new System.EventHandler(this.btnAttachVolume_Click);
      // 
      // ttlUnattachedVolumes
      // 
      resources.ApplyResources(this.ttlUnattachedVolumes, "ttlUnattachedVolumes");
      this.globalImageListManager.SetGlobalImages(this.ttlUnattachedVolumes, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.ttlUnattachedVolumes, "");
      this.helpTopicProvider.SetHelpTopic(this.ttlUnattachedVolumes, "");
      this.ttlUnattachedVolumes.Name = "ttlUnattachedVolumes";
      this.ttlUnattachedVolumes.OptionsBehavior.AllowIncrementalSearch = true;
      this.ttlUnattachedVolumes.OptionsBehavior.AutoNodeHeight = false;
      this.ttlUnattachedVolumes.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.ttlUnattachedVolumes.OptionsView.AutoWidth = false;
      this.ttlUnattachedVolumes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox5,
            this.repositoryItemComboBox6});
      this.ttlUnattachedVolumes.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
      // 
      // repositoryItemComboBox5
      // 
      resources.ApplyResources(this.repositoryItemComboBox5, "repositoryItemComboBox5");
      this.repositoryItemComboBox5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox5.Buttons"))))});
      this.repositoryItemComboBox5.Name = "repositoryItemComboBox5";
      this.repositoryItemComboBox5.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // repositoryItemComboBox6
      // 
      resources.ApplyResources(this.repositoryItemComboBox6, "repositoryItemComboBox6");
      this.repositoryItemComboBox6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox6.Buttons"))))});
      this.repositoryItemComboBox6.Name = "repositoryItemComboBox6";
      this.repositoryItemComboBox6.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // ttlVolumes
      // 
      resources.ApplyResources(this.ttlVolumes, "ttlVolumes");
      this.globalImageListManager.SetGlobalImages(this.ttlVolumes, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.ttlVolumes, "");
      this.helpTopicProvider.SetHelpTopic(this.ttlVolumes, "");
      this.ttlVolumes.Name = "ttlVolumes";
      this.ttlVolumes.OptionsBehavior.AllowIncrementalSearch = true;
      this.ttlVolumes.OptionsBehavior.AutoNodeHeight = false;
      this.ttlVolumes.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.ttlVolumes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox3,
            this.repositoryItemComboBox4});
      this.ttlVolumes.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
      this.ttlVolumes.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ttlVolumes_FocusedNodeChanged);
      // 
      // repositoryItemComboBox3
      // 
      resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
      this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
      this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
      this.repositoryItemComboBox3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // repositoryItemComboBox4
      // 
      resources.ApplyResources(this.repositoryItemComboBox4, "repositoryItemComboBox4");
      this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox4.Buttons"))))});
      this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
      this.repositoryItemComboBox4.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // btnNew
      // 
      resources.ApplyResources(this.btnNew, "btnNew");
      this.globalImageListManager.SetGlobalImages(this.btnNew, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnNew, "");
      this.helpTopicProvider.SetHelpTopic(this.btnNew, "");
      this.btnNew.Name = "btnNew";
      this.btnNew.Click += new System.EventHandler(this.btnNewVolume_Click);
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.globalImageListManager.SetGlobalImages(this.btnDelete, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnDelete, "");
      this.helpTopicProvider.SetHelpTopic(this.btnDelete, "");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Click += new System.EventHandler(this.btnDeleteVolume_Click);
      // 
      // mainTabControl
      // 
      resources.ApplyResources(this.mainTabControl, "mainTabControl");
      this.mainTabControl.Controls.Add(this.tpDetails);
      this.mainTabControl.Controls.Add(this.tpCategories);
      this.mainTabControl.Controls.Add(this.tpVolumes);
      this.mainTabControl.Controls.Add(this.tpGroups);
      this.globalImageListManager.SetGlobalImages(this.mainTabControl, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.mainTabControl, "");
      this.helpTopicProvider.SetHelpTopic(this.mainTabControl, "");
      this.mainTabControl.Name = "mainTabControl";
      this.mainTabControl.SelectedIndex = 0;
      // 
      // tpDetails
      // 
      this.tpDetails.Controls.Add(this.panelControl3);
      this.helpTopicProvider.SetHelpFile(this.tpDetails, "");
      this.helpTopicProvider.SetHelpTopic(this.tpDetails, "");
      resources.ApplyResources(this.tpDetails, "tpDetails");
      this.tpDetails.Name = "tpDetails";
      this.tpDetails.UseVisualStyleBackColor = true;
      // 
      // panelControl3
      // 
      this.panelControl3.Controls.Add(this.btnAddInstanceName);
      this.panelControl3.Controls.Add(this.labelControl20);
      this.panelControl3.Controls.Add(this.txtInstanceName);
      this.panelControl3.Controls.Add(this.labelControl17);
      this.panelControl3.Controls.Add(this.labelControl4);
      this.panelControl3.Controls.Add(this.txtVisibility);
      this.panelControl3.Controls.Add(this.txtPrivateDns);
      this.panelControl3.Controls.Add(this.labelControl15);
      this.panelControl3.Controls.Add(this.txtProductCode);
      this.panelControl3.Controls.Add(this.txtArchitecture);
      this.panelControl3.Controls.Add(this.labelControl5);
      this.panelControl3.Controls.Add(this.labelControl12);
      this.panelControl3.Controls.Add(this.labelControl16);
      this.panelControl3.Controls.Add(this.txtOwner);
      this.panelControl3.Controls.Add(this.txtPublicDns);
      this.panelControl3.Controls.Add(this.labelControl10);
      this.panelControl3.Controls.Add(this.txtAvailabilityZone);
      this.panelControl3.Controls.Add(this.txtManifest);
      this.panelControl3.Controls.Add(this.labelControl18);
      this.panelControl3.Controls.Add(this.labelControl9);
      this.panelControl3.Controls.Add(this.txtImageState);
      this.panelControl3.Controls.Add(this.txtImageID);
      this.panelControl3.Controls.Add(this.txtInstanceSize);
      this.panelControl3.Controls.Add(this.labelControl8);
      this.panelControl3.Controls.Add(this.labelControl14);
      this.panelControl3.Controls.Add(this.labelControl13);
      this.panelControl3.Controls.Add(this.txtImageType);
      resources.ApplyResources(this.panelControl3, "panelControl3");
      this.helpTopicProvider.SetHelpFile(this.panelControl3, "");
      this.helpTopicProvider.SetHelpTopic(this.panelControl3, "");
      this.panelControl3.Name = "panelControl3";
      // 
      // btnAddInstanceName
      // 
      this.globalImageListManager.SetGlobalImages(this.btnAddInstanceName, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnAddInstanceName, "");
      this.helpTopicProvider.SetHelpTopic(this.btnAddInstanceName, "");
      resources.ApplyResources(this.btnAddInstanceName, "btnAddInstanceName");
      this.btnAddInstanceName.Name = "btnAddInstanceName";
      this.btnAddInstanceName.Click += new System.EventHandler(this.btnAddInstanceName_Click);
      // 
      // labelControl20
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl20, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl20, "");
      resources.ApplyResources(this.labelControl20, "labelControl20");
      this.labelControl20.Name = "labelControl20";
      // 
      // txtInstanceName
      // 
      this.helpTopicProvider.SetHelpFile(this.txtInstanceName, "");
      this.helpTopicProvider.SetHelpTopic(this.txtInstanceName, "");
      resources.ApplyResources(this.txtInstanceName, "txtInstanceName");
      this.txtInstanceName.Name = "txtInstanceName";
      this.txtInstanceName.Properties.ReadOnly = true;
      // 
      // tpCategories
      // 
      this.tpCategories.Controls.Add(this.panelControl2);
      this.helpTopicProvider.SetHelpFile(this.tpCategories, "");
      this.helpTopicProvider.SetHelpTopic(this.tpCategories, "");
      resources.ApplyResources(this.tpCategories, "tpCategories");
      this.tpCategories.Name = "tpCategories";
      this.tpCategories.UseVisualStyleBackColor = true;
      // 
      // panelControl2
      // 
      this.panelControl2.Controls.Add(this.labelControl23);
      this.panelControl2.Controls.Add(this.btnAddCategory);
      this.panelControl2.Controls.Add(this.lstInstanceCategories);
      this.panelControl2.Controls.Add(this.btnDeselectCategory);
      this.panelControl2.Controls.Add(this.btnSelectCategory);
      this.panelControl2.Controls.Add(this.lstAllCategories);
      this.panelControl2.Controls.Add(this.labelControl1);
      resources.ApplyResources(this.panelControl2, "panelControl2");
      this.helpTopicProvider.SetHelpFile(this.panelControl2, "");
      this.helpTopicProvider.SetHelpTopic(this.panelControl2, "");
      this.panelControl2.Name = "panelControl2";
      // 
      // labelControl23
      // 
      resources.ApplyResources(this.labelControl23, "labelControl23");
      this.helpTopicProvider.SetHelpFile(this.labelControl23, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl23, "");
      this.labelControl23.Name = "labelControl23";
      // 
      // btnAddCategory
      // 
      resources.ApplyResources(this.btnAddCategory, "btnAddCategory");
      this.globalImageListManager.SetGlobalImages(this.btnAddCategory, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnAddCategory, "");
      this.helpTopicProvider.SetHelpTopic(this.btnAddCategory, "");
      this.btnAddCategory.Name = "btnAddCategory";
      this.btnAddCategory.Click += new System.EventHandler(this.btnAddCategory_Click);
      // 
      // lstInstanceCategories
      // 
      resources.ApplyResources(this.lstInstanceCategories, "lstInstanceCategories");
      this.helpTopicProvider.SetHelpFile(this.lstInstanceCategories, "");
      this.helpTopicProvider.SetHelpTopic(this.lstInstanceCategories, "");
      this.lstInstanceCategories.Name = "lstInstanceCategories";
      this.lstInstanceCategories.SelectedIndexChanged += new System.EventHandler(this.lstInstanceCategories_SelectedIndexChanged);
      // 
      // btnDeselectCategory
      // 
      resources.ApplyResources(this.btnDeselectCategory, "btnDeselectCategory");
      this.globalImageListManager.SetGlobalImages(this.btnDeselectCategory, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnDeselectCategory, "");
      this.helpTopicProvider.SetHelpTopic(this.btnDeselectCategory, "");
      this.btnDeselectCategory.Image = ((System.Drawing.Image)(resources.GetObject("btnDeselectCategory.Image")));
      this.btnDeselectCategory.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnDeselectCategory.Name = "btnDeselectCategory";
      this.btnDeselectCategory.Click += new System.EventHandler(this.btnDeselectCategory_Click);
      // 
      // btnSelectCategory
      // 
      resources.ApplyResources(this.btnSelectCategory, "btnSelectCategory");
      this.globalImageListManager.SetGlobalImages(this.btnSelectCategory, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnSelectCategory, "");
      this.helpTopicProvider.SetHelpTopic(this.btnSelectCategory, "");
      this.btnSelectCategory.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectCategory.Image")));
      this.btnSelectCategory.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnSelectCategory.Name = "btnSelectCategory";
      this.btnSelectCategory.Click += new System.EventHandler(this.btnSelectCategory_Click);
      // 
      // lstAllCategories
      // 
      resources.ApplyResources(this.lstAllCategories, "lstAllCategories");
      this.helpTopicProvider.SetHelpFile(this.lstAllCategories, "");
      this.helpTopicProvider.SetHelpTopic(this.lstAllCategories, "");
      this.lstAllCategories.Name = "lstAllCategories";
      this.lstAllCategories.SelectedIndexChanged += new System.EventHandler(this.lstAllCategories_SelectedIndexChanged);
      // 
      // labelControl1
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // tpVolumes
      // 
      this.tpVolumes.Controls.Add(this.groupControl3);
      this.helpTopicProvider.SetHelpFile(this.tpVolumes, "");
      this.helpTopicProvider.SetHelpTopic(this.tpVolumes, "");
      resources.ApplyResources(this.tpVolumes, "tpVolumes");
      this.tpVolumes.Name = "tpVolumes";
      this.tpVolumes.UseVisualStyleBackColor = true;
      // 
      // tpGroups
      // 
      this.tpGroups.Controls.Add(this.grpSecurityGroups);
      this.helpTopicProvider.SetHelpFile(this.tpGroups, "");
      this.helpTopicProvider.SetHelpTopic(this.tpGroups, "");
      resources.ApplyResources(this.tpGroups, "tpGroups");
      this.tpGroups.Name = "tpGroups";
      this.tpGroups.UseVisualStyleBackColor = true;
      // 
      // grpSecurityGroups
      // 
      this.grpSecurityGroups.Controls.Add(this.btnAddPermission);
      this.grpSecurityGroups.Controls.Add(this.gcGroups);
      resources.ApplyResources(this.grpSecurityGroups, "grpSecurityGroups");
      this.helpTopicProvider.SetHelpFile(this.grpSecurityGroups, "");
      this.helpTopicProvider.SetHelpTopic(this.grpSecurityGroups, "");
      this.grpSecurityGroups.Name = "grpSecurityGroups";
      // 
      // btnAddPermission
      // 
      resources.ApplyResources(this.btnAddPermission, "btnAddPermission");
      this.globalImageListManager.SetGlobalImages(this.btnAddPermission, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnAddPermission, "");
      this.helpTopicProvider.SetHelpTopic(this.btnAddPermission, "");
      this.btnAddPermission.Name = "btnAddPermission";
      this.btnAddPermission.Click += new System.EventHandler(this.btnAddPermission_Click);
      // 
      // gcGroups
      // 
      resources.ApplyResources(this.gcGroups, "gcGroups");
      this.helpTopicProvider.SetHelpFile(this.gcGroups, "");
      this.helpTopicProvider.SetHelpTopic(this.gcGroups, "");
      gridLevelNode1.RelationName = "lvlGroups";
      this.gcGroups.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
      this.gcGroups.MainView = this.gvGroups;
      this.gcGroups.Name = "gcGroups";
      this.gcGroups.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGroups});
      // 
      // gvGroups
      // 
      this.gvGroups.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFromPort,
            this.colToPort,
            this.colProtocol,
            this.colAddress,
            this.colSecurityGroup});
      this.globalImageListManager.SetGlobalImages(this.gvGroups, ((string[])(null)));
      this.gvGroups.GridControl = this.gcGroups;
      this.gvGroups.Name = "gvGroups";
      this.gvGroups.OptionsBehavior.Editable = false;
      this.gvGroups.OptionsView.ColumnAutoWidth = false;
      this.gvGroups.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvGroups_RowCellStyle);
      // 
      // colFromPort
      // 
      resources.ApplyResources(this.colFromPort, "colFromPort");
      this.colFromPort.FieldName = "FromPort";
      this.colFromPort.Name = "colFromPort";
      // 
      // colToPort
      // 
      resources.ApplyResources(this.colToPort, "colToPort");
      this.colToPort.FieldName = "ToPort";
      this.colToPort.Name = "colToPort";
      // 
      // colProtocol
      // 
      resources.ApplyResources(this.colProtocol, "colProtocol");
      this.colProtocol.FieldName = "Protocol";
      this.colProtocol.Name = "colProtocol";
      // 
      // colAddress
      // 
      resources.ApplyResources(this.colAddress, "colAddress");
      this.colAddress.FieldName = "Address";
      this.colAddress.Name = "colAddress";
      // 
      // colSecurityGroup
      // 
      resources.ApplyResources(this.colSecurityGroup, "colSecurityGroup");
      this.colSecurityGroup.FieldName = "SecurityGroup";
      this.colSecurityGroup.Name = "colSecurityGroup";
      // 
      // btnStopInstance
      // 
      resources.ApplyResources(this.btnStopInstance, "btnStopInstance");
      this.globalImageListManager.SetGlobalImages(this.btnStopInstance, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnStopInstance, "");
      this.helpTopicProvider.SetHelpTopic(this.btnStopInstance, "");
      this.btnStopInstance.Name = "btnStopInstance";
      this.btnStopInstance.Click += new System.EventHandler(this.btnStopInstance_Click);
      // 
      // btnTerminateInstance
      // 
      resources.ApplyResources(this.btnTerminateInstance, "btnTerminateInstance");
      this.globalImageListManager.SetGlobalImages(this.btnTerminateInstance, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnTerminateInstance, "");
      this.helpTopicProvider.SetHelpTopic(this.btnTerminateInstance, "");
      this.btnTerminateInstance.Name = "btnTerminateInstance";
      this.btnTerminateInstance.Click += new System.EventHandler(this.btnTerminateInstance_Click);
      // 
      // btnReboot
      // 
      resources.ApplyResources(this.btnReboot, "btnReboot");
      this.globalImageListManager.SetGlobalImages(this.btnReboot, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnReboot, "");
      this.helpTopicProvider.SetHelpTopic(this.btnReboot, "");
      this.btnReboot.Name = "btnReboot";
      this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);
      // 
      // btnGetPassword
      // 
      resources.ApplyResources(this.btnGetPassword, "btnGetPassword");
      this.globalImageListManager.SetGlobalImages(this.btnGetPassword, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnGetPassword, "");
      this.helpTopicProvider.SetHelpTopic(this.btnGetPassword, "");
      this.btnGetPassword.Name = "btnGetPassword";
      this.btnGetPassword.Click += new System.EventHandler(this.btnGetPassword_Click);
      // 
      // btnGetConsoleOutput
      // 
      resources.ApplyResources(this.btnGetConsoleOutput, "btnGetConsoleOutput");
      this.globalImageListManager.SetGlobalImages(this.btnGetConsoleOutput, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnGetConsoleOutput, "");
      this.helpTopicProvider.SetHelpTopic(this.btnGetConsoleOutput, "");
      this.btnGetConsoleOutput.Name = "btnGetConsoleOutput";
      this.btnGetConsoleOutput.Click += new System.EventHandler(this.btnGetConsoleOutput_Click);
      // 
      // btnAssociateIP
      // 
      resources.ApplyResources(this.btnAssociateIP, "btnAssociateIP");
      this.globalImageListManager.SetGlobalImages(this.btnAssociateIP, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnAssociateIP, "");
      this.helpTopicProvider.SetHelpTopic(this.btnAssociateIP, "");
      this.btnAssociateIP.Name = "btnAssociateIP";
      this.btnAssociateIP.Click += new System.EventHandler(this.btnAssociateIP_Click);
      // 
      // btnStartInstance
      // 
      resources.ApplyResources(this.btnStartInstance, "btnStartInstance");
      this.globalImageListManager.SetGlobalImages(this.btnStartInstance, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnStartInstance, "");
      this.helpTopicProvider.SetHelpTopic(this.btnStartInstance, "");
      this.btnStartInstance.Name = "btnStartInstance";
      this.btnStartInstance.Click += new System.EventHandler(this.btnStartInstance_Click);
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.globalImageListManager.SetGlobalImages(this.btnClose, ((string[])(null)));
      this.helpTopicProvider.SetHelpFile(this.btnClose, "");
      this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
      this.btnClose.Name = "btnClose";
      // 
      // InstanceDetails
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnStartInstance);
      this.Controls.Add(this.btnAssociateIP);
      this.Controls.Add(this.btnGetConsoleOutput);
      this.Controls.Add(this.btnGetPassword);
      this.Controls.Add(this.btnReboot);
      this.Controls.Add(this.btnTerminateInstance);
      this.Controls.Add(this.btnStopInstance);
      this.Controls.Add(this.mainTabControl);
      this.Controls.Add(this.panelControl1);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "InstanceDetails";
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      this.panelControl1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtKeyName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtCurrentState.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPlatform.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceStarted.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPrivateIP.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPublicIP.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceID.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtProductCode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtVisibility.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageState.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageType.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtArchitecture.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOwner.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtManifest.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtImageID.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceSize.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtAvailabilityZone.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPublicDns.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtPrivateDns.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
      this.groupControl3.ResumeLayout(false);
      this.groupControl3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ttlUnattachedVolumes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ttlVolumes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).EndInit();
      this.mainTabControl.ResumeLayout(false);
      this.tpDetails.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
      this.panelControl3.ResumeLayout(false);
      this.panelControl3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtInstanceName.Properties)).EndInit();
      this.tpCategories.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
      this.panelControl2.ResumeLayout(false);
      this.panelControl2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lstInstanceCategories)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lstAllCategories)).EndInit();
      this.tpVolumes.ResumeLayout(false);
      this.tpGroups.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grpSecurityGroups)).EndInit();
      this.grpSecurityGroups.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvGroups)).EndInit();
      this.ResumeLayout(false);

    }

    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.TextEdit txtProductCode;
    private DevExpress.XtraEditors.LabelControl labelControl16;
    private DevExpress.XtraEditors.TextEdit txtVisibility;
    private DevExpress.XtraEditors.LabelControl labelControl15;
    private DevExpress.XtraEditors.TextEdit txtImageState;
    private DevExpress.XtraEditors.LabelControl labelControl14;
    private DevExpress.XtraEditors.TextEdit txtImageType;
    private DevExpress.XtraEditors.LabelControl labelControl13;
    private DevExpress.XtraEditors.TextEdit txtArchitecture;
    private DevExpress.XtraEditors.LabelControl labelControl12;
    private DevExpress.XtraEditors.TextEdit txtOwner;
    private DevExpress.XtraEditors.LabelControl labelControl10;
    private DevExpress.XtraEditors.TextEdit txtManifest;
    private DevExpress.XtraEditors.LabelControl labelControl9;
    private DevExpress.XtraEditors.TextEdit txtImageID;
    private DevExpress.XtraEditors.LabelControl labelControl8;
    private DevExpress.XtraEditors.TextEdit txtCurrentState;
    private DevExpress.XtraEditors.LabelControl labelControl19;
    private DevExpress.XtraEditors.TextEdit txtInstanceSize;
    private DevExpress.XtraEditors.LabelControl labelControl18;
    private DevExpress.XtraEditors.TextEdit txtAvailabilityZone;
    private DevExpress.XtraEditors.LabelControl labelControl17;
    private DevExpress.XtraEditors.TextEdit txtPlatform;
    private DevExpress.XtraEditors.LabelControl labelControl11;
    private DevExpress.XtraEditors.TextEdit txtInstanceStarted;
    private DevExpress.XtraEditors.LabelControl lblInstanceStarted;
    private DevExpress.XtraEditors.TextEdit txtPrivateIP;
    private DevExpress.XtraEditors.TextEdit txtPublicIP;
    private DevExpress.XtraEditors.LabelControl labelControl7;
    private DevExpress.XtraEditors.LabelControl labelControl6;
    private DevExpress.XtraEditors.TextEdit txtPublicDns;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.TextEdit txtPrivateDns;
    private DevExpress.XtraEditors.LabelControl labelControl4;
    private DevExpress.XtraEditors.TextEdit txtInstanceID;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit txtKeyName;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.SimpleButton btnNew;
    private DevExpress.XtraEditors.SimpleButton btnDelete;
    private System.Windows.Forms.TabControl mainTabControl;
    private System.Windows.Forms.TabPage tpVolumes;
    private System.Windows.Forms.TabPage tpGroups;
    private DevExpress.XtraEditors.GroupControl grpSecurityGroups;
    private DevExpress.XtraEditors.SimpleButton btnStopInstance;
    private DevExpress.XtraEditors.SimpleButton btnTerminateInstance;
    private DevExpress.XtraEditors.SimpleButton btnReboot;
    private DevExpress.XtraEditors.SimpleButton btnGetPassword;
    private DevExpress.XtraEditors.SimpleButton btnGetConsoleOutput;
    private DevExpress.XtraEditors.SimpleButton btnAssociateIP;
    private Quest.Toad.TreeList.ToadTreeList ttlVolumes;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox4;
    private DevExpress.XtraEditors.SimpleButton btnStartInstance;
    private DevExpress.XtraGrid.GridControl gcGroups;
    private DevExpress.XtraGrid.Views.Grid.GridView gvGroups;
    private System.Windows.Forms.TabPage tpDetails;
    private DevExpress.XtraEditors.PanelControl panelControl3;
    private DevExpress.XtraEditors.SimpleButton btnAddPermission;
    private DevExpress.XtraGrid.Columns.GridColumn colFromPort;
    private DevExpress.XtraGrid.Columns.GridColumn colToPort;
    private DevExpress.XtraGrid.Columns.GridColumn colProtocol;
    private DevExpress.XtraGrid.Columns.GridColumn colAddress;
    private DevExpress.XtraGrid.Columns.GridColumn colSecurityGroup;
    private Quest.Toad.TreeList.ToadTreeList ttlUnattachedVolumes;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox5;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox6;
    private DevExpress.XtraEditors.SimpleButton btnDetatch;
    private DevExpress.XtraEditors.SimpleButton btnAttach;
    private DevExpress.XtraEditors.LabelControl labelControl22;
    private DevExpress.XtraEditors.LabelControl labelControl21;
    private DevExpress.XtraEditors.SimpleButton btnRefreshVols;
    private DevExpress.XtraEditors.SimpleButton btnClose;
    private System.Windows.Forms.TabPage tpCategories;
    private DevExpress.XtraEditors.PanelControl panelControl2;
    private DevExpress.XtraEditors.SimpleButton btnDeselectCategory;
    private DevExpress.XtraEditors.SimpleButton btnSelectCategory;
    private DevExpress.XtraEditors.ListBoxControl lstAllCategories;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton btnAddCategory;
    private DevExpress.XtraEditors.ListBoxControl lstInstanceCategories;
    private DevExpress.XtraEditors.LabelControl labelControl20;
    private DevExpress.XtraEditors.TextEdit txtInstanceName;
    private DevExpress.XtraEditors.SimpleButton btnAddInstanceName;
    private DevExpress.XtraEditors.LabelControl labelControl23;
  }
}
