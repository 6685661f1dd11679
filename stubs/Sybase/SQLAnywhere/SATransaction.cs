// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SATransaction).
using System.Data;
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    /// <summary>Never begun here: connections can't be opened.</summary>
    public abstract class SATransaction : DbTransaction
    {
    }
}
