/*
 * Sums column 10 over four row sets, each picked by a column 1 code (CD_IO_TM_R_SM or
 * CD_IO_RQ_R_SM) and a column 6 prefix (FD_ or CD_). Each set collapses to at most one row tagged
 * "Results", and that tag is the join key that pairs the four sums. Execute returns one row of
 * four doubles, or an empty array when any set has no matching rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Quest.Spotlight.LinqDelegate
{
    public class ExaCellTimeSavedByFlashCache : MarshalByRefObject
    {
        public ExaCellTimeSavedByFlashCache()
        {
        }

        double ToDouble(object obj)
        {
            double t = 0;
            try {
            if (obj != null && obj != DBNull.Value)
            {
                t = Convert.ToDouble(obj);
            }
            }
            catch {}
            return t;
        }

        /// <summary>
        /// Gives an empty string for null, DBNull or a failed conversion, so the equality and
        /// StartsWith tests below never receive null.
        /// </summary>
        string ToString(object obj)
        {
            string s = "";
            try {
            if (obj != null && obj != DBNull.Value)
            {
                s = Convert.ToString(obj);
            }
            }
            catch {}
            return s;
        }

        public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
        {
            object[][] result = null;
            // The Where fixes column 1 to one code, so GroupBy yields at most one group; for
            // example, two matching rows with column 10 values 2 and 3 give ["Results", "FlashDisk
            // CD_IO_TM_R_SM", 5.0]. Every row needs index 6 for the projections, but column 10 is
            // read only from matching rows.
            var fdMisses = data
                .Select(rowArray => new { rowArray, cellMetricDef = ToString(rowArray[1]) })
                .Select(a => new { a, cellFDisk = ToString(a.rowArray[6]) })
                .Where(a => a.a.cellMetricDef != null && a.a.cellMetricDef == "CD_IO_TM_R_SM" &&
                    a.cellFDisk.StartsWith("FD_"))
                .GroupBy(a => a.a.cellMetricDef, a => a.a.rowArray)
                .Select(g => new object[] { "Results",
                    "FlashDisk " + Convert.ToString(g.Key),
                    g.Sum(ra => ToDouble(ra[10]))
                });

            // The two-character prefix projection runs on every row before the filter, so it has
            // to accept column 6 values shorter than two characters.
            var fdRequests = data
                .Select(rowArray => new { rowArray, cellMetricDef = ToString(rowArray[1]) })
                .Select(a => new { a, cellFDisk = ToString(a.rowArray[6]) })
                .Select(a => new { a, cellFD = a.cellFDisk.Length < 2 ? a.cellFDisk : a.cellFDisk.Substring(0, 2) })
                .Where(a => a.a.a.cellMetricDef != null && a.a.a.cellMetricDef == "CD_IO_RQ_R_SM" &&
                    a.a.cellFDisk.StartsWith("FD_"))
                .GroupBy(a => a.a.a.cellMetricDef, a => a.a.a.rowArray)
                .Select(g => new object[] { "Results",
                    "FlashDisk " + Convert.ToString(g.Key),
                    g.Sum(ra => ToDouble(ra[10]))
                });

            // Same as fdMisses, but for column 6 values starting with "CD_".
            var hdMisses = data
                .Select(rowArray => new { rowArray, cellMetricDef = ToString(rowArray[1]) })
                .Select(a => new { a, cellHDisk = ToString(a.rowArray[6]) })
                .Where(a => a.a.cellMetricDef != null && a.a.cellMetricDef == "CD_IO_TM_R_SM" &&
                    a.cellHDisk.StartsWith("CD_"))
                .GroupBy(a => a.a.cellMetricDef, a => a.a.rowArray)
                .Select(g => new object[] { "Results",
                    "HardDisk " + Convert.ToString(g.Key),
                    g.Sum(ra => ToDouble(ra[10]))
                });

            var hdRequests = data
                .Select(rowArray => new { rowArray, cellMetricDef = ToString(rowArray[1]) })
                .Select(a => new { a, cellHDisk = ToString(a.rowArray[6]) })
                .Select(a => new { a, cellHD = a.cellHDisk.Length < 2 ? a.cellHDisk : a.cellHDisk.Substring(0, 2) })
                .Where(a => a.a.a.cellMetricDef != null && a.a.a.cellMetricDef == "CD_IO_RQ_R_SM" &&
                    a.a.cellHDisk.StartsWith("CD_"))
                .GroupBy(a => a.a.a.cellMetricDef, a => a.a.a.rowArray)
                .Select(g => new object[] { "Results",
                    "HardDisk " + Convert.ToString(g.Key),
                    g.Sum(ra => ToDouble(ra[10]))
                });

            // Both sides carry "Results" in element 0, so the join pairs the single TM sum with
            // the single RQ sum into ["Results", TM sum, RQ sum]; if either side is empty, the
            // result is empty.
            var fdCumLatency = fdMisses.Select(f => new { f, CumLatencyResult = f[0] })
                .Join(fdRequests, a => a.CumLatencyResult, r => r[0],
                (a, r) => new object[] { "Results", a.f[2], r[2] });
            
            var hdCumLatency = hdMisses.Select(h => new { h, CumLatencyResult = h[0] })
                .Join(hdRequests, a => a.CumLatencyResult, r => r[0],
                (a, r) => new object[] { "Results", a.h[2], r[2] });

            // Joins the flash and CD_ pairs on "Results" and emits [flash TM, flash RQ, CD_ TM,
            // CD_ RQ]; for example, flash 5 and 10 with CD_ 40 and 8 gives {5, 10, 40, 8}.
            var summaryResult = fdCumLatency.Select(f => new { f, CumLatencyKey = f[0] })
                .Select(a => new { a, CumFDLatencyD = a.f[1] })
                .Select(a => new { a, CumFDRequestsD = a.a.f[2] })
                .Join(hdCumLatency, a => a.a.a.CumLatencyKey, h => h[0],
                (a, h) => new { a, h })
                .Select(a => new { a, CumHDLatencyD = a.h[1] })
                .Select(a => new { a, CumHDRequestsD = a.a.h[2] })
                .Select(a => new object[] {
                    Convert.ToDouble(a.a.a.a.a.CumFDLatencyD),
                    Convert.ToDouble(a.a.a.a.CumFDRequestsD),
                    Convert.ToDouble(a.a.CumHDLatencyD),
                    Convert.ToDouble(a.CumHDRequestsD)
           });

            // The queries are deferred, so every filter, sum and join runs here, and any row too
            // short for its indexes throws at this point.
            result = summaryResult.ToArray();

            return result;
        }
    }
}
