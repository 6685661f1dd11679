/*
 * Pairs a source and a target object that have columns, and runs their comparison. It holds the
 * column mapping, the custom filters and a ComparisonEngine. GetRecordCount counts rows on both
 * sides in parallel threads. It publishes the per-side state in volatile fields so that
 * CancelCompare, called from another thread, can cancel the running commands. AutoMapColumns
 * builds the mapping by matching column names and chooses the key columns, which DoCompare then
 * needs before it hands off to the engine. SaveState takes a snapshot that RestoreState,
 * RestoreColumnMapping and IsDefaultState later read, so SaveState must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// The connected objects, the engine and the count state are left out of serialization.
    /// Captions, filters, flags and column pairs are kept.
    /// </summary>
    [Serializable]
    public class ObjectWithColumnsPair
    {
        private bool m_NeedCompare;
        private string m_CaptionSourceSchema;
        private string m_CaptionSourceTable;
        private string m_CaptionTargetSchema;
        private string m_CaptionTargetTable;
        /// <summary>
        /// Exposed through HasDuplicates. Only this assembly can set it.
        /// </summary>
        private bool m_hasDuplicates;
        private string m_CustomFilterSource;
        private string m_CustomFilterTarget;

        [NonSerialized]
        private ObjectWithColumns m_Source;
        [NonSerialized]
        private ObjectWithColumns m_Target;

        private List<ColumnPair> m_ColumnPairs;
        
        [NonSerialized]
        private ComparisonEngine m_comparisonEngine;
        /// <summary>
        /// Non-null only while GetRecordCount is running. CancelCompare reads these fields from
        /// another thread, which is why they are volatile.
        /// </summary>
        [NonSerialized]
        private volatile CountArgs m_sourceCountArgs;
        [NonSerialized]
        private volatile CountArgs m_targetCountArgs;

        /// <summary>
        /// Once set, a GetRecordCount call that has not yet started its threads returns false with
        /// zero counts. Worker exceptions are also no longer logged.
        /// </summary>
        [NonSerialized]
        private volatile bool m_canceling;

        /// <summary>
        /// Start() parameters
        /// </summary>
        private class CountArgs
        {
            /// <summary>
            /// Stored by the worker thread once created, so CancelCompare can cancel the query
            /// while it is still running.
            /// </summary>
            public DbCommand Command;
            public ObjectWithColumns Object;
            public string CustomFilter;
            public long Count;
            /// <summary>
            /// Stays false when the object is null, the scalar is null or DBNull, or the query
            /// throws. The caller treats any of these as a failed count.
            /// </summary>
            public bool CompetedSuccessfully;

            public CountArgs(ObjectWithColumns obj, string customFilter)
            {
                this.Object = obj;
                this.CustomFilter = customFilter;
                this.CompetedSuccessfully = false;
            }
        }

        /// <summary>
        /// Every pair gets its own engine, which is bound to this instance.
        /// </summary>
        public ObjectWithColumnsPair()
        {
            m_ColumnPairs = new List<ColumnPair>();
            m_comparisonEngine = new ComparisonEngine(this);
        }

        #region Properties

        public bool NeedCompare
        {
            get { return m_NeedCompare; }
            set { m_NeedCompare = value; }
        }

        public string CustomFilterSource
        {
            get { return m_CustomFilterSource; }
            set { m_CustomFilterSource = value; }
        }

        public string CustomFilterTarget
        {
            get { return m_CustomFilterTarget; }
            set { m_CustomFilterTarget = value; }
        }

        public string CaptionSourceSchema
        {
            get { return m_CaptionSourceSchema; }
            set { m_CaptionSourceSchema = value; }
        }

        public string CaptionSourceTable
        {
            get { return m_CaptionSourceTable; }
            set { m_CaptionSourceTable = value; }
        }

        public string CaptionTargetSchema
        {
            get { return m_CaptionTargetSchema; }
            set { m_CaptionTargetSchema = value; }
        }

        public string CaptionTargetTable
        {
            get { return m_CaptionTargetTable; }
            set { m_CaptionTargetTable = value; }
        }

        /// <summary>
        /// For example, schema "dbo" and table "Orders" give "dbo.Orders". On a server without a
        /// database concept the result is just "Orders". The result is null when either caption is
        /// null. Assignments are ignored.
        /// </summary>
        public string CaptionTargetSchemaAndTable
        {
            get
            {
                if (m_CaptionTargetSchema != null
                    && m_CaptionTargetTable != null)
                {
                    // The target server decides the format. This reads m_Target, so a target
                    // object must be attached whenever both captions are set.
                    if (!m_Target.Container.Server.HasDatabaseConcept)
                    {
                        return m_CaptionTargetTable;    
                    }
                    return m_CaptionTargetSchema + "." + m_CaptionTargetTable;
                }

                return null;
            }
            set {/*ignore*/}
        }

        /// <summary>
        /// True as soon as any pair is a key, is selected for comparison and has a target column
        /// mapped. An empty list gives false.
        /// </summary>
        public bool CanBeCompared
        {
            get
            {
                foreach (ColumnPair column in this.ColumnPairs)
                {
                    if (column.IsKeyColumn && column.NeedCompare && column.Target != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string CaptionPairColumns
        {
            get
            {
                string result = string.Empty;
                foreach (ColumnPair column in this.ColumnPairs)
                {
                    if (column.NeedCompare && column.IsKeyColumn)
                    {
                        // Each selected key pair adds "src - tgt,". For example, pairs ID/ID and
                        // Code/CODE build "ID - ID,Code - CODE," before the trailing comma is
                        // trimmed.
                        result += column.CaptionSource + " - " + column.CaptionTarget + ',';
                    }
                }

                if (result.Length > 0)
                    result = result.Substring(0, result.Length-1);

                return result;
            }

        }

        public bool HasDuplicates
        {
            get { return m_hasDuplicates; }
            internal set { m_hasDuplicates = value; }
        }

        public ComparisonEngine DataDiff
        {
            get { return m_comparisonEngine; }
        }

        /// <summary>
        /// Setting an object also refreshes the schema caption from its container's name and the
        /// table caption from its name. Clearing it nulls both captions.
        /// </summary>
        public ObjectWithColumns Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                if (value != null)
                {
                    m_CaptionSourceSchema = value.Container.Name;
                    m_CaptionSourceTable = value.Name;
                }
                else
                {
                    m_CaptionSourceSchema = null;
                    m_CaptionSourceTable = null;
                }
            }
        }

        public ObjectWithColumns Target
        {
            get { return m_Target; }
            set
            {
                m_Target = value;
                if (value != null)
                {
                    m_CaptionTargetSchema = value.Container.Name;
                    m_CaptionTargetTable = value.Name;
                }
                else
                {
                    m_CaptionTargetSchema = null;
                    m_CaptionTargetTable = null;
                }
            }
        }

        public IList<ColumnPair> ColumnPairs
        {
            get { return m_ColumnPairs; }
        }

        /// <summary>
        /// Builds "Source - Target" from the object names. With only a source, the result ends in "
        /// - ", and with neither it is empty.
        /// </summary>
        public string PairName
        {
            get
            {
                string value = String.Empty;
                if (m_Source != null) value += m_Source.Name + " - ";
                if (m_Target != null) value += m_Target.Name;
                return value;
            }
        }

        /// <summary>
        /// Like PairName, but each name is prefixed with its container name and a dot when the
        /// source's server has the database concept.
        /// </summary>
        public string PairFullName
        {
            get
            {
                string value = string.Empty;
                if (m_Source != null)
                    value += (m_Source.Server.HasDatabaseConcept ? m_Source.Container.Name + '.' : "") + m_Source.Name + " - ";
                if (m_Target != null)
                    value += (m_Source.Server.HasDatabaseConcept ? m_Target.Container.Name + '.' : "") + m_Target.Name;
                return value;
            }

        }

        #endregion
        #region Methods

        /// <summary>
        /// The flag is set first, so a GetRecordCount that has not yet started its threads bails
        /// out. A worker that is already failing because of the cancel then skips logging. Any
        /// exception raised while cancelling is swallowed.
        /// </summary>
        public void CancelCompare()
        {
            this.m_canceling = true;
            try
            {
                // Each field is read once into a local, because GetRecordCount's finally block can
                // set it to null at the same moment.
                CountArgs sourceArgs = this.m_sourceCountArgs;
                DbCommand sourceCommand = sourceArgs != null ? sourceArgs.Command : null;
                if (sourceCommand != null)
                {
                    sourceCommand.Cancel();
                }
                CountArgs targetArgs = this.m_targetCountArgs;
                DbCommand targetCommand = targetArgs != null ? targetArgs.Command : null;
                if (targetCommand != null)
                {
                    targetCommand.Cancel();
                }

                // The engine is cancelled after both count commands, whether or not any count is
                // running.
                m_comparisonEngine.CancelCompare();
            }
            catch {}
        }

        /// <summary>
        /// Returns true only if both sides produced a count. The out values are filled either way,
        /// and a side that failed leaves 0.
        /// </summary>
        public bool GetRecordCount(out long sourceCount, out long targetCount)
        {
            try
            {
                // The args are published before the cancel check. A CancelCompare that lands after
                // this point can then reach the commands once the workers create them.
                m_sourceCountArgs = new CountArgs(Source, m_CustomFilterSource);
                m_targetCountArgs = new CountArgs(Target, m_CustomFilterTarget);
                
                if (m_canceling)
                {
                    sourceCount = 0;
                    targetCount = 0;
                    return false;
                }
                // Both threads run the same worker method, each with its own CountArgs, so the two
                // counts run at the same time.
                Thread sourceCountThread = new Thread(getRecordCount);
                Thread targetCountThread = new Thread(getRecordCount);
                sourceCountThread.Name = "DataCompare - RowCount Thread (source)";
                targetCountThread.Name = "DataCompare - RowCount Thread (target)";
                // As background threads, they do not keep the process alive on exit.
                sourceCountThread.IsBackground = true;
                targetCountThread.IsBackground = true;

                sourceCountThread.Start(m_sourceCountArgs);
                targetCountThread.Start(m_targetCountArgs);

                // Blocks until both counts have finished, failed or been cancelled.
                sourceCountThread.Join();
                targetCountThread.Join();

                sourceCount = m_sourceCountArgs.Count;
                targetCount = m_targetCountArgs.Count;

                return m_sourceCountArgs.CompetedSuccessfully && m_targetCountArgs.CompetedSuccessfully;
            }
            finally
            {
                // Clearing the fields stops a later CancelCompare from cancelling commands that
                // have already finished.
                m_sourceCountArgs = null;
                m_targetCountArgs = null;
            }
        }

        /// <summary>
        /// Worker for one side. It builds the count query with the side's custom filter, connects
        /// if needed, and runs the query as a scalar. The result and the success flag are written
        /// back into the shared CountArgs.
        /// </summary>
        private void getRecordCount(object state)
        {
            CountArgs args = null;

            try
            {
                args = (CountArgs)state;
                ObjectWithColumns obj = args.Object;
                // A missing object leaves Count at 0 and the side marked as failed.
                if (obj == null) return;

                String query = obj.GetQueryForRecordCount(args.CustomFilter);
                if (!obj.Connection.Connected)
                    obj.Connection.Connect();
                args.Command = obj.Connection.CreateDbCommand(query, obj);
                // ADO.NET measures CommandTimeout in seconds, so each count may run for up to 300
                // seconds.
                args.Command.CommandTimeout = 300;
                object count = args.Command.ExecuteScalar();
                // A null or DBNull scalar counts as a failure instead of a zero count.
                if (count != null && !Convert.IsDBNull(count))
                {
                    args.Count = Convert.ToInt64(count);
                    args.CompetedSuccessfully = true;
                }
                else
                {
                    args.CompetedSuccessfully = false;
                }
            }
            catch (StackOverflowException)
            {
                // These two exception types are passed on. Every other exception only marks the
                // side as failed.
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                // A cancelled command usually throws, so logging is skipped while a cancel is
                // under way.
                if (!m_canceling)
                {
                    Settings.LogException(e);
                }
            }
        }

        /// <summary>
        /// Runs the engine only if at least one pair is selected for comparison and either some
        /// pair is a key or only extraction is asked for. Otherwise it returns without doing
        /// anything.
        /// </summary>
        public void DoCompare( 
            CompareTypesOptions CompareOptions,
            ComparisionOptions ComparisionSettings, 
            string dataStoragePath, Guid sessionId, ICommandProgress progress, ConfirmRetryHandler retryHandler,
            Func<object, Column, int> setValueLength, bool extractDataOnly, int rowLimit)
        {
            // whether columns need compare
            bool isKeyColExist = false, isNeedCompare = false;
            // The two flags are set independently. A key pair counts as a key even when that pair
            // is not itself selected for comparison.
            foreach (ColumnPair CurColumn in this.m_ColumnPairs)
            {
                isNeedCompare = isNeedCompare || CurColumn.NeedCompare;
                isKeyColExist = isKeyColExist || CurColumn.IsKeyColumn;

                // Stops scanning as soon as both flags are true.
                if (isNeedCompare == true)
                {
                    if (isKeyColExist == true)
                    {
                        break;
                    }
                }
            }

            // Maps the four compare options, in order, onto which result categories get saved.
            SaveFlags storageFlags = new SaveFlags(CompareOptions.CompareEqual, CompareOptions.CompareSourceOnly, 
                                                    CompareOptions.CompareTargetOnly, CompareOptions.CompareDifferent);

            if (isNeedCompare)
            {
                //if can't compare we force to store these files because it's results will be equal zero rows 
                //in differents, source-missing, target-missing log files.
                if ((isKeyColExist) || (extractDataOnly))
                {
                    m_comparisonEngine.CompareData(storageFlags,
                        ComparisionSettings, dataStoragePath, sessionId, progress, retryHandler, setValueLength, extractDataOnly, rowLimit);
                }
            }
        }
        #region ColumnsInfo Members

        /// <summary>
        /// Maps every pair to the first target column with the same name, ignoring case, when both
        /// column types are supported, and picks the key columns. If any source primary-key column
        /// finds no target, all key flags are cleared. NeedCompare on the pair ends up true only
        /// when a key remains. Every pair must have a Source, and Target must be set.
        /// </summary>
        public void AutoMapColumns()
        {
            this.NeedCompare = false;
            bool keyExist = false;

            // Records whether the source has a primary key. When it does, unique columns are not
            // considered as keys.
            bool PrimaryKeyIsPresent = false;
            foreach (ObjectColumn column in this.Source.Columns)
            {
                if (column.IsInPrimaryKey)
                {
                    PrimaryKeyIsPresent = true;
                    break;
                }
            }

            // Becomes false when a source primary-key column has no counterpart, which triggers
            // the reset of all key flags below.
            bool needFurtherSearchForSafeMappingForNonMappedSourcecColumns = true;

            foreach (ColumnPair pair in this.ColumnPairs)
            {
                // Unmatched pairs are cleared fully, including the target caption, which is set to
                // an empty string.
                ObjectColumn target = FindTargetColumn(pair);
                if (target != null)
                {
                    bool isMatchingKey = false;
                    pair.Target = target;
                    pair.NeedCompare = true;
                    pair.CaptionTarget = target.Name;

                    // Because && binds tighter than ||, a pair is a key when (it is in the primary
                    // key, or it is unique while there is no primary key and no key has been
                    // picked yet) and both columns can serve as keys. It is also a key when the
                    // source has exactly one column and both can serve as keys. For example, with
                    // no primary key and unique columns A and B both mapped, only A becomes a key.
                    isMatchingKey = (pair.Source.IsInPrimaryKey || (pair.Source.Unique
                                                                    && !PrimaryKeyIsPresent && !keyExist)) &&
                                    pair.Source.CanUseAsKeyColumn() &&
                        target.CanUseAsKeyColumn()
                        || Source.Columns.Count == 1 && //single column mustn't be a PrimaryKey member
                        pair.Source.CanUseAsKeyColumn() &&
                        target.CanUseAsKeyColumn();

                    pair.IsKeyColumn = isMatchingKey;

                    if (isMatchingKey)
                    {
                        keyExist = true;
                    }
                }
                else
                {
                    pair.NeedCompare = false;
                    pair.IsKeyColumn = false;
                    pair.Target = null;
                    pair.CaptionTarget = string.Empty;

                    if (pair.Source.IsInPrimaryKey)
                    {
                        needFurtherSearchForSafeMappingForNonMappedSourcecColumns = false;
                    }
                }

            }
            // One unmapped primary-key column is enough to clear every key, so the pair stays
            // unselected.
            if (!needFurtherSearchForSafeMappingForNonMappedSourcecColumns)
            {
                // have found non mapped primary key column - need to reset key mapping info
                foreach (ColumnPair pair in this.ColumnPairs)
                {
                    pair.IsKeyColumn = false;
                }
                keyExist = false;
            }

            if (keyExist)
            {
                this.NeedCompare = true;
            }
        }

        /// <summary>
        /// True if at least one pair would find a target under the same rule AutoMapColumns uses.
        /// This changes nothing.
        /// </summary>
        public bool CanAutoMapColumns()
        {
            foreach (ColumnPair pair in this.ColumnPairs)
            {
                if (FindTargetColumn(pair) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first target column, in Target.Columns order, whose name matches the source
        /// column ignoring case, provided both column types are supported. Returns null otherwise.
        /// </summary>
        private ObjectColumn FindTargetColumn(ColumnPair columnPair)
        {
            foreach (ObjectColumn CurTrgCol in Target.Columns)
            {
                if (columnPair.Source.Name.Equals(CurTrgCol.Name, StringComparison.OrdinalIgnoreCase) &&
                    columnPair.Source.IsTypeSupported && CurTrgCol.IsTypeSupported)
                {
                    return CurTrgCol;
                }
            }
            return null;
        }

        #endregion
        #region restore && compare default state

        /// <summary>
        /// Snapshot taken by SaveState. The restore and compare methods below throw if it has not
        /// been taken.
        /// </summary>
        private ObjectWithColumnsPair m_copy;

        /// <summary>
        /// Stores the pair flag, the target, the target captions, the filters and each column
        /// pair's flags and columns in a fresh instance. The column objects themselves are shared,
        /// not copied.
        /// </summary>
        public void SaveState()
        {
            m_copy = new ObjectWithColumnsPair();
            m_copy.NeedCompare = this.NeedCompare;
            // Writes the field directly so the setter does not overwrite the captions. The
            // captions are copied separately on the next lines.
            m_copy.m_Target = this.Target;
            m_copy.CaptionTargetSchema = this.CaptionTargetSchema;
            m_copy.CaptionTargetTable = this.CaptionTargetTable;
            m_copy.CustomFilterSource = this.CustomFilterSource;
            m_copy.CustomFilterTarget = this.CustomFilterTarget;

            foreach (ColumnPair columnPair in ColumnPairs)
            {
                ColumnPair columnPairCopy = new ColumnPair();
                columnPairCopy.NeedCompare = columnPair.NeedCompare;
                columnPairCopy.IsKeyColumn = columnPair.IsKeyColumn;
                // Going through the setters also fills the copy's captions from the column names.
                columnPairCopy.Source = columnPair.Source;
                columnPairCopy.Target = columnPair.Target;
                m_copy.ColumnPairs.Add(columnPairCopy);
            }
        }

        public void RestoreState()
        {
            // The Target setter resets the captions from the object, so the saved captions are
            // assigned afterwards and take precedence.
            this.NeedCompare = m_copy.NeedCompare;
            this.Target = m_copy.Target;
            this.CaptionTargetSchema = m_copy.CaptionTargetSchema;
            this.CaptionTargetTable = m_copy.CaptionTargetTable;
            this.CustomFilterSource = m_copy.CustomFilterSource;
            this.CustomFilterTarget = m_copy.CustomFilterTarget;
            RestoreColumnMapping();
        }

        /// <summary>
        /// Restores the flags and target of each pair by position, up to the number of pairs saved.
        /// The live list must hold at least that many pairs. Any extra pairs beyond that are left
        /// unchanged.
        /// </summary>
        public void RestoreColumnMapping()
        {
            for (int c = 0; c < m_copy.ColumnPairs.Count; c++)
            {
                ColumnPair columnPair = this.ColumnPairs[c];
                ColumnPair columnPairCopy = m_copy.ColumnPairs[c];
                columnPair.NeedCompare = columnPairCopy.NeedCompare;
                columnPair.IsKeyColumn = columnPairCopy.IsKeyColumn;
                columnPair.Target = columnPairCopy.Target;
            }
        }

        /// <summary>
        /// False at the first difference from the snapshot: the pair flag, the target, either
        /// filter, or any saved column pair's flags or target. Pairs added after SaveState are not
        /// checked.
        /// </summary>
        public bool IsDefaultState()
        {
            if ((NeedCompare != m_copy.NeedCompare)
                || (!TargetEquals())
                || (!Equals(CustomFilterSource, m_copy.CustomFilterSource))
                || (!Equals(CustomFilterTarget, m_copy.CustomFilterTarget))
                ) return false;

            for (int c = 0; c < m_copy.ColumnPairs.Count; c++)
            {
                ColumnPair columnPair = ColumnPairs[c];
                ColumnPair columnPairCopy = m_copy.ColumnPairs[c];

                if (columnPair.NeedCompare != columnPairCopy.NeedCompare
                    || columnPair.IsKeyColumn != columnPairCopy.IsKeyColumn
                    || !TargetColEquals(columnPair, columnPairCopy)
                    ) return false;
            }

            return true;
        }

        /// <summary>
        /// Targets match if they are the same object or have the same schema and table captions,
        /// with null and empty treated as equal.
        /// </summary>
        private bool TargetEquals()
        {
            return ReferenceEquals(Target, m_copy.Target)
                   || (Equals(CaptionTargetSchema, m_copy.CaptionTargetSchema)
                       && Equals(CaptionTargetTable, m_copy.CaptionTargetTable));
        }

        /// <summary>
        /// Matches by identical column object, or otherwise by the same target caption.
        /// </summary>
        private bool TargetColEquals(ColumnPair colPair, ColumnPair colPairCopy)
        {
            return ReferenceEquals(colPair.Target, colPairCopy.Target)
                   || Equals(colPair.CaptionTarget, colPairCopy.CaptionTarget);
        }

        /// <summary>
        /// Treats null and an empty string as equal, so a filter cleared to "" still matches a
        /// saved null.
        /// </summary>
        private static bool Equals(string a, string b)
        {
            return (a ?? string.Empty) == (b ?? string.Empty);
        }
        #endregion

        /// <summary>
        /// Adds one unmapped pair per source column, in column order. Existing pairs are kept, so
        /// calling this twice adds duplicates.
        /// </summary>
        public void CreatePairColumnsWithSources()
        {
            foreach (ObjectColumn column in this.Source.Columns)
            {
                ColumnPair newpair = new ColumnPair();

                newpair.Source = column;
                newpair.Target = null;

                this.ColumnPairs.Add(newpair);
            }
        }

        /// <summary>
        /// Adds a pair with no columns set and returns it for the caller to fill. Fill in Source
        /// before running AutoMapColumns or CanAutoMapColumns.
        /// </summary>
        public ColumnPair AddNewPairColumn()
        {
            ColumnPair pair = new ColumnPair();

            this.m_ColumnPairs.Add(pair);
            return pair;
        }
        #endregion
    }
}
