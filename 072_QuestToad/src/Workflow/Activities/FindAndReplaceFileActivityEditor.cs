/*
 * Opens FindAndReplaceFileEditForm on the current FindAndReplaceDescriptionList and returns the
 * form's Descriptions after OK, which may be a different list object from the one passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Edits a find-and-replace step's operations in the operations dialog; the list is replaced
    /// only when the dialog ends with OK.
    /// </summary>
    public sealed class FindAndReplaceFileActivityEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            FindAndReplaceDescriptionList descriptions = value as FindAndReplaceDescriptionList;
            // A value that is not a FindAndReplaceDescriptionList, or a missing dialog service,
            // opens nothing and returns the value as given.
            if (service != null && descriptions != null)
            {
                using (FindAndReplaceFileEditForm form = new FindAndReplaceFileEditForm())
                {
                    form.Descriptions = descriptions;
                    if (service.ShowDialog(form) == DialogResult.OK)
                    {
                        value = form.Descriptions;
                    }
                }
            }
            return value;
        }
    }
}
