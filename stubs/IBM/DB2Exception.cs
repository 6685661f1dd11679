// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2Exception).
using System.Data.Common;

namespace IBM.Data.DB2
{
    public class DB2Exception : DbException
    {
        public DB2Exception(string message) : base(message)
        {
        }
    }
}
