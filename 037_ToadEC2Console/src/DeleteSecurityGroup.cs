/*
 * Defines a dialog whose layout, texts and button kinds all come from the form's resources. The
 * two-argument constructor first runs the designer setup, so every control exists, and then
 * records a region endpoint and a security group name in private fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.XtraEditors;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.TreeList;

namespace Toad.EC2.Console
{
    public class DeleteSecurityGroup : BaseForm
    {
        private string _securityGroupName;
        private string _regionEndPoint;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        private DevExpress.XtraEditors.GroupControl gcRunningInstances;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private Quest.Toad.TreeList.ToadTreeList tlInstances;

        public DeleteSecurityGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls are built before the two values
        /// are stored.
        /// </summary>
        public DeleteSecurityGroup(string regionEndPoint, string securityGroupName) : this()
        {
            _securityGroupName = securityGroupName;
            _regionEndPoint = regionEndPoint;
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while the controls are configured, so sizes and positions applied
        /// from resources settle in one pass at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteSecurityGroup));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gcRunningInstances = new DevExpress.XtraEditors.GroupControl();
            this.tlInstances = new Quest.Toad.TreeList.ToadTreeList();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcRunningInstances)).BeginInit();
            this.gcRunningInstances.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlInstances)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // comboBoxEdit1
            // 
            resources.ApplyResources(this.comboBoxEdit1, "comboBoxEdit1");
            this.helpTopicProvider.SetHelpFile(this.comboBoxEdit1, "");
            this.helpTopicProvider.SetHelpTopic(this.comboBoxEdit1, "");
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit1.Properties.Buttons"))))});
            // 
            // gcRunningInstances
            // 
            resources.ApplyResources(this.gcRunningInstances, "gcRunningInstances");
            this.gcRunningInstances.Controls.Add(this.tlInstances);
            this.helpTopicProvider.SetHelpFile(this.gcRunningInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.gcRunningInstances, "");
            this.gcRunningInstances.Name = "gcRunningInstances";
            // 
            // tlInstances
            // 
            resources.ApplyResources(this.tlInstances, "tlInstances");
            this.globalImageListManager.SetGlobalImages(this.tlInstances, null);
            this.helpTopicProvider.SetHelpFile(this.tlInstances, "");
            this.helpTopicProvider.SetHelpTopic(this.tlInstances, "");
            this.tlInstances.Name = "tlInstances";
            this.tlInstances.OptionsBehavior.AllowIncrementalSearch = true;
            this.tlInstances.OptionsBehavior.AutoNodeHeight = false;
            this.tlInstances.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlInstances.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.globalImageListManager.SetGlobalImages(this.btnOK, null);
            this.helpTopicProvider.SetHelpFile(this.btnOK, "");
            this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            this.btnCancel.Name = "btnCancel";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            this.labelControl2.Name = "labelControl2";
            // 
            // DeleteSecurityGroup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gcRunningInstances);
            this.Controls.Add(this.comboBoxEdit1);
            this.Controls.Add(this.labelControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteSecurityGroup";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcRunningInstances)).EndInit();
            this.gcRunningInstances.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlInstances)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
