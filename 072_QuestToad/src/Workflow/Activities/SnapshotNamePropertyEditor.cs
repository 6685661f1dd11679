using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using Quest.Toad.LocalStorage;
using Quest.Toad.Map;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Select Snapshot Name UITypeEditor
    /// </summary>
    public sealed class SnapshotNamePropertyEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so the list's click handler can close the drop-down that EditValue
        /// opened.
        /// </summary>
        private IWindowsFormsEditorService service;

        /// <summary>
        /// Set when the user clicks the list, so a dismissed drop-down keeps the incoming value.
        /// </summary>
        private bool itemClicked;

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown makes the property grid show an arrow that calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Outside the Pro edition the value is cleared to null and a message is shown instead
            // of the list.
            if (!MapValidation.IsAnalystProEdition)
            {
                value = null;
                MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
            }
            else
            if (value == null || value.GetType() == typeof (string))
            {
                string databaseName = string.Empty;
                // DatabaseName is read by reflection from the edited object; without that property
                // the empty string is passed as the database.
                var pi = context.Instance.GetType().GetProperty("DatabaseName");

                if (pi != null)
                {
                    databaseName = (string) pi.GetValue(context.Instance, null);
                }

                service = provider.GetService(typeof (IWindowsFormsEditorService))
                          as IWindowsFormsEditorService;

                if (service != null)
                {
                    var lbc = new ListBoxControl();

                    // A single click closes the drop-down, so clicking an item both selects and
                    // commits it.
                    lbc.MouseClick += fileListControl_MouseClick;

                    var snapshotNameList = LocalStorage.LocalStorage.ObjectList("SNAPSHOT", databaseName);

                    lbc.Items.AddRange(snapshotNameList.ToArray());

                   //HACK: for some reason the scroll bar is hidden, so hack to make the scrollbar appear.
                    lbc.SelectedIndex = 0;

                    // Blocks until the drop-down closes.
                    itemClicked = false;
                    service.DropDownControl(lbc);

                    // The edited value changes only when an item is selected; otherwise the
                    // incoming value is returned unchanged.
                    if (itemClicked && lbc.SelectedIndex > -1)
                    {
                        value = lbc.Items[lbc.SelectedIndex];
                    }
                }
            }
            return value;
        }

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            itemClicked = true;
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
