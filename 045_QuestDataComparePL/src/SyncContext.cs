/*
 * Holds the current row's cells; each SyncField keeps an index and reads its cell from the array
 * last given to SetRowData.
 */
namespace Quest.DataCompare.PL
{
    public class SyncContext
    {
        public class SyncField
        {
            private SyncContext m_context;
            private int m_fieldIndex;
            public ObjectColumn TargetColumn;

            public SyncField(SyncContext context, int fieldIndex)
            {
                m_context = context;
                m_fieldIndex = fieldIndex;
            }

            public Cell Value
            {
                // The value is read at call time, so SetRowData must be called first; before that
                // m_values is null.
                get { return m_context.m_values[m_fieldIndex]; }
            }
        }

        private Cell[] m_values;

        public SyncField[] Keys;
        public SyncField[] Fields;

        public void SetRowData(Cell[] values)
        {
            m_values = values;
        }
    }
}
