using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance be used by reference across application
    /// domain boundaries.
    /// </summary>
    public class LinqIoStatFileDatafiles : MarshalByRefObject
    {
        public LinqIoStatFileDatafiles() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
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
            // Null, DBNull and any failed conversion give the empty string, so the string
            // comparisons in Execute never see null.
            string value = "";
            try
            {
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

            // Columns 0–2 become strings, and columns 3–8 and 11–21 become doubles. Columns 9 and
            // 10 are left out, so output positions shift from index 9 on: input 11 becomes output
            // 9, and input 21 becomes output 19. Every input row needs at least 22 entries or the
            // indexing throws. The filter runs after the projection, so every row is converted
            // first. Only rows whose first entry exactly equals "Data File" or "Temp File"
            // (case-sensitive) remain.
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
                    bufferBusyWaits = ToDouble(rowArray[17]),
                    bufferBusyTime = ToDouble(rowArray[18]),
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
                    ts.bufferBusyWaits,
                    ts.bufferBusyTime,
                    ts.waitCount,
                    ts.timeWaited,
                    ts.minWaitTime
                })
                .Where(ra => ToString(ra[0]) == "Data File" || ToString(ra[0]) == "Temp File").ToArray();

            return finalResult;
        }
    }
}
