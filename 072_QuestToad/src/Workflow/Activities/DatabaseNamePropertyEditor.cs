/*
 * Drop-down editor for a DatabaseName. In the licensed edition it lists the Local Storage
 * databases in a list box and returns the one clicked; otherwise it shows a licence message.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using Quest.Toad.Map;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Drop-down of the Local Storage databases, for the DatabaseName of the steps that read or
    /// write Local Storage (the snapshot editor beside it then lists that database's snapshots).
    /// </summary>
    public sealed class DatabaseNamePropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (!MapValidation.IsAnalystProEdition)
            {
                // Outside the licensed edition, the property is set to null rather than left as it
                // was.
                value = null;
                MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
            }
            else
            {
                service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (service != null)
                {
                    var lbc = new ListBoxControl();
                    // Any click closes the drop-down, so a single click both picks and confirms.
                    lbc.MouseClick += delegate { service.CloseDropDown(); };
                    lbc.Items.AddRange(LocalStorage.LocalStorage.DatabaseList(false).ToArray());
                    service.DropDownControl(lbc);
                    // Closing without a selection (index -1) keeps the previous value.
                    if (lbc.SelectedIndex > -1)
                    {
                        value = lbc.Items[lbc.SelectedIndex];
                    }
                }
            }
            return value;
        }
    }
}
