/*
 * Property-grid drop-down editor that lets the user pick remote files for an FtpActivity. It
 * refuses to open until FtpXmlData holds a connection. It then opens FtpRemoteDirBrowser with the
 * activity's loaded settings and upload directory. On OK, it returns the selected FileDescription
 * list, with each name prefixed by the browsed remote directory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Quest.Toad.Controls;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using Quest.Toad.Util;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Editor for the ftp upload/download directory/files
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    public sealed class FtpDownloadEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service = null;

        /// <summary>
        /// Get edit style
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        /// <summary>
        /// Edit value for the property, FtpUploadDirectory
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Property-grid drop-down editor that lets the user pick remote files for an
            // FtpActivity. It refuses to open until FtpXmlData holds a connection. It then opens
            // FtpRemoteDirBrowser with the activity's loaded settings and upload directory. On OK,
            // it returns the selected FileDescription list, with each name prefixed by the browsed
            // remote directory.
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (service != null)
            {
                FtpActivity ftpActivity = context.Instance as FtpActivity;

                // When no connection is set, the user is warned and the property keeps its
                // earlier selection.
                if (string.IsNullOrEmpty(ftpActivity.FtpXmlData))
                {
                    string msg = Global.GetString(typeof(FtpDownloadEditor), "A FTP connection must be set in order to access this property.");
                    Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.OK, Quest.Toad.Gui.Confirmations.ConfirmationButtons.Close, System.Drawing.SystemIcons.Exclamation, Global.ApplicationTitle, msg);
                    return value;
                }
                // The browser starts in the activity's UploadDirectory, using the settings from
                // LoadSettings.
                FtpRemoteDirBrowser remoteDirDialog = new FtpRemoteDirBrowser(ftpActivity.LoadSettings(), ftpActivity.UploadDirectory);

                // Cancelling or closing the browser in any other way keeps the earlier selection.
                if (service.ShowDialog(remoteDirDialog) != DialogResult.OK)
                {
                    return value;
                }
                List<FileDescription> selectedFiles = remoteDirDialog.SelectedRemoteFiles;
                foreach (FileDescription desc in selectedFiles)
                {
                    // The name becomes a remote path, e.g. RemoteDir "/out" and "a.txt" give
                    // "/out/a.txt". The FileName setter also checks the local disk, so the cached
                    // size changes only if that path exists locally.
                    desc.FileName = remoteDirDialog.RemoteDir + "/" + desc.FileName;
                }
                // The whole list replaces the previous value; it is not merged with earlier
                // selections.
                value = selectedFiles;
            }

            return value;
        }
    }
}
