// Stand-in for the Sybase ASE ADO.NET provider (Sybase.Data.AseClient.AseCommand).
using System.Data;
using System.Data.Common;

namespace Sybase.Data.AseClient
{
    /// <summary>Keeps its text and connection; running it throws, as its connection can't be open.</summary>
    public class AseCommand : DbCommand
    {
        public AseCommand(string commandText, AseConnection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// This stub gives no parameter collection, so DbCommand.Parameters is null, and
        /// CreateDbParameter gives null; the real AseCommand returns a collection and a new
        /// AseParameter.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => null;

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return null;
        }

        private AseException notConnected()
        {
            return new AseException("No Sybase ASE client is installed: cannot run " + CommandText);
        }

        public new AseDataReader ExecuteReader()
        {
            throw notConnected();
        }

        public override int ExecuteNonQuery()
        {
            throw notConnected();
        }

        public override object ExecuteScalar()
        {
            throw notConnected();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw notConnected();
        }
    }
}
