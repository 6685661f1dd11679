using System;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqIoStatTablespace : MarshalByRefObject
    {
        public LinqIoStatTablespace() { }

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
            string value = "";
            try
            {
                // Null, DBNull and failed conversions yield "", so a missing group key falls into
                // the "" group.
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

            // Each group is built from rows that matched, so it is never empty and Aggregate never
            // throws. Output entry 1 joins column 1 of each row with commas in input order. For
            // two rows with column 1 "a" and "b" and column 3 values 4 and 6, entries 1 and 2 are
            // "a,b" and 10. Entries 2–17 sum input columns 3–8 and then 11–18. Rows need at least
            // 19 entries. The final OrderBy compares the keys as objects, which here are strings.
            finalResult = data.Select(rowArray => new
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
            .Select(tablespaceNames => new object[] {
                tablespaceNames.Key,
                tablespaceNames.Select(ra => ToString(ra[1])).Aggregate((fileNames, fileName) => fileNames + "," + fileName),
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
                tablespaceNames.Sum(ra => ToDouble(ra[17])),
                tablespaceNames.Sum(ra => ToDouble(ra[18])),
               }).OrderBy(tablespaceNames => tablespaceNames[0])
                .ToArray();

            return finalResult;
        }
    }
}
