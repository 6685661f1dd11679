/*
 * Event data for one added row: index, ComparisonStatus, source and target values. Values are set
 * by the internal constructor.
 */
using System;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    public class RowAddedEventArgs : EventArgs
    {
        internal RowAddedEventArgs(int rowIndex, ComparisonStatus status, object[] sourceValues, object[] targetValues)
        {
            Status = status;
            // The arrays are stored as passed, not copied.
            SourceValues = sourceValues;
            TargetValues = targetValues;
            RowIndex = rowIndex;
        }

        public ComparisonStatus Status { get; private set; }
        public object[] SourceValues { get; private set; }
        public object[] TargetValues { get; private set; }
        public int RowIndex { get; private set; }
    }
}
