/*
 * Offers a drop-down list of dataset names from the publishing engine as a property editor,
 * available only in the Pro edition. EditValue shows a list box through the editor service and
 * blocks until the drop-down closes. A mouse click in the list closes it, and the selected item
 * becomes the new value; values that are neither null nor strings are returned unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Publishing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Quest.Toad.Map;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DatasetNamePropertyEditor : System.Drawing.Design.UITypeEditor
    {
        #region Private Variables

        /// <summary>
        /// Kept in a field so the click handler can close the drop-down that EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService service;

        #endregion

        #region Overrides

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (!MapValidation.IsAnalystProEdition)
            {
                // Outside the Pro edition the value is cleared to null and the message is shown.
                value = null;
                MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
            }
            else if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ListBoxControl fileListControl = new ListBoxControl();
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileListControl.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().DatasetList().ToArray());
                    // Nothing is preselected, so closing without a selection leaves SelectedIndex
                    // at -1 and the value unchanged.
                    fileListControl.SelectedIndex = -1;
                    service.DropDownControl(fileListControl);
                    if (fileListControl.SelectedIndex > -1)
                    {
                        value = fileListControl.Items[fileListControl.SelectedIndex];
                    }
                }
            }
            return value;
        }

        #endregion

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }

    }
}
