// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SADataAdapter).
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    public class SADataAdapter : DbDataAdapter
    {
        public SADataAdapter(SACommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
