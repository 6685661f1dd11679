/*
 * Presents one comparison result row: its status, the source and target cells, and a duplicate
 * flag. The sync check state is kept by a ComparisonKeeper and looked up by row index and status.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    public class Row
    {
        private readonly ComparisonKeeper m_tk;
        private readonly int m_rowIndex;

        internal Row(ComparisonStatus status, Cell[] sourceValues, Cell[] targetValues, bool isDuplicated, ComparisonKeeper tk, int rowIndex)
        {
            Status = status;
            SourceValues = sourceValues;
            TargetValues = targetValues;
            IsDuplicated = isDuplicated;
            m_tk = tk;
            m_rowIndex = rowIndex;
        }

        public bool Synchronize
        {
            // Nothing is stored in the Row itself. Both get and set go through the keeper using
            // this row's index and status.
            get { return m_tk.IsRowCheckedForSync(m_rowIndex, this.Status); }
            set { m_tk.CheckRowForSync(value, m_rowIndex, this.Status); }
        }

        public ComparisonStatus Status { get; private set; }

        public Cell[] SourceValues { get; private set; }

        public Cell[] TargetValues { get; private set; }

        public bool IsDuplicated { get; private set; }
    }
}
