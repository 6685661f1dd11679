/*
 * Workflow activity that blocks the executing thread for a configured number of whole seconds and
 * then completes. In batch mode it first writes a log entry named after its type; around the wait
 * it logs start and finish through the ToadWorkflowService taken from the execution context. After
 * the wait, a skipped wait, or an error handed to HandleException, it returns Closed.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Threading;

using Quest.Toad;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using System.Diagnostics;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Pause Activity
    /// </summary>
    [ToolBoxOrder(9)]
    [ToolboxBitmapAttribute(typeof(PauseActivity), "Pause.PauseActivityImage.png")]
    [ToolboxCaption(typeof(PauseActivity), "Pause")]
    [InstanceNameBase("Pause_")]
    [System.ComponentModel.Description("Pause script execution for specified time period")]
    [System.ComponentModel.Designer(typeof(PauseActivityDesigner))]
    [Snippet(typeof(PauseActivitySnippet))]
    [System.ComponentModel.ToolboxItem(typeof(SystemToolBoxItem))]
    public sealed class PauseActivity : BaseActivity
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public PauseActivity() {  }

        /// <summary>
        /// overriden method
        /// </summary>
        /// <param name="executionContext"></param>
        /// <returns></returns>
        protected override System.Workflow.ComponentModel.ActivityExecutionStatus Execute(System.Workflow.ComponentModel.ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            // Zero or a negative value skips the wait and its logging entirely.
            if (this.seconds > 0)
            {
                // The service is fetched only when a pause will actually happen.
                ToadWorkflowService toadService = (ToadWorkflowService)executionContext.GetService(typeof(ToadWorkflowService));
                try
                {
                    toadService.LogMessage(342, Global.GetString(typeof(PauseActivity), "Pausing for {0} seconds", this.seconds));
                    // Seconds are converted to milliseconds here, so 5 sleeps for 5000 ms, and the
                    // workflow thread stays blocked for that whole time.
                    Thread.Sleep(this.seconds * 1000);
                    toadService.LogVerboseMessage(342, Global.GetString(typeof(PauseActivity), "Done pausing"));
                }
                catch (Exception err)
                {
                    // Errors from logging or sleeping go to HandleException instead of leaving
                    // Execute directly.
                    this.HandleException(err, toadService);
                }
            }
            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Property displays seconds
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue("0")]
        [System.ComponentModel.Description("Please specify the number of seconds to pause.")]
        public int Seconds
        {
            get
            {
                return this.seconds;
            }
            set
            {
                this.seconds = value;
            }
        }

        /// <summary>
        /// Starts at zero, so a new activity does not pause until Seconds is set.
        /// </summary>
        private int seconds = 0;
    }
}
