/*
 * Property-grid dropdown editor that lists the tables LocalStorage holds for the instance's
 * DatabaseName and returns the chosen name. A click in the list closes the dropdown through the
 * editor service kept in a field, after which EditValue reads the selection.
 */
using System;
using System.Reflection;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.LocalStorage;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Workflow;
using Quest.Toad.Map;

namespace Quest.Toad.Workflow.Activities.Database
{
  public sealed class TableNamePropertyEditor : UITypeEditor
  {
    private IWindowsFormsEditorService service;
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }
    /// <summary>
    /// Outside the Pro edition, a message is shown and null is returned; values that are neither
    /// null nor strings are returned unchanged.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (!MapValidation.IsAnalystProEdition)
      {
        value = null;
        System.Windows.Forms.MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
      }
      else if (value == null || value.GetType() == typeof(string))
      {
        string databaseName = string.Empty;
        // DatabaseName is read by reflection, so any instance type with that property works;
        // without one, the empty name is passed to ObjectList.
        PropertyInfo pi = context.Instance.GetType().GetProperty("DatabaseName");
        if (pi != null)
          databaseName = (string)pi.GetValue(context.Instance, null);

        service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        // With no editor service, no list is shown and the value comes back as given.
        if (service != null)
        {
          ListBoxControl fileListControl = new ListBoxControl();
          fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
          fileListControl.Items.AddRange(LocalStorage.LocalStorage.ObjectList("TABLE", databaseName).ToArray());
          // The current value, or the first item when there is no value, is selected up front, so
          // closing the dropdown without a click keeps the current value.
          int index = string.IsNullOrEmpty((string)value) ? 0 : -1;
          // A non-empty value absent from the list leaves index at -1, so no item is selected and
          // closing without a click returns the value unchanged.
          for (int i = 0; i < fileListControl.Items.Count; i++)
            if (Equals(fileListControl.Items[i], value))
              index = i;
          fileListControl.SelectedIndex = index;
          service.DropDownControl(fileListControl);
          if (fileListControl.SelectedIndex > -1)
            value = fileListControl.Items[fileListControl.SelectedIndex];
        }
      }
      return value;
    }
    /// <summary>
    /// Any click in the list, on an item or not, closes the dropdown.
    /// </summary>
    private void fileListControl_MouseClick(object sender, MouseEventArgs e)
    {
      if (service != null)
        service.CloseDropDown();
    }
  }
}
