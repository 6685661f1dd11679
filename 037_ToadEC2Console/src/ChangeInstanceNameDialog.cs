using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Asks a new name for an instance, starting from its current one.
    /// </summary>
    public class ChangeInstanceNameDialog : Quest.Toad.Gui.BaseForm
    {
        private DevExpress.XtraEditors.TextEdit txtInstanceName;

        public ChangeInstanceNameDialog(string instanceName)
        {
            txtInstanceName = new DevExpress.XtraEditors.TextEdit() { Text = instanceName };
            DialogLayout.Build(this, "Instance Name", new string[] { "Name:" }, new Control[] { txtInstanceName });
        }

        public string InstanceName
        {
            get { return txtInstanceName.Text; }
        }
    }
}
