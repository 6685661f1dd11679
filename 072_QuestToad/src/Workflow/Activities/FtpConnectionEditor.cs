/*
 * Property-grid drop-down editor for choosing an FTP connection on an FtpActivity. EditValue shows
 * FtpConnectionForm through the editor service. When the edited object is an FtpActivity and a
 * node with a Tag is focused afterwards, the node's Tag text is written to the activity's
 * FtpXmlData. The node's first-column text then becomes the displayed property value.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// UITypEditor for the FTP Connection
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    public sealed class FtpConnectionEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call from the provider and used only within that call.
        /// </summary>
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
        /// Return display value for the edited value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the Windows Forms editor service no dialog is shown, and the incoming value
            // is returned unchanged.
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (service != null)
            {
                FtpActivity ftpActivity = context.Instance as FtpActivity;
                FtpConnectionForm ftpcDialog = new FtpConnectionForm();

                service.ShowDialog(ftpcDialog);
                // The activity, the focused node and its Tag must all be present. If any is
                // missing, neither FtpXmlData nor the value changes.
                if ((ftpActivity != null) && (ftpcDialog.FocusedNode != null) && (ftpcDialog.FocusedNode.Tag != null))
                {
                    // FtpXmlData receives the node's Tag text, and FtpDownloadEditor checks that
                    // same property before opening its browser.
                    ftpActivity.FtpXmlData = ftpcDialog.FocusedNode.Tag.ToString();
                    value = ftpcDialog.FocusedNode.GetDisplayText(0);
                }
            }

            return value;
        }
    }
}
