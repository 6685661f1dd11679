/*
 * Defines the index kinds and the type-parameter flag values. It also defines an index entity that
 * carries its creation options and two column lists, and that derives its kind from the
 * primary-key and unique flags.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing.Design;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLMSSQL
{
    public enum MSSQLIndexType
    {
        Standart,
        Primary,
        Unique,
        Spatial,
        Fulltext
    };

    public enum MSSQLTypeParameter
    {
        IsPrecise = 0x00000100,
        /// <summary>
        /// IsScaled contains the 0x100 bit of IsPrecise, so a bitwise test for IsPrecise also
        /// succeeds on IsScaled.
        /// </summary>
        IsScaled = 0x00000300,
        HasZeroDefault = 0x00000400,
        IsTextOrBlob = 0x00000800
    }
}

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Index of a table or view, with the options it is created with.
    /// </summary>
    public class MSSQLIndex : DatabaseEntity
    {
        /// <summary>
        /// Each index creates both lists once and exposes them only through getters, so callers
        /// fill the existing lists rather than replace them.
        /// </summary>
        private readonly DictionaryList m_indexedColumns = new DictionaryList("IndexedColumns", true);
        private readonly DictionaryList m_includedColumns = new DictionaryList("IncludedColumns", true);

        public bool IsUnique { get; set; }
        public bool IsClustered { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsUniqueKey { get; set; }
        public bool IndexPadding { get; set; }
        public int FillFactor { get; set; }
        public bool IgnoreDuplKeys { get; set; }
        public bool DisallowRowLock { get; set; }
        public bool DisallowPageLock { get; set; }
        public bool StatsNoRecompute { get; set; }
        public string FileGroup { get; set; }
        /// <summary>
        /// WHERE condition of a filtered index
        /// </summary>
        public string Filer { get; set; }

        /// <summary>
        /// Key columns in key order, then included columns
        /// </summary>
        public DictionaryList IndexedColumns
        {
            get { return m_indexedColumns; }
        }

        public DictionaryList IncludedColumns
        {
            get { return m_includedColumns; }
        }

        public MSSQLIndexType Type
        {
            // IsPrimaryKey takes precedence over IsUnique, so an index with both flags reports
            // Primary. IsUniqueKey is not read, and Spatial and Fulltext are never returned here.
            get { return IsPrimaryKey ? MSSQLIndexType.Primary : IsUnique ? MSSQLIndexType.Unique : MSSQLIndexType.Standart; }
        }

        /// <summary>
        /// Every instance reports Index, whatever its flags.
        /// </summary>
        public override Quest.DataCompare.PL.Enumerators.SQLObject ItemType
        {
            get { return Quest.DataCompare.PL.Enumerators.SQLObject.Index; }
        }
    }
}
