// Stand-in for DevExpress: list box items and their collections (plain, checked, with an image).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ListBoxItem
    {
        public ListBoxItem() { }
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public object Tag { get; set; }
        public override string ToString() => Value?.ToString() ?? "";
    }

    public class ListBoxItemCollection : Collection<object>
    {
        int lockUpdate;

        public event EventHandler CollectionChanged;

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

    public class CheckedListBoxItem : ListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) : base(value) { }
        public CheckedListBoxItem(object value, bool isChecked) : base(value) { CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : base(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, description) { CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled) : this(value, description, checkState) { Enabled = enabled; }
        public CheckedListBoxItem(object value, CheckState checkState) : base(value) { CheckState = checkState; }

        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? base.ToString();
    }

    public class CheckedListBoxItemCollection : ListBoxItemCollection
    {
        public new CheckedListBoxItem this[int index] { get => (CheckedListBoxItem)base[index]; set => base[index] = value; }

        public void Add(object value, bool isChecked) => Add(new CheckedListBoxItem(value, isChecked));
        public void Add(object value, string description) => Add(new CheckedListBoxItem(value, description));
        public void Add(object value, CheckState state, bool enabled) => Add(new CheckedListBoxItem(value, null, state, enabled));
        public void AddRange(CheckedListBoxItem[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        protected override object Wrap(object item) => item as CheckedListBoxItem ?? new CheckedListBoxItem(item);
        internal void Changed() => OnChanged();
    }

    public class ImageListBoxItem : ListBoxItem
    {
        public ImageListBoxItem() { }
        public ImageListBoxItem(object value) : base(value) { }
        public ImageListBoxItem(object value, int imageIndex) : base(value) { ImageIndex = imageIndex; }
        public ImageListBoxItem(object value, string description, int imageIndex) : this(value, imageIndex) { Description = description; }

        public int ImageIndex { get; set; } = -1;
        public string Description { get; set; }
        public override string ToString() => Description ?? base.ToString();
    }

    public class ImageListBoxItemCollection : ListBoxItemCollection
    {
        public new ImageListBoxItem this[int index] { get => (ImageListBoxItem)base[index]; set => base[index] = value; }

        public void Add(object value, int imageIndex) => Add(new ImageListBoxItem(value, imageIndex));
        public void AddRange(ImageListBoxItem[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        protected override object Wrap(object item) => item as ImageListBoxItem ?? new ImageListBoxItem(item);
    }
}
