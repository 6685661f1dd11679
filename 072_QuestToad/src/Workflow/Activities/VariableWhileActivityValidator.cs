/*
 * Checks that a VariableWhileActivity has enabled children and that they are all while branches.
 * It also refuses changes to an activity whose status is anything other than Initialized or
 * Closed.
 */
using System;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// This type of validator can be used when custom validation 
	/// is required other then that provided via format attribute
	/// </summary>
	internal sealed class VariableWhileActivityValidator : CompositeActivityValidator
	{
		/// Validate the entered data
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection validationErrors = base.Validate(manager, obj);

			VariableWhileActivity whileActivity = obj as VariableWhileActivity ;
			// Any other object, null included, throws instead of returning errors.
			if( whileActivity == null )
			{
				throw new ArgumentException("obj");
			}
			
			if( whileActivity.EnabledActivities.Count < 1 )
			{
				validationErrors.Add( new  ValidationError( Global.GetString(GetType(), "A While Activity must have at least one child of type While Branch."), 1292));
			}
			else
			{
				// Only enabled children are checked. The first child that is not a while branch
				// adds error 1293 once and returns immediately, so later children are not
				// examined.
				foreach( Activity activity in whileActivity.EnabledActivities )
				{
					if( ! ( activity is VariableWhileBranchActivity ) )
					{
						validationErrors.Add( new ValidationError( Global.GetString(GetType(), "All children must be of type While Branch."), 1293));
						return validationErrors;
					}
				}
			}
			return validationErrors;
		}

		public override ValidationError ValidateActivityChange(Activity activity, ActivityChangeAction action)
		{
			if (activity == null)
			{
				throw new ArgumentNullException("activity");
			}

			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// Changes are allowed only in the Initialized and Closed states, and any other status
			// yields error 260. A null return means the change is allowed.
			if ( activity.ExecutionStatus != ActivityExecutionStatus.Initialized &&
				activity.ExecutionStatus != ActivityExecutionStatus.Closed )
			{
				return new ValidationError(Global.GetString(GetType(), "VariableWhileActivity '{0}' status is currently '{1}'. Dynamic modifications are allowed only when the activity status is 'Enabled' or 'Suspended'.",
					activity.QualifiedName, activity.ExecutionStatus.ToString()), 260);
			}

			return null;
		}
	}
}
