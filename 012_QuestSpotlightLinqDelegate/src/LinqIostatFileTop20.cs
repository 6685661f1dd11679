using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqIostatFileTop20 : MarshalByRefObject
    {
        public LinqIostatFileTop20() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
                // Null, DBNull and unconvertible values become 0, so such rows sort as 0.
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
                // Null, DBNull and failed conversions give "", which never matches the type
                // filter.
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

            // Input columns 9, 10, 17 and 18 are left out, so input 11 becomes output 9 and input
            // 19 becomes output 15. Rows need at least 22 entries. Sorting on the negated output
            // entry 7 (input column 7) gives descending order. OrderBy is stable, so ties keep
            // input order. Take(20) returns fewer when fewer rows match.
            finalResult = data
                .Select(rowArray => new
                {
                    fileType = ToString(rowArray[0]),
                    tablespaceName = ToString(rowArray[1]),
                    fileName = ToString(rowArray[2]),
                    readOps = ToDouble(rowArray[3]),
                    readMB = ToDouble(rowArray[4]),
                    reads = ToDouble(rowArray[5]),
                    readCachedMB = ToDouble(rowArray[6]),
                    readCachedOps = ToDouble(rowArray[7]),
                    minReadTime = ToDouble(rowArray[8]),
                    writeOps = ToDouble(rowArray[11]),
                    writeMB = ToDouble(rowArray[12]),
                    writes = ToDouble(rowArray[13]),
                    writeCachedOps = ToDouble(rowArray[14]),
                    writeCachedMB = ToDouble(rowArray[15]),
                    writeCached = ToDouble(rowArray[16]),
                    waitCount = ToDouble(rowArray[19]),
                    timeWaited = ToDouble(rowArray[20]),
                    minWaitTime = ToDouble(rowArray[21])
                })
                .Select(ts => new object[] 
                {
                    ts.fileType, 
                    ts.tablespaceName, 
                    ts.fileName, 
                    ts.readOps,
                    ts.readMB,
                    ts.reads,
                    ts.readCachedMB,
                    ts.readCachedOps,
                    ts.minReadTime,
                    ts.writeOps,
                    ts.writeMB,
                    ts.writes,
                    ts.writeCachedOps,
                    ts.writeCachedMB,
                    ts.writeCached,
                    ts.waitCount,
                    ts.timeWaited,
                    ts.minWaitTime
                })
                .Where(ra => ToString(ra[0]) == "Data File" || ToString(ra[0]) == "Temp File")
                .OrderBy(ra => -ToDouble(ra[7])).Take(20).ToArray();

            return finalResult;
        }
    }
}
