/*
 * Adapts the shared Server model to SQL Server: it creates an MSSQLConnection at construction,
 * makes MSSQLDatabase objects for its databases, brackets identifiers, and scripts USE and
 * transaction statements in T-SQL. The owner list is built lazily from the selected database and
 * cached in m_schemaList, so a database must be selected before SchemaList is first read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// SQL Server or Azure SQL Database; tables stand under schemas (compatibility level 90 and
    /// above) or their owners.
    /// </summary>
    public class ServerMSSQL : Server
    {
        public ServerMSSQL()
        {
            m_ioConnection = new MSSQLConnection();
        }

        public override string Quote(string name)
        {
            // Null gives an empty string, not empty brackets; any closing bracket inside is
            // doubled, so a]b becomes [a]]b].
            if (name == null)
                return string.Empty;
            return "[" + name.Replace("]", "]]") + "]";
        }

        public override bool HasDatabaseConcept
        {
            get { return true; }
        }

        protected override Database newDbObject()
        {
            return new MSSQLDatabase();
        }

        public override ServerType ServerType
        {
            get { return ServerType.MSSQL; }
        }

        public override IList<Database> SchemaList
        {
            get
            {
                if (m_schemaList == null)
                {
                    MSSQLDatabase database = (MSSQLDatabase)SelectedDatabase;
                    m_schemaList = new List<Database>();
                    // Databases at compatibility level 90 or above list their schemas as owners;
                    // lower levels list the server users instead.
                    foreach (Database owner in database.CompatibilityLevel >= 90 ? database.Schemas : database.ServerUsers)
                        m_schemaList.Add(owner);
                }
                return m_schemaList;
            }
        }

        public override string ScriptUseDatabase()
        {
            return "USE " + Quote(Connection.Parameters.CurrentDB) + ";";
        }

        public override string BeginTranStatement
        {
            get { return "BEGIN TRANSACTION;"; }
        }

        public override string CommitStatement
        {
            get { return "COMMIT TRANSACTION;"; }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e is SqlException;
        }
    }
}
