// Stand-in for DevExpress: a text editor whose drop-down lists its items; choosing one makes it the
// edit value (SelectedIndex, SelectedItem, SelectedIndexChanged).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : PopupBaseEdit
    {
        int lastIndex = -1;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged { add => Properties.SelectedIndexChanged += value; remove => Properties.SelectedIndexChanged -= value; }
        public event EventHandler SelectedValueChanged { add => Properties.SelectedValueChanged += value; remove => Properties.SelectedValueChanged -= value; }

        /// <summary>The items in the order the list shows them.</summary>
        protected IList ListItems
        {
            get
            {
                if (!Properties.Sorted) return Properties.Items;
                var a = new ArrayList(Properties.Items);
                // By the text each item shows (items such as ImageComboBoxItem compare by nothing else).
                a.Sort(System.Collections.Generic.Comparer<object>.Create((x, y) => CaseInsensitiveComparer.DefaultInvariant.Compare(x?.ToString(), y?.ToString())));
                return a;
            }
        }

        public int SelectedIndex
        {
            get => IndexOfValue(EditValue);
            set => EditValue = value >= 0 && value < ListItems.Count ? ItemToValue(ListItems[value]) : null;
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? ListItems[i] : null; }
            set => EditValue = ItemToValue(value);
        }

        /// <summary>The edit value an item stands for.</summary>
        protected virtual object ItemToValue(object item) => item;

        protected virtual int IndexOfValue(object value)
        {
            var items = ListItems;
            if (value == null) return -1;
            int i = items.IndexOf(value);
            if (i >= 0) return i;
            var text = value.ToString();
            for (i = 0; i < items.Count; i++)
                if (string.Equals(items[i]?.ToString(), text, Properties.CaseSensitiveSearch ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int i = SelectedIndex;
            if (i == lastIndex) return;
            lastIndex = i;
            Properties.Raise(nameof(SelectedIndexChanged), this, EventArgs.Empty);
            Properties.Raise(nameof(SelectedValueChanged), this, EventArgs.Empty);
        }

        protected override Control CreatePopupControl()
        {
            var list = new Popup.PopupListBox();
            list.Click += (s, e) => { if (list.SelectedIndex >= 0) ClosePopup(); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ClosePopup(); else if (e.KeyCode == Keys.Escape) CancelPopup(); };
            return list;
        }

        protected override void OnPopupShowing(Control popup)
        {
            var list = (ListBox)popup;
            list.Font = Properties.AppearanceDropDown.Options.UseFont ? Properties.AppearanceDropDown.Font : Font;
            // libgdiplus draws text lower than the height it measures (mono/libgdiplus#736): rows of that height cut off '_'.
            list.ItemHeight = list.Font.Height + 2;
            // Sized before it is filled: Mono's list keeps the first row that selecting scrolled to in its old height.
            list.Height = Math.Max(1, Math.Min(ListItems.Count, Properties.DropDownRows)) * list.ItemHeight + 4;
            list.Items.Clear();
            foreach (var i in ListItems) list.Items.Add(i ?? "");
            list.SelectedIndex = SelectedIndex;
        }

        protected override object GetPopupValue(Control popup)
        {
            var list = (ListBox)popup;
            return list.SelectedIndex >= 0 ? ItemToValue(ListItems[list.SelectedIndex]) : EditValue;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!IsPopupOpen && !e.Alt && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && !Properties.ReadOnly && ListItems.Count > 0)
            {
                int i = SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                if (i >= 0 && i < ListItems.Count) SetEditValueFromUser(ItemToValue(ListItems[i]), true);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override object ParseText(string text)
        {
            int i = IndexOfValue(text);
            return i >= 0 ? ItemToValue(ListItems[i]) : base.ParseText(text);
        }
    }
}
