// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel.Compiler): validation
// errors and the validators named by [ActivityValidator] on activity types.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Workflow.ComponentModel.Compiler
{
    public sealed class ValidationError
    {
        public ValidationError(string errorText, int errorNumber) : this(errorText, errorNumber, false, null) { }

        public ValidationError(string errorText, int errorNumber, bool isWarning) : this(errorText, errorNumber, isWarning, null) { }

        public ValidationError(string errorText, int errorNumber, bool isWarning, string propertyName)
        {
            ErrorText = errorText;
            ErrorNumber = errorNumber;
            IsWarning = isWarning;
            PropertyName = propertyName;
        }

        public string ErrorText { get; }
        public int ErrorNumber { get; }
        public bool IsWarning { get; }
        public string PropertyName { get; set; }

        public static ValidationError GetNotSetValidationError(string propertyName) =>
            new ValidationError(string.Format("Property '{0}' is not set.", propertyName), 0x116, false, propertyName);

        public override string ToString() =>
            string.Format("{0} {1}: {2}", IsWarning ? "warning" : "error", ErrorNumber, ErrorText);
    }

    public sealed class ValidationErrorCollection : Collection<ValidationError>
    {
        public ValidationErrorCollection() { }
        public ValidationErrorCollection(IEnumerable<ValidationError> value) { AddRange(value); }

        public void AddRange(IEnumerable<ValidationError> value)
        {
            foreach (var e in value) Add(e);
        }

        public bool HasErrors
        {
            get
            {
                foreach (var e in this)
                    if (!e.IsWarning) return true;
                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                foreach (var e in this)
                    if (e.IsWarning) return true;
                return false;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ActivityValidatorAttribute : Attribute
    {
        public ActivityValidatorAttribute(Type validatorType) { ValidatorTypeName = validatorType?.AssemblyQualifiedName; ValidatorType = validatorType; }
        public string ValidatorTypeName { get; }
        internal Type ValidatorType { get; }
    }

    public class ValidationManager : IServiceProvider
    {
        readonly IServiceProvider serviceProvider;
        public ValidationManager(IServiceProvider serviceProvider) { this.serviceProvider = serviceProvider; }

        public object GetService(Type serviceType) => serviceProvider?.GetService(serviceType);

        /// <summary>The validators of the type's [ActivityValidator], nearest class first.</summary>
        public Validator[] GetValidators(Type type)
        {
            var list = new List<Validator>();
            foreach (ActivityValidatorAttribute a in type.GetCustomAttributes(typeof(ActivityValidatorAttribute), true))
                if (a.ValidatorType != null) list.Add((Validator)Activator.CreateInstance(a.ValidatorType));
            if (list.Count == 0 && typeof(CompositeActivity).IsAssignableFrom(type)) list.Add(new CompositeActivityValidator());
            else if (list.Count == 0 && typeof(Activity).IsAssignableFrom(type)) list.Add(new ActivityValidator());
            return list.ToArray();
        }

        /// <summary>Validates the activity and all its descendants with their validators.</summary>
        internal ValidationErrorCollection ValidateTree(Activity activity)
        {
            var errors = new ValidationErrorCollection();
            foreach (var v in GetValidators(activity.GetType()))
                errors.AddRange(v.Validate(this, activity));
            if (activity is CompositeActivity c)
                foreach (Activity child in c.EnabledActivities)
                    errors.AddRange(ValidateTree(child));
            return errors;
        }
    }

    public class Validator
    {
        public virtual ValidationErrorCollection Validate(ValidationManager manager, object obj) => new ValidationErrorCollection();

        public virtual ValidationError ValidateActivityChange(Activity activity, ActivityChangeAction action) => null;
    }

    public class DependencyObjectValidator : Validator { }

    /// <summary>
    /// Empty in this stub, so the default validators that GetValidators falls back on for plain and
    /// composite activities never report errors, unlike Workflow Foundation's ActivityValidator,
    /// which checks such things as the activity's name.
    /// </summary>
    public class ActivityValidator : DependencyObjectValidator { }

    public class CompositeActivityValidator : ActivityValidator { }

    public class WorkflowValidationFailedException : Exception
    {
        public WorkflowValidationFailedException(string message, ValidationErrorCollection errors) : base(message) { Errors = errors; }
        public ValidationErrorCollection Errors { get; }
    }

    public sealed class AttributeInfo
    {
        public AttributeInfo(Type attributeType, object[] argumentValues) { AttributeType = attributeType; ArgumentValues = argumentValues; }
        public Type AttributeType { get; }
        public object[] ArgumentValues { get; }
    }

    public interface IWorkflowCompilerOptionsService
    {
        string RootNamespace { get; }
        string Language { get; }
        bool CheckTypes { get; }
    }
}
