/*
 * Holds one ASE index of a table: uniqueness, constraint and clustering flags, page-storage
 * settings and a sorted list of indexed columns. OnCreated must run before IndexedColumns is used.
 * It creates the list and sets the storage sentinels that SybaseAseTable reads when it scripts
 * primary key and unique constraints.
 */
using System;
using System.Collections;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseIndex : DatabaseEntity
    {
        private SortedList m_listIndexedColumns;

        public SortedList IndexedColumns
        {
            get { return m_listIndexedColumns; }
        }

        public bool IsUnique
        {
            get;
            set;
        }

        public bool OnUniqueConstraint
        {
            get;
            set;
        }

        public bool OnPrimaryKey
        {
            get;
            set;                           
        }

        public bool IsClustered
        {
            get;
            set;                          
        }

        public short MaxRowsPerPage
        {
            get;
            set;
        }

        public short FillFactor
        {
            get;
            set;
        }

        public short ReservePageGap
        {
            get;
            set;
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }

        public override string FullName
        {
            get { return this.Parent.FullName + "." + Name; }
        }

        /// <summary>
        /// FillFactor 0 makes the constraint script emit MAX_ROWS_PER_PAGE instead. ReservePageGap
        /// -1 marks the gap as absent, so no RESERVEPAGEGAP clause is written.
        /// </summary>
        public override void OnCreated()
        {
            m_listIndexedColumns = new SortedList();
            this.FillFactor = 0;
            this.ReservePageGap = -1;
        }
    }
}
