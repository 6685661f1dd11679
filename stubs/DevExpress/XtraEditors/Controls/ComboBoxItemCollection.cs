// Stand-in for DevExpress: the items of a combo box; tells the owner when they change.
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : Collection<object>
    {
        int lockUpdate;

        public event EventHandler CollectionChanged;

        public new int Add(object item) { base.Add(item); return Count - 1; }
        public void AddRange(object[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void AddRange(ICollection items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void BeginUpdate() => lockUpdate++;
        public void EndUpdate() { if (--lockUpdate <= 0) { lockUpdate = 0; OnChanged(); } }
        public void Assign(ComboBoxItemCollection source) { BeginUpdate(); Clear(); foreach (var i in source) Add(i); EndUpdate(); }

        void OnChanged() { if (lockUpdate == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
    }
}
