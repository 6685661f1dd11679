/*
 * Lists each kind of data source the program can compare, tagging every member with a ServerInfo
 * attribute that holds several strings, a connection-parameter type, an integer and two flags. The
 * using static import lets ServerInfo be named without qualifying it by Factory.
 */
using static Quest.DataCompare.PL.Factory;

namespace Quest.DataCompare.PL.Enumerators
{
    public enum ServerType
    {
        /// <summary>
        /// Unknown is first and has no explicit value, so it is 0 and the default of any ServerType
        /// field. Its attribute has a null type and -1.
        /// </summary>
        [ServerInfo("", null, "", "", -1, "", false, false)]
        Unknown,

        [ServerInfo("SqlServer", typeof(ConnectParamsForMSSQL), "Quest.DataCompare.PLMSSQL", "ServerMSSQL", 0x45, "SQL Server", true, true)]
        MSSQL,

        [ServerInfo("Oracle", typeof(ConnectParamsForOracle), "Quest.DataCompare.PLOracle", "ServerOracle", 0x44, "Oracle", true, true)]
        Oracle,

        [ServerInfo("MySQL", typeof(ConnectParamsForMySQL), "Quest.DataCompare.PLMySQL", "ServerMySQL", 0x43, "MySQL", true, true)]
        MySQL,

        [ServerInfo("DB2", typeof(ConnectParamsForDB2), "Quest.DataCompare.PLDB2", "ServerDB2", 0xc0, "DB2", true, true)]
        DB2,

        [ServerInfo("Excel", typeof(ConnectParamsForExcel), "Quest.DataCompare.PLExcel", "ServerExcel", 0x1fc, "Excel", false, false)]
        Excel,

        [ServerInfo("Odbc", typeof(ConnectParamsForODBC), "Quest.DataCompare.PLODBC", "ServerODBC", 0x1b2, "ODBC", true, false)]
        ODBC,

        /// <summary>
        /// Access reuses ODBC's connection-parameter type and module string, and differs only in
        /// its first name, class name, integer and display name.
        /// </summary>
        [ServerInfo("Access", typeof(ConnectParamsForODBC), "Quest.DataCompare.PLODBC", "ServerAccess", 0x1fb, "Access", true, false)]
        Access,

        [ServerInfo("SQLAnywhere", typeof(ConnectParamsForSybase), "Quest.DataCompare.PLSybaseIQ", "ServerSybaseIQ", 0x25, "Sybase Anywhere", true, true)]
        SybaseAnywhere,

        /// <summary>
        /// SybaseIQ shares the parameter type, module and class strings with SybaseAnywhere; only
        /// the first string, integer and display name tell them apart.
        /// </summary>
        [ServerInfo("IQ", typeof(ConnectParamsForSybase), "Quest.DataCompare.PLSybaseIQ", "ServerSybaseIQ", 0x2cd, "Sybase IQ", true, true)]
        SybaseIQ,

        [ServerInfo("Sybase", typeof(ConnectParamsForSybase), "Quest.DataCompare.PLSybase", "ServerSybaseAse", 0x224, "Sybase ASE", true, true)]
        SybaseAse,

        [ServerInfo("Local Storage", typeof(ConnectParamsForMySQL), "Quest.DataCompare.PLMySQL", "ServerLocalStorage", 0x292, "Local Storage", true, true)]
        LocalStorage,

        /// <summary>
        /// CloudDatabase shares 0x292, the MySQL parameter type and the module with LocalStorage,
        /// and differs in its names and final flag.
        /// </summary>
        [ServerInfo("Cloud Database", typeof(ConnectParamsForMySQL), "Quest.DataCompare.PLMySQL", "ServerCloudDatabase", 0x292, "Data Services", true, false)]
        CloudDatabase,

        /// <summary>
        /// FastData gives a module and class string but no parameter type, and has the same -1 as
        /// Unknown.
        /// </summary>
        [ServerInfo("", null, "Quest.DataCompare.PLFastData", "ServerFastData", -1, "", false, false)]
        FastData,

        [ServerInfo("Teradata", typeof(ConnectParamsForTeraData), "Quest.DataCompare.PLTeraData", "ServerTeraData", 0x314, "Teradata", true, true)]
        Teradata
    }
}
