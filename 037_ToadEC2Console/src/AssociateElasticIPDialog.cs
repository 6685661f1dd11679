/*
 * Offers the given elastic addresses in a drop-down that cannot be typed into and preselects the
 * first. The choice is exposed as PublicIP once DialogLayout's OK or Cancel closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Picks one of the unbound elastic addresses to associate with an instance.
    /// </summary>
    public class AssociateElasticIPDialog : Quest.Toad.Gui.BaseForm
    {
        private DevExpress.XtraEditors.ComboBoxEdit cboAddress;

        public AssociateElasticIPDialog(IEnumerable<string> availableAddresses)
        {
            cboAddress = new DevExpress.XtraEditors.ComboBoxEdit();
            cboAddress.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cboAddress.Properties.Items.AddRange(availableAddresses.ToArray());
            cboAddress.EditValue = availableAddresses.FirstOrDefault();
            DialogLayout.Build(this, "Associate Elastic IP", new string[] { "Elastic IP:" }, new Control[] { cboAddress });
        }

        public string PublicIP
        {
            // The cast with "as" yields null when the list was empty and nothing is selected.
            get { return cboAddress.EditValue as string; }
        }
    }
}
