/*
 * Lists the small-read request latency of each object named in column 6, highest latency first.
 * Rows whose column-1 metric is CD_IO_TM_R_SM_RQ become [object name, value] pairs, with no
 * grouping or summing. An object reported in several rows therefore appears once per row. A second
 * query reorders the pairs by value, and both queries run only when ToArray is called.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// MarshalByRefObject lets the instance be called across application domains by reference.
    /// </summary>
    public class ExaCellIOAverageLatency : MarshalByRefObject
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

        /// <summary>
        /// Every row must have at least seven elements because column 6 is read for every row,
        /// including rows the filter later drops.
        /// </summary>
        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            // Column 6 has no ?? fallback. Convert.ToString turns null into an empty string, and
            // the filter does not check that column, so such a row still appears with an empty
            // object name.
            object[][] retVal = null;

            // The value is converted only for CD_IO_TM_R_SM_RQ rows, so values of other metrics
            // are never read.
            var results = data.Select(rowArray =>
                                       new
                                       {
                                           rowArray = rowArray,
                                           metricName = Convert.ToString(rowArray[1] ?? "")
                                       }
                                ).Select(a =>
                                        new
                                        {
                                            metricRow = a,
                                            metricValue = a.metricName == "CD_IO_TM_R_SM_RQ" ? Convert.ToDouble(a.rowArray[2]) : 0
                                        }
                                ).Select(a =>
                                        new
                                        {
                                            metricRow = a,
                                            metricObjectName = Convert.ToString(a.metricRow.rowArray[6])
                                        }

                              ).Where(a =>
                                         a.metricRow.metricRow.metricName != "" && a.metricRow.metricRow.metricName == "CD_IO_TM_R_SM_RQ"
                                     ).Select(a =>
                                                  new object[]
                                                     {                                    
                                                          a.metricObjectName,
                                                          a.metricRow.metricValue
                                                     }
                                     );

            // OrderByDescending is stable, so equal latencies keep their input order. For example,
            // X 2.5, Y 4.0 and Z 2.5 come out as Y, X, Z.
            var finalv = results.Select(cellStat =>
                                           new
                                           {
                                               cellStat = cellStat,
                                               DiskHost = Convert.ToString(cellStat[0]),
                                               DiskLatencyValue = Convert.ToDouble(cellStat[1])
                                           }).OrderByDescending(a => a.DiskLatencyValue).Select(a => new object[]
                                  {
                                      a.DiskHost,
                                      a.DiskLatencyValue
                                  });
            // The whole pipeline runs here; if no row carries the metric, the result is an empty
            // array.
            retVal = finalv.ToArray();
            return retVal;
        }
    }
}
