/*
 * Adapts the shared Server model to MySQL: it creates a CNSMConnection at construction, makes
 * CNSMDatabase objects, quotes identifiers with backticks and scripts USE and MySQL transaction
 * statements.
 */
using System;
using MySql.Data.MySqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// MySQL server: its database is the parameters' current database.
    /// </summary>
    public class ServerMySQL : Server
    {
        public ServerMySQL()
        {
            m_ioConnection = new CNSMConnection();
        }

        public override string Quote(string name)
        {
            // Embedded backticks are doubled, so a`b becomes `a``b`; the name must not be null
            // here.
            return "`" + name.Replace("`", "``") + "`";
        }

        public override bool HasDatabaseConcept
        {
            get { return true; }
        }

        protected override Database newDbObject()
        {
            return new CNSMDatabase();
        }

        public override ServerType ServerType
        {
            get { return ServerType.MySQL; }
        }

        public override string ScriptUseDatabase()
        {
            return "USE " + Quote(Connection.Parameters.CurrentDB) + ";";
        }

        public override string BeginTranStatement
        {
            // Scripts MySQL's transaction syntax rather than the BEGIN TRANSACTION form.
            get { return "START TRANSACTION;"; }
        }

        public override string CommitStatement
        {
            get { return "COMMIT;"; }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            // Only MySql.Data exceptions count as server errors for this server type.
            return e is MySqlException;
        }
    }
}
