namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// The kinds of MySQL indexes (Standart: a plain KEY).
    /// </summary>
    public enum MySQLIndexType
    {
        Standart,
        Primary,
        Unique,
        Fulltext,
        Spatial
    }
}
