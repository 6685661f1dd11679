// Stand-in for DevExpress: the items of a list box; tells the owner when they change.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ListBoxItemCollection : Collection<object>
    {
        int lockUpdate;

        public event EventHandler CollectionChanged;

        /// <summary>Adds the item; returns its index.</summary>
        public new int Add(object item) { base.Add(item); return Count - 1; }
        public void AddRange(object[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void AddRange(ICollection items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void BeginUpdate() => lockUpdate++;
        public void EndUpdate() { if (--lockUpdate <= 0) { lockUpdate = 0; OnChanged(); } }
        protected void OnChanged() { if (lockUpdate == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
        /// <summary>The item as this collection keeps it (checked and image lists wrap plain values).</summary>
        protected virtual object Wrap(object item) => item;
        protected override void InsertItem(int index, object item) { base.InsertItem(index, Wrap(item)); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, Wrap(item)); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
    }
}
