/*
 * Picks the 20 data-file or temp-file rows with the largest value in column 7. Execute first turns
 * every row into 18 typed values: columns 0-2 become strings and columns 3-8, 11-16 and 19-21
 * become doubles. It then filters, sorts and trims that projection. Null, DBNull and unconvertible
 * cells become 0.0 or an empty string through the helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// File IO Stats top 20
    /// </summary>
    public class RACLinqIostatFileTop20 : MarshalByRefObject
    {
        public RACLinqIostatFileTop20()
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

            // The projection runs over all rows before the filter, so every input row, even one
            // dropped later, needs at least 22 columns or indexing throws.
            var q = from rowArray in data
                    select (new object[]
                             {  
                                 ToString(rowArray[0]),
                                 ToString(rowArray[1]),
                                 ToString(rowArray[2]),
                                 ToDouble(rowArray[3]),
                                 ToDouble(rowArray[4]),
                                 ToDouble(rowArray[5]),
                                 ToDouble(rowArray[6]),
                                 ToDouble(rowArray[7]),
                                 ToDouble(rowArray[8]),
                                 ToDouble(rowArray[11]),
                                 ToDouble(rowArray[12]),
                                 ToDouble(rowArray[13]),
                                 ToDouble(rowArray[14]),
                                 ToDouble(rowArray[15]),
                                 ToDouble(rowArray[16]),
                                 ToDouble(rowArray[19]),
                                 ToDouble(rowArray[20]),
                                 ToDouble(rowArray[21])
                             }
                             )
                             ;

            // Projected index 7 is still source column 7, because all the skipped columns come
            // later. Negating it sorts descending: 5, 12, 9 become 12, 9, 5, and equal values keep
            // input order because OrderBy is stable.
            var output = from ra in q.ToArray()
                         where (ToString(ra[0]) == "Data File" || ToString(ra[0]) == "Temp File")
                         orderby -ToDouble(ra[7]) // in DESCENDING order
                         select ra;

            // Returns fewer than 20 rows, or none, when fewer rows pass the filter.
            result = output.Take(20 ).ToArray();
            return result;
        }
    }
}
