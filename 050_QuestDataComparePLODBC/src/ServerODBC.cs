/*
 * Server for any ODBC data source: it creates the ODBC connection, quotes names with the driver's
 * own quote character, and offers the selected database's schemas as the Database objects the
 * comparison picks from.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// Any ODBC data source; its tables stand in the schemas that the catalog names.
    /// </summary>
    public class ServerODBC : Server
    {
        public ServerODBC()
        {
            m_ioConnection = new OdbcConnection();
        }

        /// <summary>
        /// Quotes with the data source's identifier quote.
        /// </summary>
        public override string Quote(string name)
        {
            // Casts Connection, so this works only on the ODBC connection the constructor creates.
            string quote = ((OdbcConnection)Connection).DbmsInfo.IdentifierQuoteChar;
            return quote + name + quote;
        }

        public override bool HasDatabaseConcept
        {
            get { return true; }
        }

        protected override Database newDbObject()
        {
            return new OdbcDatabase();
        }

        public override ServerType ServerType
        {
            get { return ServerType.ODBC; }
        }

        public override IList<Database> SchemaList
        {
            get
            {
                // Built on first read and cached; each schema must be a Database or the cast
                // throws, and the list is rebuilt only after m_schemaList is set back to null.
                if (m_schemaList == null)
                {
                    m_schemaList = new List<Database>();
                    foreach (DatabaseEntity schema in SelectedDatabase.Schemas)
                        m_schemaList.Add((Database)schema);
                }
                return m_schemaList;
            }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e is OdbcException;
        }
    }
}
