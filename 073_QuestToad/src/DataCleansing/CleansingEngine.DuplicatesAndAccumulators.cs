/*
 * Moves duplicate rows out of inputTable into duplicateTable, and turns accumulators into final
 * statistics and ranks. For each FindDuplicates action, CheckForDuplicates groups inputTable on
 * one to five key columns. It moves rows from groups with more than one member, counts them on the
 * action, and writes a summary. The stopCurrentAction flag is checked between actions and between
 * rows, so a cancelled run stops early with its changes already committed. The two GetValue
 * overloads read the Total, Count and valueList held by each accumulator. The ranking overload
 * builds a per-column list of group totals through prepareAccumRanks and caches it in
 * Accumulators.DistinctDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.LocalStorage;
using Quest.Toad.Processing;
using Quest.Toad.DataCleansing.CleansingControls.Duplicates;

namespace Quest.Toad.DataCleansing {
  public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection {

    #region Duplicates

    /// <summary>Find duplicates based on the given column(s).</summary>
    private void CheckForDuplicates() {
      // Each FindDuplicates action starts with a fresh duplicateTable, so only the rows found by
      // the last such action remain in it.
      foreach (CleansingAction action in actionsList) {
        if (stopCurrentAction) return;
        if (action.CleansingType == CleansingTypes.FindDuplicates) {
          var duplicatesOptions = (DuplicateOptions)action.Options;
          var keyCols = duplicatesOptions.KeyColumns;
          var dupAction = duplicatesOptions.DupAction;
          // DataTable.Clone copies the schema without rows, giving an empty table with
          // inputTable's columns to receive the moved rows.
          this.duplicateTable = inputTable.Clone();
          // val holds the key string of the previous row visited across all groups; it starts as
          // null so the first row can never match.
          string val, tmp;
          val = null;
          tmp = string.Empty;

          // Only one to five key columns are handled; any other count falls through with an empty
          // duplicateTable and nothing moved.
          switch (keyCols.Count) {
            //The query only checks for exact duplicates i.e. groups the table based on the key column(s) selected. 
            case 1:
              // Grouping on an anonymous type compares the raw column values, so only exact
              // matches on every key column share a group, and groups of size one are dropped.
              var dups = from row in inputTable.AsEnumerable()
                         group row by new { col = row[keyCols[0]] } into grp
                         where grp.Count() > 1
                         select grp;
              // RowNum records the table size before any rows are removed, so the summary reports
              // rows examined rather than rows left.
              action.RowNum = inputTable.Rows.Count;

              foreach (var grp in dups) {
                foreach (var thisRow in grp) {
                  // Committing both tables before returning leaves them in a settled state even
                  // when cancellation stops the loop partway through a group.
                  if (stopCurrentAction) {  //We return here in case the action was cancelled
                    duplicateTable.AcceptChanges();
                    inputTable.AcceptChanges();
                    return;
                  }
                  // With dupAction 0, the first row of each group stays in inputTable and later
                  // rows are moved. For a group of three rows keyed "A", row one sets val to "A"
                  // and rows two and three match it, so two rows move and RowsProcessed rises by
                  // 2.
                  if (dupAction == 0) {
                    tmp = thisRow[keyCols[0]].ToString();
                    if (tmp == val) { //found a dup
                      action.RowsProcessed++;
                      duplicateTable.AddRow(thisRow.ItemArray);
                      inputTable.Rows.Remove(thisRow);
                    }
                    // val is updated after the comparison so the next row in the group is compared
                    // with this one.
                    val = thisRow[keyCols[0]].ToString();
                  }
                  else if (dupAction == 1) { //Duplicates only
                    // With dupAction 1, every row of a duplicated group is moved, including the
                    // first. The same three "A" rows would all move, adding 3 to RowsProcessed.
                    action.RowsProcessed++;
                    duplicateTable.AddRow(thisRow.ItemArray);
                    inputTable.Rows.Remove(thisRow);
                  }
                }
              }
              // Example: 10 input rows with one group of three under dupAction 0 gives "10 rows
              // processed. 2 duplicates found."
              action.ApplySummary = string.Format("{0} rows processed. {1} duplicates found.", action.RowNum, action.RowsProcessed);
              break;
            #region Switch Case 2, 3, 4, 5
            //---------------------------------------------------------------------// Group By 2 Columns
            case 2:
              // Same steps as the single-column case, with the key string made by joining both
              // columns' text.
              var dupsOnTwoKeys = from row in inputTable.AsEnumerable()
                     group row by new { col1 = row[keyCols[0]], col2 = row[keyCols[1]] } into grp
                     where grp.Count() > 1
                     select grp;
              action.RowNum = inputTable.Rows.Count;
              foreach (var grp in dupsOnTwoKeys) {
                foreach (var thisRow in grp) {
                  if (stopCurrentAction) {  //We return here in case the action was cancelled
                    duplicateTable.AcceptChanges();
                    inputTable.AcceptChanges();
                    return;
                  }
                  if (dupAction == 0) {
                    tmp = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString();
                    if (tmp == val) { //found a dup
                      action.RowsProcessed++;
                      duplicateTable.AddRow(thisRow.ItemArray);
                      inputTable.Rows.Remove(thisRow);
                    }
                    val = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString();
                  }
                  else if (dupAction == 1) { //Duplicates only
                    action.RowsProcessed++;
                    duplicateTable.AddRow(thisRow.ItemArray);
                    inputTable.Rows.Remove(thisRow);
                  }
                }
              }
              action.ApplySummary = string.Format("{0} rows processed. {1} duplicates found.", action.RowNum, action.RowsProcessed);
              break;
            //---------------------------------------------------------------------// Group By 3 Colums
            case 3:
              var dupsOnThreeKeys = from row in inputTable.AsEnumerable()
                     group row by new {
                       col1 = row[keyCols[0]],
                       col2 = row[keyCols[1]],
                       col3 = row[keyCols[2]]
                     } into grp
                     where grp.Count() > 1
                     select grp;
              action.RowNum = inputTable.Rows.Count;
              foreach (var grp in dupsOnThreeKeys) {
                foreach (var thisRow in grp) {
                  if (stopCurrentAction) {  //We return here in case the action was cancelled
                    duplicateTable.AcceptChanges();
                    inputTable.AcceptChanges();
                    return;
                  }
                  if (dupAction == 0) {
                    tmp = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString();
                    if (tmp == val) { //found a dup
                      action.RowsProcessed++;
                      duplicateTable.AddRow(thisRow.ItemArray);
                      inputTable.Rows.Remove(thisRow);
                    }
                    val = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString();
                  }
                  else if (dupAction == 1) { //Duplicates only
                    action.RowsProcessed++;
                    duplicateTable.AddRow(thisRow.ItemArray);
                    inputTable.Rows.Remove(thisRow);
                  }
                }
              }
              action.ApplySummary = string.Format("{0} rows processed. {1} duplicates found.", action.RowNum, action.RowsProcessed);
              break;
            //---------------------------------------------------------------------// Group By 4 Columns
            case 4:
              var dupsOnFourKeys = from row in inputTable.AsEnumerable()
                     group row by new {
                       col1 = row[keyCols[0]],
                       col2 = row[keyCols[1]],
                       col3 = row[keyCols[2]],
                       col4 = row[keyCols[3]]
                     } into grp
                     where grp.Count() > 1
                     select grp;
              action.RowNum = inputTable.Rows.Count;
              foreach (var grp in dupsOnFourKeys) {
                foreach (var thisRow in grp) {
                  if (stopCurrentAction) {  //We return here in case the action was cancelled
                    duplicateTable.AcceptChanges();
                    inputTable.AcceptChanges();
                    return;
                  }
                  if (dupAction == 0) {
                    tmp = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString() + thisRow[keyCols[3]].ToString();
                    if (tmp == val) { //found a dup
                      action.RowsProcessed++;
                      duplicateTable.AddRow(thisRow.ItemArray);
                      inputTable.Rows.Remove(thisRow);
                    }
                    val = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString() + thisRow[keyCols[3]].ToString();
                  }
                  else if (dupAction == 1) { //Duplicates only
                    action.RowsProcessed++;
                    duplicateTable.AddRow(thisRow.ItemArray);
                    inputTable.Rows.Remove(thisRow);
                  }
                }
              }
              action.ApplySummary = string.Format("{0} rows processed. {1} duplicates found.", action.RowNum, action.RowsProcessed);
              break;
            //---------------------------------------------------------------------//Group By 5 Columns
            case 5:
              var dupsOnFiveKeys = from row in inputTable.AsEnumerable()
                     group row by new {
                       col1 = row[keyCols[0]],
                       col2 = row[keyCols[1]],
                       col3 = row[keyCols[2]],
                       col4 = row[keyCols[3]],
                       col5 = row[keyCols[4]]
                     } into grp
                     where grp.Count() > 1
                     select grp;
              action.RowNum = inputTable.Rows.Count;
              foreach (var grp in dupsOnFiveKeys) {
                foreach (var thisRow in grp) {
                  if (stopCurrentAction) {  //We return here in case the action was cancelled
                    duplicateTable.AcceptChanges();
                    inputTable.AcceptChanges();
                    return;
                  }
                  if (dupAction == 0) {
                    tmp = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString() + thisRow[keyCols[3]].ToString() + thisRow[keyCols[4]].ToString();
                    if (tmp == val) { //found a dup
                      action.RowsProcessed++;
                      duplicateTable.AddRow(thisRow.ItemArray);
                      inputTable.Rows.Remove(thisRow);
                    }
                    val = thisRow[keyCols[0]].ToString() + thisRow[keyCols[1]].ToString() + thisRow[keyCols[2]].ToString() + thisRow[keyCols[3]].ToString() + thisRow[keyCols[4]].ToString();
                  }
                  else if (dupAction == 1) { //Duplicates only
                    action.RowsProcessed++;
                    duplicateTable.AddRow(thisRow.ItemArray);
                    inputTable.Rows.Remove(thisRow);
                  }
                }
              }
              action.ApplySummary = string.Format("{0} rows processed. {1} duplicates found.", action.RowNum, action.RowsProcessed);
              break;
            #endregion
          } //switch
          // Commits the row removals and additions so later steps see the changed tables as
          // unmodified data.
          duplicateTable.AcceptChanges();
          inputTable.AcceptChanges();
        }
      }
    }

    #endregion

    #region Building Data

    /// <summary>
    /// Turns a finished accumulator into its result according to Function. Any function not listed
    /// below returns Total unchanged.
    /// </summary>
    private double GetValue(Accumulators.Accumulator accum) {
      // An empty accumulator yields NaN unless the function name contains "Count", so counts still
      // report 0.
      if (accum.Count == 0 && !accum.Function.Contains("Count")) {
        return Double.NaN;
      }

      double val = 0;
      if (accum.Function == "Avg" || accum.Function == "AvgNonNull") {
        // Example: Total 10 over Count 4 gives 2.5.
        val = accum.Total / accum.Count;
      }
      else if (accum.Function == "GeometricMean") {
        // Takes the Count-th root of Total. Example: Total 8, Count 3 gives 2.
        val = Math.Pow(accum.Total, (1.0 / accum.Count));
      }
      else if (accum.Function == "Var" || accum.Function == "StdDev") {
        //variance is not defined as row count <= 1
        if (accum.Count > 1) {
          // Sample form divides by Count minus one. Example: Total 18, Count 4 gives 6, and StdDev
          // takes its square root, about 2.449. With one value or none the result is 0.
          val = accum.Total / (accum.Count - 1d);
          if (accum.Function == "StdDev") { val = Math.Pow(val, 0.5); }
        }
        else {
          val = 0;
        }
      }
      else if (accum.Function == "Varp" || accum.Function == "StdDevp") {
        //variancep is not defined as count <= 1
        if (accum.Count > 1) {
          // Population form divides by the full Count. Example: Total 18, Count 4 gives 4.5, and
          // StdDevp gives about 2.121.
          val = accum.Total / accum.Count;
          if (accum.Function == "StdDevp") { val = Math.Pow(val, 0.5); }
        }
        else {
          val = 0;
        }
      }
      else if (accum.Function == "Median") {
        // Sorting puts valueList in ascending order so the middle position is the median.
        accum.valueList.Sort();
        // Example: Count 5 gives index 2, the single middle value. Count 4 gives index 2, and the
        // result is the mean of elements 1 and 2.
        var indexKeeper = (int)(accum.Count / 2);
        if (accum.Count % 2 == 0) {
          val = ((accum.valueList.ElementAt(indexKeeper) + accum.valueList.ElementAt(indexKeeper - 1)) / 2);
        }
        else {
          val = accum.valueList.ElementAt(indexKeeper);
        }
      }
      else if (accum.Function == "Mode") {
        // Walks the sorted list counting runs of equal values. The result is the first value whose
        // run length beats every earlier run, so ties go to the smaller value. Example:
        // [1,2,2,3,3] gives 2.
        if (accum.Count != 0) {
          double tempTotal = accum.Total;
          accum.valueList.Sort();
          var iCounter = 0;
          var maxCount = 0;
          var valueVariable = accum.valueList.ElementAt(0);
          foreach (var accumValue in accum.valueList) {
            var accValue = (double)accumValue;
            if (valueVariable == accValue) {
              iCounter++;
            }
            else {
              valueVariable = accValue;
              iCounter = 1;
            }
            if (iCounter > maxCount) {
              maxCount = iCounter;
              val = valueVariable;
            }
          }
          // When no value occurs twice there is no mode, and the result falls back to Total
          // instead.
          if (maxCount == 1) {
            val = tempTotal;
          }
        }
        else {
          val = 0;
        }

      }
      else if (accum.Function == "Percentile") {
        // Maps the fraction percentileVal to a 1-based position p*(n-1)+1. Example: p 0.3 with
        // five values gives 2.2, so kOrder is 2 and decimalPart is 0.2.
        var tempPercentileVal = accum.percentileVal * (accum.Count - 1d) + 1d;
        var kOrder = (int)Math.Truncate(tempPercentileVal);
        var decimalPart = tempPercentileVal - Math.Truncate(tempPercentileVal);
        accum.valueList.Sort();
        // Positions at or before the first element clamp to the smallest value, and positions at
        // or past the last clamp to the largest.
        if (kOrder <= 0) {
          val = accum.valueList.ElementAt(0);
        }
        else if (kOrder >= (int)accum.Count) {
          val = accum.valueList.ElementAt((int)accum.Count - 1);
        }
        else {
          // Linear interpolation between the kOrder-th and next value. With sorted
          // [10,20,30,40,50] and 2.2 this is 20 + 0.2*10 = 22.
          val = (accum.valueList.ElementAt(kOrder - 1)) + decimalPart * ((accum.valueList.ElementAt(kOrder)) - (accum.valueList.ElementAt(kOrder - 1)));
        }
      }
      else {
        val = accum.Total;
      }

      return val;
    }

    /// <summary>
    /// Builds, once per column, an accumulator whose valueList holds the Total of every Rank or
    /// RankAsc accumulator on that column, so each break group can be ranked against the others.
    /// </summary>
    private void prepareAccumRanks(Accumulators.Accumulator accum) {
      // An existing entry is reused, so the list is built on the first call for a column and later
      // calls return at once.
      if (Accumulators.DistinctDictionary.Contains(accum.Column)) {
        return;
      }

      var tempAccum = new Accumulators.Accumulator(accum.Column, string.Empty, string.Empty, 0);
      foreach (DictionaryEntry tempOriginal in Accumulators.AccumulatorDictionary) {
        var originalAcc = (Accumulators.Accumulator)tempOriginal.Value;
        // Skips accumulators on other columns and any that are not ranking functions, so other
        // statistics on the same column are not mixed into the ranking list.
        if (accum.Column != originalAcc.Column || (originalAcc.Function != "Rank" && originalAcc.Function != "RankAsc")) {
          continue;
        }
        tempAccum.valueList.Add(originalAcc.Total);
        tempAccum.Total += originalAcc.Total;
      }
      Accumulators.DistinctDictionary.Add(accum.Column, tempAccum);
    }

    /// <summary>
    /// Returns the rank of a value within the sorted valueList. Any function other than Rank or
    /// RankAsc yields 0.
    /// </summary>
    private double GetValue(Accumulators.Accumulator accum, double rowValue) {
      double val = 0;
      if (accum.Function == "Rank") {
        // With a break column, the value ranked is this group's Total among all group totals for
        // the column. Without one, rowValue is ranked among the accumulator's own values.
        if (!string.IsNullOrEmpty(accum.BreakColumn)) {
          prepareAccumRanks(accum);
          var distinctRankAccum = (Accumulators.Accumulator)Accumulators.DistinctDictionary[accum.Column];
          distinctRankAccum.valueList.Sort();
          // Descending rank is Count minus the last index of the value in ascending order.
          // Example: in [1,3,3,7], 7 ranks 1, both 3s rank 2 and 1 ranks 4.
          val = distinctRankAccum.valueList.Count() - distinctRankAccum.valueList.LastIndexOf(accum.Total);
        }
        else {
          accum.valueList.Sort();
          // A NaN rowValue is looked up as negative infinity. If the value is absent, LastIndexOf
          // gives -1 and the rank becomes Count plus one.
          val = accum.valueList.Count() - accum.valueList.LastIndexOf(!Double.IsNaN(rowValue) ? rowValue : Double.NegativeInfinity);
        }
      }
      else if (accum.Function == "RankAsc") {
        if (!string.IsNullOrEmpty(accum.BreakColumn)) {
          prepareAccumRanks(accum);
          var distinctRankAccum = (Accumulators.Accumulator)Accumulators.DistinctDictionary[accum.Column];
          distinctRankAccum.valueList.Sort();
          // Ascending rank is the first index plus one, so equal values share the lowest position.
          // Example: in [1,3,3,7], both 3s rank 2.
          val = distinctRankAccum.valueList.IndexOf(accum.Total) + 1;
        }
        else {
          accum.valueList.Sort();
          // As in the descending case, NaN is looked up as negative infinity. An absent value
          // gives IndexOf -1 and therefore rank 0.
          val = accum.valueList.IndexOf(!Double.IsNaN(rowValue) ? rowValue : Double.NegativeInfinity) + 1;
        }
      }
      return val;
    }
    #endregion

  }
}
