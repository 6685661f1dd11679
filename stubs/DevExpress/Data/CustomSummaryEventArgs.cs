// Stand-in for DevExpress: the steps of a custom summary a grid view asks its handler to compute.
using System;

namespace DevExpress.Data
{
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(int rowHandle, object fieldValue, object item, CustomSummaryProcess process, bool isTotalSummary, int groupRowHandle)
        { RowHandle = rowHandle; FieldValue = fieldValue; Item = item; SummaryProcess = process; IsTotalSummary = isTotalSummary; GroupRowHandle = groupRowHandle; }

        public int RowHandle { get; }
        public object FieldValue { get; }
        public object Item { get; }
        public CustomSummaryProcess SummaryProcess { get; }
        public bool IsTotalSummary { get; }
        public bool IsGroupSummary => !IsTotalSummary;
        public int GroupRowHandle { get; }
        public object TotalValue { get; set; }
        public bool TotalValueReady { get; set; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
