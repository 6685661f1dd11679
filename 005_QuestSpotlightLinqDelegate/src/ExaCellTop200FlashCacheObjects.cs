using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellTop200FlashCacheObjects : MarshalByRefObject
    {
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

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] retVal = null;
            /* Task Summary: 
             * Build sample for top 200 cache objects: for each database and object the row
             * with the highest hit count, ordered by hit count.
             * */

            var z = (from rowArray in data
                     let dbUniqueName = Convert.ToString(rowArray[5] != null ? rowArray[5] : "")
                     let objectID = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                     let hitCount = ToDouble(rowArray[6])
                     where dbUniqueName != "" && objectID != ""
                     let ContentKey = string.Format("{0}:{1}", dbUniqueName, objectID)
                     group rowArray by ContentKey into g
                     let MaxHitCountPerGroup = g.Max(f => f[6])
                     from fc in g
                     where fc[6] == MaxHitCountPerGroup
                     orderby fc[6] descending
                     select fc)
            .Take<object[]>(200);

            // The query is deferred and runs here. Because Take(200) comes after the ordering, the
            // rows kept are those with the highest hit counts, and if fewer rows match, all of
            // them are returned.
            retVal = z.ToArray<object[]>();
            return retVal;
        }
    }

}
