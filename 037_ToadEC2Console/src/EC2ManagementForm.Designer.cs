namespace Toad.EC2.Console
{
    partial class EC2ManagementForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EC2ManagementForm));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.hlChangeCredentials = new DevExpress.XtraEditors.HyperLinkEdit();
            this.lblAccountName = new DevExpress.XtraEditors.LabelControl();
            this.btnCategories = new DevExpress.XtraEditors.SimpleButton();
            this.btnCardView = new DevExpress.XtraEditors.SimpleButton();
            this.btndetailView = new DevExpress.XtraEditors.SimpleButton();
            this.pnlMain = new DevExpress.XtraEditors.PanelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.hpManageVolumes = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hlManageKeyPairs = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hlManageTags = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hlSecurityGroups = new DevExpress.XtraEditors.HyperLinkEdit();
            this.linkNewInstance = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hpElasticIPAddresses = new DevExpress.XtraEditors.HyperLinkEdit();
            this.pnlGrid = new DevExpress.XtraEditors.PanelControl();
            this.gcInstances = new DevExpress.XtraGrid.GridControl();
            this.ctxManageInstanceMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxManageInstance = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxManageVolumes = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxManageAccess = new System.Windows.Forms.ToolStripMenuItem();
            this.gvInstances = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.InstancesPanel = new Toad.EC2.Console.InstanceCardLayoutPanel();
            this.btnRefreshInstances = new DevExpress.XtraEditors.SimpleButton();
            this.bsInstances = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hlChangeCredentials.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hpManageVolumes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlManageKeyPairs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlManageTags.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlSecurityGroups.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linkNewInstance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hpElasticIPAddresses.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGrid)).BeginInit();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcInstances)).BeginInit();
            this.ctxManageInstanceMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvInstances)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsInstances)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.hlChangeCredentials);
            this.panelControl1.Controls.Add(this.lblAccountName);
            this.panelControl1.Controls.Add(this.btnCategories);
            this.panelControl1.Controls.Add(this.btnCardView);
            this.panelControl1.Controls.Add(this.btndetailView);
            this.panelControl1.Controls.Add(this.pnlMain);
            this.panelControl1.Controls.Add(this.btnRefreshInstances);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
            this.panelControl1.Name = "panelControl1";
            // 
            // hlChangeCredentials
            // 
            resources.ApplyResources(this.hlChangeCredentials, "hlChangeCredentials");
            this.helpTopicProvider.SetHelpFile(this.hlChangeCredentials, "");
            this.helpTopicProvider.SetHelpTopic(this.hlChangeCredentials, "");
            this.hlChangeCredentials.Name = "hlChangeCredentials";
            this.hlChangeCredentials.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hlChangeCredentials.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hlChangeCredentials.Properties.Appearance.Options.UseBackColor = true;
            this.hlChangeCredentials.Properties.Appearance.Options.UseForeColor = true;
            this.hlChangeCredentials.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hlChangeCredentials.Click += new System.EventHandler(this.hlChangeCredentials_Click);
            // 
            // lblAccountName
            // 
            this.lblAccountName.Appearance.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccountName.Appearance.ForeColor = System.Drawing.Color.Black;
            this.lblAccountName.Appearance.Options.UseFont = true;
            this.lblAccountName.Appearance.Options.UseForeColor = true;
            this.helpTopicProvider.SetHelpFile(this.lblAccountName, "");
            this.helpTopicProvider.SetHelpTopic(this.lblAccountName, "");
            resources.ApplyResources(this.lblAccountName, "lblAccountName");
            this.lblAccountName.Name = "lblAccountName";
            // 
            // btnCategories
            // 
            resources.ApplyResources(this.btnCategories, "btnCategories");
            this.globalImageListManager.SetGlobalImages(this.btnCategories, new string[] {
        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnCategories, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCategories, "");
            this.btnCategories.ImageIndex = 724;
            this.btnCategories.Name = "btnCategories";
            this.btnCategories.Click += new System.EventHandler(this.btnCategories_Click);
            // 
            // btnCardView
            // 
            resources.ApplyResources(this.btnCardView, "btnCardView");
            this.globalImageListManager.SetGlobalImages(this.btnCardView, new string[] {
        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnCardView, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCardView, "");
            this.btnCardView.ImageIndex = 727;
            this.btnCardView.Name = "btnCardView";
            this.btnCardView.Click += new System.EventHandler(this.btnCardView_Click);
            // 
            // btndetailView
            // 
            resources.ApplyResources(this.btndetailView, "btndetailView");
            this.globalImageListManager.SetGlobalImages(this.btndetailView, new string[] {
        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btndetailView, "");
            this.helpTopicProvider.SetHelpTopic(this.btndetailView, "");
            this.btndetailView.ImageIndex = 725;
            this.btndetailView.Name = "btndetailView";
            this.btndetailView.Click += new System.EventHandler(this.btnSwichView_Click);
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.panelControl2);
            this.pnlMain.Controls.Add(this.pnlGrid);
            this.pnlMain.Controls.Add(this.InstancesPanel);
            this.helpTopicProvider.SetHelpFile(this.pnlMain, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlMain, "");
            this.pnlMain.Name = "pnlMain";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.hpManageVolumes);
            this.panelControl2.Controls.Add(this.hlManageKeyPairs);
            this.panelControl2.Controls.Add(this.hlManageTags);
            this.panelControl2.Controls.Add(this.hlSecurityGroups);
            this.panelControl2.Controls.Add(this.linkNewInstance);
            this.panelControl2.Controls.Add(this.hpElasticIPAddresses);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.helpTopicProvider.SetHelpFile(this.panelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl2, "");
            this.panelControl2.Name = "panelControl2";
            // 
            // hpManageVolumes
            // 
            resources.ApplyResources(this.hpManageVolumes, "hpManageVolumes");
            this.helpTopicProvider.SetHelpFile(this.hpManageVolumes, "");
            this.helpTopicProvider.SetHelpTopic(this.hpManageVolumes, "");
            this.hpManageVolumes.Name = "hpManageVolumes";
            this.hpManageVolumes.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hpManageVolumes.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hpManageVolumes.Properties.Appearance.Options.UseBackColor = true;
            this.hpManageVolumes.Properties.Appearance.Options.UseForeColor = true;
            this.hpManageVolumes.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hpManageVolumes.UseWaitCursor = true;
            this.hpManageVolumes.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hpManageVolumes_OpenLink);
            // 
            // hlManageKeyPairs
            // 
            resources.ApplyResources(this.hlManageKeyPairs, "hlManageKeyPairs");
            this.helpTopicProvider.SetHelpFile(this.hlManageKeyPairs, "");
            this.helpTopicProvider.SetHelpTopic(this.hlManageKeyPairs, "");
            this.hlManageKeyPairs.Name = "hlManageKeyPairs";
            this.hlManageKeyPairs.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hlManageKeyPairs.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hlManageKeyPairs.Properties.Appearance.Options.UseBackColor = true;
            this.hlManageKeyPairs.Properties.Appearance.Options.UseForeColor = true;
            this.hlManageKeyPairs.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hlManageKeyPairs.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hlManageKeyPairs_OpenLink);
            // 
            // hlManageTags
            // 
            resources.ApplyResources(this.hlManageTags, "hlManageTags");
            this.helpTopicProvider.SetHelpFile(this.hlManageTags, "");
            this.helpTopicProvider.SetHelpTopic(this.hlManageTags, "");
            this.hlManageTags.Name = "hlManageTags";
            this.hlManageTags.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hlManageTags.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hlManageTags.Properties.Appearance.Options.UseBackColor = true;
            this.hlManageTags.Properties.Appearance.Options.UseForeColor = true;
            this.hlManageTags.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hlManageTags.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hlManageTags_OpenLink);
            // 
            // hlSecurityGroups
            // 
            resources.ApplyResources(this.hlSecurityGroups, "hlSecurityGroups");
            this.helpTopicProvider.SetHelpFile(this.hlSecurityGroups, "");
            this.helpTopicProvider.SetHelpTopic(this.hlSecurityGroups, "");
            this.hlSecurityGroups.Name = "hlSecurityGroups";
            this.hlSecurityGroups.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hlSecurityGroups.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hlSecurityGroups.Properties.Appearance.Options.UseBackColor = true;
            this.hlSecurityGroups.Properties.Appearance.Options.UseForeColor = true;
            this.hlSecurityGroups.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hlSecurityGroups.UseWaitCursor = true;
            this.hlSecurityGroups.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hlSecurityGroups_OpenLink);
            // 
            // linkNewInstance
            // 
            resources.ApplyResources(this.linkNewInstance, "linkNewInstance");
            this.helpTopicProvider.SetHelpFile(this.linkNewInstance, "");
            this.helpTopicProvider.SetHelpTopic(this.linkNewInstance, "");
            this.linkNewInstance.Name = "linkNewInstance";
            this.linkNewInstance.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.linkNewInstance.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.linkNewInstance.Properties.Appearance.Options.UseBackColor = true;
            this.linkNewInstance.Properties.Appearance.Options.UseForeColor = true;
            this.linkNewInstance.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.linkNewInstance.UseWaitCursor = true;
            this.linkNewInstance.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.linkNewInstance_OpenLink);
            // 
            // hpElasticIPAddresses
            // 
            resources.ApplyResources(this.hpElasticIPAddresses, "hpElasticIPAddresses");
            this.helpTopicProvider.SetHelpFile(this.hpElasticIPAddresses, "");
            this.helpTopicProvider.SetHelpTopic(this.hpElasticIPAddresses, "");
            this.hpElasticIPAddresses.Name = "hpElasticIPAddresses";
            this.hpElasticIPAddresses.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hpElasticIPAddresses.Properties.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.hpElasticIPAddresses.Properties.Appearance.Options.UseBackColor = true;
            this.hpElasticIPAddresses.Properties.Appearance.Options.UseForeColor = true;
            this.hpElasticIPAddresses.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hpElasticIPAddresses.UseWaitCursor = true;
            this.hpElasticIPAddresses.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hpElasticIPAddresses_OpenLink);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.gcInstances);
            this.helpTopicProvider.SetHelpFile(this.pnlGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlGrid, "");
            resources.ApplyResources(this.pnlGrid, "pnlGrid");
            this.pnlGrid.Name = "pnlGrid";
            // 
            // gcInstances
            // 
            this.gcInstances.ContextMenuStrip = this.ctxManageInstanceMenuStrip;
            resources.ApplyResources(this.gcInstances, "gcInstances");
            this.helpTopicProvider.SetHelpFile(this.gcInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.gcInstances, "");
            this.gcInstances.MainView = this.gvInstances;
            this.gcInstances.Name = "gcInstances";
            this.gcInstances.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvInstances});
            // 
            // ctxManageInstanceMenuStrip
            // 
            this.globalImageListManager.SetGlobalImages(this.ctxManageInstanceMenuStrip, null);
            this.helpTopicProvider.SetHelpFile(this.ctxManageInstanceMenuStrip, "");
            this.helpTopicProvider.SetHelpTopic(this.ctxManageInstanceMenuStrip, "");
            this.ctxManageInstanceMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxManageInstance,
            this.ctxManageVolumes,
            this.ctxManageAccess});
            this.ctxManageInstanceMenuStrip.Name = "ctxManageInstanceMenuStrip";
            resources.ApplyResources(this.ctxManageInstanceMenuStrip, "ctxManageInstanceMenuStrip");
            // 
            // ctxManageInstance
            // 
            resources.ApplyResources(this.ctxManageInstance, "ctxManageInstance");
            this.ctxManageInstance.Name = "ctxManageInstance";
            this.ctxManageInstance.Click += new System.EventHandler(this.ctxManageInstance_Click);
            // 
            // ctxManageVolumes
            // 
            resources.ApplyResources(this.ctxManageVolumes, "ctxManageVolumes");
            this.ctxManageVolumes.Name = "ctxManageVolumes";
            this.ctxManageVolumes.Click += new System.EventHandler(this.ctxManageVolumes_Click);
            // 
            // ctxManageAccess
            // 
            resources.ApplyResources(this.ctxManageAccess, "ctxManageAccess");
            this.ctxManageAccess.Name = "ctxManageAccess";
            this.ctxManageAccess.Click += new System.EventHandler(this.ctxManageAccess_Click);
            // 
            // gvInstances
            // 
            this.globalImageListManager.SetGlobalImages(this.gvInstances, null);
            this.gvInstances.GridControl = this.gcInstances;
            this.gvInstances.Name = "gvInstances";
            this.gvInstances.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvInstances.OptionsBehavior.Editable = false;
            this.gvInstances.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvInstances_RowCellStyle);
            this.gvInstances.DoubleClick += new System.EventHandler(this.gvInstances_DoubleClick);
            // 
            // InstancesPanel
            // 
            resources.ApplyResources(this.InstancesPanel, "InstancesPanel");
            this.InstancesPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.InstancesPanel.ContextMenuStrip = this.ctxManageInstanceMenuStrip;
            this.helpTopicProvider.SetHelpFile(this.InstancesPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.InstancesPanel, "");
            this.InstancesPanel.Name = "InstancesPanel";
            this.InstancesPanel.DoubleClick += new System.EventHandler(this.InstancesPanel_DoubleClick);
            // 
            // btnRefreshInstances
            // 
            resources.ApplyResources(this.btnRefreshInstances, "btnRefreshInstances");
            this.globalImageListManager.SetGlobalImages(this.btnRefreshInstances, new string[] {
        "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnRefreshInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRefreshInstances, "");
            this.btnRefreshInstances.ImageIndex = 726;
            this.btnRefreshInstances.Name = "btnRefreshInstances";
            this.btnRefreshInstances.Click += new System.EventHandler(this.btnRefreshInstances_Click);
            // 
            // EC2ManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "EC2ManagementForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EC2ManagementForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hlChangeCredentials.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hpManageVolumes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlManageKeyPairs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlManageTags.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlSecurityGroups.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linkNewInstance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hpElasticIPAddresses.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGrid)).EndInit();
            this.pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcInstances)).EndInit();
            this.ctxManageInstanceMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvInstances)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsInstances)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnRefreshInstances;
        private InstanceCardLayoutPanel InstancesPanel;
        private DevExpress.XtraEditors.HyperLinkEdit hpElasticIPAddresses;
        private DevExpress.XtraEditors.HyperLinkEdit hlSecurityGroups;
        private DevExpress.XtraEditors.HyperLinkEdit hlManageTags;
        private DevExpress.XtraEditors.HyperLinkEdit hlManageKeyPairs;
        private DevExpress.XtraEditors.HyperLinkEdit linkNewInstance;
        private DevExpress.XtraEditors.PanelControl pnlMain;
        private DevExpress.XtraEditors.PanelControl pnlGrid;
        private DevExpress.XtraGrid.GridControl gcInstances;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInstances;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton btndetailView;
        private System.Windows.Forms.BindingSource bsInstances;
        private DevExpress.XtraEditors.SimpleButton btnCardView;
        private DevExpress.XtraEditors.SimpleButton btnCategories;
        private DevExpress.XtraEditors.LabelControl lblAccountName;
        private DevExpress.XtraEditors.HyperLinkEdit hlChangeCredentials;
        private System.Windows.Forms.ContextMenuStrip ctxManageInstanceMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ctxManageInstance;
        private System.Windows.Forms.ToolStripMenuItem ctxManageVolumes;
        private System.Windows.Forms.ToolStripMenuItem ctxManageAccess;
        private DevExpress.XtraEditors.HyperLinkEdit hpManageVolumes;
    }
}
