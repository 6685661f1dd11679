/*
 * Validates a pivot-report refresh activity at design time by adding its own numbered errors to
 * those returned by the row-count base validator. Each error is tied to the property it concerns,
 * so an editor can show it beside the matching field. The checks run in a fixed order and none of
 * them stops the others, so one activity can collect several errors. The finished collection is
 * also stored on the activity before it is returned.
 */
using Quest.Toad.Controls;
using Quest.Toad.Util;
using System.Collections.Generic;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	public sealed class RefreshPivotReportActivityValidator : BaseRowCountActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);
			// Any other object gets only the base errors back and is not changed.
			RefreshPivotReportActivity activity = obj as RefreshPivotReportActivity;

			if (activity != null)
			{
				// Undefined bind variables can only be checked when there is a file or embedded
				// pivot to read SQL from and a connection whose type the check needs.
				if (!string.IsNullOrEmpty(activity.PivotGridFile) && activity.Connection !=null)
				{
					string sql;
					List<string> vars;
					sql = BindVariableCheck.GetSql(activity.PivotGridFile, activity.PivotGridFileXml);
					vars = BindVariableCheck.CheckForTotalUndefinedVars(activity, sql, activity.Connection.ConnectionType);
					if (vars.Count > 0)
					{
						validationErrors.Add(new ValidationError(BindVariableCheck.BindWarningString(vars), 200, false, "PivotGridFile"));
					}
				}

				if (string.IsNullOrEmpty(activity.PivotGridFile))
				{
					validationErrors.Add(new ValidationError(Global.GetString(typeof(RefreshPivotReportActivityValidator), "You have not selected a Toad pivot grid file"), 300, false, "PivotGridFile"));
				}
				
				// This check runs even when the file name is empty, so this error and the one
				// above can both be reported.
				if (!ToadFile.Exists(activity.PivotGridFile, activity.PivotGridFileXml))
				{
					validationErrors.Add(new ValidationError(Global.GetString(typeof(RefreshPivotReportActivityValidator), "The Toad pivot grid file or embedded pivot does not exist"), 400, false, "PivotGridFile"));
				}

				if (string.IsNullOrEmpty(activity.ReportFileName))
				{
					validationErrors.Add(new ValidationError(Global.GetString(typeof(RefreshPivotReportActivityValidator), "You have not entered a value for export report file name"), 500, false, "ReportFileName"));
				}
				else
				{
					string ext = Path.GetExtension(activity.ReportFileName);

					// The extension is matched without regard to case and includes its dot. For
					// example, "out.Pdf" passes, while "out.csv" or a name with no extension (an
					// empty string) gets error 600.
					if (string.Compare(ext, ".HTML", true) != 0 &&
						string.Compare(ext, ".MHT", true) != 0 &&
						string.Compare(ext, ".PDF", true) != 0 &&
						string.Compare(ext, ".XLS", true) != 0 &&
						string.Compare(ext, ".XLSX", true) != 0 &&
						string.Compare(ext, ".RTF", true) != 0 &&
						string.Compare(ext, ".TXT", true) != 0)
					{
						validationErrors.Add(new ValidationError("Unsupported output format. Supported formats: HTML, MHT, PDF, XLS, XLSX, RTF, TXT", 600, false, "ReportFileName"));
					}

					BindVariableCheck.SubstituteVars(activity, activity.ReportFileName, out var vars);
					if (vars.Count > 0)
						validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(vars), 650, false, "ReportFileName"));
				}

				// The check takes the suffix by ref, so it works on a local copy and the
				// activity's Suffix is left unchanged.
				string suffix = activity.Suffix;
				if (!string.IsNullOrEmpty(activity.Suffix) && !BindVariableCheck.SubstituteVarsAndValidate(activity, ref suffix, out var error))
				{
					validationErrors.Add(new ValidationError(error, 700, false, "Suffix"));

				}

				if (!SqlCheck.HetrogeneiousQuerySetUpOK(activity.PivotGridFile, activity.PivotGridFileXml, activity.Connection))
				{
					validationErrors.Add(new ValidationError(Global.GetString(typeof(RefreshPivotReportActivityValidator), "The Sql in this file appears to be heterogenous. Please select the Toad Sample Database connection or any other Access connection."), 900, false, "PivotGridFile"));
				}
				activity.Errors = validationErrors;
			}

			return validationErrors;
		}
	}
}
