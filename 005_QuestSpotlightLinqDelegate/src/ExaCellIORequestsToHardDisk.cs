/*
 * Totals the column-2 values of rows whose column 1 is DB_IO_RQ_LG or DB_IO_RQ_SM, one total per
 * distinct column-6 value, and returns a [name, total] pair for each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellIORequeststoHardDisk : MarshalByRefObject
    {
        /// <summary>
        /// Null, DBNull and anything Convert cannot turn into a double all count as 0, so one bad
        /// cell never stops a sum.
        /// </summary>
        double ToDouble(object obj)
        {
            double val = 0;
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToDouble(obj);
                }
            }
            catch { }
            return val;
        }
        string ToString(object obj)
        {
            string val = "";
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToString(obj);
                }
            }
            catch { }
            return val;
        }

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] results = null;
            // Rows are grouped by the raw column-6 object, so a null key comes out as an empty
            // name in the result.
            var sumofCPU = data.Where(rowArray => ToString(rowArray[1]) == "DB_IO_RQ_LG" || ToString(rowArray[1]) == "DB_IO_RQ_SM")
                .GroupBy(rowArray => rowArray[6]);
            var reads = from g in sumofCPU
                        select new object[] { ToString(g.Key), g.Sum(ra => ToDouble(ra[2])) };

            results = reads.ToArray<object[]>();
            return results;
        }
    }
}
