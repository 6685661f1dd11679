// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SAException).
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    public class SAException : DbException
    {
        public SAException(string message) : base(message)
        {
        }
    }
}
