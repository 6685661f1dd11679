// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2InfoMessageEventArgs).
using System;

namespace IBM.Data.DB2
{
    /// <summary>A message the server sent with a result; none come here.</summary>
    public class DB2InfoMessageEventArgs : EventArgs
    {
    }
}
