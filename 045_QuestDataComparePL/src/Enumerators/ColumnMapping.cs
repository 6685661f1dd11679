namespace Quest.DataCompare.PL.Enumerators
{
    /// <summary>
    /// Enumeration of possible columns compatibility values.
    /// </summary>
    public enum ColumnMapping : byte
    {
        /// <summary>
        /// Columns have same data types.
        /// </summary>
        Compatible = 0,
        /// <summary>
        /// Columns have different types that can be converted to each other.
        /// </summary>
        Convertable = 1,
        /// <summary>
        /// Columns have different types that can't be converted to each other.
        /// </summary>
        Uncompatible = 2,
        /// <summary>
        /// Columns are string types but have different lengths. Needs to truncate data. Current database part does not required this value.
        /// </summary>
        StringTypesDifferLength = 3
    }
}
