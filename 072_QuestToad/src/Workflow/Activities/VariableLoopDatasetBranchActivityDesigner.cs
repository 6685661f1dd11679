using System;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Designer for the body of a dataset loop; it can only sit inside a VariableLoopDatasetActivity.
	/// </summary>
	internal sealed class VariableLoopDatasetBranchActivityDesigner : SequentialActivityDesigner
	{
		public override bool CanBeParentedTo(CompositeActivityDesigner parentActivityDesigner)
		{
			if (parentActivityDesigner == null)
				throw new ArgumentNullException("parentActivityDesigner");

			if (!(parentActivityDesigner.Activity is VariableLoopDatasetActivity))
				return false;

			return base.CanBeParentedTo(parentActivityDesigner);
		}
	}
}
