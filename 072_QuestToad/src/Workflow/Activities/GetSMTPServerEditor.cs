/*
 * Property-grid editor that opens the e-mail server dialog with the step's current server, port
 * and authentication filled in. On OK it writes the port and authentication straight onto the step
 * and hands the server name back as the edited value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Edits the error e-mail server of a script's description step in the e-mail server dialog;
    /// port and authentication go onto the step with the server.
    /// </summary>
    public sealed class GetSMTPServerEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            DefaultDescriptionActivity activity = context.Instance as DefaultDescriptionActivity;
            // Without the editor service, or when the instance is not a
            // DefaultDescriptionActivity, the value comes back unchanged.
            if (service != null && activity != null)
            {
                using (EmailServerSettingsForm dlg = new EmailServerSettingsForm())
                {
                    dlg.Server = value as string;
                    dlg.Port = activity.SmtpPort;
                    dlg.ServerAuthentication = activity.Authentication;
                    // On Cancel nothing is written and the original value is returned.
                    if (service.ShowDialog(dlg) == DialogResult.OK)
                    {
                        value = dlg.Server;
                        activity.SmtpPort = dlg.Port;
                        activity.Authentication.AuthenticationMethod = dlg.ServerAuthentication.AuthenticationMethod;
                        // The credentials are copied only when the dialog says authentication is
                        // needed; otherwise the step keeps the user name and password it already
                        // had.
                        if (dlg.AuthenticationNeeded)
                        {
                            activity.Authentication.UserName = dlg.UserName;
                            activity.Authentication.Password = dlg.Password;
                        }
                    }
                }
            }
            return value;
        }
    }
}
