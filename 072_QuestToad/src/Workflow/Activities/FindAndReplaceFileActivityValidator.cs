/*
 * Validates a FindAndReplaceFileActivity by checking each of its find-and-replace descriptions in
 * order and collecting one error per failed rule, labelled with the description's name and a
 * numeric code. For each description it requires a unique name, a source file, a search string, at
 * most one replacement source, and a destination that depends on whether the source name has
 * wildcards, and it checks variable binds in each of these values. The activity's Suffix is also
 * checked, once per description. These checks run only when the activity has a parent, and their
 * result is stored on the activity and returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Util;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class FindAndReplaceFileActivityValidator: ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);
			FindAndReplaceFileActivity activity = obj as FindAndReplaceFileActivity;

			// An activity without a parent gets only the base errors, and its Errors property is
			// left as it was.
			if (activity.Parent != null)
			{
				// Descriptions
				foreach (FindAndReplaceDescription desc in activity.Descriptions)
				{
					// Duplicate description
					int ndesc = 0;
					// The inner scan compares case-insensitively and counts desc itself, so a
					// count above one means another description shares its name; for example
					// 'Step1' and 'STEP1' match.
					foreach (FindAndReplaceDescription first in activity.Descriptions)
					{
						if (first.Description.ToLower().Equals(desc.Description.ToLower()))
						{
							ndesc += 1;
							if (ndesc > 1)
							{
								validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Duplicate description.", desc.Description), 100, false, "Description"));
								break;
							}
						}
					}
					// On the first duplicate the outer loop is left too, so this and all later
					// descriptions get no further checks.
					if (ndesc > 1)
						break;

					string bindError;
					List<string> badBinds;

					// Source file
					if (string.IsNullOrEmpty(desc.SourceFileName))
						validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Source file is not specified.", desc.Description), 200, false, "SourceFileName"));
					else
					{
						// Check variable binds
						BindVariableCheck.SubstituteVars(activity, desc.SourceFileName, out badBinds);
						if (badBinds.Count > 0)
							validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", desc.Description, BindVariableCheck.ExprBindWarningString(badBinds)), 300, false, "SourceFileName"));
					}

					// Find
					if (string.IsNullOrEmpty(desc.Find))
						validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Search string is not specified.", desc.Description), 400, false, "Find"));
					else
					{
						// Check variable binds
						BindVariableCheck.SubstituteVars(activity, desc.Find, out badBinds);
						if (badBinds.Count > 0)
							validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", desc.Description, BindVariableCheck.ExprBindWarningString(badBinds)), 500, false, "Find"));
					}

					// Replace is optional, so only a non-empty value is checked for bad binds.
					if (!string.IsNullOrEmpty(desc.Replace))
					{
						// Check variable binds
						BindVariableCheck.SubstituteVars(activity, desc.Replace, out badBinds);
						if (badBinds.Count > 0)
							validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", desc.Description, BindVariableCheck.ExprBindWarningString(badBinds)), 600, false, "Replace"));
					}

					// Replacement error
					int[] replace = new []{ string.IsNullOrEmpty(desc.Replace) ? 0 : 1, string.IsNullOrEmpty(desc.ReplaceFile) ? 0 : 1, string.IsNullOrEmpty(desc.ReplaceVar) ? 0 : 1 };
					// Counts how many of Replace, ReplaceFile and ReplaceVar are set; for example
					// Replace 'x' and ReplaceFile 'new.txt' with no ReplaceVar gives [1,1,0], n =
					// 2, and error 700. Setting none is allowed.
					int n = 0;
					foreach (int b in replace)
					{
						n += b;
					}
					// Error if more than one replacement specified
					if (n > 1)
						validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Only single replacement object can be specified.", desc.Description), 700, false, "Replace"));
					
                    // A '?' or '*' in the source name means several files may match, so a
                    // destination folder is required instead of a single result file; both cases
                    // report against ResultFileName.
                    bool ignoreErrors = !string.IsNullOrEmpty(desc.SourceFileName) && (desc.SourceFileName.Contains("?") || desc.SourceFileName.Contains("*"));

					if (ignoreErrors)
					{
						if (string.IsNullOrEmpty(desc.DestinationFolder))
							validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Destination folder is not specified.", desc.Description), 800, false, "ResultFileName"));
						else
						{
							// Check variable binds
							BindVariableCheck.SubstituteVars(activity, desc.DestinationFolder, out badBinds);
							if (badBinds.Count > 0)
								validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(badBinds), 850, false, "ResultFileName"));
						}

					}
					else if (string.IsNullOrEmpty(desc.DestinationFileName))
						validationErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Result file is not specified.", desc.Description), 900, false, "ResultFileName"));
					else
					{
						// Check variable binds
						BindVariableCheck.SubstituteVars(activity, desc.DestinationFileName, out badBinds);
						if (badBinds.Count > 0)
							validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(badBinds), 950, false, "ResultFileName"));
					}

					// Check variable binds
					string strSuffix = activity.Suffix;
					// This check does not depend on desc, so a bad Suffix is reported once per
					// description, each prefixed with that description's name; the ref copy leaves
					// activity.Suffix unchanged.
					if (!string.IsNullOrEmpty(activity.Suffix) && !BindVariableCheck.SubstituteVarsAndValidate(activity, ref strSuffix, out bindError))
					{
						validationErrors.Add(new ValidationError(string.Format("{0}: {1}", desc.Description, bindError), 1000, false, "Suffix"));
					}
				}

				activity.Errors = validationErrors;
			}

			return validationErrors;
		}
	}
}
