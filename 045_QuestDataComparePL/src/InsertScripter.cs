/*
 * Scripts inserts into the ScriptKeeper for rows present on only one side of a comparison. The
 * insert statements are wrapped between preparation text written before them and restoration text
 * written after, both produced by the target table.
 */
using System;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
	public class InsertScripter : OperationScripter
	{
		protected override ComparisonStatus StatusFilter
		{
			// Forward synchronisation inserts source-only rows; otherwise target-only rows are the
			// ones inserted.
			get { return State.SynchForward ? ComparisonStatus.SourceOnly : ComparisonStatus.TargetOnly; }
		}

		protected override void GeneratePreScript()
		{
			// delete the triggers that might impede our insert operations to go through
			TargetTable.PrepareInserts(Context, State.SynchOptions, State.ScriptKeeper);

			// drop the schema binding, indexes while processing the inserts
			// delete the triggers as well
			string startState = TargetTable.ScriptBeforeInserts(Context, State.SynchOptions);
			// The leading newline separates the preparation block from whatever the keeper has
			// already written.
			State.ScriptKeeper.WriteStatement(Environment.NewLine + startState);
		}

		protected override bool CanGenerateStatement()
		{
			return TargetTable.CanScriptInset(Context, State.SynchOptions);
		}

		protected override void GenerateStatement()
		{
			TargetTable.ScriptInsert(Context, State.SynchOptions, State.ScriptKeeper);
		}

		protected override void GeneratePostScript()
		{
			// restore all triggers, schemabinding and indexes
			string endState = TargetTable.ScriptAfterInserts(Context, State.SynchOptions);
			State.ScriptKeeper.WriteStatement(endState);
		}
	}
}
