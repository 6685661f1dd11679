/*
 * Lets a property grid edit a VariableActivity's variables through a drop-down editor. EditValue
 * copies the activity's VariableDescription items into a VariableEditForm, shows that form modally
 * through the Windows Forms editor service, and returns the form's edited list as the new property
 * value.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class VariableActivityEditor : UITypeEditor
	{
		#region Overrides

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The service is kept in a field but is only used within this call.
			service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (service != null)
			{
				var myactivity = context.Instance as VariableActivity;

				VariableEditForm vef = new VariableEditForm();
				// The form works on a list of objects, so each VariableDescription is copied into
				// one; DescriptionType then tells the form which item type it is editing.
				var vdl = new List<object>();
				foreach (VariableDescription vd in myactivity.Variables)
				{
					vdl.Add(vd);
				}
				vef.DescriptionType = typeof(VariableDescription);
				vef.Descriptions = vdl;

				// ShowDialog blocks until the form closes, so the form's Descriptions are read
				// only after editing is done.
				service.ShowDialog(vef);

				// The edited value becomes a new list of the form's descriptions, not the activity's
				// original collection. With no editor service the value is returned unchanged.
				value = vef.Descriptions.ConvertAll(d => (VariableDescription)d);
			}
			return value;
		}

		#endregion Overrides

		#region Fields

		private IWindowsFormsEditorService service;

		#endregion Fields
	}
}
