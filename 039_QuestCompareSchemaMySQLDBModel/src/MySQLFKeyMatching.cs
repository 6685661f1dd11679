namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// The MATCH clause of a foreign key.
    /// </summary>
    public enum MySQLFKeyMatching
    {
        FULL,
        PARTIAL,
        SIMPLE
    }
}
