/*
 * Shows a read-only list of reserved instance offerings. The constructor that takes an account and
 * a region endpoint fetches the offerings and appends one root node per offering. The six columns
 * are defined in the designer setup. The Close button returns Cancel as the dialog result.
 */
using System.Collections.Generic;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using DevExpress.XtraTreeList.Nodes;

namespace Toad.EC2.Console
{
     public class ReservedInstancesDialog : BaseForm
	{
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private Quest.Toad.TreeList.ToadTreeList ttlReservedInstamces;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colInstanceType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAvailabilityZone;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUsagePrice;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colFixedPrice;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colDuration;

        public ReservedInstancesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the designer setup first so the tree list and its columns exist before any node is
        /// appended.
        /// </summary>
        public ReservedInstancesDialog(AmazonAccount acct, string regionEndPoint)
            : this()
        {
            IEnumerable<ReservedInstancesOffering> reservedInstancesOfferings = ReservedInstancesOffering.GetReservedInstancesOfferings(acct, regionEndPoint);
            // A null result leaves the list untouched. An empty sequence clears it and adds no
            // nodes.
            if(reservedInstancesOfferings != null)
            {
                this.ttlReservedInstamces.Nodes.Clear();
                // Unbound loading batches the appends, so the tree list updates once at
                // EndUnboundLoad instead of after each node.
                this.ttlReservedInstamces.BeginUnboundLoad();
                foreach (ReservedInstancesOffering reservedInstancesOffering in reservedInstancesOfferings)
                {
                    // Values are given in column order: type, description, zone, usage price,
                    // fixed price and duration. This matches the AddRange order in
                    // InitializeComponent. A null parent makes each node a root.
                    this.ttlReservedInstamces.AppendNode(new object[] { reservedInstancesOffering.InstanceType,reservedInstancesOffering.ProductDescription,reservedInstancesOffering.AvailabilityZone,reservedInstancesOffering.UsagePrice,reservedInstancesOffering.FixedPrice,reservedInstancesOffering.Duration }, null);
                }
                this.ttlReservedInstamces.EndUnboundLoad();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReservedInstancesDialog));
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.ttlReservedInstamces = new Quest.Toad.TreeList.ToadTreeList();
            this.colInstanceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAvailabilityZone = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUsagePrice = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colFixedPrice = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDuration = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ttlReservedInstamces)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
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
            // ttlReservedInstamces
            // 
            resources.ApplyResources(this.ttlReservedInstamces, "ttlReservedInstamces");
            this.ttlReservedInstamces.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colInstanceType,
            this.colDescription,
            this.colAvailabilityZone,
            this.colUsagePrice,
            this.colFixedPrice,
            this.colDuration});
            this.globalImageListManager.SetGlobalImages(this.ttlReservedInstamces, null);
            this.helpTopicProvider.SetHelpFile(this.ttlReservedInstamces, "");
            this.helpTopicProvider.SetHelpTopic(this.ttlReservedInstamces, "");
            this.ttlReservedInstamces.Name = "ttlReservedInstamces";
            this.ttlReservedInstamces.OptionsBehavior.AllowIncrementalSearch = true;
            this.ttlReservedInstamces.OptionsBehavior.AutoNodeHeight = false;
            this.ttlReservedInstamces.OptionsBehavior.Editable = false;
            this.ttlReservedInstamces.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ttlReservedInstamces.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // colInstanceType
            // 
            resources.ApplyResources(this.colInstanceType, "colInstanceType");
            this.colInstanceType.FieldName = "Instance Type";
            this.colInstanceType.Name = "colInstanceType";
            // 
            // colDescription
            // 
            resources.ApplyResources(this.colDescription, "colDescription");
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            // 
            // colAvailabilityZone
            // 
            resources.ApplyResources(this.colAvailabilityZone, "colAvailabilityZone");
            this.colAvailabilityZone.FieldName = "Zone";
            this.colAvailabilityZone.Name = "colAvailabilityZone";
            // 
            // colUsagePrice
            // 
            resources.ApplyResources(this.colUsagePrice, "colUsagePrice");
            this.colUsagePrice.FieldName = "Usage Price";
            this.colUsagePrice.Name = "colUsagePrice";
            // 
            // colFixedPrice
            // 
            resources.ApplyResources(this.colFixedPrice, "colFixedPrice");
            this.colFixedPrice.FieldName = "Fixed Price";
            this.colFixedPrice.Name = "colFixedPrice";
            // 
            // colDuration
            // 
            resources.ApplyResources(this.colDuration, "colDuration");
            this.colDuration.FieldName = "Duration";
            this.colDuration.Name = "colDuration";
            // 
            // ReservedInstancesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ttlReservedInstamces);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ReservedInstancesDialog";
            ((System.ComponentModel.ISupportInitialize)(this.ttlReservedInstamces)).EndInit();
            this.ResumeLayout(false);
        }
    }
} 
