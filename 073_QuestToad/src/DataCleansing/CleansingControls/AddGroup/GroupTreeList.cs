/*
 * A tree list of two-column rows whose cells are edited in a popup holding a
 * DataCleansingExpressionControl built over the Fields columns. Each editor request reuses the
 * base popup editor but gives it a new expression control seeded from the cell's text. Pressing
 * Enter in that control closes the popup and posts the editor, and QueryResultValue reads the
 * expression back as the cell's value. After any cell change, a blank row is appended once the
 * last row has both columns filled, so a fresh row is ready for the next entry.
 */
using Quest.FastData;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Quest.Toad.DataCleansing.CleansingControls.AddGroup
{
    public sealed class GroupTreeList : Quest.Toad.TreeList.ToadTreeList
    {
        /// <summary>
        /// Columns offered to every expression editor; each editor copies this reference when it is
        /// created, so it must be set before editing starts.
        /// </summary>
        private FastColumnCollection fields;
        private System.ComponentModel.IContainer components;

        public GroupTreeList()
        {
            InitializeComponent();

            this.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(GroupTreeList_CellValueChanged);
        }

        public FastColumnCollection Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        protected override RepositoryItem RequestCellEditor(DevExpress.XtraTreeList.ViewInfo.CellInfo cell)
        {
            // Relies on the base editor being a RepositoryItemPopupContainerEdit; its popup
            // control is replaced by a new container on every request.
            RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit = base.RequestCellEditor(cell) as RepositoryItemPopupContainerEdit;
            DataCleansingExpressionControl newEditor = new DataCleansingExpressionControl();
            newEditor.Fields = fields;
            newEditor.Expression = cell.Value.ToString();
            newEditor.OnEnterCustom += new EnterCustom(newEditor_OnEnter);
            PopupContainerControl popupContainerControl = new PopupContainerControl();
            popupContainerControl.AutoSize = true;
            // GrowOnly lets the container enlarge to fit the expression control but never shrink
            // below it.
            popupContainerControl.AutoSizeMode = AutoSizeMode.GrowOnly;
            repositoryItemPopupContainerEdit.ShowPopupCloseButton = false;
            repositoryItemPopupContainerEdit.PopupSizeable = false;
            repositoryItemPopupContainerEdit.ValidateOnEnterKey = true;
            popupContainerControl.Controls.Add(newEditor);
            repositoryItemPopupContainerEdit.PopupControl = popupContainerControl;
            // The popup's result is taken from the expression control rather than from the edit
            // box text.
            repositoryItemPopupContainerEdit.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(item_QueryResultValue);
            return repositoryItemPopupContainerEdit;
        }

        private void newEditor_OnEnter()
        {
            // Only acts while a popup container editor is active; closing the popup first lets the
            // expression become the edit value, and PostEditor then commits it to the cell.
            PopupContainerEdit popupBaseEdit = this.ActiveEditor as PopupContainerEdit;
            if (popupBaseEdit != null)
            {
                popupBaseEdit.ClosePopup();
                PostEditor();
            }
        }

        private void GroupTreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            CheckLastRow();
        }

        private void CheckLastRow()
        {
            TreeListNode lastNode = Nodes.LastNode;
            // Example: last row "A" / "B" gets a row of two empty strings appended after it; if
            // either column is empty nothing is added, so repeated edits do not stack several
            // blank rows.
            if (lastNode != null && !string.IsNullOrEmpty(lastNode.GetDisplayText(0)) &&
               !string.IsNullOrEmpty(lastNode.GetDisplayText(1)))
                AppendNode(new object[] { string.Empty, string.Empty }, null);
        }

        void item_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            PopupContainerEdit popupContainerEdit = sender as PopupContainerEdit;
            if (popupContainerEdit != null)
            {
                // The first expression control found supplies the value; if there is none, e.Value
                // is left as it was.
                foreach (Control c in popupContainerEdit.Properties.PopupControl.Controls)
                {
                    DataCleansingExpressionControl cont = c as DataCleansingExpressionControl;
                    if (cont != null)
                    {
                        e.Value = cont.Expression;
                        break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
