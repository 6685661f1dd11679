/*
 * Checks a SelectToExcelActivity after the base row-count checks. It covers the SQL script or
 * linked script file, undefined bind variables, the export file name, the worksheet name, the
 * suffix, and a heterogeneous-query check against the connection. Each problem becomes a
 * non-warning ValidationError numbered 100, tied to the property it concerns. The full collection
 * is stored in the activity's Errors and returned; objects of any other type get only the base
 * result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Util;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities.Database
{
  public sealed class SelectToExcelActivityValidator : BaseRowCountActivityValidator
  {
    public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
    {
      ValidationErrorCollection paramErrors = base.Validate(manager, obj);

      SelectToExcelActivity sa = obj as SelectToExcelActivity;

      if (sa != null)
      {
        string ErrMsg;
        List<string> UndefinedVars;

        // Bind variables are checked only when there is script text and a connection, since the
        // connection type is passed to the check. With a linked file, the embedded SQL is passed
        // along with the script value to obtain the query.
        if (!String.IsNullOrEmpty(sa.SqlScript) && sa.Connection != null)
        {
          // We need to check for undefined bind variables here too.
          string Query = BindVariableCheck.GetSql(sa.SqlScript, (sa.LinkFile) ? sa.SqlScriptEmbed : sa.SqlScript);
          UndefinedVars = BindVariableCheck.CheckForTotalUndefinedVars(sa, Query, sa.Connection.ConnectionType);

          if (UndefinedVars.Count > 0)
          {
            paramErrors.Add(new ValidationError(BindVariableCheck.BindWarningString(UndefinedVars), 100, false, "SqlScript"));
          }
        }

        // With neither script text nor embedded SQL this error is added, and when the file is not
        // linked the next check adds a second one.
        if (String.IsNullOrEmpty(sa.SqlScriptEmbed) && String.IsNullOrEmpty(sa.SqlScript))
        {
          paramErrors.Add(new ValidationError(Global.GetString(GetType(), "Either SQL Script or SQL Script file is not submitted"), 100, false, "SqlScript"));
        }

        if (!sa.LinkFile && String.IsNullOrEmpty(sa.SqlScript) && String.IsNullOrEmpty(sa.SqlScriptEmbed))
        {
          paramErrors.Add(new ValidationError(Global.GetString(GetType(), "You have not entered a SQL script"), 100, false, "SqlScript"));
        }

        // With a linked file, SqlScript names the file, which is checked for existence together
        // with the embedded SQL.
        if (sa.LinkFile)
        {
          if (String.IsNullOrEmpty(sa.SqlScript))
          {
            paramErrors.Add(new ValidationError(Global.GetString(GetType(), "You have not selected a SQL script file"), 100, false, "SqlScript"));
          }
          else
          {
            if (!Toad.Workflow.UI.ToadFile.Exists(sa.SqlScript, sa.SqlScriptEmbed))
              paramErrors.Add(new ValidationError(Global.GetString(GetType(), "The SQL Script file does not exist or the embedded SQL is invalid"), 100, false, "SqlScript"));
          }
        }
        if (String.IsNullOrEmpty(sa.ExcelFileName))
        {
          paramErrors.Add(new ValidationError(Global.GetString(GetType(), "You have not entered an Export file name"), 100, false, "ExcelFileName"));
        }
        else
        {
          // Variables in the file name are substituted first. The path check runs only when all of
          // them are defined, and the RowCount rule only when the path check passes.
          string newExcelFileName = BindVariableCheck.SubstituteVars(sa, sa.ExcelFileName, out UndefinedVars);
          
          if (UndefinedVars.Count > 0)
          {
            paramErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(UndefinedVars), 100, false, "ExcelFileName"));
          }
          else if (!BindVariableCheck.ContainsInvalidPathChars(sa.GetType().GetProperty("ExcelFileName"), newExcelFileName, out ErrMsg))
          {
            paramErrors.Add(new ValidationError(ErrMsg, 100, false, "ExcelFileName"));
          }
          else if (sa.RowCountVarIsUsed && !sa.Overwrite && sa.FileType == FileTypes.ExcelFile)
          {
            paramErrors.Add(new ValidationError(Global.GetString(typeof(SelectToExcelActivity), "It is not possible to append existing Excel file and at the same time customize it with the RowCount variable"), 100, false, "ExcelFileName"));
          }
        }

        // Only the undefined list matters here; the substituted name is discarded. Each missing
        // variable goes on its own line after the message.
        BindVariableCheck.SubstituteVars(sa, sa.ExportInstanceOptions.FormatSettings.WorksheetName, out UndefinedVars);
        
        if (UndefinedVars.Count > 0)
        {
          StringBuilder updatedErrorString = new StringBuilder();
          updatedErrorString.Append(Global.GetString(GetType(), "You are working with legacy script that uses bind variables in the worksheet name. Please define the following variable(s):"));

          foreach (string variable in UndefinedVars)
          {
            updatedErrorString.AppendLine();
            updatedErrorString.Append(variable);
          }

          paramErrors.Add(new ValidationError(updatedErrorString.ToString(), 100, false, "ExportOptions"));
        }

        // A local copy is passed by ref so substitution does not change the activity's Suffix; an
        // empty suffix is not checked.
        string Suffix = sa.Suffix;
        if (!string.IsNullOrEmpty(sa.Suffix) && !BindVariableCheck.SubstituteVarsAndValidate(sa, ref Suffix, out ErrMsg))
        {
          paramErrors.Add(new ValidationError(ErrMsg, 100, false, "Suffix"));
        }

        if (!SqlCheck.HetrogeneiousQuerySetUpOK(sa.SqlScript, sa.SqlScriptEmbed, sa.Connection))
        {
          paramErrors.Add(new ValidationError(Global.GetString(GetType(), "The Sql in this file appears to be heterogenious. Please select the Toad Sample Database connection or any other Access connection."), 100, false, "SqlScript"));
        }

        sa.Errors = paramErrors;
      }
      return paramErrors;
    }
  }
}
