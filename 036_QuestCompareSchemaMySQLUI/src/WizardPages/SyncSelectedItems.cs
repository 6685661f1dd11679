/*
 * A wizard page lists the objects a synchronization would touch in a read-only grid.
 * BuildSelectedTree asks the root manager for the dependent-object list in the given direction,
 * then Build turns each entry into a DependencedItem row: the pair node's name, "Selected" or
 * "Reference" from its check state, its type, and an icon picked by GetIconIndex. The rows go into
 * depTable, which is rebound to the grid. MyInitializeComponent must run before Build because it
 * creates depTable and the warnings table that Dispose later clears. The tree-node builders and
 * ExstsInTable are helpers for names, messages and duplicate warnings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.UI;

using Quest.Windows.UI.Wizard;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.UI;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.Schema.Common.Pl;


namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public class SyncSelectedItems : WizardBaseDC
    {
        private System.Windows.Forms.Panel panelTop;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplied from outside through CheckBoxImages; Dispose only drops the reference and never
        /// disposes it.
        /// </summary>
        private System.Windows.Forms.ImageList m_CheckBoxImages;
        /// <summary>
        /// Used as a set of warning strings seen so far; keys are stored with null values.
        /// </summary>
        private Hashtable m_warningstable;
        private DevExpress.XtraGrid.GridControl gridControl1;
        /// <summary>
        /// Its columns read the properties SQLObject, DepItem, DepState and ObjectTypeImage from
        /// each row, so DependencedItem has to expose those names.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn ObjectTypeImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        /// <summary>
        /// Row list bound as the grid's DataSource; cleared and refilled on every Build, never
        /// replaced.
        /// </summary>
        private ArrayList depTable;

        /// <summary>
        /// Raw CNSDepListItem entries from the root manager; Build reads it, so BuildSelectedTree
        /// must have set it first.
        /// </summary>
        private ArrayList depObjectList;

        public SyncSelectedItems()
        {
            InitializeComponent();
            MyInitializeComponent();
        }

        public SyncSelectedItems(Parameters link) : base(link)
        {
            // The designer controls are created first, then the collections; both constructors
            // keep this order.
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (depTable != null)
                {
                    depTable.Clear(); 
                    depTable = null; 
                }
                if (m_warningstable != null)
                {
                    m_warningstable.Clear();
                    m_warningstable = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs outside the disposing branch, so the reference is dropped on every Dispose
            // path.
            m_CheckBoxImages = null;

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.gridControl1 = new global::DevExpress.XtraGrid.GridControl();
            this.gridView1 = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ObjectTypeImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repositoryItemTextEdit1 = new global::DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.gridControl1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(11, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(506, 256);
            this.panelTop.TabIndex = 0;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new global::DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemPictureEdit1});
            this.gridControl1.Size = new System.Drawing.Size(506, 256);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.Text = "gridControl1";

            this.gridView1.Columns.AddRange(new global::DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn3,
            this.gridColumn1,
            this.gridColumn2,
            this.ObjectTypeImage});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.InvertSelection = true;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanel = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;

            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Object Type";
            this.gridColumn3.FieldName = "SQLObject";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowMove = true;
            this.gridColumn3.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn3.OptionsColumn.AllowSize = true;
            this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn3.OptionsColumn.ReadOnly = true;
            this.gridColumn3.OptionsColumn.AllowFocus = true;
            this.gridColumn3.OptionsColumn.ShowInCustomizationForm = true;
            this.gridColumn3.VisibleIndex = 1;
            this.gridColumn3.Width = 103;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Object Name";
            this.gridColumn1.FieldName = "DepItem";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowMove = true;
            this.gridColumn1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn1.OptionsColumn.AllowSize = true;
            this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.OptionsColumn.AllowFocus = true;
            this.gridColumn1.OptionsColumn.ShowInCustomizationForm = true;
            this.gridColumn1.VisibleIndex = 2;
            this.gridColumn1.Width = 183;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Object State";
            this.gridColumn2.FieldName = "DepState";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowMove = true;
            this.gridColumn2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn2.OptionsColumn.AllowSize = true;
            this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.OptionsColumn.AllowFocus = true;
            this.gridColumn2.OptionsColumn.ShowInCustomizationForm = true;
            this.gridColumn2.VisibleIndex = 3;
            this.gridColumn2.Width = 188;
            // 
            // ObjectTypeImage
            // 
            this.ObjectTypeImage.ColumnEdit = this.repositoryItemPictureEdit1;
            this.ObjectTypeImage.FieldName = "ObjectTypeImage";
            this.ObjectTypeImage.ImageAlignment = System.Drawing.StringAlignment.Center;
            this.ObjectTypeImage.Name = "ObjectTypeImage";
            this.ObjectTypeImage.OptionsColumn.ReadOnly = true;
            this.ObjectTypeImage.OptionsColumn.AllowFocus = false;
            this.ObjectTypeImage.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ObjectTypeImage.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.ObjectTypeImage.OptionsColumn.AllowMove = false;
            this.ObjectTypeImage.OptionsColumn.AllowSize = false;
            this.ObjectTypeImage.OptionsColumn.FixedWidth = true;
            this.ObjectTypeImage.OptionsFilter.AllowFilter = false;
            this.ObjectTypeImage.OptionsFilter.AllowAutoFilter = false;
            this.ObjectTypeImage.VisibleIndex = 0;
            this.ObjectTypeImage.Width = 30;

            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            this.repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
            //
            // repositoryItemTextEdit1
            //
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";

            this.Controls.Add(this.panelTop);
            this.DockPadding.Left = 11;
            this.DockPadding.Right = 11;
            this.Name = "wcSelectedItems";
            this.Size = new System.Drawing.Size(528, 256);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        public ImageList CheckBoxImages
        {
            get
            {
                return m_CheckBoxImages;
            }
            set
            {
                m_CheckBoxImages = value;
            }
        }

        public void BuildSelectedTree(bool Direction)
        {
            // Direction is passed through unchanged; it selects which dependency list the root
            // manager returns.
            depObjectList = LinkParameters.RootNode.RootManager.GetDependentObjectsList(Direction);
            Build(gridControl1);
        }





        public void Build(global::DevExpress.XtraGrid.GridControl grid)
        {
            // Clearing first stops rows from an earlier build from piling up when the page is
            // rebuilt.
            depTable.Clear();
            string strNameofObject;
            foreach (CNSDepListItem item in depObjectList)
            {
                ICNSPairNode pairNode = item.PairNode;
                strNameofObject = pairNode.Name;
                DependencedItem depItem;
                // Only a fully Checked node counts as "Selected"; every other status, including
                // partly checked, is labelled "Reference".
                if (pairNode.GetCheckStatus() == CheckStatus.Checked)
                {
                    depItem = new DependencedItem(strNameofObject, "Selected", pairNode.ItemType.ToString());
                }
                else
                {
                    depItem = new DependencedItem(strNameofObject, "Reference", pairNode.ItemType.ToString());
                }
                int iconIndex = GetIconIndex(pairNode.ItemType);
                // The index from GetIconIndex is used directly against the shared image list, so a
                // type that falls to the default gets image 0.
                depItem.ObjectTypeImage = LinkParameters.Images.Images[iconIndex];
                depTable.Add(depItem);
            }
            // Setting null first drops the old binding, so reassigning the same ArrayList makes
            // the grid read the refilled rows.
            gridControl1.DataSource = null;
            gridControl1.DataSource = depTable;

        }

        /// <summary>
        /// Each listed type maps to the icon of its Referenced counterpart; MaterializedView uses
        /// the ReferencedView icon like View, and any other type returns 0.
        /// </summary>
        private int GetIconIndex(SQLObject otype)
        {
            switch (otype)
            {
                case SQLObject.Synonym:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedSynonym);
                case SQLObject.Sequence:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedSequence);
                case SQLObject.View:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedView);
                case SQLObject.MaterializedView:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedView);
                case SQLObject.MaterializedViewLog:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedMaterializedViewLog);
                case SQLObject.ViewConstraint:
                    return SyncTreeView.GetEqualIconIndexByObjectType(SQLObject.ReferencedViewConstraint);
                default:
                    return 0;
            }

        }

        private TreeNode CreateSubNode(ICNSPairNode pairNode)
        {
            TreeNode subNode = new TreeNode();
            subNode.Text = pairNode.GetFriendlyName();
            // Index 1 is the fixed pair-node image in the tree's image list; the selected image is
            // kept equal so the icon does not change on selection.
            subNode.ImageIndex = 1;
            subNode.SelectedImageIndex = subNode.ImageIndex;
            return subNode;
        }

        private TreeNode CreateMessageNode(ICNSSyncMessage messageNode)
        {
            TreeNode subNode = new TreeNode();
            subNode.Text = messageNode.Message;
            // Warnings use image 3 and every other message type uses image 2.
            if (messageNode.Type == SyncMessageType.Warning)
            {
                subNode.ImageIndex = 3;
            }
            else
            {
                subNode.ImageIndex = 2;
            }
            subNode.SelectedImageIndex = subNode.ImageIndex;
            return subNode;
        }
        /// <summary>
        /// Creates the two collections that Build, ExstsInTable and Dispose rely on; without it
        /// depTable.Clear in Build would throw.
        /// </summary>
        private void MyInitializeComponent()
        {
            m_warningstable = new Hashtable();
            depTable = new ArrayList();
        }
        private bool ExstsInTable(string str)
        {
            // Records a string on first sight and reports it as new; e.g. "x" returns false, then
            // "x" again returns true.
            if (!m_warningstable.Contains(str))
            {
                m_warningstable.Add(str, null);
                return false;
            }
            return true;
        }

    }

}
