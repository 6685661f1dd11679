/*
 * Builds, for each cell host and cell disk, the summed read time, the summed write time and the
 * small-read time per request from cell I/O latency metric rows. Three queries scan the same
 * input: one passes CD_IO_TM_R_SM_RQ rows through as they are, and two group and sum the read and
 * write time metrics by host and disk. The read and write sums are joined on host and disk, and
 * that result is joined with the per-request rows to give host, disk, read sum, write sum and
 * per-request value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Dynamic;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellIOLatency : MarshalByRefObject
    {
        /// <summary>
        /// Yields 0 for null, DBNull or a value that fails conversion, because the exception is
        /// swallowed.
        /// </summary>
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

        // ------------------------------  //
        public object[][] Execute(
        object[][] data,
        Dictionary<string, object> parameters)
        {
            object[][] _data = null;

            // These rows are not grouped, so two rows for one host and disk both reach the final
            // join and give two output rows. A row whose disk is null never matches, because the
            // joined side only holds disks that passed a null check.
            var sumBy0 = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Select(a => new { a, cellMetricDef = a.a.rowArray[1] as string })
                .Where(a => a.cellMetricDef != null && a.a.a.rowArray[2] != null
                && a.cellMetricDef == "CD_IO_TM_R_SM_RQ"
            )
            .Select(a => new object[]
            {
                a.a.a.cellHost,
                a.a.cellDisk,
                Convert.ToDouble(a.a.a.rowArray[2])
            });

            var sumBy2__ = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Select(a => new { a, cellMetricDef = a.a.rowArray[1] as string })
                .Where(a => a.cellMetricDef != null && a.a.cellDisk != null 
                && (a.cellMetricDef == "CD_IO_TM_R_LG" || a.cellMetricDef == "CD_IO_TM_R_SM")
            ).GroupBy(g => new
            {
                cellHost = g.a.a.cellHost,
                cellDisk = g.a.cellDisk
            }, a => a.a.a.rowArray)
            .Select(g => new object[]
            {
                g.Key.cellHost,
                g.Key.cellDisk,
                g.Sum(ra => Convert.ToDouble(ra[2]))
            });

            // Uses the same grouping as the read sums, here for the large and small write time
            // metrics.
            var sumBy2_ = data.Select((rowArray) => new
            {
                rowArray,
                cellHost = rowArray[0] as string
            }).Select(a => new { a, cellDisk = a.rowArray[6] as string })
                .Select(a => new { a, cellMetricDef = a.a.rowArray[1] as string })
                .Where(a => a.cellMetricDef != null && a.a.cellDisk != null
                && (a.cellMetricDef == "CD_IO_TM_W_LG" || a.cellMetricDef == "CD_IO_TM_W_SM")
            ).GroupBy(g => new
            {
                cellHost = g.a.a.cellHost,
                cellDisk = g.a.cellDisk
            }, a => a.a.a.rowArray)
            .Select(g => new object[]
            {
                g.Key.cellHost,
                g.Key.cellDisk,
                g.Sum(ra => Convert.ToDouble(ra[2]))
            });


            // The join key is host plus disk, so a disk name found on two hosts pairs each host's
            // read row with that host's write row only.
            var res = sumBy2__.Select(r => new { r, cellDisk = r[1] })
                .Join(sumBy2_, a => new { host = a.r[0], disk = a.cellDisk }, w => new { host = w[0], disk = w[1] }, (a, w) => new object[] { a.r[0], a.r[1], a.r[2], w[2] });

            // This is also an inner join, so a host and disk with read and write sums but no
            // per-request row is left out.
            var res_2 = res.Select(c => new { c, cellDisk = c[1] })
                .Join(sumBy0, a => new { host = a.c[0], disk = a.cellDisk }, a => new { host = a[0], disk = a[1] }, (c, a) => new object[] { c.c[0], c.c[1], c.c[2], c.c[3], a[2] });

            // None of the three queries runs until ToArray enumerates the joins.
            _data = res_2.ToArray();
            return _data;
        }
        // ------------------------------  //

    }
}
