using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Key constraint whose item type is set through SetType; a foreign key also names the table
    /// and columns it references.
    /// </summary>
    public class MSSQLConstraint : DatabaseEntity
    {
        private SQLObject m_type = SQLObject.Constraints;
        private readonly List<DatabaseEntity> m_columns = new List<DatabaseEntity>();
        private readonly List<string> m_refColumns = new List<string>();
        private readonly NameWithSchema m_refTable = new NameWithSchema();

        public void SetType(SQLObject type)
        {
            m_type = type;
        }

        public override SQLObject ItemType
        {
            get { return m_type; }
        }

        public bool IsEnabled { get; set; }

        public List<DatabaseEntity> Columns
        {
            get { return m_columns; }
        }

        public NameWithSchema RefTable
        {
            get { return m_refTable; }
        }

        public List<string> RefColumns
        {
            get { return m_refColumns; }
        }
    }
}
