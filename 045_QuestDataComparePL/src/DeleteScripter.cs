/*
 * Builds the delete section of a synchronization script by overriding the OperationScripter hooks.
 * The target table supplies the text before and after the deletes and the individual delete
 * statements. The sync direction decides which row status is selected and which side's values are
 * bound for each row.
 */
using System;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;

namespace Quest.DataCompare.PL
{
   //////////////////////////////////////////////////////////////////////////////////////////////////
   public class DeleteScripter : OperationScripter
   {
      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override void SetRowData(Row row)
      {
         // This must stay in step with StatusFilter. In forward mode the selected rows are
         // TargetOnly, so their TargetValues are bound; otherwise SourceOnly rows bind
         // SourceValues. The bound values are the only ones such a row has.
         Context.SetRowData(State.SynchForward ? row.TargetValues : row.SourceValues);
      }

      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override ComparisonStatus StatusFilter
      {
         get
         {
            // Forward mode picks rows present only in the target. Reverse mode picks rows present
            // only in the source.
            return State.SynchForward
                ? ComparisonStatus.TargetOnly
                : ComparisonStatus.SourceOnly;
         }
      }

      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override void GeneratePreScript()
      {
         string script = TargetTable.ScriptBeforeDeletes(Context, State.SynchOptions);
         // The leading newline separates the pre-delete block from whatever the script keeper
         // already holds. The post-delete text is written without one.
         State.ScriptKeeper.WriteStatement(Environment.NewLine + script);
      }

      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override bool CanGenerateStatement()
      {
         return TargetTable.CanScriptDelete(Context, State.SynchOptions);
      }

      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override void GenerateStatement()
      {
         // Unlike the pre- and post-scripts, the delete text is not returned here; the table
         // writes it straight into the ScriptKeeper.
         TargetTable.ScriptDelete(Context, State.SynchOptions, State.ScriptKeeper);
      }

      //////////////////////////////////////////////////////////////////////////////////////////////////
      protected override void GeneratePostScript()
      {
         State.ScriptKeeper.WriteStatement(TargetTable.ScriptAfterDeletes(Context, State.SynchOptions));
      }

   }
}
