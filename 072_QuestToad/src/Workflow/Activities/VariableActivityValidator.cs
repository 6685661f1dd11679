/*
 * Validates each variable definition in a VariableActivity and adds its errors to those from the
 * base ActivityValidator. For every entry it checks the name, and for SQL-typed variables it
 * checks the connection, the script and any unknown bind variables. It then checks the value: it
 * substitutes variables, reports unknown or obsolete references, and, when the value is a plain
 * literal, evaluates it and parses it against the variable's type. Each error carries a numeric
 * code from 100 to 800 that identifies the check, and the property name it concerns. The
 * collection is stored on activity.Errors and also returned.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class VariableActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			VariableActivity activity = obj as VariableActivity;
			if (activity != null)
			{
				// A 1-based position, used in messages such as "Set Var - 1". It is passed as
				// cnt-1 for the scope check.
				int cnt = 0;
				
				foreach (VariableDescription varDesc in activity.Variables)
				{
					cnt++;
					string setVarString = Global.GetString(GetType(), "Set Var - {0}", cnt);
					
					// The name checks form an else-if chain, so each variable gets at most one
					// name error (100, 120, 150 or 170).
					if (String.IsNullOrEmpty(varDesc.Variable_Name))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable name is not specified", setVarString), 100, false, "Name"));
					}
					else if (!BindVariableCheck.VarNameIsValid(varDesc.Variable_Name))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)", setVarString), 120, false, "Name"));
					}
					else if (BindVariableCheck.IsGlobal(varDesc.Variable_Name))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Global variable \"{1}\" already exists. Please rename you variable", setVarString, varDesc.Variable_Name), 150, false, "Name"));
					}
					else if (BindVariableCheck.VarIsDefinedInCurrentScope(activity, varDesc.Variable_Name, cnt-1))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable \"{1}\" already exists in current scope of visibility. Please rename your variable.", setVarString, varDesc.Variable_Name), 170, false, "Name"));
					}

					if (varDesc.Variable_Type == VarType.Sql)
					{
						// A connection counts as set only when it exists and has a non-empty
						// Description.
						if (varDesc.ConnectDesc == null || String.IsNullOrEmpty(varDesc.ConnectDesc.Description))
						{
							errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Connection for SQL is not set.", setVarString), 200, false, "Connection"));
						}

						if (String.IsNullOrEmpty(varDesc.Sql))
						{
							errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: SQL script is not set.", setVarString), 300, false, "Sql"));
						}

						// The undefined-variable check needs both a script and a connection. Only
						// the first backslash-separated segment of NodePath is passed, so "A\B\C"
						// gives "A".
						if (!String.IsNullOrEmpty(varDesc.Sql) && varDesc.ConnectDesc != null)
						{	
							List<string> paramErrList = BindVariableCheck.CheckForTotalUndefinedVars(activity, varDesc.Sql, varDesc.ConnectDesc.NodePath.Split('\\')[0]);
							if (paramErrList.Count != 0)
							{
								errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", setVarString, BindVariableCheck.BindWarningString(paramErrList)), 400, false, "Sql"));
							}
						}
					}

					// An empty value skips every value check.
					if (!String.IsNullOrEmpty(varDesc.Variable_Value))
					{
						List<string> unknownVariables;

						// Returns the value with known variables replaced and lists in
						// unknownVariables the names it could not resolve. Any unknown name gives
						// error 500 and stops the value checks.
						string exprString = BindVariableCheck.SubstituteVars(activity, varDesc.Variable_Value, out unknownVariables);
						if (unknownVariables.Count != 0)
						{
							errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", setVarString, BindVariableCheck.ExprBindWarningString(unknownVariables)), 500, false, "Value"));
						}
						else if (BindVariableCheck.VariableNameList(exprString).Count == 0)
						{
							try
							{
								List<string> obsoleteVariables = BindVariableCheck.CheckForObsoleteVarRefs(activity, exprString);
								if (obsoleteVariables.Count > 0)
								{
									errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", setVarString, BindVariableCheck.ObsoleteBindWarningString(obsoleteVariables)), 600 , false, "Value"));
								}
								else if (exprString.Equals(varDesc.Variable_Value))
								{
									// On this step we have the final string which does not contain variables
									// Now we need to evaluate it to test its consistency with
									// the variable type
									string valueToCheck = BindVariableCheck.EvaluateExpression(BindVariableCheck.GetExprValueFromObject(exprString));
									// String and other types fall to default and get no parse
									// check. For Number, "12.5" passes and "abc" throws a
									// FormatException that the handler below turns into error 700.
									switch (varDesc.Variable_Type)
									{
										case VarType.Number:
											decimal dTmp;
											if (!decimal.TryParse(valueToCheck, out dTmp))
											{
												throw new System.FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to numeric", valueToCheck));
											}
											break;
										case VarType.Boolean:
											bool bTmp;
											if (!Boolean.TryParse(valueToCheck, out bTmp))
											{
												throw new System.FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to boolean", valueToCheck));
											}
											break;
										case VarType.DateTime:
											DateTime dtTmp;
											if (!DateTime.TryParse(valueToCheck, out dtTmp))
											{
												throw new System.FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to datetime", valueToCheck));
											}
											break;
										
										default:
											break;
									}
								}
							}
							catch (Exception e)
							{
								// These four exception kinds give error 700. Any other exception
								// gives error 800 with its raw message.
								if (e is ArgumentException || e is EvaluationException || e is System.FormatException || e is System.InvalidCastException)
								{
									string type = String.Empty;
									string tmp = String.Empty;
									// Only an EvaluationException names the target type. For a
									// type not listed, such as Sql, type stays empty in the
									// message.
									if (e is EvaluationException)
									{
										switch (varDesc.Variable_Type)
										{
											case VarType.String:
												type = "string";
												break;
											case VarType.Number:
												type = "numeric";
												break;
											case VarType.Boolean:
												type = "boolean";
												break;
											case VarType.DateTime:
												type = "datetime";
												break;
											default:
												break;
										}
										tmp = Global.GetString(GetType(), "\"{0}\" cannot be converted to {1} ({2})", exprString, type, e.Message);
									}
									else
									{
										tmp = e.Message;
									}
									errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", setVarString, tmp), 700, false, "Value"));
								}
								else
								{
									errors.Add(new ValidationError(Global.GetString(GetType(), "{0}: {1}", setVarString, e.Message), 800, false, "Value"));
								}
							}
						}
					}
					
				}
				// The stored collection is the same one returned, including the base validator's
				// errors.
				activity.Errors = errors;
			}
		
			return errors;
		}
	}
}
