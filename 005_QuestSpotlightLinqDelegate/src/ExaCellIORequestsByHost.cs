/*
 * Totals per-second read and write request rates for each cell host from cell disk metric rows.
 * Two queries sum the small and large read request metrics, and the small and large write request
 * metrics, for each host and disk. The two sums are paired by host and disk and then grouped by
 * host into rows of host, read total, write total and their sum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Dynamic;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellIORequestsByHost : MarshalByRefObject
    {
        /// <summary>
        /// Yields 0 for null, DBNull or a value that fails conversion, because the exception is
        /// swallowed.
        /// </summary>
        private double ToDouble(object obj)
        {
            double val = default(double);
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToDouble(obj);
                }
            }
            catch (Exception) { }

            return val;
        }
            /// <summary>
            /// Yields an empty string for null, DBNull or a failed conversion.
            /// </summary>
            private string ToString(object obj)
            {
                string val = "";
                try
                {
                    if (obj != null && !DBNull.Value.Equals(obj))
                    {
                        val = Convert.ToString(obj);
                    }
                }
                catch (Exception) { }

                return val;
            }
        // ------------------------------  //
        public object[][] Execute(
        object[][] data,
        Dictionary<string, object> parameters)
        {         
            object[][] _data = null;

            // Rows with no metric name or no disk name are skipped, and a null column 2 value adds
            // 0 to the sum.
            var readMetrics = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Select(a => new { a, cellMetricDef = a.a.rowArray[1] as string })
                .Where(a => a.cellMetricDef != null && a.a.cellDisk != null
                && (a.cellMetricDef == "CD_IO_RQ_R_SM_SEC" || a.cellMetricDef == "CD_IO_RQ_R_LG_SEC")
            ).GroupBy(g => new
            {
                cellHost = g.a.a.cellHost,
                cellDisk = g.a.cellDisk
            }, a => a.a.a.rowArray)
            .Select(g => new object[]
            {
                g.Key.cellHost,
                g.Key.cellDisk,
                g.Sum(ra => Convert.ToDouble(ra[2]))
            });


            // Uses the same filter and grouping as the read sums, here for the small and large
            // write request metrics.
            var writeMetrics = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Select(a => new { a, cellMetricDef = a.a.rowArray[1] as string })
                .Where(a => a.cellMetricDef != null && a.a.cellDisk != null
                && (a.cellMetricDef == "CD_IO_RQ_W_SM_SEC" || a.cellMetricDef == "CD_IO_RQ_W_LG_SEC")
            ).GroupBy(g => new
            {
                cellHost = g.a.a.cellHost,
                cellDisk = g.a.cellDisk
            }, a => a.a.a.rowArray)
            .Select(g => new object[]
            {
                g.Key.cellHost,
                g.Key.cellDisk,
                g.Sum(ra => Convert.ToDouble(ra[2]))
            });

            // Matching is by host and disk name; a disk with reads but no writes, or the other way
            // round, is dropped before the host totals are taken.
            var res = readMetrics.Select(r => new { r, cellDisk = r[1] })
                .Join(writeMetrics, a => new { host = a.r[0], disk = a.cellDisk }, w => new { host = w[0], disk = w[1] }, (a, w) => new object[] { a.r[0], a.r[1], a.r[2], w[2] });

            // For example, host h1 with disk A at reads 3 and writes 1 and disk B at reads 2 and
            // writes 4 gives h1, 5, 5, 10. Hosts are compared by Equals, so rows with a null host
            // fall into one group.
            var hostTotals = res.Select(r => new
                {
                    r,
                    cellHost = r[0]
                }).Select(def => new
                {
                    def,
                    cellDisk = def.r[1]
                }).GroupBy(def => def.def.cellHost, def => def.def.r)
                .Select(g => new object[]
                {
                    g.Key,
                    g.Sum(ra => Convert.ToDouble(ra[2])),
                    g.Sum(ra => Convert.ToDouble(ra[3])),
                    g.Sum(ra => Convert.ToDouble(ra[2])) + g.Sum(ra => Convert.ToDouble(ra[3]))
                });

            // All the queries run here, when ToArray enumerates the grouped result.
            _data = hostTotals.ToArray();
            return _data;
        }
        // ------------------------------  //
      }
}
