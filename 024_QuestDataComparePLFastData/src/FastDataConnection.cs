/*
 * Builds commands for a ServerFastData and ignores the query text and object. Each command reads
 * the FastTable at index 0 of the server's ExtraParameters, with the columns of the selected
 * database's first table, so both must be set beforehand.
 */
using System.Data.Common;
using Quest.DataCompare.PL;
using Quest.FastData;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataConnection : BaseConnection
    {
        private ServerFastData m_server;

        public FastDataConnection(ServerFastData server)
        {
            m_server = server;
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            FastTable table = (FastTable)((object[])m_server.ExtraParameters)[0];

            FastDataTable plTable = (FastDataTable)m_server.SelectedDatabase.Tables[0];
            return new FastDataCommand(table, plTable.Columns);
        }
    }
}
