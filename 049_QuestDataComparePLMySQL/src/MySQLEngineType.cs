namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// The storage engines of MySQL tables.
    /// </summary>
    public enum MySQLEngineType
    {
        MyISAM,
        InnoDB,
        MEMORY,
        MERGE,
        ARCHIVE,
        BDB,
        CSV,
        EXAMPLE,
        FEDERATED,
        ISAM,
        NDBCLUSTER
    }
}
