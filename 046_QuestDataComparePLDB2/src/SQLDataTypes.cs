namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Type ids the model gives columns whose catalog type id it does not keep.
    /// </summary>
    public static class SQLDataTypes
    {
        /// <summary>
        /// Structured, row and other composite types (METATYPE other than S and T); above every
        /// built-in type id.
        /// </summary>
        public const byte ROW_TYPE = 255;
    }
}
