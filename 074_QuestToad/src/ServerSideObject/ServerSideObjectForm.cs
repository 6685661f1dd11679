using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ServerSideObject
{
    /// <summary>
    /// Offers to create (or bring up to date) a server-side object and the ones it depends on:
    /// shows their options and script, and runs the script on OK.
    /// </summary>
    public class ServerSideObjectForm : BaseDialogForm
    {
        private readonly IConnection connection;
        private readonly List<IServerSideObject> objects = new List<IServerSideObject>();
        private readonly List<object> customizations = new List<object>();
        private readonly TextBox scriptBox = new TextBox();

        private ServerSideObjectForm(IServerSideObject serverSideObject, IConnection connection)
        {
            this.connection = connection;
            Collect(serverSideObject);
            Text = Global.GetString(typeof(ServerSideObjectForm), "Create Server-Side Objects");
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            scriptBox.Multiline = true;
            scriptBox.ReadOnly = true;
            scriptBox.ScrollBars = ScrollBars.Both;
            scriptBox.WordWrap = false;
            scriptBox.Dock = DockStyle.Fill;
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Size = new Size(ClientSize.Width, 36); // the buttons are placed and anchored to its right edge at this width
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(ServerSideObjectForm), "OK");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(470, 6, 75, 24);
            ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(ServerSideObjectForm), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(555, 6, 75, 24);
            cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // The script on its page, and each object's choices (whom to grant what) on one of
            // their own: a group of objects has many.
            TabControl pages = new TabControl();
            pages.Dock = DockStyle.Fill;
            TabPage scriptPage = new TabPage(Global.GetString(typeof(ServerSideObjectForm), "Script"));
            scriptPage.Controls.Add(scriptBox);
            pages.TabPages.Add(scriptPage);
            foreach (object customization in customizations)
            {
                Control control = customization as Control;
                if (control != null)
                {
                    PermissionControl permissions = control as PermissionControl;
                    TabPage page = new TabPage(permissions != null ? permissions.Target : control.Text);
                    control.Dock = DockStyle.Fill;
                    page.Controls.Add(control);
                    pages.TabPages.Add(page);
                }
            }
            pages.SelectedIndexChanged += delegate { if (pages.SelectedTab == scriptPage) scriptBox.Text = Script(); };
            Controls.Add(pages);
            Controls.Add(buttons);
            scriptBox.Text = Script();
        }

        /// <summary>
        /// The missing or older objects, each after the ones it depends on; a group of objects
        /// (the debugger's tables and routines) before its own missing or older members.
        /// </summary>
        private void Collect(IServerSideObject serverSideObject)
        {
            if (objects.Contains(serverSideObject) || !serverSideObject.CanHandle(connection))
                return;
            foreach (IServerSideObject dependency in serverSideObject.Dependencies(connection))
                Collect(dependency);
            DatabaseVersion existing = serverSideObject.ExistingVersion(connection);
            if (existing == null || existing < serverSideObject.Version)
            {
                objects.Add(serverSideObject);
                customizations.Add(serverSideObject.GetCustomizationObject(connection));
                if (serverSideObject.ChildObjects != null)
                    foreach (IServerSideObject child in serverSideObject.ChildObjects)
                        Collect(child);
            }
        }

        private string Script()
        {
            StringBuilder script = new StringBuilder();
            for (int i = 0; i < objects.Count; i++)
                script.Append(objects[i].GetScript(customizations[i], objects[i].ExistingVersion(connection), connection).ToString());
            return script.ToString();
        }

        /// <summary>
        /// Asks to create what the object needs on the connection's server and creates it; true
        /// when everything is there afterwards.
        /// </summary>
        public static bool ShowObjectDialog(IServerSideObject serverSideObject, IConnection connection)
        {
            using (ServerSideObjectForm form = new ServerSideObjectForm(serverSideObject, connection))
            {
                if (form.objects.Count == 0)
                    return true;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                new ScriptEngine(connection).ExecuteScript(form.Script());
                LiveCache.ClearCache(false);
                return serverSideObject.ExistingVersion(connection) != null;
            }
        }
    }
}
