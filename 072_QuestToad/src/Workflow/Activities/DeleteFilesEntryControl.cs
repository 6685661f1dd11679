/*
 * An entry control that edits the list of files held by a DeleteFilesActivity, keeping its list
 * box and the activity's Files collection in step. LoadActivityValues fills the list box from the
 * activity. AddFiles and RemoveFiles change the list box first, then rebuild Files from its
 * FileDescription items and call UpdateActivity. Adding goes through a modal
 * AutomationFileCollectionForm bound to the same activity, whose result replaces the whole list.
 * Validation errors numbered 100 to 400 are shown against the list box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Configuration.Provider;

using Quest.Toad.Util;
using Quest.Toad.Automation;

using Quest.Toad;

namespace Quest.Toad.Workflow.Activities
{
    public class DeleteFilesEntryControl : UI.BaseEntryControl
    {
        /// <summary>
        /// Disposed only when set; InitializeComponent never assigns it, so here it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.ListBoxControl lbxFilesToDelete;
        private DevExpress.XtraEditors.SimpleButton btnAddFiles;
        private DevExpress.XtraEditors.SimpleButton btnRemoveFiles;
        private Quest.Toad.Controls.ToadLabel tlblFilesToDelete;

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
            this.lbxFilesToDelete = new DevExpress.XtraEditors.ListBoxControl();
            this.btnAddFiles = new DevExpress.XtraEditors.SimpleButton();
            this.btnRemoveFiles = new DevExpress.XtraEditors.SimpleButton();
            this.tlblFilesToDelete = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxFilesToDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // lbxFilesToDelete
            // 
            this.lbxFilesToDelete.HorizontalScrollbar = true;
            this.lbxFilesToDelete.Location = new System.Drawing.Point(16, 29);
            this.lbxFilesToDelete.Name = "lbxFilesToDelete";
            this.lbxFilesToDelete.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxFilesToDelete.Size = new System.Drawing.Size(482, 150);
            this.lbxFilesToDelete.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.lbxFilesToDelete.TabIndex = 1;
            this.lbxFilesToDelete.DoubleClick += new System.EventHandler(this.lbxFilesToDelete_DoubleClick);
            this.lbxFilesToDelete.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxFilesToDelete_KeyDown);
            // 
            // btnAddFiles
            // 
            this.btnAddFiles.Location = new System.Drawing.Point(16, 185);
            this.btnAddFiles.Name = "btnAddFiles";
            this.btnAddFiles.Size = new System.Drawing.Size(85, 23);
            this.btnAddFiles.TabIndex = 2;
            this.btnAddFiles.Text = "Add File(s)";
            this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
            // 
            // btnRemoveFiles
            // 
            this.btnRemoveFiles.Location = new System.Drawing.Point(413, 185);
            this.btnRemoveFiles.Name = "btnRemoveFiles";
            this.btnRemoveFiles.Size = new System.Drawing.Size(85, 23);
            this.btnRemoveFiles.TabIndex = 3;
            this.btnRemoveFiles.Text = "Remove File(s)";
            this.btnRemoveFiles.Click += new System.EventHandler(this.btnRemoveFiles_Click);
            // 
            // tlblFilesToDelete
            // 
            this.tlblFilesToDelete.AutoSize = true;
            this.tlblFilesToDelete.Location = new System.Drawing.Point(13, 11);
            this.tlblFilesToDelete.Name = "tlblFilesToDelete";
            this.tlblFilesToDelete.Size = new System.Drawing.Size(72, 13);
            this.tlblFilesToDelete.TabIndex = 60;
            this.tlblFilesToDelete.Text = "Files to delete";
            this.tlblFilesToDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeleteFilesEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlblFilesToDelete);
            this.Controls.Add(this.btnRemoveFiles);
            this.Controls.Add(this.btnAddFiles);
            this.Controls.Add(this.lbxFilesToDelete);
            this.Name = "DeleteFilesEntryControl";
            this.Size = new System.Drawing.Size(537, 230);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxFilesToDelete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Kept as an int so the double-click handler can step it; starts at Ascending, matching
        /// the designer setting.
        /// </summary>
        private int sortOrder = (int)SortOrder.Ascending;

        public DeleteFilesEntryControl() : base()
        {
            InitializeComponent();

            // Clearing and reapplying the stored order makes the list box start empty and in step
            // with the sortOrder field.
            lbxFilesToDelete.Items.Clear();
            lbxFilesToDelete.SortOrder = (SortOrder)sortOrder;

            lbxFilesToDelete.Focus();
        }

        public override void LoadActivityValues()
        {
            lbxFilesToDelete.Items.Clear();
            // Replaces any shown entries with the activity's current Files, then selects the first
            // one.
            lbxFilesToDelete.Items.AddRange(((Activities.DeleteFilesActivity)CurrentActivity).Files.ToArray());
            lbxFilesToDelete.SelectedIndex = 0;
        }

        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            AddFiles();
        }

        private void btnRemoveFiles_Click(object sender, EventArgs e)
        {
            RemoveFiles();
        }

        private void lbxFilesToDelete_DoubleClick(object sender, EventArgs e)
        {
            // Toggle sorting oder

            sortOrder = (sortOrder + 1) > (int)SortOrder.Descending ? (int)SortOrder.Ascending : ++sortOrder;
            // sortOrder now alternates between Ascending (1) and Descending (2): from 1, 1+1=2 is
            // not above 2 so it steps to 2; from 2, 3 exceeds 2 so it wraps to 1, and None (0) is
            // never reached.
            lbxFilesToDelete.SortOrder = (SortOrder)sortOrder;
            lbxFilesToDelete.Refresh();
        }

        private void lbxFilesToDelete_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A matches only when Control is the sole modifier; Insert and Delete reuse the
            // button actions.
            if ((e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control))
            {
                lbxFilesToDelete.SelectAll();
            }
            else if (e.KeyCode == Keys.Insert)
            {
                AddFiles();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                RemoveFiles();
            }
        }

        private void AddFiles()
        {
            // The form works on the same activity object, so it can start from that activity's
            // files.
            var automationFilesForm = new AutomationFileCollectionForm();
            automationFilesForm.FileControl.Activity = (Activities.DeleteFilesActivity)CurrentActivity;
            automationFilesForm.FileControl.AttachmentCaption = "Files to Delete";

            // On any result other than OK, neither the list box nor the activity changes.
            if (automationFilesForm.ShowDialog() == DialogResult.OK)
            {
                // The form's EmailAttachments replace the whole list rather than being appended to
                // it.
                lbxFilesToDelete.Items.Clear();
                lbxFilesToDelete.Items.AddRange(automationFilesForm.FileControl.EmailAttachments.ToArray());
                lbxFilesToDelete.SelectedIndex = 0;

                ((Activities.DeleteFilesActivity)CurrentActivity).Files.Clear();
                ((Activities.DeleteFilesActivity)CurrentActivity).Files.AddRange(
                    GetListOfFileDescriptions(lbxFilesToDelete));

                // Called only after Files has been rebuilt, so the update sees the new list.
                UpdateActivity();
            }
        }

        private void RemoveFiles()
        {
            // With nothing selected, nothing is removed and UpdateActivity is not called.
            if (lbxFilesToDelete.SelectedIndices.Count > 0)
            {
                // Walks the selected indices from last to first, so each removal shifts only items
                // after the ones still to be removed.
                for (int index = lbxFilesToDelete.SelectedIndices.Count - 1; index >= 0; index--)
                {
                    lbxFilesToDelete.Items.RemoveAt(lbxFilesToDelete.SelectedIndices[index]);
                }

                ((Activities.DeleteFilesActivity)CurrentActivity).Files.Clear();
                ((Activities.DeleteFilesActivity)CurrentActivity).Files.AddRange(
                    GetListOfFileDescriptions(lbxFilesToDelete));

                UpdateActivity();
            }
        }

        private List<FileDescription> GetListOfFileDescriptions(DevExpress.XtraEditors.ListBoxControl lbControl)
        {
            var result = new List<FileDescription>();

            foreach (object item in lbControl.Items)
            {
                // Items that are not FileDescription objects are skipped and so never reach the
                // activity.
                if (item is FileDescription)
                {
                    result.Add((FileDescription)item);
                }
            }

            return result;
        }

        public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors)
        {
            var lbxErrors = new List<string>();

            foreach (System.Workflow.ComponentModel.Compiler.ValidationError valError in errors)
            {
                // Only errors numbered 100, 200, 300 or 400 are collected; every other number is
                // ignored by this control.
                switch (valError.ErrorNumber)
                {
                    case 100:
                    case 200:
                    case 300:
                    case 400: lbxErrors.Add(valError.ErrorText);
                        break;
                }
            }
            // The collected texts, possibly none, are passed with the list box to the base class.
            SetControlErrors(lbxErrors, lbxFilesToDelete);
        }
    }
}
