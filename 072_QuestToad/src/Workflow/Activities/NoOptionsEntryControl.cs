using System.Windows.Forms;

using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Entry panel of the script root and of container steps (groups, parallel branches, loop
    /// branches): they have no settings of their own, so it only says so.
    /// </summary>
    public class NoOptionsEntryControl : BaseEntryControl
    {
        private readonly Label label = new Label();

        public NoOptionsEntryControl()
        {
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Text = Global.GetString(typeof(NoOptionsEntryControl), "This activity has no options.");
            Controls.Add(label);
        }
    }
}
