/*
 * Picks the rows whose column 1 code starts with "FC" and reshapes each into host (column 0),
 * description (column 11), value (column 2) and unit (column 12). Output rows keep input order,
 * and rows that do not match are dropped.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellFlashCacheStats : MarshalByRefObject
    {
        public ExaCellFlashCacheStats()
        {
        }

        double ToDouble(object obj)
        {
            double t = 0;
            try {
            if (obj != null && obj != DBNull.Value)
            {
                t = Convert.ToDouble(obj);
            }
            }
            catch {}
            return t;
        }

        string ToString(object obj)
        {
            string s = "";
            try {
            if (obj != null && obj != DBNull.Value)
            {
                s = Convert.ToString(obj);
            }
            }
            catch {}
            return s;
        }

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] result = null;

            // Each projection runs on every row before the Where, so a row with fewer than 13
            // entries throws even if its code would not match.
            var summaryResult = data.Select(rowArray => new { rowArray, cellHost = Convert.ToString(rowArray[0] ?? "") })
                .Select(a => new { a, metricDef = Convert.ToString(a.rowArray[1] ?? "") })
                .Select(a => new { a, description = Convert.ToString(a.a.rowArray[11] ?? "") })
                .Select(a => new { a, statValue = ToDouble(a.a.a.rowArray[2]) })
                .Select( a => new { a, statUnit = Convert.ToString(a.a.a.a.rowArray[12] ?? "") }) 
                .Where(a => a.a.a.a.metricDef != "" && a.a.a.a.metricDef.StartsWith("FC"))
                .Select(a => new object[] {
                    a.a.a.a.a.cellHost, a.a.a.description,
                    a.a.statValue,
                    a.statUnit
           });

            result = summaryResult.ToArray();

            return result;
        }
    }
}
