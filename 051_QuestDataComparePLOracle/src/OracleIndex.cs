/*
 * One Oracle index: its uniqueness, function-based flag, index type and columns, always reporting
 * the Index item type.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    public class OracleIndex : DatabaseEntity
    {
        /// <summary>
        /// Created once; callers add the indexed columns through Columns.
        /// </summary>
        private readonly List<OracleColumn> m_columns = new List<OracleColumn>();

        public bool IsUnique { get; set; }
        public bool IsFunctionBased { get; set; }
        public IndexType Type { get; set; }

        public List<OracleColumn> Columns
        {
            get { return m_columns; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }
    }
}
