/*
 * Collects a key pair name and the path for its private key file. The path box's button opens a
 * save dialog, and a chosen file is written back into the box. Both values are read as raw text
 * through the properties, with no check on either.
 */
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Asks the name of a new key pair and the file its private key is written to.
    /// </summary>
    public class CreateKeyPairForm : Quest.Toad.Gui.BaseForm
    {
        private DevExpress.XtraEditors.TextEdit txtKeyPairName;
        private DevExpress.XtraEditors.ButtonEdit txtFileName;

        public CreateKeyPairForm()
        {
            txtKeyPairName = new DevExpress.XtraEditors.TextEdit();
            txtFileName = new DevExpress.XtraEditors.ButtonEdit();
            txtFileName.ButtonClick += (sender, e) =>
            {
                // The suggested file name is built when the button is clicked, from the name typed
                // so far. An empty name gives ".pem".
                using (var dlg = new SaveFileDialog() { Filter = "Key files (*.pem)|*.pem|All files (*.*)|*.*", FileName = txtKeyPairName.Text + ".pem" })
                {
                    // If the save dialog is cancelled, whatever path was already in the box stays.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        txtFileName.Text = dlg.FileName;
                }
            };
            DialogLayout.Build(this, "Create Key Pair", new string[] { "Key pair name:", "Private key file:" }, new Control[] { txtKeyPairName, txtFileName });
        }

        public string KeyPairName
        {
            get { return txtKeyPairName.Text; }
        }

        public string FileName
        {
            get { return txtFileName.Text; }
        }
    }
}
