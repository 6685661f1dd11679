using System;
using System.Data.OracleClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Oracle server; its database is the schema named by the parameters' current database.
    /// </summary>
    public class ServerOracle : Server
    {
        public ServerOracle()
        {
            m_ioConnection = new OracleConnection();
        }

        public override string Quote(string name)
        {
            if (name == null)
                return string.Empty;
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public override bool HasDatabaseConcept
        {
            get { return false; }
        }

        protected override Database newDbObject()
        {
            return new OracleDatabase();
        }

        public override ServerType ServerType
        {
            get { return ServerType.Oracle; }
        }

        /// <summary>
        /// A transaction begins with the first statement.
        /// </summary>
        public override string CommitStatement
        {
            get { return "COMMIT"; }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e is OracleException;
        }
    }
}
