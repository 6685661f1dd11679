/*
 * Lets the user pick a TeamServer connection for a database activity's connection property.
 * EditValue shows a connection dialog limited to the TeamServer group. The focus-change handler
 * turns a focused connection node into a ConnectionDescription stored in a shared field. That
 * description replaces the property value only if one was recorded before the dialog closed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class ConnectionTSPropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;
        private ConnectionDescription connection = null;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            BaseActivity activity = context.Instance as BaseActivity;
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service != null)
            {
                DatabaseConnectionForm databaseConnectionForm = new DatabaseConnectionForm();
                // Limits the dialog to the TeamServer group so only those connections can be
                // chosen.
                databaseConnectionForm.ConnectionControl.HideAllGroupsExceptThisOne("TeamServer", false);
                databaseConnectionForm.ConnectionControl.FocusChange += new EventHandler<ConnectionControlSelectionArgs>(ConnectionPropertyEditor_FocusChange);
                connection = null;
                service.ShowDialog(databaseConnectionForm);
                // The connection field is reset before the dialog opens, so the current value is
                // kept when the dialog closes with no new focus.
                if (connection != null) value = connection;
            }
            return value;
        }

        /// <summary>
        /// Group nodes are ignored; only a connection node closes the editor and records its node
        /// path, name, null-password flag and the Trl built by Provider.ConnectionTrl from its
        /// connect options.
        /// </summary>
        private void ConnectionPropertyEditor_FocusChange(object sender, ConnectionControlSelectionArgs e)
        {
            // Any exception while reading the node is swallowed, so it does not escape into the
            // dialog's event handling.
            try
            {
                if (!e.HierarchyNode.IsGroup)
                {
                    if (service != null)
                    {
                        service.CloseDropDown();
                    }
                    connection = new ConnectionDescription();
                    connection.IsNullPassword = (e.HierarchyNode.ConnectOptions.Password == null);
                    connection.NodePath = e.HierarchyNode.GroupPathFull;
                    connection.Description = e.HierarchyNode.Name;
                    connection.Trl = Provider.ConnectionTrl(e.HierarchyNode.ConnectOptions);
                }
            }
            catch
            { }
        }
    }
}
