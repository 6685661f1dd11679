/*
 * Sums the values of five flash cache metrics and returns them together as a single row. Each
 * input row is expected to hold a metric name in element 1 and a numeric value in element 2. Five
 * queries each keep one metric name and total its values. Joins on the constant "Result" tag then
 * combine the five totals. If any of the five metrics has no matching row, the joins produce
 * nothing and an empty array is returned.
 */
using System;
using Quest.Spotlight.LinqDelegate;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate {
  /// <summary>
  /// Derives from MarshalByRefObject, so callers in another application domain reach an instance
  /// through a proxy rather than a copy.
  /// </summary>
  public class ExaCellFlashCacheKeyTotals : MarshalByRefObject {
    /// <summary>
    /// Returns 0 for null or DBNull, and also when conversion throws, because the empty catch
    /// discards the exception and leaves the default in place.
    /// </summary>
    private double ToDouble(object obj) {
      double value = 0;
      try {
        if (obj != null && !( obj is DBNull)) {
          value = Convert.ToDouble(obj);
        }
      }
      catch {
      }
      return value;
    }

    /// <summary>
    /// Returns an empty string for null or DBNull, or when conversion throws.
    /// </summary>
    private string ToString(object obj) {
      string value = "";
      try {
        if (obj != null && !( obj is DBNull)) {
          value = Convert.ToString(obj);
        }
      }
      catch {
      }
      return value;
    }

    /// <summary>
    /// Every row must have at least three elements, since elements 1 and 2 are read directly.
    /// </summary>
    public object[][] Execute(object[][] data, Dictionary<string, object> parameters) {
      object[][] result = null;
      // The filter allows only one name, so grouping yields at most one group. For example, values
      // 10 and 5 under "FC_IO_BY_R_SEC" give {"Result", "FC_IO_BY_R_SEC", 15.0}. The queries for
      // the other four metrics follow the same pattern.
      var flashReads = from rowArray in data
        let cellMetricDef = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                                   where cellMetricDef != "" && cellMetricDef == "FC_IO_BY_R_SEC"
          group rowArray by cellMetricDef
          into g
          select new object[] {"Result", Convert.ToString(g.Key), g.Sum(ra => Convert.ToDouble(ra[2]))};
      var keepOverwrites = from rowArray in data
        let cellMetricDef = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                                   where cellMetricDef != "" && cellMetricDef == "FC_BYKEEP_OVERWR_SEC"
          group rowArray by cellMetricDef
          into g
          select new object[] {"Result", Convert.ToString(g.Key), g.Sum(ra => Convert.ToDouble(ra[2]))};
      var readMisses = from rowArray in data
        let cellMetricDef = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                                   where cellMetricDef != "" && cellMetricDef == "FC_IO_BY_R_MISS_SEC"
          group rowArray by cellMetricDef
          into g
          select new object[] {"Result", Convert.ToString(g.Key), g.Sum(ra => Convert.ToDouble(ra[2]))};
      var flashWrites = from rowArray in data
        let cellMetricDef = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                                   where cellMetricDef != "" && cellMetricDef == "FC_IO_BY_W_SEC"
          group rowArray by cellMetricDef
          into g
          select new object[] {"Result", Convert.ToString(g.Key), g.Sum(ra => Convert.ToDouble(ra[2]))};
      var readSkips = from rowArray in data
        let cellMetricDef = Convert.ToString(rowArray[1] != null ? rowArray[1] : "")
                                   where cellMetricDef != "" && cellMetricDef == "FC_IO_BY_R_SKIP_SEC"
          group rowArray by cellMetricDef
          into g
          select new object[] {"Result", Convert.ToString(g.Key), g.Sum(ra => Convert.ToDouble(ra[2]))};
      // All joined rows carry the same "Result" tag in element 0, so each join pairs every row
      // with every row. With at most one row per side, this yields zero or one row.
      var readsEvictions = from r in flashReads
                                let FCReadsKey = r[0]
                                let FCReadsPs = r[2]
                                join w in keepOverwrites on FCReadsKey equals w[0]
                                let FCEvictionsKey = w[0]
                                let FCEvictionsPs = w[2]
                                select new object[] {"Result", FCReadsPs, FCEvictionsPs};
      // Pairs the write total with the "FC_IO_BY_R_MISS_SEC" total, in that order.
      var writesDiskReads = from w in flashWrites
                                  let FCWritesKey = w[0]
                                  let FCWritesPs = w[2]
                                  join d in readMisses on FCWritesKey equals d[0]
                                  let FCDiskReadsKey = d[0]
                                  let FCDiskReadsPs = d[2]
                                  select new object[] {"Result", FCWritesPs, FCDiskReadsPs};
      // Keeps the write and miss totals from element 1 and element 2, then appends the skip total.
      var writesReadsSkips = from wm in writesDiskReads
                                  let FCWritesMissesKey = wm[0]
                                  let FCWritesPs = wm[1]
                                  let FCDiskReadsPs = wm[2]
                                  join s in readSkips on FCWritesMissesKey equals s[0]
                                  let FCSkipsKey = s[0]
                                  let FCSkipsPs = s[2]
                                  select new object[] {"Result", FCWritesPs, FCDiskReadsPs, FCSkipsPs};
      // The output row is ordered as reads, "FC_BYKEEP_OVERWR_SEC", "FC_IO_BY_R_MISS_SEC", writes,
      // skips. Writes come after misses here, which is the reverse of their order in the
      // intermediate rows.
      var totals = from l in readsEvictions
                                   let FCReadsEvictsKey = l[0]
                                   let FCReadsPs = l[1]
                                   let FCEvictsPs = l[2]
                                   join m in writesReadsSkips on FCReadsEvictsKey equals m[0]
                                   let FCWritesSkipsKey = m[0]
                                   let FCWritesPs = m[1]
                                   let FCDiskReadsPs = m[2]
                                   let FCSkipsPs = m[3]
                                   select new object[] {
                                     FCReadsPs, FCEvictsPs, FCDiskReadsPs, FCWritesPs, FCSkipsPs};
      // The queries are deferred, so the input is filtered and summed only when ToArray runs here.
      result = totals.ToArray();
      return result;
    }
  }
}
