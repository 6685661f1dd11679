/*
 * Designer theme for automation scripts; it only hands the workflow theme to ActivityDesignerTheme
 * and adds nothing of its own.
 */
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;

namespace Quest.Toad.Automation
{
    public sealed class ToadAutomationScriptDesignerTheme : ActivityDesignerTheme
    {
        public ToadAutomationScriptDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {

        }
    }
}
