/*
 * A tour page where the user moves report names between an "Activity Reports" list and an "Email
 * Attachments" list. Initialize seeds one report name into one of the lists. The Add and Delete
 * buttons move the focused node from one list to the other. CheckStateButtons enables each button
 * only while its source list has nodes, and validation reports an error while no attachment has
 * been added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public partial class AddAttachmentsControl : BaseTourControl
    {
        public AddAttachmentsControl()
        {
            InitializeComponent();
        }

        internal override void ValidateInput()
        {
            // The flag and error marks are reset on each call so that an earlier failure does not
            // linger after the user fixes the list.
            hasErrors = false;
            ErrorProvider.Clear();

            if (AttachmentCollList.Nodes.Count == 0)
            {
                ErrorProvider.SetError(AttachmentCollList, Global.GetString(typeof(AddAttachmentsControl), "Please add the report to the attachment list."));
                hasErrors = true;
            }
            base.ValidateInput();

        }


        public void Initialize(string reportName)
        {          
            AutomationReportlist.ClearNodes();
            // If attachments already exist, the new name replaces them and the report list stays
            // empty. Otherwise the name waits in the report list to be added. For example, after
            // one Add, calling Initialize("X") gives attachments [X] and reports [].
            if (AttachmentCollList.Nodes.Count > 0)
            {
                AttachmentCollList.ClearNodes();
                // The third argument stores the name as the node's Tag, which the Add and Delete
                // handlers read back when they move a node.
                TreeListNode node = AttachmentCollList.AppendNode(new[] { reportName }, AttachmentCollList.Nodes.ParentNode,
                                                    reportName);
                node.ImageIndex = node.StateImageIndex = (int)Resource.ImageList.EmailOperation;
            }
            else
            {
                TreeListNode node = AutomationReportlist.AppendNode(new[] { reportName },
                                                                    AutomationReportlist.Nodes.ParentNode, reportName);
                node.ImageIndex = node.StateImageIndex = (int)Resource.ImageList.EmailOperation;
            }
            CheckStateButtons();
        }

        private void sbtnAdd_Click(object sender, EventArgs e)
        {
            // Only the focused node moves, even though the list allows multiple selection.
            TreeListNode node = AutomationReportlist.FocusedNode;
            var name = node.Tag as string;
            TreeListNode newNode = AttachmentCollList.AppendNode(new[] { name }, AttachmentCollList.Nodes.ParentNode,
                                                    name);
            newNode.ImageIndex = newNode.StateImageIndex = (int)Resource.ImageList.EmailOperation;
            // The source node is removed after the copy is made, so the name is not left in both
            // lists.
            AutomationReportlist.Nodes.Remove(node);
            CheckStateButtons();
            // Validation runs again so the error mark reflects the new attachment count at once.
            ValidateInput();
        }

        private void AutomationReportlist_StateChanged(object sender, EventArgs e)
        {
            CheckStateButtons();
        }

        private void sbtnDelete_Click(object sender, EventArgs e)
        {
            TreeListNode node = AttachmentCollList.FocusedNode;
            var name = node.Tag as string;
            TreeListNode newNode = AutomationReportlist.AppendNode(new[] { name }, AutomationReportlist.Nodes.ParentNode,
                                                    name);
            newNode.ImageIndex = newNode.StateImageIndex = (int)Resource.ImageList.EmailOperation;
            AttachmentCollList.Nodes.Remove(node);
            CheckStateButtons();
            ValidateInput();
        }

        private void AttachmentCollList_StateChanged(object sender, EventArgs e)
        {
            CheckStateButtons();
        }

        /// <summary>
        /// Called after every list change so that a button never targets an empty list.
        /// </summary>
        private void CheckStateButtons()
        {
            if (AutomationReportlist.Nodes.Count == 0)
                sbtnAdd.Enabled = false;
            else
                sbtnAdd.Enabled = true;

            if (AttachmentCollList.Nodes.Count == 0)
                sbtnDelete.Enabled = false;
            else
                sbtnDelete.Enabled = true;
        }
    }
}
