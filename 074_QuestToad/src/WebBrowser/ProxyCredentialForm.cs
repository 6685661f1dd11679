/*
 * Asks for proxy credentials in a modal dialog on the program's main window and, on OK, stores
 * them as the program's saved credentials and hands them to the default web proxy. DefineProxy
 * builds the form, fills user and domain from any saved credentials (the password is never
 * filled), shows it through Global.Invoke and reports whether the user confirmed. The form only
 * lays out three labelled text boxes and OK/Cancel buttons that close it with a dialog result.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// Asks for the user, password and domain the proxy wants; they are saved
    /// (Internet.Credentials) and given to the default proxy.
    /// </summary>
    public class ProxyCredentialForm : BaseDialogForm
    {
        private readonly TextBox username = new TextBox();
        private readonly TextBox password = new TextBox();
        private readonly TextBox domain = new TextBox();

        public ProxyCredentialForm()
        {
            Text = Global.GetString(typeof(ProxyCredentialForm), "Proxy Authentication");
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            password.UseSystemPasswordChar = true;
            // With two columns the table fills cells left to right, so each label lands in column
            // 0 and its box in column 1 of the same row; the order of these calls is the order of
            // the rows.
            AddRow(table, "User", username);
            AddRow(table, "Password", password);
            AddRow(table, "Domain", domain);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            // Right-to-left flow puts the first control added (Cancel) at the right edge and OK to
            // its left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(ProxyCredentialForm), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(ProxyCredentialForm), "OK");
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // Docking lays out the last-added control first, so the buttons take the bottom strip
            // and the table fills what is left; added the other way round, the table would cover
            // the buttons.
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new System.Drawing.Size(320, 120);
        }

        private static void AddRow(TableLayoutPanel table, string label, TextBox box)
        {
            table.Controls.Add(new Label { Text = Global.GetString(typeof(ProxyCredentialForm), label), AutoSize = true });
            box.Dock = DockStyle.Fill;
            table.Controls.Add(box);
        }

        /// <summary>True when the user gave credentials (now saved and in use).</summary>
        public static bool DefineProxy()
        {
            bool defined = false;
            // The dialog runs inside the delegate and defined is captured by it, so the returned
            // value is true only if the delegate has run by the time Global.Invoke returns.
            Global.Invoke(new Action(delegate
            {
                using (ProxyCredentialForm form = new ProxyCredentialForm())
                {
                    Internet.ProxyCredentials saved = Internet.Credentials;
                    // With nothing saved the boxes start empty; the password box always starts
                    // empty, so the password is typed every time.
                    if (saved != null)
                    {
                        form.username.Text = saved.Username;
                        form.domain.Text = saved.Domain;
                    }
                    // Cancel or closing the window leaves the saved credentials and the proxy
                    // unchanged and the method returns false.
                    if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
                        return;
                    Internet.Credentials = new Internet.ProxyCredentials(form.username.Text, form.password.Text, form.domain.Text);
                    // With no default proxy only the saved credentials change, and the method
                    // still returns true.
                    if (WebRequest.DefaultWebProxy != null)
                        WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(form.username.Text, form.password.Text, form.domain.Text);
                    defined = true;
                }
            }));
            return defined;
        }
    }
}
