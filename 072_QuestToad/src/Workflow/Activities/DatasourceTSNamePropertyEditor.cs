/*
 * Lets the property grid pick a datasource name from a drop-down list. EditValue checks the
 * edition, fills a list box from the publishing engine and opens it through the editor service.
 * The editor service is kept in a field so that the list box click handler can close the
 * drop-down, and the selected entry becomes the new value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using Quest.Toad.Publishing;
using Quest.Toad.Util;
using Quest.Toad.Map;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DatasourceTSNamePropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service = null;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Outside the Pro edition, the value is replaced by null after the message.
            if (!MapValidation.IsAnalystProEdition)
            {
                value = null;
                MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
                return value;
            }

            // Only null or string values are edited; any other value, or a missing editor service,
            // is returned unchanged.
            if (value == null || value.GetType() == typeof(System.String))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));   
                if (service != null)
                {
                    DevExpress.XtraEditors.ListBoxControl fileListControl = new DevExpress.XtraEditors.ListBoxControl();
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);

                    IPublishingEngine dsEngine = PublishingEngineFactory.CreatePublishingEngine();
                    // The argument passed to DatasourceList is true only when a current connection
                    // exists and its Type is not "TeamServer".
                    fileListControl.Items.AddRange(dsEngine.DatasourceList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("TeamServer")).ToArray());

                    // Nothing is preselected, so closing the drop-down without a click leaves
                    // the value unchanged.
                    fileListControl.SelectedIndex = -1;
                    // DropDownControl blocks until the drop-down closes, after which the selection
                    // is read.
                    service.DropDownControl(fileListControl);
                    if (fileListControl.SelectedIndex > -1)
                    {
                        value = fileListControl.Items[fileListControl.SelectedIndex];
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Closes the drop-down on any mouse click in the list, which ends the blocking
        /// DropDownControl call in EditValue.
        /// </summary>
        void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
