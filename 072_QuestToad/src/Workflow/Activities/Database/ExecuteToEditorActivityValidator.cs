/*
 * Validates an ExecuteToEditorActivity at design time by adding its own rule checks to the errors
 * from the row-count base validator, each error tagged with a numeric code and the property it
 * concerns. The checks cover undefined bind variables in the SQL, a missing script or script file,
 * a missing editor file name or one with bad variable binds, a Suffix whose binds do not resolve,
 * and a heterogeneous-query test against the chosen connection. The collected errors are both
 * stored on the activity and returned.
 */
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	public sealed class ExecuteToEditorActivityValidator: BaseRowCountActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			// Base errors come first; every rule below appends to this same collection, so one
			// property can collect several errors.
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);
			ExecuteToEditorActivity activity = obj as ExecuteToEditorActivity;

			if (activity != null)
			{
                // The undefined-variable scan needs both SQL text and a connection, because the
                // check depends on the connection type; with either missing it is skipped.
                if (!string.IsNullOrEmpty(activity.SqlScript) && activity.Connection != null)
                {
                    // When LinkFile is set, SqlScript holds the file name and SqlScriptEmbed the
                    // embedded SQL, so the embedded text is passed as the second argument.
                    string strSql = BindVariableCheck.GetSql(activity.SqlScript, activity.LinkFile ? activity.SqlScriptEmbed : activity.SqlScript);
                	List<string> undefVars = BindVariableCheck.CheckForTotalUndefinedVars(activity, strSql, activity.Connection.ConnectionType);
                	if (undefVars.Count > 0)
                		validationErrors.Add(new ValidationError(BindVariableCheck.BindWarningString(undefVars), 200, false, "SqlScript"));                	
                }

				if (string.IsNullOrEmpty(activity.SqlScriptEmbed) && string.IsNullOrEmpty(activity.SqlScript))
					validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "Either SQL Script or SQL Script file is not submitted"), 300, false, "SqlScript"));

				// With LinkFile off and both fields empty, this adds code 400 on top of code 300
				// from the rule above, so an empty inline script yields two errors.
				if (!activity.LinkFile && string.IsNullOrEmpty(activity.SqlScript) && string.IsNullOrEmpty(activity.SqlScriptEmbed))
					validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "You have not entered a SQL script"), 400, false, "SqlScript"));

				if (activity.LinkFile)
				{
					// There is no file name specified
					if (string.IsNullOrEmpty(activity.SqlScript))
						validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "You have not selected a SQL script file"), 500, false, "SqlScript"));
					// The file specified does not exist
					else if (!ToadFile.Exists(activity.SqlScript, activity.SqlScriptEmbed))
						validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "The SQL Script file does not exist or the embedded SQL is invalid"), 600, false, "SqlScript"));
				}

				if (string.IsNullOrEmpty(activity.EditorFileName))
					validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "You have not entered a value for editor file name"), 700, false, "EditorFileName"));
				else
				{
					// Check variable binds
					List<string> badBinds;
					BindVariableCheck.SubstituteVars(activity, activity.EditorFileName, out badBinds);
					if (badBinds.Count > 0)
						validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(badBinds), 750, false, "EditorFileName"));
				}

				// Check variable binds
				string bindError;
				string strSuffix = activity.Suffix;
				// Substitution works on the local copy passed by ref, so activity.Suffix itself is
				// not altered by validation; an empty Suffix skips the check.
				if (!string.IsNullOrEmpty(activity.Suffix) && !BindVariableCheck.SubstituteVarsAndValidate(activity, ref strSuffix, out bindError))
				{
					validationErrors.Add(new ValidationError(bindError, 800, false, "Suffix"));
				}

                if (!SqlCheck.HetrogeneiousQuerySetUpOK(activity.SqlScript, activity.SqlScriptEmbed, activity.Connection))
                {
                    validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "The Sql in this file appears to be heterogenous. " +
                           "Please select the Toad Sample Database connection or any other Access connection."), 900, 
                           false, "SqlScript"));
                }

				// Errors are kept on the activity as well as returned to the caller.
				activity.Errors = validationErrors;
			}

			return validationErrors;
		}
	}
}
