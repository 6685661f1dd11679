/*
 * Server for Sybase ASE: it creates the ASE connection, quotes names in square brackets, treats
 * the selected database's users as the schemas to pick from, and spells out the full transaction
 * statements.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Sybase.Data.AseClient;

namespace Quest.DataCompare.PLSybase
{
    /// <summary>
    /// Sybase ASE server; its tables stand under their owners (the database's users).
    /// </summary>
    public class ServerSybaseAse : Server
    {
        public ServerSybaseAse()
        {
            m_ioConnection = new SybaseAseConnection();
        }

        public override string Quote(string name)
        {
            // A null name gives an empty string; a closing bracket inside a name is doubled, so
            // a]b becomes [a]]b].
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
            return new SybaseAseDatabase();
        }

        public override ServerType ServerType
        {
            get { return ServerType.SybaseAse; }
        }

        public override IList<Database> SchemaList
        {
            get
            {
                // Built from SelectedDatabase.ServerUsers on first read, and cached until
                // m_schemaList is set back to null.
                if (m_schemaList == null)
                {
                    m_schemaList = new List<Database>();
                    foreach (Database user in SelectedDatabase.ServerUsers)
                        m_schemaList.Add(user);
                }
                return m_schemaList;
            }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            // Only AseException counts as the server's own error.
            return e is AseException;
        }

        public override string BeginTranStatement
        {
            get { return "BEGIN TRANSACTION"; }
        }

        public override string CommitStatement
        {
            get { return "COMMIT TRANSACTION"; }
        }
    }
}
