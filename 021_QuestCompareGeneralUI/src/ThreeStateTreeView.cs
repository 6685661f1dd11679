/*
 * Extends the WinForms TreeView with a three-state check (checked, unchecked, grey) drawn as part
 * of each node's image instead of a native check box. InitIcons merges every icon with every check
 * image into one composite list, SetNodeIcon picks a node's image from its IconIndex and
 * CheckState, and a click on the check part or the space key toggles a node. A toggle pushes the
 * new state down through CheckNode to all descendants and then up through ChangeParent to every
 * ancestor, raising AfterCheckEx for each node it sets. CheckLock counts nested updates and raises
 * OnUnlock when it returns to zero.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.General.UI.PanelBrowser;
using System.Runtime.InteropServices;

namespace Quest.Compare.General.UI
{
    public class ThreeStateTreeView : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Win32 SendMessage bound for TVM_HITTEST, which fills the passed TV_HITTESTINFO with the
        /// hit flags and the item under pt.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, TreeViewMessages msg, int wParam, ref TV_HITTESTINFO lParam);
        public enum TreeViewMessages
        {
            TV_FIRST = 0x1100,
            TVM_HITTEST = TV_FIRST + 17,
        }
        /// <summary>
        /// Sequential layout so the fields line up with the native hit-test structure: point,
        /// flags, item handle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TV_HITTESTINFO
        {
            public Point pt;
            public TVHit flags;
            public IntPtr hItem;
        }


        /// <summary>
        /// Several bits can be set at once, so callers test them by masking.
        /// </summary>
        [Flags]
        public enum TVHit
        {
            NoWhere = 0x0001,
            OnItemIcon = 0x0002,
            OnItemLabel = 0x0004,
            OnItemIndent = 0x0008,
            OnItemButton = 0x0010,
            OnItemRight = 0x0020,
            OnItemStateIcon = 0x0040,
            OnItem = (OnItemIcon | OnItemLabel | OnItemStateIcon),
            Above = 0x0100,
            Below = 0x0200,
            ToRight = 0x0400,
            ToLeft = 0x0800
        }

        /// <summary>
        /// Nesting depth of ChangeNodeState calls; see CheckLock.
        /// </summary>
        private int m_checkLock;
        public event EventHandler OnUnlock;

        /// <summary>
        /// Raised for every node InternalSetChecked sets, including the descendants and ancestors
        /// changed by a toggle.
        /// </summary>
        public event TreeViewEventHandler AfterCheckEx;

        /// <summary>
        /// Source lists set through CheckBoxImages and Icons; the tree itself shows the composite
        /// list built from them.
        /// </summary>
        private ImageList m_checkImages;
        private ImageList m_iconImages;
        private RecollectImageListHandler m_RecollectImage;

        public ThreeStateTreeView()
            : base()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            this.m_checkImages = null;
            this.m_iconImages = null;
            // Image lists can also arrive when the handle is created, through
            // RecollectImageDelegate.
            this.HandleCreated += new EventHandler(ThreeStateTreeView_HandleCreated);
        }

        /// <summary>
        /// With check images, each icon owns a block of TotalChecks + 1 composite images: the bare
        /// icon, then one per check image. Example: 3 check images, IconIndex 2 and a CheckState of
        /// integer value 1 give 2 * 4 + 1 + 1 = 10. Without check images IconIndex is used as is,
        /// and a negative IconIndex leaves both indexes at -1.
        /// </summary>
        internal virtual void SetNodeIcon(ThreeStateTreeNode node)
        {
            int index = -1;
            if (node.IconIndex >= 0)
                index = this.m_checkImages == null ? node.IconIndex : node.IconIndex * (this.TotalChecks + 1) + (int)(node.CheckState) + 1;

            node.ImageIndex = index;
            node.SelectedImageIndex = index;
        }

        protected virtual void SetNodeCheckState(ThreeStateTreeNode node, CheckStateAdv s)
        {
            this.ChangeNodeState(node);
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Space acts only when a node is selected, and the cast requires it to be a
            // ThreeStateTreeNode.
            if (e.KeyCode == Keys.Space && this.SelectedNode != null)
            {
                // toggle checkstate of this node and set all children to identical state...
                this.ChangeNodeState((ThreeStateTreeNode)this.SelectedNode);
            }
        }

        /// <summary>
        /// A click toggles a node only when both the click point and a point one check-image width
        /// to its right fall on the node's image, which limits the toggle to the left part of the
        /// composite image where the check is drawn.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            TV_HITTESTINFO hitTestInfo;
            hitTestInfo = new TV_HITTESTINFO();
            TV_HITTESTINFO hitTestInfoIcon;
            hitTestInfoIcon = new TV_HITTESTINFO();
            // MousePosition is in screen coordinates; the hit test and GetNodeAt need client
            // coordinates.
            hitTestInfo.pt = this.PointToClient(Control.MousePosition);
            hitTestInfoIcon.pt = hitTestInfo.pt;
            // Without CheckBoxImages there is no check image to click.
            if (this.m_checkImages == null) return;
            hitTestInfoIcon.pt.X += this.m_checkImages.ImageSize.Width;
            SendMessage(this.Handle, TreeViewMessages.TVM_HITTEST, 0, ref hitTestInfo);
            SendMessage(this.Handle, TreeViewMessages.TVM_HITTEST, 0, ref hitTestInfoIcon);
            if ((hitTestInfo.flags & TVHit.OnItemIcon) == TVHit.OnItemIcon && (hitTestInfoIcon.flags & TVHit.OnItemIcon) == TVHit.OnItemIcon)
            {
                // GetNodeAt returns null when no node lies at the point.
                TreeNode n = this.GetNodeAt(hitTestInfo.pt);
                if (n != null)
                {
                    this.ChangeNodeState((ThreeStateTreeNode)n);
                }
            }
        }

        /// <summary>
        /// Builds the list the tree shows. Each composite image is icon width plus check width wide
        /// and as tall as the taller list; for every icon it adds first the icon alone, drawn at an
        /// x offset equal to the icon width, then that icon with each check image drawn at the
        /// left. With 4 icons and 3 check images that is 4 * 4 = 16 images.
        /// </summary>
        private void InitIcons()
        {
            // Without icons nothing changes, even if check images are set.
            if (this.m_iconImages == null) return;
            if (this.m_checkImages == null)
            {
                // With icons but no check images the icon list is shown as it is.
                base.ImageList = this.m_iconImages;
                return;
            }
            ImageList imgList = new ImageList();
            int w = this.m_iconImages.ImageSize.Width + this.m_checkImages.ImageSize.Width;
            int h = (this.m_iconImages.ImageSize.Height > this.m_checkImages.ImageSize.Height) ?
                this.m_iconImages.ImageSize.Height : this.m_checkImages.ImageSize.Height;
            imgList.ImageSize = new System.Drawing.Size(w, h);

            foreach (Image img in this.m_iconImages.Images)
            {
                Bitmap b = new Bitmap(w, h);
                Graphics gr = Graphics.FromImage(b);
                gr.DrawImage(img, this.m_iconImages.ImageSize.Width, 0);
                gr.Dispose();
                imgList.Images.Add(b);

                foreach (Image imgcheck in this.m_checkImages.Images)
                {
                    b = new Bitmap(w, h);
                    gr = Graphics.FromImage(b);
                    gr.DrawImage(imgcheck, 0, 0);
                    gr.DrawImage(img, this.m_iconImages.ImageSize.Width, 0);
                    gr.Dispose();
                    imgList.Images.Add(b);
                }
            }

            base.ImageList = imgList;

        }

        /// <summary>
        /// When a handler is set, DynamicInvoke passes it the tree and a fresh
        /// ReCollectTreeEventArgs; the check and icon lists it fills replace the current ones, each
        /// setter rebuilding the composite list.
        /// </summary>
        private void ThreeStateTreeView_HandleCreated(object sender, EventArgs e)
        {
            if (RecollectImageDelegate != null)
            {
                ReCollectTreeEventArgs args = new ReCollectTreeEventArgs();
                RecollectImageDelegate.DynamicInvoke(new object[] { this, args });
                this.CheckBoxImages = args.CheckList;
                this.Icons = args.IconList;
                this.InitIcons();
            }
        }

        /// <summary>
        /// Sets the state on the node and all its descendants; a NoIcon node keeps its own state,
        /// but its children are still visited.
        /// </summary>
        private void CheckNode(ThreeStateTreeNode node, CheckStateAdv state)
        {
            if (node.CheckState != CheckStateAdv.NoIcon)
                this.InternalSetChecked(node, state);
            foreach (TreeNode n in node.Nodes)
            {
                this.CheckNode((ThreeStateTreeNode)n, state);
            }
        }

        /// <summary>
        /// Recomputes node from its children and repeats for each ancestor until Parent is null.
        /// Children reported as NoIcon are ignored when choosing Checked or Unchecked: Checked plus
        /// NoIcon children give Checked, Checked plus Unchecked give GreyChecked, and any grey
        /// child gives GreyChecked. When every child reports NoIcon the node keeps its state. The
        /// node needs at least one child, since FirstNode is read through GetChecked.
        /// </summary>
        public void ChangeParent(ThreeStateTreeNode node)
        {
            if (node == null) return;

            bool f_checked = false;
            bool f_unchecked = false;
            bool f_grey = false;
            bool f_noicon = false;

            CheckStateAdv state = this.GetChecked((ThreeStateTreeNode)node.FirstNode);

            foreach (ThreeStateTreeNode n in node.Nodes)
            {
                state = this.GetChecked(n);
                switch (state)
                {
                    case CheckStateAdv.Checked:
                        f_checked = true;
                        break;
                    case CheckStateAdv.Unchecked:
                        f_unchecked = true;
                        break;
                    case CheckStateAdv.GreyChecked:
                        f_grey = true;
                        break;
                    case CheckStateAdv.NoIcon:
                        f_noicon = true;
                        break;
                }
            }

            if (f_checked && !f_unchecked && !f_grey)
            {
                this.InternalSetChecked(node, CheckStateAdv.Checked);
            }
            else if (!f_checked && f_unchecked && !f_grey)
                this.InternalSetChecked(node, CheckStateAdv.Unchecked);
            else if (f_checked || f_unchecked || f_grey || !f_noicon)
                this.InternalSetChecked(node, CheckStateAdv.GreyChecked);

            this.ChangeParent((ThreeStateTreeNode)node.Parent);

        }

        /// <summary>
        /// Toggles: Unchecked becomes Checked, Checked and GreyChecked become Unchecked, and a
        /// NoIcon node is left alone with no propagation. BeginUpdate and EndUpdate hold repainting
        /// until the subtree and the ancestor chain are updated.
        /// </summary>
        private void ChangeNodeState(ThreeStateTreeNode node)
        {
            // Raising CheckLock first means OnUnlock handlers run once, after the whole toggle,
            // when finally brings the count back to zero.
            this.CheckLock++;
            try
            {
                this.BeginUpdate();

                CheckStateAdv nodeCheckState = CheckStateAdv.NoIcon;
                switch (node.CheckState)
                {
                    case CheckStateAdv.Unchecked:
                        nodeCheckState = CheckStateAdv.Checked;
                        break;
                    case CheckStateAdv.NoIcon:
                        break;
                    default:
                        nodeCheckState = CheckStateAdv.Unchecked;
                        break;
                }

                if (node.CheckState != CheckStateAdv.NoIcon)
                {
                    this.CheckNode(node, nodeCheckState);
                    this.ChangeParent((ThreeStateTreeNode)node.Parent);
                }

                this.EndUpdate();
            }
            finally
            {
                this.CheckLock--;
            }
        }

        /// <summary>
        /// Grey counts as checked for the base TreeNode.Checked flag, so code reading Checked sees
        /// partly checked parents as checked.
        /// </summary>
        private void InternalSetChecked(ThreeStateTreeNode node, CheckStateAdv state)
        {
            node.CheckState = state;
            node.Checked = state == CheckStateAdv.Checked || state == CheckStateAdv.GreyChecked;
            this.OnCheckedChange(node);
        }

        public CheckStateAdv GetChecked(ThreeStateTreeNode node)
        {
            // Negative states read as Unchecked.
            if (node.CheckState < 0) return CheckStateAdv.Unchecked;
            return node.CheckState;
        }

        /// <summary>
        /// Unlike ChangeNodeState, this sets the node even when the state is NoIcon, and it leaves
        /// CheckLock unchanged and calls neither BeginUpdate nor EndUpdate.
        /// </summary>
        public void SetChecked(ThreeStateTreeNode node, CheckStateAdv state)
        {
            this.InternalSetChecked(node, state);
            this.CheckNode(node, state);
            this.ChangeParent((ThreeStateTreeNode)node.Parent);
        }

        private void OnCheckedChange(ThreeStateTreeNode node)
        {
            if (this.AfterCheckEx != null)
            {
                TreeViewEventArgs e = new TreeViewEventArgs(node, TreeViewAction.Unknown);
                this.AfterCheckEx(this, e);
            }
        }
        /// <summary>
        /// Reapplies each root node's own state to its whole subtree; roots have no parent, so
        /// ChangeParent returns at once.
        /// </summary>
        public void ReCheckNodesByParen()
        {
            foreach (ThreeStateTreeNode n in this.Nodes)
                this.SetChecked(n, n.CheckState);
        }

        /// <summary>
        /// Assigning 0 raises OnUnlock, whether the count dropped there or was set directly.
        /// </summary>
        [Browsable(false)]
        public int CheckLock
        {
            get { return m_checkLock; }
            set
            {
                this.m_checkLock = value;
                if (value == 0 && this.OnUnlock != null)
                {
                    EventArgs e = new EventArgs();
                    this.OnUnlock(this, e);
                }
            }
        }

        /// <summary>
        /// Raises OnUnlock regardless of the count.
        /// </summary>
        public void DoUnlock()
        {
            if (this.OnUnlock != null)
            {
                EventArgs e = new EventArgs();
                this.OnUnlock(this, e);
            }
        }

        public int TotalChecks
        {
            get
            {
                int result = 0;
                // Returns 0 without check images; SetNodeIcon then uses IconIndex directly.
                if (m_checkImages != null) result = m_checkImages.Images.Count;
                return result;
            }
        }

        public int TotalIcons
        {
            get
            {
                int result = 0;
                if (this.m_iconImages != null) result = this.m_iconImages.Images.Count;
                return result;
            }
        }

        [Description("Define icons to checkboxes")]
        [Category("Appearance")]
        public ImageList CheckBoxImages
        {
            get { return m_checkImages; }
            // Rebuilds the composite list at once; existing node image indexes are not recomputed
            // here, see FullRefreshIcons. The Icons setter below works the same way.
            set { this.m_checkImages = value; this.InitIcons(); }
        }

        [Description("Define icons to images which on right part of check boxes")]
        [Category("Appearance")]
        public ImageList Icons
        {
            get { return m_iconImages; }
            set { this.m_iconImages = value; this.InitIcons(); }
        }

        /// <summary>
        /// Hides the base property with a getter only, so through this type the shown list changes
        /// only by setting Icons or CheckBoxImages.
        /// </summary>
        [Browsable(false)]
        [Description("Complex image list")]
        [DefaultValue(null)]
        public new ImageList ImageList
        {
            get { return base.ImageList; }
        }

        /// <summary>
        /// Walks the collection depth first, resetting every node's image index from its current
        /// IconIndex and CheckState; every node must be a ThreeStateTreeNode or the foreach cast
        /// throws.
        /// </summary>
        public void FullRefreshIcons(TreeNodeCollection root)
        {
            foreach (ThreeStateTreeNode c in root)
            {
                this.SetNodeIcon(c);
                this.FullRefreshIcons(c.Nodes);
            }
        }

        /// <summary>
        /// Read only in the HandleCreated handler, so it must be set before the handle is created
        /// to affect the image lists.
        /// </summary>
        public RecollectImageListHandler RecollectImageDelegate
        {
            get { return m_RecollectImage; }
            set
            {
                if (this.m_RecollectImage != value)
                {
                    this.m_RecollectImage = value;
                }
            }
        }




    }
}
