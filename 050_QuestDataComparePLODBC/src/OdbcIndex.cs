/*
 * Describes a table index as a database entity whose item type is always Index, keeping its member
 * columns in one list and its kind as a raw byte.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// Index or key of a table; IndexType takes OdbcAPI.ExtraStatisticsIndexType values.
    /// </summary>
    public class OdbcIndex : DatabaseEntity
    {
        /// <summary>
        /// The list is created once and never replaced, so callers fill it by adding to what
        /// Columns returns.
        /// </summary>
        private readonly List<DatabaseEntity> m_columns = new List<DatabaseEntity>();

        public byte IndexType { get; set; }

        public List<DatabaseEntity> Columns
        {
            get { return m_columns; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }
    }
}
