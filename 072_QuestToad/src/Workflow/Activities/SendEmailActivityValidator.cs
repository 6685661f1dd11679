/*
 * Validates a SendEmailActivity for the workflow designer, adding to the base validator's errors.
 * Only activities that have a parent are checked. Missing settings get fixed numbers: 100 for
 * server, port or SSL credentials, 200 for sender, 300 for recipient, 400 for subject and 500 for
 * body. The last two are flagged as warnings. Fields that are filled in are run through
 * BindVariableCheck, and any unresolved variables add error 600. An attachment path that fails the
 * path check adds 700. The final collection is stored on the activity and also returned.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class SendEmailActivityValidator : ActivityValidator
	{
		#region Public Methods

		#region Validate(ValidationManager manager, object obj) Method

		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			// Starts from the base result so its errors are kept alongside the ones added here.
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);
			if (obj is SendEmailActivity)
			{
				SendEmailActivity sendEmailActivity = (SendEmailActivity)obj;
				// A parentless activity gets no checks here and its Errors property is not set.
				if (sendEmailActivity.Parent != null)
				{
					if (string.IsNullOrEmpty(sendEmailActivity.SmtpServer))
					{
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "SMTP Server is not specified"), 100, false, "SmtpServer"));
					}
					// A port of 0 counts as not specified.
					if (sendEmailActivity.SmtpPort == 0)
					{
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "SMTP Port is not specified"), 100, false, "SmtpPort"));
					}
					// Username and password are required only for AutomaticWithSSLOnConnect; other
					// methods skip these checks.
					if (sendEmailActivity.Authentication.AuthenticationMethod == AuthenticationMethod.AutomaticWithSSLOnConnect)
					{
						if (string.IsNullOrEmpty(sendEmailActivity.Authentication.UserName))
						{
                            validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Username is not specified"), 100, false, "Authentication"));
						}
						if (string.IsNullOrEmpty(sendEmailActivity.Authentication.Password))
						{
                            validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Password is not specified"), 100, false, "Authentication"));
						}
					}
					List<string> unsubstitutedVars;
					// Sender address
					if (string.IsNullOrEmpty(sendEmailActivity.From))
					{
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Sender address is not specified"), 200, false, "From"));
					}
					else
					{
						// SubstituteVars reports through unsubstitutedVars the variables it could
						// not resolve; the same list variable is reused for every later field.
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.From, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "From"));
						}
					}

					// Recipient address
					if (string.IsNullOrEmpty(sendEmailActivity.To))
					{
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Recipient address is not specified"), 300, false, "To"));
					}
					else
					{
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.To, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "To"));
						}
					}

					// CC address(es)
					if (!string.IsNullOrEmpty(sendEmailActivity.Cc)) {
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.Cc, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "Cc"));
						}
					}

					// BCC address(es)
					if (!string.IsNullOrEmpty(sendEmailActivity.Bcc)) {
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.Bcc, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "Bcc"));
						}
					}

					// Subject text
					if (string.IsNullOrEmpty(sendEmailActivity.Subject))
					{
                        // The third argument is true, so a missing subject is reported as a
                        // warning rather than an error.
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Subject is not specified"), 400, true, "Subject"));
					}
					else
					{
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.Subject, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "Subject"));
						}
					}

					// Message body
					if (string.IsNullOrEmpty(sendEmailActivity.Body) && string.IsNullOrEmpty(sendEmailActivity.BodyFileName))
					{
                        // The body may come from Body or BodyFileName, so it is missing only when
                        // both are empty; also a warning.
                        validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Text of message body is not specified"), 500, true, "Body"));
					}
					else if (!string.IsNullOrEmpty(sendEmailActivity.Body))
					{
						// Only Body text is checked for variables; a body given only by
						// BodyFileName gets no variable check.
						Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, sendEmailActivity.Body, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "Body"));
						}
					}

					// Attachment(s)
					foreach (FileDescription attachedFile in sendEmailActivity.Attachments) {
						// The substituted path is kept so the path check below runs on resolved
						// text, and only when every variable was resolved.
						string attCheck = Automation.BindVariableCheck.SubstituteVars(sendEmailActivity, attachedFile.FileName, out unsubstitutedVars);
						if (unsubstitutedVars.Count != 0) {
                            validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(unsubstitutedVars), 600, false, "Attachments"));
						} else {
							string err_msg;
							// Error 700 is added when this call returns false, using the message
							// it hands back in err_msg.
							if (!Automation.BindVariableCheck.ContainsInvalidPathChars(sendEmailActivity.GetType().GetProperty("Attachments"), attCheck, out err_msg)) {
								validationErrors.Add(new ValidationError(err_msg, 700, false, "Attachments"));
							}
						}
					}

					// The activity keeps the same collection this method returns, including the
					// base errors.
					sendEmailActivity.Errors = validationErrors;
				}
			}
			return validationErrors;
		}

		#endregion

		#endregion
	}
}
