/*
 * Shows a grid of commit items, each with a Selected checkbox, plus a comment box and a button
 * panel, and collects the comment as action options. The constructor copies and sorts the items
 * before binding them. Clicking the Selected column toggles every highlighted row at once. The
 * first button is enabled only when the comment box is hidden or holds text; this check runs on
 * load and on each text change. Derived dialogs reach the protected controls and can override
 * GetActionOptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using Quest.VersionControl.Common;

namespace Quest.VersionControl.Controls
{
    public partial class BaseObjectListOperationDialog : VersionControlDialogForm
    {

        #region CSTOR

        public BaseObjectListOperationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sorts a copy by Selected, then Type, then Name, the last two ordinal, so the caller's
        /// collection keeps its order. Because false sorts before true, unselected items come
        /// first: (false,"VIEW","Z") precedes (true,"TABLE","A").
        /// </summary>
        public BaseObjectListOperationDialog(ICollection<ICommitItemInfo> items) : this()
        {
            List<ICommitItemInfo> list = new List<ICommitItemInfo>(items);
            list.Sort(delegate(ICommitItemInfo i1, ICommitItemInfo i2)
            {
                int result = i1.Selected.CompareTo(i2.Selected);
                if (result != 0)
                {
                    return result;
                }
                result = string.CompareOrdinal(i1.Type, i2.Type);
                if (result != 0)
                {
                    return result;
                }
                result = string.CompareOrdinal(i1.Name, i2.Name);
                if (result != 0)
                {
                    return result;
                }
                return result;
            });

            itemsBindingSource.DataSource = list;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Runs the button check once on load, so the first button's state matches the comment
            // box as shown, including a box hidden by an earlier DisableComments call.
            meComment_TextChanged(null, null);
        }

        #endregion

        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IActionOptions ActionOptions
        {
            get { return GetActionOptions(); }
        }

        #endregion

        #region Protected Area

        /// <summary>
        /// Builds a new options object from the current comment text on each call. The method is
        /// virtual, so a derived dialog can return options of its own.
        /// </summary>
        protected virtual IActionOptions GetActionOptions()
        {
            return new ActionOptions
                       {
                           Comment = meComment.Text , 
                           
                       };
        }

        /// <summary>
        /// Hiding the parent panel also makes meComment.Visible false, which the button check
        /// treats as not needing a comment.
        /// </summary>
        protected internal void DisableComments()
        {
            commentsPanelControl.Hide(); 
        }

        #endregion



        #region Event Handlers

       
       
        private void meComment_TextChanged(object sender, System.EventArgs e)
        {
			// If the comment box is hidden, button 0 is enabled. If it is visible with empty text,
			// the button is disabled. The Count guard covers a panel that has no buttons.
			if (buttonPanelControl.Buttons.Count > 0)
			{
				buttonPanelControl.Buttons[0].Enabled = !meComment.Visible
				                                        || !string.IsNullOrEmpty(meComment.Text);
			}
        }

        private void itemsGridView_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // Every highlighted row gets the inverse of the clicked cell's value. For example,
            // clicking a checked box while three rows are highlighted unchecks all three.
            if(e.Column==colSelected)
            {
                bool selected = !(bool)e.CellValue;
                IList<ICommitItemInfo> selectedObjects = GetSelectedObjects<ICommitItemInfo>(itemsGridView);
                foreach (ICommitItemInfo item in selectedObjects)
                {
                    item.Selected = selected;
                }
                
                // The items were changed directly rather than through the binding source, so the
                // grid is told to re-read them. Setting Handled stops the grid's default
                // processing of the click.
                itemsBindingSource.ResetBindings(false);
                e.Handled = true;
            }
        }

        
        #endregion

        #region Util

        public static IList<T> GetSelectedObjects<T>(GridView gridView)
        {
            // Returns an empty array when no rows are highlighted. Otherwise each row object is
            // cast to T, and the cast throws if a row is of another type.
            int[] indices = gridView.GetSelectedRows();
            if (indices == null || indices.Length == 0)
            {
                return new T[0];
            }
            List<T> ret = new List<T>(indices.Length);
            for (int i = 0; i < indices.Length; i++)
            {
                ret.Add((T)gridView.GetRow(indices[i]));
            }
            return ret;
        } 

        #endregion

        #region Components
		private System.ComponentModel.IContainer components;
		private LabelControl commentLabel;
        private PanelControl topPanelControl;
        /// <summary>
        /// These protected controls are used by derived dialogs. CommitDialog's own
        /// InitializeComponent works on headerLabel and meComment.
        /// </summary>
        protected MemoEdit meComment;
        private PictureEdit pictureEdit;
        private GridControl itemsGridControl;
        private GridView itemsGridView;
        private BindingSource itemsBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colSelected;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        protected LabelControl headerLabel;
        protected PanelControl commentsPanelControl;
        protected PanelControl listPanelControl;
        protected ButtonPanelControl buttonPanelControl;
        #endregion

        #region Cleanup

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

        #endregion



        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseObjectListOperationDialog));
            this.meComment = new DevExpress.XtraEditors.MemoEdit();
            this.commentLabel = new DevExpress.XtraEditors.LabelControl();
            this.itemsGridControl = new DevExpress.XtraGrid.GridControl();
            this.itemsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.itemsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.topPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.headerLabel = new DevExpress.XtraEditors.LabelControl();
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.buttonPanelControl = new Quest.VersionControl.Controls.ButtonPanelControl();
            this.commentsPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.listPanelControl = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanelControl)).BeginInit();
            this.topPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentsPanelControl)).BeginInit();
            this.commentsPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listPanelControl)).BeginInit();
            this.listPanelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // meComment
            // 
            resources.ApplyResources(this.meComment, "meComment");
            this.meComment.Name = "meComment";
            this.meComment.TextChanged += new System.EventHandler(this.meComment_TextChanged);
            // 
            // commentLabel
            // 
            resources.ApplyResources(this.commentLabel, "commentLabel");
            this.commentLabel.Name = "commentLabel";
            // 
            // itemsGridControl
            // 
            resources.ApplyResources(this.itemsGridControl, "itemsGridControl");
            this.itemsGridControl.DataSource = this.itemsBindingSource;
            this.itemsGridControl.MainView = this.itemsGridView;
            this.itemsGridControl.Name = "itemsGridControl";
            this.itemsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.itemsGridView});
            // 
            // itemsBindingSource
            // 
            this.itemsBindingSource.DataSource = typeof(Quest.VersionControl.Common.ICommitItemInfo);
            // 
            // itemsGridView
            // 
            this.itemsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelected,
            this.colType,
            this.colName,
            this.colStatus});
            this.itemsGridView.GridControl = this.itemsGridControl;
            this.itemsGridView.Name = "itemsGridView";
            this.itemsGridView.OptionsSelection.MultiSelect = true;
            this.itemsGridView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.itemsGridView_RowCellClick);
            // 
            // colSelected
            // 
            resources.ApplyResources(this.colSelected, "colSelected");
            this.colSelected.FieldName = "Selected";
            this.colSelected.MaxWidth = 30;
            this.colSelected.MinWidth = 30;
            this.colSelected.Name = "colSelected";
            // 
            // colType
            // 
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowEdit = false;
            this.colType.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colType, "colType");
            // 
            // colName
            // 
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colName, "colName");
            // 
            // colStatus
            // 
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            this.colStatus.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colStatus, "colStatus");
            // 
            // topPanelControl
            // 
            this.topPanelControl.Controls.Add(this.headerLabel);
            this.topPanelControl.Controls.Add(this.pictureEdit);
            resources.ApplyResources(this.topPanelControl, "topPanelControl");
            this.topPanelControl.Name = "topPanelControl";
            // 
            // headerLabel
            // 
            this.headerLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("headerLabel.Appearance.Font")));
            resources.ApplyResources(this.headerLabel, "headerLabel");
            this.headerLabel.Name = "headerLabel";
            // 
            // pictureEdit
            // 
            this.pictureEdit.EditValue = global::Quest.VersionControl.Properties.Resources.CheckInDialogTrans;
            resources.ApplyResources(this.pictureEdit, "pictureEdit");
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pictureEdit.Properties.Appearance.BackColor")));
            this.pictureEdit.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl.ButtonType = Quest.VersionControl.Controls.ButtonPanelType.OkCancel;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.buttonPanelControl.Name = "buttonPanelControl";
            // 
            // commentsPanelControl
            // 
            this.commentsPanelControl.Controls.Add(this.meComment);
            this.commentsPanelControl.Controls.Add(this.commentLabel);
            resources.ApplyResources(this.commentsPanelControl, "commentsPanelControl");
            this.commentsPanelControl.Name = "commentsPanelControl";
            // 
            // listPanelControl
            // 
            this.listPanelControl.Controls.Add(this.itemsGridControl);
            resources.ApplyResources(this.listPanelControl, "listPanelControl");
            this.listPanelControl.Name = "listPanelControl";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listPanelControl);
            this.Controls.Add(this.commentsPanelControl);
            this.Controls.Add(this.buttonPanelControl);
            this.Controls.Add(this.topPanelControl);
            this.Name = "BaseObjectListOperationDialog";
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanelControl)).EndInit();
            this.topPanelControl.ResumeLayout(false);
            this.topPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentsPanelControl)).EndInit();
            this.commentsPanelControl.ResumeLayout(false);
            this.commentsPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listPanelControl)).EndInit();
            this.listPanelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
