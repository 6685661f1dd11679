/*
 * Compares the rows of a source table and a target table by running one SELECT on each side, both
 * sorted on the key columns, and walking the two readers in step like a merge join. CompareData
 * drives the flow: it aliases the column pairs, splits them into key and non-key lists, builds the
 * ComparisonKeeper's column descriptors, opens both queries on two threads, then always advances
 * the reader holding the smaller key. Each row is classed as source-only, target-only, equal,
 * different or duplicated, counted in RowCounts and, as SaveFlags allow, handed to the keeper.
 * CancelCompare may run on another thread; it sets a volatile flag that ReadRow checks and cancels
 * both commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.DataCompareOptions;
using System.Threading;
using System.Windows.Forms;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    public class ComparisonEngine
    {
        /// <summary>
        /// Key pairs in select-list order; they occupy positions 0 to Count-1 of every row array
        /// and decide both ordering and matching.
        /// </summary>
        private List<ColumnPairWithUniqueNames> m_keyColumns;
        /// <summary>
        /// Non-key pairs follow the keys in each row, so non-key column i sits at row index
        /// m_keyColumns.Count + i.
        /// </summary>
        private List<ColumnPairWithUniqueNames> m_nonKeyColumns;
        private ObjectWithColumnsPair m_Owner;

        private ComparisonKeeper m_keeper;
        /// <summary>
        /// Source-side (1) and target-side (2) commands and readers, set by ExecuteQuery and used
        /// by the merge loop and by CancelCompare.
        /// </summary>
        private DbCommand c1, c2;
        private DbDataReader dr1, dr2;
        /// <summary>
        /// Filled by the worker threads in OpenFirstQuery and OpenSecondQuery, so that ExecuteQuery
        /// can rethrow the failure on the calling thread.
        /// </summary>
        private Exception exc1, exc2;
        /// <summary>
        /// One entry per non-key column, reused for every row and passed to AddDiffRow to mark
        /// which cells differ.
        /// </summary>
        private bool[] m_cellEquality;
        private RowCounts m_RCounts;
        /// <summary>
        /// Volatile so that a write from CancelCompare on another thread is seen by the reading
        /// loop without locking.
        /// </summary>
        private volatile bool m_cancelCompare;

        public ComparisonEngine(ObjectWithColumnsPair owner)
        {
            m_Owner = owner;
        }

        public ComparisonKeeper ComparisonKeeper
        {
            get { return m_keeper; }
        }

        public ObjectWithColumnsPair Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        public RowCounts RCounts
        {
            get { return m_RCounts; }
        }

        /// <summary>
        /// Yields the column's select text, " as ", the alias and a trailing comma; a null column
        /// leaves only " as alias,".
        /// </summary>
        protected virtual string AddColumnToSelect(ObjectColumn col, string uniqueName)
        {
            string retVal = "";
            retVal = (col == null ? "" : (col.NameQuotedForSelect)) + " as " + uniqueName + ",";
            return retVal;
        }

        /// <summary>
        /// The flag is set first so ReadRow throws UserCanceledException at its next check; the
        /// commands are null until ExecuteQuery has run.
        /// </summary>
        public void CancelCompare()
        {
            m_cancelCompare = true;
            if (c1 != null)
                c1.Cancel();
            if (c2 != null)
                c2.Cancel();
        }

        /// <summary>
        /// The order of steps matters: the key and non-key lists must exist before
        /// CreateTableKeeper and CreateQueryTexts, which both index them, and the readers must be
        /// open before the row buffers are sized from their field counts.
        /// </summary>
        public void CompareData(SaveFlags saveFlags, DataCompareOptions.ComparisionOptions cmpOptions
            , string dataStoragePath, Guid sessionId, ICommandProgress progress, ConfirmRetryHandler retryHandler, Func<object, Column, int> setValueLength
            , bool extractDataOnly, int rowLimit)
        {
            m_RCounts = new RowCounts();

            IList<ColumnPairWithUniqueNames> columnPairs = CreateUniqueNamesForColumns(m_Owner.ColumnPairs);
            CreateColumnLists(columnPairs);

            CreateTableKeeper(cmpOptions, dataStoragePath, sessionId, retryHandler, setValueLength);

            string sql1, sql2;
            CreateQueryTexts(m_Owner.Source, m_Owner.Target, out sql1, out sql2, extractDataOnly, rowLimit);

            if (progress != null)
                progress.SetMessage("EXEC");
            ExecuteQuery(m_Owner.Source, m_Owner.Target, sql1, sql2);
            // A cancel that arrives while the queries open returns here, before the keeper starts
            // taking rows.
            if (m_cancelCompare)
            {
                Settings.LogInfo(Settings.Log__ComparisonCanceled);
                return;
            }
            if (progress != null)
                progress.SetMessage("COMPARE");

            try
            {
                m_keeper.BeginAddingRows();

                ComparisonContext c = new ComparisonContext();
                c.SaveFlags = saveFlags;
                c.CmpOptions = cmpOptions;
                c.Progress = progress;
                // The previous-row buffers receive a copy of the current row before each read,
                // which is what lets the Equal branch and the duplicate check look back one row.
                c.RowSource = new object[dr1.FieldCount];
                c.RowTarget = new object[dr2.FieldCount];
                c.RowSourcePrevious = new object[dr1.FieldCount];
                c.RowTargetPrevious = new object[dr1.FieldCount];

                // Prime both sides; a reader with no rows leaves its row null, which
                // CompareRowKeys treats as the bigger side.
                ReadRowFromSource(c);
                ReadRowFromTarget(c);


                // Both queries are sorted on the keys, so the side with the smaller key holds a
                // row the other lacks. Example: source keys 1,3 and target keys 2,3 give 1 vs 2
                // (source-only 1), 3 vs 2 (target-only 2), then 3 vs 3 (matched).
                while (c.SourceReaderAlive || c.TargetReaderAlive)
                {
                    CompareResult r = CompareRowKeys(c.RowSource, c.RowTarget, cmpOptions);
                    switch (r)
                        {
                            case CompareResult.SourceIsBigger:
                                AddTargetOnlyRow(c);
                                ReadRowFromTarget(c);
                                break;
                            case CompareResult.TargetIsBigger:
                                AddSourceOnlyRow(c);
                                ReadRowFromSource(c);
                                break;
                            case CompareResult.Equal:
                                // Both sides advance first, so the matched pair now sits in the
                                // previous buffers; the duplicate check compares the new rows
                                // against them, and only a pair with unique keys goes to
                                // CompareRowData.
                                ReadRowFromSource(c);
                                ReadRowFromTarget(c);
                                if (!CheckForDuplicatedRow(c))
                                    CompareRowData(c.RowSourcePrevious, c.RowTargetPrevious, cmpOptions, saveFlags);
                                break;
                        }
                }
                
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (UserCanceledException)
            {
                // just to catch it
            }
            catch (ProgressCancelException)
            {
                // The keeper is closed and its storage removed before the cancel is passed on to
                // the caller.
                m_keeper.EndAddingRows();
                m_keeper.DeleteStorage();
                throw;
            }
            catch (Exception exc)
            {
                Settings.LogError(Settings.Log__TableReadingError);
                Settings.LogException(exc);
                throw;
            }
            finally
            {
                m_keeper.EndAddingRows();

                // Commands are cancelled before the readers are closed, so closing does not have
                // to consume the rows still pending on the server.
                c1.Cancel();
                c2.Cancel();
                try
                {
                    dr1.Close();
                }
                catch (System.Data.SqlClient.SqlException exc) 
                {
                    Settings.LogException(exc);
                }
                try
                {
                    dr2.Close();
                }
                catch (System.Data.SqlClient.SqlException exc) 
                {
                    Settings.LogException(exc);
                }

                if (m_cancelCompare)
                    Settings.LogInfo(Settings.Log__ComparisonCanceled);
            }

            GC.Collect();
        }

        /// <summary>
        /// A null row means that reader is exhausted and counts as bigger, so the other side's
        /// remaining rows come out as only-rows. Keys are compared in select order and the first
        /// difference decides, matching the ORDER BY.
        /// </summary>
        private CompareResult CompareRowKeys(object[] rowSource, object[] rowTarget, DataCompareOptions.ComparisionOptions cmpOptions)
        {
            if (rowSource == null)
                return CompareResult.SourceIsBigger;
            if (rowTarget == null)
                return CompareResult.TargetIsBigger;

            for (int i = 0; i < m_keyColumns.Count; i++)
            {
                CompareResult r = CompareValue(rowSource[i], rowTarget[i], cmpOptions, m_keyColumns[i], true);
                if (r != CompareResult.Equal)
                    return r;
            }

            return CompareResult.Equal;
        }

        /// <summary>
        /// Columns flagged IgnoredByComparison are skipped and do not affect notEqual; one
        /// differing checked cell is enough to count the whole row as Different.
        /// </summary>
        private void CompareRowData(object[] rowSource, object[] rowTarget, DataCompareOptions.ComparisionOptions cmpOptions, SaveFlags saveFlags)
        {
            bool notEqual = false;

            for (int i = 0; i < m_nonKeyColumns.Count; i++)
            {
                int index = m_keyColumns.Count + i;
                if (!m_keeper.SourceColumns[index].IgnoredByComparison)
                {
                    m_cellEquality[i] = (CompareValue(rowSource[index], rowTarget[index], cmpOptions, m_nonKeyColumns[i], false)
                        == CompareResult.Equal);
                    notEqual |= !m_cellEquality[i];
                }
            }


            if (notEqual)
            {
                if (saveFlags.SaveDifferent)
                    m_keeper.AddDiffRow(rowSource, rowTarget, m_cellEquality);
                m_RCounts.Different++;
            }
            else
            {
                if (saveFlags.SaveEqual)
                    m_keeper.AddEqualRow(rowSource, rowTarget);
                m_RCounts.Equal++;
            }
        }




        /// <summary>
        /// CantCompare is returned only by CompareValue when a non-key source value cannot be
        /// converted to the target value's type.
        /// </summary>
        private enum CompareResult
        {
            Equal,
            SourceIsBigger,
            TargetIsBigger,
            CantCompare
        }

        /// <summary>
        /// Nulls sort first: null against a value gives TargetIsBigger and two nulls are Equal.
        /// Non-key comparisons only need equal or not, so they yield 0 or 1, while keys need a true
        /// order through IComparable.
        /// </summary>
        private CompareResult CompareValue(object source, object target, DataCompareOptions.ComparisionOptions cmpOptions, ColumnPairWithUniqueNames columnPair, bool comparingKeys)
        {
            if (isNull(source))
            {
                if (!isNull(target))
                    return CompareResult.TargetIsBigger;
                else
                    return CompareResult.Equal;
            }
            else if (isNull(target))
                return CompareResult.SourceIsBigger;

            // Workaround for Excel column types mapping
            if (PLFasade.SourceServerType != PLFasade.TargetServerType)
            {
                // When exactly one side is Excel, numeric text on both sides is turned into
                // doubles so a cell holding "5" can match a numeric 5.
                if (PLFasade.SourceServerType == ServerType.Excel || PLFasade.TargetServerType == ServerType.Excel)
                {
                    source = ParseToDoubleFromExcelString(source, columnPair.Source.GetCompatibleType());
                    target = ParseToDoubleFromExcelString(target, columnPair.Target.GetCompatibleType());
                }
            }

            // Both values must share a runtime type before the typed comparisons below can cast
            // source to the target's type.
            if (!CastSourceValueToTarget(ref source, target, columnPair, comparingKeys))
            {
                return CompareResult.CantCompare;
            }

            int cres;
            if (target is string)
            {
                cres = compareStrings((string)source, (string)target, cmpOptions, comparingKeys);
            }
            else if (target is byte[])
            {
                cres = compareBytes((byte[])source, (byte[])target, comparingKeys);
            }
            else if (!comparingKeys)
            {
                // Floating values are compared by their default string form, so values that print
                // the same count as equal.
                if (target is float || target is double)
                {
                    cres = source.ToString() == target.ToString() ? 0 : 1;
                }
                else
                    cres = source.Equals(target) ? 0 : 1;
            }
            else
                cres = ((IComparable)source).CompareTo(target);

            // Maps the comparison sign: positive means source is bigger, negative means target is
            // bigger.
            if (cres > 0)
                return CompareResult.SourceIsBigger;
            else if (cres < 0)
                return CompareResult.TargetIsBigger;

            return CompareResult.Equal;
        }

        private bool isNull(object value)
        {
            return
                value == null || value == DBNull.Value;
        }

        /// <summary>
        /// Converts source to target's runtime type with Convert.ChangeType. Example: int 5 against
        /// long 5 becomes long 5, so Equals succeeds, whereas int 5 would not equal long 5. A
        /// failed conversion is rethrown for keys, since ordering cannot continue, and for data
        /// gives false.
        /// </summary>
        private bool CastSourceValueToTarget(ref object source, object target, ColumnPairWithUniqueNames columnPair, bool comparingKeys)
        {
            if (source.GetType() == target.GetType())
                return true;

            try
            {
                source = Convert.ChangeType(source, target.GetType());
            }
            catch
            {
                if (comparingKeys)
                {
                    throw;
                }
                return false;
            }

            // Key values must be IComparable because CompareValue casts them to IComparable to
            // order them.
            if (comparingKeys && (!(source is IComparable)))
                throw new NotSupportedException("Source value can't be compared with target. Value type is "
                    + columnPair.Source.NativeTypeName);

            return true;
        }

        /// <summary>
        /// The whitespace and case options apply only to non-key columns; keys are always compared
        /// ordinally and exactly, so these options never change which rows get matched. Example
        /// with IgnoreWhitespace: "a b" and "ab" both become "ab" and compare as 0.
        /// </summary>
        private int compareStrings(string source, string target, DataCompareOptions.ComparisionOptions cmpOptions, bool comparingKeys)
        {
            if (cmpOptions.IgnoreWhitespace && !comparingKeys)
            {
                source = trimAllWhiteSpace(source);
                target = trimAllWhiteSpace(target);
            }
            bool ignoreCase = cmpOptions.IgnoreCase && (!comparingKeys);
            StringComparison strCmpOption = StringComparison.Ordinal;
            if (ignoreCase)
                strCmpOption = StringComparison.OrdinalIgnoreCase;

            return string.Compare(source, target, strCmpOption);
        }

        /// <summary>
        /// For data, a length difference is unequal at once. For keys the order is lexicographic:
        /// the first differing byte decides, otherwise the shorter array is smaller, so {1,2}
        /// against {1,2,0} gives -1.
        /// </summary>
        private int compareBytes(byte[] source, byte[] target, bool comparingKeys)
        {
            if (!comparingKeys)
                if (((Array)source).LongLength != ((Array)target).LongLength)
                    return 1;

            long count = Math.Min(((Array)source).LongLength, ((Array)target).LongLength);
            for (long i = 0; i < count; i++)
            {
                if (source[i] != target[i])
                    return source[i].CompareTo(target[i]);
            }

            // if we got here - all min(arrays) items are equal

            if (((Array)source).LongLength != ((Array)target).LongLength)
            {
                if (((Array)source).LongLength <= ((Array)target).LongLength)
                    return -1;
                else
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Called just after both readers moved past a matched pair. If either new row repeats its
        /// side's previous key, the previous pair and every following same-key row are recorded as
        /// duplicates, reading on until both sides change key. Example: source keys 1,1,2 and
        /// target 1,2 record source 1, target 1 and the second source 1, so SourceOnly grows by 2
        /// and TargetOnly by 1. Returns true so the pair is not data-compared.
        /// </summary>
        private bool CheckForDuplicatedRow(ComparisonContext c)
        {
            bool source = CompareRowKeys(c.RowSource, c.RowSourcePrevious, c.CmpOptions) == CompareResult.Equal;
            bool target = CompareRowKeys(c.RowTarget, c.RowTargetPrevious, c.CmpOptions) == CompareResult.Equal;
            if (source || target)
            {
                m_Owner.HasDuplicates = true;
                AddDuplicatedSourceRow(c.SaveFlags, c.RowSourcePrevious);
                AddDuplicatedTargetRow(c.SaveFlags, c.RowTargetPrevious);
                while (source || target)
                {
                    if (source)
                    {
                        AddDuplicatedSourceRow(c.SaveFlags, c.RowSource);
                        ReadRowFromSource(c);
                        // ReadRowFromSource has copied the saved row into the previous buffer, so
                        // each new row is checked against the one just recorded; a null row
                        // compares as not equal and ends the run.
                        source = CompareRowKeys(c.RowSource, c.RowSourcePrevious, c.CmpOptions) == CompareResult.Equal;
                    }
                    if (target)
                    {
                        AddDuplicatedTargetRow(c.SaveFlags, c.RowTarget);
                        ReadRowFromTarget(c);
                        target = CompareRowKeys(c.RowTarget, c.RowTargetPrevious, c.CmpOptions) == CompareResult.Equal;
                    }
                }
                return true;
            }
            return false;
        }

        private void ReadRowFromSource(ComparisonContext c)
        {
            c.SourceReaderAlive = ReadRow(dr1, ref c.RowSource, c.RowSourcePrevious, c.Progress);
        }

        private void ReadRowFromTarget(ComparisonContext c)
        {
            c.TargetReaderAlive = ReadRow(dr2, ref c.RowTarget, c.RowTargetPrevious, c.Progress);
        }

        /// <summary>
        /// Copies the current row into prevRow before reading, then fills row with the next values
        /// or sets it to null at the end; row is passed by ref because it can be replaced by null.
        /// Cancellation is checked before and after the read.
        /// </summary>
        private bool ReadRow(DbDataReader reader, ref object[] row, object[] prevRow, ICommandProgress progress)
        {
            row.CopyTo(prevRow, 0);
            if (m_cancelCompare)
                throw new UserCanceledException();
            bool retVal = reader.Read();
            if (retVal)
            {
                if (m_cancelCompare)
                    throw new UserCanceledException();
                reader.GetValues(row);
            }
            else
                row = null;
            if (m_cancelCompare)
                throw new UserCanceledException();
            if (progress != null)
            {
                // Progress advances only when a row was actually read, so it counts rows rather
                // than read attempts.
                if (retVal)
                {
                    progress.CurrentStep++;
                    progress.CurrentIndex++;
                }
            }
            return retVal;
        }

        private class UserCanceledException : Exception
        {
        }

        /// <summary>
        /// A pair is ignored when an enabled option matches the type of either its source or its
        /// target column.
        /// </summary>
        private bool IsColumnIgnoredByComparison(DataCompareOptions.ComparisionOptions cmpOptions, ColumnPairWithUniqueNames colPair)
        {
            return ((cmpOptions.IgnoreTimestamp) && (colPair.Source.IsTypeTimestamp() || colPair.Target.IsTypeTimestamp()))
                || ((cmpOptions.IgnoreGUID) && (colPair.Source.IsTypeGUID() || colPair.Target.IsTypeGUID()))
                || ((cmpOptions.IgnoreIdentityFields) && (colPair.Source.IsActualForIgnoreIdentity() || colPair.Target.IsActualForIgnoreIdentity()))
                || ((cmpOptions.IgnoreBlobs) && (colPair.Source.IsTypeBlob() || colPair.Target.IsTypeBlob()));
        }

        private bool CanColumnBeEqualOptionally(DataCompareOptions.ComparisionOptions cmpOptions, ColumnPairWithUniqueNames colPair)
        {
            return ((cmpOptions.IgnoreWhitespace) && (colPair.Source.IsActualForIgnoreWhitespace() || colPair.Target.IsActualForIgnoreWhitespace()))
                || ((cmpOptions.IgnoreCase) && (colPair.Source.IsActualForIgnoreCase() || colPair.Target.IsActualForIgnoreCase()));
        }

        /// <summary>
        /// Rows are always counted even when SaveFlags says not to store them, so RowCounts
        /// reflects every row.
        /// </summary>
        private void AddSourceOnlyRow(ComparisonContext c)
        {
            if (c.SaveFlags.SaveSourceOnly)
            {
                m_keeper.AddSourceOnlyRow(c.RowSource);
            }
            m_RCounts.SourceOnly++;
        }

        private void AddTargetOnlyRow(ComparisonContext c)
        {
            if (c.SaveFlags.SaveTargetOnly)
            {
                m_keeper.AddTargetOnlyRow(c.RowTarget);
            }
            m_RCounts.TargetOnly++;
        }

        /// <summary>
        /// Duplicated rows are counted as source-only or target-only and stored only under the
        /// matching SaveFlags setting.
        /// </summary>
        private void AddDuplicatedSourceRow(SaveFlags saveFlags, object[] row)
        {
            if (saveFlags.SaveSourceOnly)
            {
                m_keeper.AddSourceDuplicatedRow(row);
            }
            m_RCounts.SourceOnly++;
        }

        private void AddDuplicatedTargetRow(SaveFlags saveFlags, object[] row)
        {
            if (saveFlags.SaveTargetOnly)
            {
                m_keeper.AddTargetDuplicatedRow(row);
            }
            m_RCounts.TargetOnly++;
        }

        /// <summary>
        /// Removes every whitespace character, not only those at the ends: " a b " becomes "ab".
        /// </summary>
        private string trimAllWhiteSpace(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (!Char.IsWhiteSpace(value[i]))
                    sb.Append(value[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only Integer and Float compatible types are touched; text that parses as a double is
        /// replaced by that double, and anything else is returned unchanged.
        /// </summary>
        private object ParseToDoubleFromExcelString(object obj, CommonDatatype type)
        {
            double value;
            switch (type)
            {
                case CommonDatatype.Integer:
                case CommonDatatype.Float:
                    // if this is number in text form
                    if (Double.TryParse(obj.ToString(), out value))
                    {
                        obj = Convert.ToDouble(obj.ToString().ToLower());
                    }
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Builds "SELECT [TOP n] columns FROM container.name [WHERE filter] [ORDER BY keys]" for
        /// each side. Key columns are listed before non-key columns, which gives the row indexes
        /// used everywhere else in the comparison.
        /// </summary>
        private void CreateQueryTexts(ObjectWithColumns tableSource, ObjectWithColumns tableTarget, out string querySource,
            out string queryTarget, bool extractDataOnly, int rowLimit)
        {
            string sourceColumns = string.Empty;
            string targetColumns = string.Empty;
            string sourceOrderBy = string.Empty;
            string targetOrderBy = string.Empty;

            for (int i = 0; i < m_keyColumns.Count; i++)
            {
                ColumnPair cPair = m_keyColumns[i];
                ObjectColumn src = cPair.Source;
                sourceColumns += src.GetStringForSelect(m_keyColumns[i].UniqueSourceName) + ",";
                ObjectColumn targ = cPair.Target;
                targetColumns += targ.GetStringForSelect(m_keyColumns[i].UniqueTargetName) + ",";

                // Both sides' ORDER BY text is built with the target column's compatible type, so
                // the two key orders are produced for the same value type.
                var valuesType = m_keyColumns[i].Target.GetCompatibleType();
                sourceOrderBy += src.GetStringForOrderBy(m_keyColumns[i].UniqueSourceName, valuesType) + ",";
                targetOrderBy += targ.GetStringForOrderBy(m_keyColumns[i].UniqueTargetName, valuesType) + ",";
            }
            sourceOrderBy = sourceOrderBy.TrimEnd(',');
            targetOrderBy = targetOrderBy.TrimEnd(',');

            for (int i = 0; i < m_nonKeyColumns.Count; i++)
            {
                ColumnPair cPair = m_nonKeyColumns[i];
                ObjectColumn src = cPair.Source;
                sourceColumns += src.GetStringForSelect(m_nonKeyColumns[i].UniqueSourceName) + ",";
                ObjectColumn targ = cPair.Target;
                targetColumns += targ.GetStringForSelect(m_nonKeyColumns[i].UniqueTargetName) + ",";
            }
            sourceColumns = sourceColumns.TrimEnd(',');
            targetColumns = targetColumns.TrimEnd(',');

            string sourceWhere = "";
            string targetWhere = "";

            if (!string.IsNullOrEmpty(m_Owner.CustomFilterSource))
            {
                sourceWhere = " WHERE " + m_Owner.CustomFilterSource;
            }
            if (!string.IsNullOrEmpty(m_Owner.CustomFilterTarget))
            {
                targetWhere = " WHERE " + m_Owner.CustomFilterTarget;
            }

            // A negative rowLimit means no TOP clause; 100 gives "SELECT TOP 100 ...", and 0 gives
            // "TOP 0".
            var extractRowLimit = rowLimit >= 0 ? " TOP " + rowLimit : ""; 
            var sqlBase = "SELECT" + extractRowLimit + " {0} FROM {1}.{2}";
            var sql1 = string.Format(sqlBase, sourceColumns, tableSource.Container.NameQuoted, tableSource.NameQuoted) + sourceWhere;
            var sql2 = string.Format(sqlBase, targetColumns, tableTarget.Container.NameQuoted, tableTarget.NameQuoted) + targetWhere;
            // With extractDataOnly the ORDER BY is left out; the merge loop in CompareData depends
            // on sorted rows.
            if (!extractDataOnly)
            {
                sql1 += " ORDER BY " + sourceOrderBy;
                sql2 +=	" ORDER BY " + targetOrderBy;
            }

            querySource = sql1;
            queryTarget = sql2;
        }

        /// <summary>
        /// Aliases are numbered only for pairs with both sides: pairs A, (B, null), C give
        /// source1/target1 to A and source2/target2 to C.
        /// </summary>
        private IList<ColumnPairWithUniqueNames> CreateUniqueNamesForColumns(IList<ColumnPair> list)
        {
            IList<ColumnPairWithUniqueNames> retVal = new List<ColumnPairWithUniqueNames>(list.Count);
            int i = 0;
            foreach (ColumnPair pair in list)
            {
                if (pair.Source != null && pair.Target != null)
                {
                    i++;
                    retVal.Add(new ColumnPairWithUniqueNames(pair, "source" + i, "target" + i));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Opens both readers in parallel on their own threads, waits for both, then on any failure
        /// closes whichever readers did open and rethrows the source error ahead of the target
        /// error.
        /// </summary>
        private void ExecuteQuery(ObjectWithColumns iTableSource, ObjectWithColumns iTableTarget, string sQuerySource
            , string sQueryTarget)
        {
            if (!iTableSource.Connection.Connected)
                iTableSource.Connection.Connect();
            if (!iTableTarget.Connection.Connected)
                iTableTarget.Connection.Connect();

            c1 = iTableSource.Connection.CreateDbCommand(sQuerySource, iTableSource);
            c2 = iTableTarget.Connection.CreateDbCommand(sQueryTarget, iTableTarget);

            exc1 = null;
            exc2 = null;

            Thread t1 = new Thread(new ThreadStart(OpenFirstQuery));
            Thread t2 = new Thread(new ThreadStart(OpenSecondQuery));
            t1.Start();
            t2.Start();

            // Waits for each thread to finish, 50 ms at a time.
            while (!t1.Join(50))
            { }

            while (!t2.Join(50))
            { }

            if (exc1 != null)
            {
                Settings.LogError(Settings.Log__TableReadingError);
                Settings.LogException(exc1);
                if (dr1 != null)
                    dr1.Close();
                if (dr2 != null)
                    dr2.Close();
                throw exc1;
            }
            if (exc2 != null)
            {
                Settings.LogError(Settings.Log__TableReadingError);
                Settings.LogException(exc2);
                if (dr1 != null)
                    dr1.Close();
                if (dr2 != null)
                    dr2.Close();
                throw exc2;
            }
        }


        /// <summary>
        /// Runs on a worker thread; the exception is stored instead of escaping, because an
        /// exception left unhandled on a thread would end the process.
        /// </summary>
        private void OpenFirstQuery()
        {
            try
            {
                dr1 = c1.ExecuteReader();
            }
            catch (Exception exc)
            {
                exc1 = exc;
            }
        }

        private void OpenSecondQuery()
        {
            try
            {
                dr2 = c2.ExecuteReader();
            }
            catch (Exception exc)
            {
                exc2 = exc;
            }
        }

        /// <summary>
        /// Pairs missing a side or with NeedCompare false are dropped; m_cellEquality is sized to
        /// the non-key count that CompareRowData loops over.
        /// </summary>
        private void CreateColumnLists(IList<ColumnPairWithUniqueNames> columnPairs)
        {
            m_keyColumns = new List<ColumnPairWithUniqueNames>();
            m_nonKeyColumns = new List<ColumnPairWithUniqueNames>();

            foreach (ColumnPairWithUniqueNames colPair in columnPairs)
            {
                if (colPair.Source != null && colPair.Target != null)
                {
                    if (colPair.NeedCompare)
                    {
                        if (colPair.IsKeyColumn)
                        {
                            m_keyColumns.Add(colPair);
                        }
                        else
                        {
                            m_nonKeyColumns.Add(colPair);
                        }
                    }
                }
            }

            m_cellEquality = new bool[m_nonKeyColumns.Count];
        }

        /// <summary>
        /// Keeper column slots follow the row layout, keys at 0 to k-1 and non-keys from k on, and
        /// each Column gets that same index. Source and target descriptors of a pair share the same
        /// ignore and optional-equality flags.
        /// </summary>
        private void CreateTableKeeper(DataCompareOptions.ComparisionOptions cmpOptions
            , string dataStoragePath, Guid sessionId, ConfirmRetryHandler retryHandler, Func<object, Column, int> setValueLength)
        {
            int totalColCount = m_keyColumns.Count + m_nonKeyColumns.Count;
            m_keeper = new ComparisonKeeper(dataStoragePath, sessionId, m_keyColumns.Count, totalColCount, retryHandler, setValueLength);

            for (int i = 0; i < m_keyColumns.Count; i++)
            {
                ColumnPairWithUniqueNames orgColumnPair = m_keyColumns[i];

                {
                    Column column = new Column(m_keeper, orgColumnPair.UniqueSourceName, orgColumnPair.CaptionSource, orgColumnPair.Source, i);
                    column.IsComparisonKeyColumn = true;
                    m_keeper.SourceColumns[i] = column;
                }

                {
                    Column column = new Column(m_keeper, orgColumnPair.UniqueTargetName, orgColumnPair.CaptionTarget, orgColumnPair.Target, i);
                    column.IsComparisonKeyColumn = true;
                    m_keeper.TargetColumns[i] = column;
                }
            }

            for (int i = 0; i < m_nonKeyColumns.Count; i++)
            {
                int index = m_keyColumns.Count + i;
                ColumnPairWithUniqueNames orgColumnPair = m_nonKeyColumns[i];
                bool isIgnoredByComparison = IsColumnIgnoredByComparison(cmpOptions, orgColumnPair);
                bool canBeEqualOptionally = CanColumnBeEqualOptionally(cmpOptions, orgColumnPair);

                {
                    Column column = new Column(m_keeper, orgColumnPair.UniqueSourceName, orgColumnPair.CaptionSource, orgColumnPair.Source, index);
                    column.IgnoredByComparison = isIgnoredByComparison;
                    column.CanBeEqualOptionally = canBeEqualOptionally;
                    m_keeper.SourceColumns[index] = column;
                }

                {
                    Column column = new Column(m_keeper, orgColumnPair.UniqueTargetName, orgColumnPair.CaptionTarget, orgColumnPair.Target, index);
                    column.IgnoredByComparison = isIgnoredByComparison;
                    column.CanBeEqualOptionally = canBeEqualOptionally;
                    m_keeper.TargetColumns[index] = column;
                }
            }
        }

        /// <summary>
        /// Holds the merge loop's state so the helper methods can share it; these are fields rather
        /// than properties because ReadRow takes RowSource and RowTarget by ref.
        /// </summary>
        private class ComparisonContext
        {
            public bool SourceReaderAlive;
            public bool TargetReaderAlive;
            public object[] RowSource;
            public object[] RowTarget;
            public object[] RowSourcePrevious;
            public object[] RowTargetPrevious;
            public SaveFlags SaveFlags;
            public DataCompareOptions.ComparisionOptions CmpOptions;
            public ICommandProgress Progress;
        }
    }
}
