/*
 * Sums the flash cache read-request rate and the read-miss rate over all rows and returns them
 * together as a single [requests, misses] row. Two separate queries each scan the data, keep one
 * metric name from column 1 and sum column 2. Each query tags its total with the same "Results"
 * label, and a join on that label pairs the two totals. If either metric is absent, the join finds
 * no partner and the result is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// MarshalByRefObject lets the instance be called across application domains by reference.
    /// </summary>
    public class ExaCellFlashCacheHitRatio : MarshalByRefObject
    {
        /// <summary>
        /// Null, DBNull and conversion failures all map to 0.
        /// </summary>
        private double ToDouble(object obj)
        {
            double ret = 0;
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    ret = Convert.ToDouble(obj);
                }
            }
            catch { }
            return ret;
        }
        /// <summary>
        /// Null, DBNull and conversion failures all map to an empty string.
        /// </summary>
        private string ToString(object obj)
        {
            string ret = "";
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    ret = Convert.ToString(obj);
                }
            }
            catch { }
            return ret;
        }

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] retVal = null;
            // The filter fixes the metric name to one value, so grouping by it yields at most one
            // group. That leaves hits with zero or one ["Results", total] array; rows of 100 and
            // 50 give ["Results", 150].
            var hits = data.Select(rowArray =>
              new
              {
                  rowArray = rowArray,
                  MetricObjectName = Convert.ToString(rowArray[1] ?? "")
              }
              ).Select(a =>
                        new
                        {
                            metricRow = a,
                            metricValue = ToDouble(a.rowArray[2])
                        }
                    ).Where(a =>
                     a.metricRow.MetricObjectName != "" && a.metricRow.MetricObjectName == "FC_IO_RQ_R_SEC"
              ).GroupBy(a => a.metricRow.MetricObjectName,
                  a => a.metricRow.rowArray
              ).Select(g => new object[]
                      {
                          "Results",
                          g.Sum(ra => Convert.ToDouble(ra[2]))
                      }
                  );
            // Builds the same shape for misses, so a single row of 30 gives ["Results", 30].
            var misses = data.Select(rowArray =>
                       new
                       {
                           rowArray = rowArray,
                           MetricObjectName = Convert.ToString(rowArray[1] ?? "")
                       }
                       ).Select(a =>
                                 new
                                 {
                                     metricRow = a,
                                     metricValue = ToDouble(a.rowArray[2])
                                 }
                             ).Where(a =>
                              a.metricRow.MetricObjectName != "" && a.metricRow.MetricObjectName == "FC_IO_RQ_R_MISS_SEC"
                       ).GroupBy(a => a.metricRow.MetricObjectName,
                           a => a.metricRow.rowArray
                       ).Select(g => new object[]
                               {
                                   "Results",
                                   g.Sum(ra => Convert.ToDouble(ra[2]))
                               }
                           );

            var finalv = hits
                        .Join(misses, Hits => Hits[0], Misses => Misses[0],
                        (a, Misses) => new
                        {
                            Hits = a,
                            Misses = Misses
                        })
                        .Select(a => new object[]
                        {
                            Convert.ToDouble(a.Hits[1]),
                            Convert.ToDouble(a.Misses[1])

                        });

            // Enumerates the data twice here, once for each deferred query.
            retVal = finalv.ToArray();
            return retVal;
        }
    }
}
