namespace Quest.Toad.QueryBuilder
{
    /// <summary>
    /// This enumeration control the order that the columns will be listed on the generated SELECT.
    /// </summary>
    public enum ColumnSortOrderEnum
    {
        /// <summary>
        /// The order shown in the Columns Page
        /// </summary>
        Original,

        /// <summary>
        /// Ascending order
        /// </summary>
        Ascending,
        
        /// <summary>
        /// Descending order
        /// </summary>
        Descending
    }
}
