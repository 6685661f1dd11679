/*
 * Builds a separate top-20 list of file IO rows for each tablespace, ordered by tablespace name.
 * Execute first collects the distinct column 2 names of data-file and temp-file rows and sorts
 * them ascending. For each name it then rescans all of data, projects the matching rows to the
 * same 18-value shape as the file top 20, keeps the 20 largest by column 7 and joins the lists
 * together. All queries are deferred and run at the final ToArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// File IO stats partitioned by Tablespace Name
    /// Top 20 for each tablespace
    /// </summary>
    public class RACLinqIostatFileTop20PerTablespace : MarshalByRefObject
    {
        public RACLinqIostatFileTop20PerTablespace()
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

        /// <summary>
        /// A null or DBNull tablespace name becomes an empty string, so such rows form one group
        /// whose empty name sorts first.
        /// </summary>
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

            // This pass reads only columns 0 and 2, so here a row needs just three columns.
            var q = from rowArray in data
                    let TablespaceName = ToString(rowArray[2])

                    where (ToString(rowArray[0]) == "Data File" || ToString(rowArray[0]) == "Temp File")

                    select TablespaceName;

            // Distinct gives each tablespace exactly one list; without it, a name seen on n rows
            // would emit its list n times.
            var q2 = q.Distinct().OrderBy(ra => ra); // List of distinct Tablespace Names

            // Rows match on column 2 alone, with no file-type test, so every row with a listed
            // name is ranked and needs 22 columns. Each list is cut to 20 after a descending sort
            // on column 7: tablespaces with 25, 4 and 30 rows give 20 + 4 + 20 = 44 rows.
            result = q2.SelectMany(name => 
                                                (
                                                    from rowArray in data
                                                    where ToString(rowArray[2]) == name
                                                    select new object[]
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
                                        .OrderBy(ra => -ToDouble(ra[7])).Take(20)
                    ).ToArray();

            return result;
        }
    }
}
