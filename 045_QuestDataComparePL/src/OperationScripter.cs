/*
 * Turns the rows of a compared table pair, held in its ComparisonKeeper, into a synchronization
 * script. Script applies the subclass's status filter, builds a SyncContext describing the fields,
 * and then for each row marked Synchronize applies the row limits, loads the values and lets the
 * subclass write its statement, wrapping statements in begin and commit text according to the
 * transaction options. Subclasses supply the filter, pre- and post-script and the per-row
 * statement; SynchronizationState carries the running limits and the open-transaction flag across
 * calls.
 */
using System;

using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    public abstract class OperationScripter
    {
        protected abstract ComparisonStatus StatusFilter { get; }

        /// <summary>
        /// Mutable state passed in by the caller; Script and the transaction helpers update
        /// RowLimit, RowLimitPerTable, RowsInTrans and TransOpen in place.
        /// </summary>
        protected internal class SynchronizationState
		{
			public bool SynchForward;
			public DataCompareOptions.RowsLimitType ScriptingType;
			public int ScriptingLimit;
			public SynchOptions SynchOptions;
			public ScriptKeeper ScriptKeeper;
			public Server DestinationServer;
			public long RowLimit;
			public long RowLimitPerTable;
			public bool TransOpen;
			public int RowsInTrans;
			public ICommandProgress Progress;
			public ObjectWithColumnsPair TablePair;
		}

        protected OperationScripter()
        {
        }

        protected SynchronizationState State { get; private set; }

        protected ComparisonKeeper Keeper
        {
            get { return State.TablePair.DataDiff.ComparisonKeeper; }
        }

        protected SyncContext Context { get; private set; }

        /// <summary>
        /// SynchForward sets the direction: forward reads the comparison's source and writes to its
        /// target, otherwise the two sides swap.
        /// </summary>
        protected ObjectWithColumns SourceTable
        {
			get { return State.SynchForward ? State.TablePair.Source : State.TablePair.Target; }
        }

        protected ObjectWithColumns TargetTable
        {
			get { return State.SynchForward ? State.TablePair.Target : State.TablePair.Source; }
        }

		/// <summary>
		/// State must be assigned first because Keeper reads State.TablePair. With no checked rows
		/// the method returns before any pre- or post-script; scriptedTotal accumulates generated
		/// statements across calls.
		/// </summary>
		internal void Script(SynchronizationState state, ref int scriptedTotal)
        {
            State = state;
            Keeper.StatusFilter = StatusFilter;

            SetContext();

            if (Keeper.RowCountCheckedForSyncCurrent <= 0)
            {
                return;
            }

            GeneratePreScript();
            for (int i = 0; i < Keeper.RowCountCurrent; i++)
            {
                // In per-table mode scripting stops for this table once its budget is spent.
                if (State.ScriptingType == DataCompareOptions.RowsLimitType.RecordsPerTable && State.RowLimitPerTable <= 0)
                    break;
                Row row = Keeper.GetRow(i);
                if (row.Synchronize)
                {
                    bool skipCurrent;
                    // StopScripting ends the loop when a top limit runs out, and under each-N mode
                    // asks for the row to be skipped.
                    if (StopScripting(State, ref State.RowLimit, out skipCurrent))
                        break;
                    if (skipCurrent)
                        continue;

                    SetRowData(row);
                    if (CanGenerateStatement())
                    {
                        BeginTran(State);
                        State.ScriptKeeper.WriteStatement();
                        GenerateStatement();
                        Commit(State);

                        if (State.ScriptingType == DataCompareOptions.RowsLimitType.RecordsPerTable)
                            State.RowLimitPerTable--;
                        scriptedTotal++;
                    }
                    // Progress advances for each row that reaches SetRowData, whether or not a
                    // statement was generated.
                    State.Progress.CurrentStep++;
                    State.Progress.CurrentIndex++;
                }
            }
            GeneratePostScript();
        }

        protected abstract void GeneratePreScript();

        protected virtual void SetRowData(Row row)
        {
            // Values come from the side being read, matching SourceTable.
            Context.SetRowData(State.SynchForward ? row.SourceValues : row.TargetValues);
        }

        protected abstract bool CanGenerateStatement();

        protected abstract void GenerateStatement();

        protected abstract void GeneratePostScript();

        /// <summary>
        /// Keys is sized to the key count but indexed by column index, which works because key
        /// columns take the first slots. Each field's TargetColumn is taken from the destination
        /// side.
        /// </summary>
        private void SetContext()
        {
            Context = new SyncContext();
            Context.Keys = new SyncContext.SyncField[Keeper.KeyColumnCount];
            Context.Fields = new SyncContext.SyncField[Keeper.SourceColumns.Length];

            for (int i = 0; i < Keeper.SourceColumns.Length; i++)
            {
                SyncContext.SyncField syncFld = new SyncContext.SyncField(Context, i);
                syncFld.TargetColumn = State.SynchForward ? Keeper.TargetColumns[i].SchemaColumn : Keeper.SourceColumns[i].SchemaColumn;
                Context.Fields[i] = syncFld;

                if (Keeper.SourceColumns[i].IsComparisonKeyColumn)
                    Context.Keys[i] = syncFld;
            }
        }

		/// <summary>
		/// Top-N and percent modes spend one unit of rowLimit per row and stop at zero. In each-N
		/// mode the counter counts skipped rows: with rowLimit at 0 and ScriptingLimit 2, row 1 is
		/// scripted and the counter resets to 2, rows 2 and 3 are skipped, and row 4 is scripted.
		/// </summary>
		private static bool StopScripting(SynchronizationState state, ref long rowLimit, out bool skipCurrent)
		{
			skipCurrent = false;
			// check rows limit total
			if (state.ScriptingType == DataCompareOptions.RowsLimitType.RecordsFromTop || state.ScriptingType == DataCompareOptions.RowsLimitType.PercentsFromTop)
			{
				// limit is Top N records / Top %
				if (rowLimit > 0) rowLimit--;
				else return true;
			}
			if (state.ScriptingType == DataCompareOptions.RowsLimitType.EachNRecord)
			{
				// limit is Each N records
				if (rowLimit > 0) 
				{
					rowLimit--;
					skipCurrent = true;
					return false;
				}
				else 
					rowLimit = state.ScriptingLimit;
			}

			return false;
		}

		/// <summary>
		/// Opens a transaction only when none is open and the mode is per-operation or per-N;
		/// RowsInTrans counts down once per statement.
		/// </summary>
		private static void BeginTran(SynchronizationState state)
		{
			ScriptBeginTran(state, TranType.EachOperationInTransaction | TranType.EachNOperationsInTransaction);

			state.RowsInTrans--;
		}

		/// <summary>
		/// In per-N mode the commit waits until RowsInTrans reaches 0 and then refills it. Example:
		/// StatementsInTransaction 3 leaves the transaction open after statements 1 and 2, commits
		/// after 3 and resets to 3. In per-operation mode every statement is committed.
		/// </summary>
		private static void Commit(SynchronizationState state)
		{
			if (state.SynchOptions.TransactionType == TranType.EachNOperationsInTransaction && state.RowsInTrans != 0)
				return;
			ScriptCommit(state, TranType.EachOperationInTransaction | TranType.EachNOperationsInTransaction);
			if (state.SynchOptions.TransactionType == TranType.EachNOperationsInTransaction)
				state.RowsInTrans = state.SynchOptions.StatementsInTransaction;
		}

        /// <summary>
        /// TranType is combined as bit flags, so any overlap with requiredType is enough. TransOpen
        /// is set even when the server supplies no begin text.
        /// </summary>
        internal static void ScriptBeginTran(SynchronizationState state, TranType requiredType)
		{
			if (state.TransOpen)
				return;
			if ((state.SynchOptions.TransactionType & requiredType) == 0)
				return;
			string enter = state.DestinationServer.BeginTranStatement;
			if (!string.IsNullOrEmpty(enter))
				enter = Environment.NewLine + enter + Environment.NewLine;
			state.ScriptKeeper.WriteTransactionStatement(enter);
			state.TransOpen = true;
		}

        /// <summary>
        /// Does nothing unless a transaction was opened, so a commit is never written without a
        /// matching begin.
        /// </summary>
        internal static void ScriptCommit(SynchronizationState state, TranType requiredType)
		{
			if (!state.TransOpen)
				return;
			if ((state.SynchOptions.TransactionType & requiredType) == 0)
				return;
			string enter = state.DestinationServer.CommitStatement;
			if (!string.IsNullOrEmpty(enter))
				enter = Environment.NewLine + enter + Environment.NewLine;
			state.ScriptKeeper.WriteTransactionStatement(enter);
			state.TransOpen = false;
		}
    }
}
