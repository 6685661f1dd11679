// Stand-in for DevExpress: a vertical grid: keeps its rows, the focused row and its options.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public class VGridControl : Control, ISupportInitialize
    {
        BaseRow focusedRow;
        int updateCount;

        public VGridRows Rows { get; } = new VGridRows();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public LayoutViewStyle LayoutStyle { get; set; } = LayoutViewStyle.BandsView;
        public int RecordWidth { get; set; } = 100;
        public int RowHeaderWidth { get; set; } = 100;
        public bool IsUpdating => updateCount > 0;

        public BaseRow FocusedRow
        {
            get => focusedRow;
            set { if (focusedRow == value) return; focusedRow = value; OnFocusedRowChanged(); }
        }

        public event RowChangedEventHandler RowChanged;
        public event EventHandler FocusedRowChanged;
        /// <summary>
        /// This stub never raises InvalidValueException, unlike DevExpress, which raises it when an
        /// entered value fails validation.
        /// </summary>
        public event InvalidValueExceptionEventHandler InvalidValueException;

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) Invalidate(); }

        /// <summary>Raises RowChanged (Add) for each row, so handlers can set up the rows' editors.</summary>
        public virtual void RefreshVisibleRowsList()
        {
            foreach (var r in AllRows(Rows)) OnRowChanged(r, RowChangeTypeEnum.Add);
            Invalidate();
        }

        internal static System.Collections.Generic.IEnumerable<BaseRow> AllRows(VGridRows rows)
        {
            foreach (var r in rows)
            {
                yield return r;
                foreach (var c in AllRows(r.ChildRows)) yield return c;
            }
        }

        protected void OnRowChanged(BaseRow row, RowChangeTypeEnum change) => RowChanged?.Invoke(this, new RowChangedEventArgs(row, change));
        protected virtual void OnFocusedRowChanged() => FocusedRowChanged?.Invoke(this, EventArgs.Empty);
    }
}
