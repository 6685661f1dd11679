/*
 * Design-time validation for the copy-file activity, plus static helpers that check and export
 * DevExpress reports to files. Validate adds one numbered error for each failing check on the
 * source, destination name, folder and suffix, then stores the collection on the activity.
 * ReportManagerDX resolves bind variables, applies a suffix and handles an existing file, then
 * picks the DevExpress export call from the target extension. Its failures are passed to the
 * activity's HandleException and reported as an empty return value.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities {
    public sealed class CopyFileActivityValidator : ActivityValidator {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj) {
            // Base validation results are kept, and the checks below add to the same collection.
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);

            CopyFileActivity activity = obj as CopyFileActivity;
            // Only activities that have a parent are checked; otherwise the base results are
            // returned unchanged and Errors is not set.
            if (activity != null && (activity.Parent != null)) {
                string errorMessage;

                if (String.IsNullOrEmpty(activity.SourceFileName)) {
                    // The numbers 100 to 600 identify each check, and every one is added as an
                    // error rather than a warning.
                    validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Source file is not specified"), 100, false, "SourceFileName"));
                }
                else {
                    List<string> bindVariables;
                    // The source is substituted once. If SubstituteVars reports any bind
                    // variables, error 200 lists them and the path-character check is skipped.
                    // Otherwise the substituted text is checked against the SourceFileName
                    // property, and error 250 carries the message when that check returns false.
                    string validateSourceFileName = Automation.BindVariableCheck.SubstituteVars(activity, activity.SourceFileName, out bindVariables);
                    if (bindVariables.Count > 0) {
                        validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(bindVariables), 200, false, "SourceFileName"));
                    }
                    else {
                        if (!Automation.BindVariableCheck.ContainsInvalidPathChars(activity.GetType().GetProperty("SourceFileName"), validateSourceFileName, out errorMessage)) {
                            validationErrors.Add(new ValidationError(errorMessage, 250, false, "SourceFileName"));
                        }
                    }
                }
                // An empty destination name is allowed, since wildcard sources clear it; a
                // non-empty one is only checked for reported bind variables (error 300).
                if (!String.IsNullOrEmpty(activity.DestinationFileName)) {
                    List<string> bindVariables;
                    Automation.BindVariableCheck.SubstituteVars(activity, activity.DestinationFileName, out bindVariables);
                    if (bindVariables.Count > 0) {
                        validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(bindVariables), 300, false, "DestinationFileName"));
                    }
                }
                // The folder is required (error 400), and any bind variables reported in it give
                // error 500.
                if (String.IsNullOrEmpty(activity.DestinationFolder)) {
                    validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Destination folder is not specified"), 400, false, "DestinationFolder"));
                }
                else {
                    List<string> bindVariables;
                    Automation.BindVariableCheck.SubstituteVars(activity, activity.DestinationFolder, out bindVariables);
                    if (bindVariables.Count > 0) {
                        validationErrors.Add(new ValidationError(Automation.BindVariableCheck.ExprBindWarningString(bindVariables), 500, false, "DestinationFolder"));
                    }
                }


                #region Validate Suffix
                string validateSuffix = activity.Suffix;
                if (!string.IsNullOrEmpty(activity.Suffix)) {
                    // The suffix is checked only when set. SubstituteVarsAndValidate works on the
                    // local copy, so the activity's Suffix is unchanged; a false result adds error
                    // 600.
                    if (!Automation.BindVariableCheck.SubstituteVarsAndValidate(activity, ref validateSuffix, out errorMessage)) {
                        validationErrors.Add(new ValidationError(errorMessage, 600, false, "Suffix"));
                    }
                }
                #endregion

                // Storing the collection on the activity replaces the result of any earlier
                // validation pass.
                activity.Errors = validationErrors;
            }

            return validationErrors;
        }
    }

    internal static class ReportManagerDX {

        /// <summary>
        /// The message lists the same eight extensions that IsFileExtensionSupported accepts.
        /// </summary>
        public const string UnsupportedReportFormatMessage = "Unsupported output format. Supported formats: pdf, .html, .htm, .rtf, .xls, .xlsx, .csv, .mht";

        /// <summary>
        /// Case-insensitive match of the extension, dot included, against eight formats: "Out.XLSX"
        /// passes, while a name with no extension yields "" and fails.
        /// </summary>
        public static bool IsFileExtensionSupported(string fileName) {
            string extension = System.IO.Path.GetExtension(fileName);
            return  (string.Equals(extension, ".pdf", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".html", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".htm", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".rtf", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".xls", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".xlsx", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".csv", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(extension, ".mht", StringComparison.InvariantCultureIgnoreCase));
        }

        public static string ExportReport(this BaseActivity activity, DevExpress.XtraReports.UI.XtraReport report, string reportFileName, string suffix, bool overwrite,
            Automation.ToadWorkflowService service) {

            // This overload passes no logging name, so no completion link is logged.
            return ExportReport(activity, report, reportFileName, suffix, overwrite, service, null);
        }

        public static string ExportReport(this BaseActivity activity, DevExpress.XtraReports.UI.XtraReport report, string reportFileName, string suffix, bool overwrite,
            Automation.ToadWorkflowService service, string reportLoggingName) {

            string validFileName = String.Empty;
            try {
                // The target path is built in order: substitute bind variables, expand to a full
                // path, then add the suffix. The existence check uses the suffixed name.
                string fullReportFileName = UI.ToadFile.GenerateFullPath(Automation.BindVariableCheck.SubstituteVarsAndCheck(activity, reportFileName));
                fullReportFileName = Automation.BindVariableCheck.GenerateSuffixBasedFileName(activity, fullReportFileName, suffix);
                // An existing file is deleted first when overwrite is set; otherwise the thrown
                // exception is caught below and the method returns an empty string.
                if (System.IO.File.Exists(fullReportFileName)) {
                    if (overwrite) {
                        System.IO.File.Delete(fullReportFileName);
                    }
                    else {
                        throw new Exception(Global.GetString(activity.GetType(), "File {0} exists and Overwrite is not checked. Cannot generate report.", fullReportFileName));
                    }
                }
                // The dot is stripped and the result upper-cased to pick the exporter, so
                // "report.Xlsx" gives "XLSX"; ".html" and ".htm" share one case.
                string extension = System.IO.Path.GetExtension(fullReportFileName).TrimStart(new char[] { '.' }).ToUpper();
                service.LogMessage(487, String.Format("Exporting to {0}", extension));
                switch (extension) {
                    case "PDF":
                        DevExpress.XtraPrinting.PdfExportOptions pdfOptions = report.ExportOptions.Pdf;
                        // The listed fonts are marked as never embedded on the report's own PDF
                        // options before the export.
                        pdfOptions.NeverEmbeddedFonts = "Arial;Courier New;Times New Roman";
                        report.ExportToPdf(fullReportFileName, pdfOptions);
                        break;
                    case "HTML":
                    case "HTM":
                        report.ExportToHtml(fullReportFileName);
                        break;
                    case "XLS":
                        report.ExportToXls(fullReportFileName);
                        break;
                    case "XLSX":
                        report.ExportToXlsx(fullReportFileName);
                        break;
                    case "CSV":
                        report.ExportToCsv(fullReportFileName);
                        break;
                    case "RTF":
                        report.ExportToRtf(fullReportFileName);
                        break;
                    case "MHT":
                        report.ExportToMht(fullReportFileName);
                        break;
                    default:
                        break;
                }
                // The full path is returned only when no exception occurred before this point.
                validFileName = fullReportFileName;
                if (!String.IsNullOrEmpty(reportLoggingName)) {
                    // When a logging name is given, a completion entry linking to the file is
                    // logged through the service's OpenFile.
                    service.LogMessage(487, String.Format(Global.GetString(activity.GetType(), "{0} finished, click <link> to view file."), reportLoggingName), System.IO.Path.GetFileName(fullReportFileName), fullReportFileName, service.OpenFile);
                }
            }
            catch (Exception exception) {
                // Failures go to the activity's HandleException and leave the return value empty.
                activity.HandleException(exception, service);
            }

            return validFileName;
        }
    }
}
