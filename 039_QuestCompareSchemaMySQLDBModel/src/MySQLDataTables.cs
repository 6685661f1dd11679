namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// The tables of a database's catalogue data set (and of its snapshot file), by name.
    /// </summary>
    public enum MySQLDataTables
    {
        ServerParameters,
        ServerUsers,
        ServerEngines,
        ServerCharsets,
        ServerCollations,
        ServerVariables,
        Tables,
        Indexes,
        Columns,
        TableScripts,
        FunctionsAndProcedures,
        FunctionsTexts,
        ProceduresTexts,
        Views,
        Triggers,
        PrivilegesTables,
        PrivilegesProcs,
        PrivilegesColumns
    }
}
