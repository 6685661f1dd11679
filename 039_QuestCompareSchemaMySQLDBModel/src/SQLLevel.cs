namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Tree levels of permission nodes: a privilege granted on a column sits under the column
    /// (server 0, database 1, table 2, column 3).
    /// </summary>
    public enum SQLLevel
    {
        slLevelColumn = 4
    }
}
