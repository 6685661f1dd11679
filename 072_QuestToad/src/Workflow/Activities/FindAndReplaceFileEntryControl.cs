using System.Windows.Forms;

using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Entry panel of a find-and-replace step: its operations in the operations editor control,
    /// which edits the step's own list.
    /// </summary>
    public class FindAndReplaceFileEntryControl : BaseEntryControl
    {
        private readonly FindAndReplaceFileEditControl editControl = new FindAndReplaceFileEditControl();

        public FindAndReplaceFileEntryControl()
        {
            editControl.Dock = DockStyle.Fill;
            Controls.Add(editControl);
        }

        public override void LoadActivityValues()
        {
            FindAndReplaceFileActivity activity = CurrentActivity as FindAndReplaceFileActivity;
            if (activity != null)
            {
                editControl.DescriptionsDetails = activity.Descriptions;
            }
        }
    }
}
