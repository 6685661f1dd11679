// Stand-in for Crystal Reports (CrystalDecisions.ReportSource): the contract of a report that a
// report cache may keep. The stand-in keeps no cache.
using System;

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
    }

    public static class CachedReportConstants
    {
        /// <summary>
        /// No cache, so no time-out.
        /// </summary>
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.Zero;
    }
}
