/*
 * Gives a property a drop-down editor. When the value is null or a string, the editor opens
 * BindVarExpressionForm through the Windows Forms editor service, and any changed result becomes
 * both the returned value and the edited VariableDescription's object value. Exceptions are shown
 * in a ConfirmationForm, and the incoming value is returned.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class BindVariableEditor : UITypeEditor
    {
        // The IWindowsFormsEditorService implementation.
        // This service allows you to launch modal dialogs.
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            try
            {
                // Only null or string values are edited; a value of any other type is returned as
                // it came in.
                if (value == null || value.GetType() == typeof(System.String))
                {
                    VariableDescription inputVar = context.Instance as VariableDescription;

                    service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (service != null)
                    {
                        object newValue = BindVarExpressionForm.Execute(null, (string)value, service);
                        // The VariableDescription is written only when the form returns something
                        // different from the incoming value.
                        if (!newValue.Equals(value))
                        {
                            inputVar.Variable_ObjectValue = value = newValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ConfirmationForm.Show(ex.Message);
            }
            return value;
        }

        private void expressControl_MouseClick(object sender, MouseEventArgs e)
        {
            // close the dropdown
            if (service != null)
                service.CloseDropDown();
        }
    }
}
