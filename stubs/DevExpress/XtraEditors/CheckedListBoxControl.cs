// Stand-in for DevExpress: a list box of check boxes over a WinForms CheckedListBox; its items keep their
// check state and ItemCheck reports each change.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : BaseListBoxControl
    {
        bool syncing;

        public CheckedListBoxControl() : base(new CheckedListBox())
        {
            Box.ItemCheck += OnBoxItemCheck;
        }

        CheckedListBox Box => (CheckedListBox)List;

        protected override ListBoxItemCollection CreateItems() => new CheckedListBoxItemCollection();
        public new CheckedListBoxItemCollection Items => (CheckedListBoxItemCollection)base.Items;
        public bool CheckOnClick { get => Box.CheckOnClick; set => Box.CheckOnClick = value; }

        public event Controls.ItemCheckEventHandler ItemCheck;
        public event ItemCheckingEventHandler ItemChecking;

        protected override void FillList()
        {
            base.FillList();
            if (DataSource != null) return;
            syncing = true;
            for (int i = 0; i < Box.Items.Count && i < Items.Count; i++) Box.SetItemCheckState(i, Items[i].CheckState);
            syncing = false;
        }

        void OnBoxItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (syncing) return;
            var item = DataSource == null && e.Index < Items.Count ? Items[e.Index] : null;
            if (item != null && !item.Enabled) { e.NewValue = e.CurrentValue; return; }
            var checking = new ItemCheckingEventArgs(e.Index, e.NewValue, e.CurrentValue);
            ItemChecking?.Invoke(this, checking);
            if (checking.Cancel) { e.NewValue = e.CurrentValue; return; }
            e.NewValue = checking.NewValue;
            if (item != null) item.CheckState = e.NewValue;
            // With a data source, GetItemCheckState reads the inner box, and WinForms changes the
            // box's state only after this handler returns, so an ItemCheck handler still sees the
            // old state; DevExpress raises ItemCheck after the change.
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, checking.NewValue));
        }

        public CheckState GetItemCheckState(int index) => DataSource == null && index < Items.Count ? Items[index].CheckState : Box.GetItemCheckState(index);
        public bool GetItemChecked(int index) => GetItemCheckState(index) == CheckState.Checked;
        public void SetItemChecked(int index, bool value) => SetItemCheckState(index, value ? CheckState.Checked : CheckState.Unchecked);
        public void SetItemCheckState(int index, CheckState state)
        {
            if (DataSource == null && index < Items.Count) Items[index].CheckState = state;
            if (index < Box.Items.Count) Box.SetItemCheckState(index, state);
        }
        public int CheckedItemsCount => CheckedIndices.Count;
        public void InvertCheckState() { for (int i = 0; i < ItemCount; i++) SetItemChecked(i, !GetItemChecked(i)); }
        public void CheckAll() { for (int i = 0; i < ItemCount; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < ItemCount; i++) SetItemChecked(i, false); }

        public List<object> CheckedItems
        {
            get
            {
                var l = new List<object>();
                for (int i = 0; i < ItemCount; i++) if (GetItemChecked(i)) l.Add(GetItem(i));
                return l;
            }
        }

        public List<int> CheckedIndices
        {
            get
            {
                var l = new List<int>();
                for (int i = 0; i < ItemCount; i++) if (GetItemChecked(i)) l.Add(i);
                return l;
            }
        }
    }
}
