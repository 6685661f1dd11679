/*
 * A workflow activity that writes one user-supplied message to the script log. In batch mode
 * Execute first records an automation entry. Then, when the message is not empty, it substitutes
 * bind variables into the message and passes it to the ToadWorkflowService taken from the
 * execution context. A failure in substitution or logging goes to the base class HandleException,
 * and the activity always reports Closed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;

using Quest.Toad.Workflow;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    [ActivityValidator(typeof(LogActivityValidator))]
    [ToolboxBitmap(typeof(LogActivity), "Log.LogActivityImage.png")]
    [ToolboxCaption(typeof(LogActivity), "Log Comment")]
    [InstanceNameBase("Log_")]
    [ToolBoxOrder(3)]
    [ToolboxItem(typeof(FileToolBoxItem))]
    [Designer(typeof(LogActivityDesigner))]
    [Snippet(typeof(LogActivitySnippet))]
    [Description("Add a message to the script execution Log")]
    public sealed class LogActivity : BaseActivity
    {
        #region Fields (2) 

        /// <summary>
        /// Matches the DefaultValue(331) on Icon, so the designer serializer writes the icon only
        /// when it has been changed.
        /// </summary>
        private int icon = 331;
        private string message = string.Empty;

        #endregion Fields 

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // Added for automation
            if (Global.BatchMode)
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);

            // A null or empty message skips both the service lookup and the log call, and the
            // activity just closes.
            if (!string.IsNullOrEmpty(message))
            {
                ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();

                try
                {
                    // Substitution is done on each run from the stored template, so Message itself
                    // keeps its placeholders. An exception from substitution or from LogMessage is
                    // handled below instead of escaping Execute.
                    service.LogMessage(559, BindVariableCheck.SubstituteVarsAndCheck(this, message));
                }
                catch (Exception ex)
                {
                    HandleException(ex, service);
                }
            }

            return ActivityExecutionStatus.Closed;
        }

        public override Type SnippetType()
        {
            return typeof(LogActivitySnippet);
        }

        #region Properties (2) 

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [Description("Please specify the log message.")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Please specify the log icon.")]
        [DefaultValue(331)]
        [Browsable(false)]
        [TypeConverter(typeof(ImageIndexConverterEx))]
        [Editor(typeof(ImageIndexEditorEx), typeof(System.Drawing.Design.UITypeEditor))]
        public int Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        #endregion Properties 
    }
}
