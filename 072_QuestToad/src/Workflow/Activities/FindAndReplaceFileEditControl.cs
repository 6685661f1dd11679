/*
 * Edits an ordered list of find-and-replace descriptions. A list box shows each entry's
 * description, and a property grid edits the selected entry. The list box items and the
 * descriptions list are kept parallel, so index i in one is index i in the other; every handler
 * changes both together. Assigning DescriptionsDetails rebuilds the list box. The buttons add,
 * delete, and move entries, and moves wrap around at either end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using Resources = Quest.Toad.Properties.Resources;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class FindAndReplaceFileEditControl : BaseUserControl
    {
        /// <summary>
        /// The entries are edited in place, so every change lands in whatever list the caller
        /// assigned.
        /// </summary>
        FindAndReplaceDescriptionList descriptions = new FindAndReplaceDescriptionList();

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sbtnUp = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnDown = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnAddVariable = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnDeleteVariable = new DevExpress.XtraEditors.SimpleButton();
            this.listActivities = new DevExpress.XtraEditors.ListBoxControl();
            this.propertyDetails = new Quest.Toad.Workflow.UI.ToadPropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.splitContainer1, null);
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1, null);
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sbtnUp);
            this.splitContainer1.Panel1.Controls.Add(this.sbtnDown);
            this.splitContainer1.Panel1.Controls.Add(this.sbtnAddVariable);
            this.splitContainer1.Panel1.Controls.Add(this.sbtnDeleteVariable);
            this.splitContainer1.Panel1.Controls.Add(this.listActivities);
            this.helpTopicProvider.SetHelpFile(this.splitContainer1.Panel1, null);
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1.Panel1, null);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyDetails);
            this.helpTopicProvider.SetHelpFile(this.splitContainer1.Panel2, null);
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1.Panel2, null);
            this.splitContainer1.Size = new System.Drawing.Size(481, 296);
            this.splitContainer1.SplitterDistance = 185;
            this.splitContainer1.TabIndex = 1;
            // 
            // sbtnUp
            // 
            this.sbtnUp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.sbtnUp.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnUp.Appearance.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.sbtnUp.Appearance.Options.UseBackColor = true;
            this.sbtnUp.Appearance.Options.UseBorderColor = true;
            this.sbtnUp.Appearance.Options.UseFont = true;
            this.helpTopicProvider.SetHelpFile(this.sbtnUp, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnUp, null);
            this.sbtnUp.Location = new System.Drawing.Point(121, 267);
            this.sbtnUp.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.sbtnUp.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnUp.Name = "sbtnUp";
            this.sbtnUp.Size = new System.Drawing.Size(24, 23);
            this.sbtnUp.TabIndex = 8;
            this.sbtnUp.Text = "h";
            this.sbtnUp.ToolTip = "One row up";
            this.sbtnUp.Click += new System.EventHandler(this.sbtnUp_Click);
            // 
            // sbtnDown
            // 
            this.sbtnDown.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.sbtnDown.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnDown.Appearance.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.sbtnDown.Appearance.Options.UseBackColor = true;
            this.sbtnDown.Appearance.Options.UseBorderColor = true;
            this.sbtnDown.Appearance.Options.UseFont = true;
            this.helpTopicProvider.SetHelpFile(this.sbtnDown, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnDown, null);
            this.sbtnDown.Location = new System.Drawing.Point(151, 267);
            this.sbtnDown.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.sbtnDown.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnDown.Name = "sbtnDown";
            this.sbtnDown.Size = new System.Drawing.Size(22, 23);
            this.sbtnDown.TabIndex = 9;
            this.sbtnDown.Text = "i";
            this.sbtnDown.ToolTip = "One row down";
            this.sbtnDown.Click += new System.EventHandler(this.sbtnDown_Click);
            // 
            // sbtnAddVariable
            // 
            this.sbtnAddVariable.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.sbtnAddVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnAddVariable.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sbtnAddVariable.Appearance.Options.UseBackColor = true;
            this.sbtnAddVariable.Appearance.Options.UseBorderColor = true;
            this.sbtnAddVariable.Appearance.Options.UseFont = true;
            this.helpTopicProvider.SetHelpFile(this.sbtnAddVariable, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnAddVariable, null);
            this.sbtnAddVariable.Location = new System.Drawing.Point(12, 267);
            this.sbtnAddVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.sbtnAddVariable.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnAddVariable.Name = "sbtnAddVariable";
            this.sbtnAddVariable.Size = new System.Drawing.Size(24, 23);
            this.sbtnAddVariable.TabIndex = 6;
            this.sbtnAddVariable.Text = "+";
            this.sbtnAddVariable.ToolTip = "Add Variable";
            this.sbtnAddVariable.Click += new System.EventHandler(this.sbtnAddVariable_Click);
            // 
            // sbtnDeleteVariable
            // 
            this.sbtnDeleteVariable.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.sbtnDeleteVariable.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.sbtnDeleteVariable.Appearance.Options.UseBackColor = true;
            this.sbtnDeleteVariable.Appearance.Options.UseBorderColor = true;
            this.sbtnDeleteVariable.Appearance.Options.UseFont = true;
            this.helpTopicProvider.SetHelpFile(this.sbtnDeleteVariable, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnDeleteVariable, null);
            this.sbtnDeleteVariable.Location = new System.Drawing.Point(42, 267);
            this.sbtnDeleteVariable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.sbtnDeleteVariable.LookAndFeel.UseDefaultLookAndFeel = false;
            this.sbtnDeleteVariable.Name = "sbtnDeleteVariable";
            this.sbtnDeleteVariable.Size = new System.Drawing.Size(22, 23);
            this.sbtnDeleteVariable.TabIndex = 7;
            this.sbtnDeleteVariable.Text = "-";
            this.sbtnDeleteVariable.ToolTip = "Delete Variable";
            this.sbtnDeleteVariable.Click += new System.EventHandler(this.sbtnDeleteVariable_Click);
            // 
            // listActivities
            // 
            this.listActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTopicProvider.SetHelpFile(this.listActivities, null);
            this.helpTopicProvider.SetHelpTopic(this.listActivities, null);
            this.listActivities.Location = new System.Drawing.Point(0, 0);
            this.listActivities.Name = "listActivities";
            this.listActivities.Size = new System.Drawing.Size(185, 261);
            this.listActivities.TabIndex = 0;
            this.listActivities.SelectedIndexChanged += new System.EventHandler(this.listActivities_SelectedIndexChanged);
            // 
            // propertyDetails
            // 
            this.propertyDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.propertyDetails, null);
            this.helpTopicProvider.SetHelpTopic(this.propertyDetails, null);
            this.propertyDetails.Location = new System.Drawing.Point(0, 0);
            this.propertyDetails.Name = "propertyDetails";
            this.propertyDetails.Size = new System.Drawing.Size(292, 296);
            this.propertyDetails.TabIndex = 0;
            // 
            // FindAndReplaceFileEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.helpTopicProvider.SetHelpFile(this, null);
            this.helpTopicProvider.SetHelpTopic(this, null);
            this.Name = "FindAndReplaceFileEditControl";
            this.Size = new System.Drawing.Size(481, 296);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyDetails)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private Quest.Toad.Workflow.UI.ToadPropertyGrid propertyDetails;
        private DevExpress.XtraEditors.ListBoxControl listActivities;
        private DevExpress.XtraEditors.SimpleButton sbtnUp;
        private DevExpress.XtraEditors.SimpleButton sbtnDown;
        private DevExpress.XtraEditors.SimpleButton sbtnAddVariable;
        private DevExpress.XtraEditors.SimpleButton sbtnDeleteVariable;

        #endregion

        #region Construction and Destruction

        public FindAndReplaceFileEditControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Hidden so the forms designer does not serialize this runtime-only list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FindAndReplaceDescriptionList DescriptionsDetails
        {
            get { return descriptions; }
            set 
            {
                descriptions = value;
                // Reloading here keeps the list box in step with the newly assigned list.
                LoadDescriptions();
            }
        }

        #endregion

        #region Private Methods

        private void LoadDescriptions()
        {
            listActivities.Items.Clear();
            foreach (FindAndReplaceDescription item in descriptions)
            {
                if (String.IsNullOrEmpty(item.Description))
                {
                    // Fills in a blank description on the item itself, so the generated name stays
                    // with the entry.
                    item.Description = FindAndReplaceFileActivity.GetUniqueDescription(descriptions);
                }
                listActivities.Items.Add(item.Description);
            }
            // Requires at least one entry, since the first one is always selected and shown.
            listActivities.SelectedIndex = 0;
            propertyDetails.SelectedObject = descriptions[0];
        }

        #endregion

        #region Private Events

        private void sbtnAddVariable_Click(object sender, EventArgs e)
        {
            FindAndReplaceDescription item = new FindAndReplaceDescription(FindAndReplaceFileActivity.GetUniqueDescription(descriptions));
            descriptions.Add(item);
            // The list box's Add returns the new last position, which matches the entry just
            // appended to the descriptions list.
            int index = listActivities.Items.Add(item.Description);
            listActivities.SelectedIndex = index;
            propertyDetails.SelectedObject = descriptions[index];
        }

        private void sbtnDeleteVariable_Click(object sender, EventArgs e)
        {
            // Refuses to remove the only remaining entry, so the editor never becomes empty.
            if (listActivities.Items.Count != 1)
            {
                // The item is taken from the grid before the list changes, because changing the
                // list's selection replaces the grid's object.
                FindAndReplaceDescription item = (FindAndReplaceDescription)propertyDetails.SelectedObject;
                listActivities.Items.Remove(listActivities.Items [listActivities.SelectedIndex]);
                listActivities.SelectedIndex = 0;
                descriptions.Remove(item);
                // Resets the grid after the removal, since the earlier selection change still saw
                // the old list.
                propertyDetails.SelectedObject = descriptions[0];
            }
            else
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Delete Variable", Global.GetString(typeof(FindAndReplaceFileEditControl), "The last 'Find and Replace' can not be deleted."));
            }
        }

        /// <summary>
        /// Moving the first entry up wraps it to the end. For example, with A, B, C and A selected,
        /// the result is B, C, A.
        /// </summary>
        private void sbtnUp_Click(object sender, EventArgs e)
        {
            int index = listActivities.SelectedIndex;
            bool isFirst = (index == 0);
            // Captured before removal so the same object is reinserted.
            FindAndReplaceDescription item = descriptions[listActivities.SelectedIndex];
            listActivities.Items.Remove(listActivities.Items[index]);
            descriptions.Remove(item);
            if (!isFirst)
            {
                index--;
                descriptions.Insert(index, item);
                listActivities.Items.Insert(index, item.Description);
                listActivities.SelectedIndex = index;
            }
            else
            {
                descriptions.Add(item);
                int newIndex = listActivities.Items.Add(item.Description);
                listActivities.SelectedIndex = newIndex;
            }
        }

        /// <summary>
        /// Moving the last entry down wraps it to the front. For example, with A, B, C and C
        /// selected, the result is C, A, B.
        /// </summary>
        private void sbtnDown_Click(object sender, EventArgs e)
        {
            int index = listActivities.SelectedIndex;
            // Computed before removal, while the count still includes the selected entry.
            bool isLast = (index == listActivities.Items.Count - 1);
            FindAndReplaceDescription item = descriptions[listActivities.SelectedIndex];
            listActivities.Items.Remove(listActivities.Items[index]);
            descriptions.Remove(item);
            if (!isLast)
            {
                index++;
                descriptions.Insert(index, item);
                listActivities.Items.Insert(index, item.Description);
                listActivities.SelectedIndex = index;
            }
            else
            {
                descriptions.Insert(0, item);
                listActivities.Items.Insert(0, item.Description);
                listActivities.SelectedIndex = 0;
            }
        }

        private void listActivities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so the grid shows nothing when the list has no selection (index -1).
            propertyDetails.SelectedObject = null;            
            if (listActivities.SelectedIndex > -1)
            {
                propertyDetails.SelectedObject = descriptions[listActivities.SelectedIndex];
            }
        }

        private void sbtnOK_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        #endregion
    }
}
