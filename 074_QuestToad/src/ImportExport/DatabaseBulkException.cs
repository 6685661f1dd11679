using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    /// <summary>Rows an import step could not write; the importer puts them in its discard file.</summary>
    public sealed class DatabaseBulkException : DatabaseException
    {
        private readonly FastTable tableFailedRows;

        public DatabaseBulkException(string operation, IConnection connection, FastTable failedRows)
            : base(Global.GetString(typeof(DatabaseBulkException), "{0}: {1} rows failed.", operation, failedRows.Rows.Count), connection)
        {
            tableFailedRows = failedRows;
        }

        public FastTable TableFailedRows
        {
            get { return tableFailedRows; }
        }
    }
}
