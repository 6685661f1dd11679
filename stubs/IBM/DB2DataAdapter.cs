// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2DataAdapter).
using System.Data.Common;

namespace IBM.Data.DB2
{
    public class DB2DataAdapter : DbDataAdapter
    {
        public DB2DataAdapter(DB2Command selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
