/*
 * Base class for the workflow's steps: it gives every step a shared error policy, a
 * validation-result slot that raises an event when set, a default icon and one lazily created
 * attachment item. Validators store their results through Errors, which pushes them to any
 * ValErrors subscriber. At run time, a step passes failures to HandleException, which logs them
 * and either stops the script or lets it continue, depending on OnError.
 */
namespace Quest.Toad.Workflow.Activities
{
    using Quest.Toad.Automation;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Design;
    using System.Workflow.ComponentModel.Serialization;
    using System.Workflow.Runtime;

    /// <summary>
    /// Property order in the designer grid is supplied through this converter, together with the
    /// PropertyOrder attributes on the members.
    /// </summary>
    [TypeConverter(typeof(Quest.Toad.Workflow.UI.PropertySorter))]
    public class BaseActivity : Activity, IValidationErrors
    {
        /// <summary>
        /// Backing delegate for ValErrors; it is null until the first handler is added.
        /// </summary>
        private ValidateErrors valErrorsHandler;
        private ValidationErrorCollection errors;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors
        {
            // Synchronized accessors lock on the instance, so concurrent add and remove calls
            // cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.valErrorsHandler = (ValidateErrors)Delegate.Combine(this.valErrorsHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.valErrorsHandler = (ValidateErrors)Delegate.Remove(this.valErrorsHandler, value);
            }
        }

        private List<FileDescription> items = new List<FileDescription>();
        /// <summary>
        /// New steps start with the global continue-on-error setting, read once when the step is
        /// built.
        /// </summary>
        private Quest.Toad.Automation.ErrorAction onErrorAction = ScriptErrorHandling.Instance.ContinueOnError;

        public BaseActivity()
        {
            // The designer description is read from the runtime type's DescriptionAttribute. In
            // the Analyst Pro edition, two step types found by exact type name get extra wording
            // appended; all other steps keep the text unchanged.
            System.ComponentModel.DescriptionAttribute descriptionAttribute = (DescriptionAttribute)TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)];
            if (descriptionAttribute != null)
            {
                string description = descriptionAttribute.Description;
                if (Map.MapValidation.IsAnalystProEdition)
                {
                    if (GetType().Name.Equals("SelectDataActivity"))
                        description += " or export result to Local Storage or Toad Intelligence Central";
                    else
                        if (GetType().Name.Equals("DataCleansingActivity"))
                        description += " or Local Storage";
                }
                Description = description;
            }
        }

        protected internal void HandleException(Exception exe, ToadWorkflowService service)
        {
            // We want the innermost exception if at all possible
            Exception exception = exe;
            Exception innerException = exception.InnerException;
            // The loop stops one level above the end of the chain. For A→B→C it leaves exception =
            // B and innerException = C. With a single inner exception, exception stays as exe;
            // with none, innerException is null.
            while (innerException != null)
            {
                if (innerException.InnerException == null) break;
                exception = exception.InnerException;
                innerException = exception.InnerException;
            }
            // The logged message is prefixed with the step's Name and wraps the innermost
            // exception.
            Exception e2 = new Exception(string.Format("{0} - {1} \r\n", Name, exception.Message), innerException);
            // Stopping sets exit code 999, logs the error and rethrows it, so the rest of the
            // script does not run. Otherwise the exit code becomes 111 and the status becomes
            // CompletedWithErrors.
            if (OnError == Quest.Toad.Automation.ErrorAction.stopOnError)
            {
                Quest.Toad.Util.Global.ExitCode = 999;
                service.ExecutionStatus = Quest.Toad.Automation.ExecuteStatus.ExecutionException;
                service.LogError(e2);
                throw new ApplicationException(exception.Message, innerException);
            }
            Quest.Toad.Util.Global.ExitCode = 111;
            service.ExecutionStatus = Quest.Toad.Automation.ExecuteStatus.CompletedWithErrors;
            service.LogIgnoreError(e2);

            service.LogMessage(331, Quest.Toad.Util.Global.GetString(typeof(Quest.Toad.Workflow.Activities.BaseActivity), "Continuing after error"));
        }

        [Description("Please specify what to do when an error occurs."), DisplayName("On Error.."),
        TypeConverter(typeof(EnumDescriptionConverter)), Category("Activity"), Quest.Toad.Workflow.UI.PropertyOrder(10),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Quest.Toad.Automation.ErrorAction OnError
        {
            get
            {
                return this.onErrorAction;
            }
            set
            {
                this.onErrorAction = value;
            }
        }

        /// <summary>
        /// Returns null here; a subclass overrides this to name its snippet type.
        /// </summary>
        public virtual Type SnippetType()
        {
            return null;
        }

        /// <summary>
        /// Image indices of the steps that name theirs (the others keep the default, 494).
        /// </summary>
        public enum IconIndex
        {
            CopyFileIcon = 494
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ActivityIcon
        {
            get
            {
                // This is the default image index; subclasses override it to show another one.
                return 494;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ValidationErrorCollection Errors
        {
            get
            {
                return errors;
            }
            // Assigning the collection, even null, notifies ValErrors subscribers right away.
            set
            {
                errors = value;
                if (valErrorsHandler != null)
                    valErrorsHandler(errors);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual List<FileDescription> Items
        {
            get
            {
                return InitializeAttachmentItems();
            }
        }

        private List<FileDescription> InitializeAttachmentItems()
        {
            // There is always exactly one item; its description is rewritten from
            // GetItemDescription on every read.
            if (items.Count == 0)
            {
                items.Add(new FileDescription());
            }
            items[0].Description = GetItemDescription();

            return items;
        }

        /// <summary>
        /// An empty description unless a subclass overrides this.
        /// </summary>
        protected virtual string GetItemDescription()
        {
            return string.Empty;
        }
    }
}
