/*
 * Draws the script settings activity in the designer with its own image and the caption
 * "Settings", and shows an info tip explaining the activity on mouse enter.
 */
using System.Windows.Forms.Design;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DefaultDescriptionActivityDesigner : BaseActivityDesigner
    {
        public DefaultDescriptionActivityDesigner()
        {
            ActivityImage = Properties.Resources.automation_settings;
        }
        public override string ActivityText => "Settings";

        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            ShowInfoTip("Script Description", "Assigns name, logging level, and error actions for an automation script.");
        }
    }
}
