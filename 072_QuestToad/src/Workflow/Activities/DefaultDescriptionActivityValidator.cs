/*
 * Adds checks for a description-bearing activity on top of the base validator's results, and
 * returns the combined collection. Mail settings are checked only when sending mail on error is
 * enabled. A missing subject or script name is reported as a warning, which is the third
 * constructor argument. The other gaps are reported as errors.
 */
using System;
using System.Workflow.ComponentModel.Compiler;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Validates the DefaultDescriptionActivity properties and ensures all values are valid
    /// </summary>
    public sealed class DefaultDescriptionActivityValidator : ActivityValidator
    {
        #region Public Methods

        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection result = base.Validate(manager, obj);

            DefaultDescriptionActivity activity = obj as DefaultDescriptionActivity;
            // An activity with no parent gets only the base results and keeps its Errors property
            // untouched.
            if (activity != null && activity.Parent != null)
            {
                if (activity.EmailOnError)
                {
                    if (String.IsNullOrEmpty(activity.SmtpServer))
                    {
                        result.Add(new ValidationError("SMTP Server is not specified", 100, false, "SmtpServer"));
                    }

                    if (String.IsNullOrEmpty(activity.From))
                    {
                        result.Add(new ValidationError("Sender address is not specified", 100, false, "From"));
                    }

                    if (String.IsNullOrEmpty(activity.To))
                    {
                        result.Add(new ValidationError("Recipient address is not specified", 100, false, "To"));
                    }

                    if (String.IsNullOrEmpty(activity.Subject))
                    {
                        // Subject alone among the mail settings is a warning rather than an error.
                        result.Add(new ValidationError("Subject is not specified", 100, true, "Subject"));
                    }
                }
                if (String.IsNullOrEmpty(activity.ScriptName))
                {
                    result.Add(new ValidationError("ScriptName is not specified", 200, true, "ScriptName"));
                }
                // Credentials are required only for this one authentication method. Missing both a
                // user name and a password yields two separate errors, both attached to
                // Authentication.
                if (activity.Authentication.AuthenticationMethod == AuthenticationMethod.AutomaticWithSSLOnConnect &&
                    String.IsNullOrEmpty(activity.Authentication.UserName))
                {
                    result.Add(new ValidationError("Username is not specified", 100, false, "Authentication"));
                }

                if (activity.Authentication.AuthenticationMethod == AuthenticationMethod.AutomaticWithSSLOnConnect &&
                    String.IsNullOrEmpty(activity.Authentication.Password))
                {
                    result.Add(new ValidationError("Password is not specified", 100, false, "Authentication"));
                }
                // Stores the same collection instance on the activity, so it reflects exactly this
                // validation pass.
                activity.Errors = result;
            }

            return result;
        }
        #endregion
    }
}
