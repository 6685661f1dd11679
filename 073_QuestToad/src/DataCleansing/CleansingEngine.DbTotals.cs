/*
 * Writes accumulator results into a table in local storage once any pending export has finished,
 * by sending SQL to that table. ProcessDBTotals walks Accumulators.AccumulatorDictionary, skips
 * cumulative and moving functions, and for each accumulator whose column exists in
 * destinationTable builds UPDATE statements, either per break-column group when BreakColumn is set
 * or against the whole table. Rank and RankAsc compute ranks in a SELECT that uses session
 * variables and then apply them row by row. Mode, Median and Percentile read ordered source values
 * through ToadDataAdapter fetch callbacks, and other functions take their number from GetValue.
 * exportCancel is polled throughout, and CheckForDuplicatesInLocalStorageTable runs after the loop
 * unless the run was cancelled.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using DevExpress.XtraEditors;
using Quest.FastData;
using Quest.Toad;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.ImportExport;
using Quest.Toad.LocalStorage;
using Quest.Toad.Parser;
using Quest.Toad.Processing;
using Quest.Toad.Properties;
using Quest.Toad.Util;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraGrid.Columns;
using System.Security;
using System.Security.Principal;
using System.Security.Permissions;

namespace Quest.Toad.DataCleansing
{
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// Drives the write-back of totals. It waits for currentExport, opens the local-storage
        /// connection, and then handles one accumulator per loop pass: it chooses a break-group or
        /// whole-table branch, then a branch per function name, and either executes rank updates at
        /// once or collects one UPDATE in sb that is executed at the end of the pass. It reads the
        /// fields exportActions (database and table names), destinationTable, inputTable or
        /// conversionTable, ActionsList and exportCancel. Any exception in the loop is rethrown as
        /// an InformationException whose message starts with "Export Failed: ".
        /// </summary>
        private void ProcessDBTotals()
        {
            // Constructed with this engine before any work starts. It is disposed on the cancel
            // return, on both failure paths and at the normal end, so each of those exits must
            // keep its Dispose call.
            BackgroundProcess bp = new BackgroundProcess(this);
            // Polls every 100 ms until the earlier export task reports IsCompleted. A cancel
            // request ends the wait early, so the totals pass never waits on an export that is
            // being abandoned. A null currentExport skips the wait entirely.
            while (currentExport != null && !currentExport.IsCompleted)
            {
                if (exportCancel)
                    break;
                System.Threading.Thread.Sleep(100);
            }
            // Clears the field only after the wait, so the completed or abandoned export is no
            // longer tracked.
            currentExport = null;
            // Shared by all accumulators in the loop below. The rank branches seed the @lastItem
            // session variable with it, and the whole-table Rank branch reuses whatever value an
            // earlier rank accumulator left here, or 0 if none ran.
            double dRestartRank = 0;
            // A fixed en-US number format is used for every number written into SQL, so decimals
            // always use a point. For example, 1234.5 is written as "1234.5" even when the current
            // culture would give "1234,5", which the SQL parser would read as two values.
            NumberFormatInfo nfi = new CultureInfo("en-US").NumberFormat;
            // conn issues the statements and fConnection is the underlying handle. The finally
            // block below returns fConnection through conn.Release whether the loop ends normally,
            // breaks on cancel or throws.
            IConnection conn = GetLocalStorageConnection();
            IDbConnection fConnection = conn.Db();
            try
            {
                // Switches the handle to exportActions.DatabaseName only when the connection does
                // not report the Heterogeneous capability. Every statement below also qualifies
                // the table with the quoted database name.
                if (!conn.Capabilities.Heterogeneous)
                {
                    conn.ChangeSchema(fConnection, exportActions.DatabaseName);
                }
                // Sets the total count of dictionary entries before the loop. It includes entries
                // that are skipped later, so it pairs with accumulatorCurrent as a count of
                // entries visited.
                accumulatorTotal = Accumulators.AccumulatorDictionary.Count;
                foreach (DictionaryEntry d in Accumulators.AccumulatorDictionary)
                {
                    // Incremented before the cancel check and before any skip, so it counts every
                    // entry visited, skipped or not. It is not reset in this method.
                    accumulatorCurrent++;
                    if (exportCancel)
                        break;
                    Accumulators.Accumulator acc = (Accumulators.Accumulator)d.Value;
                    // Cume and any function whose name contains "Moving" get no table update here,
                    // whatever their column or break settings.
                    if (acc.Function == "Cume" || acc.Function.Contains("Moving"))
                        continue;
                    // Holds the raw break value for this accumulator. The block below turns it
                    // into a SQL literal, and the literal "''" later acts as the marker that
                    // selects the IS NULL variants of each statement.
                    string breakValue = acc.BreakValue;
                    // An accumulator whose target column is not in destinationTable adds nothing
                    // to sb and runs no statement.
                    if (destinationTable.Columns.Contains(acc.Column))
                    {
                        // Each accumulator gets its own builder. The Mode, Median, Percentile and
                        // default branches each append one UPDATE to it, and it is executed near
                        // the end of the pass. Rank branches leave it empty.
                        StringBuilder sb = new StringBuilder();
                        if (!String.IsNullOrEmpty(acc.BreakColumn))
                        {
                            // When the break column is missing from destinationTable, the whole
                            // accumulator is skipped, even though its own column exists.
                            if (!destinationTable.Columns.Contains(acc.BreakColumn))
                            {
                                continue;
                            }
                            // The type comes from inputTable when there is one, otherwise from
                            // conversionTable. It is the lower-cased .NET type name, so String
                            // gives "string", DateTime gives "datetime" and Int32 gives "int32".
                            // Only the first two are quoted below.
                            string type = String.Empty;
                            if (inputTable != null)
                            {
                                type = inputTable.Columns[acc.BreakColumn].DataType.Name.ToLower();
                            }
                            else
                            {
                                type = conversionTable.Columns[acc.BreakColumn].DataType.Name.ToLower();
                            }
                            if (type == "string")
                            {
                                // Backslashes are doubled before quotes are escaped. This order
                                // keeps the backslash added in front of a quote from being doubled
                                // as well. For example, a'b\ becomes a\'b\\ and then 'a\'b\\'. An
                                // empty string value becomes "''" and so takes the IS NULL paths
                                // below.
                                breakValue = breakValue.Replace("\\", "\\\\");
                                breakValue = breakValue.Replace("'", "\\'");
                                breakValue = "'" + breakValue + "'";
                            }
                            else if (type == "datetime")
                            {
                                // Converts the break value to a DateTime and writes it as a quoted
                                // 'yyyy-MM-dd HH:mm:ss' literal, e.g. '2000-01-31 13:05:00'.
                                breakValue = "'" + Convert.ToDateTime(breakValue).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            }
                            else if (breakValue == "NaN")
                            {
                                // For non-string, non-date columns, a break value of "NaN" is
                                // replaced by the marker "''". That routes this group to the WHERE
                                // ... IS NULL statements, since "= NULL" would match no rows. Any
                                // other value is inserted unquoted.
                                breakValue = "''";
                            }
                            // Ranks break groups by the sum of the source column, with the largest
                            // sum getting rank 1, and writes each group's rank into acc.Column for
                            // all rows of that group. The statements run immediately instead of
                            // going through sb.
                            if (acc.Function == "Rank")
                            {
                                // If DistinctDictionary already holds acc.Column, the accumulator
                                // is skipped. The lookup after prepareAccumRanks reads the entry
                                // under acc.Column, so once an entry exists for a column, later
                                // accumulators for that column do nothing here.
                                if (Accumulators.DistinctDictionary.Contains(acc.Column))
                                {
                                    continue;
                                }
                                prepareAccumRanks(acc);
                                var distinct = (Accumulators.Accumulator)Accumulators.DistinctDictionary[acc.Column];
                                // The seed for @lastItem is one more than the distinct entry's
                                // Total. The entry's valueList is then emptied.
                                dRestartRank = distinct.Total + 1;
                                distinct.valueList.Clear();
                                // Creates an index named temp on the break column. The per-group
                                // UPDATEs below filter on that column, and the index is dropped
                                // again after those UPDATEs.
                                string sCommand = string.Format(nfi, "CREATE INDEX temp ON {0} ({1});",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.BreakColumn + "`");
                                conn.Execute(sCommand);
                                // The flag is true when any action in ActionsList is an AddGroup
                                // on acc.Column. The loop does not stop at the first match, but
                                // the result is the same.
                                bool existsCleanseGroup = false;
                                foreach (CleansingAction action in ActionsList)
                                {
                                    if (action.Column == acc.Column && action.CleansingType == CleansingTypes.AddGroup)
                                        existsCleanseGroup = true;
                                }
                                ToadDataAdapter adapter;
                                if (!existsCleanseGroup)
                                {
                                    // Inner query: sums the source column per break value. Outer
                                    // query: walks those sums in descending order, adds 1 to
                                    // @currentCount per row, and moves @currentRank to
                                    // @currentCount only when the sum differs from @lastItem
                                    // (NULL-aware), so ties share a rank. Example with sums 50,
                                    // 50, 30: the rows get counts 1, 2, 3 and ranks 1, 1, 3.
                                    // DISTINCT leaves one (break value, rank) pair per group.
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {3}; SELECT DISTINCT y.{2} AS {2}, y.rank AS RANKS FROM (SELECT @currentCount := @currentCount + 1, IF(p.sums <> @lastItem OR p.sums IS NULL AND @lastItem IS NOT NULL OR p.sums IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.sums, p.{2} FROM (SELECT SUM(x.{1}) as sums, x.{2} FROM {0} x GROUP BY x.{2}) p ORDER BY p.sums DESC)y;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                "`" + acc.BreakColumn + "`",
                                                dRestartRank.ToString(nfi)), null);
                                }
                                else
                                {
                                    // Same ranking, but only break values that start with the
                                    // upper-case hex text of acc.Column's hash code take part. For
                                    // example, a hash of 255 gives the prefix 'FF', and groups
                                    // whose values lack that prefix keep their old column value.
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {3}; SELECT DISTINCT y.{2} AS {2}, y.rank AS RANKS FROM (SELECT @currentCount := @currentCount + 1, IF(p.sums <> @lastItem OR p.sums IS NULL AND @lastItem IS NOT NULL OR p.sums IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.sums, p.{2} FROM (SELECT SUM(x.{1}) as sums, x.{2} FROM {0} x WHERE x.{2} LIKE '{4}%' GROUP BY x.{2}) p ORDER BY p.sums DESC)y;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                "`" + acc.BreakColumn + "`",
                                                dRestartRank.ToString(nfi),
                                                acc.Column.GetHashCode().ToString("X")), null);
                                }
                                // A cancel here leaves the accumulator loop before the query is
                                // filled.
                                if (exportCancel)
                                    break;
                                var fastTable = new FastTable(true);
                                // The whole rank result is loaded into a FastTable first, and the
                                // adapter is disposed before any UPDATE is sent on the same
                                // connection.
                                adapter.Fill(fastTable);
                                adapter.Dispose();
                                foreach (FastRow row in fastTable)
                                {
                                    if (exportCancel)
                                        break;
                                    // A non-null break value is escaped the same way as the string
                                    // break values above (backslashes first, then quotes) and
                                    // compared as a quoted literal. row[1], the rank, is inserted
                                    // unquoted through nfi.
                                    if (!row.IsNull(0))
                                    {
                                        var current = row[0].ToString().Replace("\\", "\\\\").Replace("'", "\\'");
                                        sCommand = string.Format(nfi,
                                                                 "Update {0} SET {0}.{1} = {4} WHERE {0}.{2} = '{3}'",
                                                                 conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                                 "`" + acc.Column + "`",
                                                                 "`" + acc.BreakColumn + "`",
                                                                 current,
                                                                 row[1]);
                                    }
                                    else
                                    {
                                        // A NULL break value gets its rank through IS NULL,
                                        // because "= NULL" never matches in SQL.
                                        sCommand = string.Format(nfi, "Update {0} SET {0}.{1} = {3} WHERE {0}.{2} IS NULL",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + acc.BreakColumn + "`",
                                                row[1]
                                            );
                                    }
                                    // One UPDATE per group: with k distinct break values, this
                                    // loop sends k statements.
                                    conn.Execute(sCommand);
                                }
                                fastTable.Dispose();
                                // The break inside the row loop leaves only that loop. This second
                                // check is what ends the accumulator loop after a cancel.
                                if (exportCancel)
                                    break;
                                // Removes the temp index so the next rank accumulator can create
                                // one under the same name.
                                sCommand = string.Format(nfi, "DROP INDEX temp ON {0};",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName));
                                conn.Execute(sCommand);
                            }
                            else if (acc.Function == "RankAsc")
                            {
                                // RankAsc follows the same steps as Rank above, but orders the
                                // group sums ascending, so the smallest sum gets rank 1. The
                                // distinct-dictionary skip, the restart seed and the temp index
                                // all work the same way.
                                if (Accumulators.DistinctDictionary.Contains(acc.Column))
                                {
                                    continue;
                                }
                                prepareAccumRanks(acc);
                                var distinct = (Accumulators.Accumulator)Accumulators.DistinctDictionary[acc.Column];
                                dRestartRank = distinct.Total + 1;
                                distinct.valueList.Clear();
                                string sCommand = string.Format(nfi, "CREATE INDEX temp ON {0} ({1});",
                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.BreakColumn + "`");
                                conn.Execute(sCommand);
                                bool existsCleanseGroup = false;
                                foreach (CleansingAction action in ActionsList)
                                {
                                    if (action.Column == acc.Column && action.CleansingType == CleansingTypes.AddGroup)
                                        existsCleanseGroup = true;
                                }
                                ToadDataAdapter adapter;
                                if (!existsCleanseGroup)
                                {
                                    // Ascending version of the group ranking. With sums 30, 50,
                                    // 50, the counts are 1, 2, 3 and the ranks are 1, 2, 2.
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {3}; SELECT DISTINCT y.{2} AS {2}, y.rank AS RANKS FROM (SELECT @currentCount := @currentCount + 1, IF(p.sums <> @lastItem OR p.sums IS NULL AND @lastItem IS NOT NULL OR p.sums IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.sums, p.{2} FROM (SELECT SUM(x.{1}) as sums, x.{2} FROM {0} x GROUP BY x.{2}) p ORDER BY p.sums ASC)y;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                "`" + acc.BreakColumn + "`",
                                                dRestartRank.ToString(nfi)), null);
                                }
                                else
                                {
                                    // AddGroup variant: only break values that start with the hex
                                    // hash prefix of acc.Column are summed and ranked.
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {3}; SELECT DISTINCT y.{2} AS {2}, y.rank AS RANKS FROM (SELECT @currentCount := @currentCount + 1, IF(p.sums <> @lastItem OR p.sums IS NULL AND @lastItem IS NOT NULL OR p.sums IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.sums, p.{2} FROM (SELECT SUM(x.{1}) as sums, x.{2} FROM {0} x WHERE x.{2} LIKE '{4}%' GROUP BY x.{2}) p ORDER BY p.sums ASC)y;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                "`" + acc.BreakColumn + "`",
                                                dRestartRank.ToString(nfi),
                                                acc.Column.GetHashCode().ToString("X")), null);
                                }

                                if (exportCancel)
                                    break;
                                var fastTable = new FastTable(true);
                                adapter.Fill(fastTable);
                                adapter.Dispose();
                                // Walks fastTable.Rows instead of fastTable, and writes one UPDATE
                                // per (break value, rank) pair.
                                foreach (FastRow row in fastTable.Rows)
                                {
                                    if (exportCancel)
                                        break;
                                    // The escaped key is built before the null test. For a NULL
                                    // key only the IS NULL statement below is used, so that text
                                    // goes unused.
                                    string current = row[0].ToString().Replace("\\", "\\\\").Replace("'", "\\'");
                                    if (!row.IsNull(0))
                                    {
                                        sCommand = string.Format(nfi,
                                                                 "Update {0} SET {0}.{1} = {4} WHERE {0}.{2} = '{3}'",
                                                                 conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                                 "`" + acc.Column + "`",
                                                                 "`" + acc.BreakColumn + "`",
                                                                 current,
                                                                 row[1]);
                                    }
                                    else
                                    {
                                        sCommand = string.Format(nfi, "Update {0} SET {0}.{1} = {3} WHERE {0}.{2} IS NULL",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + acc.BreakColumn + "`",
                                                row[1]
                                            );
                                    }
                                    conn.Execute(sCommand);
                                }
                                fastTable.Dispose();
                                if (exportCancel)
                                    break;
                                // Drops the temp index on the break column. The extra column
                                // argument passed to the format has no placeholder and does not
                                // change the statement.
                                sCommand = string.Format(nfi, "DROP INDEX temp ON {0};",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.Column + "`");
                                conn.Execute(sCommand);
                            }
                            else if (acc.Function == "Mode")
                            {
                                // Mode per break group. The source values of the group are read in
                                // ascending order, so equal values arrive next to each other, and
                                // the fetch callback counts runs of equal values.
                                bool first;
                                double current;
                                double result;
                                int max;
                                int count;
                                ToadDataAdapter adapter;
                                // Values are cast to a signed integer in both the SELECT and the
                                // ORDER BY, so for example 2.4 and 1.6 both count toward the value
                                // 2. The break value literal built above goes straight into the
                                // WHERE clause.
                                if (breakValue != "''")
                                {
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SELECT CAST({0}.{1} AS SIGNED) FROM {0} WHERE {0}.{2} = {3} ORDER BY CAST({0}.{1} AS SIGNED) ASC;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            "`" + acc.BreakColumn + "`",
                                            breakValue), null);
                                }
                                else
                                {
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SELECT CAST({0}.{1} AS SIGNED) FROM {0} WHERE {0}.{2} IS NULL ORDER BY CAST({0}.{1} AS SIGNED) ASC;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            "`" + acc.BreakColumn + "`"), null);
                                }
                                // Fallback result used when no value repeats. The callback state
                                // below is reset for this accumulator because the lambda captures
                                // these locals.
                                double dxMax = acc.Total;
                                first = true;
                                current = 0.0;
                                result = 0.0;
                                max = 1;
                                count = 0;
                                // Trace for the values 1, 2, 2, 3. The first row sets result=1,
                                // current=1, count=1. Then 2 starts a new run. The next 2 raises
                                // count to 2, which is at least max=1, so max=2 and result=2. Then
                                // 3 starts a new run. Because the test is >=, a later run of equal
                                // length replaces the earlier one: for 1, 1, 2, 2 the result is 2.
                                // Unparsable values count as 0, since a failed TryParse sets value
                                // to 0.
                                adapter.PrePostProcess += ((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                {
                                    if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                    {
                                        double value;
                                        double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                        if (first)
                                        {
                                            first = false;
                                            result = value;
                                            current = value;
                                            count = 1;
                                        }
                                        else if (current == value)
                                        {
                                            args.Data = null;
                                            count++;
                                            if (count >= max)
                                            {
                                                max = count;
                                                result = current;
                                            }
                                        }
                                        else
                                        {
                                            args.Data = null;
                                            current = value;
                                            count = 1;
                                        }
                                    }
                                });
                                if (exportCancel)
                                    break;
                                // The callback runs during Fill, so result and max are final once
                                // Fill returns.
                                adapter.Fill();
                                if (adapter != null)
                                {
                                    adapter.Dispose();
                                }
                                // max stays 1 when no value appears twice, including a group with
                                // a single row. Then the group gets acc.Total instead of the
                                // smallest value.
                                if (max == 1)
                                {
                                    result = dxMax;
                                }
                                // The statement is only appended here and is executed after the
                                // branches, when the function name does not contain "Rank".
                                if (breakValue != "''")
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        result.ToString(nfi),
                                        "`" + acc.BreakColumn + "`",
                                        breakValue)
                                    );
                                }
                                else
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} IS NULL",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        result.ToString(nfi),
                                        "`" + acc.BreakColumn + "`")
                                    );
                                }
                            }
                            else if (acc.Function == "Median")
                            {
                                // Median per break group. acc.Count is treated as the number of
                                // source rows in the group and is used to pick the middle row(s)
                                // with LIMIT offset,count.
                                ToadDataAdapter.PrePostProcessHandler storeMedian = null;
                                double median = 0.0;
                            
                                // Half the count, rounded down. For Count=6 it is 3; for Count=5
                                // it is 2.
                                int dxMedian = (int)(acc.Count / 2);
                                ToadDataAdapter adapter;
                                if (acc.Count % 2 == 0)
                                {
                                    double sums;

                                    // Even count: LIMIT dxMedian-1,2 returns the two middle rows.
                                    // For Count=6 that is LIMIT 2,2, which gives the 3rd and 4th
                                    // smallest values.
                                    if (breakValue != "''")
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} = {4} ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                dxMedian - 1,
                                                "`" + acc.BreakColumn + "`",
                                                breakValue), null);
                                    }
                                    else
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} IS NULL ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                dxMedian - 1,
                                                "`" + acc.BreakColumn + "`"), null);
                                    }
                                    sums = 0.0;
                                    // Adds up the values of the two middle rows. A value that
                                    // fails to parse adds 0.
                                    adapter.PrePostProcess += ((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                    {
                                        if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                        {
                                            double value;
                                            double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                            sums += value;
                                        }
                                    });
                                    if (exportCancel)
                                        break;
                                    adapter.Fill();
                                    // The average of the two middle values. For example, 4 and 7
                                    // give a median of 5.5.
                                    median = sums / 2;
                                }
                                else
                                {
                                    // Odd count: LIMIT dxMedian,1 returns the single middle row.
                                    // For Count=5 that is LIMIT 2,1, the 3rd smallest value.
                                    if (breakValue != "''")
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} = {4} ORDER BY {0}.{1} ASC LIMIT {2},1;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                dxMedian,
                                                "`" + acc.BreakColumn + "`",
                                                breakValue), null);
                                    }
                                    else
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} IS NULL ORDER BY {0}.{1} ASC LIMIT {2},1;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                dxMedian,
                                                "`" + acc.BreakColumn + "`"), null);
                                    }
                                    ToadDataAdapter fetchAdapter = adapter;
                                    if (storeMedian == null)
                                    {
                                        // Copies the fetched value into median. The handler is
                                        // attached only to this adapter and runs during its Fill.
                                        storeMedian = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                        {
                                            if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                            {
                                                double fetchedValue;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                median = fetchedValue;
                                                args.Data = null;
                                            }
                                        });
                                    }
                                    fetchAdapter.PrePostProcess += storeMedian;
                                    if (exportCancel)
                                        break;
                                    adapter.Fill();
                                }
                                if (adapter != null)
                                {
                                    adapter.Dispose();
                                }
                                // Writes the median to acc.Column for the rows of this group,
                                // formatted through nfi, or for the rows with a NULL break value
                                // when the marker is set.
                                if (breakValue != "''")
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        median.ToString(nfi),
                                        "`" + acc.BreakColumn + "`",
                                        breakValue));
                                }
                                else
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} IS NULL",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        median.ToString(nfi),
                                        "`" + acc.BreakColumn + "`"));
                                }
                            }
                            else if (acc.Function == "Percentile")
                            {
                                // Percentile per break group with linear interpolation between
                                // neighbouring ordered values. acc.percentileVal is the fraction
                                // and acc.Count the number of rows.
                                ToadDataAdapter.PrePostProcessHandler  storeSmallest = null;
                                ToadDataAdapter.PrePostProcessHandler  storeLargest = null;

                                // Rank position is p·(n−1)+1, with an integer part and a fraction.
                                // For p=0.3 and n=5: 0.3·4+1=2.2, so intRank=2 and dblSubRank=0.2.
                                // For p=0.25 and n=5: exactly 2, so dblSubRank=0.
                                double dblRank = acc.percentileVal * (acc.Count - 1) + 1;
                                int intRank = (int)Math.Truncate(dblRank);
                                double dblSubRank = dblRank - Math.Truncate(dblRank);
                                ToadDataAdapter adapter;
                                {
                                    double result = 0.0;
                                    // A position below 1 takes the smallest value of the group
                                    // (ascending, LIMIT 0,1). For example, n=0 and p=0.5 give 0.5,
                                    // which truncates to 0.
                                    if (intRank <= 0)
                                    {
                                        if (breakValue != "''")
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {2} = {3} ORDER BY {0}.{1} ASC LIMIT 0,1;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    "`" + acc.BreakColumn + "`",
                                                    breakValue), null);
                                        }
                                        else
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {2} IS NULL ORDER BY {0}.{1} ASC LIMIT 0,1;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    "`" + acc.BreakColumn + "`"), null);
                                        }
                                        ToadDataAdapter fetchAdapter = adapter;
                                        if (storeSmallest == null)
                                        {
                                            // Stores the single fetched value as the result.
                                            storeSmallest = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                            {
                                                double fetchedValue = 0.0;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                result = fetchedValue;
                                                args.Data = null;
                                            });
                                        }
                                        fetchAdapter.PrePostProcess += storeSmallest;
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                    }
                                    else if (intRank >= (int)acc.Count)
                                    {
                                        // Reached when intRank is at least Count, e.g. p=1 and n=5
                                        // give position 5. The largest value is taken with a
                                        // descending LIMIT 0,1.
                                        if (breakValue != "''")
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {2} = {3} ORDER BY {0}.{1} DESC LIMIT 0,1;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    "`" + acc.BreakColumn + "`",
                                                    breakValue), null);
                                        }
                                        else
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {2} IS NULL ORDER BY {0}.{1} DESC LIMIT 0,1;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    "`" + acc.BreakColumn + "`"), null);
                                        }
                                        ToadDataAdapter fetchAdapter = adapter;
                                        if (storeLargest == null)
                                        {
                                            storeLargest = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                            {
                                                double fetchedValue = 0.0;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                result = fetchedValue;
                                                args.Data = null;
                                            });
                                        }
                                        fetchAdapter.PrePostProcess += storeLargest;
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                    }
                                    else
                                    {
                                        // General case: LIMIT intRank-1,2 reads the values at
                                        // positions intRank and intRank+1. For intRank=2 that is
                                        // LIMIT 1,2, the 2nd and 3rd smallest values.
                                        if (breakValue != "''")
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} = {4} ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    intRank - 1,
                                                    "`" + acc.BreakColumn + "`",
                                                    breakValue), null);
                                        }
                                        else
                                        {
                                            adapter =
                                                (ToadDataAdapter)
                                                conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} WHERE {3} IS NULL ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                    "`" + Accumulators.SourceColumn + "`",
                                                    intRank - 1,
                                                    "`" + acc.BreakColumn + "`"), null);
                                        }
                                        double previousRank = 0;
                                        double nextRank = 0;
                                        bool previousSet = false;
                                        // The first fetched row goes to previousRank and the
                                        // second to nextRank.
                                        adapter.PrePostProcess += ((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                        {
                                            double value = 0;
                                            double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                            if (previousSet)
                                            {
                                                nextRank = value;
                                            }
                                            else
                                            {
                                                previousRank = value;
                                                previousSet = true;
                                            }
                                            args.Data = null;
                                        });
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                        // Interpolates between the two rows. With 10 and 20 and
                                        // dblSubRank=0.2, the result is 10+0.2·10=12. A fraction
                                        // of 0 returns the lower value unchanged.
                                        result = previousRank + dblSubRank * (nextRank - previousRank);
                                    }
                                    if (adapter != null)
                                    {
                                        adapter.Dispose();
                                    }
                                    // Appends the group UPDATE with the percentile value formatted
                                    // through nfi.
                                    if (breakValue != "''")
                                    {
                                        sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + acc.Column + "`",
                                            result.ToString(nfi),
                                            "`" + acc.BreakColumn + "`",
                                            breakValue));
                                    }
                                    else
                                    {
                                        sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} WHERE {3} IS NULL",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + acc.Column + "`",
                                            result.ToString(nfi),
                                            "`" + acc.BreakColumn + "`"));
                                    }
                                }
                            }
                            else
                            {
                                // Every function not handled above takes its value from
                                // GetValue(acc). NaN is written as SQL NULL and any other number
                                // through nfi, e.g. 0.5 becomes "0.5".
                                double dSumVal = GetValue(acc); string sValue;
                                if (Double.IsNaN(dSumVal))
                                {
                                    sValue = "NULL";
                                } else {
                                    sValue = dSumVal.ToString(nfi);
                                }
                                // The number is applied only to rows whose break column equals the
                                // literal built above, or to rows with a NULL break value when the
                                // marker is set.
                                if (breakValue != "''")
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} where {3} = {4}",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        sValue,
                                        "`" + acc.BreakColumn + "`",
                                        breakValue)
                                        );
                                }
                                else
                                {
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2} where {3} IS NULL",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                        "`" + acc.Column + "`",
                                        sValue,
                                        "`" + acc.BreakColumn + "`")
                                        );
                                }
                            }
                        }
                        else
                        {
                            // Whole-table Rank with no break column: ranks the distinct values of
                            // the source column itself in descending order and writes each value's
                            // rank into acc.Column. The statements run immediately.
                            if (acc.Function == "Rank")
                            {
                                // The temp index goes on the source column, because the per-value
                                // UPDATEs below filter on it.
                                string sCommand = string.Format(nfi, "CREATE INDEX temp ON {0} ({1});",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + Accumulators.SourceColumn + "`");
                                conn.Execute(sCommand);
                                acc.valueList.Clear();
                                // Same session-variable ranking as the group version, applied
                                // directly to the source values. Values 9, 9, 5 give ranks 1, 1,
                                // 3. dRestartRank is not set in this branch, so @lastItem starts
                                // at whatever value the variable currently holds.
                                var adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {2}; SELECT DISTINCT x.{1} AS {1}, x.rank AS rank FROM (SELECT p.{1}, @currentCount := @currentCount + 1, IF(p.{1} <> @lastItem OR p.{1} IS NULL AND @lastItem IS NOT NULL OR p.{1} IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.{1} FROM {0} p ORDER BY p.{1} DESC)x;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            dRestartRank.ToString(nfi)), null);
                                if (exportCancel)
                                    break;
                                var fastTable = new FastTable(true);
                                adapter.Fill(fastTable);
                                adapter.Dispose();
                                foreach (FastRow row in fastTable)
                                {
                                    if (exportCancel)
                                        break;
                                    if (!row.IsNull(0))
                                    {
                                        // FormatRankKey quotes and escapes string keys and writes
                                        // other keys through nfi, so numeric source values compare
                                        // unquoted.
                                        sCommand =
                                            string.Format(nfi, "Update {0} SET {0}.{1} = {4} WHERE {0}.{2} = {3}",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + Accumulators.SourceColumn + "`",
                                                FormatRankKey(row[0], nfi),
                                                row[1]
                                                );
                                    }
                                    else
                                    {
                                        // Rows whose source value is NULL receive the rank
                                        // computed for NULL through IS NULL.
                                        sCommand = string.Format(nfi, "Update {0} SET {0}.{1} = {3} WHERE {0}.{2} IS NULL",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + Accumulators.SourceColumn + "`",
                                                row[1]
                                                );
                                    }
                                    conn.Execute(sCommand);
                                }
                                fastTable.Dispose();
                                // Leaves the accumulator loop if the row loop stopped because of a
                                // cancel.
                                if (exportCancel)
                                    break;
                                sCommand = string.Format(nfi, "DROP INDEX temp ON {0};",
                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName));
                                conn.Execute(sCommand);
                            }
                            else if (acc.Function == "RankAsc")
                            {
                                // Whole-table RankAsc: ranks the source values in ascending order,
                                // so the smallest value gets rank 1. Unlike Rank, it sets the
                                // restart seed from acc.Total and does not clear valueList.
                                string sCommand = string.Format(nfi, "CREATE INDEX temp ON {0} ({1});",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + Accumulators.SourceColumn + "`");
                                conn.Execute(sCommand);
                                // Seeds @lastItem with acc.Total+1. The value also stays in
                                // dRestartRank for later rank accumulators.
                                dRestartRank = acc.Total + 1;
                                var adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SET @currentCount := 0; SET @currentRank := 0; SET @lastItem := {2}; SELECT DISTINCT x.{1} AS {1}, x.rank AS rank FROM (SELECT p.{1}, @currentCount := @currentCount + 1, IF(p.{1} <> @lastItem OR p.{1} IS NULL AND @lastItem IS NOT NULL OR p.{1} IS NOT NULL AND @lastItem IS NULL, @currentRank := @currentCount, @currentRank) AS rank, @lastItem := p.{1} FROM {0} p ORDER BY p.{1} ASC)x;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            dRestartRank.ToString(nfi)), null);
                                if (exportCancel)
                                    break;
                                var fastTable = new FastTable(true);
                                adapter.Fill(fastTable);
                                adapter.Dispose();
                                foreach (FastRow row in fastTable)
                                {
                                    if (exportCancel)
                                        break;
                                    if (!row.IsNull(0))
                                    {
                                        sCommand =
                                            string.Format(nfi, "Update {0} SET {0}.{1} = {4} WHERE {0}.{2} = {3}",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + Accumulators.SourceColumn + "`",
                                                FormatRankKey(row[0], nfi),
                                                row[1]
                                                );
                                    }
                                    else
                                    {
                                        sCommand = string.Format(nfi, "Update {0} SET {0}.{1} = {3} WHERE {0}.{2} IS NULL",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + acc.Column + "`",
                                                "`" + Accumulators.SourceColumn + "`",
                                                row[1]
                                                );
                                    }
                                    conn.Execute(sCommand);
                                }
                                // Here the cancel check comes before fastTable.Dispose, so on
                                // cancel the loop is left without that call.
                                if (exportCancel)
                                    break;
                                fastTable.Dispose();
                                sCommand = string.Format(nfi, "DROP INDEX temp ON {0};",
                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName));
                                conn.Execute(sCommand);
                            }
                            else if (acc.Function == "Mode")
                            {
                                // Whole-table Mode. It uses the same run-counting callback as the
                                // group version but orders the raw column without the
                                // signed-integer cast, so 1.5 and 2 count as different values.
                                bool first;
                                double current;
                                double result;
                                int max;
                                int count;
                                var adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} ASC;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`"), null);
                                // Fallback result used when no value occurs twice in the table.
                                double dxmax = acc.Total;
                                first = true;
                                current = 0.0;
                                result = 0.0;
                                max = 1;
                                count = 0;
                                // Traces the same way as the group callback: values 3, 3, 4, 4 end
                                // with result 4, because an equal-length later run replaces the
                                // earlier one.
                                adapter.PrePostProcess += ((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                {
                                    if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                    {
                                        double value;
                                        double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                        if (first)
                                        {
                                            first = false;
                                            result = value;
                                            current = value;
                                            count = 1;
                                        }
                                        else if (current == value)
                                        {
                                            args.Data = null;
                                            count++;
                                            if (count >= max)
                                            {
                                                max = count;
                                                result = current;
                                            }
                                        }
                                        else
                                        {
                                            args.Data = null;
                                            current = value;
                                            count = 1;
                                        }
                                    }
                                });
                                if (exportCancel)
                                    break;
                                adapter.Fill();
                                if (adapter != null)
                                {
                                    adapter.Dispose();
                                }
                                // With no repeated value, the whole column gets acc.Total.
                                if (max == 1)
                                {
                                    result = dxmax;
                                }
                                // Has no WHERE clause, so acc.Column is set on every row of the
                                // table.
                                sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2}",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.Column + "`", result.ToString(nfi))
                                    );
                            }
                            else if (acc.Function == "Median")
                            {
                                // Whole-table median over all source rows, choosing the middle
                                // row(s) with the same even/odd rule as the group version.
                                ToadDataAdapter.PrePostProcessHandler storeMedian = null;
                                double median = 0.0;

                                // For Count=4 this gives 2. The even branch then reads LIMIT 1,2,
                                // the 2nd and 3rd smallest values, and averages them.
                                int dMedian = (int)(acc.Count / 2);
                                ToadDataAdapter adapter;
                                if (acc.Count % 2 == 0)
                                {
                                    double sums;

                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            dMedian - 1), null);
                                    sums = 0.0;
                                    adapter.PrePostProcess += ((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                    {
                                        if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                        {
                                            double value;
                                            double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                            sums += value;
                                        }
                                    });
                                    if (exportCancel)
                                        break;
                                    adapter.Fill();
                                    median = sums / 2;
                                }
                                else
                                {
                                    // Odd count: for Count=7, dMedian=3 and LIMIT 3,1 returns the
                                    // 4th smallest value.
                                    adapter =
                                        (ToadDataAdapter)
                                        conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} ASC LIMIT {2},1;",
                                            conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                            "`" + Accumulators.SourceColumn + "`",
                                            dMedian), null);
                                    ToadDataAdapter fetchAdapter = adapter;
                                    if (storeMedian == null)
                                    {
                                        storeMedian = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                        {
                                            if (args.Phase == ToadDataAdapter.PrePostProcessArgs.ProcessPhase.Fetch)
                                            {
                                                double fetchedValue;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                median = fetchedValue;
                                                args.Data = null;
                                            }
                                        });
                                    }
                                    fetchAdapter.PrePostProcess += storeMedian;
                                    if (exportCancel)
                                        break;
                                    adapter.Fill();
                                }
                                if (adapter != null)
                                {
                                    adapter.Dispose();
                                }
                                // Writes the single median to acc.Column on every row of the
                                // table.
                                sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2}",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.Column + "`", median.ToString(nfi))
                                    );
                            }
                            else if (acc.Function == "Percentile")
                            {
                                // Whole-table percentile. It uses the same position formula and
                                // the same three cases as the group version, over all source rows.
                                ToadDataAdapter.PrePostProcessHandler storeSmallest = null;
                                ToadDataAdapter.PrePostProcessHandler storeLargest = null;

                                // For p=0.9 and n=11: 0.9·10+1=10, so intRank=10 and dblSubRank=0.
                                // The general case then reads LIMIT 9,2 and returns the 10th
                                // value.
                                double dblRank = acc.percentileVal * (acc.Count - 1) + 1;
                                int intRank = (int)Math.Truncate(dblRank);
                                double dblSubRank = dblRank - Math.Truncate(dblRank);
                                {
                                    double result = 0.0;
                                    ToadDataAdapter adapter;
                                    // A position below 1 takes the smallest source value in the
                                    // table.
                                    if (intRank <= 0)
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} ASC LIMIT 0,1;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`"), null);
                                        ToadDataAdapter fetchAdapter = adapter;
                                        if (storeSmallest == null)
                                        {
                                            storeSmallest = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                            {
                                                double fetchedValue = 0.0;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                result = fetchedValue;
                                                args.Data = null;
                                            });
                                        }
                                        fetchAdapter.PrePostProcess += storeSmallest;
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                    }
                                    else if (intRank >= (int)acc.Count)
                                    {
                                        // Reached when intRank is at least Count; takes the
                                        // largest source value in the table.
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} DESC LIMIT 0,1;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`"), null);
                                        ToadDataAdapter fetchAdapter = adapter;
                                        if (storeLargest == null)
                                        {
                                            storeLargest = new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                            {
                                                double fetchedValue = 0.0;
                                                double.TryParse(((object[])args.Data)[0].ToString(), out fetchedValue);
                                                result = fetchedValue;
                                                args.Data = null;
                                            });
                                        }
                                        fetchAdapter.PrePostProcess += storeLargest;
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                    }
                                    else
                                    {
                                        adapter =
                                            (ToadDataAdapter)
                                            conn.Adapter(string.Format(nfi, "SELECT {0}.{1} FROM {0} ORDER BY {0}.{1} ASC LIMIT {2},2;",
                                                conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                                "`" + Accumulators.SourceColumn + "`",
                                                intRank - 1), null);
                                        double previousRank = 0;
                                        double nextRank = 0;
                                        bool previousSet = false;
                                        // Stores the first fetched value as the lower neighbour
                                        // and the second as the upper neighbour, which the
                                        // interpolation below reads.
                                        adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler((object sender, ToadDataAdapter.PrePostProcessArgs args) =>
                                        {
                                            double value = 0;
                                            double.TryParse(((object[])args.Data)[0].ToString(), out value);
                                            if (previousSet)
                                            {
                                                nextRank = value;
                                            }
                                            else
                                            {
                                                previousRank = value;
                                                previousSet = true;
                                            }
                                            args.Data = null;
                                        });
                                        if (exportCancel)
                                            break;
                                        adapter.Fill();
                                        // Linear interpolation. For example, 40 and 50 with
                                        // dblSubRank=0.75 give 47.5.
                                        result = previousRank + dblSubRank * (nextRank - previousRank);
                                    }
                                    if (adapter != null)
                                    {
                                        adapter.Dispose();
                                    }
                                    // result is passed as a double, so string.Format renders it
                                    // through nfi, the same as the other branches. There is no
                                    // WHERE clause, so every row is updated.
                                    sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2}",
                                        conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName), "`" + acc.Column + "`", result)
                                        );
                                }
                            }
                            else
                            {
                                // Default whole-table value from GetValue(acc). NaN becomes SQL
                                // NULL.
                                double dSumVal = GetValue(acc); string sValue; 
                                if (Double.IsNaN(dSumVal))
                                { sValue = "NULL"; }
                                else { 
                                    sValue = dSumVal.ToString(nfi);
                                }
                                // Writes the single value into acc.Column on every row of the
                                // table.
                                sb.Append(string.Format(nfi, "UPDATE {0} SET {1} = {2}",
                                    conn.Scheme.Quote(conn, exportActions.DatabaseName) + "." + conn.Scheme.Quote(conn, exportActions.TableName),
                                    "`" + acc.Column + "`",
                                    sValue)
                                    );
                            }
                        }
                        // Any function whose name contains "Rank" has already run its own
                        // statements and left sb empty, so only the other functions execute the
                        // collected UPDATE. One statement runs per accumulator.
                        if (!acc.Function.Contains("Rank"))
                        {
                            if (exportCancel)
                                break;
                            conn.Execute(sb.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears processingExport and disposes the background process before rethrowing.
                // The original exception's message is kept after the "Export Failed: " prefix, and
                // the finally block still releases the connection.
                processingExport = false;
                bp.Dispose();
                throw new InformationException("Export Failed: " + ex.Message);
            }
            finally
            {
                // Runs on normal completion, on a break from the loop and on an exception, so the
                // handle from conn.Db() is returned in every one of those cases.
                conn.Release(fConnection);
            }
            // After a cancel, the duplicate check is skipped and only the background process is
            // disposed. processingExport is not changed on this path.
            if (exportCancel)
            {
                bp.Dispose();
                return;
            }
            try
            {
                // Runs only after the update loop has finished without a cancel. A failure here is
                // wrapped the same way as a failure in the loop.
                CheckForDuplicatesInLocalStorageTable();
            }
            catch (Exception ex)
            {
                processingExport = false;
                bp.Dispose();
                throw new InformationException("Export Failed: " + ex.Message);
            }
            // Normal end: the background process is disposed once the duplicate check has
            // succeeded.
            bp.Dispose();
        }

        /// <summary>
        /// Turns a rank key read from the database into a SQL literal for the whole-table rank
        /// UPDATEs.
        /// </summary>
        private static string FormatRankKey(object value, NumberFormatInfo nfi)
        {
            // Only string values are quoted. Any other value, such as a number, is converted with
            // the given format. For example, 2.5 gives "2.5" unquoted.
            string text = value as string;
            if (text == null)
                return Convert.ToString(value, nfi);
            // Doubles backslashes first and then escapes quotes, the same order used for break
            // values. For example, O'Neil becomes 'O\'Neil' and C:\x becomes 'C:\\x'.
            return "'" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }
}
