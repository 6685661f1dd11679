/*
 * Ranks groups of data-file and temp-file rows, keyed by column 2, and returns at most 20 summary
 * rows. result_RemoveNull filters, groups and sums the rows into 16-entry arrays. result_Sort
 * orders those arrays, and Take(20) trims the result. Both queries are lazy, so nothing runs until
 * ToArray.
 */
using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqIoStatTablespaceTop20 : MarshalByRefObject
    {
        public LinqIoStatTablespaceTop20() { }

        //data manipulation methods
        private double ToDouble(object obj)
        {
            double value = 0;
            try
            {
                // Null, DBNull and unconvertible values count as 0 in every sum.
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
                // Null, DBNull and failed conversions yield "", so such rows share the "" group
                // key.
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

            // Output entry 1 is a combined total of columns 5 and 6 per row. A group with rows
            // (5=10, 6=5) and (5=20, 6=0) gets 35. Entries 2–13 sum columns 3–8 and 11–16, and
            // entries 14–15 sum columns 17 and 18. Rows need at least 19 entries.
            var result_RemoveNull = data.Select(rowArray => new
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
            .GroupBy(ca => ca.tablespaceName, ca => ca.el.rowArray)
            .Select(tablespaceNames => new
            {
                tablespaceName = tablespaceNames.Key,
                storageRead = tablespaceNames.Sum(ra => ToDouble(ra[5]) + ToDouble(ra[6])),
                readOps = tablespaceNames.Sum(ra => ToDouble(ra[3])),
                readMB = tablespaceNames.Sum(ra => ToDouble(ra[4])),
                reads = tablespaceNames.Sum(ra => ToDouble(ra[5])),
                readCachedMB = tablespaceNames.Sum(ra => ToDouble(ra[6])),
                readCachedOps = tablespaceNames.Sum(ra => ToDouble(ra[7])),
                minReadTime = tablespaceNames.Sum(ra => ToDouble(ra[8])),
                writeOps = tablespaceNames.Sum(ra => ToDouble(ra[11])),
                writeMB = tablespaceNames.Sum(ra => ToDouble(ra[12])),
                writes = tablespaceNames.Sum(ra => ToDouble(ra[13])),
                writeCachedOps = tablespaceNames.Sum(ra => ToDouble(ra[14])),
                writeCachedMB = tablespaceNames.Sum(ra => ToDouble(ra[15])),
                writeCached = tablespaceNames.Sum(ra => ToDouble(ra[16])),
                waitCount = tablespaceNames.Sum(ra => ToDouble(ra[17])),
                timeWaited = tablespaceNames.Sum(ra => ToDouble(ra[18]))
            })
            .Select(ew => new
            {
                name = ew.tablespaceName, 
                ts = new object[] 
                {
                    ew.tablespaceName, 
                    ew.storageRead,
                    ew.readOps,                
                    ew.readMB,                
                    ew.reads,                
                    ew.readCachedMB,                
                    ew.readCachedOps,                
                    ew.minReadTime,
                    ew.writeOps,                
                    ew.writeMB,                
                    ew.writes,                
                    ew.writeCachedOps,                
                    ew.writeCachedMB,                
                    ew.writeCached,                
                    ew.waitCount,                
                    ew.timeWaited
                }
            })
            .Select(ts => new
            {
                ts = ts.ts,
                name = ts.name
            });

            // Sorts by entry 1, highest first, comparing the boxed doubles. Groups with equal
            // totals are ordered by name.
            var result_Sort = result_RemoveNull.Select(ts => new
            {
                ts = ts,
                total = ts.ts[1]
            })
            .OrderByDescending(ts => ts.total).ThenBy(ts => ts.ts.name).Select(ew => ew.ts.ts);

            // Take(20) returns every group when there are fewer than 20.
            finalResult = result_Sort.Take(20).ToArray();

            return finalResult;
        }
    }
}
