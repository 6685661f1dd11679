/*
 * Edits the list of set-variable entries held by the current VariableValueActivity: the list box
 * shows one row per entry, and selecting a row fills the name combo, type label and value box from
 * that entry. Edits in those editors write back into the entry at the selected index and push the
 * whole list to the activity through UpdateActivity. The loading flag and the temporary detaching
 * of handlers stop the display code from writing values back while it is only showing them.
 * Validation errors are routed to the editors by matching the selected row's label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	public partial class VariableValueEntryControl : BaseEntryControl
	{
		public VariableValueEntryControl()
		{
			InitializeComponent();
			
			lbxVariables.Focus();
		}

		/// <summary>
		/// Indices match lbxVariables rows one to one, and every handler indexes this list by
		/// lbxVariables.SelectedIndex.
		/// </summary>
		private List<SetVariableDescription> setVariableDescriptions = new List<SetVariableDescription>();

		/// <summary>
		/// True only inside LoadActivityValues, so the selection change it causes does not call
		/// UpdateActivity.
		/// </summary>
		private bool loading;

		public override void LoadActivityValues()
		{
			loading = true;

			setVariableDescriptions = ((VariableValueActivity) CurrentActivity).SetVariableDescriptions;

			// Keeps the previous selection across a reload; when the list was empty it stays -1
			// and the first row is selected instead.
			int selectedIndex = -1;
			if (lbxVariables.Items.Count > 0)
			{
				selectedIndex = lbxVariables.SelectedIndex;
				lbxVariables.Items.Clear();
			}

			int i = 1;
			foreach (SetVariableDescription setVariableDescription in setVariableDescriptions)
			{
				// The second entry named x is shown as "Set Var - 2 (x)", or as "Set Var - 2" when
				// it has no name; UpdateValidationErrors matches this label.
				lbxVariables.Items.Add(string.Format("Set Var - {0}{1}",
					i++,
					!string.IsNullOrEmpty(setVariableDescription.Variable_Name) ? " (" + setVariableDescription.Variable_Name + ")" : string.Empty));
			}

			if (lbxVariables.Items.Count > 0)
			{
				lbxVariables.SelectedIndex = (selectedIndex != -1 ? selectedIndex : 0);
			}

			loading = false;
		}

		private void lbxVariables_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lbxVariables.SelectedIndex > -1)
			{
				// Detached so that showing the stored name does not run the handler that writes
				// the name back and updates the activity.
				cmbeName.SelectedIndexChanged -= cmbeName_SelectedIndexChanged;
				cmbeName.Text = setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Name.Trim();
				cmbeName.SelectedIndexChanged += cmbeName_SelectedIndexChanged;

				tlblVarType.Text = BindVariableCheck.GetVarType(CurrentActivity, setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Name).ToString();

				beValue.EditValueChanged -= beValue_EditValueChanged;
				beValue.Text = setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Value;
				beValue.EditValueChanged += beValue_EditValueChanged;

				if (!loading)
				{
					UpdateActivity();
				}
			}
		}

		private void sbtnAddVariable_Click(object sender, EventArgs e)
		{
			setVariableDescriptions.Add(new SetVariableDescription());
			// The count after adding equals the new row's 1-based number, and a new entry has no
			// name, so there is no suffix.
			int index = lbxVariables.Items.Add(string.Format("Set Var - {0}", setVariableDescriptions.Count));
			lbxVariables.SelectedIndex = index;
			UpdateActivity(GetPropertyDescriptor("SetVariableDescriptions"), setVariableDescriptions); 
		}

		private void sbtnDeleteVariable_Click(object sender, EventArgs e)
		{
			// At least one entry must remain; deleting the only row shows an error dialog instead.
			if (lbxVariables.Items.Count != 1)
			{
				// The entry is captured before its row is removed and then removed from the list
				// by reference, not by index.
				SetVariableDescription setVariableDescription = setVariableDescriptions[lbxVariables.SelectedIndex];
				lbxVariables.Items.Remove(lbxVariables.Items[lbxVariables.SelectedIndex]);
				lbxVariables.SelectedIndex = 0;
				setVariableDescriptions.Remove(setVariableDescription);
				UpdateActivity(GetPropertyDescriptor("SetVariableDescriptions"), setVariableDescriptions); 
			}
			else
			{
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Delete Variable",
					Global.GetString(GetType(), "The last variable can not be deleted."), null, null);
			}
		}

		private void cmbeName_Enter(object sender, EventArgs e)
		{
			// Rebuilt on every entry; the leading empty item lets the name be cleared, global
			// variables are left out, and the list is sorted.
			cmbeName.Properties.Items.Clear();
			cmbeName.Properties.Items.Add(string.Empty);
			foreach (VariableDescription variable in BindVariableCheck.GetVisibleAutomationVars(CurrentActivity, new VarType[] { VarType.Boolean, VarType.DateTime, VarType.Number, default(VarType) }, lbxVariables.SelectedIndex))
			{
				if (!BindVariableCheck.IsGlobal(variable.Variable_Name))
				{
					cmbeName.Properties.Items.Add(variable.Variable_Name);
				}
			}
			cmbeName.Properties.Sorted = true;
		}

		private void cmbeName_SelectedIndexChanged(object sender, EventArgs e)
		{
			setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Name = cmbeName.Text.Trim();
			UpdateActivity(GetPropertyDescriptor("SetVariableDescriptions"), setVariableDescriptions);
		}

		private void beValue_EditValueChanged(object sender, EventArgs e)
		{
			// The designer sets buffered firing with a 1000 ms delay, so this runs after typing
			// pauses rather than on every key.
			setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Value = beValue.Text.Trim();
			UpdateActivity(GetPropertyDescriptor("SetVariableDescriptions"), setVariableDescriptions);
		}

		private void beValue_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			string oldExpression = BindVariableCheck.GetExprValueFromObject(setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Value);
			string newExpression = BindVarExpressionForm.Execute(CurrentActivity, oldExpression);
			// Only a changed expression is stored, with quotes stripped, in both the entry and the
			// box.
			if (!newExpression.Equals(oldExpression))
			{
				setVariableDescriptions[lbxVariables.SelectedIndex].Variable_Value = beValue.Text = BindVariableCheck.StripeOffQuotes(newExpression);
			}
		}

		public override void UpdateValidationErrors(ValidationErrorCollection errors)
		{
			List<string> errorList = new List<string>();
			List<string> valueErrorList = new List<string>();

			foreach (ValidationError validationError in errors)
			{
				// Only errors mentioning the selected row's label are kept; selected index 0 gives
				// "Set Var - 1".
				if (validationError.ErrorText.Contains(Global.GetString(GetType(), "Set Var - {0}", lbxVariables.SelectedIndex + 1)))
				{
					// Keeps the text after the first ": "; when there is none, IndexOf returns -1
					// and the whole text is kept.
					string errorText = validationError.ErrorText.Substring(validationError.ErrorText.IndexOf(": ") + 1).Trim();
					// Numbers 100 and 200 go to the name combo, 500 to 800 go to the value box,
					// and any other number is ignored.
					switch (validationError.ErrorNumber)
					{
						case 100:
						case 200:
							errorList.Add(errorText);
							break;
						case 500:
						case 600:
						case 700:
						case 800:
							valueErrorList.Add(errorText);
							break;
					}
				}
			}

			SetControlErrors(errorList, cmbeName);
			SetControlErrors(valueErrorList, beValue);
		}
	}
}
