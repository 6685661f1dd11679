/*
 * Checks each variable assignment of a VariableValueActivity after the base validation and adds
 * errors whose numbers identify the step that failed. For each entry it checks, in order, that a
 * name is given (100) and that the variable is visible at the entry's position (200). For a
 * non-empty value it then checks that substitution finds no undeclared variables (500), that no
 * obsolete references remain (600), and that the evaluated value parses as the variable's type
 * (700 or 800 from caught exceptions). The finished collection is also stored on the activity.
 */
using System;
using ASE = ActiproSoftware.SyntaxEditor;
using Quest.Toad.Automation;
using System.Workflow.ComponentModel.Serialization;
using System.Xml.Serialization;
using System.Workflow.ComponentModel.Compiler;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using System.ComponentModel.Design;
using Quest.Toad.Util;
using Quest.Toad.Properties;
using System.Data;


namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// This type of validator can be used when custom validation 
	/// is required other then that provided via format attribute
	/// </summary>
	public sealed class VariableValueActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			// Errors from the base validator come first and stay in the collection that is
			// returned and stored below.
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);
			
			VariableValueActivity activity = obj as VariableValueActivity ;
			if (activity != null)
			{
				// The counter advances once per entry, so entries are labelled 1, 2, 3 and
				// i - 1 is the entry's zero-based position.
				int i = 0;
				foreach (SetVariableDescription setVariableDescription in activity.SetVariableDescriptions)
				{
					i++;
					// Builds the entry label: for example, the second entry naming Total becomes
					// Set Var - 2 (Total). An unnamed entry gets no suffix.
					string errMessage = Global.GetString(GetType(), "Set Var - {0}{1}", i, !string.IsNullOrEmpty(setVariableDescription.Variable_Name) ? ' ' + "(" + setVariableDescription.Variable_Name + ")" : string.Empty);
					if (string.IsNullOrEmpty(setVariableDescription.Variable_Name))
					{
						// The trailing arguments make this error number 100, mark it as an error
						// rather than a warning, and tie it to the Name property.
						validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: Variable name is not specified", errMessage), 100, false, "Name") );
					}
					else if (!BindVariableCheck.AutomationVarIsVisible(activity, new VarType[] {}, setVariableDescription.Variable_Name, i - 1))
					{
						validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: Variable \"{1}\" doesn't exists in current scope of visibility. Did you rename it?", errMessage, setVariableDescription.Variable_Name), 200, false, "Name") );					}
					else if (!string.IsNullOrEmpty(setVariableDescription.Variable_Value))
					{
						List<string> undeclaredVariables;
						// Substitution returns the rewritten value and, through the out list, any
						// variable names it could not resolve.
						string exprValue =  BindVariableCheck.SubstituteVars(activity, setVariableDescription.Variable_Value, out undeclaredVariables );
						if (undeclaredVariables.Count > 0)
						{
							validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: {1}", errMessage, BindVariableCheck.ExprBindWarningString(undeclaredVariables)), 500, false, "Value") );
						}
						else 
						{
							// The deeper checks run only when no variable names remain in the
							// substituted text; otherwise the entry passes without them.
							if (BindVariableCheck.VariableNameList(exprValue).Count == 0)
							{
								try
								{
									List<string> obsoleteVariables = BindVariableCheck.CheckForObsoleteVarRefs(activity, exprValue);
									if (obsoleteVariables.Count > 0)
									{
										validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: {1}", errMessage, BindVariableCheck.ObsoleteBindWarningString(obsoleteVariables)), 600, false, "Value") );
									}
									else 
									{
										// Evaluation and type parsing happen only when
										// substitution left the value text unchanged.
										if (exprValue.Equals(setVariableDescription.Variable_Value))
										{

											string varValue = BindVariableCheck.EvaluateExpression(BindVariableCheck.GetExprValueFromObject(exprValue)); 
											// Types without a case, such as String, accept any
											// evaluated value. A failed parse throws
											// FormatException, which is caught below as error 700.
											switch (BindVariableCheck.GetVarType(activity, setVariableDescription.Variable_Name))
											{
												case VarType.Number: 
													{
														decimal result;
														if (!decimal.TryParse(varValue, out result))
														{
															throw new FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to numeric", varValue));
														}
													}
													break;
												case VarType.Boolean: 
													{
														bool result;
														if (!bool.TryParse(varValue, out result))
														{
															throw new FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to boolean", varValue));
														}
													}
													break;
												case VarType.DateTime: 
													{
														DateTime result;
														if (!DateTime.TryParse(varValue, out result))
														{
															throw new FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to datetime", varValue));
														}
													}
													break;
											}
										}
									}
								}
									#region catch cases
								catch (Exception ex)
								{
									// These four exception types become error 700. An
									// EvaluationException's message names the variable's type,
									// which is left empty for a type the switch does not list; the
									// other three use their own message.
									if (ex is ArgumentException || ex is EvaluationException || ex is FormatException || ex is InvalidCastException)
									{
										string typeName = string.Empty;
										string message = string.Empty;
										if (ex is EvaluationException )
										{
											VarType vt = BindVariableCheck.GetVarType(activity, setVariableDescription.Variable_Name);
											switch (vt)
											{
												case VarType.String:
													typeName = "string";
													break;
												case VarType.Number:
													typeName = "numeric";
													break;
												case VarType.Boolean:
													typeName = "boolean";
													break;
												case VarType.DateTime:
													typeName = "datetime";
													break;
											}
											message = Global.GetString(GetType(), "\"{0}\" cannot be converted to {1} ({2})", exprValue, typeName, ex.Message);
										}
										else		
										{
											message = ex.Message;
										}
										validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: {1}", errMessage, message), 700, false, "Value") );
									
									}
									else				
									{
										// Any other exception becomes error 800 with its raw
										// message, so the loop moves on to the next entry instead
										// of ending validation.
										validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "{0}: {1}", errMessage, ex.Message), 800, false, "Value") );
									}
								}
									#endregion 
							}
						}
					}
				}
				// This is reached only for a VariableValueActivity, and the same collection
				// instance is both stored here and returned.
				activity.Errors = validationErrors;
			}
			return validationErrors;
		}
	}
}
