/*
 * Scores a set of performance counters by weight. Each counter that needs value comparison adds
 * its CompareWeight to one total when its snapshot is better and to another when it is worse, and
 * the difference of the two totals is returned.
 */
using System.Collections.Generic;
namespace Quest.Toad.PerformanceMonitor
{
    class PerformanceCounterAnalyzer
    {
        private List<PerformanceCounter> _counters;
        internal PerformanceCounterAnalyzer(List<PerformanceCounter> counters)
        {
            _counters = counters;
        }

        internal int GetBetter()
        {
            int r1 = 0;
            int r2 = 0;
            foreach (PerformanceCounter counter in _counters)
            {
                if (counter.NeedValuesCompare)
                {
                    if (counter.SnapshotIsBetter > 0)
                    {

                        r1 += counter.CompareWeight;
                       
                    }
                    if (counter.SnapshotIsBetter < 0)
                    {
                       
                        r2 += counter.CompareWeight;
                    }
                }
            }
            // For example, weights 3 and 2 on better counters and 4 on a worse one give 5 - 4 = 1.
            // Zero means a balance, or that no counter was compared.
            return r1 - r2;

        }
    }
}
