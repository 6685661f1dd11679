/*
 * Provides a drop-down property editor that picks a remote directory for an FTP activity by
 * opening a directory browser built from the activity's saved connection settings.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime.Hosting;
using System;
using System.Data;
using System.Drawing.Design;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using System.Drawing;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class FtpRemoteDirectorySelectionEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Held as a field, but set again on every EditValue call.
        /// </summary>
        IWindowsFormsEditorService service = null;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown style makes the property grid show a drop-down button that calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an editor service the incoming value is returned unchanged.
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service != null)
            {

                FtpActivity fa = context.Instance as FtpActivity;
                // With no connection XML, a message is shown and the property is cleared to an
                // empty string rather than kept.
                if (string.IsNullOrEmpty(fa.FtpXmlData))
                {
                    String test = Global.GetString(this.GetType(), "A FTP connection must be set in order to access this property.");
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.Ok, Gui.Confirmations.ConfirmationButtons.Ok, SystemIcons.Exclamation, Global.ApplicationTitle, test);
                    value = string.Empty;
                    return value;
                }

                // Browsing starts at the remote root. The property takes the directory the
                // browser holds when the dialog is confirmed; a cancelled browser keeps the value.
                var rdb = new FtpRemoteDirBrowser(fa.LoadSettings(), "/");
                if (service.ShowDialog(rdb) != System.Windows.Forms.DialogResult.OK)
                {
                    return value;
                }
                value = rdb.RemoteDir;
            }
            return value;
        }

    }

}
