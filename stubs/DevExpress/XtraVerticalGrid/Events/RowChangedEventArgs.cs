// Stand-in for DevExpress: a row of a vertical grid was added or changed.
using System;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Events
{
    public delegate void RowChangedEventHandler(object sender, RowChangedEventArgs e);

    public enum RowChangeTypeEnum { Add, Delete, Caption, FieldName, RowEdit, Value, Expanded, Visible }

    public class RowChangedEventArgs : EventArgs
    {
        public RowChangedEventArgs(BaseRow row, RowChangeTypeEnum changeType) { Row = row; ChangeType = changeType; }

        public BaseRow Row { get; }
        public RowChangeTypeEnum ChangeType { get; }
    }
}
