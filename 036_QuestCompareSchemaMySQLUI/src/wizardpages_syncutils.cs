/*
 * Builds the layout for a wizard page and a tree node type used by the synchronisation wizard.
 * WizardLeftBanned lays out a left banner image beside a main area topped by a white strip with
 * bold caption and text labels. It tells its WizardBaseDC base that it has no caption banner and
 * draws itself. SyncTreeNode extends ThreeStateTreeNode with a SQL object type, links to its pair
 * node and pair collection, a lazily created list of filtered nodes, a level and an assembled
 * flag, and it derives a display name from these links.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Quest.Compare.Schema.Common.PlInterfaces;

using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI
{
    public class WizardLeftBanned : WizardPages.WizardBaseDC
    {
        private Panel panelLeft;
        protected internal PictureBox pBoxLeftBanner;
        protected internal Panel MainPanel;
        protected internal Panel panelTop;
        protected internal Label labelCaption;
        protected internal Label labelText;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
 
        /// <summary>
        /// InitializeComponent adds MainPanel before panelLeft, so panelLeft is docked first and
        /// takes the 138-pixel left strip, and MainPanel fills the remaining width.
        /// </summary>
        public WizardLeftBanned()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
 
 
     /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Quest.Compare.Schema.MySQL.UI.WizardLeftBanned));
			this.panelLeft = new System.Windows.Forms.Panel();
			this.pBoxLeftBanner = new System.Windows.Forms.PictureBox();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelText = new System.Windows.Forms.Label();
			this.labelCaption = new System.Windows.Forms.Label();
			this.panelLeft.SuspendLayout();
			this.MainPanel.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.pBoxLeftBanner);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(138, 342);
			this.panelLeft.TabIndex = 2;
			// 
			// pBoxLeftBanner
			// 
			this.pBoxLeftBanner.Image = ((System.Drawing.Image)(resources.GetObject("pBoxLeftBanner.Image")));
			this.pBoxLeftBanner.Location = new System.Drawing.Point(0, 0);
			this.pBoxLeftBanner.Name = "pBoxLeftBanner";
			this.pBoxLeftBanner.Size = new System.Drawing.Size(138, 393);
			this.pBoxLeftBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pBoxLeftBanner.TabIndex = 1;
			this.pBoxLeftBanner.TabStop = false;
			// 
			// MainPanel
			// 
			this.MainPanel.BackColor = System.Drawing.SystemColors.Control;
			this.MainPanel.Controls.Add(this.panelTop);
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPanel.Location = new System.Drawing.Point(138, 0);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(446, 342);
			this.MainPanel.TabIndex = 3;
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.White;
			this.panelTop.Controls.Add(this.labelText);
			this.panelTop.Controls.Add(this.labelCaption);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(446, 56);
			this.panelTop.TabIndex = 1;
			// 
			// labelText
			// 
			this.labelText.AutoSize = true;
			this.labelText.Location = new System.Drawing.Point(24, 32);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(26, 16);
			this.labelText.TabIndex = 1;
			this.labelText.Text = "Text";
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = true;
			this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelCaption.Location = new System.Drawing.Point(16, 16);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(45, 16);
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = "Caption";
			// 
			// WizardLeftBanned
			// 
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.panelLeft);
			this.Name = "WizardLeftBanned";
			this.panelLeft.ResumeLayout(false);
			this.MainPanel.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

		/// <summary>
		/// Returning false reports that this page supplies no caption banner, since panelTop
		/// provides its own caption area.
		/// </summary>
		protected override bool HasCaptionBanner()
		{
			return false;
		}

		/// <summary>
		/// Returning true reports that this page handles its own drawing.
		/// </summary>
		protected override bool IsOwnerDraw()
		{
			return true;
		}
    }

    public class SyncTreeNode : ThreeStateTreeNode
    {
        private ICNSPairNode aNode = null;
        private ICNSPairTreeCollection collNode = null;
        private Quest.Compare.Schema.Common.PlInterfaces.SQLObject FNodeType;
        private SortedList m_FilteredNodes = null;
        private int m_lev = 0;
        public SyncTreeNode() : base()
        {
        }
        public Quest.Compare.Schema.Common.PlInterfaces.SQLObject NodeType
        {
            get
            {
                return FNodeType;
            }
            set
            {
                FNodeType = value;
            }
        }
        public ICNSPairNode RefNode
        {
            get
            {
                return aNode;
            }
            set
            {
                aNode = value;
            }
        }
        public ICNSPairTreeCollection CollNode
        {
            get
            {
                return collNode;
            }
            set
            {
                collNode = value;
            }
        }
        /// <summary>
        /// The setter ignores the assigned value. It concatenates the text of IconIndex and
        /// CheckState and parses the result as an integer, so IconIndex 3 with a CheckState that
        /// renders as "1" gives image 31. The same index is used for the selected image.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return base.ImageIndex;
            }
            set
            {
                base.ImageIndex = base.SelectedImageIndex = System.Convert.ToInt32(base.IconIndex.ToString() + base.CheckState.ToString());
            }
        }

        public SortedList FilteredNodes
        {
            get
            {
                // Because the list is created on first read, the getter never returns null, even
                // after null has been assigned.
                if (m_FilteredNodes == null)
                    m_FilteredNodes = new SortedList();
                return m_FilteredNodes;
            }
            set
            {
                m_FilteredNodes = value;
            }
        }

        public int Level
        {
            get { return m_lev; }
            set { m_lev = value; }
        }

        private bool m_Assembled = true;

        public bool Assembled
        {
            get { return m_Assembled; }
            set { m_Assembled = value; }
        }

        public string CompatibleName
        {
            get
            {
                // A child node without its own RefNode takes the full name from its parent's
                // RefNode. A root node without a RefNode falls back to the text of its NodeType.
                if (Parent != null)
                {
                    if (RefNode != null)
                    { return RefNode.FullName; }
                    else
                    { return (this.Parent as SyncTreeNode).RefNode.FullName; }
                }
                else
                {
                    if (RefNode != null)
                    { return RefNode.FullName; }
                    else
                        return this.NodeType.ToString();
                }
            }
        }
    }
}
