/*
 * Shows a checklist of file extensions and URL schemes and writes the checked state back to the
 * system's registrations. The constructor fills the tree, tagging each node with its
 * FileAssociation or TrlScheme, while nodes added through the Add button have no tag. Registration
 * checks run until the first one throws; after that the remaining rows show unchecked and the
 * whole control is disabled with an error label. SaveConfig unregisters removed custom
 * associations first, then registers or unregisters each row by its checkbox, and RevertSettings
 * unregisters every row. The control subscribes to notifications on construction and unsubscribes
 * in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Quest. Toad.Gui.Dialogs;

namespace Quest.Toad.Settings
{
    public sealed class AssociationConfigControl : ConfigControl, ISettingsEventSink
    {
        private ToadTreeList treeList;
        private DevExpress.XtraEditors.LabelControl errorLabelControl;
        private DevExpress.XtraTreeList.Columns.TreeListColumn extensionColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn descriptionColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn associatedColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private System.Windows.Forms.Label label;
        /// <summary>
        /// Facility of the first listed association flagged Default; used to build associations for
        /// untagged rows, and it stays null if no listed association has one.
        /// </summary>
        private Facility defaultFacility;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Custom associations whose rows were removed; SaveConfig unregisters them before handling
        /// the remaining rows.
        /// </summary>
        private ArrayList unregisterAssoc = new ArrayList();

        public AssociationConfigControl()
        {
            InitializeComponent();

            NotificationManager.AddSubscriber(this);

            // Turns false at the first registration check that throws; later checks are skipped
            // and their rows start unchecked.
            bool permok = true;

            treeList.BeginUnboundLoad();

            try
            {
                foreach (FileAssociation fa in FileAssociations.Instance)
                {
                    // The "*" entry gets no row.
                    if (fa.Extension != "*")
                    {
                        bool val = false;

                        if (permok)
                        {
                            try
                            {
                                val = fa.IsRegistered();
                            }
                            catch
                            {
                                permok = false;
                            }
                        }

                        TreeListNode tn = treeList.AppendNode(new object[] {
							fa.Extension,
							fa.Description,
							val
						}, null);

                        tn.Tag = fa;

                        if (defaultFacility == null && fa.Facility.Default)
                        {
                            defaultFacility = fa.Facility;
                        }
                    }
                }

                foreach (string scheme in TrlScheme.Schemes)
                {
                    TrlScheme ts = TrlScheme.SchemeHandler(scheme);

                    // Only schemes whose registration can be changed are listed.
                    if (ts.ChangeableRegistration())
                    {
                        bool val = false;

                        if (permok)
                        {
                            try
                            {
                                val = ts.IsRegistered();
                            }
                            catch
                            {
                                permok = false;
                            }
                        }

                        TreeListNode tn = treeList.AppendNode(new object[] {
							scheme + "://",
							Global.GetString(typeof(AssociationConfigControl), "URL scheme protocol {0}", scheme),
							val
						}, null);

                        tn.Tag = ts;
                    }
                }
            }
            finally
            {
                // In finally so the tree leaves unbound-load mode even if a lookup outside the
                // inner try blocks throws.
                treeList.EndUnboundLoad();
            }

            if (!permok)
            {
                treeList.Enabled = false;
                addButton.Enabled = false;
                removeButton.Enabled = false;
                errorLabelControl.Visible = true;
                errorLabelControl.Text = Global.GetString(typeof(AssociationConfigControl), "You do not have permission to edit these on your system.");
            }

            treeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeList_FocusedNodeChanged);

            // Called with nulls to set the initial state, which disables the Remove button.
            treeList_FocusedNodeChanged(null, null);
        }

        public override void SaveConfig()
        {
            // A disabled tree means registration could not be read, so nothing is written.
            if (!treeList.Enabled)
                return;

            SortedList cas = new SortedList();

            // The new list replaces the stored custom associations before it is filled, so only
            // custom rows reached in the loop below end up in it.
            Global.Settings.CustomAssociations = cas;

            foreach (FileAssociation fa in unregisterAssoc)
            {
                try
                {
                    fa.UnregisterExtension();
                }
                catch
                {
                    ConfirmationForm.Show(Global.GetString(typeof(AssociationConfigControl), "Couldn't remove association \"{0}\".", fa.Description));
                }
            }

            foreach (TreeListNode tn in treeList.Nodes)
            {
                FileAssociation ca = tn.Tag as FileAssociation;
                bool associated = (bool)tn.GetValue(associatedColumn);

                if (tn.Tag == null)
                {
                    // An untagged row was added by the user; it is turned into an association
                    // under defaultFacility from its extension and description cells.
                    ca = new FileAssociation(defaultFacility, tn.GetValue(extensionColumn) as string, tn.GetValue(descriptionColumn) as string);
                }

                try
                {
                    if (ca != null)
                    {
                        // The custom entry is recorded before registration, so it stays in
                        // settings even if registering fails; a duplicate key makes SortedList.Add
                        // throw, which the catch reports and that row's registration is skipped.
                        if (ca.Custom)
                            cas.Add(ca.Extension, ca.Description);

                        if (associated)
                            ca.RegisterExtension();
                        else
                            ca.UnregisterExtension();
                    }
                    else
                    {
                        TrlScheme ts = tn.Tag as TrlScheme;

                        if (ts != null)
                        {
                            if (associated)
                                ts.RegisterScheme();
                            else
                                ts.UnregisterScheme();
                        }
                    }
                }
                catch
                {
                    // A failure is reported per row and the loop goes on with the next one.
                    ConfirmationForm.Show(Global.GetString(typeof(AssociationConfigControl), "Couldn't change association \"{0}\".", ca != null ? ca.Description : tn.GetValue(descriptionColumn)));
                }
            }
        }

        public void SettingsChanged(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Unregisters every listed association and scheme regardless of its checkbox; each failure
        /// is reported and the loop continues.
        /// </summary>
        public void RevertSettings(object sender, EventArgs args)
        {
            foreach (TreeListNode tn in treeList.Nodes)
            {
                FileAssociation ca = tn.Tag as FileAssociation;

                if (tn.Tag == null)
                {
                    ca = new FileAssociation(defaultFacility, tn.GetValue(extensionColumn) as string, tn.GetValue(descriptionColumn) as string);
                }

                try
                {
                    if (ca != null)
                    {
                        ca.UnregisterExtension();
                    }
                    else
                    {
                        TrlScheme ts = tn.Tag as TrlScheme;

                        if (ts != null)
                        {
                            ts.UnregisterScheme();
                        }
                    }
                }
                catch
                {
                    ConfirmationForm.Show(Global.GetString(typeof(AssociationConfigControl), "Couldn't change association \"{0}\".", ca != null ? ca.Description : tn.GetValue(descriptionColumn)));
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Pairs with AddSubscriber in the constructor.
            NotificationManager.RemoveSubscriber(this);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssociationConfigControl));
            this.treeList = new Quest.Toad.TreeList.ToadTreeList();
            this.extensionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.descriptionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.associatedColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            this.label = new System.Windows.Forms.Label();
            this.errorLabelControl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList
            // 
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.extensionColumn,
            this.descriptionColumn,
            this.associatedColumn});
            this.helpTopicProvider.SetHelpFile(this.treeList, "");
            this.helpTopicProvider.SetHelpTopic(this.treeList, "");
            resources.ApplyResources(this.treeList, "treeList");
            this.treeList.Name = "treeList";
            this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList.OptionsView.ShowButtons = false;
            this.treeList.OptionsView.ShowIndicator = false;
            this.treeList.OptionsView.ShowRoot = false;
            this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit});
            // 
            // extensionColumn
            // 
            resources.ApplyResources(this.extensionColumn, "extensionColumn");
            this.extensionColumn.FieldName = "extensionColumn";
            this.extensionColumn.Name = "extensionColumn";
            this.extensionColumn.OptionsColumn.ReadOnly = true;
            // 
            // descriptionColumn
            // 
            resources.ApplyResources(this.descriptionColumn, "descriptionColumn");
            this.descriptionColumn.FieldName = "descriptionColumn";
            this.descriptionColumn.Name = "descriptionColumn";
            this.descriptionColumn.OptionsColumn.ReadOnly = true;
            // 
            // associatedColumn
            // 
            resources.ApplyResources(this.associatedColumn, "associatedColumn");
            this.associatedColumn.ColumnEdit = this.repositoryItemCheckEdit;
            this.associatedColumn.FieldName = "associatedColumn";
            this.associatedColumn.Name = "associatedColumn";
            // 
            // repositoryItemCheckEdit
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
            this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // addButton
            // 
            this.helpTopicProvider.SetHelpFile(this.addButton, "");
            this.helpTopicProvider.SetHelpTopic(this.addButton, "");
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.helpTopicProvider.SetHelpFile(this.removeButton, "");
            this.helpTopicProvider.SetHelpTopic(this.removeButton, "");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // label
            // 
            this.helpTopicProvider.SetHelpFile(this.label, "");
            this.helpTopicProvider.SetHelpTopic(this.label, "");
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            this.toolTip.SetSuperTip(this.label, null);
            // 
            // errorLabelControl
            // 
            this.errorLabelControl.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.Image")));
            this.errorLabelControl.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.errorLabelControl.Appearance.Options.UseImage = true;
            this.helpTopicProvider.SetHelpFile(this.errorLabelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.errorLabelControl, "");
            this.errorLabelControl.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            resources.ApplyResources(this.errorLabelControl, "errorLabelControl");
            this.errorLabelControl.Name = "errorLabelControl";
            // 
            // AssociationConfigControl
            // 
            this.Controls.Add(this.errorLabelControl);
            this.Controls.Add(this.label);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.treeList);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "96");
            this.Name = "AssociationConfigControl";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (e != null && e.Node != null)
            {
                FileAssociation ca = e.Node.Tag as FileAssociation;

                // && binds before ||: Remove is allowed for custom associations and for untagged
                // rows, never for built-in ones or schemes.
                if (ca != null && ca.Custom || e.Node.Tag == null)
                {
                    removeButton.Enabled = true;
                }
                else
                {
                    removeButton.Enabled = false;
                }
            }
            else
            {
                removeButton.Enabled = false;
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string ext = LineInputForm.Show(Global.GetString(typeof(AssociationConfigControl), "New extension"), Global.GetString(typeof(AssociationConfigControl), "Enter new extension"), null);

            if (ext != null)
            {
                // Input is normalized before use; for example " .TXT " becomes "txt", and input
                // that is empty after trimming and stripping one leading dot adds nothing.
                ext = ext.Trim().ToLower();

                if (ext.StartsWith("."))
                    ext = ext.Substring(1);

                if (ext.Length > 0)
                {
                    foreach (TreeListNode tn in treeList.Nodes)
                    {
                        // Compared against every row's extension text, including scheme rows whose
                        // text ends in "://"; a match aborts with an InformationException.
                        if (tn.GetValue(extensionColumn).ToString() == ext)
                            throw new InformationException(Global.GetString(typeof(AssociationConfigControl), "Extension {0} is already defined", ext));
                    }

                    // The new row is untagged and unchecked, and is focused so the Remove button
                    // becomes enabled for it.
                    treeList.FocusedNode = treeList.AppendNode(new object[] { ext, Global.GetString(typeof(AssociationConfigControl), "Custom extension {0}", ext), false }, null);
                }
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            FileAssociation ca = treeList.FocusedNode.Tag as FileAssociation;

            if (ca != null && ca.Custom || treeList.FocusedNode.Tag == null)
            {
                // Only tagged custom associations are queued for unregistering; untagged rows are
                // just dropped from the tree.
                if (ca != null)
                    unregisterAssoc.Add(ca);

                treeList.Nodes.Remove(treeList.FocusedNode);
            }
        }
    }
}
