/*
 * A panel that lists the saved connections in a tree, with an Upload check box, the last upload
 * time and the auto-upload state for each one. The constructor fills the tree through
 * ProjectLucyForm.FillConnectionTree, which calls SetValues for each connection node. Left clicks
 * in the Upload column toggle the box, and the button is enabled only while at least one
 * connection node is checked. Clicking it opens a progress slider, collects the checked
 * connections into m_uploadList and runs the upload. When the slider closes, the last-upload text
 * of the checked rows is refreshed. Group nodes (ConnGroupNode) are skipped at every step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Util;
using Quest.Toad.Grouping;
using Quest.Toad.Controls;
using Microsoft.Win32;

namespace Quest.Toad.ProjectLucy
{
    /// <summary>
    /// Collect and Upload dialog class
    /// </summary>
    public partial class CollectAndUploadNowDialog : BaseUserImageListControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public CollectAndUploadNowDialog()
        {
            InitializeComponent();

            helpTopicProvider.SetHelpFile(this, @"toad.chm");
            helpTopicProvider.SetHelpTopic(this, "1143");
            ApplyStyle(this, EventArgs.Empty);
            // Keeps the background in step with later skin changes as well as with the current
            // one.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += new EventHandler(ApplyStyle);

            lblHint.Appearance.ImageList = GlobalComponent.Instance.ImageList;
            lblHint.Appearance.ImageIndex = 331;


            //Fill Connection Tree
            treeListConnections.BeginUnboundLoad();
            ProjectLucyForm.FillConnectionTree(
                treeListConnections,
                Quest.Toad.ConnectionManager.ConnectionHierarchy.Instance.Root,
                null,
                        this.SetValues);
            treeListConnections.ExpandAll();
            treeListConnections.EndUnboundLoad();
        }

        private void ApplyStyle(object sender, EventArgs e)
        {
            this.BackColor = ProjectLucyForm.GetBackColor(treeListConnections.Enabled);
        }

        private void SetValues(DevExpress.XtraTreeList.Nodes.TreeListNode treeNode, ConnectMediator mediator)
        {
            ProjectLucyServerSettings targetServerSettings = ProjectLucySettings.GetSettings(mediator);
            // Every connection starts unchecked, so the upload button starts disabled.
            treeNode.SetValue(colUpload, false);
            treeNode.SetValue(colLastUpload, ProjectLucyForm.FormatLastUploadDisplayText(targetServerSettings));
            // Stored as a bool, which CustomDrawNodeCell later casts back for DrawStatus.
            treeNode.SetValue(colAutoUploadStatus, targetServerSettings.Configuration.AutoUpload);
        }

        #region events
        private void treeListConnections_CustomDrawNodeIndent(object sender, DevExpress.XtraTreeList.CustomDrawNodeIndentEventArgs e)
        {
            ConnectionControl.DrawConnectionCategory(this.treeListConnections, e);
        }

        private void treeListConnections_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            Quest.Toad.ConnectionManager.ConnectionControl.PaintOutBackgroudForGroupNodes(e);

            if (ProjectLucyForm.IsEvenNode(treeListConnections, e.Node))
            {
                e.Graphics.FillRectangle(new SolidBrush(ProjectLucyForm.GetEvenRowBackColor(treeListConnections)), e.Bounds);
            }

            // Group rows have no status value, so only connection rows get the custom drawing;
            // Handled stops the default text from being drawn over it.
            if (!(e.Node.Tag is ConnGroupNode))
            {
                if (e.Column == colAutoUploadStatus)
                {
                    DrawStatus((bool)e.CellValue, this.treeListConnections, e);
                    e.Handled = true;
                }
            }
        }

        internal static void DrawStatus(bool enabled, DevExpress.XtraTreeList.TreeList treeList, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            Rectangle b = e.Bounds;
            // Draws the icon 5 pixels in from the cell edge and vertically centred, then the
            // On/Off text 3 pixels to its right in the rest of the cell.
            int posX = b.X + 5;

            Image image = enabled ? Global.ImageList.Images[215] : m_disabledImage;
            e.Graphics.DrawImageUnscaled(image, posX, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2);

            posX += image.Width + 3;

            string text = enabled ? Global.GetString(typeof(CollectAndUploadNowDialog), "On") : Global.GetString(typeof(CollectAndUploadNowDialog), "Off");
            DevExpress.Utils.AppearanceObject appearance = treeList.ViewInfo.PaintAppearance.Row;
            // For Off, the text colour is an even blend of the row's fore and back colours, which
            // greys it out.
            Brush brush = new SolidBrush(enabled ? appearance.ForeColor : Global.MixColors(appearance.ForeColor, appearance.BackColor, 0.5f));
            Rectangle stringRect = new Rectangle(posX, e.Bounds.Y, e.Bounds.Width - (posX - e.Bounds.X), e.Bounds.Height);
            e.Cache.DrawString(text, e.Appearance.Font, brush, stringRect, e.Appearance.GetStringFormat());
        }

        private void treeListConnections_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops check boxes or editors from opening on group rows.
            if ((treeListConnections.FocusedNode.Tag as ConnGroupNode) != null)
            { e.Cancel = true; }
        }

        private void treeListConnections_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            { return; }

            DevExpress.XtraTreeList.TreeListHitInfo info = treeListConnections.CalcHitInfo(e.Location);
            if (info.Column != colUpload)
            { return; }

            this.treeListConnections.BeginUpdate();
            ProjectLucyForm.ToggleCheckBoxColumn(treeListConnections, e.Location, info);
            this.treeListConnections.EndUpdate();

            bool enable = false;
            // Rescans every node after each toggle; the && skips the bool cast for group nodes.
            this.treeListConnections.NodesIterator.DoOperation(delegate(DevExpress.XtraTreeList.Nodes.TreeListNode node)
            {
                enable |= !(node.Tag is ConnGroupNode) && (bool)node[this.colUpload];
            });
            btnUpload.Enabled = enable;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            ProgressDialog pd = new ProgressDialog();
            // The slider is parented to this control's grandparent, and its Closed handler is
            // attached before Open.
            Slider slider = new Slider(Parent.Parent, pd);
            pd.Slider = slider;
            slider.Text = Global.GetString(typeof(CollectAndUploadNowDialog), "Performing Upload for Selected Servers..."); slider.Closed += new EventHandler(slider_Closed);
            slider.ShowCloseButton = false;
            slider.Open();

            this.BackColor = ProjectLucyForm.GetBackColor(treeListConnections.Enabled);
            // A new list is built on each click, so earlier selections do not carry over.
            this.m_uploadList = new List<CollectAndUploadOperationInfo>();
            this.treeListConnections.NodesIterator.DoOperation(AddToUploadList);

            pd.RunCollectAndUpload(this.m_uploadList);
        }

        void slider_Closed(object sender, EventArgs e)
        {
            this.BackColor = ProjectLucyForm.GetBackColor(treeListConnections.Enabled);
            // Reads the settings again, since the upload may have updated the last upload time.
            this.treeListConnections.NodesIterator.DoOperation(SetLastUploadDate);
        }

        private List<CollectAndUploadOperationInfo> m_uploadList;

        private void AddToUploadList(DevExpress.XtraTreeList.Nodes.TreeListNode treeNode)
        {
            Node node = (Node)treeNode.Tag;
            // Same filter as SetLastUploadDate: only checked connection nodes go into the upload.
            if ((node is ConnGroupNode) || (bool)treeNode[this.colUpload] == false)
            {
                return;
            }

            this.m_uploadList.Add(new CollectAndUploadOperationInfo(node, ProjectLucySettings.GetSettings(node.ConnectOptions), false));
        }

        private void SetLastUploadDate(DevExpress.XtraTreeList.Nodes.TreeListNode treeNode)
        {
            Node node = (Node)treeNode.Tag;
            if ((node is ConnGroupNode) || (bool)treeNode[this.colUpload] == false)
            {
                return;
            }

            ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(node.ConnectOptions);
            treeNode[this.colLastUpload] = ProjectLucyForm.FormatLastUploadDisplayText(settings);
        }
        #endregion

        #region private fields
        /// <summary>
        /// Shared by all instances; a list image at half opacity and then desaturated, used for the
        /// Off state.
        /// </summary>
        private static Image m_disabledImage = Global.DesaturateImage(Global.SetImageOpacity(Global.ImageList.Images[214], 0.5f));
        #endregion
    }
}
