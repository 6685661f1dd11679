// Stand-in for DevExpress: the items of a checked list box.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection : ListBoxItemCollection
    {
        public new CheckedListBoxItem this[int index] { get => (CheckedListBoxItem)base[index]; set => base[index] = value; }

        /// <summary>The item whose value equals the given one, or null.</summary>
        public CheckedListBoxItem this[object value] { get { foreach (CheckedListBoxItem i in this) if (Equals(i.Value, value)) return i; return null; } }

        public void Add(object value, string description, CheckState state, bool enabled) => Add(new CheckedListBoxItem(value, description, state, enabled));
        public void Add(object value, bool isChecked) => Add(new CheckedListBoxItem(value, isChecked));
        public void Add(object value, string description) => Add(new CheckedListBoxItem(value, description));
        public void Add(object value, CheckState state, bool enabled) => Add(new CheckedListBoxItem(value, null, state, enabled));
        public void AddRange(CheckedListBoxItem[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        protected override object Wrap(object item) => item as CheckedListBoxItem ?? new CheckedListBoxItem(item);
        internal void Changed() => OnChanged();
    }
}
