/*
 * Lists the Elastic IP addresses of one Amazon account and region endpoint in a tree list and lets
 * the user allocate, disassociate or release them. The constructor stores the account and region,
 * loads the resource tags once, fills the list and sets the buttons. Each action asks for Yes/No
 * confirmation, calls Address, then rebuilds the list through refreshAddresses. Every node's Tag
 * holds its Address, and the handlers and SetButtons read that object back from the focused node.
 * Instance names come from the tag snapshot taken when the dialog opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using TelroRia.ModelExtensions;

namespace Toad.EC2.Console
{
   public class ManageElasticIPDialog : BaseForm
   {
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraEditors.SimpleButton btnDisassociate;
      private DevExpress.XtraEditors.SimpleButton btnClose;
      private Quest.Toad.TreeList.ToadTreeList ttlElasticIPS;
      private DevExpress.XtraTreeList.Columns.TreeListColumn colInstanceID;
      private DevExpress.XtraTreeList.Columns.TreeListColumn colPublicIP;
      private DevExpress.XtraEditors.SimpleButton btnNew;
      private DevExpress.XtraEditors.SimpleButton btnRelease;
      private DevExpress.XtraTreeList.Columns.TreeListColumn colInstanceName;
      private AmazonAccount _acct;
      private string _regionEndPoint;


      /// <summary>
      /// Filled once in the constructor and only read for display names; it is not reloaded after
      /// allocate, disassociate or release.
      /// </summary>
      private List<ResourceTag> _tags;

      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// btnDisassociate's Click is wired to btnDelete_Click, and the list's FocusedNodeChanged
      /// keeps the button states in step with the selection.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageElasticIPDialog));
         this.btnDisassociate = new DevExpress.XtraEditors.SimpleButton();
         this.btnClose = new DevExpress.XtraEditors.SimpleButton();
         this.ttlElasticIPS = new Quest.Toad.TreeList.ToadTreeList();
         this.colInstanceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.colInstanceName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.colPublicIP = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.btnNew = new DevExpress.XtraEditors.SimpleButton();
         this.btnRelease = new DevExpress.XtraEditors.SimpleButton();
         ((System.ComponentModel.ISupportInitialize)(this.ttlElasticIPS)).BeginInit();
         this.SuspendLayout();
         // 
         // globalImageListManager
         // 
         this.globalImageListManager.SetGlobalImages(this.toolTip, null);
         // 
         // btnDisassociate
         // 
         resources.ApplyResources(this.btnDisassociate, "btnDisassociate");
         this.globalImageListManager.SetGlobalImages(this.btnDisassociate, null);
         this.helpTopicProvider.SetHelpFile(this.btnDisassociate, "");
         this.helpTopicProvider.SetHelpTopic(this.btnDisassociate, "");
         this.btnDisassociate.Name = "btnDisassociate";
         this.btnDisassociate.Click += new System.EventHandler(this.btnDelete_Click);
         // 
         // btnClose
         // 
         resources.ApplyResources(this.btnClose, "btnClose");
         this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.globalImageListManager.SetGlobalImages(this.btnClose, null);
         this.helpTopicProvider.SetHelpFile(this.btnClose, "");
         this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
         this.btnClose.Name = "btnClose";
         // 
         // ttlElasticIPS
         // 
         resources.ApplyResources(this.ttlElasticIPS, "ttlElasticIPS");
         this.ttlElasticIPS.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colInstanceID,
            this.colInstanceName,
            this.colPublicIP});
         this.globalImageListManager.SetGlobalImages(this.ttlElasticIPS, null);
         this.helpTopicProvider.SetHelpFile(this.ttlElasticIPS, "");
         this.helpTopicProvider.SetHelpTopic(this.ttlElasticIPS, "");
         this.ttlElasticIPS.Name = "ttlElasticIPS";
         this.ttlElasticIPS.OptionsBehavior.AllowIncrementalSearch = true;
         this.ttlElasticIPS.OptionsBehavior.AutoNodeHeight = false;
         this.ttlElasticIPS.OptionsBehavior.Editable = false;
         this.ttlElasticIPS.OptionsSelection.EnableAppearanceFocusedCell = false;
         this.ttlElasticIPS.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
         this.ttlElasticIPS.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ttlElasticIPS_FocusedNodeChanged);
         // 
         // colInstanceID
         // 
         resources.ApplyResources(this.colInstanceID, "colInstanceID");
         this.colInstanceID.FieldName = "Instance ID";
         this.colInstanceID.Name = "colInstanceID";
         // 
         // colInstanceName
         // 
         resources.ApplyResources(this.colInstanceName, "colInstanceName");
         this.colInstanceName.FieldName = "Instance Name";
         this.colInstanceName.Name = "colInstanceName";
         // 
         // colPublicIP
         // 
         resources.ApplyResources(this.colPublicIP, "colPublicIP");
         this.colPublicIP.FieldName = "Public IP Address";
         this.colPublicIP.Name = "colPublicIP";
         // 
         // btnNew
         // 
         resources.ApplyResources(this.btnNew, "btnNew");
         this.globalImageListManager.SetGlobalImages(this.btnNew, null);
         this.helpTopicProvider.SetHelpFile(this.btnNew, "");
         this.helpTopicProvider.SetHelpTopic(this.btnNew, "");
         this.btnNew.Name = "btnNew";
         this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
         // 
         // btnRelease
         // 
         resources.ApplyResources(this.btnRelease, "btnRelease");
         this.globalImageListManager.SetGlobalImages(this.btnRelease, null);
         this.helpTopicProvider.SetHelpFile(this.btnRelease, "");
         this.helpTopicProvider.SetHelpTopic(this.btnRelease, "");
         this.btnRelease.Name = "btnRelease";
         this.btnRelease.Click += new System.EventHandler(this.btnRelease_Click);
         // 
         // ManageElasticIPDialog
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnClose;
         this.Controls.Add(this.btnRelease);
         this.Controls.Add(this.btnNew);
         this.Controls.Add(this.btnDisassociate);
         this.Controls.Add(this.btnClose);
         this.Controls.Add(this.ttlElasticIPS);
         this.helpTopicProvider.SetHelpFile(this, "");
         this.helpTopicProvider.SetHelpTopic(this, "");
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ManageElasticIPDialog";
         ((System.ComponentModel.ISupportInitialize)(this.ttlElasticIPS)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion
      
      /// <summary>
      /// Default Constructor
      /// </summary>
      public ManageElasticIPDialog()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Account and region must be assigned before GetTags and refreshAddresses, which read them;
      /// SetButtons runs last so it sees the focus left after the list is filled.
      /// </summary>
      public ManageElasticIPDialog(AmazonAccount acct, string regionEndPoint) : this()
      {
         _acct = acct;
         _regionEndPoint = regionEndPoint;
         _tags = ResourceTag.GetTags(acct, regionEndPoint).ToList();
         refreshAddresses();
         SetButtons();
      }

      /// <summary>
      /// Queries the addresses again on every call and discards all existing nodes, so a list never
      /// holds stale entries from a previous call.
      /// </summary>
      private void refreshAddresses()
      {
         var addresses = Address.GetAddresses(_acct, _regionEndPoint);

         ttlElasticIPS.Nodes.Clear();

         // Batches the appends into one load; the finally block ends the load even if an append
         // throws.
         ttlElasticIPS.BeginUnboundLoad();
         try
         {
            foreach (var addr in addresses)
            {
               // Picks the first tag on the address's instance whose key, lower-cased, equals
               // "instance name"; with no such tag or an empty value, the name column shows the
               // instance id instead.
               string instanceName = _tags.Where(t => t.ResourceId == addr.InstanceId && t.Key.ToLower() == "instance name").Select(t => t.Value).FirstOrDefault();
               // Values follow the column order: instance id, name, public IP, all appended at top
               // level.
               var node = ttlElasticIPS.AppendNode(new object[] { addr.InstanceId, string.IsNullOrEmpty(instanceName) ? addr.InstanceId : instanceName, addr.PublicIp }, null);
               // The Address kept in Tag is what every handler acts on, so it must stay an
               // Address.
               node.Tag = addr;
            }
         }
         finally
         {
            ttlElasticIPS.EndUnboundLoad();
         }
      }

      private void btnDelete_Click(object sender, EventArgs e)
      {
         var node = ttlElasticIPS.FocusedNode;
         // With nothing focused, or a Tag that is not an Address, the click does nothing.
         var addr = node != null ? node.Tag as Address : null;
         if (addr != null)
         {
            string msg = Global.GetString(typeof(ManageElasticIPDialog), "Are you sure you want to disassociate this elastic IP address ({0}) from instance {1}",
                                                                           addr.PublicIp, addr.InstanceId);
            if (ConfirmationForm.Show(msg, new ConfParam[] { new ConfCaption(Global.GetString(typeof(ManageElasticIPDialog), "Disassociate IP address")),
                                                             new ConfButtons(ConfirmationButtons.YesNo),
                                                             new ConfIcon(MessageBoxIcon.Question) }) == System.Windows.Forms.DialogResult.Yes)
            {
               using (new Busy())
               {
                  Address.DisassociateAddress(_acct, _regionEndPoint, addr.PublicIp);
                  refreshAddresses();
               }
            }
         }
      }

      private void btnNew_Click(object sender, EventArgs e)
      {
         if (ConfirmationForm.Show(Global.GetString(typeof(ManageElasticIPDialog), "Are you sure you want to allocate a new elastic IP address?"),
                                   new ConfParam[] { new ConfCaption(Global.GetString(typeof(ManageElasticIPDialog), "New IP address")),
                                                             new ConfButtons(ConfirmationButtons.YesNo),
                                                             new ConfIcon(MessageBoxIcon.Question) }) == System.Windows.Forms.DialogResult.Yes)
         {
            // The allocation runs outside the Busy scope; only the refresh is wrapped.
            string newaddress = Address.CreateNewAddress(_acct, _regionEndPoint);
            using (new Busy())
            {
               refreshAddresses();
            }

            //select this node
            var newNode = ttlElasticIPS.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Where(n => ((Address) n.Tag).PublicIp == newaddress).SingleOrDefault();
            // The node whose PublicIp equals the returned address gets focus; no match leaves
            // focus unchanged, while two matches make SingleOrDefault throw.
            if (newNode != null)
            {
               ttlElasticIPS.FocusedNode = newNode;
            }
         }

      }

      private void btnRelease_Click(object sender, EventArgs e)
      {
         var node = ttlElasticIPS.FocusedNode;
         var addr = node != null ? node.Tag as Address : null;
         if (addr != null)
         {
            string msg = Global.GetString(typeof(ManageElasticIPDialog), "Are you sure you want to release the elastic IP address {0}?", addr.PublicIp);
            var res = ConfirmationForm.Show(msg, new ConfParam[] { new ConfCaption(Global.GetString(typeof(ManageElasticIPDialog), "Release IP address")),
                                                                   new ConfButtons(ConfirmationButtons.YesNo),
                                                                   new ConfIcon(MessageBoxIcon.Question) });
            if (res == DialogResult.Yes)
            {
               // Takes the whole Address object, unlike DisassociateAddress, which takes only the
               // public IP.
               Address.ReleaseAddress(_acct, _regionEndPoint, addr);
               using (new Busy())
               {
                  refreshAddresses();
               }
            }
         }

      }

      private void ttlElasticIPS_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
      {
         SetButtons();
      }

      private void SetButtons()
      {
         var node = ttlElasticIPS.FocusedNode;
         // With no focused node or a non-Address Tag, both buttons keep their previous state;
         // btnNew is never changed here.
         if (node != null)
         {
            var addr = node.Tag as Address;
            if (addr != null)
            {
               // For example, an address whose InstanceId is empty counts as unassigned, so
               // Release is enabled and Disassociate disabled; a bound address gives the reverse.
               bool unassigned = string.IsNullOrEmpty(addr.InstanceId);
               btnDisassociate.Enabled = !unassigned;
               btnRelease.Enabled = unassigned;
            }
         }
      }
   }
}
