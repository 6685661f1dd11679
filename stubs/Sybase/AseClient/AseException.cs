// Stand-in for the Sybase ASE ADO.NET provider (Sybase.Data.AseClient.AseException).
using System.Data.Common;

namespace Sybase.Data.AseClient
{
    public class AseException : DbException
    {
        public AseException(string message) : base(message)
        {
        }
    }
}
