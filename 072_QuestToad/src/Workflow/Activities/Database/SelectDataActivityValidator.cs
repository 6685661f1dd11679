/*
 * Validates a select step placed in a workflow. Bind variables used by its SQL must be defined
 * (200), a script or embedded script must be given (300), and a linked file must exist (400).
 * CheckVariableName then checks the result and row count variable names, adding the given code
 * when a name is empty and the code plus 20 when it is malformed. ResultVariable therefore yields
 * 500 or 520, and RowCountVar yields 600 or 620.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// A select step needs its script (typed or linked from an existing file), script variables
	/// defined before it, and valid names for its result and row count variables.
	/// </summary>
	public sealed class SelectDataActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			SelectDataActivity activity = obj as SelectDataActivity;
			if (activity != null && activity.Parent != null)
			{
				// The undefined-variable check needs both a script and a connection, because the
				// connection type is passed in.
				if (!string.IsNullOrEmpty(activity.SqlScript) && activity.Connection != null)
				{
					// With LinkFile, the embedded script goes in as the second argument; otherwise
					// SqlScript is passed twice.
					string strSql = BindVariableCheck.GetSql(activity.SqlScript, activity.LinkFile ? activity.SqlScriptEmbed : activity.SqlScript);
					List<string> undefVars = BindVariableCheck.CheckForTotalUndefinedVars(activity, strSql, activity.Connection.ConnectionType);
					if (undefVars.Count > 0)
						errors.Add(new ValidationError(BindVariableCheck.BindWarningString(undefVars), 200, false, "SqlScript"));
				}

				if (string.IsNullOrEmpty(activity.SqlScript) && string.IsNullOrEmpty(activity.SqlScriptEmbed))
					errors.Add(new ValidationError(Global.GetString(GetType(), "You have not entered a SQL script"), 300, false, "SqlScript"));
				else if (activity.LinkFile && !ToadFile.Exists(activity.SqlScript, activity.SqlScriptEmbed))
					errors.Add(new ValidationError(Global.GetString(GetType(), "The SQL Script file does not exist or the embedded SQL is invalid"), 400, false, "SqlScript"));

				CheckVariableName(errors, activity.ResultVariable, "ResultVariable", 500);
				CheckVariableName(errors, activity.RowCountVar, "RowCountVar", 600);
			}
			return errors;
		}

		/// <summary>
		/// Each name receives at most one error.
		/// </summary>
		private void CheckVariableName(ValidationErrorCollection errors, string name, string property, int code)
		{
			if (string.IsNullOrEmpty(name))
				errors.Add(new ValidationError(Global.GetString(GetType(), "Variable name is not specified"), code, false, property));
			else if (!BindVariableCheck.VarNameIsValid(name))
				errors.Add(new ValidationError(Global.GetString(GetType(), "Variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)"), code + 20, false, property));
		}
	}
}
