/*
 * Describes one ASE foreign key by names only: the database, owner and table on each side plus
 * each side's column names, always with the KeyForeign item type.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    /// <summary>
    /// Foreign key: the referencing table and columns, and those it references.
    /// </summary>
    public class SybaseAseForeignKey : DatabaseEntity
    {
        /// <summary>
        /// Both column lists are created once and never replaced; callers fill them through the
        /// properties.
        /// </summary>
        private readonly List<string> m_referencingColumns = new List<string>();
        private readonly List<string> m_referencedColumns = new List<string>();

        public string ReferencingDatabaseName { get; set; }
        public string ReferencingOwner { get; set; }
        public string ReferencingTableName { get; set; }
        /// <summary>
        /// Each side carries its own database name, so the referenced table can lie in another
        /// database.
        /// </summary>
        public string ReferencedDatabaseName { get; set; }
        public string ReferencedOwner { get; set; }
        public string ReferencedTableName { get; set; }

        public List<string> ReferencingColumns
        {
            get { return m_referencingColumns; }
        }

        public List<string> ReferencedColumns
        {
            get { return m_referencedColumns; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.KeyForeign; }
        }
    }
}
