/*
 * Edits a SQL string property in a property grid by opening a SQL entry dialog through the Windows
 * Forms editor service, tied to the connection of a variable description. On OK the new text is
 * returned and the variable's connection description is rebuilt from the connection hierarchy. On
 * cancel, and in every case the editor cannot handle, the incoming value comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Quest.Toad.Util;
using System.Drawing.Design;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Db;
using Quest.Toad.Visualization;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class SelectSqlEditor : UITypeEditor
    {
        /// <summary>
        /// Kept from EditValue so the mouse-click handler can close the drop-down later; null until
        /// EditValue has run with a provider that offers the service.
        /// </summary>
        private IWindowsFormsEditorService service;
        #region UITypeEditor Members

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only null or string values are edited; a value of any other type is returned
            // untouched.
            if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)
                    provider.GetService(typeof(IWindowsFormsEditorService));
                if (null != service)
                {
                    VariableDescription variableDescription = context.Instance as VariableDescription;
                    if (variableDescription == null)
                    {
                        // When the grid shows a loop activity instead, only its first variable can
                        // be edited, and only if DatasetIndex names that variable; otherwise a
                        // message sends the user to the defining activity and the value stays as
                        // it was.
                        VariableLoopDatasetActivity variableLoopActivity = context.Instance as VariableLoopDatasetActivity;
                        if (variableLoopActivity.DatasetIndex.Equals(variableLoopActivity.Variables[0].Variable_Name))
                        {
                            variableDescription = variableLoopActivity.Variables[0];
                        }
                        else
                        {
                            MessageBox.Show(Global.GetString(this.GetType(),
                                "You can only edit Sql script defined in \"{0}\" activity.\nGo to the corresponding activity otherwise.", variableLoopActivity.Name));
                        }
                    }
                    if (variableDescription != null)
                    {
                        AddSQLForTableDialog wrf = new AddSQLForTableDialog((IConnection)variableDescription.GetConnection());
                        wrf.Title = "Enter SQL Statement";
                        // Existing text is shown only if ToadFile.IsSql accepts it, so a non-SQL
                        // value starts the dialog empty.
                        if (value != null && ToadFile.IsSql((string)value))
                        {
                            wrf.Sql = (string)value;
                        }
                        wrf.PromptForBinds = true;
                        wrf.ConnectionsVisible = true;

                        if (service.ShowDialog(wrf) == DialogResult.OK)
                        {
                            if (null != wrf.ConnectOptions)
                            {
                                Grouping.Node n = Global.ConnHierarchy.Find( wrf.ConnectOptions);
                                if (!ReferenceEquals(wrf.ConnectOptions, n.ConnectOptions))
                                    // The Node hold a transformed (and fixed) version of the connection, so we must ensure
                                    // that the Sql is reverified.
                                    wrf.Sql = wrf.Sql + ' ';

                                // The description takes the hierarchy node's full group path
                                // rather than anything from the dialog's own options.
                                variableDescription.ConnectDesc = new ConnectionDescription(
                                    n.GroupPathFull, wrf.ConnectOptions.DescriptionLong, Db.Provider.ConnectionTrl(wrf.ConnectOptions));
                            }

                            value = wrf.Sql;
                        }
                    }
                }
            }
            return value;
        }

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }


        #endregion

    }
}
