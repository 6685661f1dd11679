/*
 * Shows an FTP connection control above an OK/Cancel button panel in a dialog, closes when the
 * panel is clicked, and hands the connection control's active tree node back to the caller.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.FTP;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Args;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraPrinting;
using Quest.Toad.Controls;
using DevExpress.XtraEditors;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.Activities
{
    public partial class FtpConnectionForm : Form
    {
        public FtpConnectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the dialog on any click that reaches the button panel.
        /// </summary>
        private void buttonPanelControl1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Not cached: each read asks the connection control for its current active node.
        /// </summary>
        public TreeListNode FocusedNode
        {
            get { return connectionControl1.TrueActiveNode; }
        }
    }
}
