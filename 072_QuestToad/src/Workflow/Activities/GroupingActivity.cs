using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing;
using System.Data;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime.Hosting;
using System.Windows.Forms.Design;
using System.Text;
using System.Data.Common;
using System.Data.SqlClient;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.ActionManagement;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// A toolbox group that runs its child activities in order, as a SequenceActivity.
    /// </summary>
    [Snippet(typeof(GroupingActivitySnippet))]
    [Description("Group and organize activities")]
    [TypeConverter(typeof(Toad.Workflow.UI.PropertySorter))]
    [ToolboxBitmap(typeof(GroupingActivity), "Grouping.GroupingActivityImage.png")]
    [Toad.Workflow.UI.InstanceNameBase("Grouping_")]
    [ToolboxCaption(typeof(GroupingActivity), "Group Activites")]
    [Designer(typeof(GroupingActivityDesigner))]
    [ToolBoxOrder(10)]
    [ToolboxItem(typeof(SystemToolBoxItem))]
    public sealed class GroupingActivity : SequenceActivity
    {
        private ValidationErrorCollection errors;
        private ValidateErrors valErrors;
        private ToadWorkflowService service;

        /// <summary>
        /// Lock-free add and remove. The combined delegate is stored only if valErrors still holds the
        /// value read. Otherwise the loop retries with the newer value.
        /// </summary>
        internal event ValidateErrors ValErrors
        {
            add
            {
                ValidateErrors VErrors = valErrors;
                ValidateErrors undex;
                do
                {
                    undex = VErrors;
                    ValidateErrors newSave = (ValidateErrors)Delegate.Combine(undex, value);
                    VErrors = System.Threading.Interlocked.CompareExchange(ref valErrors, newSave, undex);
                }
                while ((object)VErrors != (object)undex);
            }
            remove
            {
                ValidateErrors VErrors = valErrors;
                ValidateErrors undex;
                do
                {
                    undex = VErrors;
                    ValidateErrors newSave = (ValidateErrors)Delegate.Remove(undex, value);
                    VErrors = System.Threading.Interlocked.CompareExchange(ref valErrors, newSave, undex);
                }
                while ((object)VErrors != (object)undex);
            }
        }
        /// <summary>
        /// Constructs a GroupingActivity object.
        /// </summary>
        public GroupingActivity()
        {
            //Use the Description attribute as the default description
            DescriptionAttribute groupingDescriptionAttribute = TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)] as DescriptionAttribute;
            // Uses the class's Description attribute text as the default description.
            if (groupingDescriptionAttribute != null)
            {
                Description = groupingDescriptionAttribute.Description;
            }
        }

        /// <summary>
        /// Executes the Grouping activity.
        /// </summary>
        /// <param name="executionContext">The execution context for the activity.</param>
        /// <returns>The status returned by the sequence.</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // Batch runs record an action entry named after the type, for example
            // Automation.GroupingActivity.
            if (Toad.Util.Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            // Gets the workflow service used for logging
            service = executionContext.GetService<ToadWorkflowService>();
            // On failure the error is logged and the batch exit code is set to 999. An
            // ApplicationException carrying only the message is thrown, so the original type and
            // stack trace are not kept.
            try
            {
                // Logs the group being executed
                service.LogMessage((int)Quest.Toad.UserHistory.UserHistoryManager.Operations.AutomationProcessMsg,
                    Global.GetString(typeof(DatabaseConnectionActivity), "Executing {0} group",this.Name));

                 // Schedules the children in sequence. Only exceptions raised during this call
                 // reach the catch below.
                 return       base.Execute(executionContext);
            }

            catch (Exception ex)
            {
                // Write error to the Automation Log
                service.LogError(ex);

                // Exit batch with a non-zero exit code
                Global.ExitCode = 999;

                // Ends the activity with an error
                throw new ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// Stores errors generated for this activity.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors
        {
            get { return errors; }
            // Setting Errors raises ValErrors with the new collection, including null.
            set
            {
                errors = value;
                // Passes the errors on to subscribers
                if (valErrors != null)
                    valErrors(errors);
            }
        }
      
    }
}
