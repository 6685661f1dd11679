/*
 * Adds the data cleansing step's checks to those of the row-count base validator. It checks, in
 * order, the cleansing file name, the engine SQL's bind variables, the destination (a CSV result
 * file, or a Local Storage database and table), the suffix, and whether the database and table
 * were both chosen. Each failure is added as an error rather than a warning, tagged with a number
 * from Error and the property it belongs to. The finished collection is stored on the activity and
 * also returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Data Cleansing Activity Validator.
    /// </summary>
    internal sealed class DataCleansingActivityValidator : BaseRowCountActivityValidator
    {
        /// <summary>
        /// Error numbers of the step's validation errors; the entry panel lists each under its
        /// field by number (cleansing file 100-400, result file 500-700, suffix 800, database 900,
        /// table 1000).
        /// </summary>
        internal enum Error
        {
            CleansingFileNotSelected = 100,
            InvalidCleansingFilename = 200,
            UndefinedCleansingFileVariables = 300,
            UndefinedEngineSQLVariables = 400,
            DestinationNotSpecified = 500,
            UnsupportedOutputFormat = 600,
            UndefinedResultFileVariables = 700,
            SuffixFailedLegalityCheck = 800,
            TargetDatabaseNameNotSelected = 900,
            TargetTableNameNotSelected = 1000
        }

        /// <summary>
        /// Validates the specified manager.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            // Starts from the base class's errors, so this step's errors are appended after them.
            ValidationErrorCollection errors = base.Validate(manager, obj);

            // For any other object only the base errors come back, and no Errors property is set.
            DataCleansingActivity activity = obj as DataCleansingActivity;
            if (activity != null)
            {
                string error;

                if (string.IsNullOrEmpty(activity.DataCleansingFileName))
                {
                    errors.Add(new ValidationError("You have not selected a Data Cleansing file",
                                                   (int) Error.CleansingFileNotSelected, false, "DataCleansingFileName"));
                }
                else
                {
                    // Bind variables are substituted first. The path check runs only when every
                    // variable is defined, and it runs on the substituted text rather than on the
                    // raw name.
                    var sub = BindVariableCheck.SubstituteVars(activity, activity.DataCleansingFileName, out var undefinedvars);
                    if (undefinedvars.Count > 0)
                    {
                        errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(undefinedvars),
                                                       (int) Error.UndefinedCleansingFileVariables, false,
                                                       "DataCleansingFileName"));
                    }
                    else if (!BindVariableCheck.ContainsInvalidPathChars(activity.GetType().GetProperty("DataCleansingFileName"), sub,
                                                                         out error))
                    {
                        errors.Add(new ValidationError(error, (int) Error.InvalidCleansingFilename, false,
                                                       "DataCleansingFileName"));
                    }
                }

                // Engine SQL is checked only when a connection exists, because the
                // undefined-variable check needs its ConnectionType.
                if (!string.IsNullOrEmpty(activity.EngineSQL) && activity.Connection != null)
                {
                    var sql = BindVariableCheck.GetSql(activity.EngineSQL, activity.EngineSQL);
                    List<string> undefinedVars = BindVariableCheck.CheckForTotalUndefinedVars(activity, sql,
                                                                                              activity.Connection.ConnectionType);

                    if (undefinedVars.Count > 0)
                    {
                        errors.Add(new ValidationError(BindVariableCheck.BindWarningString(undefinedVars),
                                                       (int) Error.UndefinedEngineSQLVariables, false,
                                                       "DataCleansingFileName"));
                    }
                }
                // With no result file, both a database and a table are required. For example, a
                // database with an empty table gives error 500 here, and error 1000 again below.
                if (string.IsNullOrEmpty(activity.ResultFileName))

                {
                    if (string.IsNullOrEmpty(activity.DatabaseName) || string.IsNullOrEmpty(activity.TableName))
                    {
                        errors.Add(new ValidationError("Either result file name or Local Storage destination should be selected",
                                                    (int) Error.DestinationNotSpecified, false, "ResultFileName"));                        
                    }
                }

                if (!string.IsNullOrEmpty(activity.ResultFileName))
                {
                    string extension = Path.GetExtension(activity.ResultFileName);
                    // Only the extension is compared, ignoring case. So "out.csv" passes, while
                    // "out.txt" or a name with no extension fails with error 600.
                    if (string.Compare(extension, ".CSV", true) != 0)
                    {
                        errors.Add(new ValidationError("Unsupported output format. Only CSV format is supported.",
                                                   (int)Error.UnsupportedOutputFormat, false, "ResultFileName"));
                    }

                    // The substituted text is thrown away and only undefined names are reported.
                    // No path character check is made for this file.
                    BindVariableCheck.SubstituteVars(activity, activity.ResultFileName, out var undefinedvars);
                    if (undefinedvars.Count > 0)
                    {
                        errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(undefinedvars),
                                                       (int) Error.UndefinedResultFileVariables, false,
                                                       "ResultFileName"));
                    }                    
                }

                // Validation works on a local copy passed by ref, so the activity's Suffix itself
                // is left unchanged.
                string suffixReplaced = activity.Suffix;
                if (!string.IsNullOrEmpty(activity.Suffix) &&
                    !BindVariableCheck.SubstituteVarsAndValidate(activity, ref suffixReplaced, out error))
                {
                    errors.Add(new ValidationError(error, (int) Error.SuffixFailedLegalityCheck, false, "Suffix"));
                }

                // Runs when either Local Storage field is set. Only one of the two errors can
                // appear: a missing database is reported and hides a missing table.
                if (!string.IsNullOrEmpty(activity.DatabaseName) || !string.IsNullOrEmpty(activity.TableName))
                {
                    if (string.IsNullOrEmpty(activity.DatabaseName))
                    {
                        errors.Add(new ValidationError("You have not selected a Local Storage database name",
                                                   (int) Error.TargetDatabaseNameNotSelected, false, "DatabaseName"));
                    }
                    else if (string.IsNullOrEmpty(activity.TableName))
                    {
                        errors.Add(new ValidationError("You have not selected a Local Storage table name",
                                                   (int) Error.TargetTableNameNotSelected, false, "TableName"));
                    }
                }

                // Stored on the activity, so later readers of Errors see the same collection that
                // is returned.
                activity.Errors = errors;
            }
            return errors;
        }
    }
}
