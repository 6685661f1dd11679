/*
 * For each distinct column-2 value found on data-file or temp-file rows, returns up to 20 rows
 * carrying that value, highest output column 7 first. The first query collects the distinct
 * values. The second re-reads data once per value and concatenates the per-value results in the
 * order of those values.
 */
using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqIostatFileTop20PerTablespace : MarshalByRefObject
    {
        public LinqIostatFileTop20PerTablespace() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
                // Null, DBNull and failed conversions become 0.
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
                // Null, DBNull and failed conversions give "", which can also appear as a
                // collected value.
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

            // Only column 2 text survives this query, so tablespaceNames is a lazy sequence of
            // strings. A value appears once for each matching row until Distinct is applied.
            var tablespaceNames = data.Select(rowArray => new
            {
                rowArray = rowArray,
                fileTypeName = ToString(rowArray[0])
            })
            .Select(ca => new
            {
                el = ca,
                tablespaceName = ToString(ca.rowArray[2])
            })
            .Where(ca => ca.el.fileTypeName == "Data File" || ca.el.fileTypeName == "Temp File")
            .Select(ca => ca.tablespaceName);

            // Ra[0] is the first character of each string, so values are ordered by that character
            // only. Values that share a first character keep their Distinct order, because OrderBy
            // is stable.
            tablespaceNames = tablespaceNames.Distinct().OrderBy(Ra => Ra[0]);

            // The inner query matches on column 2 alone and does not check the file type again, so
            // any row with that value is included. Each row is reshaped to 18 entries, with input
            // 11 becoming output 9 and input 19 becoming output 15. Rows are then sorted
            // descending on output entry 7, and Take(20) caps each value separately. With three
            // values, the result holds up to 60 rows.
            finalResult = (
                from name in tablespaceNames
                from iostats in data
                    .Where(rowArray => ToString(rowArray[2]) == name)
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
                .OrderBy(ra => -ToDouble(ra[7])).Take(20)
                select iostats).ToArray();

            return finalResult;
        }
    }
}
