/*
 * Totals the per-second small and large read and write request rates for each disk on each cell
 * host, then ranks the disks from busiest to least busy. Execute reads rows by position: column 0
 * is the host, column 1 the metric name, column 2 the value and column 6 the disk. A first LINQ
 * query filters the rows and groups them into [disk, host, total] arrays. A second query sorts
 * those arrays. Neither query runs until the final ToArray.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets a caller in another application domain use an instance
    /// through a proxy rather than a copy.
    /// </summary>
    public class ExaCellDiskIO : MarshalByRefObject
    {
        private double ToDouble(object obj)
        {
            double ret = 0;
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    ret = Convert.ToDouble(obj);
                }
            }
            catch { }
            return ret;
        }
        /// <summary>
        /// Follows the same pattern for text: null, DBNull or a failed conversion all yield an
        /// empty string.
        /// </summary>
        private string ToString(object obj)
        {
            string ret = "";
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    ret = Convert.ToString(obj);
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Each row must hold at least seven elements because column 6 is indexed. A shorter row
        /// raises IndexOutOfRangeException once the query is enumerated.
        /// </summary>
        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] retVal = null;
            var results = data.Select(rowArray =>
                                       new
                                       {
                                           rowArray = rowArray,
                                           cellHost = Convert.ToString(rowArray[0] ?? "")
                                       }
                              ).Select(a =>
                                        new
                                        {
                                            metricRow = a,
                                            cellDisk = Convert.ToString(a.rowArray[6] ?? "")
                                        }
                                               ).Select(a =>
                                        new
                                        {
                                            metricRow = a,
                                            metricDef = Convert.ToString(a.metricRow.rowArray[1] ?? "")
                                        }
                                 ).Where(a =>
                                  a.metricRow.metricRow.cellHost != "" && a.metricRow.cellDisk != "" && a.metricDef != "" &&
                                  (a.metricDef == "CD_IO_RQ_R_SM_SEC" || a.metricDef == "CD_IO_RQ_R_LG_SEC" ||
                                  a.metricDef == "CD_IO_RQ_W_SM_SEC" || a.metricDef == "CD_IO_RQ_W_LG_SEC")
                          ).GroupBy(a => new
                          {
                              cellDisk = a.metricRow.cellDisk,
                              cellHost = a.metricRow.metricRow.cellHost
                          },
                      a => a.metricRow.metricRow.rowArray
                      ).Select(g =>
                      new object[] {
                          g.Key.cellDisk, g.Key.cellHost,
                          g.Sum(ra => Convert.ToDouble(ra[2]))
                          }
                  );


            // Sorts by total, highest first; equal totals fall back to disk name ascending. For
            // example, D1 and D2 both at 15 come out as D1 then D2, and both come before any disk
            // at 12. The output keeps the [disk, host, total] column order.
            var finalv = results.Select(cellStat => new
                        {
                            cellStat = cellStat,
                            CellNode = Convert.ToString(cellStat[1]),
                            DiskIOValue = Convert.ToDouble(cellStat[2]),
                            DiskName = Convert.ToString(cellStat[0])
                        })
                        .OrderByDescending(a => a.DiskIOValue)
                        .ThenBy(a => a.DiskName)
                        .Select(a =>
                                 new object[]{
                                     a.DiskName,
                                     a.CellNode,
                                     a.DiskIOValue
                                     }
                             );


            // Filtering, grouping, summing and sorting all happen here, because both queries are
            // deferred. An empty input, or no row with one of the four metrics, gives an empty
            // array.
            retVal = finalv.ToArray();
            return retVal;
        }
    }
}
