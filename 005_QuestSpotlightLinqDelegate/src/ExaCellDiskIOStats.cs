/*
 * Turns a flat set of metric rows into one combined row per cell host and disk. Execute reads the
 * host from column 0, the disk from column 1, the value from column 2 and the metric name from
 * column 6. It builds eight filter-and-sum queries, each matching a pair of metric names, and
 * grouping and summing by host and disk. Inner joins then merge those sums into ten-column rows.
 * The queries are deferred, so no row is read until Execute calls ToArray at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another AppDomain hold a proxy to an
    /// instance instead of a serialized copy.
    /// </summary>
    public class ExaCellDiskIOStats : MarshalByRefObject
    {

        private double ToDouble(object obj)
        {
            double ret = 0;
            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    // A string such as "12.5" is parsed with the current culture, so "abc" throws
                    // and falls through to the default 0.
                    ret = Convert.ToDouble(obj);
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Converts a cell value to string, giving "" for null, DBNull or a failed conversion, so a
        /// caller never gets null.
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

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            // The output columns are host, disk, q1 (RQ_R_*_SEC), q2 (RQ_W_*_SEC), q5
            // (BY_R_*_SEC), q4 (BY_W_*_SEC), q12 (BY_R_*), q11 (BY_W_*), q21 (RQ_R_*) and q22
            // (RQ_W_*), in that order. This order follows from which side each join puts first.
            // For example, q6 joins q5 to q4, so the read sum comes before the write sum.
            // Reordering a join swaps output columns for any consumer that reads them by position.
            object[][] ret = null;

            // CD_IO_RQ_R_SM_SEC
            var q1 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_RQ_R_SM_SEC" || a.a.cellMetricDef == "CD_IO_RQ_R_LG_SEC")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // CD_IO_RQ_W_SM_SEC
            var q2 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_RQ_W_SM_SEC" || a.a.cellMetricDef == "CD_IO_RQ_W_LG_SEC")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // combine read & write
            var q3 =
                from requests in (
                    from r in q1
                    select new { r = r, cellDisk = r[1] })
                join w in q2 on new { host = requests.r[0], disk = requests.cellDisk } equals new { host = w[0], disk = w[1] }
                select new object[] { requests.r[0], requests.r[1], requests.r[2], w[2] };

            // CD_IO_BY_W_LG_SEC
            var q4 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_BY_W_LG_SEC" || a.a.cellMetricDef == "CD_IO_BY_W_SM_SEC")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // CD_IO_BY_R_LG_SEC
            var q5 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_BY_R_LG_SEC" || a.a.cellMetricDef == "CD_IO_BY_R_SM_SEC")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // combine read & write
            var q6 =
                from requests in (
                    from r in q5
                    select new { r = r, cellDisk = r[1] })
                join w in q4 on new { host = requests.r[0], disk = requests.cellDisk } equals new { host = w[0], disk = w[1] }
                select new object[] { requests.r[0], requests.r[1], requests.r[2], w[2] };

            // CD_IO_BY_W_LG
            var q11 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_BY_W_LG" || a.a.cellMetricDef == "CD_IO_BY_W_SM")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // CD_IO_BY_R_LG
            var q12 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_BY_R_LG" || a.a.cellMetricDef == "CD_IO_BY_R_SM")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // combine read & write
            var q13 =
                from requests in (
                    from r in q12
                    select new { r = r, cellDisk = r[1] })
                join w in q11 on new { host = requests.r[0], disk = requests.cellDisk } equals new { host = w[0], disk = w[1] }
                select new object[] { requests.r[0], requests.r[1], requests.r[2], w[2] };

            // CD_IO_RQ_R_LG
            var q21 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_RQ_R_LG" || a.a.cellMetricDef == "CD_IO_RQ_R_SM")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // CD_IO_RQ_W_LG
            var q22 =
                    from rowArray in data
                    select new { rowArray = rowArray, cellHost = Convert.ToString(rowArray[0] != null ? rowArray[0] : "") } into a
                    select new { a = a, cellMetricDef = Convert.ToString(a.rowArray[6] != null ? a.rowArray[6] : "") } into a
                    select new { a = a, cellDisk = Convert.ToString(a.a.rowArray[1] != null ? a.a.rowArray[1] : "") } into a
                    where a.a.a.cellHost != "" && a.cellDisk != "" && a.a.cellMetricDef != ""
                    && (a.a.cellMetricDef == "CD_IO_RQ_W_LG" || a.a.cellMetricDef == "CD_IO_RQ_W_SM")
                    group a.a.a.rowArray by new { a.a.a.cellHost, a.cellDisk } into g
                    select new object[] { g.Key.cellHost, g.Key.cellDisk, g.Sum(ra => Convert.ToDouble(ra[2])) };

            // combine read & write
            var q23 =
                from requests in (
                    from r in q21
                    select new { r = r, cellDisk = r[1] })
                join w in q22 on new { host = requests.r[0], disk = requests.cellDisk } equals new { host = w[0], disk = w[1] }
                select new object[] { requests.r[0], requests.r[1], requests.r[2], w[2] };


            // combine request rates and MB rates
            var q30 =
                from requests in q3
                join mb in q6
                    on new { host = requests[0], disk = requests[1] } equals new { host = mb[0], disk = mb[1] }
                select new object[] { requests[0], requests[1], requests[2], requests[3], mb[2], mb[3] };

            // combine totals with totals
            var q31 =
                from TotalMb in q13
                join TotalRequests in q23
                    on new { host = TotalMb[0], disk = TotalMb[1] } equals new { host = TotalRequests[0], disk = TotalRequests[1] }
                select new object[] { TotalMb[0], TotalMb[1], TotalMb[2], TotalMb[3], TotalRequests[2], TotalRequests[3] };

            // combine rates and totals with rates and totals
            var q32 =
                from RWRates in q30
                join RWTotals in q31
                    on new { host = RWRates[0], disk = RWRates[1] } equals new { host = RWTotals[0], disk = RWTotals[1] }
                select new object[] { RWRates[0], RWRates[1], RWRates[2], RWRates[3], RWRates[4], RWRates[5], RWTotals[2], RWTotals[3], RWTotals[4], RWTotals[5] };



            // Every join is an inner join on host and disk, so a pair reaches the result only if
            // all eight metric groups have at least one row for it. Otherwise that pair is dropped
            // silently. Enumeration happens here and walks the data array once for each filter
            // query, so exceptions from bad rows surface at this line. The anonymous-type join
            // keys compare members with Equals, so the string host and disk keys match by value.
            ret = q32.ToArray();

            // Empty input, or input with no host and disk pair covered by every metric group,
            // yields an empty array, never null.
            return ret;
        }
    }
}
