/*
 * Shows the security groups of one account and region in a read-only grid, with one row per
 * permission and address range, grouped under each group's name. The two-argument constructor
 * loads the groups at once. The add-permission, revoke, delete and refresh actions each clear the
 * SecurityGroup cache and then reload the grid. _groups keeps the last loaded set, and
 * SelectedGroup maps the focused grid row back to a group object in it. The machine's
 * internet-facing address is read once at construction and used to colour matching address cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TelroRia.ModelExtensions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
    public class ManageSecurityGroupsDialog : Quest.Toad.Gui.BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraGrid.GridControl gcGroups;
        private DevExpress.XtraGrid.Views.Grid.GridView gvGroups;
        private DevExpress.XtraEditors.SimpleButton btnRemoveGroup;
        private DevExpress.XtraEditors.SimpleButton btnAddPermission;
        private DevExpress.XtraEditors.SimpleButton btnRevokePermission;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;

        AmazonAccount _acct;
        string _regionEndPoint;
        /// <summary>
        /// The set currently bound to the grid; SelectedGroup searches it by name, so it must be
        /// replaced whenever the grid data is.
        /// </summary>
        IEnumerable<SecurityGroup> _groups;
        /// <summary>
        /// Cell styling compares address text against this value on every Address cell it paints.
        /// </summary>
        string _externalAddress;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid view forbids adding, deleting and editing rows. Close is the CancelButton with
        /// a Cancel result, so pressing Escape closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageSecurityGroupsDialog));
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.gcGroups = new DevExpress.XtraGrid.GridControl();
            this.gvGroups = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnRemoveGroup = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddPermission = new DevExpress.XtraEditors.SimpleButton();
            this.btnRevokePermission = new DevExpress.XtraEditors.SimpleButton();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGroups)).BeginInit();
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
            // gcGroups
            // 
            resources.ApplyResources(this.gcGroups, "gcGroups");
            this.helpTopicProvider.SetHelpFile(this.gcGroups, "");
            this.helpTopicProvider.SetHelpTopic(this.gcGroups, "");
            this.gcGroups.MainView = this.gvGroups;
            this.gcGroups.Name = "gcGroups";
            this.gcGroups.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGroups});
            // 
            // gvGroups
            // 
            this.globalImageListManager.SetGlobalImages(this.gvGroups, null);
            this.gvGroups.GridControl = this.gcGroups;
            this.gvGroups.Name = "gvGroups";
            this.gvGroups.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvGroups.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvGroups.OptionsBehavior.Editable = false;
            this.gvGroups.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvGroups_RowCellStyle);
            // 
            // btnRemoveGroup
            // 
            resources.ApplyResources(this.btnRemoveGroup, "btnRemoveGroup");
            this.globalImageListManager.SetGlobalImages(this.btnRemoveGroup, null);
            this.helpTopicProvider.SetHelpFile(this.btnRemoveGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRemoveGroup, "");
            this.btnRemoveGroup.Name = "btnRemoveGroup";
            this.btnRemoveGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
            // 
            // btnAddPermission
            // 
            resources.ApplyResources(this.btnAddPermission, "btnAddPermission");
            this.globalImageListManager.SetGlobalImages(this.btnAddPermission, null);
            this.helpTopicProvider.SetHelpFile(this.btnAddPermission, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAddPermission, "");
            this.btnAddPermission.Name = "btnAddPermission";
            this.btnAddPermission.Click += new System.EventHandler(this.btnAddPermission_Click);
            // 
            // btnRevokePermission
            // 
            resources.ApplyResources(this.btnRevokePermission, "btnRevokePermission");
            this.globalImageListManager.SetGlobalImages(this.btnRevokePermission, null);
            this.helpTopicProvider.SetHelpFile(this.btnRevokePermission, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRevokePermission, "");
            this.btnRevokePermission.Name = "btnRevokePermission";
            this.btnRevokePermission.Click += new System.EventHandler(this.btnRevokePermission_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.globalImageListManager.SetGlobalImages(this.btnRefresh, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnRefresh, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRefresh, "");
            this.btnRefresh.ImageIndex = 726;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // ManageSecurityGroupsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnRevokePermission);
            this.Controls.Add(this.btnAddPermission);
            this.Controls.Add(this.btnRemoveGroup);
            this.Controls.Add(this.gcGroups);
            this.Controls.Add(this.btnClose);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageSecurityGroupsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.gcGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGroups)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// On its own this leaves _acct and _regionEndPoint null and loads no groups; the
        /// two-argument constructor chains to it first.
        /// </summary>
        public ManageSecurityGroupsDialog()
        {
            InitializeComponent();
            _externalAddress = IPAddressHelper.GetInternetFacingIPAddress();
        }

        public ManageSecurityGroupsDialog(AmazonAccount acct, string regionEndPoint)
            : this()
        {
            _acct = acct;
            _regionEndPoint = regionEndPoint;
            // Loads during construction, so the grid is filled before the dialog is shown.
            RefreshGroups();
        }

        void RefreshGroups()
        {
            var groups = SecurityGroup.GetSecurityGroups(_acct, _regionEndPoint);
            RefreshGroups(groups);
        }
        void RefreshGroups(IEnumerable<SecurityGroup> groups)
        {
            _groups = groups;
            // DefaultIfEmpty keeps permissions that have no ranges. Example: group "web" with tcp
            // 80 having two ranges and tcp 22 having none gives three rows: 22 with a null
            // Address, then two rows for 80, ordered by FromPort.
            gcGroups.DataSource = (from g in groups
                                   from ip in g.IpPermissions
                                   from r in ip.IpRange.DefaultIfEmpty()
                                   select new
                                   {
                                       // These property names become the grid's column field
                                       // names, and other methods read cells by these exact
                                       // strings, so renaming one breaks those lookups.
                                       SecurityGroup = g.GroupName,
                                       Description = g.GroupDescription,
                                       Protocol = ip.IpProtocol,
                                       FromPort = ip.FromPort,
                                       ToPort = ip.ToPort,
                                       Address = r
                                   }).OrderBy(o => o.FromPort).ToList();
            // Grouping adds a header row for each group, and ExpandAllGroups keeps every
            // permission row visible under its header.
            gvGroups.Columns["SecurityGroup"].Group();
            gvGroups.ExpandAllGroups();
        }

        private void gvGroups_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.Column.FieldName == "Address")
            {
                string cellvalue = view.GetRowCellDisplayText(e.RowHandle, e.Column);
                if (cellvalue.ToLower().StartsWith(_externalAddress))
                {
                    e.Appearance.ForeColor = Color.LimeGreen;
                }
            }
        }

        /// <summary>
        /// Returns the group behind the focused row, or null when no name can be read or no loaded
        /// group has that name.
        /// </summary>
        SecurityGroup SelectedGroup
        {
            get
            {
                // A linear search that returns the first group whose name matches exactly.
                Func<string, SecurityGroup> findGroup = groupName =>
                {
                    foreach (var g in this._groups)
                    {
                        if (g.GroupName == groupName)
                            return g;
                    }
                    return null;
                };
                string sgName = gvGroups.GetFocusedRowCellDisplayText("SecurityGroup");

                if (!string.IsNullOrEmpty(sgName))
                {
                    return findGroup(sgName);
                }

                // A focused group header row has no SecurityGroup cell text, so the name is taken
                // from the header text once its "Security Group: " prefix is removed.
                string sgRowText = gvGroups.GetGroupRowDisplayText(gvGroups.FocusedRowHandle);
                if (!string.IsNullOrEmpty(sgRowText))
                {
                    return findGroup(sgRowText.Replace("Security Group: ", string.Empty).TrimEnd());
                }

                return null;
            }
        }

        private void btnAddPermission_Click(object sender, EventArgs e)
        {
            // Reads the group name from the focused data row. Only an OK result from the child
            // dialog leads to a cache clear and a reload.
            string groupName = gvGroups.GetFocusedRowCellDisplayText("SecurityGroup");
            AddPermissionsDialog dlg = new AddPermissionsDialog(_acct, _regionEndPoint, groupName);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SecurityGroup.ClearCache();
                RefreshGroups();
            }
        }
        private void btnRevokePermission_Click(object sender, EventArgs e)
        {
            string protocol = gvGroups.GetFocusedRowCellDisplayText("Protocol");
            // Only rows whose protocol is exactly "tcp" are handled; clicking on any other row
            // does nothing.
            if (protocol.Equals("tcp"))
            {
                RevokeTCPPermission();
            }
        }

        void RevokeTCPPermission()
        {
            // The ports come back as display text and are parsed to decimal so they can be
            // compared with the permission's port values.
            decimal toPort = decimal.Parse(gvGroups.GetFocusedRowCellDisplayText("ToPort"));
            decimal fromPort = decimal.Parse(gvGroups.GetFocusedRowCellDisplayText("FromPort"));
            string allowedCidrIP = gvGroups.GetFocusedRowCellDisplayText("Address");
            var grouo = this.SelectedGroup;
            if (grouo != null)
            {
                // Matches on protocol and both ports. The row's address is passed separately to
                // the revoke call together with the matched permission.
                var p = grouo.IpPermissions.Where(p2 => p2.IpProtocol == "tcp" && p2.ToPort == toPort && p2.FromPort == fromPort).SingleOrDefault();
                if (p != null)
                {
                    string msgConfirmRemove = Global.GetString(typeof(ManageSecurityGroupsDialog), "Are you sure you want to delete the TCP permission From {0} To {1} for the IP Address range {2}?", fromPort, toPort, allowedCidrIP);
                    var result = ConfirmationForm.Show(msgConfirmRemove
                        , new ConfCaption(Global.GetString(typeof(ManageSecurityGroupsDialog), "Delete permission"))
                        , new ConfButtons(ConfirmationButtons.YesNo)
                        , new ConfIcon(MessageBoxIcon.Question));
                    // Any answer other than Yes leaves the group unchanged.
                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            grouo.RevokePermission(_regionEndPoint, p, allowedCidrIP);
                            // Cleared only after the revoke succeeds; an exception from
                            // RevokePermission is shown in an error dialog.
                            SecurityGroup.ClearCache();
                            RefreshGroups();
                        }
                        catch (TelroRiaException ex)
                        {
                            // Shows the exception message in an error dialog, and the grid keeps
                            // its current contents.
                            string msg = Global.GetString(typeof(ManageSecurityGroupsDialog), "{0}", ex.Message);
                            ConfirmationForm.Show(msg
                                , new ConfCaption(Global.GetString(typeof(ManageSecurityGroupsDialog), "EC2 Error"))
                                , new ConfButtons(ConfirmationButtons.OK)
                                , new ConfIcon(MessageBoxIcon.Error));
                        }
                    }
                }
            }
        }

        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            // The same lookup as the revoke path, so a focused group header row also works here.
            var grouo = this.SelectedGroup;
            if (grouo != null)
            {
                string msgConfirmRemove = Global.GetString(typeof(ManageSecurityGroupsDialog), "Are you sure that you want to delete the security group {0}?", grouo.GroupName);
                var result = ConfirmationForm.Show(msgConfirmRemove
                    , new ConfCaption(Global.GetString(typeof(ManageSecurityGroupsDialog), "Delete group"))
                    , new ConfButtons(ConfirmationButtons.YesNo)
                    , new ConfIcon(MessageBoxIcon.Question));
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        grouo.DeleteSecurityGroup(_regionEndPoint);
                        SecurityGroup.ClearCache();
                        // Loads the groups again after the cache is cleared and rebinds the grid,
                        // the same as the parameterless RefreshGroups.
                        var groups = SecurityGroup.GetSecurityGroups(_acct, _regionEndPoint);
                        RefreshGroups(groups);
                    }
                    catch (TelroRiaException ex)
                    {
                        string msg = Global.GetString(typeof(ManageSecurityGroupsDialog), "{0}", ex.Message);
                        var result2 = ConfirmationForm.Show(msg
                            , new ConfCaption(Global.GetString(typeof(ManageSecurityGroupsDialog), "EC2 Error"))
                            , new ConfButtons(ConfirmationButtons.OK)
                            , new ConfIcon(MessageBoxIcon.Error));
                    }
                }
            }
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The cache is cleared first, so the reload reads fresh data instead of any cached
            // group list.
            SecurityGroup.ClearCache();
            // The reload runs inside the Busy object's using block, which is disposed when the
            // reload ends or throws.
            using (new Busy())
            {
                RefreshGroups();
            }
        }
    }
}
