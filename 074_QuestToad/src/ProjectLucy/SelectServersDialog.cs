/*
 * Shows a checkable tree filled from the root of ConnectionHierarchy.Instance, with each
 * connection's last upload text and auto-upload flag, and gathers the checked connections into
 * NodesToSet when the user confirms. The constructor fills the tree through
 * ProjectLucyForm.FillConnectionTree, passing SetValues as the per-connection callback. Each check
 * change, from the mouse or from AfterCheckNode, pushes a group's state down to its children,
 * recomputes every ancestor as checked, unchecked or indeterminate, and then enables the set
 * button only when a non-group node is checked. Both buttons call Slider.Close, so Slider must be
 * assigned before either is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Grouping;

namespace Quest.Toad.ProjectLucy {
    /// <summary>
    /// Dialog to select the servers to set the upload configuration
    /// </summary>
    public partial class SelectServersDialog : BaseUserImageListControl {

        /// <summary>
        /// The selected nodes
        /// </summary>
        public List<Node> NodesToSet = new List<Node>();

        /// <summary>
        /// Create a new <see cref="SelectServersDialog"/>
        /// </summary>
        public SelectServersDialog() {
            InitializeComponent();
            helpTopicProvider.SetHelpFile(this, "toad.chm");
            helpTopicProvider.SetHelpTopic(this, "1143");
            ApplyStyle(this, EventArgs.Empty);
            // ApplyStyle already ran once above, so the first paint matches the current style;
            // this subscription keeps the back color in step with later style changes.
            UserLookAndFeel.Default.StyleChanged += ApplyStyle;

            // The fill is bracketed by BeginUnboundLoad and EndUnboundLoad so the tree is not
            // refreshed for each added node, and ExpandAll inside the bracket means every group
            // starts open.
            treeListConnections.BeginUnboundLoad();
            ProjectLucyForm.FillConnectionTree(treeListConnections,
                                               ConnectionHierarchy.Instance.Root,
                                               null,
                                               SetValues);
            treeListConnections.ExpandAll();
            treeListConnections.EndUnboundLoad();
        }

        private void ApplyStyle(object sender, EventArgs e) {
            BackColor = ProjectLucyForm.GetBackColor(treeListConnections.Enabled);
        }

        /// <summary>
        /// Reference to the slider that this Dialog is part of, so we can close it
        /// after the settings were set.
        /// </summary>
        public Slider Slider { get; set; }

        /// <summary>
        /// Each connection node starts unchecked, and its AutoUpload bool is stored as the cell
        /// value that CustomDrawNodeCell later casts back to bool.
        /// </summary>
        private void SetValues(TreeListNode treeNode, ConnectMediator mediator) {
            ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(mediator);

            treeNode.Checked = false;
            treeNode.SetValue(colLastUpload, ProjectLucyForm.FormatLastUploadDisplayText(settings));
            treeNode.SetValue(colAutoUploadStatus, settings.Configuration.AutoUpload);
        }

        private void treeListConnections_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e) {
            ConnectionControl.DrawConnectionCategory(treeListConnections, e);
        }

        private void treeListConnections_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
            ConnectionControl.PaintOutBackgroudForGroupNodes(e);

            if (ProjectLucyForm.IsEvenNode(treeListConnections, e.Node)) {
                e.Graphics.FillRectangle(new SolidBrush(ProjectLucyForm.GetEvenRowBackColor(treeListConnections)),
                                         e.Bounds);
            }

            // Group nodes carry no status value, so they are skipped; for connection rows
            // DrawStatus paints the status, and Handled stops the default text drawing.
            if (e.Node.Tag is ConnGroupNode == false && e.Column == colAutoUploadStatus) {
                CollectAndUploadNowDialog.DrawStatus((bool)e.CellValue, treeListConnections, e);
                e.Handled = true;
            }
        }

        private void treeListConnections_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                var hitInfo = treeListConnections.CalcHitInfo(e.Location);

                if (hitInfo.Column == colConnectionName && hitInfo.HitInfoType == HitInfoType.Column) {
                    // The new state is the inverse of the first leaf reached by following first
                    // children from the first top-level node; for example, if that leaf is
                    // unchecked, every node becomes checked.
                    TreeListNode node = treeListConnections.Nodes[0];

                    while (node.Tag is ConnGroupNode && node.Nodes.Count > 0) {
                        node = node.Nodes[0];
                    }

                    bool state = node.Checked;

                    treeListConnections.NodesIterator.DoOperation(delegate(TreeListNode node2) {
                        node2.Checked = !state;
                    });

                    SetOkButtonEnabled();

                    return;
                }

                // Clicking the select image toggles the node here and then runs the same
                // propagation that AfterCheckNode runs for the check box.
                if (hitInfo.HitInfoType == HitInfoType.SelectImage) {
                    hitInfo.Node.Checked = !hitInfo.Node.Checked;

                    if (hitInfo.Node.Tag is ConnGroupNode) {
                        SetChildNodesCheckedState(hitInfo.Node);
                    }

                    SetParentNodesCheckedState(hitInfo.Node);

                    SetOkButtonEnabled();
                }
            }
        }

        private void treeListConnections_AfterCheckNode(object sender, NodeEventArgs e) {
            if (e.Node.Tag is ConnGroupNode) {
                SetChildNodesCheckedState(e.Node);
            }

            SetParentNodesCheckedState(e.Node);
            SetOkButtonEnabled();
        }

        /// <summary>
        /// Recursively copies the parent's Checked value into every descendant, so checking a group
        /// checks all connections below it.
        /// </summary>
        private static void SetChildNodesCheckedState(TreeListNode parent) {
            foreach (TreeListNode node in parent.Nodes) {
                node.Checked = parent.Checked;

                if (node.Nodes.Count > 0) {
                    SetChildNodesCheckedState(node);
                }
            }
        }

        /// <summary>
        /// A parent becomes checked or unchecked when all its children agree, and indeterminate
        /// when they differ or any child is indeterminate; the method then recurses up to the root.
        /// Example: children checked and unchecked make the parent indeterminate.
        /// </summary>
        private static void SetParentNodesCheckedState(TreeListNode treeNode) {
            if (treeNode.ParentNode == null) {
                return;
            }

            bool? lastNodeState = null;
            bool anyNodeIndeterminate = false;

            foreach (TreeListNode treeNodeSibling in treeNode.ParentNode.Nodes) {
                // The first sibling that is not indeterminate sets the reference state, and a
                // later mismatch or indeterminate sibling ends the scan. An indeterminate first
                // sibling fails the first test, and the else branch then marks the parent
                // indeterminate.
                if ((lastNodeState.HasValue == false) &&
                    treeNodeSibling.CheckState != CheckState.Indeterminate) {
                    lastNodeState = treeNodeSibling.Checked;
                } else if (lastNodeState != treeNodeSibling.Checked ||
                           treeNodeSibling.CheckState == CheckState.Indeterminate) {
                    anyNodeIndeterminate = true;
                    break;
                }
            }

            if (anyNodeIndeterminate) {
                treeNode.ParentNode.CheckState = CheckState.Indeterminate;
            } else {
                treeNode.ParentNode.Checked = lastNodeState.Value;
            }

            SetParentNodesCheckedState(treeNode.ParentNode);
        }

        private void SetOkButtonEnabled() {
            bool anyChecked = false;

            // Only connection nodes count, so a checked group with no connections under it leaves
            // the button disabled.
            treeListConnections.NodesIterator.DoOperation(c =>
                                                              {
                                                                  anyChecked |= c.Tag is ConnGroupNode == false &&
                                                                                c.Checked;
                                                              });

            btnSet.Enabled = anyChecked;
        }

        private void btnSet_Click(object sender, EventArgs e) {
            // NodesToSet is appended to and never cleared, so repeated clicks add the checked
            // connections again.
            treeListConnections.NodesIterator.DoOperation(SetSettings);
            Slider.Close();
        }

        private void SetSettings(TreeListNode treeNode) {
            if (treeNode.Tag is ConnGroupNode || treeNode.Checked == false) {
                return;
            }

            // Every non-group node's Tag is cast to Node, so each connection row must carry a Node
            // tag.
            NodesToSet.Add((Node)treeNode.Tag);
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            Slider.Close();
        }
    }
}
