/*
 * Picks the designer info control for a workflow step. Automation scripts get a control without
 * options, a fixed list of known step types share the base info control, and any other activity
 * gets null. Matching uses `is`, so subclasses of the listed types also match.
 */
using Quest.Toad.Workflow.UI;
namespace Quest.Toad.Workflow.Activities
{
    using Quest.Toad;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;
    using Quest.Toad.Automation;

    public static class InfoControlFactory
    {
        public static BaseEntryControl InfoControl(Activity activity)
        {
            // This check runs first, so it wins if a script type also matches one of the types
            // below.
            if (activity is ToadAutomationScript)
            {
                return ActivatorAdv.CreateInstance<NoOptionsEntryControl>(new object[0]);
            }
            // Each listed step type, including the framework's ParallelActivity and
            // SequenceActivity, gets the same BaseInfoControl.
            if (((activity is ArchiveActivity) || (activity is CopyFileActivity)) ||
                ((((activity is Quest.Toad.Workflow.Activities.Database.DatabaseConnectionActivity) || (activity is Quest.Toad.Workflow.Activities.Database.DataCleansingActivity)) || ((activity is DataCompareActivity) || (activity is DataVisualizationActivity))) ||
                (((((((activity is DefaultDescriptionActivity) || (activity is DeleteFilesActivity)) || ((activity is Quest.Toad.Workflow.Activities.Database.ExecuteToEditorActivity) || (activity is Quest.Toad.Workflow.Activities.Database.ExportWizardActivity))) || (((activity is FindAndReplaceFileActivity) || (activity is FtpActivity)) || ((activity is Quest.Toad.Workflow.Activities.Database.ImportWizardActivity) || (activity is LogActivity)))) || (((activity is Quest.Toad.Workflow.Activities.Database.LoopConnectionsActivity) || (activity is Quest.Toad.Workflow.Activities.Database.LoopConnectionsBranchActivity)) || ((activity is ParallelActivity) || (activity is PauseActivity)))) || (((activity is Quest.Toad.Workflow.Activities.Database.RefreshSnapshotActivity) || (activity is Quest.Toad.Workflow.Activities.Database.RefreshPivotReportActivity)) || ((activity is RunActivity) || (activity is RunAutomationScriptActivity)))) || (((((activity is SchemaCompareActivity) || (activity is Quest.Toad.Workflow.Activities.Database.SelectDataActivity)) || ((activity is Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity) || (activity is SendEmailActivity))) || (((activity is SequenceActivity) || (activity is Quest.Toad.Workflow.Activities.Database.ToadReportActivity)) || ((activity is VariableActivity) || (activity is VariableValueActivity)))) || (((((activity is VariableIfElseActivity) || (activity is VariableIfElseBranchActivity)) || ((activity is VariableLoopDatasetActivity) || (activity is VariableLoopDatasetBranchActivity))) || (activity is VariableWhileActivity)) || (activity is VariableWhileBranchActivity))))))
            {
                return ActivatorAdv.CreateInstance<BaseInfoControl>(new object[0]);
            }
            // Callers receive null for activities not listed here and must handle that case.
            return null;
        }
    }
}
