/*
 * Routes the Edit menu's commands to whichever TextEdit is the active control. UpdateStatus
 * decides which commands apply from the editor's read-only flag, its selection, its undo state and
 * the clipboard, then raises the status change. Each Do method acts only when an editor is active.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Toad.Gui.EditProxies
{
    /// <summary>
    /// The Edit menu's commands on a text box: cut, copy, paste, delete, undo and select all.
    /// </summary>
    public class TextEditProxy : EditControlProxy
    {
        public override Type ProxyType
        {
            get { return typeof(TextEdit); }
        }

        /// <summary>The text box the commands go to; null when there is none.</summary>
        protected virtual TextEdit ActiveTextEdit
        {
            // The as-cast yields null for any other kind of active control, so every command below
            // then does nothing.
            get { return ActiveControl as TextEdit; }
        }

        public override void UpdateStatus()
        {
            TextEdit edit = ActiveTextEdit;
            // Cut, delete, paste and undo change the text, so they need an editor that is not
            // read-only. Copy needs only a selection.
            bool editable = edit != null && !edit.Properties.ReadOnly;
            bool selected = edit != null && edit.SelectionLength > 0;
            CanCut = editable && selected;
            CanCopy = selected;
            CanDelete = editable && selected;
            CanPaste = editable && Clipboard.ContainsText();
            // edit.CanUndo is read only when editable is true. That already rules out a null
            // editor, because && short-circuits.
            CanUndo = editable && edit.CanUndo;
            CanSelectAll = edit != null && !string.IsNullOrEmpty(edit.Text);
            OnStatusChanged();
        }

        public override void DoCut()
        {
            if (ActiveTextEdit != null)
                ActiveTextEdit.Cut();
        }

        public override void DoCopy()
        {
            if (ActiveTextEdit != null)
                ActiveTextEdit.Copy();
        }

        public override void DoPaste()
        {
            if (ActiveTextEdit != null)
                ActiveTextEdit.Paste();
        }

        public override void DoDelete()
        {
            // Replacing the selection with an empty string removes it without touching the
            // clipboard, unlike Cut.
            if (ActiveTextEdit != null)
                ActiveTextEdit.SelectedText = string.Empty;
        }

        public override void DoUndo()
        {
            if (ActiveTextEdit != null)
                ActiveTextEdit.Undo();
        }

        public override void DoSelectAll()
        {
            if (ActiveTextEdit != null)
                ActiveTextEdit.SelectAll();
        }
    }
}
