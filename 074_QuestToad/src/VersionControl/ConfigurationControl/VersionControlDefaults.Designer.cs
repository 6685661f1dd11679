namespace Quest.Toad.VersionControl.ConfigurationControl {
    partial class VersionControlDefaults {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Remove popup menu items from dev express manager
                // only need to worry about them when this control is
                // being closed
                if (popupMenuBuilt) {
                    foreach (DevExpress.XtraBars.BarButtonItem item in itemList) {
                        item.Manager.Items.Remove(item);
                    }
                }

                if (components != null){
                    components.Dispose();
                }

                UnhookEvents();
           }
            base.Dispose(disposing);
        }

        private DevExpress.XtraEditors.ButtonEdit beFileNameChange;
        private DevExpress.XtraEditors.ButtonEdit beFileNameCreate;
        private Quest.Toad.Controls.ToadLabel tlFolder;
        private Quest.Toad.Controls.ToadLabel tlExampleChange;
        private DevExpress.XtraEditors.ButtonEdit beWorkingFolder;
        private Quest.Toad.Controls.ToadLabel tlExampleCreate;
        private Quest.Toad.Controls.ToadLabel tlWorkingFolder;
        private Quest.Toad.Controls.ToadLabel tlFileNameCreateCaption;
        private Quest.Toad.Controls.ToadLabel tlFileNameChangeCaption;
        private DevExpress.XtraEditors.ButtonEdit beFolder;
        private DevExpress.XtraEditors.GroupControl gbFilename;
        private DevExpress.XtraEditors.GroupControl gbLocations;
        private TopControl topControl1;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionControlDefaults));
            this.gbLocations = new DevExpress.XtraEditors.GroupControl();
            this.tlFolder = new Quest.Toad.Controls.ToadLabel();
            this.beFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.tlWorkingFolder = new Quest.Toad.Controls.ToadLabel();
            this.beWorkingFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.gbFilename = new DevExpress.XtraEditors.GroupControl();
            this.tlFileNameCreateCaption = new Quest.Toad.Controls.ToadLabel();
            this.beFileNameChange = new DevExpress.XtraEditors.ButtonEdit();
            this.tlExampleChange = new Quest.Toad.Controls.ToadLabel();
            this.tlFileNameChangeCaption = new Quest.Toad.Controls.ToadLabel();
            this.beFileNameCreate = new DevExpress.XtraEditors.ButtonEdit();
            this.tlExampleCreate = new Quest.Toad.Controls.ToadLabel();
            this.popupMenuFormat = new DevExpress.XtraBars.PopupMenu(this.components);
            this.topControl1 = new Quest.Toad.VersionControl.ConfigurationControl.TopControl();
            ((System.ComponentModel.ISupportInitialize)(this.gbLocations)).BeginInit();
            this.gbLocations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFilename)).BeginInit();
            this.gbFilename.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beFileNameChange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileNameCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).BeginInit();
            this.SuspendLayout();
            // 
            // gbLocations
            // 
            this.gbLocations.Controls.Add(this.tlFolder);
            this.gbLocations.Controls.Add(this.beFolder);
            this.gbLocations.Controls.Add(this.tlWorkingFolder);
            this.gbLocations.Controls.Add(this.beWorkingFolder);
            resources.ApplyResources(this.gbLocations, "gbLocations");
            this.helpTopicProvider.SetHelpFile(this.gbLocations, "");
            this.helpTopicProvider.SetHelpTopic(this.gbLocations, "");
            this.gbLocations.Name = "gbLocations";
            this.toolTip.SetSuperTip(this.gbLocations, null);
            // 
            // tlFolder
            // 
            this.helpTopicProvider.SetHelpFile(this.tlFolder, "");
            this.helpTopicProvider.SetHelpTopic(this.tlFolder, "");
            resources.ApplyResources(this.tlFolder, "tlFolder");
            this.tlFolder.Name = "tlFolder";
            this.toolTip.SetSuperTip(this.tlFolder, null);
            // 
            // beFolder
            // 
            this.helpTopicProvider.SetHelpFile(this.beFolder, "");
            this.helpTopicProvider.SetHelpTopic(this.beFolder, "");
            resources.ApplyResources(this.beFolder, "beFolder");
            this.beFolder.Name = "beFolder";
            this.beFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFolder_ButtonClick);
            this.beFolder.EditValueChanged += new System.EventHandler(this.beFolder_EditValueChanged);
            // 
            // tlWorkingFolder
            // 
            this.helpTopicProvider.SetHelpFile(this.tlWorkingFolder, "");
            this.helpTopicProvider.SetHelpTopic(this.tlWorkingFolder, "");
            resources.ApplyResources(this.tlWorkingFolder, "tlWorkingFolder");
            this.tlWorkingFolder.Name = "tlWorkingFolder";
            this.toolTip.SetSuperTip(this.tlWorkingFolder, null);
            // 
            // beWorkingFolder
            // 
            this.helpTopicProvider.SetHelpFile(this.beWorkingFolder, "");
            this.helpTopicProvider.SetHelpTopic(this.beWorkingFolder, "");
            resources.ApplyResources(this.beWorkingFolder, "beWorkingFolder");
            this.beWorkingFolder.Name = "beWorkingFolder";
            this.beWorkingFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beWorkingFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beWorkingFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beWorkingFolder_ButtonClick);
            this.beWorkingFolder.EditValueChanged += new System.EventHandler(this.beWorkingFolder_EditValueChanged);
            // 
            // gbFilename
            // 
            this.gbFilename.Controls.Add(this.tlFileNameCreateCaption);
            this.gbFilename.Controls.Add(this.beFileNameChange);
            this.gbFilename.Controls.Add(this.tlExampleChange);
            this.gbFilename.Controls.Add(this.tlFileNameChangeCaption);
            this.gbFilename.Controls.Add(this.beFileNameCreate);
            this.gbFilename.Controls.Add(this.tlExampleCreate);
            resources.ApplyResources(this.gbFilename, "gbFilename");
            this.helpTopicProvider.SetHelpFile(this.gbFilename, "");
            this.helpTopicProvider.SetHelpTopic(this.gbFilename, "");
            this.gbFilename.Name = "gbFilename";
            this.toolTip.SetSuperTip(this.gbFilename, null);
            // 
            // tlFileNameCreateCaption
            // 
            this.helpTopicProvider.SetHelpFile(this.tlFileNameCreateCaption, "");
            this.helpTopicProvider.SetHelpTopic(this.tlFileNameCreateCaption, "");
            resources.ApplyResources(this.tlFileNameCreateCaption, "tlFileNameCreateCaption");
            this.tlFileNameCreateCaption.Name = "tlFileNameCreateCaption";
            this.toolTip.SetSuperTip(this.tlFileNameCreateCaption, null);
            // 
            // beFileNameChange
            // 
            resources.ApplyResources(this.beFileNameChange, "beFileNameChange");
            this.helpTopicProvider.SetHelpFile(this.beFileNameChange, "");
            this.helpTopicProvider.SetHelpTopic(this.beFileNameChange, "");
            this.beFileNameChange.Name = "beFileNameChange";
            this.beFileNameChange.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // 
            // tlExampleChange
            // 
            resources.ApplyResources(this.tlExampleChange, "tlExampleChange");
            this.helpTopicProvider.SetHelpFile(this.tlExampleChange, "");
            this.helpTopicProvider.SetHelpTopic(this.tlExampleChange, "");
            this.tlExampleChange.Name = "tlExampleChange";
            this.toolTip.SetSuperTip(this.tlExampleChange, null);
            // 
            // tlFileNameChangeCaption
            // 
            resources.ApplyResources(this.tlFileNameChangeCaption, "tlFileNameChangeCaption");
            this.helpTopicProvider.SetHelpFile(this.tlFileNameChangeCaption, "");
            this.helpTopicProvider.SetHelpTopic(this.tlFileNameChangeCaption, "");
            this.tlFileNameChangeCaption.Name = "tlFileNameChangeCaption";
            this.toolTip.SetSuperTip(this.tlFileNameChangeCaption, null);
            // 
            // beFileNameCreate
            // 
            this.helpTopicProvider.SetHelpFile(this.beFileNameCreate, "");
            this.helpTopicProvider.SetHelpTopic(this.beFileNameCreate, "");
            resources.ApplyResources(this.beFileNameCreate, "beFileNameCreate");
            this.beFileNameCreate.Name = "beFileNameCreate";
            this.beFileNameCreate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.beFileNameCreate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFileNameCreate_ButtonClick);
            this.beFileNameCreate.TextChanged += new System.EventHandler(this.beFileNameCreate_TextChanged);
            // 
            // tlExampleCreate
            // 
            this.helpTopicProvider.SetHelpFile(this.tlExampleCreate, "");
            this.helpTopicProvider.SetHelpTopic(this.tlExampleCreate, "");
            resources.ApplyResources(this.tlExampleCreate, "tlExampleCreate");
            this.tlExampleCreate.Name = "tlExampleCreate";
            this.toolTip.SetSuperTip(this.tlExampleCreate, null);
            // 
            // popupMenuFormat
            // 
            this.popupMenuFormat.Name = "popupMenuFormat";
            // 
            // topControl1
            // 
            resources.ApplyResources(this.topControl1, "topControl1");
            this.helpTopicProvider.SetHelpFile(this.topControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.topControl1, "");
            this.topControl1.Name = "topControl1";
            this.toolTip.SetSuperTip(this.topControl1, null);
            // 
            // VersionControlDefaults
            // 
            this.Controls.Add(this.gbLocations);
            this.Controls.Add(this.topControl1);
            this.Controls.Add(this.gbFilename);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "110");
            this.Name = "VersionControlDefaults";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.gbLocations)).EndInit();
            this.gbLocations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beWorkingFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFilename)).EndInit();
            this.gbFilename.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beFileNameChange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileNameCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
