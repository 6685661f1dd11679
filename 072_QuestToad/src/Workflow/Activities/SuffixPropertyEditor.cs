/*
 * Provides a drop-down editor for suffix properties. It lists a build-expression entry followed by
 * the saved suffixes from AutomationSettings. It then returns the picked text, an expression from
 * BindVarExpressionForm, or the unchanged value. A click in the list closes the drop-down through
 * the stored editor service.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Windows.Forms.Design;

using DevExpress.XtraEditors;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities {
	/// <summary>
	/// Property editor to add custom or default suffixes to all activity types
	/// </summary>
	public sealed class SuffixPropertyEditor : UITypeEditor {
		IWindowsFormsEditorService service;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {			
			if(value == null || value.GetType() == typeof(string)) { 
				service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if(service != null) {
					Activity parent = context.Instance as Activity;
					if (parent == null) {
						// When the edited object is a FindAndReplaceDescription, the owning
						// activity of its parent list supplies the bind-variable context.
						parent = (context.Instance as FindAndReplaceDescription).Parent.OwningActivity;
					}
					ImageListBoxControl formatControl = new ImageListBoxControl();
					formatControl.ImageList = Global.ImageList;
					formatControl.MouseClick += new MouseEventHandler(formatControl_MouseClick);
					formatControl.Items.Add("Build new suffix expression...", 751);
					string[] tmpSuffixes = AutomationSettings.Instance.ArrayOfSuffixes;
					// Entry 0 is left out; when the settings fill in defaults, it is an empty
					// string. Entries 1 and 2 get image 244, later ones none.
					formatControl.Items.Add(tmpSuffixes[1], 244);
					formatControl.Items.Add(tmpSuffixes[2], 244);
					for (int i = 3; i < tmpSuffixes.Length; i++) {
						formatControl.Items.Add(tmpSuffixes[i]);
					}
					formatControl.SelectedIndex = -1;
					service.DropDownControl(formatControl);
					if (formatControl.Text.Equals("Build new suffix expression...")) {
						formatControl.SelectedIndex = -1;
						value = BindVarExpressionForm.Execute(parent, (string)value, service);
					} else if (formatControl.SelectedIndex == -1) {
						formatControl.SelectedIndex = formatControl.Items.IndexOf(formatControl.Text);
					} else {
						value = formatControl.Text;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Any click in the list ends the drop-down, so EditValue then reads the clicked text.
		/// </summary>
		private void formatControl_MouseClick(object sender, MouseEventArgs e) {
			if (service != null) {
				service.CloseDropDown();
			}
		}
	}
}
