/*
 * Sums per-second read request rates from cell disk metric rows, grouped by cell host and by the
 * first two characters of the disk name. Execute keeps only the small and large read request
 * metrics and takes a disk type from column 6. It returns one row of host, disk type and summed
 * value for each group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Dynamic;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellDiskTotalReadRequests : MarshalByRefObject
    {
        private double ToDouble(object obj)
        {
            double val = default(double);
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToDouble(obj);
                }
            }
            catch (Exception) { }

            return val;
        }

        /// <summary>
        /// Yields an empty string for null, DBNull or a failed conversion.
        /// </summary>
        private string ToString(object obj)
        {
            string val = "";
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToString(obj);
                }
            }
            catch (Exception) { }

            return val;
        }

        /// <summary>
        /// Distinct cell disk disktype cellhost 
        /// </summary>
        // ------------------------------  //
        public object[][] Execute(
        object[][] data,
        Dictionary<string, object> parameters)
        {
            object[][] _data = null;

            // Column 0 holds the cell host, 1 the metric name, 2 the value and 6 the cell disk;
            // a value that is not a string (such as a database null) reads as null.
            var readSums = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Where(a => a.a.rowArray[1] != null && a.a.rowArray[6] != null && ((a.a.rowArray[1] as string) == "CD_IO_RQ_R_SM_SEC" || (a.a.rowArray[1] as string) == "CD_IO_RQ_R_LG_SEC")
            ).Select(a => new { a, diskType = Convert.ToString(a.cellDisk).Substring(0, 2) })
            .GroupBy(g => new
            {
                cellHost = g.a.a.cellHost,
                diskType = g.diskType
            }, a => a.a.a.rowArray)
            .Select(g => new object[]
           {
                   g.Key.cellHost,
                   g.Key.diskType,
                   g.Sum(ra => Convert.ToDouble(ra[2]))
           });

            // The query runs only here, when ToArray enumerates it. Disk names need at least two
            // characters for Substring(0, 2). For example, a disk named FD_01 on host h1 adds its
            // column 2 value to the h1, FD row, and a null value counts as 0.
            _data = readSums.ToArray();
            return _data;
        }
        // ------------------------------  //
    }
}
