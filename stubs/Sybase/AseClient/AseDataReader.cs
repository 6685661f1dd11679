// Stand-in for the Sybase ASE ADO.NET provider (Sybase.Data.AseClient.AseDataReader).
using System.Data.Common;

namespace Sybase.Data.AseClient
{
    /// <summary>The rows of a query; none are ever read here (no command runs).</summary>
    public abstract class AseDataReader : DbDataReader
    {
    }
}
