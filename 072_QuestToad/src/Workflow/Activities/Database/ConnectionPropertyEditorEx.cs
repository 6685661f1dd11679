/*
 * Modal editor for a step's connection. EditValue shows the connection form, and the form's
 * focus-change handler builds a ConnectionDescription from the first non-group node focused, then
 * closes the form. The dialog service, form and chosen connection are kept in fields so that the
 * handler and EditValue share them. EditValue returns the new description, or, if the form closed
 * with nothing chosen, the value it was given.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Property editor of a step's connection: the connection tree opens, and the connection
    /// focused in it (not a group) becomes the step's connection description.
    /// </summary>
    public sealed class ConnectionPropertyEditorEx : UITypeEditor
    {
        private IWindowsFormsEditorService service;
        private ConnectionDescription connection;
        private DatabaseConnectionForm form;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service != null)
            {
                // Cleared on each edit so that a connection picked in an earlier session is not
                // returned again.
                connection = null;
                using (form = new DatabaseConnectionForm())
                {
                    // Focusing a connection node ends the dialog; no OK step follows it.
                    form.ConnectionControl.FocusChange += new EventHandler<ConnectionControlSelectionArgs>(ConnectionControl_FocusChange);
                    service.ShowDialog(form);
                }
                if (connection != null)
                {
                    value = connection;
                }
            }
            return value;
        }

        private void ConnectionControl_FocusChange(object sender, ConnectionControlSelectionArgs e)
        {
            if (!e.HierarchyNode.IsGroup)
            {
                connection = new ConnectionDescription();
                // Only whether the password is null is recorded; the description stores no
                // password text.
                connection.IsNullPassword = (e.HierarchyNode.ConnectOptions.Password == null);
                connection.NodePath = e.HierarchyNode.GroupPathFull;
                connection.Description = e.HierarchyNode.Name;
                connection.Trl = Provider.ConnectionTrl(e.HierarchyNode.ConnectOptions);
                // Closing from inside the handler lets ShowDialog return with connection already
                // set.
                form.Close();
            }
        }
    }
}
