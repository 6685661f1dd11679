/*
 * Modal dialog for editing how one column's values are grouped: a grouping control fills the form,
 * and the OK, Cancel and Delete buttons close it with OK, Cancel and Abort results. Callers pass
 * in the fields, the column name and an existing action through properties that forward straight
 * to the control, then read the edited action back through Option after the dialog closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Gui;
using DevExpress.XtraEditors;
using Quest.Toad.DataCleansing.Utilities;
using Quest.FastData;
using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.DataCleansing
{
    using Grouping = Quest.Toad.DataCleansing.Utilities.Grouping;
    public class GroupingForm : Quest.Toad.Gui.BaseDialogForm
    {
        private System.ComponentModel.IContainer components;
        private Quest.Toad.DataCleansing.DataCleansingGroupingControl dataCleansingGroupingControl1;
        private DevExpress.XtraEditors.SimpleButton okayButton;              
        private DevExpress.XtraEditors.SimpleButton deleteButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region UI

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupingForm));
            this.dataCleansingGroupingControl1 = new Quest.Toad.DataCleansing.DataCleansingGroupingControl();
            this.okayButton = new DevExpress.XtraEditors.SimpleButton();            
            this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, (string[])null);
            // 
            // dataCleansingGroupingControl1
            // 
            this.dataCleansingGroupingControl1.ColumnName = "";
            this.dataCleansingGroupingControl1.DefaultValue = "";
            this.dataCleansingGroupingControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingGroupingControl1.Fields = null;
            this.dataCleansingGroupingControl1.Groups = new Quest.Toad.DataCleansing.Utilities.Grouping[] {
        ((Quest.Toad.DataCleansing.Utilities.Grouping)(resources.GetObject("dataCleansingGroupingControl1.Groups")))};
            this.helpTopicProvider.SetHelpFile(this.dataCleansingGroupingControl1, resources.GetString("dataCleansingGroupingControl1.HelpFile"));
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingGroupingControl1, resources.GetString("dataCleansingGroupingControl1.HelpTopic"));
            this.dataCleansingGroupingControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingGroupingControl1.Name = "dataCleansingGroupingControl1";
            this.dataCleansingGroupingControl1.Size = new System.Drawing.Size(575, 415);
            this.dataCleansingGroupingControl1.TabIndex = 29;
            // 
            // okayButton
            // 
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.okayButton, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.okayButton, resources.GetString("okayButton.HelpFile"));
            this.helpTopicProvider.SetHelpTopic(this.okayButton, resources.GetString("okayButton.HelpTopic"));
            this.okayButton.Location = new System.Drawing.Point(482, 383);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(81, 20);
            this.okayButton.TabIndex = 30;
            this.okayButton.Text = "OK";           
            // 
            // deleteButton
            // 
            this.deleteButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.globalImageListManager.SetGlobalImages(this.deleteButton, (string[])null);            
            this.helpTopicProvider.SetHelpFile(this.deleteButton, resources.GetString("deleteButton.HelpFile"));
            this.helpTopicProvider.SetHelpTopic(this.deleteButton, resources.GetString("deleteButton.HelpTopic"));
            this.deleteButton.Location = new System.Drawing.Point(308, 383);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(81, 20);
            this.deleteButton.TabIndex = 32;
            this.deleteButton.Text = "Delete";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.cancelButton, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.cancelButton, resources.GetString("cancelButton.HelpFile"));
            this.helpTopicProvider.SetHelpTopic(this.cancelButton, resources.GetString("cancelButton.HelpTopic"));
            this.cancelButton.Location = new System.Drawing.Point(395, 383);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(81, 20);
            this.cancelButton.TabIndex = 31;
            this.cancelButton.Text = "Cancel";           
            // 
            // GroupingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 415);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.dataCleansingGroupingControl1);
            this.helpTopicProvider.SetHelpFile(this, resources.GetString("$this.HelpFile"));
            this.helpTopicProvider.SetHelpTopic(this, resources.GetString("$this.HelpTopic"));
            this.Name = "GroupingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Group Column";            
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Reading builds a fresh action from the control's current state; writing copies the
        /// action's caption into the column name and its options into a new list, so value.Options
        /// must be a Grouping array or the cast throws.
        /// </summary>
        public CleansingAction Option
        {
            get { return dataCleansingGroupingControl1.GetCleansingAction();  }
            set 
            {
                dataCleansingGroupingControl1.ColumnName = value.Caption;
                var groupings = new List<Grouping>((Grouping[])value.Options);
                dataCleansingGroupingControl1.Groupings = groupings;                             
            }            
        }

        public GroupingForm()
        {            
            InitializeComponent();
        }
        public FastColumnCollection Fields
        {
            get { return this.dataCleansingGroupingControl1.Fields; }
            set { this.dataCleansingGroupingControl1.Fields = value; }
        }
        public string ColumnName
        {
            get { return this.dataCleansingGroupingControl1.ColumnName; }
            set {this.dataCleansingGroupingControl1.ColumnName = value; }
        }       

    }
}
