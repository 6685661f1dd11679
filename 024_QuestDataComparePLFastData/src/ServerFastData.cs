/*
 * Represents a FastData source as a comparison server with no database level. It creates a
 * FastDataConnection bound to itself and a FastDataDatabase for its model.
 */
using System.Data.Common;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.FastData;

namespace Quest.DataCompare.PLFastData
{
    public class ServerFastData : Server
    {
        public ServerFastData()
        {
            // The connection keeps this server so it can read ExtraParameters and SelectedDatabase
            // when commands are made.
            m_ioConnection = new FastDataConnection(this);
        }

        public override string Quote(string name)
        {
            // Names are never quoted, and null becomes an empty string.
            if (name == null)
                return string.Empty;
            else
                return name;
        }

        public override bool HasDatabaseConcept
        {
            get { return false; }
        }

        protected override Database newDbObject()
        {
            return new FastDataDatabase();
        }

        public override ServerType ServerType 
        { 
            get { return ServerType.FastData; } 
        }

        public override string DisplayText
        {
            get
            {
                return Connection.Parameters.DBAlias;
            }
        }
    }
}
