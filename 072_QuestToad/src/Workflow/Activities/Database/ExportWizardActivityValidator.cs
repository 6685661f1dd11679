/*
 * Checks an export wizard activity at design time and reports problems against its ExportTemplate
 * property. The checks run as a chain. Unresolved bind variables in the template path stop
 * everything else, and so does a rejected path. Only a path with no variable names left goes on to
 * the SQL variable check, the heterogeneous-query check and, when the file exists, inspection of
 * its XML settings and of the connection it names. Each problem is added as a non-warning error
 * numbered 100. The finished collection is also stored on the activity's Errors property.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Util;
using System.Xml;
using System.IO;
using Quest.Toad.Settings;
using Quest.Toad.ImportExport;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities.Database {
    public sealed class ExportWizardActivityValidator : ActivityValidator {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj) {
            // Base validation runs first, so its errors are kept and returned even when obj is not
            // an export wizard activity.
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);

            ExportWizardActivity exportWizardActivity = obj as ExportWizardActivity;

            // An activity with no parent gets only the base errors, and its Errors property is
            // left unchanged.
            if (exportWizardActivity != null && exportWizardActivity.Parent != null) {
                // reason is shared: it is filled by the path-character check and later passed by
                // ref to each connection check.
                string reason = string.Empty;
                if (!string.IsNullOrEmpty(exportWizardActivity.ExportTemplate))
                {
                    List<string> varNames;
                    string substitutedPath = BindVariableCheck.SubstituteVars(exportWizardActivity, exportWizardActivity.ExportTemplate, out varNames);
                    // Any variable names left after substitution add one warning listing them, and
                    // all later checks are skipped.
                    if (varNames.Count > 0)
                    {
                        validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(varNames), 100, false, "ExportTemplate"));
                    }
                    else if (!BindVariableCheck.ContainsInvalidPathChars(
                                exportWizardActivity.GetType().GetProperty("ExportTemplate"),
                                substitutedPath,
                                out reason))
                    {
                        // When the path check returns false, the reason text it produced becomes
                        // the error message.
                        validationErrors.Add(new ValidationError(reason, 100, false, "ExportTemplate"));
                    }
                    else if (BindVariableCheck.VariableNameList(substitutedPath).Count == 0)
                    {
                        // An empty substituted path skips only the SQL variable check; the
                        // heterogeneous and file checks below still run.
                        if (!string.IsNullOrEmpty(substitutedPath))
                        {
                            // The SQL is taken from the template path together with the activity's
                            // template XML, then checked for variables undefined for the
                            // connection's type.
                            string sql = BindVariableCheck.GetSql(substitutedPath, exportWizardActivity.ExportTemplateXml);
                            varNames = BindVariableCheck.CheckForTotalUndefinedVars(exportWizardActivity, sql, exportWizardActivity.Connection.ConnectionType);
                            if (varNames.Count > 0)
                                validationErrors.Add(new ValidationError(BindVariableCheck.BindWarningString(varNames), 100, false, "ExportTemplate"));
                        }
                        // Check the validation for Heterogenious Queries
                        if (!SqlCheck.HetrogeneiousQuerySetUpOK(substitutedPath, exportWizardActivity.ExportTemplateXml, exportWizardActivity.Connection))
                        {
                            validationErrors.Add(new ValidationError(
                                    Global.GetString(GetType(), "The Sql in this file appears to be heterogenious. Please select the Toad Sample Database connection or any other Access connection."),
                                    100,
                                    false,
                                    "ExportTemplate"));

                        }
                        // A template file that does not exist on disk gets no error here, and the
                        // connection check is skipped with it.
                        if (File.Exists(substitutedPath))
                        {
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                // Clearing the resolver stops the parser from fetching external
                                // DTDs or entities while loading the template.
                                doc.XmlResolver = null;
                                // Malformed XML throws here and is reported by the catch below
                                // with the parser's message.
                                doc.InnerXml = File.ReadAllText(substitutedPath);
                                XmlNode docNode = doc.DocumentElement;
                                // The first FileConfiguration element anywhere in the document
                                // holds the output settings.
                                XmlNode fileConfiguration = doc.SelectSingleNode("//FileConfiguration");
                                XmlNode attr = fileConfiguration != null ? fileConfiguration.Attributes.GetNamedItem("FileFormatType") : null;

                                // Only ASCII and Excel output formats are checked for overwrite
                                // behaviour.
                                if (attr.Value.StartsWith("ASCII") || attr.Value.StartsWith("Excel"))
                                {
                                    string FileOverwrite = fileConfiguration.Attributes.GetNamedItem("FileOverwrite").Value.ToString();
                                    string FileSuffix = fileConfiguration.Attributes.GetNamedItem("FileSuffix").Value.ToString();
                                    // The error appears only when overwrite is exactly the text
                                    // "False" and no suffix is given, since the export would then
                                    // have no way to handle an existing file.
                                    if (FileOverwrite.Equals("False") && string.IsNullOrEmpty(FileSuffix))
                                    {
                                        validationErrors.Add(new ValidationError(
                                    Global.GetString(GetType(), "In case the file exists when exporting, please select to overwrite the file or create a new file with suffix."),
                                    100, false, "ExportTemplate"));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure while reading the template is turned into an error,
                                // and validation then continues with the connection check.
                                validationErrors.Add(new ValidationError(string.Format(Global.GetString(this.GetType(), "The following error occured while trying to open the template. ({0})", ex.Message)),
                                    100, false, "ExportTemplate"));
                            }
                            // Check to see if the connection in the export template file is there when UsingAutomationConnection is false.
                            if (exportWizardActivity.UseAutomationConnection && !(exportWizardActivity.Parent is LoopConnectionsBranchActivity))
                            {
                                // Under a database connection activity, the parent's connection
                                // and type are checked against the template; otherwise the
                                // activity's own connection description is used.
                                if (exportWizardActivity.Parent is DatabaseConnectionActivity)
                                {
                                    DatabaseConnectionActivity dca = exportWizardActivity.Parent as DatabaseConnectionActivity;
                                    if (!ValidateConnection.ConnectionOk(substitutedPath, dca.Connection.Trl, dca.ConnectionType, ref reason, false))
                                    {
                                        validationErrors.Add(new ValidationError(reason,
                                            100, false, "ExportTemplate"));
                                    }
                                }
                                else
                                {
                                    // Without a connection description this check is skipped
                                    // silently.
                                    if (exportWizardActivity.ConnectionDescription != null)
                                    {
                                        if (!ValidateConnection.ConnectionOk(substitutedPath, exportWizardActivity.ConnectionDescription.Trl, exportWizardActivity.Connection.ConnectionType, ref reason, false))
                                        {
                                            validationErrors.Add(new ValidationError(reason, 100, false, "ExportTemplate"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An empty template name gets this single error and none of the other template
                    // checks.
                    validationErrors.Add(new ValidationError(Global.GetString(this.GetType(), "You have not entered an export template file name"),
                        100, false, "ExportTemplate"));
                }

                // Activity errors
                exportWizardActivity.Errors = validationErrors;
            }
            return validationErrors;
        }
    }
}
