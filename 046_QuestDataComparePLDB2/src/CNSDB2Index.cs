/*
 * Holds the DB2-specific details of an index: its index type, whether it is unnamed, a sorted list
 * of indexed columns and a plain column list. The sorted list is created only in OnCreated, while
 * the column list starts empty and can be replaced through Columns.
 */
using System;
using System.Collections;
using Quest.DataCompare.PL;
using Enumerators = Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLDB2
{
    public class CNSDB2Index : DatabaseEntity
    {

        #region member data
        /// <summary>
        /// Stays null until OnCreated runs, so IndexedColumns returns null for an index that has
        /// not been through OnCreated.
        /// </summary>
        private SortedList m_listIndexedColumns;
        #endregion



        private DB2IndexType m_Type;
        public DB2IndexType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        private bool m_Unnamed;
        public bool Unnamed
        {
            get { return m_Unnamed; }
            set { m_Unnamed = value; }
        }


        #region IComparableObject members implementation
        public override Enumerators.SQLObject ItemType
        {
            get
            {
                return Enumerators.SQLObject.Index;
            }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            m_listIndexedColumns = new SortedList();
        }
        #endregion

        #region properties

        public SortedList IndexedColumns
        {
            get
            {
                return m_listIndexedColumns;
            }
        }

        public ArrayList Columns
        {
            get
            {
                return m_alColumns;
            }
            set
            {
                m_alColumns = value;
            }
        }
        ArrayList m_alColumns = new ArrayList();
        #endregion
    }
}
