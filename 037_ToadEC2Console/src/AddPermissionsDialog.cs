/*
 * Builds a dialog that adds one inbound rule to an EC2 security group. The public constructors
 * differ only in where the group names come from: the instance's groups, or every group of the
 * region fetched from EC2. The private constructor fills the lists and sets the defaults, and
 * picking a service fills the ports. OK validates the input, adds the rule through SecurityGroup
 * and closes only on success; an EC2 error is shown and the dialog stays open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;

namespace Toad.EC2.Console
{
   /// <summary>
   /// Opens a port range of one of the instance's security groups to an address range: a known
   /// service fills in protocol and port, and the address starts as this machine's own. The dialog
   /// closes with OK once the rule is added.
   /// </summary>
   public class AddPermissionsDialog : Quest.Toad.Gui.BaseForm
   {
      private AmazonAccount _acct;
      private string _regionEndPoint;
      private DevExpress.XtraEditors.ComboBoxEdit cboGroup;
      private DevExpress.XtraEditors.ComboBoxEdit cboService;
      private DevExpress.XtraEditors.TextEdit txtFromPort;
      private DevExpress.XtraEditors.TextEdit txtToPort;
      private DevExpress.XtraEditors.TextEdit txtAddress;
      private DevExpress.XtraEditors.SimpleButton btnOK;
      private DevExpress.XtraEditors.SimpleButton btnCancel;

      public AddPermissionsDialog()
      {
         InitializeComponent();
      }

      public AddPermissionsDialog(MachineInstance instance, string regionEndPoint, string securityGroupName)
         : this(instance.AmazonAccount, regionEndPoint, securityGroupName, instance.GroupNames.ToArray())
      {
      }

      /// <summary>Any security group of the region; the given one is chosen first.</summary>
      public AddPermissionsDialog(AmazonAccount acct, string regionEndPoint, string securityGroupName)
         : this(acct, regionEndPoint, securityGroupName, SecurityGroup.GetSecurityGroups(acct, regionEndPoint).Select(g => g.GroupName).ToArray())
      {
      }

      /// <summary>
      /// Chains to the parameterless constructor first, so the controls exist and the service
      /// handler is attached before any values are set.
      /// </summary>
      private AddPermissionsDialog(AmazonAccount acct, string regionEndPoint, string securityGroupName, string[] groupNames) : this()
      {
         _acct = acct;
         _regionEndPoint = regionEndPoint;
         cboGroup.Properties.Items.AddRange(groupNames);
         // When no name is given, the first group is chosen, or none if the list is empty.
         cboGroup.EditValue = string.IsNullOrEmpty(securityGroupName) ? groupNames.FirstOrDefault() : securityGroupName;
         cboService.Properties.Items.AddRange(ProtocolDetails.AllProtocolDetails.ToArray());
         // Choosing the first service raises SelectedIndexChanged, which fills both port boxes.
         cboService.SelectedIndex = 0;
         // The "/32" suffix makes a range of exactly this one address.
         txtAddress.Text = IPAddressHelper.GetInternetFacingIPAddress() + "/32";
      }

      private void cboService_SelectedIndexChanged(object sender, EventArgs e)
      {
         var service = cboService.EditValue as ProtocolDetails;
         // When no service is selected, the port boxes are left as they are.
         if (service != null)
         {
            txtFromPort.Text = txtToPort.Text = service.Port.ToString();
         }
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
         var service = cboService.EditValue as ProtocolDetails;
         string group = cboGroup.EditValue as string;
         int fromPort, toPort;
         // Ports only have to parse as integers; their range and order are not checked here.
         if (service == null || string.IsNullOrEmpty(group) || string.IsNullOrEmpty(txtAddress.Text)
             || !int.TryParse(txtFromPort.Text, out fromPort) || !int.TryParse(txtToPort.Text, out toPort))
         {
            ConfirmationForm.Show(Global.GetString(typeof(AddPermissionsDialog), "Choose a security group and a service, and give the ports and the address range."),
               new ConfParam[] { new ConfCaption(Global.GetString(typeof(AddPermissionsDialog), "Missing Value.")), new ConfButtons(ConfirmationButtons.Ok), new ConfIcon(MessageBoxIcon.Exclamation) });
            return;
         }
         try
         {
            // The protocol is sent in lower case.
            SecurityGroup.AddIPAddressPermission(_acct, _regionEndPoint, group, service.Protocol.ToLower(), fromPort, toPort, txtAddress.Text);
            // btnOK has no DialogResult of its own, so the form closes only here, after the rule
            // is added.
            this.DialogResult = DialogResult.OK;
         }
         catch (TelroRiaException ex)
         {
            // Shows the error and leaves the dialog open for another try.
            ConfirmationForm.Show(Global.GetString(typeof(AddPermissionsDialog), "{0}", ex.Message),
               new ConfParam[] { new ConfCaption(Global.GetString(typeof(AddPermissionsDialog), "EC2 error")), new ConfButtons(ConfirmationButtons.Ok), new ConfIcon(MessageBoxIcon.Error) });
         }
      }

      /// <summary>
      /// Each label sits 3 pixels below its editor, and rows are 30 pixels apart: the fifth row has
      /// its label at y 135 and its editor at y 132. The combo boxes accept only list items. Cancel
      /// closes the form through its DialogResult, and Enter triggers btnOK_Click.
      /// </summary>
      private void InitializeComponent()
      {
         this.cboGroup = new DevExpress.XtraEditors.ComboBoxEdit();
         this.cboService = new DevExpress.XtraEditors.ComboBoxEdit();
         this.txtFromPort = new DevExpress.XtraEditors.TextEdit();
         this.txtToPort = new DevExpress.XtraEditors.TextEdit();
         this.txtAddress = new DevExpress.XtraEditors.TextEdit();
         this.btnOK = new DevExpress.XtraEditors.SimpleButton();
         this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
         this.SuspendLayout();
         string[] labels = { "Security group:", "Service:", "From port:", "To port:", "Address range (CIDR):" };
         Control[] editors = { cboGroup, cboService, txtFromPort, txtToPort, txtAddress };
         for (int i = 0; i < editors.Length; i++)
         {
            this.Controls.Add(new Label() { Text = labels[i], Location = new Point(12, 15 + i * 30), AutoSize = true });
            editors[i].Location = new Point(150, 12 + i * 30);
            editors[i].Size = new Size(200, 20);
            this.Controls.Add(editors[i]);
         }
         this.cboGroup.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         this.cboService.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         this.cboService.SelectedIndexChanged += new System.EventHandler(this.cboService_SelectedIndexChanged);
         this.btnOK.Text = "OK";
         this.btnOK.Location = new Point(194, 165);
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         this.btnCancel.Text = "Cancel";
         this.btnCancel.Location = new Point(275, 165);
         this.btnCancel.DialogResult = DialogResult.Cancel;
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.btnCancel);
         this.AcceptButton = this.btnOK;
         this.CancelButton = this.btnCancel;
         this.ClientSize = new Size(364, 200);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Text = "Add Permission";
         this.Name = "AddPermissionsDialog";
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
