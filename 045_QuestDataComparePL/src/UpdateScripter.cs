/*
 * Produces update statements for rows whose comparison status is Different by filling the hooks of
 * OperationScripter. The pre-script collects the target columns that are neither comparison keys
 * nor marked as holding only equal data, and asks the target table for text to emit before the
 * updates. The per-row statements and the post-script also come from the target table and go to
 * the shared ScriptKeeper.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    public class UpdateScripter : OperationScripter
    {
        protected override ComparisonStatus StatusFilter
        {
            get { return ComparisonStatus.Different; }
        }

        protected override void GeneratePreScript()
        {

            List<string> columns = new List<string>();
            for (int i = 0; i < Keeper.TargetColumns.Length; i++)
            {
                Column tColumn = Keeper.TargetColumns[i];
                if (!tColumn.IsComparisonKeyColumn && !tColumn.ContainsEqualDataOnly)
                    columns.Add(tColumn.Caption);
            }

            string sJustification = TargetTable.ScriptBeforeUpdates(Context, State.SynchOptions, columns);
            // WriteStatement records a new statement boundary before the text, so this preamble
            // becomes its own block; the leading newline separates it from earlier output.
            State.ScriptKeeper.WriteStatement(Environment.NewLine + sJustification);

        }

        protected override bool CanGenerateStatement()
        {
            return TargetTable.CanScriptUpdate(Context, State.SynchOptions);
        }

        protected override void GenerateStatement()
        {
            TargetTable.ScriptUpdate(Context, State.SynchOptions, State.ScriptKeeper);
        }

        protected override void GeneratePostScript()
        {
            string sJustification = TargetTable.ScriptAfterUpdates(Context, State.SynchOptions);
            State.ScriptKeeper.WriteStatement(sJustification);
        }
    }
}
