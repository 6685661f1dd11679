namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// The catalog queries (OracleSQLQueries) and the DataSet tables they fill; also the reading steps.
    /// </summary>
    public enum OracleDataTables
    {
        Tables,
        Views,
        Columns,
        IndexColumns,
        Indexes,
        Triggers,
        Constraints,
        ConstrColumns
    }
}
