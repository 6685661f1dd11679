/*
 * Shows the revision history of the object a TRL points at, lets the user edit the comment of one
 * history entry, and raises events for selection, edit, save, cancel and revert. Setting
 * HistoryTrl goes through UpdateTrl: it first settles any pending comment edit, then leaves edit
 * mode and rebuilds the tree through UpdateTree and GetHistory, which asks the RepositoryManager
 * for the handled object's history. Edit state lives only in editNode, and every selection change
 * or reload passes through AllowSelectionChange, which asks whether to save or discard an edited
 * comment. A right-click on a row opens a popup offering a diff or a refresh; the diff is started
 * by reflection on a DiffForm type obtained from the "Diff.CompareStrings" action.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;

#endregion

namespace Quest.Toad.ChangeHistory
{
    public sealed partial class HistoryControl : BaseUserControl
    {
        #region Fields

        /// <summary>
        /// Keys into the component's Events list: each add/remove accessor stores handlers under
        /// one of these objects, and the private methods read the delegate back by the same key to
        /// raise the event.
        /// </summary>
        private static readonly object selectedRowChangedEvent = new object();
        private static readonly object editClickedEvent = new object();
        private static readonly object saveClickedEvent = new object();
        private static readonly object cancelClickedEvent = new object();
        private static readonly object revertClickedEvent = new object();
        private ITrl trl;
        /// <summary>
        /// Row whose comment is being edited; a non-null value is exactly what InEditMode reports.
        /// </summary>
        private TreeListNode editNode;
        /// <summary>
        /// MouseUp stores the focused node here before moving focus to the right-clicked row, and
        /// popupMenuDiff_CloseUp puts it back when needToRestoreFocus is set.
        /// </summary>
        private TreeListNode savedFocusNode;
        private bool needToRestoreFocus;

        #endregion

        #region Events

        [Category("HistoryEvents")]
        public event HistoryControlEventDelegate SelectedRowChanged
        {
            add { Events.AddHandler(selectedRowChangedEvent, value); }
            remove { Events.RemoveHandler(selectedRowChangedEvent, value); }
        }

        [Category("HistoryEvents")]
        public event HistoryControlEventDelegate EditClicked
        {
            add { Events.AddHandler(editClickedEvent, value); }
            remove { Events.RemoveHandler(editClickedEvent, value); }
        }

        [Category("HistoryEvents")]
        public event HistoryControlEventDelegate SaveClicked
        {
            add { Events.AddHandler(saveClickedEvent, value); }
            remove { Events.RemoveHandler(saveClickedEvent, value); }
        }

        [Category("HistoryEvents")]
        public event HistoryControlEventDelegate CancelClicked
        {
            add { Events.AddHandler(cancelClickedEvent, value); }
            remove { Events.RemoveHandler(cancelClickedEvent, value); }
        }

        [Category("HistoryEvents")]
        public event HistoryControlEventDelegate RevertClicked
        {
            add { Events.AddHandler(revertClickedEvent, value); }
            remove { Events.RemoveHandler(revertClickedEvent, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because the InEditMode setter and UpdateTree both
        /// touch the designer-created controls; the tree is then built once from trl, which is
        /// still null at this point.
        /// </summary>
        public HistoryControl()
        {
            InitializeComponent();
            InEditMode = false;

            // The date column format is taken from the grid settings only at run time, not inside
            // the designer.
            if (!Global.InDesignMode)
                GridSettings.Instance.SetDateTimeFormat(this.tlcDateTime.Format);

            UpdateTree();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigning does more than store the field: UpdateTrl resolves any pending edit against
        /// the old object and reloads the tree for the new one.
        /// </summary>
        internal ITrl HistoryTrl
        {
            get { return trl; }
            set { UpdateTrl(value); }
        }

        internal bool Editing
        {
            get { return InEditMode; }
        }

        /// <summary>
        /// Assigning true captures the single selected node; with zero or several rows selected
        /// editNode stays null, so the getter still returns false. Example: two rows selected,
        /// InEditMode = true leaves editNode null and the memo read-only.
        /// </summary>
        private bool InEditMode
        {
            get { return editNode != null; }
            set
            {
                if (value)
                    editNode = (treeListHistory.Selection.Count == 1) ? treeListHistory.Selection[0] : null;
                else
                    editNode = null;

                // The memo is writable only while a node is actually being edited.
                meComment.Properties.ReadOnly = !value || (editNode == null);

                btnSave.Enabled = btnCancel.Enabled = value && (editNode != null);
                btnEdit.Enabled = btnRevert.Enabled = !value || (editNode == null);
                btnRevert.Enabled = btnEdit.Enabled = false;
                this.buttonPanelControl1.Visible = false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The order matters: the prompt runs before trl changes, so a pending comment is saved to
        /// or discarded from an entry of the old object, not the new one.
        /// </summary>
        private void UpdateTrl(ITrl value)
        {
            ForceAllowSelectionChange();
            trl = value;
            InEditMode = false;
            UpdateTree();
        }

        /// <summary>
        /// The lock is taken on the tree list object, so it serializes only with other code that
        /// locks the same instance. SelectionChanged is detached while the data source is replaced
        /// so that rebinding does not prompt or raise events; the finally block reattaches it even
        /// if loading throws.
        /// </summary>
        private void UpdateTree()
        {
            lock (treeListHistory)
            {
                treeListHistory.SelectionChanged -= treeListHistory_SelectionChanged;
                try
                {
                    treeListHistory.DataSource = null;
                    // While repository notifications are suspended, a busy label replaces the
                    // history and comment panels and the tree stays unbound.
                    if (RepositoryManager.SuspendedNotifications)
                    {
                        busyControl.Visible = true;
                        treeListHistory.Visible = false;
                        panelHide.Visible = false;
                    }
                    else
                    {
                        busyControl.Visible = false;
                        treeListHistory.Visible = true;
                        panelHide.Visible = true;
                        // Only this branch rebinds the tree; the suspended branch leaves it empty.
                        treeListHistory.DataSource = GetHistory();
                    }
                }
                finally
                {
                    treeListHistory.SelectionChanged += treeListHistory_SelectionChanged;
                }

                // Called by hand once rebinding is done so that buttons, the memo and
                // SelectedRowChanged listeners reflect the new rows.
                treeListHistory_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Returns an empty list unless the trl is under version control, a manager is found, and
        /// the handled object exists and is not deleted.
        /// </summary>
        private List<IDatabaseObjectHistory> GetHistory()
        {
            List<IDatabaseObjectHistory> lstHistory = new List<IDatabaseObjectHistory>();

            IDatabaseObject dbObject = null;
            if (RepositoryManager.IsControlled(trl))
            {
                RepositoryManager manager = RepositoryManager.GetManager(trl, true);
                if (manager != null)
                    dbObject = manager.GetHandledObject(trl);
            }

            if (dbObject != null && !dbObject.Deleted)
                lstHistory.AddRange(dbObject.GetHistory(-1));

            return lstHistory;
        }

        /// <summary>
        /// Yields an entry only when exactly one row is selected; zero or several rows, or a record
        /// of another type, give null.
        /// </summary>
        public IDatabaseObjectHistory GetSelectedHistoryEntry()
        {
            if (treeListHistory.Selection.Count == 1)
                return treeListHistory.GetDataRecordByNode(treeListHistory.Selection[0]) as IDatabaseObjectHistory;
            
            return null;
        }

        /// <summary>
        /// Runs when the user cancels the save prompt: with the handler detached, it clears the
        /// selection of the top-level nodes and reselects editNode, undoing the user's selection
        /// change without prompting again.
        /// </summary>
        private void CancelChangeEdit()
        {
            treeListHistory.SelectionChanged -= treeListHistory_SelectionChanged;
            try
            {
                foreach (TreeListNode node in treeListHistory.Nodes)
                    node.Selected = false;

                if (editNode != null)
                    editNode.Selected = true;
            }
            finally
            {
                treeListHistory.SelectionChanged += treeListHistory_SelectionChanged;
            }
        }

        /// <summary>
        /// Enters edit mode, then raises EditClicked with the selected entry; when not exactly one
        /// row is selected, editNode and the passed entry are both null.
        /// </summary>
        private void EditComment()
        {
            InEditMode = true;

            HistoryControlEventDelegate OnEditClick = (HistoryControlEventDelegate) Events[editClickedEvent];
            if (OnEditClick != null)
                OnEditClick(this, new HistoryControlEventArgs(GetSelectedHistoryEntry(), null, false));
        }

        /// <summary>
        /// Writes the memo text into the entry and reads it back, so the memo shows whatever the
        /// entry holds after the assignment; it then leaves edit mode and raises SaveClicked.
        /// </summary>
        private void SaveComment()
        {
            if (editNode != null) 
            {
                IDatabaseObjectHistory entry = treeListHistory.GetDataRecordByNode(editNode) as IDatabaseObjectHistory;
                if (entry != null)
                {
                    entry.Comment = meComment.Text;
                    meComment.Text = entry.Comment;
                }
            }

            InEditMode = false;

            HistoryControlEventDelegate OnSaveClick = (HistoryControlEventDelegate) Events[saveClickedEvent];
            if (OnSaveClick != null)
                OnSaveClick(this, new HistoryControlEventArgs(GetSelectedHistoryEntry(), null, false));
        }

        /// <summary>
        /// Edit and Revert need exactly one selected row; Save and Cancel are always disabled here,
        /// since a selection change has already ended any edit.
        /// </summary>
        private void UpdateButtonsFromSelection()
        {
            if (treeListHistory.Selection.Count == 1)
                btnEdit.Enabled = btnRevert.Enabled = true;
            else
                btnEdit.Enabled = btnRevert.Enabled = false;
            
            btnSave.Enabled = btnCancel.Enabled = false;
        }

        /// <summary>
        /// Discards the typed text by reloading the memo from the entry's stored comment, then
        /// leaves edit mode and raises CancelClicked.
        /// </summary>
        private void CancelComment()
        {
            if (editNode != null)
            {
                IDatabaseObjectHistory entry = treeListHistory.GetDataRecordByNode(editNode) as IDatabaseObjectHistory;
                if (entry != null)
                    meComment.Text = entry.Comment;
            }

            InEditMode = false;

            HistoryControlEventDelegate OnCancelClick = (HistoryControlEventDelegate) Events[cancelClickedEvent];
            if (OnCancelClick != null)
                OnCancelClick(this, new HistoryControlEventArgs(GetSelectedHistoryEntry(), null, false));
        }
        
        /// <summary>
        /// Passing false limits the prompt to Yes/No, so a trl change or reload cannot be vetoed.
        /// </summary>
        private void ForceAllowSelectionChange()
        {
            AllowSelectionChange(false);
        }

        /// <summary>
        /// Returns false only when the user picks Cancel; it returns true when not editing, after
        /// Yes (save), after No (discard), and for any other dialog result.
        /// </summary>
        private bool AllowSelectionChange(bool allowCancel)
        {
            if (InEditMode)
            {
                DialogResult Result = ConfirmationForm.Show(Confirmations.HistorySelectionChangeDuringEdit, (allowCancel ? ConfirmationButtons.YesNoCancel : ConfirmationButtons.YesNo),
                    Global.GetString(typeof(HistoryControl), "Change History"), Global.GetString(typeof(HistoryControl), "Do you wish to save the comment?"));

                switch (Result)
                {
                    case DialogResult.Yes:
                        SaveComment();
                        break;
                    case DialogResult.No:
                        CancelComment();
                        break;
                    case DialogResult.Cancel:
                        CancelChangeEdit();
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Record of the first top-level node, or null on an empty tree; the selection handler
        /// compares the chosen entry with it to set isTopRevisionSelected.
        /// </summary>
        private IDatabaseObjectHistory TopOfList
        {
            get
            {
                if (treeListHistory.Nodes.Count > 0)
                    return treeListHistory.GetDataRecordByNode(treeListHistory.Nodes[0]) as IDatabaseObjectHistory;
                
                return null;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Also called directly with null arguments from UpdateTree. If the user cancels the save
        /// prompt, the selection is reverted and no event is raised.
        /// </summary>
        private void treeListHistory_SelectionChanged(object sender, EventArgs e)
        {
            if (Global.InDesignMode) 
                return;

            if (!AllowSelectionChange(true))
                return;

            UpdateButtonsFromSelection();

            List<IDatabaseObjectHistory> entries = new List<IDatabaseObjectHistory>();

            bool isTopRevisionSelected = false;
            IDatabaseObjectHistory topEntry = TopOfList;

            if (treeListHistory.Selection.Count > 0)
                foreach (TreeListNode node in treeListHistory.Selection)
                {
                    IDatabaseObjectHistory entry = treeListHistory.GetDataRecordByNode(node) as IDatabaseObjectHistory;
                    if (entry != null)
                        entries.Add(entry);
                }

            // The memo text and the top-revision flag are set only for a single selection; with
            // several rows the memo keeps its previous text, yet the event still carries every
            // selected entry.
            if (entries.Count == 1)
            {
                // Reference comparison with the record of the first node.
                isTopRevisionSelected = topEntry == entries[0];
                meComment.Text = entries[0].Comment;
            }

            HistoryControlEventDelegate OnSelectedRowChanged = (HistoryControlEventDelegate)Events[selectedRowChangedEvent];
            if (OnSelectedRowChanged != null)
                OnSelectedRowChanged(this, new HistoryControlEventArgs(entries.ToArray(), topEntry, isTopRevisionSelected));
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditComment();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveComment();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelComment();
        }

        /// <summary>
        /// Any pending edit is resolved before reverting; choosing Cancel at the prompt aborts the
        /// revert.
        /// </summary>
        private void btnRevert_Click(object sender, EventArgs e)
        {
            if (!AllowSelectionChange(true))
                return;

            HistoryControlEventDelegate OnRevertClick = (HistoryControlEventDelegate)Events[revertClickedEvent];
            if (OnRevertClick != null)
                OnRevertClick(this, new HistoryControlEventArgs(GetSelectedHistoryEntry(), null, false));
        }

        /// <summary>
        /// With one selected row the diff compares that revision with the current source; with two
        /// it compares Selection[0] against Selection[1]; with other counts first stays null and
        /// nothing opens.
        /// </summary>
        private void bbiToadDiff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ActionEntry entry = ActionManager.GetActionByName("Diff.CompareStrings");
            if (entry != null)
            {
                IDatabaseObjectHistory first = null;
                IDatabaseObjectHistory second = null;

                if (this.treeListHistory.Selection.Count == 1)
                {
                    first = treeListHistory.GetDataRecordByNode(treeListHistory.Selection[0]) as IDatabaseObjectHistory;
                }
                else if (this.treeListHistory.Selection.Count == 2)
                {
                    first = treeListHistory.GetDataRecordByNode(treeListHistory.Selection[0]) as IDatabaseObjectHistory;
                    second = treeListHistory.GetDataRecordByNode(treeListHistory.Selection[1]) as IDatabaseObjectHistory;
                }

                // When HistoryTrl is not itself a source, the parent location is used: "a/b/c" is
                // cut at the last '/' to "a/b" and turned into a TRL; a location without '/' is
                // used unchanged.
                string sLocation = this.trl.Location;
                ITrlSource src = HistoryTrl as ITrlSource;
                if (src == null)
                {
                    int nPos = sLocation.LastIndexOf('/');
                    if (nPos != -1)
                        sLocation = sLocation.Substring(0, nPos);

                    src = TrlScheme.CreateTrl(sLocation) as ITrlSource;
                }

                // A diff needs either a second revision or a source for the current text, plus a
                // first revision and a repository setting for the trl.
                if (src != null || second != null)
                {
                    if (first != null)
                    {
                        RepositorySetting setting = RepositorySetting.GetSettingForTrl(HistoryTrl, false);
                        if (setting == null)
                            return;

                        // The repository setting chooses between the five-string CompareStrings
                        // overload that takes a language and the four-string one.
                        if (setting.DiffWithLanguage)
                            DiffFormWithLanguage(entry, first, second, src);
                        else
                            DiffFormNoLanguage(entry, first, second, src);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the DiffForm type and its five-string CompareStrings overload through the
        /// action's invoker and does nothing if either is missing. A failed language lookup is
        /// swallowed and leaves the language null.
        /// </summary>
        private void DiffFormWithLanguage(ActionEntry entry, IDatabaseObjectHistory first, IDatabaseObjectHistory second, ITrlSource trlSource)
        {
            Type type = entry.Invoker.GetActionType("Quest.Toad.Diff.DiffForm");
            if (type != null)
            {
                MethodInfo method = type.GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {
                    string sLanguage = null;
                    try
                    {
                        sLanguage = EditorLanguages.LanguageForPath(trl.Connection, null).Key;
                    }
                    catch
                    { }

                    // Each side is titled with the object name and revision; without a second
                    // revision the right side is titled as current and filled from the source's
                    // RecreateSource.
                    string sFirstTitle = TrlScheme.ObjectName(first.Object.Trl) + ": " + first.Revision;
                    string sSecondTitle;
                    if (second != null)
                        sSecondTitle = Global.GetString(typeof(HistoryControl), "{0}: {1}", TrlScheme.ObjectName(second.Object.Trl), second.Revision);
                    else
                        sSecondTitle = Global.GetString(typeof(HistoryControl), "{0}: Current", TrlScheme.ObjectName(trl));

                    entry.Invoker.Invoke(method, new object[] { first.CreateScript, sFirstTitle,
                        second != null ? second.CreateScript : trlSource.RecreateSource, 
                        sSecondTitle, sLanguage });
                }
            }
        }

        /// <summary>
        /// Mirrors DiffFormWithLanguage but looks up and calls the four-string CompareStrings
        /// overload.
        /// </summary>
        private void DiffFormNoLanguage(ActionEntry entry, IDatabaseObjectHistory first, IDatabaseObjectHistory second, ITrlSource trlSource)
        {
            Type type = entry.Invoker.GetActionType("Quest.Toad.Diff.DiffForm");
            if (type != null)
            {
                MethodInfo method = type.GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {
                    string sLanguage = null;
                    try
                    {
                        sLanguage = EditorLanguages.LanguageForPath(trl.Connection, null).Key;
                    }
                    catch
                    { }

                    string sFirstTitle = TrlScheme.ObjectName(first.Object.Trl) + ": " + first.Revision;
                    string sSecondTitle;
                    if (second != null)
                        sSecondTitle = Global.GetString(typeof(HistoryControl), "{0}: {1}", TrlScheme.ObjectName(second.Object.Trl), second.Revision);
                    else
                        sSecondTitle = Global.GetString(typeof(HistoryControl), "{0}: Current", TrlScheme.ObjectName(trl));

                    entry.Invoker.Invoke(method, new object[] { first.CreateScript, sFirstTitle,
                        second != null ? second.CreateScript : trlSource.RecreateSource, 
                        sSecondTitle});
                }
            }
        }

        /// <summary>
        /// Diff is offered only for one or two selected rows, the counts bbiToadDiff_ItemClick
        /// handles.
        /// </summary>
        private void popupMenuDiff_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bbiToadDiff.Enabled = ((treeListHistory.Selection.Count > 0) && (treeListHistory.Selection.Count < 3));
        }

        /// <summary>
        /// Reacts only to a right-click with no modifier keys, in the tree's regular state, over a
        /// cell; focus moves to the clicked row before the popup opens.
        /// </summary>
        private void treeListHistory_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None && treeListHistory.State == TreeListState.Regular)
            {
                Point p = treeListHistory.PointToClient(Control.MousePosition);
                TreeListHitInfo info = treeListHistory.CalcHitInfo(p);
                if (info.HitInfoType == HitInfoType.Cell)
                {
                    savedFocusNode = treeListHistory.FocusedNode;
                    treeListHistory.FocusedNode = info.Node;
                    needToRestoreFocus = true;
                    popupMenuDiff.ShowPopup(Control.MousePosition);
                }
            }
        }

        private void popupMenuDiff_CloseUp(object sender, EventArgs e)
        {
            if (needToRestoreFocus)
                treeListHistory.FocusedNode = savedFocusNode;
        }


        /// <summary>
        /// Reloads the same trl through UpdateTrl, so a pending edit is resolved before the tree is
        /// rebuilt.
        /// </summary>
        private void bbiUpdateHistory_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateTrl(HistoryTrl);
        }

        #endregion
    }
}
