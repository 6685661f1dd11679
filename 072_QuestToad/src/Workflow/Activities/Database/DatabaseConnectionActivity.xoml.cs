using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Connection to be looped
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    [Designer(typeof(LoopConnectionsBranchActivityDesigner), typeof(IDesigner))]
    [InstanceNameBase("Loop_connection_")]
    [Category("Standard")]
    [ToolboxItem(false)]
    public sealed class LoopConnectionsBranchActivity : DatabaseConnectionActivity
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LoopConnectionsBranchActivity()
        {
        }
    }
}
