using System.Collections.Generic;
using Quest.Toad.Processing;
using Quest.Toad.Processing.Callbacks;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// Logs
    /// </summary>
    public interface ITrlLogs
    {
        /// <summary>
        /// Gets the ITrl logs.
        /// </summary>
        Dictionary<string, string[]> Logs { get; }
    }
}
