/*
 * Numbers kinds of server and database metadata from 0 to 23 and gives other names for those
 * numbers as aliases.
 */
namespace Quest.DataCompare.PL
{
    public enum SQLDataTables
    {
        ServerParameters = 0,
        ServerUsers = 1,
        ServerEngines = 2,
        ServerCharsets = 3,
        ServerCollations = 4,
        ServerVariables = 5,
        Tables = 6,
        Columns = 7,
        Indexes = 8,
        TableScripts = 9,
        FunctionsAndProcedures = 10,
        FunctionsTexts = 11,
        ProceduresTexts = 12,
        Views = 13,
        Triggers = 14,
        DDLTriggers = 15,
        PrivilegesTables = 16,
        PrivilegesProcs = 17,
        PrivilegesColumns = 18,
        Schemas = 19,
        Datatypes = 20,
        Checks = 21,
        PrimaryKeys = 22,
        ForeignKeys = 23,

        // The names the providers use for the members above.
        ColsIndxsCnstrs = Columns, ColIndxsCnstrsIndexes = Indexes, CreateTable = TableScripts, Engines = ServerEngines,
        /// <summary>
        /// An alias compiles to the same number as its target, so DB_Tables, SYBASE_TABLES and
        /// Tables all equal 6. A switch can therefore use only one of those names as a case label.
        /// </summary>
        DB_Parameters = ServerParameters, DB_Users = ServerUsers, DB_Schemas = Schemas, DB_Tables = Tables, DB_Views = Views,
        DB_Columns = Columns, DB_Indexes = Indexes, DB_ForeignKeys = ForeignKeys, DB_Triggers = Triggers, DB_DDLTriggers = DDLTriggers,
        SYBASE_TABLES = Tables, SYBASE_VIEWS = Views, SYBASE_COLUMNS = Columns, SYBASE_INDEXES = Indexes,
        SYBASE_FOREIGNKEYS = ForeignKeys, SYBASE_TRIGGERS = Triggers, SYBASE_USERS = ServerUsers,
    }
}
