/*
 * Totals the large and small hard-disk I/O request rates for each distinct column-6 value. It
 * returns one [name, total] row per value, ordered by first appearance, with no filtering on the
 * total.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// MarshalByRefObject lets the instance be called across application domains by reference.
    /// </summary>
    public class ExaCellIORequestsToHardDiskPerSec : MarshalByRefObject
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
            // Skips rows with null in column 1 or 6. A DBNull metric name becomes an empty string
            // and cannot match. Grouping uses the raw column-6 object's own equality, and that
            // object is converted to text only for the output.
            var results = data.Where(rowArray => rowArray[1] != null && rowArray[6] != null
                                && (ToString(rowArray[1]) == "DB_IO_RQ_LG_SEC" || ToString(rowArray[1]) == "DB_IO_RQ_SM_SEC")
                          ).GroupBy(rowArray => rowArray[6]
                      ).Select(g =>
                          new object[] { ToString(g.Key), g.Sum(ra => ToDouble(ra[2])) });


            // Filtering, grouping and summing are deferred until this call.
            retVal = results.ToArray();
            return retVal;
        }
    }
}
