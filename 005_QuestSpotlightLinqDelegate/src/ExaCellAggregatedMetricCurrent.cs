using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellAggregatedMetricCurrent : MarshalByRefObject
    {
       /// <summary>
       /// Null, DBNull or an unconvertible value counts as 0.0, so it adds nothing to a sum.
       /// </summary>
       private double ToDouble(object obj)
       {
           double value = 0.0;
           try
           {
               if (obj != null && !DBNull.Value.Equals(obj))
               {
                   value = Convert.ToDouble(obj);
               }
           }
           catch { }
           return value;
       }

        private string ToString(object obj)
       {
           string value = "";
           try
           {
               if (obj != null && !DBNull.Value.Equals(obj))
               {
                   value = Convert.ToString(obj);
               }
           }
           catch { }
           return value;
       }

     /// <summary>
     /// Column 1 is the metric name and column 2 the value. Rows with a null or empty name are
     /// skipped. Each distinct name gives one row {name, sum}, so "A"=3 and "A"=null give {"A",
     /// 3.0}.
     /// </summary>
     public object[][] Execute (object[][] data, Dictionary<string, object> parameters)
        {
            object[][] retVal = null;
              /* Task Summary: 
             * Build sample for tupla 2 where are summarized all metrics of the same metricName
             * */

            var z = from cdisks in
                         (
                         from rowArray in data
                         select new { rowArray, metricName = Convert.ToString(rowArray[1] != null ? rowArray[1] : "") }
                         into a
                         where a.metricName != "" 
                         select a)
                    group cdisks.rowArray by cdisks.metricName into g
                    select new object[] { ToString(g.Key),  g.Sum(ra => ToDouble(ra[2]))  };

             // Empty input yields an empty array, never null.
             retVal = z.ToArray<object[]>();
            return retVal;
        }
    }

}
