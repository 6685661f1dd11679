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
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            scriptBox.Multiline = true;
            scriptBox.ReadOnly = true;
            scriptBox.ScrollBars = ScrollBars.Both;
            scriptBox.Dock = DockStyle.Fill;
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(ServerSideObjectForm), "OK");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(390, 6, 75, 24);
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(ServerSideObjectForm), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(475, 6, 75, 24);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(scriptBox);
            foreach (object customization in customizations)
            {
                Control control = customization as Control;
                if (control != null)
                {
                    control.Dock = DockStyle.Top;
                    control.Height = 120;
                    control.Leave += delegate { scriptBox.Text = Script(); };
                    Controls.Add(control);
                }
            }
            Controls.Add(buttons);
            scriptBox.Text = Script();
        }

        /// <summary>The missing or older objects, each after the ones it depends on.</summary>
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
