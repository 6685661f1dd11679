/*
 * Keeps only the raw rows whose second column starts with "Cluster" and turns each into a
 * five-value row for charting cluster waits. Execute builds a deferred LINQ query and runs it
 * once, at ToArray. Cells pass through the two helpers, so null, DBNull or unconvertible values
 * become 0.0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// Cluster Event Aggregates for charting the Cluster Waits
    /// </summary>
    public class RACClusterEventAgg : MarshalByRefObject
    {
        public RACClusterEventAgg()
        {
        }

        private double ToDouble(object obj)
        {
            double result = 0.0;

            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    result = Convert.ToDouble(obj);
                }
            }
            catch
            {
            }
            return result;
        }

        private string ToString(object obj)
        {
            string result = "";

            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    result = Convert.ToString(obj);
                }
            }
            catch
            {
            }
            return result;
        }


        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] result = null;

            // Only rows that pass the filter need at least 11 columns; columns 10 and 9 come out
            // swapped, so output index 3 holds source column 10.
            var output = from rowArray in data
                         where ToString(rowArray[1]).StartsWith("Cluster")
                         select (new object[]
                             {  
                                 ToString(rowArray[0]),
                                 ToDouble(rowArray[2]),
                                 ToDouble(rowArray[3]),
                                 ToDouble(rowArray[10]),
                                 ToDouble(rowArray[9])
                             }
                             );

            
            result = output.ToArray();
            return result;
        }
    }
}
