// Stand-in for DevExpress: the buttons of a button editor; tells the owner when they change.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;

        /// <summary>
        /// Asked at the first AddRange: the buttons to put in place of those the editor starts
        /// with, or null to add the given ones beside them.
        /// </summary>
        internal Func<EditorButton[], EditorButton[]> Replacing;

        public void AddRange(EditorButton[] buttons)
        {
            var replacing = Replacing?.Invoke(buttons);
            Replacing = null;
            if (replacing != null) { Clear(); buttons = replacing; }
            foreach (var b in buttons) Add(b);
        }
        public int VisibleCount { get { int n = 0; foreach (var b in this) if (b.Visible) n++; return n; } }
        public void Assign(EditorButtonCollection source) { Clear(); foreach (var b in source) Add(b); }

        internal void OnChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);

        protected override void InsertItem(int index, EditorButton item) { item.Collection = this; base.InsertItem(index, item); OnChanged(); }
        protected override void SetItem(int index, EditorButton item) { item.Collection = this; base.SetItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { this[index].Collection = null; base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { foreach (var b in this) b.Collection = null; base.ClearItems(); OnChanged(); }
    }
}
