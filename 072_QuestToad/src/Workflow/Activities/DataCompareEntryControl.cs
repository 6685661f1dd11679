using System.Windows.Forms;

using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Entry panel of a data compare step: the step's settings in a property list; each change is reported like
    /// the other panels' edits (grid, validation, modified document).
    /// </summary>
    public class DataCompareEntryControl : BaseEntryControl
    {
        private readonly PropertyGrid properties = new PropertyGrid();

        public DataCompareEntryControl()
        {
            properties.Dock = DockStyle.Fill;
            properties.ToolbarVisible = false;
            properties.PropertyValueChanged += delegate { UpdateActivity(); };
            Controls.Add(properties);
        }

        public override void LoadActivityValues()
        {
            properties.SelectedObject = CurrentActivity;
        }
    }
}
