using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.Activities;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// Root of an automation script (.tas): the sequence of steps the designer shows and the engine
    /// runs. A script's markup names its own class (Automation.Workflow1) derived from this one.
    /// </summary>
    [Designer(typeof(ToadAutomationScriptDesigner), typeof(IRootDesigner))]
    public class ToadAutomationScript : SequentialWorkflowActivity
    {
    }
}
