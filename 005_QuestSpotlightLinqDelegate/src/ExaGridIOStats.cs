/*
 * Builds I/O statistics per host and disk group from metric rows, where column 0 holds the host,
 * column 1 the metric name, column 2 the value and column 6 the disk name. Four queries each pick
 * two metric names and sum their values for every pair of host and first four characters of the
 * disk name. Inner joins on the combined key merge read with write request counts and read with
 * written bytes, then merge both results into one seven-column row per group. Nothing runs until
 * ToArray enumerates the final join.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaGridIOStats : MarshalByRefObject
    {
        /// <summary>
        /// Swallows any conversion error and falls back to 0, so a caller cannot tell a missing
        /// value from a real zero.
        /// </summary>
        double ToDouble(object obj)
        {
            double val = 0;
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToDouble(obj);
                }
            }
            catch { }
            return val;
        }
        string ToString(object obj)
        {
            string val = "";
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    val = Convert.ToString(obj);
                }
            }
            catch { }
            return val;
        }

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] results = null;

            #region GD_IO_RQ_R_SM_SEC AND gd_IO_RQ_R_LG_SEC

            var readsCountedByGridDisks = from objectArray in data
                                          let cellHost = objectArray[0] as string
                                          let cellHost_cellDisk = Convert.ToString(cellHost + "_" + (objectArray[6] as string))
                                          where (objectArray[1] != null && objectArray[6] != null &&
                                                ((objectArray[1] as string) == "GD_IO_RQ_R_SM_SEC" || (objectArray[1] as string) == "GD_IO_RQ_R_LG_SEC"))
                                          let objectN = Convert.ToString(objectArray[6]).Substring(0, 4)
                                          group objectArray by new { cellHost, objectName = objectN } into g // Group by cellHost+objectN
                                          select new object[] { Convert.ToString(g.Key.cellHost + "_" + g.Key.objectName), g.Key.cellHost, g.Key.objectName, g.Sum(ra => Convert.ToDouble(ra[2])) };
            #endregion

            #region GD_IO_RQ_W_SM_SEC AND gd_IO_RQ_W_LG_SEC
            // Same shape as the read query: each row is [key, host, prefix, sum], and the joins
            // match on the key at index 0.
            var writesCountedByGridDisks = from objectArray in data
                                           let cellHost = objectArray[0] as string
                                           let cellHost_cellDisk = Convert.ToString(cellHost + "_" + (objectArray[6] as string))
                                           where (objectArray[1] != null && objectArray[6] != null &&
                                                 ((objectArray[1] as string) == "GD_IO_RQ_W_SM_SEC" || (objectArray[1] as string) == "GD_IO_RQ_W_LG_SEC"))
                                           let objectN = Convert.ToString(objectArray[6]).Substring(0, 4)
                                           group objectArray by new { cellHost, objectName = objectN } into g // Group by cellHost+objectN
                                           select new object[] { Convert.ToString(g.Key.cellHost + "_" + g.Key.objectName), g.Key.cellHost, g.Key.objectName, g.Sum(ra => Convert.ToDouble(ra[2])) };
            // An inner join, so a group that has reads but no writes, or writes but no reads, is
            // dropped; the write sum is appended at index 4.
            var reads_writes = from requests in readsCountedByGridDisks
                               join writes in writesCountedByGridDisks
                               on requests[0] equals writes[0]
                               select new object[] { requests[0], requests[1], requests[2], requests[3], writes[3] };

            #endregion

            #region GD_IO_BY_W_LG_SEC AND GD_IO_BY_W_SM_SEC
            // Byte totals use the same grouping and key as the request counts, so the later joins
            // line up.
            var bytes_written = from objectArray in data
                                let cellHost = objectArray[0] as string
                                let cellHost_cellDisk = Convert.ToString(cellHost + "_" + (objectArray[6] as string))
                                where (objectArray[1] != null && objectArray[6] != null && ((objectArray[1] as string) == "GD_IO_BY_W_LG_SEC"
                                                || (objectArray[1] as string) == "GD_IO_BY_W_SM_SEC"))
                                let objectN = Convert.ToString(objectArray[6]).Substring(0, 4)
                                group objectArray by new { cellHost, objectName = objectN } into g // Group by cellHost+objectN
                                select new object[] { Convert.ToString(g.Key.cellHost+"_"+g.Key.objectName), g.Key.cellHost, g.Key.objectName, g.Sum(ra => Convert.ToDouble(ra[2])) };
            #endregion
            #region GD_IO_BY_R_LG_SEC AND  GD_IO_BY_R_SM_SEC

            var bytes_read = from objectArray in data
                             let cellHost = objectArray[0] as string
                             let cellHost_cellDisk = Convert.ToString(cellHost + "_" + (objectArray[6] as string))
                             where (objectArray[1] != null && objectArray[6] != null && ((objectArray[1] as string) == "GD_IO_BY_R_LG_SEC"
                                    || (objectArray[1] as string) == "GD_IO_BY_R_SM_SEC"))
                             let objectN = Convert.ToString(objectArray[6]).Substring(0, 4)
                             group objectArray by new { cellHost, objectName = objectN } into g // Group by cellHost+objectN
                             select new object[] { Convert.ToString(g.Key.cellHost + "_" + g.Key.objectName), g.Key.cellHost, g.Key.objectName, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // Produces [key, host, prefix, bytesRead, bytesWritten]; again only groups present in
            // both byte queries survive.
            var bytes_read_written = from requests in bytes_read
                                     join mb in bytes_written
                                     on requests[0] equals mb[0]
                                     select new object[] { requests[0], requests[1], requests[2], requests[3], mb[3] };

            // Final row: [key, host, prefix, readRequests, writeRequests, bytesRead,
            // bytesWritten]. A group must appear in all four queries to reach the result.
            var cellIoStats_cellGroup = from requests in reads_writes
                                        join mb in bytes_read_written
                                        on requests[0] equals mb[0]
                                        select new object[] { requests[0], requests[1], requests[2], requests[3], requests[4], mb[3], mb[4] };
            #endregion

            // ToArray runs the whole chain, with each of the four queries scanning data
            // separately, and any exception from Substring or Convert surfaces here.
            results = cellIoStats_cellGroup.ToArray<object[]>();
            return results;
        }
    }

}
