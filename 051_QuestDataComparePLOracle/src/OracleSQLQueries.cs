using System;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// The catalog queries of a schema (bind variable :OWNER), over the ALL_ or DBA_ views (prefix).
    /// Each query's first WHERE filters its own alias, as OracleDatabase inserts object filters
    /// right after it.
    /// </summary>
    public static class OracleSQLQueries
    {
        /// <summary>
        /// The version of the server being read; some columns exist only from a given version.
        /// </summary>
        public static ServerVersion Version { get; set; }

        /// <summary>
        /// Forgets the server read last, before another is read.
        /// </summary>
        public static void ResetInit()
        {
            Version = null;
        }

        public static string GetSQLQuery(OracleDataTables table, string prefix)
        {
            switch (table)
            {
                case OracleDataTables.Tables:
                    // The recycle bin (10g and later) holds dropped tables.
                    return "SELECT t.table_name FROM " + prefix + "TABLES t WHERE t.owner = :OWNER AND t.nested = 'NO'"
                        + " AND (t.iot_type IS NULL OR t.iot_type = 'IOT')"
                        + (Version != null && Version.Major >= 10 ? " AND t.dropped = 'NO'" : string.Empty);
                case OracleDataTables.Views:
                    return "SELECT v.view_name FROM " + prefix + "VIEWS v WHERE v.owner = :OWNER";
                case OracleDataTables.Columns:
                    return "SELECT c.table_name, c.column_name, c.data_type, c.data_length, NVL(c.data_precision, c.char_length) AS precision,"
                        + " c.data_scale, c.nullable, c.data_default, c.char_used FROM " + prefix + "TAB_COLUMNS c"
                        + " WHERE c.owner = :OWNER ORDER BY c.table_name, c.column_id";
                case OracleDataTables.IndexColumns:
                    return "SELECT ics.index_name, ics.column_name FROM " + prefix + "IND_COLUMNS ics"
                        + " WHERE ics.table_owner = :OWNER ORDER BY ics.index_name, ics.column_position";
                case OracleDataTables.Indexes:
                    return "SELECT i.index_name, i.table_name, SUBSTR(i.uniqueness, 1, 1) AS uniqueness, i.index_type FROM " + prefix + "INDEXES i"
                        + " WHERE i.table_owner = :OWNER";
                case OracleDataTables.Triggers:
                    return "SELECT trigger_name, action_type, description, trigger_body, status, referencing_names, when_clause, table_name,"
                        + " SUBSTR(base_object_type, 1, 1) AS base_object_type FROM " + prefix + "TRIGGERS WHERE owner = :OWNER";
                case OracleDataTables.Constraints:
                    return "SELECT con.table_name, con.constraint_name, con.constraint_type, con.status, con.deferrable, con.deferred,"
                        + " con.search_condition, con.delete_rule FROM " + prefix + "CONSTRAINTS con"
                        + " WHERE con.owner = :OWNER AND con.constraint_type IN ('P', 'U', 'R', 'C')";
                case OracleDataTables.ConstrColumns:
                    return "SELECT ccs.constraint_name, ccs.column_name FROM " + prefix + "CONS_COLUMNS ccs"
                        + " WHERE ccs.owner = :OWNER ORDER BY ccs.constraint_name, ccs.position";
            }
            throw new ArgumentOutOfRangeException("table");
        }
    }
}
