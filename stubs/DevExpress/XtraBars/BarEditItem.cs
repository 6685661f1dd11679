// Stand-in for DevExpress: a bar item that hosts an editor made from its repository item.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarEditItem : BarItem
    {
        RepositoryItem edit;
        object editValue;
        int width = 100;
        readonly List<BaseEdit> editors = new List<BaseEdit>();

        public BarEditItem() { }
        public BarEditItem(BarManager manager) { Manager = manager; }
        public BarEditItem(BarManager manager, RepositoryItem edit) : this(manager) { Edit = edit; }

        public RepositoryItem Edit
        {
            get => edit;
            set
            {
                if (edit == value) return;
                if (edit != null) edit.EditValueChanged -= OnEditorValueChanged;
                edit = value;
                if (edit != null) edit.EditValueChanged += OnEditorValueChanged;
                foreach (var l in Links) l.Holder?.ItemLinks.Changed();
            }
        }

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                // A value set from code reaches the hosted editors without the repository item's
                // events: those belong to the user's edits.
                if (edit != null) edit.EventLock++;
                try { foreach (var e in editors.ToArray()) if (!Equals(e.EditValue, value)) e.EditValue = value; }
                finally { if (edit != null) edit.EventLock--; }
                OnEditValueChanged();
            }
        }

        public int Width { get => width; set { width = value; Changed(); } }
        public int EditWidth { get => Width; set => Width = value; }
        public int EditHeight { get; set; }
        /// <summary>
        /// CanOpenEdit and AutoFillWidth are only stored here, so the editor is always hosted live
        /// at its fixed width, unlike DevExpress, where false keeps the editor from opening and
        /// AutoFillWidth stretches it across the bar.
        /// </summary>
        public bool CanOpenEdit { get; set; } = true;
        public bool AutoFillWidth { get; set; }

        public event EventHandler EditValueChanged;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;

        protected virtual void OnEditValueChanged() => EditValueChanged?.Invoke(this, EventArgs.Empty);

        void OnEditorValueChanged(object sender, EventArgs e)
        {
            if (sender is BaseEdit be && editors.Contains(be)) EditValue = be.EditValue;
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, int depth)
        {
            if (edit == null) return base.CreateView(link, inMenu, depth);
            var editor = edit.CreateEditor();
            edit.EventLock++;
            try { editor.EditValue = editValue; } finally { edit.EventLock--; }
            editors.Add(editor);
            editor.Disposed += (s, e) => editors.Remove(editor);
            editor.Tag = edit;
            editor.GotFocus += (s, e) =>
            {
                if (Manager != null) Manager.ActiveEditor = editor;
                ShownEditor?.Invoke(this, EventArgs.Empty);
            };
            editor.LostFocus += (s, e) =>
            {
                if (Manager != null && Manager.ActiveEditor == editor) Manager.ActiveEditor = null;
                HiddenEditor?.Invoke(this, EventArgs.Empty);
            };
            return new EditHost(editor) { AutoSize = false };
        }

        /// <summary>
        /// Hosts the editor on a bar. Finalized undisposed, it leaves the editor alone: Mono's host
        /// disposes its control even then, on the finalizer thread, where the display is gone.
        /// </summary>
        sealed class EditHost : ToolStripControlHost
        {
            public EditHost(Control editor) : base(editor) { }
            protected override void Dispose(bool disposing) { if (disposing) base.Dispose(true); }
        }

        internal override void UpdateView(ToolStripItem view, BarItemLink link, bool inMenu)
        {
            if (!(view is ToolStripControlHost host)) { base.UpdateView(view, link, inMenu); return; }
            host.Enabled = Enabled;
            host.Available = link.IsShown;
            host.ToolTipText = string.IsNullOrEmpty(Hint) ? null : Hint;
            host.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            host.Width = link.Width > 0 ? link.Width : width;
            if (EditHeight > 0) host.Height = EditHeight;
        }
    }
}
