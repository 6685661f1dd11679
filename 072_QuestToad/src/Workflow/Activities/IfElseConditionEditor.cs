/*
 * A drop-down property editor for a string condition on a workflow activity. For a null or string
 * value it takes the activity from the context and passes it, the current text and the editor
 * service to BindVarExpressionForm.Execute. If a different non-null result comes back, that result
 * is written into the activity's "Condition" property by reflection and also returned. Any
 * exception's message is shown with ConfirmationForm, and the value is returned as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;

using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class IfElseConditionEditor : UITypeEditor
	{

		private IWindowsFormsEditorService service;
		private Activity act;
		PropertyInfo propInfo;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try
			{
				// Values of any other type skip editing and are returned unchanged.
				if (value == null || value.GetType() == typeof(String))
				{
					act = context.Instance as Activity;
					if (act != null)
					{
						service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
						if (service != null)
						{
							object newValue = null;
							newValue = BindVarExpressionForm.Execute(act, (String)value, service);
							if (newValue != null)
							{
								// When the old value is null, Equals(null) is false, so any
								// non-null result is applied.
								if (!newValue.Equals((String)value))
								{
									value = newValue;
									// The property is looked up by name, so an activity with no
									// "Condition" property only gets the returned value.
									propInfo = act.GetType().GetProperty("Condition");
									if (propInfo != null)
									{
										propInfo.SetValue(act, (String)newValue, null);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ConfirmationForm.Show(e.Message);
			}
			return value;
		}

		private void expressControl_MouseClick(object sender, MouseEventArgs e)
		{
			if (service != null)
			{
				service.CloseDropDown();
				if (propInfo != null)
				{
					propInfo.SetValue(act, (sender as BindVarExpressionControl).Expression, null);
				}
			}
		}

	}
}
