// Stand-in for DevExpress: the settings of a combo box: its items and how they are found.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox()
        {
            Items = CreateItemCollection();
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        protected virtual ComboBoxItemCollection CreateItemCollection() => new ComboBoxItemCollection();

        public ComboBoxItemCollection Items { get; }
        public bool Sorted { get; set; }
        public bool CaseSensitiveSearch { get; set; }
        public bool AutoComplete { get; set; } = true;
        public int DropDownRows { get; set; } = 7;
        public int DropDownItemHeight { get; set; }
        public bool HotTrackItems { get; set; } = true;

        public event EventHandler SelectedIndexChanged { add => Add(nameof(SelectedIndexChanged), value); remove => Remove(nameof(SelectedIndexChanged), value); }
        public event EventHandler SelectedValueChanged { add => Add(nameof(SelectedValueChanged), value); remove => Remove(nameof(SelectedValueChanged), value); }
        public event ListBoxDrawItemEventHandler DrawItem { add => Add(nameof(DrawItem), value); remove => Remove(nameof(DrawItem), value); }
    }
}
