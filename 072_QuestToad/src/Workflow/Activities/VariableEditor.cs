/*
 * A drop-down property editor that lists the variable names visible to an activity and returns the
 * one the user picks. The activity is the context instance or, in the Find/Replace designer, the
 * FindAndReplaceDescription's Parent.OwningActivity. Names come from
 * BindVariableCheck.GetVisibleAutomationVars and follow a blank first entry. A mouse click on the
 * list closes the drop-down through the stored editor service. Any exception is swallowed, and the
 * original value is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;

using DevExpress.XtraEditors;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class VariableEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so the click handler can close the drop-down. It is replaced on every
		/// EditValue call.
		/// </summary>
		private IWindowsFormsEditorService service;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try
			{
				if (value == null || value.GetType() == typeof(String))
				{
					Activity currActivity = context.Instance as Activity;
					// If the instance is neither an Activity nor a FindAndReplaceDescription, desc
					// is null. The resulting exception is swallowed below, and the value is
					// returned unchanged.
					if (currActivity == null)			// Find/Replace Designer
					{
						var desc = context.Instance as FindAndReplaceDescription;
						currActivity = desc.Parent.OwningActivity;
					}

					service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					ImageListBoxControl fileListControl = new ImageListBoxControl();
					fileListControl.ImageList = Global.ImageList;
					fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
					// The first, blank entry lets the user clear the value. The current value is
					// preselected, so closing the drop-down without a pick keeps it.
					fileListControl.Items.Add(String.Empty);

					Activity activity = currActivity;
					foreach (VariableDescription varDesc in BindVariableCheck.GetVisibleAutomationVars(activity, new[] { VarType.Sql }, -1))
					{
						// Entries with an empty name are left out of the list.
						if (!string.IsNullOrEmpty(varDesc.Variable_Name))
						{
							fileListControl.Items.Add(varDesc.Variable_Name);
						}
					}

					// A null value is compared as an empty string, so it selects the blank entry.
					// If a name appears twice, the later match wins because the loop does not
					// stop.
					for (int i = 0; i < fileListControl.Items.Count; i++)
						if ((fileListControl.Items[i] as DevExpress.XtraEditors.Controls.ListBoxItem).Value as string == (value as string ?? String.Empty)) fileListControl.SelectedIndex = i;
					// Blocks until the drop-down closes, either from the click handler or when the
					// user dismisses it.
					service.DropDownControl(fileListControl);
					// The selected item's text becomes the result. Choosing the blank entry
					// returns an empty string.
					if (fileListControl.SelectedIndex >= 0) value = (fileListControl.Items[fileListControl.SelectedIndex]as DevExpress.XtraEditors.Controls.ListBoxItem).Value as string;
				}
			}
			catch
			{
			}
			return value;
		}

		private void fileListControl_MouseClick(object sender, MouseEventArgs e)
		{
			if (service != null)
			{
				service.CloseDropDown();
			}
		}
	}
}
