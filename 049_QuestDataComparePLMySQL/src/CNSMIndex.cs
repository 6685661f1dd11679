/*
 * Holds one MySQL index: its index type and its columns keyed by position, so iterating
 * IndexedColumns always gives column order; the list instance is readonly and never replaced.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// MySQL index; its columns are kept in SEQ_IN_INDEX order.
    /// </summary>
    public class CNSMIndex : DatabaseEntity
    {
        private readonly SortedList<int, CNSMColumn> m_indexedColumns = new SortedList<int, CNSMColumn>();

        public MySQLIndexType Type { get; set; }

        public SortedList<int, CNSMColumn> IndexedColumns
        {
            get { return m_indexedColumns; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }
    }
}
