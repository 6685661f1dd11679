/*
 * Totals the large and small flash-disk I/O request counts for each distinct column-6 value. It
 * returns one [name, total] row per value, in first-appearance order, without sorting or dropping
 * zero totals.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// MarshalByRefObject lets the instance be called across application domains by reference.
    /// </summary>
    public class ExaCellIORequeststoFlashDisk : MarshalByRefObject
    {
        /// <summary>
        /// Null, DBNull and conversion failures all map to 0, so such values add nothing to a sum.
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
            // A null metric name becomes an empty string and is excluded. Column 6 is not checked,
            // so rows with a null object fall into one group whose name ToString turns into an
            // empty string.
            var results = data.Select(rowArray =>
                       new
                       {
                           rowArray = rowArray,
                           MetricName = Convert.ToString(rowArray[1] ?? ""),
                       }
                   ).Where(a =>
                           a.MetricName != "" && (a.MetricName == "DB_FD_IO_RQ_LG" || a.MetricName == "DB_FD_IO_RQ_SM")
                   ).GroupBy(a => a.rowArray[6],
                       a => a.rowArray
                   ).Select(g => new object[] {
                              ToString(g.Key), g.Sum(ra => ToDouble(ra[2]))
                          }
                  );

            // Runs the deferred query; input with neither metric returns an empty array.
            retVal = results.ToArray();
            return retVal;
        }
    }
}
