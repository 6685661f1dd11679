using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// Root of an automation script (.tas): the sequence of steps the designer shows and the engine
    /// runs. A script's markup names its own class (Automation.Workflow1) derived from this one.
    /// </summary>
    [Designer(typeof(ToadAutomationScriptDesigner), typeof(IRootDesigner))]
    public class ToadAutomationScript : SequentialWorkflowActivity
    {
        /// <summary>
        /// Whether the activity is one of this script's steps, at any depth.
        /// </summary>
        public bool ActivityExists(Activity activity)
        {
            return activity != null && Contains(this, activity);
        }

        private static bool Contains(CompositeActivity parent, Activity activity)
        {
            foreach (Activity child in parent.Activities)
            {
                if (child == activity || (child is CompositeActivity && Contains((CompositeActivity)child, activity)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
