namespace Quest.Toad.VersionControl.ConfigurationControl {
    partial class VersionControlObjects {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionControlObjects));
            this.objectVersionControl = new Quest.Toad.VersionControl.SetupWizard.ObjectVersionControl();
            this.ceAddCurrentObjects = new DevExpress.XtraEditors.CheckEdit();
            this.popupMenuFormat = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.topControl1 = new Quest.Toad.VersionControl.ConfigurationControl.TopControl();
            ((System.ComponentModel.ISupportInitialize)(this.ceAddCurrentObjects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // objectVersionControl
            // 
            resources.ApplyResources(this.objectVersionControl, "objectVersionControl");
            this.helpTopicProvider.SetHelpFile(this.objectVersionControl, "");
            this.helpTopicProvider.SetHelpTopic(this.objectVersionControl, "");
            this.objectVersionControl.Name = "objectVersionControl";
            this.toolTip.SetSuperTip(this.objectVersionControl, null);
            // 
            // ceAddCurrentObjects
            // 
            resources.ApplyResources(this.ceAddCurrentObjects, "ceAddCurrentObjects");
            this.helpTopicProvider.SetHelpFile(this.ceAddCurrentObjects, "");
            this.helpTopicProvider.SetHelpTopic(this.ceAddCurrentObjects, "");
            this.ceAddCurrentObjects.Name = "ceAddCurrentObjects";
            this.ceAddCurrentObjects.Properties.Caption = resources.GetString("ceAddCurrentObjects.Properties.Caption");
            // 
            // popupMenuFormat
            // 
            this.popupMenuFormat.Name = "popupMenuFormat";
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MaxItemId = 5;
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.toolTip.SetSuperTip(this.barDockControlTop, null);
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.toolTip.SetSuperTip(this.barDockControlBottom, null);
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.toolTip.SetSuperTip(this.barDockControlLeft, null);
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.toolTip.SetSuperTip(this.barDockControlRight, null);
            // 
            // topControl1
            // 
            resources.ApplyResources(this.topControl1, "topControl1");
            this.helpTopicProvider.SetHelpFile(this.topControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.topControl1, "");
            this.topControl1.Name = "topControl1";
            this.toolTip.SetSuperTip(this.topControl1, null);
            // 
            // VersionControlObjects
            // 
            this.Controls.Add(this.objectVersionControl);
            this.Controls.Add(this.topControl1);
            this.Controls.Add(this.ceAddCurrentObjects);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "113");
            this.Name = "VersionControlObjects";
            resources.ApplyResources(this, "$this");
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.ceAddCurrentObjects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.PopupMenu popupMenuFormat;
        private SetupWizard.ObjectVersionControl objectVersionControl;
        private DevExpress.XtraEditors.CheckEdit ceAddCurrentObjects;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private TopControl topControl1;
    }
}
