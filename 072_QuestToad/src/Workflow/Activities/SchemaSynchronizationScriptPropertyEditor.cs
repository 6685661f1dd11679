/*
 * Supplies a drop-down property editor for choosing a synchronization script path on a schema
 * compare activity. EditValue shows a one-item list with a "Browse..." entry, and clicking
 * anywhere in it closes the drop-down through the editor service kept in a field. The Browse
 * choice then calls GetSynchronizationScript, which opens a file dialog and returns a relative
 * path, or the old path if the dialog is cancelled. When the project manager is enabled, the
 * resulting value is registered with it.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class SchemaSynchronizationScriptPropertyEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call so the mouse-click handler can close the drop-down that
        /// EditValue opened.
        /// </summary>
        IWindowsFormsEditorService service = null;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (value == null || value.GetType() == typeof(string))
            {
                SchemaCompareActivity act = context.Instance as SchemaCompareActivity;
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl ctrl = new ImageListBoxControl();
                    ctrl.ImageList = Global.ImageList;
                    ctrl.MouseClick+=new MouseEventHandler(fileListControl_MouseClick);
                    ctrl.Items.Add("Browse...", 5);

                    // Moving from -1 to 0 leaves the Browse item selected when the drop-down
                    // opens; with only that item, the check below matches whenever the drop-down
                    // closes.
                    ctrl.SelectedIndex = -1;
                    ctrl.SelectedIndex = 0;
                    service.DropDownControl(ctrl);
                    // The index > 0 branch expects items whose Value is a FileDescription; only
                    // the Browse item at index 0 is added here.
                    if (ctrl.SelectedItem.ToString() == "Browse...")
                        value = GetSynchronizationScript(act, (string)value);
                    else if (ctrl.SelectedIndex > 0)
                        value = ToadFile.GenerateRelativePath((ctrl.Items[ctrl.SelectedIndex].Value as FileDescription).FileName);
                }
            }
            // Runs for every path through this method, including a cancelled dialog that returns
            // the unchanged path.
            if (AutomationSettings.Instance.UseProjectManager)
                SelectFileEditor.AddToProjectManager((string)value);
            return value;
        }

        public static string GetSynchronizationScript(SchemaCompareActivity act, string currentPath)
        {
            FileDescription fd = new FileDescription();
            // GetFileName returns a bare name unchanged, so the equality test below is true only
            // when currentPath has no directory part (or is null).
            fd.FileName = System.IO.Path.GetFileName(currentPath);
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select Schema Compare Synchronization script file name";
                dlg.DefaultExt = "sql";
                dlg.Filter = "Sql files (*.sql)|*.sql|" +
                    "All files (*.*)|*.*";
                // Lets the user enter the name of a file that does not exist yet.
                dlg.CheckFileExists = false;
                // Example: "sync.sql" starts in the last-used folder, or the project manager
                // directory if none is stored; "C:\s\sync.sql" starts in "C:\s".
                if (string.Equals(fd.FileName, currentPath))
                    dlg.InitialDirectory = String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? Settings.AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                else
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(currentPath);
                dlg.FileName = fd.FileName;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    fd.FileName = ToadFile.GenerateRelativePath(dlg.FileName);
                    // Remembered from the absolute dialog path so the next bare-name call starts
                    // in this folder.
                    AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(dlg.FileName);
                    return fd.FileName;
                }
            }
            // Reached on cancel, so the caller keeps its previous value.
            return currentPath;
        }
        /// <summary>
        /// Any click in the list closes the drop-down, which lets DropDownControl in EditValue
        /// return.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if(service!=null)
                service.CloseDropDown();
        }
    }
}
