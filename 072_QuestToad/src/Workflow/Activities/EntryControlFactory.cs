/*
 * Maps a workflow activity to the entry control that edits its options, creating that control
 * through ActivatorAdv.CreateInstance. The checks run from top to bottom and the first match wins,
 * so an activity whose type matches more than one check gets the control of the earliest one.
 * Several activities get NoOptionsEntryControl, among them GroupingActivity, the framework
 * parallel and sequence activities, and the if-else and while activities. An activity that matches
 * no check yields null, which callers must handle.
 */
using Quest.Toad.Automation;
using Quest.Toad.Workflow.Activities.Database;
using System.Workflow.ComponentModel;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
	/// The EntryControlFactory provides a factory to create a EntryControl
	/// based on the specific activity.
	/// </summary>
	public static class EntryControlFactory
	{
		/// <summary>
		/// Each call returns a new control. A null activity fails every is test and returns null.
		/// </summary>
		public static BaseEntryControl EntryControl(Activity activity)
		{
            // Each check is a type test rather than an exact type comparison, so a subclass of a
            // listed activity gets that activity's control.
            if (activity is ArchiveActivity)
            {
                return ActivatorAdv.CreateInstance<ArchiveEntryControl>();
            }
            if (activity is CopyFileActivity)
            {
                return ActivatorAdv.CreateInstance<CopyFileEntryControl>();
            }
			// A LoopConnectionsBranchActivity that is also a DatabaseConnectionActivity skips this
			// control and reaches the NoOptionsEntryControl check further down.
			if (activity is DatabaseConnectionActivity && !(activity is LoopConnectionsBranchActivity))
			{
				return ActivatorAdv.CreateInstance<DatabaseConnectionEntryControl>();
			}
            if (activity is DataCleansingActivity)
            {
                return ActivatorAdv.CreateInstance<DataCleansingEntryControl>();
            }
            if (activity is DataCompareActivity)
            {
                return ActivatorAdv.CreateInstance<DataCompareEntryControl>();
            }
			if (activity is DataVisualizationActivity )
			{
				return ActivatorAdv.CreateInstance<DataVisualizationEntryControl>();
			}
			if (activity is DefaultDescriptionActivity)
			{
				return ActivatorAdv.CreateInstance<DefaultDescriptionEntryControl>();
			}
			if (activity is DeleteFilesActivity )
			{
				return ActivatorAdv.CreateInstance<DeleteFilesEntryControl>();
			}
			if (activity is ExecuteToEditorActivity)
			{
				return ActivatorAdv.CreateInstance<ExecuteToEditorEntryControl>();
			}
			if (activity is ExportWizardActivity)
			{
				return ActivatorAdv.CreateInstance<ExportWizardEntryControl>();
			}
            if (activity is FindAndReplaceFileActivity)
            {
                return ActivatorAdv.CreateInstance<FindAndReplaceFileEntryControl>();
            }
            if (activity is FtpActivity)
            {
                return ActivatorAdv.CreateInstance<FtpEntryControl>();
            }
			if (activity is GroupingActivity)
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			if (activity is ImportWizardActivity)
			{
				return ActivatorAdv.CreateInstance<ImportWizardEntryControl>();
			}
			if (activity is LogActivity)
			{
				return ActivatorAdv.CreateInstance<LogEntryControl>();
			}
			if (activity is LoopConnectionsActivity)
			{
				return ActivatorAdv.CreateInstance<LoopConnectionsEntryControl>();
			}
			if (activity is LoopConnectionsBranchActivity)
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			// An activity deriving from the framework ParallelActivity that reaches this check
			// gets NoOptionsEntryControl, even if a later check would also match it.
			if (activity is System.Workflow.Activities.ParallelActivity )
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			if (activity is PauseActivity)
			{
				return ActivatorAdv.CreateInstance<PauseEntryControl>();
			}
			if (activity is RefreshSnapshotActivity )
			{
				return ActivatorAdv.CreateInstance<RefreshSnapshotEntryControl>();
			}
			if (activity is RefreshPivotReportActivity)
			{
				return ActivatorAdv.CreateInstance<RefreshPivotReportEntryControl>();
			}
			if (activity is RunActivity)
			{
				return ActivatorAdv.CreateInstance<RunEntryControl>();
			}
			if (activity is RunAutomationScriptActivity)
			{
				return ActivatorAdv.CreateInstance<RunAutomationScriptEntryControl>();
			}
			if (activity is SchemaCompareActivity)
			{
				return ActivatorAdv.CreateInstance<SchemaCompareEntryControl>();
			}
			if (activity is SelectDataActivity)
			{
				return ActivatorAdv.CreateInstance<SelectDataEntryControl>();
			}
			if (activity is SelectToExcelActivity)
			{
				return ActivatorAdv.CreateInstance<SelectToExcelEntryControl>();
			}
			if (activity is SendEmailActivity)
			{
				return ActivatorAdv.CreateInstance<SendEmailEntryControl>();
			}
			if (activity is ToadAutomationScript)
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			if (activity is ToadReportActivity)
			{
				return ActivatorAdv.CreateInstance<ToadReportEntryControl>();
			}
			if (activity is VariableActivity )
			{
				return ActivatorAdv.CreateInstance<VariableEntryControl>();
			}
			if (activity is VariableValueActivity )
			{
				return ActivatorAdv.CreateInstance<VariableValueEntryControl>();
			}
			// The if-else activity itself gets no options, while its branch type gets
			// VariableIfElseBranchEntryControl.
			if (activity is VariableIfElseActivity)
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			if (activity is VariableIfElseBranchActivity )
			{
				return ActivatorAdv.CreateInstance<VariableIfElseBranchEntryControl>();
			}
			if (activity is VariableLoopDatasetActivity )
			{
				return ActivatorAdv.CreateInstance<VariableLoopDatasetEntryControl>();
			}
			if (activity is VariableLoopDatasetBranchActivity )
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			// For while loops the pairing is reversed from if-else: the while activity gets no
			// options, and the branch type carries VariableWhileEntryControl.
			if (activity is VariableWhileActivity  )
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			if (activity is VariableWhileBranchActivity)
			{
				return ActivatorAdv.CreateInstance<VariableWhileEntryControl>();
			}
			// SequenceActivity is tested last, so any subclass of it listed earlier receives its
			// own control first.
			if (activity is System.Workflow.Activities.SequenceActivity )
			{
				return ActivatorAdv.CreateInstance<NoOptionsEntryControl>();
			}
			// When nothing matches, callers get null rather than a default control.
			return null;
		}
	}
}
