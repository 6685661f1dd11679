/*
 * Adapts the shared Server base to Sybase IQ. The constructor creates a SybaseIQConnection,
 * newDbObject supplies SybaseIQDatabase instances, and Quote and the transaction statements give
 * the SQL dialect text. SchemaList is built from the server users of m_Database the first time it
 * is read, and that list is then cached. Only SAException counts as a provider-specific SQL error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using iAnywhere.Data.SQLAnywhere;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class ServerSybaseIQ : Server
    {
        public ServerSybaseIQ()
        {
            m_ioConnection = new SybaseIQConnection();
        }

        public override string Quote(string name)
        {
            if (name == null)
                return string.Empty;
            // A closing bracket inside the name is doubled, so a]b becomes [a]]b]; a null name
            // gives an empty string, not a quoted empty name.
            return "[" + name.Replace("]", "]]") + "]";
        }

        public override bool HasDatabaseConcept
        {
            get { return true; }
        }

        protected override Quest.DataCompare.PL.Database newDbObject()
        {
            return new SybaseIQDatabase();
        }

        public override Quest.DataCompare.PL.Enumerators.ServerType ServerType
        {
            get { return Quest.DataCompare.PL.Enumerators.ServerType.SybaseIQ; }
        }

        public override IList<Database> SchemaList
        {
            get
            {
                // The list is built once; users added to m_Database later do not appear until
                // m_schemaList is reset.
                if (m_schemaList == null)
                {
                    m_schemaList = new List<Database>();
                    foreach (Database user in m_Database.ServerUsers)
                    {
                        m_schemaList.Add(user);
                    }
                }
                return m_schemaList;
            }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e is SAException;
        }

        public override string BeginTranStatement
        {
            get
            {
                return "BEGIN TRANSACTION";
            }
        }

        public override string CommitStatement
        {
            get
            {
                // The commit text spans two lines and ends with a GO batch separator after COMMIT
                // TRANSACTION.
                return "COMMIT TRANSACTION\r\n            GO";
            }
        }

    }
}
