/*
 * Lets a property grid pick an FTP upload directory. The drop-down edit style makes the grid call
 * EditValue, which opens a remote directory browser for the FtpActivity being edited and returns
 * the chosen directory. It returns the incoming value when the browser is not confirmed or no
 * editor service exists.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class FtpUploadEditor : UITypeEditor
    {
        IWindowsFormsEditorService service = null;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // access the Windows Forms editor service
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // verify that the service exists
            if (service != null)
            {
                // create an instance of the custom editor user interface
                var act = context.Instance as FtpActivity;

                // context.Instance must be an FtpActivity. Without stored connection data no
                // browser can be built, so the user is warned first.
                if (string.IsNullOrEmpty(act.FtpXmlData))
                {
                    string msg = Global.GetString(this.GetType(), "An FTP connection must be set in order to access this property.");
                    ConfirmationForm.Show(Confirmations.Ok,
                                          ConfirmationButtons.OK,
                                          System.Drawing.SystemIcons.Exclamation, Global.ApplicationTitle,
                                          msg,
                                          null);
                    // The result here is an empty string, not the incoming value, so the property
                    // is cleared.
                    return string.Empty;
                }

                // The browser gets the activity's loaded connection settings and starts at the
                // current upload directory.
                var editor = new FtpRemoteDirBrowser(act.LoadSettings(), act.UploadDirectory);

                // show the editor UI as a dialog; a cancelled browser keeps the value
                if (service.ShowDialog(editor) != System.Windows.Forms.DialogResult.OK)
                {
                    return value;
                }

                // return the updated value
                value = editor.RemoteDir;
            }

            return value;
        }
    } 
}
