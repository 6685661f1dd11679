/*
 * Holds one Oracle constraint's state: its kind, its columns, and its enabled, deferrable,
 * deferred, check-condition and delete-rule settings.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Primary key, unique, foreign key or check constraint, by its item type.
    /// </summary>
    public class OracleConstraint : DatabaseEntity
    {
        /// <summary>
        /// Stays Constraints until SetItemType is called; OracleTable scripts a constraint as a
        /// foreign key only when it is set to TREEITEM_ORACLECONSTRAINT_RI.
        /// </summary>
        private SQLObject m_itemType = SQLObject.Constraints;
        /// <summary>
        /// Created once and never replaced; callers fill it through Columns.
        /// </summary>
        private readonly List<OracleColumn> m_columns = new List<OracleColumn>();

        public void SetItemType(SQLObject itemType)
        {
            m_itemType = itemType;
        }

        public override SQLObject ItemType
        {
            get { return m_itemType; }
        }

        public List<OracleColumn> Columns
        {
            get { return m_columns; }
        }

        public bool IsEnabled { get; set; }
        public bool IsDeferrable { get; set; }
        public bool IsDeferred { get; set; }
        public string SearchCondition { get; set; }
        public RefDeleteRule OnDeleteRef { get; set; }
    }
}
