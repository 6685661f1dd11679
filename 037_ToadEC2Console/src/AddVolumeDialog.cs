/*
 * Builds a modal dialog that gathers a new volume's size, purpose and zone. The constructor
 * creates three editors, fills the zone list from the given sequence, selects its first entry and
 * passes the editors to DialogLayout.Build, which labels them and adds OK and Cancel. After the
 * dialog closes, callers read the three properties. The size comes back as raw text with no check
 * that it is a number.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Asks the size (GB), purpose and availability zone of a new volume; the zones offered are the
    /// region's, the first chosen.
    /// </summary>
    public class AddVolumeDialog : Quest.Toad.Gui.BaseForm
    {
        private DevExpress.XtraEditors.TextEdit txtSize;
        private DevExpress.XtraEditors.TextEdit txtPurpose;
        private DevExpress.XtraEditors.ComboBoxEdit cboZone;

        /// <summary>
        /// With no zones given, the zone list is empty and AvailabilityZone returns null.
        /// </summary>
        public AddVolumeDialog()
            : this(Enumerable.Empty<string>())
        {
        }

        public AddVolumeDialog(IEnumerable<string> availabilityZones)
        {
            txtSize = new DevExpress.XtraEditors.TextEdit();
            txtPurpose = new DevExpress.XtraEditors.TextEdit();
            cboZone = new DevExpress.XtraEditors.ComboBoxEdit();
            // DisableTextEditor blocks typing, so the zone can only be one of the listed items.
            cboZone.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // The sequence is enumerated twice, here and by FirstOrDefault below, so a lazy
            // sequence is evaluated twice.
            cboZone.Properties.Items.AddRange(availabilityZones.ToArray());
            cboZone.EditValue = availabilityZones.FirstOrDefault();
            DialogLayout.Build(this, "Add Volume", new string[] { "Size (GB):", "Purpose:", "Availability zone:" }, new Control[] { txtSize, txtPurpose, cboZone });
        }

        /// <summary>
        /// The text is returned exactly as typed, so an empty or non-numeric entry reaches the
        /// caller unchanged.
        /// </summary>
        public string SizeAsString
        {
            get { return txtSize.Text; }
        }

        public string Purpose
        {
            get { return txtPurpose.Text; }
        }

        public string AvailabilityZone
        {
            get { return cboZone.EditValue as string; }
        }
    }
}
