/*
 * Sums event rows by the category text in column 1, skipping the "Idle - Idle" category, and
 * returns one four-entry row per category in key order.
 */
using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class SystemEvent: MarshalByRefObject
    {
        public SystemEvent() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
                // Null, DBNull and unconvertible values add 0 to the sums.
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    value = Convert.ToDouble(obj);
                }
            }
            catch
            {
            }

            return value;
        }

        private string ToString(object obj)
        {
            string value = "";
            try
            {
                // Null, DBNull and failed conversions give "", so such rows form their own ""
                // category.
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    value = Convert.ToString(obj);
                }
            }
            catch
            {
            }

            return value;
        }

        public Object[][] Execute(Object[][] data, System.Collections.Generic.Dictionary<string, object> parameters)
        {
	        Object[][] finalResult = null;

	        // The output order is key, sum of column 2, sum of column 4, then sum of column 3.
	        // Columns 3 and 4 appear in swapped positions. The ordering is by the string key.
	        var result = data.Where(rowArray => ToString(rowArray[1]) != "Idle - Idle")
	            .GroupBy(rowArray => ToString(rowArray[1]))
                .OrderBy(eventCategories => eventCategories.Key)
                .Select(eventCategories => new object[]
                {
                    eventCategories.Key,
                    eventCategories.Sum(ra => ToDouble(ra[2])),
                    eventCategories.Sum(ra => ToDouble(ra[4])),
                    eventCategories.Sum(ra => ToDouble(ra[3]))
                });

            finalResult = result.ToArray();

            return finalResult;
        }
    }
}
