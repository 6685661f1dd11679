/*
 * Rolls data-file and temp-file rows up per tablespace and returns the 20 tablespaces with the
 * largest combined total. Execute groups rows by column 2 and emits one 17-value row per group.
 * That row holds the name, the total of columns 5 and 6, the sums of columns 3-8 and 11-16, and
 * three ratios of summed columns. The rows are then sorted and trimmed. Cells go through the
 * helpers, so null, DBNull and unconvertible values count as zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// Tablespace IO Stats
    /// </summary>
    public class RACLinqIostatTablespaceTop20 : MarshalByRefObject
    {
        public RACLinqIostatTablespaceTop20()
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

            // Each grouped row needs at least 19 columns because index 18 is read. Each ratio
            // checks its summed divisor for zero and returns 0 instead, because double division
            // would give NaN or Infinity rather than throw. Example: column 16 summing to 300 over
            // a column 14 sum of 100 gives Average_Read_Time 3. With column 15 at 100 and column
            // 13 at 100, Average_Time is (300 + 100) / (100 + 100) = 2.
            var q = from rowArray in data
                    let FileTypeName = ToString(rowArray[0])
                    let TablespaceName = ToString(rowArray[2])
                    where (FileTypeName == "Data File" || FileTypeName == "Temp File")
                    group rowArray by TablespaceName into tablespaceNames

                    select new object[]  
                             {  
                                 tablespaceNames.Key,
                                 tablespaceNames.Sum(ra => ToDouble(ra[5]) + ToDouble(ra[6])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[3])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[4])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[5])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[6])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[7])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[8])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[11])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[12])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[13])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[14])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[15])),
                                 tablespaceNames.Sum(ra => ToDouble(ra[16])),
                                 
                                 tablespaceNames.Sum(ra => ToDouble(ra[17])) == 0 ? 
                                    0:
                                    tablespaceNames.Sum(ra => ToDouble(ra[18])) / tablespaceNames.Sum(ra => ToDouble(ra[17])),
                                 
                                 // Average_Read_Time
                                 tablespaceNames.Sum(ra => ToDouble(ra[14])) == 0 ?
                                    0 :
                                    tablespaceNames.Sum(ra => ToDouble(ra[16])) / tablespaceNames.Sum(ra => ToDouble(ra[14])),

                                 // Average_Time
                                (tablespaceNames.Sum(ra => ToDouble(ra[13])) + tablespaceNames.Sum(ra => ToDouble(ra[14]))) == 0 ?
                                    0 :
                                    (tablespaceNames.Sum(ra => ToDouble(ra[16])) + tablespaceNames.Sum(ra => ToDouble(ra[15]))) / 
                                    (tablespaceNames.Sum(ra => ToDouble(ra[13])) + tablespaceNames.Sum(ra => ToDouble(ra[14])))


                             }
                             ;


            // Sorts by output index 1, the column 5 plus column 6 total, descending, and breaks
            // ties by name ascending. Totals of 50 for B, 50 for A and 80 for C give C, A, B. Both
            // keys are boxed objects compared through the default comparer.
            var output = from ts in q.ToArray()
                         select new { ts, name = ts[0] } into ci
                         select new { ci, total = ci.ts[1] } into c
                         orderby c.total descending, c.ci.name
                         select c.ci.ts;

            // When there are fewer than 20 groups, all of them are returned.
            result = output.Take(20).ToArray();
            return result;
        }
    }
}
