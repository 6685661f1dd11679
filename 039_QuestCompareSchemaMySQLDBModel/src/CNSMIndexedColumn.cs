using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// A column in an index key: the column, the prefix length it is indexed on (-1: the whole
    /// column) and the sort direction.
    /// </summary>
    public class CNSMIndexedColumn : CNSMNode
    {
        private int m_nColumnIdx = -1;
        private int m_nSubPart = -1;
        private bool m_bDescended;

        public CNSMColumn Column
        {
            get { return (CNSMColumn)GetNode(m_nColumnIdx); }
            set { m_nColumnIdx = SetNode(value); }
        }

        public int SubPart { get { return m_nSubPart; } set { m_nSubPart = value; } }

        public bool Descended { get { return m_bDescended; } set { m_bDescended = value; } }
    }
}
