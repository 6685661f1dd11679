/*
 * Checks a data visualization activity before it runs and records the errors on the activity. Each
 * check adds an error with its own code: 100 and 200 for the visualization document, 300 for bind
 * variables in its query, 400 to 550 for the output file name and 600 for the suffix. The document
 * is parsed as XML to find its query and connection type, following an href to another element
 * when the text is empty, and the query is then checked for bind variables the activity leaves
 * unbound. Relative paths are resolved against the current script's folder by changing the process
 * current directory first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Workflow.ComponentModel.Compiler;
using System.Xml;
using Quest.Toad.Automation;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;


namespace Quest.Toad.Workflow.Activities
{
    public sealed class DataVisualizationActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            // Errors from the base validator are kept and the checks below append to them.
            ValidationErrorCollection errors = base.Validate(manager, obj);
            DataVisualizationActivity activity = obj as DataVisualizationActivity;
            // An activity without a parent gets only the base errors, and its Errors property is
            // left untouched.
            if (activity != null && activity.Parent != null)
            {
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    // This changes the whole process's current directory, so Path.GetFullPath and
                    // doc.Load below treat relative document paths as relative to the script.
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }
                // The missing-file error (100) and the not-selected error (200) exclude each
                // other, since one needs a non-empty name and the other an empty one.
                if (!string.IsNullOrEmpty(activity.VisualizationDocument) && !File.Exists(Path.GetFullPath(activity.VisualizationDocument)))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "The visualization document file does not exist"),100,false,"VisualizationDocument"));
                }
                if (string.IsNullOrEmpty(activity.VisualizationDocument))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "You have not selected visualization document file"), 200,false,"VisualizationDocument"));
                }
                List<string> unboundVars;

                if (!string.IsNullOrEmpty(activity.VisualizationDocument) && File.Exists(Path.GetFullPath(activity.VisualizationDocument)))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading the document does not fetch external resources
                    // such as DTDs.
                    doc.XmlResolver = null;
                    doc.Load(activity.VisualizationDocument);
                    // A document without a query element gives no query text. An empty query
                    // text means the text is held by another element, found through the query's
                    // href.
                    XmlNode queryNode = doc.SelectSingleNode("//query");
                    string query = queryNode != null ? queryNode.InnerText : null;
                    if (string.IsNullOrEmpty(query) && queryNode != null && queryNode.Attributes.GetNamedItem("href") != null)
                    {
                        string href = queryNode.Attributes.GetNamedItem("href").Value;
                        // An href such as "#q1" becomes "q1" and selects the element whose id
                        // attribute is "q1".
                        if (href.StartsWith("#")) href = href.Substring(1);
                        query = doc.SelectSingleNode("//*[@id = '" + href + "']").InnerText;
                    }
                    string connectionType = null;
                    // The bind-variable check runs only when the document has a connectionType
                    // element and a non-empty query.
                    if (doc.SelectSingleNode("//connectionType") != null)
                    {
                        connectionType = doc.SelectSingleNode("//connectionType").InnerText;
                        if (string.IsNullOrEmpty(connectionType))
                        {
                            string href = doc.SelectSingleNode("//connectionType").Attributes.GetNamedItem("href").Value;
                            if (href.StartsWith("#")) href = href.Substring(1);
                            connectionType = doc.SelectSingleNode("//*[@id = '" + href + "']").InnerText;
                        }
                        if (!string.IsNullOrEmpty(query) && connectionType != null)
                        {
                            // The SQL checked for unbound variables comes from
                            // BindVariableCheck.GetSql applied to the query text.
                            String sql = BindVariableCheck.GetSql(query, query);
                            unboundVars = BindVariableCheck.CheckForTotalUndefinedVars(activity, sql, connectionType);
                            if (unboundVars.Count > 0)
                            {
                                errors.Add(new ValidationError(BindVariableCheck.BindWarningString(unboundVars), 300, false, "VisualizationDocument"));
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(activity.ResultFileName))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "You have not entered an output file name"), 400, false, "ResultFileName"));
                }
                else
                {
                    // GetExtension keeps the leading dot and the comparison ignores case, so
                    // "out.PDF" passes. A name with no extension, such as "report", gives "" and
                    // gets error 500.
                    string extention = Path.GetExtension(activity.ResultFileName);
                    if (string.Compare(extention, ".pdf", true) != 0 &&
                        string.Compare(extention, ".html", true) != 0 &&
                        string.Compare(extention, ".htm", true) != 0 &&
                        string.Compare(extention, ".bmp", true) != 0 &&
                        string.Compare(extention, ".emf", true) != 0 &&
                        string.Compare(extention, ".exif", true) != 0 &&
                        string.Compare(extention, ".gif", true) != 0 &&
                        string.Compare(extention, ".jpeg", true) != 0 &&
                        string.Compare(extention, ".jpg", true) != 0 &&
                        string.Compare(extention, ".png", true) != 0 &&
                        string.Compare(extention, ".tiff", true) != 0 &&
                        string.Compare(extention, ".tif", true) != 0 &&
                        string.Compare(extention, ".wmf", true) != 0 &&
                        string.Compare(extention, ".rtf", true) != 0 &&
                        string.Compare(extention, ".xls", true) != 0 &&
                        string.Compare(extention, ".xlsx", true) != 0 &&
                        string.Compare(extention, ".mht", true) != 0)
                    {
                        errors.Add(new ValidationError(Global.GetString(GetType(), "Unsupported output format. Supported formats: .pdf, .html, .htm, .bmp, .emf, .exif, .gif, .jpeg, .jpg, .png, .tiff, .tif, .wmf, .xls, .xlsx, .rtf, .mht"), 500, false, "ResultFileName"));
                    }

                    // Only the out list of unbound names is used here; the substituted file name
                    // is discarded.
                    BindVariableCheck.SubstituteVars(activity, activity.ResultFileName, out unboundVars);
                    if (unboundVars.Count > 0)
                    {
                        errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(unboundVars), 550, false, "ResultFileName"));
                    }
                }

                // Substitution works on a local copy passed by ref, so activity.Suffix itself is
                // not changed.
                string suffixValue = activity.Suffix;
                string validateError;
                if (!string.IsNullOrEmpty(activity.Suffix) &&
                    !BindVariableCheck.SubstituteVarsAndValidate(activity, ref suffixValue, out validateError))
                    errors.Add(new ValidationError(validateError, 600, false, "Suffix"));

                // The activity keeps the collection, including the base errors, so its errors can
                // be read back later.
                activity.Errors = errors;
            }

            return errors;
        }
    }
}
