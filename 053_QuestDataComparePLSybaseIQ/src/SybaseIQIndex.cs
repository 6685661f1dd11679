/*
 * Holds one index's columns and its unique, unique-constraint and primary-key flags. SybaseIQTable
 * reads OnPrimaryKey and IndexedColumns to script primary keys.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using System.Collections;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQIndex : DatabaseEntity
    {
        private SortedList m_listIndexedColumns;

        #region Properties

        public SortedList IndexedColumns
        {
            get { return m_listIndexedColumns; }
        }
               
        public bool IsUnique { get; set; }

        public bool OnUniqueConstraint { get; set; }

        public bool OnPrimaryKey { get; set; }

        #endregion Properties

        #region Overrides

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }

        public override string FullName
        {
            get
            {
                // The plain index name is used, with no owner or table prefix.
                return Name;
            }
        }

        public override void OnCreated()
        {
            // IndexedColumns is null until this runs, and its values are then enumerated in key
            // order.
            m_listIndexedColumns = new SortedList();
        }
        #endregion
    }
}
