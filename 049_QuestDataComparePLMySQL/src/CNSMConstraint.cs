using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// Key constraint whose item type is set through SetType, so one class covers every kind.
    /// </summary>
    public class CNSMConstraint : DatabaseEntity
    {
        private SQLObject m_type = SQLObject.Constraints;
        private readonly List<CNSMColumn> m_indexedColumns = new List<CNSMColumn>();

        public void SetType(SQLObject type)
        {
            m_type = type;
        }

        public override SQLObject ItemType
        {
            get { return m_type; }
        }

        public List<CNSMColumn> IndexedColumns
        {
            get { return m_indexedColumns; }
        }

        /// <summary>
        /// The constraint's line of SHOW CREATE TABLE
        /// </summary>
        public string ConstraintText { get; set; }
    }
}
