/*
 * Checks an ArchiveActivity at design time and adds a ValidationError for each problem to the
 * collection from the base validator. Each path-like property has its bind variables substituted
 * first. Unmatched variables are reported, and path characters are checked only when every
 * variable is bound. The codes 100 to 1000 tell which check failed, and the collection is also
 * stored on the activity's Errors.
 */
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities {
	public sealed class ArchiveActivityValidator : ActivityValidator {
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj) {
			ValidationErrorCollection result = base.Validate(manager, obj);

			ArchiveActivity activity = obj as ArchiveActivity;

			// Only an ArchiveActivity with a parent is checked; any other object, or one without a
			// parent, gets just the base result and keeps its Errors as before.
			if ((activity != null) && (activity.Parent != null)) {
				// ArchiveName must be specified and contain valid characters
				if (string.IsNullOrEmpty(activity.ArchiveName)) {
					result.Add(new ValidationError(Global.GetString(GetType(), "Archive name is not specified"), 100, false, "ArchiveName"));
				} else {
					string tmpBoundString;
					System.Collections.Generic.List<string> unmatchedBindVariables;
					// SubstituteVars returns the text with known bind variables replaced and lists
					// the names it could not match.
					tmpBoundString = BindVariableCheck.SubstituteVars(activity, activity.ArchiveName, out unmatchedBindVariables);

					if (unmatchedBindVariables.Count != 0) {
						result.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(unmatchedBindVariables), 200, false, "ArchiveName"));						
					} else {
						string errorMsg;
						// A false return here adds error 300 with the message the helper puts in
						// errorMsg.
						if (!BindVariableCheck.ContainsInvalidPathChars(activity.GetType().GetProperty("ArchiveName"), tmpBoundString, out errorMsg)) {
							result.Add(new ValidationError(errorMsg, 300, false, "ArchiveName"));							
						}
					}
				}

				// Suffix, if specified, may not contain invalid characters
				string suffix = activity.Suffix;
				string errMsg;
				// Suffix is checked only when set; the helper works on the local copy, so anything
				// it writes back through ref leaves activity.Suffix unchanged.
				if (!string.IsNullOrEmpty(activity.Suffix) && !BindVariableCheck.SubstituteVarsAndValidate(activity, ref suffix, out errMsg)) {
					result.Add(new ValidationError(errMsg, 400, false, "Suffix"));					
				}

				// ArchiveThisDirectory may not be empty if Files collection is empty
				if (string.IsNullOrEmpty(activity.ArchiveThisDirectory) && activity.Files.Count == 0) {
					// Error 500 arises only when both the directory and the Files list are empty;
					// a set directory takes precedence, and the Files entries are then not checked
					// at all.
					result.Add(new ValidationError(Global.GetString(GetType(), "Either directory to archive or list of files/reports to archive should be specified"), 500, false, "ArchiveThisDirectory"));										
				} else if (!string.IsNullOrEmpty(activity.ArchiveThisDirectory)) {
					// ArchiveThisDirectory supersedes all and must not contain invalid characters
					System.Collections.Generic.List<string> unmatchedBindVariables;
					string tmpBoundString = BindVariableCheck.SubstituteVars(activity, activity.ArchiveThisDirectory, out unmatchedBindVariables);
					if (unmatchedBindVariables.Count != 0) {
						result.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(unmatchedBindVariables), 600, false, "ArchiveThisDirectory"));
					} else {
						string errorMsg;
						if (!BindVariableCheck.ContainsInvalidPathChars(activity.GetType().GetProperty("ArchiveThisDirectory"), tmpBoundString, out errorMsg)) {
							result.Add(new ValidationError(errorMsg, 700, false, "ArchiveThisDirectory"));							
						}
					}
				} else {
					// Ensure that all file paths are valid and all reports to archive can be found
					foreach (FileDescription archiveFile in activity.Files) {
						string tmpBoundString;
						// An entry with an empty Description is treated as a file path that may
						// hold bind variables; one with a Description is a report, and a null from
						// FindReport gives error 1000.
						if (string.IsNullOrEmpty(archiveFile.Description)) {							
							// Not a report -- it's a file that might contain bind variables
							System.Collections.Generic.List<string> unmatchedBindVariables;
							tmpBoundString = BindVariableCheck.SubstituteVars(activity, archiveFile.FileName, out unmatchedBindVariables);
							// Verify the file path doesn't contain invalid chars
							if (unmatchedBindVariables.Count != 0) {
								result.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(unmatchedBindVariables), 800, false, "Files"));
							} else {
								string errorMsg;
								if (!BindVariableCheck.ContainsInvalidPathChars(archiveFile.GetType().GetProperty("FileName"), tmpBoundString, out errorMsg)) {
									result.Add(new ValidationError(errorMsg, 900, false, "Files"));									
								}
							}
						} else {
							string tmpFile = ToadFile.FindReport(activity, archiveFile);
							if (tmpFile == null) {
								result.Add(new ValidationError(Global.GetString(GetType(), "Specified report cannot be found"), 1000, false, "Files"));
							}
						}
					}
				}
				// The whole collection replaces the activity's Errors even when empty, so earlier
				// errors do not linger after a clean check.
				activity.Errors = result;
			}

			return result;
		}
	}
}
