/*
 * Settings page for MySQL that shows a default ODBC driver choice only when
 * MapValidation.IsAnalystsApp() returns true. The constructor loads the stored driver into the
 * combo and SaveConfig writes it back, both under the same check. In any other case the stored
 * setting is neither shown nor changed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Controls;
using Quest.Toad.Doe;
using Quest.Toad.Exceptions;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Map;
using Quest.Toad.Gui;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Settings;


namespace Quest.Toad.MySQL
{
    public class MySqlConfigControl : ConfigControl
    {
        /// <summary>
        /// Container for designer-created components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlOdbcDefault;
        private OdbcDriversCombo odbcDriversCombo1;
        private DevExpress.XtraEditors.LabelControl labelControlDefaultOdbcDriver;

        public MySqlConfigControl()
        {
            InitializeComponent();

            // The group box is hidden otherwise, so the combo is not filled from settings.
            bool isAnalystsApp = MapValidation.IsAnalystsApp();
            this.groupControlOdbcDefault.Visible = isAnalystsApp;
            if (isAnalystsApp)
            {
                this.odbcDriversCombo1.SelectedODBCDriver = MySQLProviderSettings.Instance.DefaultOdbcDriver;
            }
        }

        public override void SaveConfig()
        {
            // Checked again here because the combo was hidden and never loaded when the check
            // fails.
            if (MapValidation.IsAnalystsApp())
            {
                MySQLProviderSettings.Instance.DefaultOdbcDriver = odbcDriversCombo1.SelectedODBCDriver;
            }
        }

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MySqlConfigControl));
            this.groupControlOdbcDefault = new DevExpress.XtraEditors.GroupControl();
            this.odbcDriversCombo1 = new Quest.Toad.ConnectionManager.OdbcDriversCombo();
            this.labelControlDefaultOdbcDriver = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOdbcDefault)).BeginInit();
            this.groupControlOdbcDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.odbcDriversCombo1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlOdbcDefault
            // 
            this.groupControlOdbcDefault.Controls.Add(this.odbcDriversCombo1);
            this.groupControlOdbcDefault.Controls.Add(this.labelControlDefaultOdbcDriver);
            resources.ApplyResources(this.groupControlOdbcDefault, "groupControlOdbcDefault");
            this.helpTopicProvider.SetHelpFile(this.groupControlOdbcDefault, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControlOdbcDefault, "");
            this.groupControlOdbcDefault.Name = "groupControlOdbcDefault";
            // 
            // odbcDriversCombo1
            // 
            this.odbcDriversCombo1.ConnectOptions = null;
            this.helpTopicProvider.SetHelpFile(this.odbcDriversCombo1, "");
            this.helpTopicProvider.SetHelpTopic(this.odbcDriversCombo1, "");
            resources.ApplyResources(this.odbcDriversCombo1, "odbcDriversCombo1");
            this.odbcDriversCombo1.Name = "odbcDriversCombo1";
            this.odbcDriversCombo1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("odbcDriversCombo1.Properties.Buttons")))});
            this.odbcDriversCombo1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.odbcDriversCombo1.SelectedODBCDriver = "";
            // 
            // labelControlDefaultOdbcDriver
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControlDefaultOdbcDriver, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControlDefaultOdbcDriver, "");
            resources.ApplyResources(this.labelControlDefaultOdbcDriver, "labelControlDefaultOdbcDriver");
            this.labelControlDefaultOdbcDriver.Name = "labelControlDefaultOdbcDriver";
            // 
            // MySqlConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlOdbcDefault);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "72");
            this.Name = "MySqlConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOdbcDefault)).EndInit();
            this.groupControlOdbcDefault.ResumeLayout(false);
            this.groupControlOdbcDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.odbcDriversCombo1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
