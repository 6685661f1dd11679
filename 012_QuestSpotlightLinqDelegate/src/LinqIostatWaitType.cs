/*
 * Picks rows whose first column starts with "Disk I/O - " and reduces each one to five entries:
 * the category with that text removed, then doubles from columns 1, 3, 6 and 7. Input order is
 * kept.
 */
using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{    
    public class LinqIostatWaitType : MarshalByRefObject
    {
        public LinqIostatWaitType() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
                // Null, DBNull and unconvertible values become 0.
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
                // Null, DBNull and failed conversions give "", which fails the StartsWith test.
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

            // Replace removes every occurrence of the text, not just the leading one, so "Disk I/O
            // - Read" becomes "Read". Rows need at least 8 entries.
            finalResult = data
                .Where(rowArray =>
                    ToString(rowArray[0]).StartsWith("Disk I/O - "))
                .Select(rowArray => new
                {
                    category = ToString(rowArray[0]).Replace("Disk I/O - ", ""),
                    mediaOps = ToDouble(rowArray[1]),
                    mediaMB = ToDouble(rowArray[3]),
                    totalWaits = ToDouble(rowArray[6]),
                    timeWaited = ToDouble(rowArray[7])
                })
                .Select(ts => new object[] 
                {
                    ts.category,
                    ts.mediaOps,
                    ts.mediaMB,
                    ts.totalWaits,
                    ts.timeWaited
                }).ToArray();

            return finalResult;
        }
    }
}
