namespace Quest.Toad.VersionControl.ConfigurationControl
{
    [System.ComponentModel.ToolboxItem(false)]
    public sealed partial class TopControl : Quest.Toad.Controls.BaseUserControl
    {

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private Quest.Toad.Controls.ToadLabel tlSettingName;
        private DevExpress.XtraEditors.GroupControl gbLocations;
        private DevExpress.XtraEditors.SimpleButton sbtnEnable;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbeSetting;
        private DevExpress.XtraEditors.SimpleButton sbtnDelete;
        private Quest.Toad.Controls.GlobalImageListManager globalImageListManager;
        private DevExpress.XtraEditors.SimpleButton sbtnDeactivate;
        private DevExpress.XtraEditors.PanelControl panelControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.UnhookEvents();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopControl));
            this.gbLocations = new DevExpress.XtraEditors.GroupControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.tlSettingName = new Quest.Toad.Controls.ToadLabel();
            this.cbeSetting = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.sbtnEnable = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnDeactivate = new DevExpress.XtraEditors.SimpleButton();
            this.globalImageListManager = new Quest.Toad.Controls.GlobalImageListManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gbLocations)).BeginInit();
            this.gbLocations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeSetting.Properties)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // gbLocations
            // 
            resources.ApplyResources(this.gbLocations, "gbLocations");
            this.gbLocations.Controls.Add(this.panelControl1);
            this.helpTopicProvider.SetHelpFile(this.gbLocations, "");
            this.helpTopicProvider.SetHelpTopic(this.gbLocations, "");
            this.gbLocations.Name = "gbLocations";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.tlSettingName);
            this.panelControl1.Controls.Add(this.cbeSetting);
            this.panelControl1.Controls.Add(this.sbtnEnable);
            this.panelControl1.Controls.Add(this.sbtnDelete);
            this.panelControl1.Controls.Add(this.sbtnDeactivate);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
            this.panelControl1.Name = "panelControl1";
            // 
            // tlSettingName
            // 
            resources.ApplyResources(this.tlSettingName, "tlSettingName");
            this.globalImageListManager.SetGlobalImages(this.tlSettingName, null);
            this.helpTopicProvider.SetHelpFile(this.tlSettingName, "");
            this.helpTopicProvider.SetHelpTopic(this.tlSettingName, "");
            this.tlSettingName.Name = "tlSettingName";
            // 
            // cbeSetting
            // 
            resources.ApplyResources(this.cbeSetting, "cbeSetting");
            this.helpTopicProvider.SetHelpFile(this.cbeSetting, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeSetting, "");
            this.cbeSetting.Name = "cbeSetting";
            this.cbeSetting.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeSetting.Properties.Buttons"))))});
            this.cbeSetting.SelectedIndexChanged += new System.EventHandler(this.cbeSetting_SelectedIndexChanged);
            // 
            // sbtnEnable
            // 
            this.globalImageListManager.SetGlobalImages(this.sbtnEnable, null);
            this.helpTopicProvider.SetHelpFile(this.sbtnEnable, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnEnable, "");
            resources.ApplyResources(this.sbtnEnable, "sbtnEnable");
            this.sbtnEnable.Name = "sbtnEnable";
            this.sbtnEnable.Click += new System.EventHandler(this.sbtnEnable_Click);
            // 
            // sbtnDelete
            // 
            this.globalImageListManager.SetGlobalImages(this.sbtnDelete, null);
            this.helpTopicProvider.SetHelpFile(this.sbtnDelete, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnDelete, "");
            resources.ApplyResources(this.sbtnDelete, "sbtnDelete");
            this.sbtnDelete.Name = "sbtnDelete";
            this.sbtnDelete.Click += new System.EventHandler(this.sbtnDelete_Click);
            // 
            // sbtnDeactivate
            // 
            this.globalImageListManager.SetGlobalImages(this.sbtnDeactivate, null);
            this.helpTopicProvider.SetHelpFile(this.sbtnDeactivate, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnDeactivate, "");
            resources.ApplyResources(this.sbtnDeactivate, "sbtnDeactivate");
            this.sbtnDeactivate.Name = "sbtnDeactivate";
            this.sbtnDeactivate.Click += new System.EventHandler(this.sbtnDeactivate_Click);
            // 
            // TopControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbLocations);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "TopControl";
            ((System.ComponentModel.ISupportInitialize)(this.gbLocations)).EndInit();
            this.gbLocations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeSetting.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
