/*
 * Totals the large and small flash-disk I/O request rates for each object named in column 6 and
 * keeps only objects whose total is positive. Rows need a non-empty metric name and object name.
 * The sum covers column 2 across both metrics, so DB1 with 3 large and 2 small gives [DB1, 5].
 * Output follows the order in which each object first appears in the data.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// MarshalByRefObject lets the instance be called across application domains by reference.
    /// </summary>
    public class ExaCellIORequestsToFlashDiskPerSec : MarshalByRefObject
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
            var results = data.Select(rowArray =>
                       new
                       {
                           rowArray = rowArray,
                           MetricName = Convert.ToString(rowArray[1] ?? ""),
                       }
                       ).Select(a =>
                       new
                       {
                           metricRow = a,
                           ObjectName = Convert.ToString(a.rowArray[6] ?? ""),
                       }
                        ).Where(a =>
                            a.metricRow.MetricName != "" && a.ObjectName != ""
                            && (a.metricRow.MetricName == "DB_FD_IO_RQ_LG_SEC" || a.metricRow.MetricName == "DB_FD_IO_RQ_SM_SEC")
                  ).GroupBy(a => a.ObjectName,
                      a => a.metricRow.rowArray
                  ).Select(g => new object[]
                      {
                          g.Key, g.Sum(ra => Convert.ToDouble(ra[2]))
                      }
                  );

            // Materializing first leaves a boxed double in column 1, which the (double) unboxing
            // cast on the next line requires.
            retVal = results.ToArray();
            // Drops any object whose total is not above zero, so DB2 with 0 and 0 is removed.
            retVal = retVal.Where(db => (double)db[1] > 0).ToArray();

            return retVal;
        }
    }
}
